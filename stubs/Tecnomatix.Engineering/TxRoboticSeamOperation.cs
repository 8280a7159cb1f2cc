// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The part of a continuous operation that follows one seam.
    public class TxRoboticSeamOperation : TxRoboticOperationBase
    {
        private ITxObject m_seamMfgFeature;

        public TxRoboticSeamOperation(TxRoboticSeamOperationCreationData data)
            : base(data)
        {
            m_seamMfgFeature = data.SeamMfgFeature;
        }

        public ITxObject SeamMfgFeature
        {
            get { return m_seamMfgFeature; }
            set { m_seamMfgFeature = value; }
        }

        public bool CanCreateRoboticSeamLocationOperation(TxRoboticSeamLocationOperationCreationData data)
        {
            return data != null && IsValid();
        }

        public TxRoboticSeamLocationOperation CreateRoboticSeamLocationOperation(TxRoboticSeamLocationOperationCreationData data)
        {
            return Append(new TxRoboticSeamLocationOperation(data));
        }
    }
}
