using System;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Application layer of a Teach Pendant (TP) dialog (a form derived from CUiOlpUtilTeachPendant).
    /// It loads the operations the pendant works on, wraps the robot that runs them and gives
    /// access to the robot setup that the pendant's Setup button opens.
    /// Like the other application layers it is completed by the robot package, which supplies
    /// the licence key and wraps the robot system (WrapRobotSystem).
    /// \endif
    public abstract class COlpUtilTeachPendant : COlpUtilOperationEditor
    {
        #region Members

        private EnumOlpUtilSimulationEngine m_simulationEngine;
        private bool m_bLicenseChecked = false;
        private bool m_bLicenseCheckFailed = false;
        private COlpUtilRobotSystemRoboticOperation m_currOperation;
        private CCtrlOlpUtilOperationBrowser m_ctrlLocationBrowser;

        /// \if EnglishDoc
        /// \brief The robot setup opened from the pendant (set by the robot package).
        /// \endif
        protected COlpUtilRobotSetup m_robotSetup;

        #endregion

        #region Constructor

        /// \if EnglishDoc
        /// \brief simulationEngine: the application's type of simulation engine.
        /// \endif
        protected COlpUtilTeachPendant(EnumOlpUtilSimulationEngine simulationEngine)
        {
            m_simulationEngine = simulationEngine;
            m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
        }

        #endregion

        #region Abstract members

        /// \if EnglishDoc
        /// \brief Robot-Expert licence key of the pendant.
        /// \endif
        protected abstract string LicenseKey
        {
            get;
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The robot setup layer opened from the pendant, null when there is none.
        /// \endif
        public COlpUtilRobotSetup RobotSetup
        {
            get { return m_robotSetup; }
            set { m_robotSetup = value; }
        }

        /// \if EnglishDoc
        /// \brief The operation the pendant works on (the first loaded operation, or the operation
        /// of the first loaded location).
        /// \endif
        public override COlpUtilRobotSystemRoboticOperation CurrOperation
        {
            get { return m_currOperation; }
        }

        /// \if EnglishDoc
        /// \brief The pendant's location browser (set by the pendant form when it opens), null when there is none.
        /// \endif
        public CCtrlOlpUtilOperationBrowser LocationBrowser
        {
            get { return m_ctrlLocationBrowser; }
            set { m_ctrlLocationBrowser = value; }
        }

        /// \if EnglishDoc
        /// \brief Whether the Jump box of the pendant's location browser is checked.
        /// \endif
        public override bool JumpToLocChecked
        {
            get { return m_ctrlLocationBrowser != null && m_ctrlLocationBrowser.JumpToLocChecked; }
        }

        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get { return m_simulationEngine; }
        }

        /// \if EnglishDoc
        /// \brief Loads the operations (robotic operations or locations) the pendant works on:
        /// checks the licence, wraps the robot that runs the first of them and makes its
        /// operation the current one.
        /// \return false when nothing can be loaded (no operation, no robot, licence refused).
        /// \endif
        public virtual bool LoadOperations(TxObjectList operations)
        {
            if (operations == null || operations.Count == 0 || !CheckLicense())
            {
                return false;
            }
            return LoadLicensedOperations(operations);
        }

        /// \if EnglishDoc
        /// \brief What LoadOperations does once the licence is checked out: wraps the robot that
        /// runs the first operation and makes its operation the current one.
        /// \endif
        protected internal bool LoadLicensedOperations(TxObjectList operations)
        {
            ITxOperation op = operations[0] as ITxOperation;
            if (op is ITxRoboticLocationOperation)
            {
                op = (op as ITxRoboticLocationOperation).Collection as ITxOperation;
            }
            if (op == null || !InitRobot(COlpUtilMisc.GetTxRobotFromSimulationRoot(op)))
            {
                return false;
            }

            m_currOperation = COlpUtilOperation.WrapOperation(op, this) as COlpUtilRobotSystemRoboticOperation;
            return m_currOperation != null;
        }

        #endregion

        #region Reports

        public override void ReportError(string messageFormat, params object[] args)
        {
            TxMessageBox.Show(BuildMessage(messageFormat, args), GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportInternalError(string messageFormat, params object[] args)
        {
            TxMessageBox.Show(GetString("INTERNAL_ERROR") + string.Format(messageFormat, args), GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportWarning(string messageFormat, params object[] args)
        {
            TxMessageBox.Show(BuildMessage(messageFormat, args), GetString("WARNING_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public override void ReportNote(string messageFormat, params object[] args)
        {
            TxMessageBox.Show(BuildMessage(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public override void ReportDebugNote(string messageFormat, params object[] args)
        {
            if (!m_reportDebug)
            {
                return;
            }
            TxMessageBox.Show("[DBG] " + string.Format(messageFormat, args), GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
        }

        public override void ClearMessage()
        {
            TxApplication.StatusBarMessage = "";
        }

        public override void SetBusyCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public override Cursor RestoreCursor()
        {
            Cursor.Current = Cursors.Default;
            return Cursor.Current;
        }

        #endregion

        #region Implementation

        private string BuildMessage(string messageFormat, params object[] args)
        {
            try
            {
                return string.Format(GetString(messageFormat), args);
            }
            catch (FormatException)
            {
                return GetString(messageFormat);
            }
        }

        /// \if EnglishDoc
        /// \brief Checks the licence out (once; a refusal is reported once and kept).
        /// \endif
        private bool CheckLicense()
        {
            if (!m_bLicenseChecked)
            {
                m_bLicenseChecked = true;
                string key = LicenseKey;
                if (!COlpUtilMisc.CheckOutControllerLicense(ref key, RobotExpertLicenseKeyPrefix))
                {
                    ReportError("CHECK_LICENSE_FAILED", key);
                    m_bLicenseCheckFailed = true;
                }
            }
            return !m_bLicenseCheckFailed;
        }

        /// \if EnglishDoc
        /// \brief Wraps the robot (again when it changed).
        /// \endif
        private bool InitRobot(TxRobot robot)
        {
            if (robot == null)
            {
                ReportError("NO_ROBOT_FOUND");
                return false;
            }

            if (m_robotSystem == null || !m_robotSystem.Equals(robot))
            {
                m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
                WrapRobotSystem(ref m_robotSystem);
                m_robotSystem.Init();
            }
            return true;
        }

        #endregion
    }
}
