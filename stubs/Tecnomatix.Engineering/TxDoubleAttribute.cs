// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxDoubleAttribute : TxAttribute
    {
        private double m_value;

        public TxDoubleAttribute(string name, double value)
            : base(name)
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
