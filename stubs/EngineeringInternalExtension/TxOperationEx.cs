// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    /// <summary>Extra services of an operation: the simulated occurrence of a part in the operation.</summary>
    public class TxOperationEx
    {
        private readonly ITxOperation m_operation;

        public TxOperationEx(ITxOperation operation)
        {
            m_operation = operation;
        }

        /// <summary>
        /// The part (or appearance) the operation simulates for the object: the stand-in's study holds one occurrence
        /// of each part, the object itself.
        /// </summary>
        public ITxObject GetComputedSimulationPartOrAppearance(ITxObject obj)
        {
            return obj;
        }
    }
}
