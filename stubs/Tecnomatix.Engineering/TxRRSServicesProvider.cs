// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's RCS module outside simulation. The host's RCS module cannot be had here: this stand-in keeps the
    /// RCS data it is given (data kept with the robot survive a restart, data in memory do not) and refuses what
    /// needs the real controller (configuration strings).
    /// </summary>
    public class TxRRSServicesProvider
    {
        private readonly TxRobot m_robot;
        private readonly Dictionary<string, string> m_robotData = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_memoryData = new Dictionary<string, string>();
        private bool m_bTerminated;

        /// <summary>Starts the RCS module of the robot; throws when the robot's controller has none.</summary>
        public TxRRSServicesProvider(TxRobot robot)
        {
            if (!DoesRcsExist(robot))
            {
                throw new TxRRSCanNotInitializeRcsException("The robot's controller has no RCS module", -1);
            }
            m_robot = robot;
        }

        /// <summary>True when the robot's controller is an RRS controller.</summary>
        public static bool DoesRcsExist(TxRobot robot)
        {
            return robot != null && robot.Controller is TxRobotRRSController;
        }

        public void Restart()
        {
            m_memoryData.Clear();
            m_bTerminated = false;
        }

        public void Terminate()
        {
            m_memoryData.Clear();
            m_bTerminated = true;
        }

        /// <summary>The datum kept under the id (empty contents when none was set).</summary>
        public TxRCSParameter GetRCSData(TxRRSStorageType storage, string id)
        {
            CheckRunning();
            string contents;
            return new TxRCSParameter(Data(storage).TryGetValue(id, out contents) ? contents : string.Empty);
        }

        public void ModifyRCSData(TxRRSStorageType storage, string id, string contents)
        {
            CheckRunning();
            Data(storage)[id] = contents;
        }

        /// <summary>Keeps the data set in memory with the robot.</summary>
        public void SaveRCSData()
        {
            CheckRunning();
            foreach (KeyValuePair<string, string> pair in m_memoryData)
            {
                m_robotData[pair.Key] = pair.Value;
            }
        }

        /// <summary>Needs the real controller's kinematics: always refused.</summary>
        public string GetConfigurationString(ITxRoboticLocationOperation location, TxPoseData pose)
        {
            throw new TxRRSException("Configuration strings need the robot's real RCS module", -1);
        }

        private Dictionary<string, string> Data(TxRRSStorageType storage)
        {
            return storage == TxRRSStorageType.RCS ? m_robotData : m_memoryData;
        }

        private void CheckRunning()
        {
            if (m_bTerminated)
            {
                throw new TxRRSException("The RCS module of " + m_robot.Name + " was terminated", -1);
            }
        }
    }
}
