// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A robot simulation controller: started by the engine and called back when what it registered for happens.
    /// </summary>
    public interface ITxRobotSimulationController
    {
        void Start();

        void Clear();

        void Reset();

        void OnStopped();

        void OnContinued();

        void OnSignalChanged(string signalName);

        void OnSignalReachedValue(string signalName, object value);

        void OnSignalCrossedValue(string signalName, object value);

        void OnDeviceReachedPose(ITxDevice device, TxPose pose);

        void OnDeviceReachedPose(ITxDevice device, TxPoseData poseData);

        void OnLocationReached();

        void OnTimeReached(double time);

        ITxLocationOperation GetCurrentTargetLocation();

        void OnCalledAsyncOperationFinished(ITxRoboticOperation operation);
    }
}
