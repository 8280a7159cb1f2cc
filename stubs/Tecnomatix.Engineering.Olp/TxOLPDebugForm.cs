// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The form of the host's debugger of a customized command or motion (its simulation lines): it lists the lines the OLP services give.</summary>
    public class TxOLPDebugForm : Form
    {
        private readonly ListBox m_lbxLines = new ListBox();

        public TxOLPDebugForm()
        {
            Text = "OLP Debugger";
            m_lbxLines.Dock = DockStyle.Fill;
            Controls.Add(m_lbxLines);
        }

        public void DebugOLPCommand(ITxOperation operation, TxRoboticCompositeCommand command, TxRobot robot)
        {
            string[] lines = new TxOlpCommandServices(robot).GetCommandRepresentation(TxOlpCommandLayerRepresentation.Simulation, command, operation);
            Fill(command == null ? string.Empty : command.Name, lines);
        }

        public void DebugMotionCommand(ITxObject location, TxRobot robot)
        {
            string[] lines = new TxOlpMotionCommandServices(robot).GetCommandRepresentation(TxOlpCommandLayerRepresentation.Simulation, location);
            Fill(location == null ? string.Empty : location.Name, lines);
        }

        private void Fill(string title, string[] lines)
        {
            m_lbxLines.Items.Clear();
            m_lbxLines.Items.Add(title);
            if (lines == null)
            {
                m_lbxLines.Items.Add("(no customized definition)");
            }
            else
            {
                foreach (string line in lines)
                {
                    m_lbxLines.Items.Add(line);
                }
            }
            Show();
        }
    }
}
