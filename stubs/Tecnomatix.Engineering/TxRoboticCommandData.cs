// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The text of one command read from a macro.
    public class TxRoboticCommandData
    {
        private readonly string m_commandText;

        public TxRoboticCommandData(string commandText)
        {
            m_commandText = commandText ?? string.Empty;
        }

        public string CommandText
        {
            get { return m_commandText; }
        }
    }
}
