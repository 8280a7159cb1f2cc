/*
 * Wraps a gantry device with two or three axes and maps a flange target position to joint values.
 * When the device is a robot, the library's inverse solver is used, a solution matching the
 * current configuration is preferred, and the result is converted to degrees. For any other
 * device, a linear model is built once from the flange origin with all joints at zero, plus each
 * driving joint's axis direction. Its inverse is cached in m_inverseModel and applied to target
 * positions.
 */
using System.Collections;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using TxEuOlpUtil;

namespace TxEuOlpUtil
{
    public class COlpUtilGantry : COlpUtilDevice
    {
        TxTransformation m_directModel = null;
        TxTransformation m_inverseModel = null;

        internal COlpUtilGantry(ITxDevice gantry, COlpUtilApplicationLayer app)
            :
            base(gantry, app)
        {
            // Any axis count other than 2 or 3 produces a warning and then an exception, so no
            // object is created.
            if (NumAxes < 2 || NumAxes > 3)
            {
                m_app.ReportWarning("RS_GANTRY_WITH_WRONG_NUMBER_OF_JOINTS", ((ITxObject)gantry).Name, NumAxes);
                throw new COlpUtilInternalErrorException("COlpUtilGantry.COlpUtilGantry: wrong number of axes");
            }
        }

        // Return joint values;
        public double[] CalculateInverse(TxVector absFlangeTargetPosition)
        {
            double[] res = null;    // Joint values
            if (IsRobot)
            {
                // Only the position is targeted: the rotation vector is zero, so the requested
                // orientation is the identity.
                TxRobotInverseData inverseData = new TxRobotInverseData(new TxTransformation(absFlangeTargetPosition,
                    new TxVector(), TxTransformation.TxRotationType.XYZ_INTRINSIC),
                    TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR);
                ArrayList inverseSolutions = (TxDevice as TxRobot).CalcInverseSolutions(inverseData);
                if (inverseSolutions != null && inverseSolutions.Count > 0)
                {
                    res = COlpUtilMisc.PoseDataToDoubleList(ChooseSolution(inverseSolutions));
                    res = ConvertJointCoordinatesFromRadToDeg(res);
                }
            }
            else
            {
                if (m_inverseModel == null && !ComputeXYZInverseModel())
                {
                    m_app.ReportInternalError("COlpUtilGantry.CalculateInverse: ComputeInverseModel failed");
                    m_directModel = new TxTransformation();
                    m_inverseModel = new TxTransformation();
                }
                // The inverse model gives j = M⁻¹(p − origin). For example, with the axes along
                // world X, Y and Z and a zero-pose origin of (100,0,500), the target (300,50,500)
                // gives joints (200,50,0). Three values are returned whatever NumAxes is.
                TxVector jointValues = m_inverseModel.Transform(absFlangeTargetPosition);
                res = new double[3] { jointValues.X, jointValues.Y, jointValues.Z };
            }
            return res;
        }

        // Return joint values to put the robot TCPF to the robot location
        // This method considers the configuration of the robot when using waypoints as absolute postions because
        // in this case each robot location may generate several robot configurations. This method considers the provided 
        // TCPF position.
        public double[] CalculateInverseToRobotLocation(TxFrame robotTcpf, COlpUtilLocation robotLocation)
        {
            // Returns null for a device that is not a robot.
            if (!IsRobot)  return null;

            // Temporarily cyange the robot TCPF to the desire tcpf, restore it  before returning the result
            double[] result = null;
            // The solver works against the robot's current TCPF, so the TCPF is moved to the
            // requested frame for the solve and then put back at its saved location before
            // returning.
            TxTransformation previousTCPF = (m_txObject as ITxRobot).TCPF.AbsoluteLocation;
            (m_txObject as ITxRobot).TCPF.AbsoluteLocation = robotTcpf.AbsoluteLocation;
 
            TxRobotInverseData inverseData = new TxRobotInverseData(robotLocation.AbsoluteLocation,
                TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR);
            ArrayList inverseSolutions = (m_txObject as TxRobot).CalcInverseSolutions(inverseData);
            if (inverseSolutions != null && inverseSolutions.Count > 0)
            {
                result = COlpUtilMisc.PoseDataToDoubleList(ChooseSolution(inverseSolutions));
                result = ConvertJointCoordinatesFromRadToDeg(result);
            }
            (m_txObject as ITxRobot).TCPF.AbsoluteLocation = previousTCPF;
            return result;
        }

        public bool IsRobot
        {
            get
            {
                return TxDevice is ITxRobot;
            }
        }

