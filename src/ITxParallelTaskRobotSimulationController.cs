/*
 * Declares one Init contract taking module and procedure names, a simulation engine and a robot.
 */
using System.Windows.Forms;
using Tecnomatix.Engineering;


interface ITxParallelTaskRobotSimulationController
{
    void Init(string sModule, string sProc, TxRobotSimulationEngine engine, ITxRobot robot);
}
