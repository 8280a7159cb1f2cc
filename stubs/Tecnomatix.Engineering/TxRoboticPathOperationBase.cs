// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The common state of the stand-in's robotic paths: a robot and via locations created in them.
    public abstract class TxRoboticPathOperationBase : TxRoboticOperationBase, ITxRoboticOrderedCompoundOperation, ITxRoboticViaLocationOperationCreation
    {
        protected TxRoboticPathOperationBase(TxObjectCreationData data)
            : base(data)
        {
        }

        public bool CanCreateRoboticViaLocationOperation(TxRoboticViaLocationOperationCreationData data)
        {
            return data != null && IsValid();
        }

        public TxRoboticViaLocationOperation CreateRoboticViaLocationOperation(TxRoboticViaLocationOperationCreationData data)
        {
            return Append(new TxRoboticViaLocationOperation(data));
        }
    }
}