        public TxTransformation FlangePosition
        {
            get
            {
                if (IsRobot)
                {
                    // A robot reports its tool frame, while any other device reports the robot
                    // system's base frame.
                    return (m_txObject as TxRobot).Toolframe.AbsoluteLocation;
                }
                else
                {
                    return m_app.RobotSystem.Baseframe.AbsoluteLocation;
                }
            }
        }

        public double[] CurrentJointPosition             // Unit: degrees
        {
            get
            {
                // The getter converts the current pose into degrees. The setter ignores an array
                // whose length differs from NumAxes, reporting an internal error, and otherwise
                // writes each converted value into the current pose before assigning the pose
                // back.
                double[] result = COlpUtilMisc.PoseDataToDoubleList(TxDevice.CurrentPose);
                return ConvertJointCoordinatesFromRadToDeg(result);
            }
            set
            {
                if (value.Length != NumAxes)
                {
                    m_app.ReportInternalError("COlpUtilGantry.CurrentJointPosition[set]: wrong number of joint values");
                    return;
                }
                double[] jointValues = ConvertJointCoordinatesFromDegToRad(value);
                TxPoseData poseData = TxDevice.CurrentPose;
                for (int i = 0; i < NumAxes; i++)
                {
                    COlpUtilMisc.UpdateJointValueInPoseData(poseData, i, jointValues[i]);
                }
                TxDevice.CurrentPose = poseData;
            }
        }

        private bool ComputeXYZInverseModel()
        {
            if (m_directModel == null)
            {
                // Store current joint values
                double[] currentValues = CurrentJointPosition;
                // Limit checking is turned off so that driving every joint to zero is not blocked.
                // The finally block restores both the option and the original joint values, even
                // if an exception occurs.
                bool bSaveLimitsCheck = TxApplication.Options.Motion.LimitsCheck;
                TxApplication.Options.Motion.LimitsCheck = false;
                try
                {

                    // Compute axes axes in (0, 0, 0) position
                    CurrentJointPosition = new double[3] { 0, 0, 0 };
                    TxTransformation t0 = FlangePosition;  
                    CurrentJointPosition = new double[3] { 0, 0, 0 };
                    TxVector jointOneDirection = COlpUtilMisc.GetJointAxisDirection(DrivingJoints[0]);
                    TxVector jointTwoDirection = COlpUtilMisc.GetJointAxisDirection(DrivingJoints[1]);
                    TxVector jointThreeDirection = COlpUtilMisc.GetJointAxisDirection(DrivingJoints[2]);
                
                    // The columns of the direct model are the three joint axis directions, and its
                    // translation is the flange origin at zero joints, so flange position = origin
                    // + M·joints.
                    m_directModel = new TxTransformation();
                    m_directModel.Translation = t0.Translation;
                                
                    m_directModel[0, 0] = jointOneDirection.X;
                    m_directModel[1, 0] = jointOneDirection.Y;
                    m_directModel[2, 0] = jointOneDirection.Z;
                
                    m_directModel[0, 1] = jointTwoDirection.X;
                    m_directModel[1, 1] = jointTwoDirection.Y;
                    m_directModel[2, 1] = jointTwoDirection.Z;
                
                    m_directModel[0, 2] = jointThreeDirection.X;
                    m_directModel[1, 2] = jointThreeDirection.Y;
                    m_directModel[2, 2] = jointThreeDirection.Z;
                }
                finally
                {
                    // Restore current joint values to the gantry
                    CurrentJointPosition = currentValues;
                    TxApplication.Options.Motion.LimitsCheck = bSaveLimitsCheck;
                }
            }
            // The inverse is rebuilt on every call, even when the direct model was already cached.
            m_inverseModel = new TxTransformation(m_directModel.Inverse);

            return true;
        }

        private TxPoseData ChooseSolution(ArrayList solutions)
        {
            if (solutions.Count == 0) return null;
            // With one solution, or with a device that is not a robot, the first entry is used.
            // Otherwise the first solution whose configuration equals the current pose's
            // configuration is chosen, with the first entry as the fallback.
            if (solutions.Count == 1 || !IsRobot) return solutions[0] as TxPoseData;

            // Return the solution with same configuration
            TxRobot robot = TxDevice as TxRobot;
            TxRobotConfigurationData currentConfig = robot.GetPoseConfiguration(robot.CurrentPose);

            foreach(TxPoseData poseData in solutions)
            {
                TxRobotConfigurationData robotConfigData = robot.GetPoseConfiguration(poseData);
                if (COlpUtilMisc.AreConfigDataEqual(currentConfig, robotConfigData))
                {
                    return poseData;
                }
            }

            // No solution found with the same configuration as the current one. Return the first solution
            return solutions[0] as TxPoseData;
        }

    }
}
