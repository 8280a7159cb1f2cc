// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The default, minimum and maximum of a value the user enters.</summary>
    public class TxValueConstraintsSizeLimit<T>
    {
        private bool m_bHasDefault;
        private T m_defaultValue;
        private bool m_bHasMinimum;
        private T m_minValue;
        private bool m_bHasMaximum;
        private T m_maxValue;

        public bool HasDefault
        {
            get { return m_bHasDefault; }
            set { m_bHasDefault = value; }
        }

        public T DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public bool HasMinimum
        {
            get { return m_bHasMinimum; }
            set { m_bHasMinimum = value; }
        }

        public T MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }

        public bool HasMaximum
        {
            get { return m_bHasMaximum; }
            set { m_bHasMaximum = value; }
        }

        public T MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
    }
}
