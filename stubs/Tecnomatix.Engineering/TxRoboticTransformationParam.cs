// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticTransformationParam : TxRoboticParam
    {
        private TxTransformation m_value;

        public TxRoboticTransformationParam(string type, TxTransformation value)
            : base(type)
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
