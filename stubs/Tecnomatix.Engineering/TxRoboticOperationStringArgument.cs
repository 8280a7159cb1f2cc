// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A string argument of a robotic operation.</summary>
    public class TxRoboticOperationStringArgument : TxRoboticOperationArgument
    {
        public TxRoboticOperationStringArgument(string name, TxRoboticOperationArgumentDirection direction, bool isOptional)
            : base(name, direction, isOptional)
        {
        }
    }
}
