// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticStringParam : TxRoboticParam
    {
        private string m_value;

        public TxRoboticStringParam(string type, string value)
            : base(type)
        {
            m_value = value;
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
