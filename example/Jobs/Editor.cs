using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>OLP commands editor: the editor on a location, commands added through the Add menu's dialogs,
    /// copied, pasted and deleted.</summary>
    public static class Editor
    {
        public static int Run(Study study, string outDir)
        {
            TxRoboticViaLocationOperation loc = study.Locations[0];
            OlpEditor refused = new OlpEditor();
            Console.WriteLine("editor form: {0}", refused.GetOLPCommandsEditor(loc) == null ? "none" : "opened");
            List<TxRoboticCommand> first = new List<TxRoboticCommand> { (TxRoboticCommand)loc.Commands[0] };
            Console.WriteLine("copied to clipboard: {0}", refused.CopyToClipboard(
                new List<Tuple<ITxRoboticOperation, List<TxRoboticCommand>>> { Tuple.Create((ITxRoboticOperation)loc, first) }));

            // Behind the check: the robot system a passed check sets up, no robot extraction from operations.
            OlpEditor editor = new OlpEditor();
            editor.App.GetRobotFromMotionObject(loc);
            editor.App.DisableRobotExtractionFromOperation();
            Form form = editor.GetOLPCommandsEditor(loc);
            Console.WriteLine("editor form: {0}, list: [{1}]", form.Text, string.Join(" | ", Commands(form).Items.Cast<string>()));

            AddThroughDialog(editor, loc, "SetSignal", "m_cbxSignal", "gripClosed", "m_ctrlExpression", "1");
            Print("SetSignal added", loc);
            AddThroughDialog(editor, loc, "WaitSignal", "m_cbxSignal", "start", "m_numValue", "1");
            Print("WaitSignal added", loc);
            AddThroughDialog(editor, loc, "TCPTracker", "m_radTcpfResume", "", "m_txtColor", "Blue");
            Print("TCPTracker added", loc);
            editor.EditCommand(loc, (TxRoboticCommand)loc.Commands[loc.Commands.Count - 1]);
            Form tcp = Application.OpenForms[Application.OpenForms.Count - 1];
            System.Drawing.Color color = tcp.Controls.Find("m_txtColor", true)[0].BackColor;
            Console.WriteLine("TCPTracker edited: resume {0}, color {1},{2},{3}",
                              ((RadioButton)tcp.Controls.Find("m_radTcpfResume", true)[0]).Checked, color.R, color.G, color.B);
            tcp.Close();
            AddThroughDialog(editor, loc, "SendSignal", "m_cbxSignalName", "  ", "m_numSignalValue", "1");
            Print("SendSignal with an empty signal name", loc);

            ListBox list = Commands(editor.GetOLPCommandsEditor(loc));
            list.SelectedIndex = 0;
            Click(list.ContextMenuStrip.Items, "Copy");
            editor.PasteClipboardAfter(loc, (TxRoboticCommand)loc.Commands[loc.Commands.Count - 1]);
            Print("first command copied, pasted after the last", loc);

            list = Commands(editor.GetOLPCommandsEditor(loc));
            list.SelectedIndex = 1;
            Click(list.ContextMenuStrip.Items, "Delete");
            Print("second command deleted", loc);

            form = editor.GetOLPCommandsEditor(loc);
            Console.WriteLine("editor list: [{0}]", string.Join(" | ", Commands(form).Items.Cast<string>()));
            Host.Show(form);
            return 0;
        }

        /// <summary>Add menu after the location's last command -> ITEM -> its dialog: fields filled, OK.</summary>
        public static void AddThroughDialog(OlpEditor editor, TxRoboticViaLocationOperation loc, string item, params string[] fields)
        {
            ContextMenuStrip menu = editor.GetAddCommandAfterMenu(loc, (TxRoboticCommand)loc.Commands[loc.Commands.Count - 1]);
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

        private static void Print(string step, TxRoboticViaLocationOperation loc)
        {
            Console.WriteLine("{0}; {1} commands:", step, loc.Name);
            foreach (TxRoboticCommand cmd in loc.Commands)
                Console.WriteLine("  {0}", cmd.Text);
        }
    }
}
