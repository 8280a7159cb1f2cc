using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OlpUtilExample;
using OlpUtilExample.Jobs;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class OlpEditorTests
    {
        private const string C_STUDY = "robot R1 Default\nsignal start in\nsignal gripClosed out\nprogram P1\noperation Op1\n" +
                                       "location Home 700 0 900 180 0 0\ncommand # SetSignal gripClosed = 1\nlocation Pick 800 200 600 180 0 0\n";

        // An editor behind the refused licence check, as the example makes it.
        private static OlpEditor Behind(ITxObject loc)
        {
            OlpEditor editor = new OlpEditor();
            editor.App.GetRobotFromMotionObject(loc);
            editor.App.DisableRobotExtractionFromOperation();
            return editor;
        }

        private static string[] Texts(TxRoboticViaLocationOperation loc)
        {
            return loc.Commands.Cast<TxRoboticCommand>().Select(c => c.Text).ToArray();
        }

        [Fact]
        public void ExampleShowsTheRefusalThenEditsAddsCutsAndPastesCommands()
        {
            Study study = TestStudy.Load(C_STUDY);
            string output = TestStudy.Output(delegate { Editor.Run(study, Path.GetTempPath()); });
            Assert.StartsWith("form shown: Error (MessageBoxForm)\n  message: Failed to check out license OLP_EXAMPLE.\neditor form: none\n" +
                              "copied to clipboard: False\n", output);
            Assert.Contains("# SetSignal gripClosed = 1 edited: signal gripClosed, value 1\n", output);
            Assert.Contains("TCPTracker edited: resume True, color 0,0,255\n", output);
            Assert.Contains("  message: Invalid signal name.\n", output);
            Assert.Equal(new[] { "# SetSignal gripClosed = 1", "# WaitSignal start 1", "# TCPTracker TX_TCPF_RESUME 0,0,255", "# CallProg P1" },
                         Texts(study.Locations[0]));
            Assert.Equal(new[] { "# SetSignal gripClosed = 1" }, Texts(study.Locations[1]));
        }

        [Fact]
        public void SignalCommandsReferToTheRobotsSignalOrKeepTheTypedNameAndRejectAnInvalidName()
        {
            Study study = TestStudy.Load(C_STUDY);
            TxRoboticViaLocationOperation loc = study.Locations[0];
            OlpEditor editor = Behind(loc);
            Editor.AddThroughDialog(editor, loc, "SetSignal", "m_cbxSignal", "gripClosed", "m_ctrlExpression", "1");
            Editor.AddThroughDialog(editor, loc, "SetSignal", "m_cbxSignal", "lamp", "m_ctrlExpression", "0");
            Editor.AddThroughDialog(editor, loc, "WaitSignal", "m_cbxSignal", "two words", "m_numValue", "1");
            TxRoboticCompositeCommand composite = (TxRoboticCompositeCommand)loc.Commands[1];
            Assert.Same(study.Signals[1], ((TxRoboticCompositeCommandTxObjectElement)composite.Elements[1]).Value);
            Assert.IsNotType<TxRoboticCompositeCommand>(loc.Commands[2]);
            Assert.Equal(new[] { "# SetSignal gripClosed = 1", "# SetSignal gripClosed = 1", "# SetSignal lamp = 0" }, Texts(loc));
            Assert.Equal("Invalid signal name.", Host.Messages.Last());
        }

        [Fact]
        public void CommandsGoAfterTheGivenCommandOrFirstWhenNoneIsGiven()
        {
            Study study = TestStudy.Load(C_STUDY + "command # WaitTime 1\ncommand # WaitTime 2\n");
            TxRoboticViaLocationOperation loc = study.Locations[1];
            OlpEditor editor = Behind(loc);
            ListBox list = Editor.Commands(editor.GetOLPCommandsEditor(loc));
            list.SelectedIndex = 1;
            Editor.Click(list.ContextMenuStrip.Items, "Copy");
            editor.PasteClipboardAfter(loc, null);
            Editor.Click(editor.GetAddCommandAfterMenu(loc, (TxRoboticCommand)loc.Commands[0]).Items, "CycleStart");
            Assert.Equal(new[] { "# WaitTime 2", "# CycleStart", "# WaitTime 1", "# WaitTime 2" }, Texts(loc));
        }

        [Fact]
        public void RefusedLicenceIsReportedOnceAndOnlyTheLocationsCommandsAreEdited()
        {
            Study study = TestStudy.Load(C_STUDY + "command # WaitTime 1\n");
            OlpEditor refused = new OlpEditor();
            int messages = Host.Messages.Count;
            Assert.Null(refused.GetOLPCommandsEditor(study.Locations[0]));
            Assert.Null(refused.GetOLPCommandsEditor(study.Locations[0]));
            Assert.Equal(messages + 1, Host.Messages.Count);
            OlpEditor editor = Behind(study.Locations[0]);
            Assert.False(editor.EditCommand(study.Locations[0], (TxRoboticCommand)study.Locations[1].Commands[0]));
            Assert.True(editor.EditCommand(study.Locations[0], (TxRoboticCommand)study.Locations[0].Commands[0]));
            Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
            Assert.Equal("gripClosed", dialog.Controls.Find("m_cbxSignal", true)[0].Text);
            dialog.Close();
        }

        [Fact]
        public void RefusedEditorFailsEditAddAndPasteWithoutThrowing()
        {
            Study study = TestStudy.Load(C_STUDY);
            TxRoboticViaLocationOperation loc = study.Locations[0];
            OlpEditor refused = new OlpEditor();
            Assert.False(refused.EditCommand(loc, (TxRoboticCommand)loc.Commands[0]));
            Assert.Null(refused.GetAddCommandAfterMenu(loc, null));
            Assert.False(refused.PasteClipboardAfter(loc, null));
        }
    }
}
