using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A reference to another variable (an OUT or INOUT procedure parameter): it names the
    /// referenced variable and the table that holds it. Reading it reads the referenced variable.
    /// \endif
    public class COlpUtilSimRefVariable : COlpUtilSimVariable
    {
        private string m_sRefName;
        private Dictionary<string, COlpUtilSimVariable> m_table;

        /// \if EnglishDoc
        /// \brief Creates a reference named \p name to the variable \p refName of \p table.
        /// \endif
        public COlpUtilSimRefVariable(string name, string refName, Dictionary<string, COlpUtilSimVariable> table)
            : base(name)
        {
            m_sRefName = refName;
            m_table = table;
        }

        /// \if EnglishDoc
        /// \brief Follows the references to the first variable that is not a reference.
        /// \p parentVariables is set to the table that holds it (the last table looked in when it is not found).
        /// Returns null when the referenced variable does not exist.
        /// \endif
        public COlpUtilSimVariable GetParentNonRefVariable(out Dictionary<string, COlpUtilSimVariable> parentVariables)
        {
            parentVariables = m_table;
            COlpUtilSimRefVariable current = this;
            List<COlpUtilSimRefVariable> visited = new List<COlpUtilSimRefVariable>();
            while (!visited.Contains(current))
            {
                visited.Add(current);
                parentVariables = current.m_table;
                COlpUtilSimVariable parent;
                if (current.m_sRefName == null || parentVariables == null || !parentVariables.TryGetValue(current.m_sRefName, out parent))
                {
                    return null;
                }
                current = parent as COlpUtilSimRefVariable;
                if (current == null)
                {
                    return parent;
                }
            }
            // references that loop back on themselves
            return null;
        }

        /// \if EnglishDoc
        /// \brief The value of the referenced variable (null when it does not exist).
        /// \endif
        public override string ValueAsString
        {
            get
            {
                Dictionary<string, COlpUtilSimVariable> parentVariables;
                COlpUtilSimVariable parent = GetParentNonRefVariable(out parentVariables);
                return parent == null ? null : parent.ValueAsString;
            }
        }
    }
}
