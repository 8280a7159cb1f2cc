// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandStringElement : TxRoboticCompositeCommandElement
    {
        private string m_value;

        public TxRoboticCompositeCommandStringElement(string value)
        {
            m_value = value;
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override string Text()
        {
            return m_value ?? string.Empty;
        }
    }
}
