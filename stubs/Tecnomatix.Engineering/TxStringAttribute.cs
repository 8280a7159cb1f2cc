// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxStringAttribute : TxAttribute
    {
        private string m_value;

        public TxStringAttribute(string name, string value)
            : base(name)
        {
            m_value = value;
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
