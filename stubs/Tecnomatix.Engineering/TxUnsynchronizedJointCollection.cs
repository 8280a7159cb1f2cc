// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>The joints of a carrier that move independently of the robot.</summary>
    public class TxUnsynchronizedJointCollection : IEnumerable<TxJoint>
    {
        private readonly List<TxJoint> m_joints;

        public TxUnsynchronizedJointCollection(IEnumerable<TxJoint> joints)
        {
            m_joints = new List<TxJoint>(joints);
        }

        public int Count
        {
            get { return m_joints.Count; }
        }

        public TxJoint this[int index]
        {
            get { return m_joints[index]; }
        }

        public IEnumerator<TxJoint> GetEnumerator()
        {
            return m_joints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_joints.GetEnumerator();
        }

        public static implicit operator TxUnsynchronizedJointCollection(List<TxJoint> joints)
        {
            return joints == null ? null : new TxUnsynchronizedJointCollection(joints);
        }
    }
}
