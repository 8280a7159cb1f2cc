// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Plc
{
    /// <summary>
    /// The direction of a linear conveyor: the vector it moves along.
    /// </summary>
    public class TxPlcLinearConveyorDirectionData
    {
        public TxPlcLinearConveyorDirectionData(TxVector direction)
        {
            Direction = direction;
        }

        public TxVector Direction { get; set; }
    }
}
