// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxCompoundOperationCreationData : TxOperationCreationData
    {
        public TxCompoundOperationCreationData()
        {
        }

        public TxCompoundOperationCreationData(string name)
            : base(name)
        {
        }

        public TxCompoundOperationCreationData(string name, double duration, string description)
            : base(name, duration, description)
        {
        }
    }
}
