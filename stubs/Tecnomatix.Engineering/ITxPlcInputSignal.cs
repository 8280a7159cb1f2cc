// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A signal read by the PLC.</summary>
    public interface ITxPlcInputSignal : ITxPlcSignal
    {
    }
}
