// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandBoolElement : TxRoboticCompositeCommandElement
    {
        private bool m_value;

        public TxRoboticCompositeCommandBoolElement(bool value)
        {
            m_value = value;
        }

        public bool Value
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
