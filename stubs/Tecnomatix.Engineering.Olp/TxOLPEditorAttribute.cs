// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>Marks a class as the OLP editor (or parameters handler) of the robot controller named ControllerName.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TxOLPEditorAttribute : Attribute
    {
        private string m_sControllerName;

        public string ControllerName
        {
            get { return m_sControllerName; }
            set { m_sControllerName = value; }
        }
    }
}
