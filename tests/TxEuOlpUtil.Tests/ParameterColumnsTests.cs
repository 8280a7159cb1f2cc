using System.IO;
using OlpUtilExample;
using OlpUtilExample.Jobs;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class ParameterColumnsTests
    {
        private const string C_STUDY = "robot R1 Default\noperation Op1\nlocation A 700 0 900 180 0 0\n" +
                                       "location B 800 200 600 180 0 0\ncommand # WaitTime 1\nlocation C 800 -200 600 180 0 0\n";
        private const TxOlpCommandLayerRepresentation C_EDITOR = TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE;

        // An editor behind the refused licence check, as the example makes it.
        private static OlpEditor Behind(ITxObject loc)
        {
            OlpEditor editor = new OlpEditor();
            editor.App.GetRobotFromMotionObject(loc);
            editor.App.DisableRobotExtractionFromOperation();
            return editor;
        }

        [Fact]
        public void ExampleShowsTheRefusalThenReadsChangesAndReadsTheColumns()
        {
            Study study = TestStudy.Load(C_STUDY);
            string output = TestStudy.Output(delegate { Columns.Run(study, Path.GetTempPath()); });
            Assert.StartsWith("form shown: Error (MessageBoxForm)\n  message: Failed to check out license OLP_EXAMPLE.\n" +
                              "fly-by parameter names: none\nfly-by parameter names: []\n  Loc Name: 'B'\n", output);
            Assert.Contains("  Olp Commands Count: '1'\n  Loc+1 Loc Name: 'C'\n", output);
            Assert.Contains("location 'Pick2', parameters:\n  SW_GUN_WAIT = True\n  Loc Name: 'Pick2'\n", output);
            Assert.Contains("  Gun Wait: 'Wait'\n", output);
            Assert.Contains("Gun Wait set to 'Sometimes': Wait\n", output);
        }

        [Fact]
        public void ChangedValueIsReadAtOnceUnknownValueIsRejectedEmptyValueRemovesIt()
        {
            Study study = TestStudy.Load(C_STUDY);
            TxRoboticViaLocationOperation loc = study.Locations[0];
            OlpEditor editor = Behind(loc);
            Assert.True(editor.HasComplexRepresentation("Loc Name", loc, C_EDITOR));
            editor.OnComplexValueChanged("Loc Name", "A2", loc);
            Assert.Equal("A2", editor.GetComplexRepresentation("Loc Name", loc, C_EDITOR));
            editor.OnComplexValueChanged("Gun Wait", "No Wait", loc);
            editor.OnComplexValueChanged("Gun Wait", "Sometimes", loc);
            Assert.Equal("No Wait", editor.GetComplexRepresentation("Gun Wait", loc, C_EDITOR));
            Assert.Equal("False", editor.GetComplexRepresentation("Attr:SW_GUN_WAIT", loc, C_EDITOR));
            editor.OnComplexValueChanged("Gun Wait", "", loc);
            Assert.Null(loc.GetParameter("SW_GUN_WAIT"));
            Assert.False(editor.HasComplexRepresentation("Gun Wait", loc, C_EDITOR));
        }

        [Fact]
        public void LayerAndLocationOffsetChooseWhatIsShown()
        {
            Study study = TestStudy.Load(C_STUDY);
            OlpEditor editor = Behind(study.Locations[0]);
            Assert.True(editor.HasComplexRepresentation("Gun Wait", study.Locations[0], TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION));
            Assert.False(editor.HasComplexRepresentation("Gun Wait", study.Locations[0], C_EDITOR));
            Assert.Equal("C", editor.GetComplexRepresentation("Loc+2 Loc Name", study.Locations[0], C_EDITOR));
            Assert.Equal("A", editor.GetComplexRepresentation("Loc-1 Loc Name", study.Locations[1], C_EDITOR));
            Assert.False(editor.HasComplexRepresentation("Loc+1 Loc Name", study.Locations[2], C_EDITOR));
            Assert.False(editor.HasComplexRepresentation("Loc-1 Loc Name", study.Locations[0], C_EDITOR));
        }

        [Fact]
        public void AGunNameMatchingNoGunAssignsNoGun()
        {
            Study study = TestStudy.Load("robot R1 Default\ngun G7\noperation Op1\nlocation A 700 0 900 180 0 0\n");
            study.Robot.SetInstanceParameter(new TxRoboticTxObjectParam("OLP_GUN_NAME_7", study.Devices[0]));
            TxRoboticViaLocationOperation loc = study.Locations[0];
            OlpEditor editor = Behind(loc);
            string before = editor.GetComplexRepresentation("Active Gun", loc, C_EDITOR);
            editor.OnComplexValueChanged("Active Gun", "NoSuchGun", loc);
            Assert.Equal(before, editor.GetComplexRepresentation("Active Gun", loc, C_EDITOR));
        }
    }
}
