// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandIntElement : TxRoboticCompositeCommandElement
    {
        private int m_value;

        public TxRoboticCompositeCommandIntElement(int value)
        {
            m_value = value;
        }

        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override string Text()
        {
            return m_value.ToString();
        }
    }
}
