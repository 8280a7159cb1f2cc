using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OlpUtilExample;
using OlpUtilExample.Jobs;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class CommandDialogsTests
    {
        private const string C_STUDY = "robot R1 Default\nsignal gripClosed out\nsignal weldOn out\nprogram P\noperation Op1\n" +
                                       "location Home 700 0 900 180 0 0\ndevice Clamp1\ngripper Gr1\npose OPEN 100\npose CLOSE 0\n" +
                                       "gun G1\nweldpoint WP1 800 0 600\n";

        private static Study Load(out DialogsOlpEditor app)
        {
            Study study = TestStudy.Load(C_STUDY);
            app = new DialogsOlpEditor();
            app.GetRobotFromMotionObject(study.Operations[0]);
            return study;
        }

        [Fact]
        public void EachDialogHandsBackWhatWasChosen()
        {
            DialogsOlpEditor app;
            Study study = Load(out app);
            string output = TestStudy.Output(delegate { Dialogs.Run(study, Path.GetTempPath()); });
            foreach (string line in new[] { "send signal: weldOn = 1 to '(none)'", "  message: Invalid signal name.",
                                            "grip: Gr1 at Gr1_TCPF, drive to pose True: CLOSE", "connect joint: Clamp1.j1 index 7",
                                            "drive Clamp1 (synchronized False): j1=120", "TCP tracker: TX_TCPF_START, color 255 0 0",
                                            "object: Clamp1", "gun: G1", "gripper: Gr1", "mfg: WP1",
                                            "jogger: j1 at 1.571 (limits -3.142 to 3.142)", "vector editor: 0 0 100 in the tool frame is at 0 1620 450 (absolute)",
                                            "location list: 1 location(s), the first Home", "answer: Yes" })
                Assert.Contains(line + "\n", output);
            Assert.DoesNotContain("send signal: bad name", output);
        }

        [Fact]
        public void OkIsEnabledOnlyWithTheRequiredChoices()
        {
            DialogsOlpEditor app;
            Study study = Load(out app);
            CUiOlpUtilGripReleaseCmdEditor grip = new CUiOlpUtilGripReleaseCmdEditor(app, "Grip", "Frame", delegate { });
            Button ok = Dialogs.Get<Button>(grip, "m_btnOk");
            Dialogs.Get<TxObjComboBoxCtrl>(grip, "m_cbxGripper").Pick(study.Devices[1]);
            Assert.False(ok.Enabled);
            Dialogs.Get<TxObjComboBoxCtrl>(grip, "m_cbxFrame").SelectedIndex = 0;
            Assert.False(ok.Enabled); // no pose yet
            Dialogs.Get<ComboBox>(grip, "m_cbxPose").SelectedIndex = 0;
            Assert.True(ok.Enabled); // a pose chosen last
            Dialogs.Get<ComboBox>(grip, "m_cbxPose").SelectedIndex = -1;
            Dialogs.Get<CheckBox>(grip, "m_chkDriveToPose").Checked = false;
            Assert.True(ok.Enabled);
            Dialogs.Get<TxObjComboBoxCtrl>(grip, "m_cbxGripper").Pick(study.Devices[0]); // not a gripper
            Assert.False(ok.Enabled);
            Assert.Equal("", Dialogs.Get<TxObjComboBoxCtrl>(grip, "m_cbxGripper").Text);

            CUiOlpUtilSendSignalCmdEditor send = new CUiOlpUtilSendSignalCmdEditor(app, delegate { });
            ok = Dialogs.Get<Button>(send, "m_btnOk");
            Dialogs.Get<ComboBox>(send, "m_cbxSignalName").SelectedIndex = 0;
            Assert.True(ok.Enabled);
            Dialogs.Get<ComboBox>(send, "m_cbxDestination").Text = "R1"; // the robot is no destination
            Assert.False(ok.Enabled);
        }

        [Fact]
        public void DriveDeviceHandsBackTheUsedJointsInDegrees()
        {
            DialogsOlpEditor app;
            Study study = Load(out app);
            CUiOlpUtilDriveDeviceToValues drive = null;
            drive = new CUiOlpUtilDriveDeviceToValues(app, study.Robot, new List<string> { "j2:45" }, true, delegate { });
            Dialogs.Ok(drive, delegate { });
            Assert.Equal(new Dictionary<string, double> { { "j2", 45 } }, drive.JointValuePairs);
            Assert.True(drive.IsSynchronized);
            drive = new CUiOlpUtilDriveDeviceToValues(app, study.Robot, new List<string> { "j2:45" }, true, delegate { });
            Dialogs.Get<TxObjComboBoxCtrl>(drive, "m_cbxDevice").Pick(study.Robot); // the same device picked again
            Dialogs.Ok(drive, delegate { });
            Assert.Equal(new Dictionary<string, double> { { "j2", 45 } }, drive.JointValuePairs);
            List<string> radians = new List<string> { "0", "0.5235987756", "0", "0", "0", "-1.5707963268" };
            drive = new CUiOlpUtilDriveDeviceToValues(app, study.Robot, radians, false, delegate { });
            Dialogs.Ok(drive, delegate { });
            Assert.Equal(30, drive.JointValuePairs["j2"], 6);
            Assert.Equal(-90, drive.JointValuePairs["j6"], 6);
            Assert.Equal(6, drive.JointValuePairs.Count);
        }
    }
}
