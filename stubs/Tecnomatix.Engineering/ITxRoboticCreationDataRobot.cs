// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Creation data that names the robot of the new robotic operation (read by TxRoboticOperationBase).</summary>
    internal interface ITxRoboticCreationDataRobot
    {
        ITxRobot Robot { get; }
    }
}
