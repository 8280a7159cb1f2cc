// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxIntAttribute : TxAttribute
    {
        private int m_value;

        public TxIntAttribute(string name, int value)
            : base(name)
        {
            m_value = value;
        }

        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
