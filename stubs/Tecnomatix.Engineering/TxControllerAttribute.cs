// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Marks a class as belonging to the robot controller named ControllerName.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TxControllerAttribute : Attribute
    {
        private string m_sControllerName;

        public string ControllerName
        {
            get { return m_sControllerName; }
            set { m_sControllerName = value; }
        }
    }
}
