// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A simulation controller that can run a module as a parallel task.
    /// </summary>
    public interface ITxParallelTaskRobotSimulationController
    {
        void Init(string sModule, string sProc, TxRobotSimulationEngine engine, ITxRobot robot);

        string ModuleName { get; }
    }
}
