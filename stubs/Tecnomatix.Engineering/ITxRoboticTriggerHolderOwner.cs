// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A location that keeps its triggers in a TxRoboticTriggerHolder.</summary>
    internal interface ITxRoboticTriggerHolderOwner
    {
        TxRoboticTriggerHolder TriggerHolder { get; }
    }
}
