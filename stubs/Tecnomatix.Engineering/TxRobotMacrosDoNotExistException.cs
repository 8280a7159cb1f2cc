// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's macro file does not exist.
    /// </summary>
    public class TxRobotMacrosDoNotExistException : Exception
    {
        public TxRobotMacrosDoNotExistException()
            : base("The robot's macro file does not exist.")
        {
        }
    }
}
