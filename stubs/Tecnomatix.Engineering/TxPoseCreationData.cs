// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxPoseCreationData
    {
        public TxPoseCreationData(string name, TxPoseData poseData)
        {
            Name = name;
            PoseData = poseData;
            CreateAtInstance = true;
        }

        public string Name { get; set; }

        public TxPoseData PoseData { get; set; }

        public bool CreateAtInstance { get; set; }
    }
}
