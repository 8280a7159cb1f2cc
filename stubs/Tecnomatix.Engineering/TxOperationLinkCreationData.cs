// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxOperationLinkCreationData : TxObjectCreationData
    {
        private ITxOperation m_fromOperation;
        private ITxOperation m_toOperation;
        private double m_timeOffset;

        public TxOperationLinkCreationData(string name, ITxOperation fromOperation, ITxOperation toOperation, double timeOffset)
            : base(name)
        {
            m_fromOperation = fromOperation;
            m_toOperation = toOperation;
            m_timeOffset = timeOffset;
        }

        public ITxOperation FromOperation
        {
            get { return m_fromOperation; }
            set { m_fromOperation = value; }
        }

        public ITxOperation ToOperation
        {
            get { return m_toOperation; }
            set { m_toOperation = value; }
        }

        public double TimeOffset
        {
            get { return m_timeOffset; }
            set { m_timeOffset = value; }
        }
    }
}
