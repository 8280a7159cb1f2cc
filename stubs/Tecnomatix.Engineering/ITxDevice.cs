// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxDevice : ITxObjectCollection
    {
        TxObjectList DrivingJoints { get; }

        TxObjectList AllJointsAfterCompilation { get; }

        TxPoseData CurrentPose { get; set; }

        TxObjectList PoseList { get; }

        TxPose CreatePose(TxPoseCreationData creationData);
    }
}
