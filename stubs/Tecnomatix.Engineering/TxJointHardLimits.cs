// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The hard limits of a joint: constant limits or none (infinite travel).
    /// </summary>
    public abstract class TxJointHardLimits
    {
    }
}
