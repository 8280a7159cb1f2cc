using System.Windows.Forms;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's teach pendant layer; its Setup button opens the package's robot setup.</summary>
    public class TeachPendantApp : COlpUtilTeachPendant
    {
        public TeachPendantApp() : base(EnumOlpUtilSimulationEngine.MOP)
        {
            m_robotSetup = new RobotSetupApp(true);
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }
    }

    /// <summary>The pendant: the operation's location browser, its motion and process parameters, Setup and Help.</summary>
    public class TeachPendantForm : CUiOlpUtilTeachPendant
    {
        public readonly MotionParametersGrid Motion = new MotionParametersGrid();
        public readonly ProcessParametersGrid Process = new ProcessParametersGrid();

        public TeachPendantForm(TeachPendantApp app)
        {
            m_app = app;
            m_ctrlLocationBrowser = new CCtrlOlpUtilOperationBrowser();
            m_btnSetup = new Button();
            m_btnHelp = new Button();
            m_btnSetup.Name = "m_btnSetup";
            m_btnSetup.SetBounds(5, 5, 32, 32);
            m_btnHelp.SetBounds(40, 5, 32, 32);
            m_ctrlLocationBrowser.SetBounds(5, 40, 230, 60);
            Motion.SetBounds(5, 105, 230, 300);
            Process.SetBounds(5, 410, 230, 300);
            Motion.Title = C_TITLE_MOTION_PARAMETERS;
            Process.Title = C_TITLE_PROCESS_PARAMETERS;
            Controls.AddRange(new Control[] { m_btnSetup, m_btnHelp, m_ctrlLocationBrowser, Motion, Process });
            m_btnSetup.Click += delegate
            {
                if (m_app.RobotSetup.Init(m_app.RobotSystem))
                    m_app.RobotSetup.MainForm.Show();
            };
        }

        public override bool LoadOperations(TxObjectList operations)
        {
            return base.LoadOperations(operations) && ShowOperations(operations);
        }

        /// <summary>What LoadOperations does once the operations are loaded: browser and grids on them.</summary>
        public bool ShowOperations(TxObjectList operations)
        {
            Text = m_app.CurrOperation.Name;
            m_ctrlLocationBrowser.InitApp(m_app);
            Motion.Init(m_app);
            Process.Init(m_app);
            m_ctrlLocationBrowser.InitOperations(operations, DisplayLocationParameters, JumpToLocCheckChanged);
            DisplayOperationParameters();
            return true;
        }

        private void DisplayOperationParameters()
        {
            Motion.DisplayParameters(m_app, m_app.CurrOperation);
            Process.DisplayParameters(m_app, m_app.CurrOperation);
        }

        private bool DisplayLocationParameters(COlpUtilLocation loc)
        {
            if (loc == null)
            {
                DisplayOperationParameters();
                return true;
            }
            Motion.DisplayParameters(m_app, loc);
            Process.DisplayParameters(m_app, loc);
            return true;
        }

        // the Jump box checked: the robot jumps to the location shown
        private bool JumpToLocCheckChanged(bool bChecked)
        {
            return !m_app.JumpToLocChecked || m_app.JumpToLocEngine.Jump(m_ctrlLocationBrowser.CurrLoc);
        }
    }

    /// <summary>The location's name and position; its name can be changed.</summary>
    public class MotionParametersGrid : CCtrlOlpUtilMotionParametersEditor
    {
        protected override void DisplayParameters()
        {
            AddStringParameter(COlpUtilMotionParametersEditor.C_STR_LOC_NAME_PARAM, OnStringParamValueChanged, null);
            SetStringValue(COlpUtilMotionParametersEditor.C_STR_LOC_NAME_PARAM, CurrEditedObjectAsSingleLoc.Name);
            DisplayDoubleParam("X", "mm");
            DisplayDoubleParam("Y", "mm");
            DisplayDoubleParam("Z", "mm");
        }
    }

    /// <summary>The location's process parameters.</summary>
    public class ProcessParametersGrid : CCtrlOlpUtilProcessParametersEditor
    {
        protected override void DisplayParameters()
        {
            DisplayStringParam(COlpUtilProcessParametersEditor.C_STR_GUN_WAIT_PARAM);
            DisplayStringParamWithEdit(COlpUtilProcessParametersEditor.C_STR_PROCESS_TYPE_PARAM);
        }
    }
}
