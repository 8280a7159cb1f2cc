// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A motion request of the motion planner (MOP): the target location (or pose), the motion type and its control
    /// parameter (speed), zone, acceleration, deceleration, configuration, external axes and circular via location.
    /// </summary>
    public class TxRoboticLocationOperationMotionParameters
    {
        private ITxRoboticLocationOperation m_targetLocation;
        private bool m_bIsMountedWorkpiece;
        private TxPoseData m_targetPose;
        private TxMotionType m_motionType;
        private TxMotionControlType m_motionControlType;
        private double m_dControlParameter;
        private string m_sZone;
        private double m_dAcceleration;
        private double m_dDeceleration;
        private TxRobotConfigurationData m_robotConfiguration;
        private TxRobotExternalAxisData[] m_robotExternalAxes;
        private ITxRoboticLocationOperation m_circularViaLocation;

        public ITxRoboticLocationOperation TargetLocation
        {
            get { return m_targetLocation; }
            set { m_targetLocation = value; }
        }

        /// <summary>True when the robot carries the workpiece (the location moves with the robot's tool).</summary>
        public bool IsMountedWorkpiece
        {
            get { return m_bIsMountedWorkpiece; }
            set { m_bIsMountedWorkpiece = value; }
        }

        /// <summary>The pose to reach instead of the location (null when the location is the target).</summary>
        public TxPoseData TargetPose
        {
            get { return m_targetPose; }
            set { m_targetPose = value; }
        }

        public TxMotionType MotionType
        {
            get { return m_motionType; }
            set { m_motionType = value; }
        }

        public TxMotionControlType MotionControlType
        {
            get { return m_motionControlType; }
            set { m_motionControlType = value; }
        }

        /// <summary>The speed (or time) the motion control type asks for.</summary>
        public double ControlParameter
        {
            get { return m_dControlParameter; }
            set { m_dControlParameter = value; }
        }

        public string Zone
        {
            get { return m_sZone; }
            set { m_sZone = value; }
        }

        public double Acceleration
        {
            get { return m_dAcceleration; }
            set { m_dAcceleration = value; }
        }

        public double Deceleration
        {
            get { return m_dDeceleration; }
            set { m_dDeceleration = value; }
        }

        public TxRobotConfigurationData RobotConfiguration
        {
            get { return m_robotConfiguration; }
            set { m_robotConfiguration = value; }
        }

        public TxRobotExternalAxisData[] RobotExternalAxes
        {
            get { return m_robotExternalAxes; }
            set { m_robotExternalAxes = value; }
        }

        /// <summary>The via location of a circular motion (null for other motions).</summary>
        public ITxRoboticLocationOperation CircularViaLocation
        {
            get { return m_circularViaLocation; }
        }

        public void SetCircularViaLocation(ITxRoboticLocationOperation viaLocation)
        {
            m_circularViaLocation = viaLocation;
        }
    }
}
