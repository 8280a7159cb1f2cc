// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>An argument of a robotic operation called as a procedure: name, direction, optional or not.</summary>
    public abstract class TxRoboticOperationArgument
    {
        private readonly string m_sName;
        private readonly TxRoboticOperationArgumentDirection m_direction;
        private readonly bool m_bIsOptional;

        protected TxRoboticOperationArgument(string name, TxRoboticOperationArgumentDirection direction, bool isOptional)
        {
            m_sName = name ?? string.Empty;
            m_direction = direction;
            m_bIsOptional = isOptional;
        }

        public string Name
        {
            get { return m_sName; }
        }

        public TxRoboticOperationArgumentDirection Direction
        {
            get { return m_direction; }
        }

        public bool IsOptional
        {
            get { return m_bIsOptional; }
        }

        public override string ToString()
        {
            return GetType().Name + " " + m_sName;
        }
    }
}
