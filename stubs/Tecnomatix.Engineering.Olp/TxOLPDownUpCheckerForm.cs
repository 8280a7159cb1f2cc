// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The form of the host's checker of a customized command or motion (its download lines): it lists the lines the OLP services give.</summary>
    public class TxOLPDownUpCheckerForm : Form
    {
        private readonly ListBox m_lbxLines = new ListBox();

        public TxOLPDownUpCheckerForm()
        {
            Text = "OLP Download/Upload Checker";
            m_lbxLines.Dock = DockStyle.Fill;
            Controls.Add(m_lbxLines);
        }

        public void BuildOLPTable(ITxOperation operation, TxRoboticCompositeCommand command, TxRobot robot)
        {
            string[] lines = new TxOlpCommandServices(robot).GetCommandRepresentation(TxOlpCommandLayerRepresentation.Download, command, operation);
            Fill(command == null ? string.Empty : command.Name, lines);
        }

        public void BuildMotionTable(ITxObject location, TxRobot robot)
        {
            string[] lines = new TxOlpMotionCommandServices(robot).GetCommandRepresentation(TxOlpCommandLayerRepresentation.Download, location);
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
