// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The robot modules (macro files) loaded on a robot; the stand-in's robots have none loaded.</summary>
    public class TxOlpMacroUtilities
    {
        public string[] GetRobotModules(ITxRobot robot)
        {
            return new string[0];
        }

        public string GetRobotModuleFileName(ITxRobot robot, string moduleName)
        {
            throw new TxRobotMacroDoesNotExistException();
        }

        public TxRoboticCompositeCommandData[] GetRobotModuleCompositeCommands(ITxRobot robot, string moduleName, TxRoboticParam[] parameters)
        {
            throw new TxRobotMacroDoesNotExistException();
        }
    }
}
