// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A motion request of one robot of a cooperative motion: besides the synchronized motion, the robot's role.</summary>
    public class TxRoboticLocationOperationCooperativeMotionParameters : TxRoboticLocationOperationSynchronizedMotionParameters
    {
        private readonly TxRobotRole m_role;

        public TxRoboticLocationOperationCooperativeMotionParameters(TxRobotRole role)
        {
            m_role = role;
        }

        public TxRobotRole Role
        {
            get { return m_role; }
        }
    }
}
