// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandDoubleElement : TxRoboticCompositeCommandElement
    {
        private double m_value;

        public TxRoboticCompositeCommandDoubleElement(double value)
        {
            m_value = value;
        }

        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override string Text()
        {
            return m_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
