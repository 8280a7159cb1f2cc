// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// A synchronized operation where one (master) operation carries the others.
    public class TxCooperativeRoboticOperation : TxSynchronizedRoboticOperation, Tecnomatix.Engineering.PrivateImplementationDetails.ITxCooperativeRoboticOperation
    {
        public TxCooperativeRoboticOperation(TxCooperativeRoboticOperationCreationData data)
            : base(data)
        {
        }

        /// The first referenced operation: the master the operation was created with.
        public ITxOperation MasterOperation
        {
            get
            {
                TxObjectList referenced = ReferencedOperations;
                return referenced.Count > 0 ? referenced[0] as ITxOperation : null;
            }
        }
    }
}
