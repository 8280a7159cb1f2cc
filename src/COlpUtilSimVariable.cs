using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A variable known to the simulation (set by SetVariable-like commands, procedure parameters,
    /// loop counters, ...). Its value is fixed at creation: an assignment replaces the variable by a new one.
    /// \endif
    public abstract class COlpUtilSimVariable
    {
        private string m_sName;

        /// \if EnglishDoc
        /// \brief Creates a variable with the given name.
        /// \endif
        protected COlpUtilSimVariable(string name)
        {
            m_sName = name;
        }

        /// \if EnglishDoc
        /// \brief The variable name.
        /// \endif
        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        /// \if EnglishDoc
        /// \brief The value as it is written into an expression in place of the variable name
        /// (null when the variable has no value).
        /// \endif
        public virtual string ValueAsString
        {
            get
            {
                return null;
            }
        }

        /// \if EnglishDoc
        /// \brief Formats a number the way the expression evaluator reads it back (invariant culture, no exponent).
        /// \endif
        internal static string NumberToString(double dValue)
        {
            return dValue.ToString("0.##########", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// \if EnglishDoc
        /// \brief "Name = value", for traces.
        /// \endif
        public override string ToString()
        {
            return m_sName + " = " + ValueAsString;
        }
    }
}
