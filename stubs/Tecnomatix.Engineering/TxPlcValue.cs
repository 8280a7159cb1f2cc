// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The value of a PLC signal (a boolean is 0 or 1).</summary>
    public class TxPlcValue
    {
        private double m_dValue;

        public TxPlcValue()
        {
        }

        public TxPlcValue(bool value)
        {
            m_dValue = value ? 1.0 : 0.0;
        }

        public TxPlcValue(double value)
        {
            m_dValue = value;
        }

        public bool BooleanValue
        {
            get { return m_dValue != 0.0; }
            set { m_dValue = value ? 1.0 : 0.0; }
        }

        public double RealValue
        {
            get { return m_dValue; }
            set { m_dValue = value; }
        }

        public override string ToString()
        {
            return m_dValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
