// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The parallel tasks loaded on a robot; the stand-in's robots have none loaded.</summary>
    public class TxOlpParallelTasksUtilities
    {
        public string[] GetRobotParallelTasks(ITxRobot robot)
        {
            return new string[0];
        }

        public string GetRobotParallelTaskFileName(ITxRobot robot, string taskName)
        {
            throw new TxRobotMacroDoesNotExistException();
        }
    }
}
