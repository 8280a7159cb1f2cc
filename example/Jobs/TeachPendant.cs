using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>Teach pendant on the study's first operation: each location browsed with its motion and process
    /// parameters, a location's name changed in the motion grid, the robot jumped there, the Setup button pressed.</summary>
    public static class TeachPendant
    {
        public static int Run(Study study, string outDir)
        {
            TxObjectList ops = new TxObjectList { study.Operations[0] };
            Console.WriteLine("pendant: {0}", new TeachPendantForm(new TeachPendantApp()).LoadOperations(ops) ? "loaded" : "not loaded");

            // Behind the check: the operations that a passed check loads, shown on the pendant.
            TeachPendantApp app = new TeachPendantApp();
            TeachPendantForm pendant = new TeachPendantForm(app);
            if (!app.LoadLicensedOperations(ops))
                return 1;
            pendant.ShowOperations(ops);
            pendant.Show();
            Console.WriteLine("pendant: {0}", pendant.Text);
            Button next = (Button)pendant.Controls.Find("m_btnNext", true)[0];
            foreach (COlpUtilLocation loc in app.LocationBrowser.CurrPath.LocationList)
            {
                next.PerformClick();
                Console.WriteLine("location {0}: motion [{1}] process [{2}]", loc.Name, Rows(pendant.Motion), Rows(pendant.Process));
            }

            // The user clicks the name's value in the motion grid, types a new name and leaves the cell.
            C1FlexGrid grid = (C1FlexGrid)pendant.Motion.Controls.Find("m_grid", true)[0];
            Rectangle cell = grid.GetCellDisplayRectangle(1, 1, false);
            Setup.Raise(grid, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 4, cell.Y + 4, 0));
            TextBox text = (TextBox)pendant.Motion.Controls.Find("m_textBox", true)[0];
            text.Text = "PlaceTaught";
            Setup.Raise(text, "OnLeave", EventArgs.Empty);
            COlpUtilLocation shown = app.LocationBrowser.CurrLoc;
            Console.WriteLine("name changed in the grid: location {0}, motion [{1}]", shown.Name, Rows(pendant.Motion));

            // ... then picks "Wait" for the gun wait in the process grid.
            grid = (C1FlexGrid)pendant.Process.Controls.Find("m_grid", true)[0];
            cell = grid.GetCellDisplayRectangle(1, 1, false);
            Setup.Raise(grid, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 4, cell.Y + 4, 0));
            ComboBox values = (ComboBox)pendant.Process.Controls.Find("m_cboPotentialValues", true)[0];
            values.SelectedItem = "Wait";
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(values, new object[] { EventArgs.Empty });
            TxRoboticBoolParam wait = shown.TxLocation.GetParameter("SW_GUN_WAIT") as TxRoboticBoolParam;
            Console.WriteLine("gun wait picked in the grid: location SW_GUN_WAIT = {0}, process [{1}]", wait == null ? "-" : wait.Value.ToString(), Rows(pendant.Process));

            // ... then checks the Jump box: the robot jumps to the location shown.
            ((CheckBox)pendant.Controls.Find("m_chkJump", true)[0]).Checked = true;
            TxVector tcp = study.Robot.TCPF.AbsoluteLocation.Translation;
            Console.WriteLine("jump box checked: robot TCP at ({0:0.0}, {1:0.0}, {2:0.0}) for location {3}", tcp.X, tcp.Y, tcp.Z, shown.Name);

            ((Button)pendant.Controls.Find("m_btnSetup", true)[0]).PerformClick();
            Setup.CloseAll();
            return 0;
        }

        private static string Rows(Control editor)
        {
            C1FlexGrid grid = (C1FlexGrid)editor.Controls.Find("m_grid", true)[0];
            string rows = "";
            for (int r = 1; r < grid.Rows.Count; r++)
                rows += string.Format("{0}{1} = {2}", r > 1 ? ", " : "", grid.GetData(r, 0), grid.GetData(r, 1));
            return rows;
        }
    }
}
