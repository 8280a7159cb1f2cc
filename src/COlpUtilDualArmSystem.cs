using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class extends the Robot class, adding relevant methods for working with
    /// the dual arm and fixture (*.ixd) files.
    /// </summary>
    public class COlpUtilDualArmSystem : COlpUtilMultiRobotSystem
    {
        

        public COlpUtilDualArmSystem(ITxRobot dualArmRobotSystem, COlpUtilApplicationLayer app) : base(dualArmRobotSystem, app)
        {
            if (RobotCount != 3)
            {
                throw new COlpUtilInternalErrorException("This is not a Dual Arm System");
            }
        }

        public COlpUtilDualArmSystem(COlpUtilMultiRobotSystem dualArmRobotSystem)
            : base(dualArmRobotSystem)
        {
            if (dualArmRobotSystem.RobotCount != 3)
            {
                throw new COlpUtilInternalErrorException("This is not a Dual Arm System");
            }
        }

        /// <summary>
        /// This method validates the provided robot is a dual arm system.
        /// </summary>
        /// <param name="robot">the dual arm system to validate</param>
        /// <returns>true if this is a dual arm system, otherwise false</returns>
        public static bool IsDualRobotSystem(ITxRobot robot)
        {
            //validate there are exactly 3 robots
            TxObjectList subRobots = ((ITxObjectCollection)robot).GetDirectDescendants(new TxTypeFilter(typeof(ITxRobot)));
            if (subRobots.Count != 3)
            {
                return false;
            }

            // validate that the third is the max-torso
            TxRobot torso = subRobots[2] as TxRobot;
            if (torso == null || torso.DrivingJoints == null || torso.DrivingJoints.Count != 1)
            {
                return false;
            }

            // validate that there are no more sub robots in the arms 
            foreach (ITxObject subRobot in subRobots)
            {
                if (((ITxObjectCollection)subRobot).GetDirectDescendants(new TxTypeFilter(typeof(ITxRobot))).Count != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Read-only property of the left arm robot
        /// </summary>
        public COlpUtilRobot LeftArm
        {
            get { return Robots[0]; }
        }

        /// <summary>
        /// Read-only property of the right arm robot
        /// </summary>
        public COlpUtilRobot RightArm
        {
            get { return Robots[1]; }
        }

        /// <summary>
        /// Read-only property of the torso
        /// </summary>
        public COlpUtilRobot Torso
        {
            get { return Robots[2]; }
        }
    }
}
