// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticOperation_CommandExtractedEventArgs : EventArgs
    {
        private readonly TxRoboticCommand m_command;

        public TxRoboticOperation_CommandExtractedEventArgs(TxRoboticCommand command)
        {
            m_command = command;
        }

        public TxRoboticCommand Command
        {
            get { return m_command; }
        }
    }
}
