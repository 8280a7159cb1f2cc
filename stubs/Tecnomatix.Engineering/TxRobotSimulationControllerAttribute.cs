// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Marks a class as the simulation controller of the named robot controller; the host finds the controller's
    /// implementation of an interface through it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TxRobotSimulationControllerAttribute : Attribute
    {
        public TxRobotSimulationControllerAttribute(string controllerName)
        {
            ControllerName = controllerName;
        }

        public string ControllerName { get; set; }
    }
}
