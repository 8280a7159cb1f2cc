// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxSimulationOptions
    {
        private bool m_bDisableStatusBarMessages;
        private bool m_bIgnoreSignals;
        private bool m_bIgnoreRobotLogic;

        public bool DisableStatusBarMessages
        {
            get { return m_bDisableStatusBarMessages; }
            set { m_bDisableStatusBarMessages = value; }
        }

        public bool IgnoreSignals
        {
            get { return m_bIgnoreSignals; }
            set { m_bIgnoreSignals = value; }
        }

        public bool IgnoreRobotLogic
        {
            get { return m_bIgnoreRobotLogic; }
            set { m_bIgnoreRobotLogic = value; }
        }
    }
}
