// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services of MOP simulation: motions to targets given by their motion parameters, TCP settings. The host
    /// moves each robot to its target when the motion starts: to the target pose when given, else to the pose that
    /// brings its TCP frame onto the target location (the stand-in's inverse); no pose found leaves it where it is.
    /// </summary>
    public class TxRobotSimulationMOPServicesProvider : TxRobotSimulationEngineServicesProvider
    {
        public TxRobotSimulationMOPServicesProvider(TxRobot robot)
            : base(robot)
        {
        }

        /// <summary>The motion parameters of the last motion started.</summary>
        public object CurrentMotionParameters { get; private set; }

        public void StartMotionToTarget(TxRoboticLocationOperationMotionParameters motionParameters)
        {
            CurrentMotionParameters = motionParameters;
            MoveRobot(Robot, motionParameters);
            BeginMotion();
        }

        public void StartMotionToTarget(System.Collections.Generic.List<TxRoboticLocationOperationSynchronizedMotionParameters> motionParameters)
        {
            CurrentMotionParameters = motionParameters;
            motionParameters.ForEach(p => MoveRobot(p.Robot as TxRobot, p));
            BeginMotion();
        }

        public void StartMotionToTarget(System.Collections.Generic.List<TxRoboticLocationOperationCooperativeMotionParameters> motionParameters)
        {
            CurrentMotionParameters = motionParameters;
            motionParameters.ForEach(p => MoveRobot(p.Robot as TxRobot, p));
            BeginMotion();
        }

        public void StartMotionToTarget(HybridDictionary motionParameters)
        {
            CurrentMotionParameters = motionParameters;
            BeginMotion();
        }

        public void SetMountedWorkpieceTcpf(ITxLocationOperation location, TxFrame remoteTcpf)
        {
            MountedWorkpieceTcpf = remoteTcpf;
        }

        public TxFrame MountedWorkpieceTcpf { get; private set; }

        private static void MoveRobot(TxRobot robot, TxRoboticLocationOperationMotionParameters motionParameters)
        {
            TxPoseData pose = motionParameters.TargetPose ?? new TxOLPUtilities().GetRobotPose(motionParameters.TargetLocation, null);
            if (robot != null && pose != null)
            {
                robot.CurrentPose = pose;
            }
        }
    }
}
