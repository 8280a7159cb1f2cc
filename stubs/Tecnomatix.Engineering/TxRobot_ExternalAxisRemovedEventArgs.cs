// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRobot_ExternalAxisRemovedEventArgs : EventArgs
    {
        public TxRobot_ExternalAxisRemovedEventArgs(TxJoint joint)
        {
            Joint = joint;
        }

        public TxJoint Joint { get; private set; }
    }
}
