// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS controller: name, version and manipulator type.
    /// </summary>
    public class TxRobotRRSController : TxRobotController, ITxRobotRRSController
    {
        public TxRobotRRSController(string name, string version, string manipulatorType)
            : base(name)
        {
            Version = version;
            ManipulatorType = manipulatorType;
        }

        public string Version { get; set; }

        public string ManipulatorType { get; set; }
    }
}
