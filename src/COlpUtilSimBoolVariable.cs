using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A boolean simulation variable; written into expressions as TRUE or FALSE.
    /// \endif
    public class COlpUtilSimBoolVariable : COlpUtilSimVariable
    {
        private bool m_bValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with its value.
        /// \endif
        public COlpUtilSimBoolVariable(string name, bool value)
            : base(name)
        {
            m_bValue = value;
        }

        /// \if EnglishDoc
        /// \brief The value.
        /// \endif
        public bool Value
        {
            get
            {
                return m_bValue;
            }
        }

        /// \if EnglishDoc
        /// \brief TRUE or FALSE.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                return m_bValue ? "TRUE" : "FALSE";
            }
        }
    }
}
