// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A signal the robot sets when it reaches a pose.</summary>
    public class TxPlcRobotPoseSensorSignal : TxPlcSignalBase
    {
        public TxPlcRobotPoseSensorSignal(string name, TxPlcSignalDataType dataType)
            : base(name, dataType)
        {
        }
    }
}
