// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Plc
{
    /// <summary>
    /// The direction of an angular (turning) conveyor.
    /// </summary>
    public class TxPlcAngularConveyorDirectionData
    {
    }
}
