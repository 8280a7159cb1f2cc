// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.IO;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Host-wide OLP helpers: where OLP is installed, the vendor of a controller, the robot's macros (none in the
    /// stand-in), the installed RRS controller modules (none) and the robot pose that reaches a location.
    /// </summary>
    public class TxOLPUtilities
    {
        private bool m_bShouldSimulationStopWhenRcsModuleIsUnavailable;

        /// <summary>The host's option: stop the simulation when the RCS module of the controller is not installed.</summary>
        public bool ShouldSimulationStopWhenRcsModuleIsUnavailable
        {
            get { return m_bShouldSimulationStopWhenRcsModuleIsUnavailable; }
            set { m_bShouldSimulationStopWhenRcsModuleIsUnavailable = value; }
        }

        /// <summary>The folder of the OLP packages (one sub-folder per controller): "OLP" beside the application.</summary>
        public string GetOLPInstallationDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OLP");
        }

        /// <summary>The vendor part of a controller name ("Fanuc-RJ" gives "Fanuc").</summary>
        public string GetRobotVendorName(string controllerName)
        {
            if (string.IsNullOrEmpty(controllerName))
            {
                return string.Empty;
            }
            int dash = controllerName.IndexOf('-');
            return dash > 0 ? controllerName.Substring(0, dash) : controllerName;
        }

        /// <summary>The folder of the installed RRS module of the controller version; null when none is installed.</summary>
        public string GetControllerModulePathName(string controllerName, string controllerVersion)
        {
            return null;
        }

        /// <summary>The names of the macros of the vendor macro file; the stand-in has no macro files.</summary>
        public ArrayList GetRobotMacroNames(string macroVendorFile)
        {
            throw new TxRobotMacrosDoNotExistException();
        }

        public TxRoboticCommandData[] GetRobotMacroCommands(string macroVendorFile, string macroName)
        {
            throw new TxRobotMacroDoesNotExistException();
        }

        /// <summary>
        /// The pose of the location's robot that brings its TCP frame onto the location (inverse kinematics); with a
        /// configuration, the solution of that configuration. Null when the location is out of reach.
        /// </summary>
        public TxPoseData GetRobotPose(ITxLocationOperation location, TxRobotConfigurationData configuration)
        {
            ITxRoboticLocationOperation roboticLocation = location as ITxRoboticLocationOperation;
            if (roboticLocation == null || roboticLocation.ParentRoboticOperation == null)
            {
                return null;
            }
            TxRobot robot = roboticLocation.ParentRoboticOperation.Robot as TxRobot;
            if (robot == null)
            {
                return null;
            }
            ArrayList solutions = robot.CalcInverseSolutions(new TxRobotInverseData(location.AbsoluteLocation, TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR));
            foreach (TxPoseData solution in solutions)
            {
                if (configuration == null || SameConfiguration(robot.GetPoseConfiguration(solution), configuration))
                {
                    return solution;
                }
            }
            return null;
        }

        private static bool SameConfiguration(TxRobotConfigurationData a, TxRobotConfigurationData b)
        {
            if (a.OverheadState != b.OverheadState)
            {
                return false;
            }
            ArrayList ja = a.JointsConfigurations;
            ArrayList jb = b.JointsConfigurations;
            if (ja == null || jb == null)
            {
                return true;
            }
            for (int i = 0; i < ja.Count && i < jb.Count; i++)
            {
                TxJointConfigurationData ca = (TxJointConfigurationData)ja[i];
                TxJointConfigurationData cb = (TxJointConfigurationData)jb[i];
                if (ca.JointState != cb.JointState)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
