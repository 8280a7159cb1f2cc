// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot configuration handed to the RRS engine with a target.
    /// </summary>
    public class TxRRSRobotConfiguration
    {
    }
}
