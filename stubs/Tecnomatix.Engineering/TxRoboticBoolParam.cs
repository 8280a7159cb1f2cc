// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticBoolParam : TxRoboticParam
    {
        private bool m_value;

        public TxRoboticBoolParam(string type, bool value)
            : base(type)
        {
            m_value = value;
        }

        public bool Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
