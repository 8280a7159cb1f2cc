// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A conveyor the robot tracks: its direction of motion (a Plc.TxPlcLinearConveyorDirectionData or a
    /// Plc.TxPlcAngularConveyorDirectionData).
    /// </summary>
    public interface ITxPlcConveyor : ITxObject
    {
        object Direction { get; }
    }
}
