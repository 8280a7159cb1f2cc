// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A motion request of one robot of a synchronized motion: besides the motion, the robot and its TCP frame.</summary>
    public class TxRoboticLocationOperationSynchronizedMotionParameters : TxRoboticLocationOperationMotionParameters
    {
        private ITxRobot m_robot;
        private TxTransformation m_tcpf;

        public ITxRobot Robot
        {
            get { return m_robot; }
            set { m_robot = value; }
        }

        /// <summary>The absolute location of the TCP frame to move (null for the robot's own).</summary>
        public TxTransformation TCPF
        {
            get { return m_tcpf; }
            set { m_tcpf = value; }
        }
    }
}
