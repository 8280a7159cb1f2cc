// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxContinuousRoboticOperationCreationData : TxOperationCreationData
    {
        public TxContinuousRoboticOperationCreationData()
        {
        }

        public TxContinuousRoboticOperationCreationData(string name)
            : base(name)
        {
        }

        public TxContinuousRoboticOperationCreationData(string name, double duration, string description)
            : base(name, duration, description)
        {
        }
    }
}
