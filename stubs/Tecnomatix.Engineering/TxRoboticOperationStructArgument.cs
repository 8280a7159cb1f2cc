// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A data (structure) argument of a robotic operation: besides the common data, its structure type.</summary>
    public class TxRoboticOperationStructArgument : TxRoboticOperationArgument
    {
        private readonly string m_sStructName;

        public TxRoboticOperationStructArgument(string name, TxRoboticOperationArgumentDirection direction, string structName, bool isOptional)
            : base(name, direction, isOptional)
        {
            m_sStructName = structName ?? string.Empty;
        }

        public string StructName
        {
            get { return m_sStructName; }
        }
    }
}
