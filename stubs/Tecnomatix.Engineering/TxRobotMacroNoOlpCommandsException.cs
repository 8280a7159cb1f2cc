// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The macro holds no OLP commands.
    /// </summary>
    public class TxRobotMacroNoOlpCommandsException : Exception
    {
        public TxRobotMacroNoOlpCommandsException()
            : base("The macro holds no OLP commands.")
        {
        }
    }
}
