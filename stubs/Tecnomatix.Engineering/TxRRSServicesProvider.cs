// Stand-in for Process Simulate (Tecnomatix API): the RRS controller module (RCS), which starts and keeps its data.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's RCS module outside simulation. This stand-in starts for a robot with an RRS controller and keeps
    /// the RCS data it is given (per storage), giving them back; it computes no configuration strings.
    /// </summary>
    public class TxRRSServicesProvider
    {
        private readonly Dictionary<string, string> m_robotData = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_memoryData = new Dictionary<string, string>();

        /// <summary>Starts the RCS module of the robot (its controller must be an RRS controller).</summary>
        public TxRRSServicesProvider(TxRobot robot)
        {
            if (!DoesRcsExist(robot))
            {
                throw new TxRRSCanNotInitializeRcsException("The robot " + (robot != null ? robot.Name : "") + " has no RRS controller", -1);
            }
        }

        /// <summary>True when the robot's controller is an RRS controller.</summary>
        public static bool DoesRcsExist(TxRobot robot)
        {
            return robot != null && robot.Controller is TxRobotRRSController;
        }

        public void Restart()
        {
        }

        public void Terminate()
        {
        }

        /// <summary>The datum kept under the id (empty contents when none was given).</summary>
        public TxRCSParameter GetRCSData(TxRRSStorageType storage, string id)
        {
            string contents;
            return new TxRCSParameter(Data(storage).TryGetValue(id, out contents) ? contents : string.Empty);
        }

        /// <summary>Keeps the datum under the id.</summary>
        public void ModifyRCSData(TxRRSStorageType storage, string id, string contents)
        {
            Data(storage)[id] = contents;
        }

        /// <summary>The data are kept already: nothing more to save.</summary>
        public void SaveRCSData()
        {
        }

        public string GetConfigurationString(ITxRoboticLocationOperation location, TxPoseData pose)
        {
            throw new TxRRSException("The RCS module stand-in computes no configuration strings", -1);
        }

        private Dictionary<string, string> Data(TxRRSStorageType storage)
        {
            return storage == TxRRSStorageType.RCS ? m_robotData : m_memoryData;
        }
    }
}
