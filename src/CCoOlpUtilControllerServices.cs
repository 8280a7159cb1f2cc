/*
 * Adapts the robotic controller services interface and the engineering-extensions controller
 * interface onto the shared m_app helper, so that a controller-specific subclass has every call
 * forwarded to it. Most operational calls, such as jumps, inverse checks and frame updates, first
 * check m_app.RobotSystem and throw a not-initialized exception when it is null. The UI-facing
 * queries take a robot instead, run m_app.Init themselves, and return an empty array or false when
 * that fails. A few capability queries and the machine-data joint limit calls forward with no
 * guard.
 */
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.DnSoftwareAnalyticsServices;

using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Abstract, so it is used through a subclass; IsMultiRobotSystemSupported is the only member
    /// that subclass can override.
    /// </summary>
    public abstract class CCoOlpUtilControllerServices : Tecnomatix.Engineering.Olp.ITxRoboticControllerServices, ITxEuEngineeringExtensionsControllerServices
    {
        /// <summary>
        /// Every member reads or calls through this helper, so it must reference an instance before
        /// any member is called.
        /// </summary>
        protected COlpUtilControllerServices m_app;

        //ITxRoboticControllerServices
        public void Init(TxRobot robot)
        {
            // Both flags are false here, unlike the UI methods below, and the bool result that
            // those methods check is discarded.
            m_app.Init(robot, false, false);
        }

        public void CreateUpdateSystemFrames()
        {
            // This guard is repeated in most methods below: a null RobotSystem stops the call with
            // the dedicated exception instead of letting it reach m_app.
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            m_app.CreateUpdateSystemFrames();
        }

        public TxJumpToLocationStatus JumpToLocation(ITxLocationOperation location, TxJumpToLocationData data)
        {
            // The analytics entry is written before the guard, so a jump attempt is logged even
            // when the guard below then throws.
            TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Jump to location");
            COlpUtilAnalytics.Instance.WriteRobotLog(m_app.RobotSystem, msg);

            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.JumpToLocation(location, data);
        }

        public TxJumpToLocationStatus CheckInverse(ITxLocationOperation location, TxJumpToLocationData data, TxRobotInverseData.TxInverseType inverseType, out TxPoseData solution)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.CheckInverse(location, data, inverseType, out solution);
        }

        public ArrayList CalculateInverseSolutions(ITxLocationOperation location, TxJumpToLocationData data, TxRobotInverseData.TxInverseType inverseType)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.CalculateInverseSolutions(location, data, inverseType);
        }

        public ITxGun GetActiveGun(ITxLocationOperation location)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.GetActiveGun(location);
        }

        public ITxGripper GetActiveGripper(ITxLocationOperation location)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.GetActiveGripper(location);
        }

        public bool JumpExternals(ITxLocationOperation location)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.JumpExternals(location);
        }

        public string ConfigDataToConfigString(ITxLocationOperation loc, TxRobotConfigurationData configData)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.ConfigDataToConfigString(loc, configData);
        }

        public TxOlpTriggerPosition TriggerLogicalParentLocation()
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            // Read as a property of the robot system itself rather than through an m_app method.
            return m_app.RobotSystem.TriggerLogicalParentLocation;
        }

        // UI stuff

        public string[] GetAvailableControllerVersions(TxRobot robot)
        {
            // Passes true for both flags and turns an init failure into an empty array, so the UI
            // gets an empty list instead of an exception.
            if (!m_app.Init(robot, true, true))
            {
                return new string[0];
            }

            return m_app.GetAvailableControllerVersions();
        }

        public string[] GetAvailableManipulatorTypes(TxRobot robot)
        {
            if (!m_app.Init(robot, true, true))
            {
                return new string[0];
            }

            return m_app.GetAvailableManipulatorTypes();
        }

        public bool ValidateRCSParameters(TxRobot robot)
        {
            // The flags are true and false here, unlike the list queries above, which pass true
            // for both.
            if (!m_app.Init(robot, true, false))
            {
                return false;
            }

            // The checks stop at the first failure, so controller-specific checks run only when
            // the standard ones pass.
            if (!m_app.ValidateStandardRCSParameters())
            {
                return false;
            }

            return m_app.ValidateControllerSpecificRCSParameters();
        }

        public TxRCSParamResults ValidateRCSParametersSilently(TxRobot robot)
        {
            // SilentReport is set around the run so validation problems are collected as notes
            // rather than reported.
            m_app.SilentReport = true;
            // The boolean result is discarded because the top note returned below carries the
            // outcome.
            this.ValidateRCSParameters(robot);
            // The notes must be read before they are cleared on the next line.
            TxRCSParamResults results = m_app.GetTopErrorWarningNote();
            m_app.ClearErrorWarningNotes();
            // Reset so that later validations report normally again.
            m_app.SilentReport = false;
            return results;
        }

        public virtual bool IsMultiRobotSystemSupported()
        {
            // Virtual so a subclass can replace the helper's answer.
            return m_app.IsMultiRobotSystemSupported;
        }

        public void MirrorSystemFrames(TxAxis flipAxis)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            m_app.MirrorSystemFrames(flipAxis);
        }

        public Tecnomatix.Engineering.TxTransformation GetActiveRemoteTcpAbsolutePosition(ITxLocationOperation location)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.GetActiveRemoteTcpAbsolutePosition(location);
        }

        public Tecnomatix.Engineering.TxTransformation GetActiveMountedTcpRelativeLocation(ITxLocationOperation location)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.GetActiveMountedTcpRelativeLocation(location);
        }

        public List<List<ITxRoboticLocationOperation>> GetConcurrentOperationMotionSteps(ITxOperation concurrentOperation, out bool bConsistent)
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.GetConcurrentOperationMotionSteps(concurrentOperation, out bConsistent);
        }

        /// <summary>
        /// This and the remaining members skip the RobotSystem guard and forward straight to m_app.
        /// </summary>
        public bool IsGetRobotJointLimitsFromMachineDataSupported()
        {
            return m_app.IsGetRobotJointLimitsFromMachineDataSupported();
        }
        
        public bool GetRobotJointLimitsFromMachineData(out List<double> robotJointLowerLimits, out List<double> robotJointUpperLimits,
            out List<double> externalAxesLowerLimits, out List<double> externalAxesUpperLimits)
        {
            // All four lists come from m_app as out parameters, and its bool result is passed
            // through unchanged.
            return m_app.GetRobotJointLimitsFromMachineData(out robotJointLowerLimits, out robotJointUpperLimits, out externalAxesLowerLimits, out externalAxesUpperLimits);
        }

        public TxFrame GetRrsWorldFrame()
        {
             return m_app.GetRrsWorldFrame();
        }

        public bool IsControllerLanguageCaseSensitive()
        {
            return m_app.IsControllerLanguageCaseSensitive();
        }
    }
}
