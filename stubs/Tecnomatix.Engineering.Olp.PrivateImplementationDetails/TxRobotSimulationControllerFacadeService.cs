// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>
    /// The host's view of a robot's running simulation controller: the controller registered, and the values of
    /// its monitored variables (a change is announced by ValueChanged).
    /// </summary>
    public class TxRobotSimulationControllerFacadeService
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        /// <summary>Raised with the variable's name and new value when a monitored value changes.</summary>
        public event Action<string, string> ValueChanged;

        public ITxRobotSimulationController RobotSimulationControllerInstance { get; set; }

        /// <summary>Keeps the variable's value and raises ValueChanged when it differs from the one kept.</summary>
        public void TriggerValueChangedIfNeeded(string name, string value)
        {
            string oldValue;
            if (m_values.TryGetValue(name, out oldValue) && oldValue == value)
            {
                return;
            }
            m_values[name] = value;
            if (ValueChanged != null)
            {
                ValueChanged(name, value);
            }
        }
    }
}
