// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticOperation_ParameterSetEventArgs : EventArgs
    {
        private readonly string m_parameterName;

        public TxRoboticOperation_ParameterSetEventArgs(string parameterName)
        {
            m_parameterName = parameterName;
        }

        public string ParameterName
        {
            get { return m_parameterName; }
        }
    }
}
