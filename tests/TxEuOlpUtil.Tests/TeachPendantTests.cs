using System.IO;
using OlpUtilExample;
using OlpUtilExample.Jobs;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class TeachPendantTests
    {
        private static Study Load(string text)
        {
            Setup.CloseAll();
            return TestStudy.Load(text);
        }


        [Fact]
        public void JobShowsTheRefusalThenBrowsesChangesAndJumpsToTheOperationsLocations()
        {
            Study study = Load("robot R1 Default\noperation Op1\nlocation Home 700 0 900 180 0 0\nlocation Pick 800 200 600 180 0 0\n" +
                               "location Place 800 -200 600 180 0 0\noperation Op2\nlocation Away 600 300 800 180 0 0\n");
            string output = TestStudy.Output(delegate { Assert.Equal(0, TeachPendant.Run(study, Path.GetTempPath())); });
            Assert.Contains("Failed to check out license OLP_EXAMPLE.\npendant: not loaded\npendant: Op1\n", output.Replace("  message: ", ""));
            Assert.Contains("location Home: motion [Loc Name  = Home, X  = 700  mm, Y  = 0  mm, Z  = 900  mm]", output);
            Assert.Contains("location Place: motion [Loc Name  = Place, X  = 800  mm, Y  = -200  mm", output);
            Assert.DoesNotContain("location Away", output);
            Assert.Equal("PlaceTaught", study.Locations[2].Name);
            Assert.Contains("location SW_GUN_WAIT = True, process [Gun Wait  = Wait", output);
            Assert.Contains("jump box checked: robot TCP at (800.0, -200.0, 600.0) for location PlaceTaught", output);
        }

        [Fact]
        public void LicenceIsAskedOnceAndALocationLoadsItsOperationAndRobot()
        {
            Study study = Load("robot R1 Default\noperation Op1\nlocation Home 700 0 900 180 0 0\n");
            TeachPendantApp app = new TeachPendantApp();
            string output = TestStudy.Output(delegate
            {
                Assert.False(app.LoadOperations(new TxObjectList { study.Operations[0] }));
                Assert.False(app.LoadOperations(new TxObjectList { study.Operations[0] }));
            });
            Assert.Equal(output.IndexOf("Failed to check out license"), output.LastIndexOf("Failed to check out license"));
            Assert.True(app.LoadLicensedOperations(new TxObjectList { study.Locations[0] }));
            Assert.Equal("Op1", app.CurrOperation.Name);
            Assert.Equal("R1", app.RobotSystem.Name);
        }

        [Fact]
        public void AnOperationWithoutRobotIsNotLoaded()
        {
            Study study = Load("operation Op1\nlocation Home 700 0 900 180 0 0\n");
            TeachPendantApp app = new TeachPendantApp();
            string output = TestStudy.Output(delegate { Assert.False(app.LoadLicensedOperations(new TxObjectList { study.Operations[0] })); });
            Assert.Null(app.CurrOperation);
            Assert.Contains("form shown: Error (MessageBoxForm)", output);
        }

        [Fact]
        public void ALocationBrowsedAgainAfterFirstStillShowsItsChanges()
        {
            Study study = Load("robot R1 Default\noperation Op1\nlocation Home 700 0 900 180 0 0\nlocation Pick 800 200 600 180 0 0\n");
            TeachPendantApp app = new TeachPendantApp();
            TeachPendantForm pendant = new TeachPendantForm(app);
            Assert.True(app.LoadLicensedOperations(new TxObjectList { study.Operations[0] }));
            pendant.ShowOperations(new TxObjectList { study.Operations[0] });
            pendant.Show();
            System.Windows.Forms.Button next = Dialogs.Get<System.Windows.Forms.Button>(pendant, "m_btnNext");
            System.Windows.Forms.Button first = Dialogs.Get<System.Windows.Forms.Button>(pendant, "m_btnFirst");
            next.PerformClick();   // Home
            first.PerformClick();  // the operation
            next.PerformClick();   // Home again
            study.Locations[0].SetParameter(new TxRoboticBoolParam("SW_GUN_WAIT", true));
            C1.Win.C1FlexGrid.C1FlexGrid grid = Dialogs.Get<C1.Win.C1FlexGrid.C1FlexGrid>(pendant.Process, "m_grid");
            Assert.Equal("Wait", grid.GetData(1, 1));
            Setup.CloseAll();
        }
    }
}
