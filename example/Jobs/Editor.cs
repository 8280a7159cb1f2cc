using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>OLP commands editor: the editor on a location, commands added through the Add menu's dialogs,
    /// SetSignal edited, a command cut and pasted on another location.</summary>
    public static class Editor
    {
        public static int Run(Study study, string outDir)
        {
            TxRoboticViaLocationOperation loc = study.Locations[0], other = study.Locations[study.Locations.Count - 1];
            string output = Name(study.Signals.Find(s => s is TxPlcFromRobotSignal)), input = Name(study.Signals.Find(s => s is TxPlcToRobotSignal));
            OlpEditor refused = new OlpEditor();
            Console.WriteLine("editor form: {0}", refused.GetOLPCommandsEditor(loc) == null ? "none" : "opened");
            List<TxRoboticCommand> first = loc.Commands.Cast<TxRoboticCommand>().Take(1).ToList();
            Console.WriteLine("copied to clipboard: {0}", refused.CopyToClipboard(
                new List<Tuple<ITxRoboticOperation, List<TxRoboticCommand>>> { Tuple.Create((ITxRoboticOperation)loc, first) }));

            // Behind the check: the robot system a passed check sets up, no robot extraction from operations.
            OlpEditor editor = new OlpEditor();
            editor.App.GetRobotFromMotionObject(loc);
            editor.App.DisableRobotExtractionFromOperation();
            Form form = editor.GetOLPCommandsEditor(loc);
            Console.WriteLine("editor form: {0}, list: [{1}]", form.Text, string.Join(" | ", Commands(form).Items.Cast<string>()));

            TxRoboticViaLocationOperation setLoc = study.Locations.Find(l => SetSignal(l) != null);
            if (setLoc != null && editor.EditCommand(setLoc, SetSignal(setLoc)))
            {
                Form set = Application.OpenForms[Application.OpenForms.Count - 1];
                Console.WriteLine("{0} edited: signal {1}, value {2}", SetSignal(setLoc).Text, set.Controls.Find("m_cbxSignal", true)[0].Text,
                                  ((TxEuOlpUtil.CCtrlOlpUtilExpressionEditor)set.Controls.Find("m_ctrlExpression", true)[0]).Expression);
                set.Close();
            }
            AddThroughDialog(editor, loc, "SetSignal", "m_cbxSignal", output, "m_ctrlExpression", "1");
            Print("SetSignal added", loc);
            AddThroughDialog(editor, loc, "WaitSignal", "m_cbxSignal", input, "m_numValue", "1");
            Print("WaitSignal added", loc);
            AddThroughDialog(editor, loc, "TCPTracker", "m_radTcpfResume", "", "m_txtColor", "Blue");
            Print("TCPTracker added", loc);
            editor.EditCommand(loc, (TxRoboticCommand)loc.Commands[loc.Commands.Count - 1]);
            Form tcp = Application.OpenForms[Application.OpenForms.Count - 1];
            System.Drawing.Color color = tcp.Controls.Find("m_txtColor", true)[0].BackColor;
            Console.WriteLine("TCPTracker edited: resume {0}, color {1},{2},{3}",
                              ((RadioButton)tcp.Controls.Find("m_radTcpfResume", true)[0]).Checked, color.R, color.G, color.B);
            tcp.Close();
            AddThroughDialog(editor, loc, "CallProg", "m_cbxProgram", Name(study.Program));
            Print("CallProg added", loc);
            AddThroughDialog(editor, loc, "SendSignal", "m_cbxSignalName", "  ", "m_numSignalValue", "1");
            Print("SendSignal with an empty signal name", loc);

            ListBox list = Commands(editor.GetOLPCommandsEditor(loc));
            list.SelectedIndex = 0;
            Click(list.ContextMenuStrip.Items, "Cut");
            Print("first command cut", loc);
            editor.PasteClipboardAfter(other, other.Commands.Cast<TxRoboticCommand>().LastOrDefault());
            Print("pasted after the last command", other);

            form = editor.GetOLPCommandsEditor(loc);
            Console.WriteLine("editor list: [{0}]", string.Join(" | ", Commands(form).Items.Cast<string>()));
            Host.Show(form);
            return 0;
        }

        /// <summary>Add menu after the location's last command -> ITEM -> its dialog: fields filled, OK.</summary>
        public static void AddThroughDialog(OlpEditor editor, TxRoboticViaLocationOperation loc, string item, params string[] fields)
        {
            ContextMenuStrip menu = editor.GetAddCommandAfterMenu(loc, loc.Commands.Cast<TxRoboticCommand>().LastOrDefault());
            Click(menu.Items, item);
            Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
            for (int i = 0; i < fields.Length; i += 2)
            {
                Control field = dialog.Controls.Find(fields[i], true)[0];
                if (field is RadioButton)
                    ((RadioButton)field).Checked = true;
                else if (field.Name == "m_txtColor")
                    field.BackColor = System.Drawing.Color.FromName(fields[i + 1]);
                else if (field is NumericUpDown)
                    ((NumericUpDown)field).Value = decimal.Parse(fields[i + 1]);
                else if (field is TxEuOlpUtil.CCtrlOlpUtilExpressionEditor)
                    ((TxEuOlpUtil.CCtrlOlpUtilExpressionEditor)field).Expression = fields[i + 1];
                else
                    field.Text = fields[i + 1];
            }
            Console.WriteLine("{0} dialog: OK", item);
            ((Button)(dialog.AcceptButton ?? (IButtonControl)dialog.Controls.Find("OkBtn", true)[0])).PerformClick();
            if (!dialog.IsDisposed)
                dialog.Close();
        }

        public static bool Click(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem menuItem in items)
            {
                ToolStripMenuItem sub = menuItem as ToolStripMenuItem;
                if (menuItem.Text == text && (sub == null || sub.DropDownItems.Count == 0))
                {
                    menuItem.PerformClick();
                    return true;
                }
                if (sub != null && Click(sub.DropDownItems, text))
                    return true;
            }
            return false;
        }

        public static ListBox Commands(Form form)
        {
            return (ListBox)form.Controls.Find("m_lbxCommands", true)[0];
        }

        /// <summary>The object's name; empty when the study has none.</summary>
        private static string Name(ITxObject obj)
        {
            return obj == null ? "" : obj.Name;
        }

        /// <summary>The location's first SetSignal command, or null.</summary>
        private static TxRoboticCommand SetSignal(TxRoboticViaLocationOperation loc)
        {
            return loc.Commands.Cast<TxRoboticCommand>().FirstOrDefault(c => c.Text.StartsWith("# SetSignal "));
        }

        private static void Print(string step, TxRoboticViaLocationOperation loc)
        {
            Console.WriteLine("{0}; {1} commands:", step, loc.Name);
            foreach (TxRoboticCommand cmd in loc.Commands)
                Console.WriteLine("  {0}", cmd.Text);
        }
    }
}
