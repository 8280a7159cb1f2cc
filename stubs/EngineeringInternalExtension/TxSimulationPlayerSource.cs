// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace EngineeringInternalExtension
{
    /// <summary>The viewer a simulation player belongs to.</summary>
    public enum TxSimulationPlayerSource
    {
        SequenceEditor,
        OperationEditors
    }
}
