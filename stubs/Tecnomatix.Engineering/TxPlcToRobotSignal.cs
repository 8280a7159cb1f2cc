// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A signal the PLC sends to the robot (a robot input).</summary>
    public class TxPlcToRobotSignal : TxPlcSignalBase
    {
        public TxPlcToRobotSignal(string name, TxPlcSignalDataType dataType)
            : base(name, dataType)
        {
        }
    }
}
