// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticSeamOperationCreationData : TxOperationCreationData
    {
        public TxRoboticSeamOperationCreationData()
        {
        }

        public TxRoboticSeamOperationCreationData(string name)
            : base(name)
        {
        }

        public TxRoboticSeamOperationCreationData(string name, double duration, string description)
            : base(name, duration, description)
        {
        }

        private ITxObject m_seamMfgFeature;

        /// The seam manufacturing feature the operation works on.
        public ITxObject SeamMfgFeature
        {
            get { return m_seamMfgFeature; }
            set { m_seamMfgFeature = value; }
        }
    }
}
