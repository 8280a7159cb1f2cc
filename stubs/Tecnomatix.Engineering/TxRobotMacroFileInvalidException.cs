// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's macro file cannot be read.
    /// </summary>
    public class TxRobotMacroFileInvalidException : Exception
    {
        public TxRobotMacroFileInvalidException()
            : base("The robot's macro file cannot be read.")
        {
        }
    }
}
