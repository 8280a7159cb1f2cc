// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticIntParam : TxRoboticParam
    {
        private int m_value;

        public TxRoboticIntParam(string type, int value)
            : base(type)
        {
            m_value = value;
        }

        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
