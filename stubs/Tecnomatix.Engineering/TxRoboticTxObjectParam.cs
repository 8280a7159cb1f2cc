// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticTxObjectParam : TxRoboticParam
    {
        private ITxObject m_value;

        public TxRoboticTxObjectParam(string type, ITxObject value)
            : base(type)
        {
            m_value = value;
        }

        public ITxObject Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
