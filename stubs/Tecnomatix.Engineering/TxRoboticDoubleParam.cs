// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticDoubleParam : TxRoboticParam
    {
        private double m_value;

        public TxRoboticDoubleParam(string type, double value)
            : base(type)
        {
            m_value = value;
        }

        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
