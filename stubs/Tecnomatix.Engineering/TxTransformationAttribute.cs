// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxTransformationAttribute : TxAttribute
    {
        private TxTransformation m_value;

        public TxTransformationAttribute(string name, TxTransformation value)
            : base(name)
        {
            m_value = value;
        }

        public TxTransformation Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
