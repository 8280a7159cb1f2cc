// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A signal the robot sends to the PLC (a robot output).</summary>
    public class TxPlcFromRobotSignal : TxPlcSignalBase, ITxPlcInputSignal
    {
        public TxPlcFromRobotSignal(string name, TxPlcSignalDataType dataType)
            : base(name, dataType)
        {
        }
    }
}
