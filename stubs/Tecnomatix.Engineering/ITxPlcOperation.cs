// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>An operation of a PLC-driven (line simulation) study: its transition condition and ending signal.</summary>
    public interface ITxPlcOperation : ITxOperation
    {
        ITxPlcInputSignal EndingSignal { get; }

        void CopyTransitionCondition(ITxPlcOperation other);

        void ResetTransitionConditionToDefault();
    }
}
