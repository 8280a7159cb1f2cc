using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;


namespace TxEuOlpUtil
{
	public abstract class COlpUtilButtonCommand : COlpUtilApplicationLayer
	{

		public COlpUtilButtonCommand(CUiOlpUtilTxForm mainForm, string messageResource, System.Reflection.Assembly assembly)
		{
			m_mainForm = mainForm;

			m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
			m_mainAssembly = assembly;

			InitMessageHandler(messageResource, assembly);
		}

        public COlpUtilButtonCommand(string messageResource, System.Reflection.Assembly assembly) :
            this(null, messageResource, assembly)
        {
        }

        System.Reflection.Assembly	m_mainAssembly = null;
		protected CUiOlpUtilTxForm	m_mainForm = null;
        protected System.Windows.Forms.Cursor m_originalCursor;

        //
        // Public functions
        //

        public CUiOlpUtilTxForm MainForm
		{
			get
			{
				return m_mainForm;
			}
		}

		public string InstallationFolder
		{
			get
			{
				string retVal = MainAssembly.Location;
				if ((retVal == null) || (retVal == ""))
				{
					return retVal;
				}
				return Path.GetDirectoryName(retVal);
			}
		}


        // Reporting functions
        public override void ReportError(string messageFormat, params object[] args)
        {
            System.Windows.Forms.MessageBox.Show(BuildMessage(messageFormat, args), GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportInternalError(string messageFormat, params object[] args)
        {
			string message = string.Format(messageFormat, args);
            System.Windows.Forms.MessageBox.Show(GetString("INTERNAL_ERROR") + message, GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportWarning(string messageFormat, params object[] args)
        {
            System.Windows.Forms.MessageBox.Show(BuildMessage(messageFormat, args), GetString("WARNING_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning); 
        }

        public override void ReportNote(string messageFormat, params object[] args)
        {
            System.Windows.Forms.MessageBox.Show(BuildMessage(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information); 
        }

        public override void ReportDebugNote(string messageFormat, params object[] args)
        {
            if (!m_reportDebug)
            {
                return;
            }
            System.Windows.Forms.MessageBox.Show("[DBG] " + string.Format(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information); 
        }

        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            Tecnomatix.Engineering.TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
        }

        public override void ClearMessage()
        {
            Tecnomatix.Engineering.TxApplication.StatusBarMessage = "";
        }

		// Cursor functions
		public override void SetBusyCursor()
		{
			if (m_mainForm != null)
			{
				m_mainForm.SetBusyCursor();
			}
			else
			{
				m_originalCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
			}

			Cursor.Current = Cursors.WaitCursor;
		}

        public override Cursor RestoreCursor()			
		{
			Cursor retVal = (m_mainForm != null) ? m_mainForm.RestoreCursor() : m_originalCursor;
			Cursor.Current = retVal;
			return retVal;
		}

        //
        // Protected functions
        //
        protected internal override System.Reflection.Assembly MainAssembly
        {
            get
            {
                if (m_mainAssembly != null)
                {
                    return m_mainAssembly;
                }
                return base.MainAssembly;
            }
        }

        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get
            {
                return EnumOlpUtilSimulationEngine.MOP;
            }
        }

        public virtual void StoreApplicationSettings(CUiOlpUtilTxForm ui)
        {
        }

        public virtual void RestoreApplicationSettings(CUiOlpUtilTxForm ui)
        {
        }

        public string EditString(string oriString)
        {
            CUiOlpUtilTextEditor editor = new CUiOlpUtilTextEditor(this, oriString);
            if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return editor.CurrentText;
            }

            return oriString;
        }

        public bool CheckLocationsBelongToSameRobot(COlpUtilLocationList locList)
        {
            TxRobot oriRobot = null;
            foreach (COlpUtilLocation loc in locList)
            {
                TxRobot curRobot = COlpUtilMisc.GetTxRobotFromSimulationRoot(loc.TxLocation);
                if ((ITxObject)curRobot == null)
                {
                    ReportError("LOCATION_NOT_ASSIGNED_TO_ANY_ROBOT", loc.Name);
                    return false;
                }

                if ((ITxObject)oriRobot == null)
                {
                    oriRobot = curRobot;
                }
                else
                {
                    if ((ITxObject)oriRobot != (ITxObject)curRobot)
                    {
                        ReportError("SELECTED_LOCATIONS_NOT_ASSIGNED_TO_SAME_ROBOT");
                        return false;
                    }
                }
            }

            return true;
        }

        public COlpUtilLocationList GetSelectedLocations()
        {
            COlpUtilLocationList locList = new COlpUtilLocationList(this);
            TxObjectList selection = TxApplication.ActiveSelection.GetItems();
            if (selection.Count == 0)
            {
                return locList;
            }

            GetRobotFromMotionObject(selection[0]);

            foreach (ITxObject obj in selection)
            {
                if (obj is ITxRoboticLocationOperation)
                {
                    locList.Add(new COlpUtilLocation(obj as ITxRoboticLocationOperation, this, null), true);
                }
                else if (obj is ITxOrderedCompoundOperation)
                {
                    COlpUtilRoboticOperation op = new COlpUtilRoboticOperation(obj as ITxOrderedCompoundOperation, this, null);
                    locList.AddRange(op.LocationList, true);
                }
            }

            return locList;
        }

        protected void AssignActiveRobot(Tecnomatix.Engineering.TxRobot robot)
        {
            m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
            WrapRobotSystem(ref m_robotSystem);
            m_robotSystem.Init();
        }

        protected void AssignActiveRobot(COlpUtilRobot robot)
        {
            m_robotSystem = robot;
            WrapRobotSystem(ref m_robotSystem);
            m_robotSystem.Init();
        }

        protected string BuildMessage(string messageFormat, params object[] args)
		{
			try
			{
				return string.Format(GetString(messageFormat), args); 
			}
			catch
			{
				return GetString(messageFormat);
			}
		}
	}
}
