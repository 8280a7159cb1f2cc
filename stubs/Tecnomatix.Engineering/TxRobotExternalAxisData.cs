// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An external axis of a robot: the joint, its device and a joint value.
    /// </summary>
    public class TxRobotExternalAxisData
    {
        public TxRobotExternalAxisData()
        {
        }

        public ITxDevice Device { get; set; }

        public TxJoint Joint { get; set; }

        public double JointValue { get; set; }
    }
}
