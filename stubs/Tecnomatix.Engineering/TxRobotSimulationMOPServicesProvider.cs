// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services of MOP simulation: motions to targets given by their motion parameters, TCP settings.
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
            BeginMotion();
        }

        public void StartMotionToTarget(System.Collections.Generic.List<TxRoboticLocationOperationSynchronizedMotionParameters> motionParameters)
        {
            CurrentMotionParameters = motionParameters;
            BeginMotion();
        }

        public void StartMotionToTarget(System.Collections.Generic.List<TxRoboticLocationOperationCooperativeMotionParameters> motionParameters)
        {
            CurrentMotionParameters = motionParameters;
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
    }
}
