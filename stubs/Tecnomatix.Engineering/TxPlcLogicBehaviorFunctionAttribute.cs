// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Marks a class as a logic-behaviour function of the PLC logic.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TxPlcLogicBehaviorFunctionAttribute : Attribute
    {
        private readonly string m_sLogicBehaviorFunctionName;

        public TxPlcLogicBehaviorFunctionAttribute(string logicBehaviorFunctionName)
        {
            m_sLogicBehaviorFunctionName = logicBehaviorFunctionName;
        }

        public string LogicBehaviorFunctionName
        {
            get { return m_sLogicBehaviorFunctionName; }
        }
    }
}
