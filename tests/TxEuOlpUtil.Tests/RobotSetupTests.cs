using System;
using System.IO;
using System.Windows.Forms;
using OlpUtilExample;
using OlpUtilExample.Jobs;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class RobotSetupTests
    {
        private static Study Load(out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), "RobotSetupTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "data.dat"), "; uploaded\n");
            File.WriteAllText(Path.Combine(dir, "study.txt"), "robot R1 Default V1.0 R6\ngun Gun1\ngun Gun2\nfile data.dat\n");
            Host.CloseFormsWhenShown();
            Setup.CloseAll();
            return Study.Load(Path.Combine(dir, "study.txt"));
        }

        // The setup form behind the (refused) licence check, as the example opens it.
        private static Form Behind(Study study, out COlpUtilRobot robot)
        {
            RobotSetupApp app = new OlpUtilExample.RobotSetup().App;
            app.InitLicensed(COlpUtilRobotSystem.WrapRobot(study.Robot, app));
            robot = app.RobotSystem.Robot;
            app.MainForm.Show();
            return app.MainForm;
        }

        [Fact]
        public void JobShowsTheRefusalThenEachDefinitionChangesTheRobot()
        {
            string dir;
            Study study = Load(out dir);
            string robotInfo = Path.Combine(study.Robot.ComputePathName(), "RobotInfo.xml");
            File.Delete(robotInfo);
            string output = TestStudy.Output(delegate { Assert.Equal(0, Setup.Run(study, dir)); });
            Assert.Contains("Failed to check out license OLP_EXAMPLE.\nsetup form: none\nrobot initialized: True\nsetup form: Setup - R1  [Default", output.Replace("\r", "").Replace("  message: ", ""));
            Assert.Contains("<ManipulatorType Name=\"R6\" />", File.ReadAllText(robotInfo));
            Assert.Contains("gun 1: Gun1, PEDESTAL", output);
            Assert.Contains("payload tool1: 7.5 0 0 120 0 0 0", output);
            Assert.Contains("tool tf_tool1: 0 0 250 from the tool frame", output);
            Assert.Contains("user frame uf_table: 1000 -500 700", output);
            Assert.Contains("tool frames with an empty name: Apply disabled", output);
            Assert.Equal("; uploaded\ntool1 = 0 0 250\n", File.ReadAllText(Path.Combine(study.Robot.ComputePathName(), "SystemFiles", "data.dat")).Replace("\r", ""));
        }

        [Fact]
        public void GunDialogAppliesOnlyChangesAndDeletesTheNumberedGun()
        {
            string dir;
            COlpUtilRobot robot;
            Form form = Behind(Load(out dir), out robot);
            Setup.Apply(Setup.Open(form, "Gun"), "m_cbxGun", "Gun1", "m_cbxMountType", "Flange");
            Form dialog = Setup.Open(form, "Gun");
            Assert.False(Setup.Find(dialog, "m_btnApply").Enabled);   // gun 1 is already Gun1 on the flange
            Assert.True(Setup.Find(dialog, "m_btnDelete").Enabled);
            Setup.Fill(dialog, "m_cbxGun", "Gun2");
            Assert.True(Setup.Find(dialog, "m_btnApply").Enabled);
            Setup.Fill(dialog, "m_cbxGunNumber", "2");
            Assert.False(Setup.Find(dialog, "m_btnDelete").Enabled);   // no gun 2 yet
            Setup.Fill(dialog, "m_cbxGunNumber", "1");
            ((Button)Setup.Find(dialog, "m_btnDelete")).PerformClick();
            Assert.Null(robot.GetGunFromNumber(1));
            Setup.CloseAll();
        }

        [Fact]
        public void DeletingPayloadToolAndUserFrameRemovesThemFromTheRobot()
        {
            string dir;
            COlpUtilRobot robot;
            Form form = Behind(Load(out dir), out robot);
            Setup.Apply(Setup.Open(form, "Tool frames"), "m_cbxToolName", "tool1", "m_ctrlTranslation", "0 0 100");
            Setup.Apply(Setup.Open(form, "Payload"), "m_cbxPayloadName", "tool1", "m_numMass", "2");
            Setup.Apply(Setup.Open(form, "User frames"), "m_cbxUframeName", "table", "m_ctrlTranslation", "1 2 3");
            Assert.Equal(new double[] { 2, 0, 0, 0, 0, 0, 0 }, (double[])robot.GetAllAvailablePayloads()["tool1"]);
            foreach (string[] d in new[] { new[] { "Payload", "m_cbxPayloadName", "tool1 - (defined)" }, new[] { "Tool frames", "m_cbxToolName", "tool1" },
                                           new[] { "User frames", "m_cbxUframeName", "table" } })
            {
                Form dialog = Setup.Open(form, d[0]);
                ComboBox names = (ComboBox)Setup.Find(dialog, d[1]);
                names.SelectedIndex = names.FindStringExact(d[2]);
                ((Button)Setup.Find(dialog, "m_btnDelete")).PerformClick();
                dialog.Close();
            }
            Assert.Empty(robot.GetAllAvailablePayloads());
            Assert.Empty(robot.GetAllAvailableWorkToolOrFrames());
            Assert.Empty(robot.GetAllAvailableUserFrames());
            Setup.CloseAll();
        }

        [Fact]
        public void TypingANewUserFrameNameEnablesItsLocation()
        {
            string dir;
            COlpUtilRobot robot;
            Form dialog = Setup.Open(Behind(Load(out dir), out robot), "User frames");
            Setup.Fill(dialog, "m_cbxUframeName", "table");
            Assert.True(Setup.Find(dialog, "m_ctrlTranslation").Enabled);
            Setup.CloseAll();
        }
    }
}
