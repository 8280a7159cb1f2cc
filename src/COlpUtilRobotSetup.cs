using System;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// OLP-Util robot setup layer class.
	/// </summary>
	public abstract class COlpUtilRobotSetup : COlpUtilApplicationLayer
	{
		private EnumOlpUtilSimulationEngine m_simulationEngine = EnumOlpUtilSimulationEngine.MOP;
		private bool m_bInvokedFromTeachPendant = false;

		protected CUiOlpUtilTxForm m_mainForm;

		/// <summary>
		/// Robot-Expert license key for this layer
		/// </summary>
		protected abstract string LicenseKey{ get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="COlpUtilRobotSetup"/> class.
		/// </summary>
		/// <param name="simulationEngine">Type of simulation engine in use</param>
		public COlpUtilRobotSetup(EnumOlpUtilSimulationEngine simulationEngine, bool bInvokedFromTeachPendant)
		{
			m_simulationEngine = simulationEngine;
			m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
			m_bInvokedFromTeachPendant = bInvokedFromTeachPendant;
		}

		/// <summary>
		/// Checked status of "Jump to Loc check box" on main OLP-UTIL form.
		/// </summary>
		public virtual bool JumpToLocChecked
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the name of the current robot.
		/// </summary>
		/// <value>The name of the current robot.</value>
		public string RobotPathName
		{
			get { return RobotSystem.RrsRobotPathName; }
		}
		
		/// <summary>
		/// Gets / sets the main form of the layer
		/// </summary>
		public CUiOlpUtilTxForm MainForm
		{
			get { return m_mainForm; }
			set { m_mainForm = value; }
		}
		
		/// <summary>
		/// Gets / sets whether plugin is being instantiated as part of Teach Endant install rather than
		/// as an actual OLP-UTIL application.
		/// </summary>
		public bool IsInvokedFromTeachPendant
		{
			get { return m_bInvokedFromTeachPendant; }
		}

		/// <summary>
		/// Reports error.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void ReportError(string messageFormat, params object[] args)
		{
			MessageBox.Show(BuildMessage(messageFormat, args), GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		
		/// <summary>
		/// Reports error.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void ReportInternalError(string messageFormat, params object[] args)
		{
			string message = string.Format(messageFormat, args);
			MessageBox.Show(GetString("INTERNAL_ERROR") + message, GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		
		/// <summary>
		/// Reports warning.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void ReportWarning(string messageFormat, params object[] args)
		{
			MessageBox.Show(BuildMessage(messageFormat, args), GetString("WARNING_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Reports note.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void ReportNote(string messageFormat, params object[] args)
		{
			MessageBox.Show(BuildMessage(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Reports debug note.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void ReportDebugNote(string messageFormat, params object[] args)
		{
			if (!m_reportDebug)
			{
				return;
			}

			MessageBox.Show("[DBG] " + string.Format(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);			
		}

		/// <summary>
		/// Display the message in the application's status bar.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		public override void DisplayMessage(string messageFormat, params object[] args)
		{
			TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
		}

		/// <summary>
		/// Clears the message on the application's status bar.
		/// </summary>
		public override void ClearMessage()
		{
			TxApplication.StatusBarMessage = "";
		}

		/// <summary>
		/// Sets the cursor as busy.
		/// </summary>
		public override void SetBusyCursor()
		{
			m_mainForm.SetBusyCursor();
			Cursor.Current = Cursors.WaitCursor;
		}

		/// <summary>
		/// Restore the normal cursor.
		/// </summary>
		/// <returns>Old cursor.</returns>
		public override Cursor RestoreCursor()
		{
			Cursor currentCursor = m_mainForm.RestoreCursor();
			Cursor.Current = currentCursor;

			return currentCursor;
		}
		
		/// <summary>
		/// Gets the simulation engine.
		/// </summary>
		/// <value>The simulation engine.</value>
		public override EnumOlpUtilSimulationEngine SimulationEngine
		{
			get { return m_simulationEngine; }
		}

		/// <summary>
		/// Init the robot-setup layer.
		/// </summary>
		/// <param name="robot">Current robot of the OLP-UTIL application.</param>
		public virtual bool Init(COlpUtilRobotSystem robot)
		{
			// Checkout license key
			string key = LicenseKey;
			if (!COlpUtilMisc.CheckOutControllerLicense(ref key, @RobotExpertLicenseKeyPrefix))
			{
				ReportError("CHECK_LICENSE_FAILED", key);
				return false;
			}

			return InitLicensed(robot);
		}

		/// <summary>
		/// What Init does once the licence is checked out: wraps the robot, hooks its external-axis events and updates the robot info file.
		/// </summary>
		/// <param name="robot">Current robot of the OLP-UTIL application.</param>
		protected internal bool InitLicensed(COlpUtilRobotSystem robot)
		{
			// Re-hook event handler
			if ((m_robotSystem != null) && (m_robotSystem.Robot != null) && (m_robotSystem.Robot.IsValid() == true))
			{
				m_robotSystem.Robot.TxRobot.ExternalAxisAdded -= new TxRobot_ExternalAxisAddedEventHandler(OnRobotExternalAxisAdded);
				m_robotSystem.Robot.TxRobot.ExternalAxisRemoved -= new TxRobot_ExternalAxisRemovedEventHandler(OnRobotExternalAxisRemoved);
			}
			
			// Wrap the robot as the OLP-UTIL robot
			m_robotSystem = robot;
			if (!m_bInvokedFromTeachPendant)
			{
				WrapRobotSystem(ref m_robotSystem);
				
				// Get the RCS and I/O
				m_robotSystem.Init();
			}
			
			// Re-hook event handler
			if ((m_robotSystem != null) && (m_robotSystem.Robot != null) && (m_robotSystem.Robot.IsValid() == true))
			{
				m_robotSystem.Robot.TxRobot.ExternalAxisAdded += new TxRobot_ExternalAxisAddedEventHandler(OnRobotExternalAxisAdded);
				m_robotSystem.Robot.TxRobot.ExternalAxisRemoved += new TxRobot_ExternalAxisRemovedEventHandler(OnRobotExternalAxisRemoved);
			}

			if (!m_bInvokedFromTeachPendant)
			{
				bool bResult = (new COlpUtilXmlRobotInfo(m_robotSystem)).UpdateRobotInfoFile();
				if (!bResult)
				{
					ReportError("UNABLE_TO_UPDATE_ROBOTINFO_XML_FILE");
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Jump to the location.
		/// </summary>
		/// <param name="loc">Location to jump to.</param>
		public virtual bool Jump(COlpUtilLocation loc)
		{
			return m_jumpToLocEngine.Jump(loc);
		}
		
		/// <summary>
		/// Store all stuff that needs to be stored into a XML file for the next time uses from the robot-setup layer.
		/// </summary>
		/// <param name="ui">Parent form object.</param>
		public virtual void StoreApplicationSettings(CUiOlpUtilTxForm ui)
		{}
		
		/// <summary>
		/// Restore all previous settings from robot-setup layer.
		/// </summary>
		/// <param name="ui">Parent form object.</param>
		public virtual void RestoreApplicationSettings(CUiOlpUtilTxForm ui)
		{}

		/// <summary>
		/// Edits the string.
		/// </summary>
		/// <param name="oriString">Original string.</param>
		/// <returns>New string.</returns>
		public string EditString(string oriString)
		{
			CUiOlpUtilTextEditor dlgEditor = new CUiOlpUtilTextEditor(this, oriString);
			if (dlgEditor.ShowDialog() == DialogResult.OK)
				return dlgEditor.CurrentText;

			return oriString;
		}

		/// <summary>
		/// Build message string.
		/// </summary>
		/// <param name="messageFormat">Message format.</param>
		/// <param name="args">Optional arguments.</param>
		private string BuildMessage(string messageFormat, params object[] args)
		{
			try {
				return string.Format(GetString(messageFormat), args);
			}
			catch {
				return GetString(messageFormat);
			}
		}

		#region Robot event handler
		private void OnRobotExternalAxisAdded(object sender, TxRobot_ExternalAxisAddedEventArgs args)
		{
			RobotSystem.Robot.RefreshExternalAxesInfo();
		}
		
		private void OnRobotExternalAxisRemoved(object sender, TxRobot_ExternalAxisRemovedEventArgs args)
		{
			RobotSystem.Robot.RefreshExternalAxesInfo();
		}
		#endregion
	}
}
