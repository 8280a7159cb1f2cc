// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The root of the study's operation tree.
    public class TxOperationRoot : TxCompoundOperationBase
    {
        public TxOperationRoot()
            : base(new TxObjectCreationData("Operations"))
        {
        }
    }
}
