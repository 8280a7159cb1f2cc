// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxControllerMessageBase_SignalObservedEventArgs : EventArgs
    {
        private readonly int m_nMessageId;
        private readonly TxPlcSignalBase m_signal;

        public TxControllerMessageBase_SignalObservedEventArgs(int messageId, TxPlcSignalBase signal)
        {
            m_nMessageId = messageId;
            m_signal = signal;
        }

        public int MessageId
        {
            get { return m_nMessageId; }
        }

        public TxPlcSignalBase Signal
        {
            get { return m_signal; }
        }
    }
}
