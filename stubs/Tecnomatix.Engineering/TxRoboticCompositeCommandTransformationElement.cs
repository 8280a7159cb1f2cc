// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandTransformationElement : TxRoboticCompositeCommandElement
    {
        private TxTransformation m_value;

        public TxRoboticCompositeCommandTransformationElement(TxTransformation value)
        {
            m_value = value;
        }

        public TxTransformation Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public override string Text()
        {
            return m_value == null ? string.Empty : m_value.ToString();
        }
    }
}
