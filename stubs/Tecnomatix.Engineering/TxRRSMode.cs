// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// How an RRS simulation runs: recording its motions, or replaying recorded ones.
    /// </summary>
    public enum TxRRSMode
    {
        Recording,
        Recorded
    }
}
