// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxContinuousRoboticOperation : TxRoboticPathOperationBase, ITxContinuousOperation
    {
        private ITxObject m_tool;

        public TxContinuousRoboticOperation(TxOperationCreationData data)
            : base(data)
        {
        }

        /// The process tool of the operation.
        public ITxObject Tool
        {
            get { return m_tool; }
            set { m_tool = value; }
        }

        public bool CanCreateRoboticSeamOperation(TxRoboticSeamOperationCreationData data)
        {
            return data != null && IsValid();
        }

        public TxRoboticSeamOperation CreateRoboticSeamOperation(TxRoboticSeamOperationCreationData data)
        {
            return Append(new TxRoboticSeamOperation(data));
        }
    }
}
