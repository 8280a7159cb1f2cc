// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxVectorAttribute : TxAttribute
    {
        private TxVector m_value;

        public TxVectorAttribute(string name, TxVector value)
            : base(name)
        {
            m_value = value;
        }

        public TxVector Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
