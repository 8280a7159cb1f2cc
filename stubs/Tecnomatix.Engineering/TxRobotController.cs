// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The controller of a robot, by name.
    /// </summary>
    public class TxRobotController : ITxRobotController
    {
        public TxRobotController(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
