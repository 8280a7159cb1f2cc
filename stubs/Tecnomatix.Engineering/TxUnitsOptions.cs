// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The user's units: mm per user linear unit and digits shown after the decimal point.</summary>
    public class TxUnitsOptions
    {
        private double m_dLinearMultiplier = 1.0;
        private int m_nLinearDigitsAfterDecimalPoint = 2;
        private int m_nAngularDigitsAfterDecimalPoint = 2;
        private int m_nTimeDigitsAfterDecimalPoint = 2;

        public double LinearMultiplier
        {
            get { return m_dLinearMultiplier; }
            set { m_dLinearMultiplier = value; }
        }

        public int LinearDigitsAfterDecimalPoint
        {
            get { return m_nLinearDigitsAfterDecimalPoint; }
            set { m_nLinearDigitsAfterDecimalPoint = value; }
        }

        public int AngularDigitsAfterDecimalPoint
        {
            get { return m_nAngularDigitsAfterDecimalPoint; }
            set { m_nAngularDigitsAfterDecimalPoint = value; }
        }

        public int TimeDigitsAfterDecimalPoint
        {
            get { return m_nTimeDigitsAfterDecimalPoint; }
            set { m_nTimeDigitsAfterDecimalPoint = value; }
        }
    }
}
