// Stand-in for Process Simulate (Tecnomatix API): the RRS controller module (RCS), which always refuses.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's RCS module outside simulation. It is the controller's and cannot be had: this stand-in always
    /// refuses to start (TxRRSCanNotInitializeRcsException), as an RCS module that is not installed does.
    /// </summary>
    public class TxRRSServicesProvider
    {
        /// <summary>Starts the RCS module of the robot: always refused.</summary>
        public TxRRSServicesProvider(TxRobot robot)
        {
            throw new TxRRSCanNotInitializeRcsException("The RCS module of " + (robot != null ? robot.Name : "the robot") + " refused to start", -1);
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

        public TxRCSParameter GetRCSData(TxRRSStorageType storage, string id)
        {
            throw new TxRRSException("The RCS module is not running", -1);
        }

        public void ModifyRCSData(TxRRSStorageType storage, string id, string contents)
        {
            throw new TxRRSException("The RCS module is not running", -1);
        }

        public void SaveRCSData()
        {
            throw new TxRRSException("The RCS module is not running", -1);
        }

        public string GetConfigurationString(ITxRoboticLocationOperation location, TxPoseData pose)
        {
            throw new TxRRSException("The RCS module is not running", -1);
        }
    }
}
