// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxControllerMessageBase_TimerExpiredEventArgs : EventArgs
    {
        private readonly int m_nMessageId;
        private readonly string m_sTimerName;

        public TxControllerMessageBase_TimerExpiredEventArgs(int messageId, string timerName)
        {
            m_nMessageId = messageId;
            m_sTimerName = timerName;
        }

        public int MessageId
        {
            get { return m_nMessageId; }
        }

        public string TimerName
        {
            get { return m_sTimerName; }
        }
    }
}
