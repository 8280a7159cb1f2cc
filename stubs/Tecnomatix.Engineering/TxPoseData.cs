// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Joint values of a device (doubles, radians or millimetres), in the order of the device's joints.
    /// </summary>
    public class TxPoseData
    {
        private ArrayList m_jointValues = new ArrayList();

        public TxPoseData()
        {
        }

        public TxPoseData(TxPoseData other)
        {
            if (other != null)
            {
                m_jointValues = new ArrayList(other.m_jointValues);
            }
        }

        public TxPoseData(ArrayList jointValues)
        {
            JointValues = jointValues;
        }

        /// <summary>
        /// Gets a copy of the joint values; sets them (copied).
        /// </summary>
        public ArrayList JointValues
        {
            get { return new ArrayList(m_jointValues); }
            set { m_jointValues = value != null ? new ArrayList(value) : new ArrayList(); }
        }
    }
}
