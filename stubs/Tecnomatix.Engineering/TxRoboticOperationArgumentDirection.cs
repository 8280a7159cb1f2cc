// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>How an argument of a robotic operation (procedure) passes its value.</summary>
    public enum TxRoboticOperationArgumentDirection
    {
        IN,
        OUT,
        INOUT
    }
}
