// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A pose data bound to a device, so that joint values are read and written by joint.
    /// </summary>
    public class TxDevicePoseData
    {
        private readonly ITxDevice m_device;
        private readonly ArrayList m_values;

        public TxDevicePoseData(ITxDevice device, TxPoseData poseData)
        {
            m_device = device;
            m_values = poseData != null ? poseData.JointValues : new ArrayList();
        }

        public ITxDevice Device
        {
            get { return m_device; }
        }

        public TxPoseData PoseData
        {
            get { return new TxPoseData(m_values); }
        }

        public bool DoesHaveJoint(TxJoint joint)
        {
            int index = IndexOf(joint);
            return index >= 0 && index < m_values.Count;
        }

        public double GetJointValue(TxJoint joint)
        {
            int index = IndexOf(joint);
            if (index < 0 || index >= m_values.Count)
            {
                throw new ArgumentException("The joint is not a driving joint of the device");
            }
            return Convert.ToDouble(m_values[index]);
        }

        public void SetJointValue(TxJoint joint, double value)
        {
            int index = IndexOf(joint);
            if (index < 0 || index >= m_values.Count)
            {
                throw new ArgumentException("The joint is not a driving joint of the device");
            }
            m_values[index] = value;
        }

        private int IndexOf(TxJoint joint)
        {
            if (m_device == null || joint == null)
            {
                return -1;
            }
            TxObjectList joints = m_device.DrivingJoints;
            for (int i = 0; i < joints.Count; i++)
            {
                if (ReferenceEquals(joints[i], joint))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
