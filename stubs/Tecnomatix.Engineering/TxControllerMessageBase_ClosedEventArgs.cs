// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxControllerMessageBase_ClosedEventArgs : EventArgs
    {
        private readonly int m_nMessageId;

        public TxControllerMessageBase_ClosedEventArgs(int messageId)
        {
            m_nMessageId = messageId;
        }

        public int MessageId
        {
            get { return m_nMessageId; }
        }
    }
}
