// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The macro is not in the robot's macro file.
    /// </summary>
    public class TxRobotMacroDoesNotExistException : Exception
    {
        public TxRobotMacroDoesNotExistException()
            : base("The macro is not in the robot's macro file.")
        {
        }
    }
}
