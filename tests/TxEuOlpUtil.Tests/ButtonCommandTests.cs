using System.IO;
using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class ButtonCommandTests
    {
        private static void Select(params ITxObject[] objects)
        {
            TxApplication.ActiveSelection.SetItems(new TxObjectList(objects));
        }

        [Fact]
        public void EnablerFollowsTheSelectionAndTheCommandOpensOnTheOperationsRobot()
        {
            Study study = TestStudy.Load("robot R1 Default\noperation Op1\nlocation A 700 0 900 180 0 0\nlocation B 800 0 900 180 0 0\n");
            string output = TestStudy.Output(delegate { OlpUtilExample.Jobs.Command.Run(study, Path.GetTempPath()); });
            Assert.Equal("selected Op1: command enabled\nselected nothing: command disabled\nselected R1: command disabled\n" +
                         "selected Op1: command enabled\nform shown: R1: 2 locations (CUiOlpUtilTxForm)\nform on robot R1: R1: 2 locations\n",
                         output);
        }

        [Fact]
        public void JobStopsOnTheLibrarysAnswerWhenTheOperationHasNoRobot()
        {
            Study study = TestStudy.Load("operation O1\nlocation L1 700 0 900 180 0 0\n");
            Assert.Equal(1, OlpUtilExample.Jobs.Command.Run(study, Path.GetTempPath()));
            Assert.Equal("Location L1 is not assigned to any robot.", Host.Messages[Host.Messages.Count - 1]);
        }

        [Fact]
        public void SelectedLocationsAndOperationsMustBelongToOneRobot()
        {
            Study study = TestStudy.Load("robot R1 Default\noperation Op1\nlocation A 700 0 900 180 0 0\nlocation B 800 0 900 180 0 0\n" +
                                         "robot R2 Default\noperation Op2\nlocation C 700 0 900 180 0 0\n");
            ButtonCommandEnabler enabler = new ButtonCommandEnabler();
            ButtonCommandApp app = new ButtonCommandApp();
            Select(study.Locations[1], study.Robot);
            Assert.True(enabler._enable);
            Select(study.Locations[0], study.Operations[1]);
            Assert.Equal(2, app.GetSelectedLocations().Count);
            int shown = Host.FormsShown.Count;
            app.Run();
            Assert.Equal("The selected locations are not assigned to the same robot.", Host.Messages[Host.Messages.Count - 1]);
            Assert.DoesNotContain(Host.FormsShown.GetRange(shown, Host.FormsShown.Count - shown), t => t.StartsWith("R"));
            Select(study.Locations[1], study.Operations[0]); // B, then Op1's A and B: each location once
            app.Run();
            Assert.Equal("R1: 2 locations", Host.FormsShown[Host.FormsShown.Count - 1]);
        }
    }
}
