using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
    /// <summary>
    /// A layer above all applications, to handle license consumption
    /// </summary>
    public abstract class COlpUtilControllerServices : COlpUtilApplicationLayer
    {
        protected abstract string LicenseKey { get; }

        EnumOlpUtilSimulationEngine m_simulationEngine;
        int m_busyCursorLevel;
        Cursor m_originalCursor;
        bool m_bLicenseCheckFailed;
        COlpUtilLocation m_cachedLocation;    // For Inverse service
        bool m_bSilentReport;

        List<TxRCSParamResults> m_errorsWarningsAndNotes = new List<TxRCSParamResults>();

        protected COlpUtilCellConfigHandler m_cellConfigHandler;

        public COlpUtilControllerServices(EnumOlpUtilSimulationEngine simulationEngine)
        {
            m_simulationEngine = simulationEngine;
            m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
            m_cellConfigHandler = new COlpUtilCellConfigHandler(this);
        }

        #region COlpUtilApplicationLayer overrides

        public override void ReportError(string messageFormat, params object[] args)
        {
            string message = BuildMessage(messageFormat, args);
            if (m_bSilentReport)
            {
                TxRCSParamResults errorParamResult = new TxRCSParamResults();
                errorParamResult.Severity = TxMessageSeverity.Error;
                errorParamResult.Message = message;
                m_errorsWarningsAndNotes.Add(errorParamResult);
                return;
            }

            MessageBox.Show(message, GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportInternalError(string messageFormat, params object[] args)
        {
            string message = string.Format(messageFormat, args);
            if (m_bSilentReport)
            {
                TxRCSParamResults errorParamResult = new TxRCSParamResults();
                errorParamResult.Severity = TxMessageSeverity.Error;
                errorParamResult.Message = message;
                m_errorsWarningsAndNotes.Add(errorParamResult);
                return;
            }

            MessageBox.Show(GetString("INTERNAL_ERROR") + message, GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public override void ReportWarning(string messageFormat, params object[] args)
        {
            string message = BuildMessage(messageFormat, args);
            if (m_bSilentReport)
            {
                TxRCSParamResults warningParamResult = new TxRCSParamResults();
                warningParamResult.Severity = TxMessageSeverity.Warning;
                warningParamResult.Message = message;
                m_errorsWarningsAndNotes.Add(warningParamResult);
                return;
            }

            MessageBox.Show(message, GetString("WARNING_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public override void ReportNote(string messageFormat, params object[] args)
        {
            string message = BuildMessage(messageFormat, args);
            if (m_bSilentReport)
            {
                TxRCSParamResults noteParamResult = new TxRCSParamResults();
                noteParamResult.Severity = TxMessageSeverity.Note;
                noteParamResult.Message = message;
                m_errorsWarningsAndNotes.Add(noteParamResult);
                return;
            }

            MessageBox.Show(message, GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public override void ReportDebugNote(string messageFormat, params object[] args)
        {
            if (!m_reportDebug)
                return;

            string message = "[DBG] " + string.Format(messageFormat, args);
            if (m_bSilentReport)
            {
                TxRCSParamResults noteParamResult = new TxRCSParamResults();
                noteParamResult.Severity = TxMessageSeverity.Note;
                noteParamResult.Message = message;
                m_errorsWarningsAndNotes.Add(noteParamResult);
                return;
            }

            MessageBox.Show(message, GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            string message = BuildMessage(messageFormat, args);
            if (!m_bSilentReport)
            {
                TxApplication.StatusBarMessage = message;
            }
        }

        public override void ClearMessage()
        {
            if (!m_bSilentReport)
            {
                TxApplication.StatusBarMessage = "";
            }
        }

        public override void SetBusyCursor()
        {
            if (m_busyCursorLevel == 0)
            {
                m_originalCursor = Cursor.Current;
            }
            Cursor.Current = Cursors.WaitCursor;
            ++m_busyCursorLevel;
        }

        public override Cursor RestoreCursor()
        {
            --m_busyCursorLevel;
            if (m_busyCursorLevel < 0)
            {
                m_busyCursorLevel = 0;
            }

            if ((m_busyCursorLevel == 0) && (m_originalCursor != null))
            {
                Cursor.Current = m_originalCursor;
                return m_originalCursor;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// To which platform this application is connected
        /// </summary>
        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get
            {
                return this.m_simulationEngine;
            }
        }

        /// <summary>
        /// Converts the given config data to a controller-specific string
        /// If conversion not supported, returns null
        /// </summary>
        public virtual string ConfigDataToConfigString(ITxLocationOperation loc, TxRobotConfigurationData configData)
        {
            return null;
        }

        /// <summary>
        /// Returns a list of the controller versions supported by the controller.
        /// If there is no list, returns an empty array.
        /// </summary>
        public virtual string[] GetAvailableControllerVersions()
        {
            return new string[] { };
        }

        /// <summary>
        /// Returns a list of the manipulator types supported by the controller.
        /// If there is no list, returns an empty array.
        /// </summary>
        public virtual string[] GetAvailableManipulatorTypes()
        {
            return new string[] { };
        }

        public virtual bool ValidateControllerSpecificRCSParameters()
        {
            return true;
        }

        /// <summary>
        /// If bDisableLicenseChecking==true the controller license is not checked out.
        /// </summary>
        public bool Init(TxRobot robot, bool bTurnOffRCS, bool bDisableLicenseChecking)
        {
            if (robot == null)
            {
                this.m_robotSystem = null;
                return true;
            }

            string strLicense = LicenseKey;
            if (!bDisableLicenseChecking)
            {  
                if (!COlpUtilMisc.CheckOutControllerLicense(ref strLicense, RobotExpertLicenseKeyPrefix))
                {
                    ReportError("CHECK_LICENSE_FAILED", strLicense);
                    this.m_bLicenseCheckFailed = true;
                    return false;
                }
                this.m_bLicenseCheckFailed = false;
            }

            if ((this.m_robotSystem == null) || (this.m_robotSystem.IsValid() == false) || (this.m_robotSystem.Equals(robot) == false))
            {
                this.m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
                if (bTurnOffRCS == true)
                {
                    this.m_robotSystem.RCSTemporarilyTurnedOff = true;
                }
                this.WrapRobotSystem(ref this.m_robotSystem);

                COlpUtilRobot generalRobot = this.m_robotSystem as COlpUtilRobot;
                if (generalRobot != null)
                {
                    string[] availableVersions = this.GetAvailableControllerVersions();
                    string				controllerVersion = generalRobot.StringControllerVersion;
                    bool				bVersionExists = false;
                    if ((availableVersions != null) && (availableVersions.Length != 0) && (controllerVersion != null) && (controllerVersion != ""))
                    {
                        foreach (string version in availableVersions)
                        {
                            if (version == controllerVersion)
                            {
                                bVersionExists = true;
                                break;
                            }
                        }

                        if (bVersionExists == false)
                            generalRobot.StringControllerVersion = null;
                    }
                }

                this.m_robotSystem.Init();
                this.m_robotSystem.RCSTemporarilyTurnedOff = false; /** This is done for risk-reduction of optional robot-controller-specific code */
            }
            this.m_cachedLocation = null;
            return true;
        }

        /// <summary>
        /// Calculates the controller's time for moving from one location to another, like cognibot jump
        /// </summary>
        public TxJumpToLocationStatus JumpToLocation(ITxLocationOperation location, TxJumpToLocationData data)
        {
            if (m_bLicenseCheckFailed)
            {
                return TxJumpToLocationStatus.Failure;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.JumpToLocation: location is not a robotic location");
                return TxJumpToLocationStatus.Error;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            if (m_robotSystem != null)
            {
                m_robotSystem.WrapLocation(ref olpUtilLocation);
            }
            return m_jumpToLocEngine.Jump(olpUtilLocation, data);
        }

        internal bool SilentReport
        {
            set
            {
                m_bSilentReport = value;
            }
        }

        #region Special exposures outside the main API

        //-------------------------------------------------------------------------

        internal void CreateUpdateSystemFrames()
        {
            m_cellConfigHandler.CreateUpdateSystemFrames();
        }

        internal bool ValidateStandardRCSParameters()
        {
            m_robotSystem.ForceRCSValidityCheck();

            m_robotSystem.NotifyAllApplicationsToReloadDataDefinitions();

            if (!m_robotSystem.IsRCSTurnedOffForNonSimulationActions() && (m_robotSystem.RrsServicesProvider == null))
            {
                return false;
            }

            return true;
        }

        //-------------------------------------------------------------------------

        internal TxOlpTriggerPosition GetTriggerLogicalParentLocation()
        {
            return m_robotSystem.TriggerLogicalParentLocation;
        }

        //-------------------------------------------------------------------------

        public TxJumpToLocationStatus CheckInverse(ITxLocationOperation location, TxJumpToLocationData data, TxRobotInverseData.TxInverseType inverseType, out TxPoseData solution)
        {
            solution = null;
            if (m_bLicenseCheckFailed)
            {
                return TxJumpToLocationStatus.Failure;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.CheckInverse: location is not a robotic location");
                return TxJumpToLocationStatus.Error;
            }

            if ((m_cachedLocation == null) || (m_cachedLocation.TxLocation != location))
            {
                m_cachedLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
                if (m_robotSystem != null)
                {
                    m_robotSystem.WrapLocation(ref m_cachedLocation);
                }
            }

            TxRobotInverseData.TxInverseType curType = m_jumpToLocEngine.InverseType;
            m_jumpToLocEngine.InverseType = inverseType;
            TxJumpToLocationStatus retVal = m_jumpToLocEngine.CheckInverse(m_cachedLocation, data, out solution);
            m_jumpToLocEngine.InverseType = curType;

            return retVal;
        }

        public ArrayList CalculateInverseSolutions(ITxLocationOperation location, TxJumpToLocationData data, TxRobotInverseData.TxInverseType inverseType)
        {
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.CalculateInverseSolutions: location is not a robotic location");
                return null;
            }

            if ((m_cachedLocation == null) || (m_cachedLocation.TxLocation != location))
            {
                m_cachedLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
                if (m_robotSystem != null)
                {
                    m_robotSystem.WrapLocation(ref m_cachedLocation);
                }
            }
            TxRobotInverseData.TxInverseType curType = m_jumpToLocEngine.InverseType;
            m_jumpToLocEngine.InverseType = inverseType;
            ArrayList retVal = m_jumpToLocEngine.GetAllInverseSolutions(m_cachedLocation, data, false);
            m_jumpToLocEngine.InverseType = curType;

            return retVal;
        }

        //-------------------------------------------------------------------------

        internal ITxGun GetActiveGun(ITxLocationOperation location)
        {
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.GetActiveGun: location is not a robotic location");
                return null;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            m_robotSystem.WrapLocation(ref olpUtilLocation);

            COlpUtilGun aGun = olpUtilLocation.ActiveGun;
            if (aGun != null)
            {
                return aGun.TxGun;
            }
            else
            {
                return null;
            }
        }

        //-------------------------------------------------------------------------

        internal ITxGripper GetActiveGripper(ITxLocationOperation location)
        {
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.GetActiveGripper: location is not a robotic location");
                return null;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            m_robotSystem.WrapLocation(ref olpUtilLocation);

            return olpUtilLocation.ActiveGripper;
        }

        //-------------------------------------------------------------------------

        internal TxTransformation GetActiveRemoteTcpAbsolutePosition(ITxLocationOperation location)
        {
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.GetActiveRemoteTcpAbsolutePosition: location is not a robotic location");
                return null;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            m_robotSystem.WrapLocation(ref olpUtilLocation);

            COlpUtilWorkToolOrFrame aTool = olpUtilLocation.WorkToolOrMountedWorkpieceFrame;
            if (aTool != null)
            {
                return aTool.AbsoluteLocation;
            }
            else
            {
                return null;
            }
        }

        //-------------------------------------------------------------------------

        internal TxTransformation GetActiveMountedTcpRelativeLocation(ITxLocationOperation location)
        {
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.GetActiveMountedTcpRelativeLocation: location is not a robotic location");
                return null;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            m_robotSystem.WrapLocation(ref olpUtilLocation);

            COlpUtilWorkToolOrFrame toolFrame = olpUtilLocation.WorkToolOrRrsToolFrame;
            if (toolFrame != null)
            {
                return COlpUtilMath.GetRelativeTransformation(RobotSystem.Toolframe.AbsoluteLocation, toolFrame.AbsoluteLocation);
            }
            else
            {
                return null;
            }
        }

        //-------------------------------------------------------------------------

        internal bool JumpExternals(ITxLocationOperation location)
        {
            if (m_bLicenseCheckFailed)
            {
                return false;
            }

            if (!(location is ITxRoboticLocationOperation))
            {
                ReportInternalError("COlpUtilControllerServices.JumpExternals: location is not a robotic location");
                return false;
            }

            COlpUtilLocation olpUtilLocation = new COlpUtilLocation(location as ITxRoboticLocationOperation, this);
            m_robotSystem.WrapLocation(ref olpUtilLocation);

            return m_jumpToLocEngine.SetExternalsAndConveyors(olpUtilLocation, true);
        }

        //-------------------------------------------------------------------------

        internal void MirrorSystemFrames(TxAxis flipAxis)
        {
            RobotSystem.Robot.MirrorSystemFrames(flipAxis);
        }

        //-------------------------------------------------------------------------

        internal List<List<ITxRoboticLocationOperation>> GetConcurrentOperationMotionSteps(ITxOperation concurrentOperation, out bool bConsistent)
        {
            bConsistent = false;
            if (m_bLicenseCheckFailed)
            {
                return null;
            }

            COlpUtilOperation.ResetCachedOperations();
            COlpUtilMultiRobotSyncRoboticOperation syncOperation = COlpUtilOperation.WrapOperation(concurrentOperation, this) as COlpUtilMultiRobotSyncRoboticOperation;
            if (syncOperation == null)
            {
                ReportInternalError("COlpUtilControllerServices.GetConcurrentOperationMotionSteps: operation {0} is not a concurrent operation", concurrentOperation.Name);
                return null;
            }

            List<COlpUtilMultiRobotSyncMotionStep> unifiedMotionSteps = syncOperation.GetMotionSteps(false, out bConsistent);
            if (unifiedMotionSteps == null)
            {
                return null;
            }

            List<List<ITxRoboticLocationOperation>> retVal = new List<List<ITxRoboticLocationOperation>>();

            foreach (COlpUtilMultiRobotMotionStep motionStep in unifiedMotionSteps)
            {
                List<ITxRoboticLocationOperation> singleStepLocations = new List<ITxRoboticLocationOperation>();
                foreach (COlpUtilRobot robot in motionStep.ParticipantRobots)
                {
                    List<COlpUtilLocation> robotLocations = motionStep.GetRobotLocations(robot);
                    foreach (COlpUtilLocation robotLocation in robotLocations)
                    {
                        singleStepLocations.Add(robotLocation.TxLocation);
                    }
                }
                retVal.Add(singleStepLocations);
            }

            return retVal;
        }

        //-------------------------------------------------------------------------

        internal bool IsGetRobotJointLimitsFromMachineDataSupported()
        {
            if (!(RobotSystem is COlpUtilRobot))
            {
                return false;
            }

            return (RobotSystem as COlpUtilRobot).IsGetRobotJointLimitsFromMachineDataSupported();
        }

        //-------------------------------------------------------------------------

        internal bool GetRobotJointLimitsFromMachineData(out List<double> robotJointLowerLimits, out List<double> robotJointUpperLimits, out List<double> externalAxesLowerLimits, out List<double> externalAxesUpperLimits)
        {
            if (!(RobotSystem is COlpUtilRobot))
            {
                robotJointLowerLimits = null;
                robotJointUpperLimits = null;
                externalAxesLowerLimits = null;
                externalAxesUpperLimits = null;
                return false;
            }

            return (RobotSystem as COlpUtilRobot).GetRobotJointLimitsFromMachineData(out robotJointLowerLimits, out robotJointUpperLimits, out externalAxesLowerLimits, out externalAxesUpperLimits);
        }

        //-------------------------------------------------------------------------

        internal TxFrame GetRrsWorldFrame()
        {
            if (RobotSystem == null)
                return null;

            return RobotSystem.RrsWorldFrame;
        }

        //---------------------------------------------------------------------

        internal TxRCSParamResults GetTopErrorWarningNote()
        {
            TxRCSParamResults errWarnNote = null;
            if (m_errorsWarningsAndNotes.Count > 0)
            {
                errWarnNote = m_errorsWarningsAndNotes[0];
            }

            return errWarnNote;
        }

        //---------------------------------------------------------------------

        internal List<TxRCSParamResults> GetAllErrorWarningNotes()
        {
            return new List<TxRCSParamResults>(m_errorsWarningsAndNotes);
        }

        //---------------------------------------------------------------------

        internal void ClearErrorWarningNotes()
        {
            m_errorsWarningsAndNotes.Clear();
        }

        //---------------------------------------------------------------------

        internal bool IsControllerLanguageCaseSensitive()
        {
            return (RobotSystem != null) && RobotSystem.IsControllerLanguageCaseSensitive;
        }

        //-------------------------------------------------------------------------

        protected internal virtual void StartVrcTeachPendant()
        {
            ReportWarning("START_VRC_TEACH_PENDANT_NOT_SUPPORTED", RobotSystem.Controller.Name);
        }

        protected internal virtual bool IsVrcProgramPointerSupported { get { return false; } }

        //---------------------------------------------------------------------

        private string BuildMessage(string messageFormat, params object[] args)
        {
            try
            {
                return String.Format(GetString(messageFormat), args);
            }
            catch
            {
                return GetString(messageFormat);
            }
        }

        #endregion
    }
}
