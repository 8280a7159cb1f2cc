// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// A named parameter of a robotic operation, location or trigger.
    public abstract class TxRoboticParam
    {
        private string m_type;

        protected TxRoboticParam(string type)
        {
            m_type = type;
        }

        /// The parameter's name.
        public string Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

    }
}
