// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A named pose of a device.
    /// </summary>
    public class TxPose : TxObjectBase
    {
        private TxPoseData m_poseData;

        internal TxPose(ITxDevice device, string name, TxPoseData poseData)
            : base(name)
        {
            Device = device;
            m_poseData = new TxPoseData(poseData);
        }

        public ITxDevice Device { get; private set; }

        public TxPoseData PoseData
        {
            get { return new TxPoseData(m_poseData); }
            set { m_poseData = new TxPoseData(value); }
        }
    }
}
