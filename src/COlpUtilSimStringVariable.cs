using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A string simulation variable. The value is kept without quotes; it is written into
    /// expressions as a quoted string.
    /// \endif
    public class COlpUtilSimStringVariable : COlpUtilSimVariable
    {
        private string m_sValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with its value (null when it is not known).
        /// \endif
        public COlpUtilSimStringVariable(string name, string value)
            : base(name)
        {
            m_sValue = value;
        }

        /// \if EnglishDoc
        /// \brief The value, without quotes.
        /// \endif
        public string Value
        {
            get
            {
                return m_sValue;
            }
        }

        /// \if EnglishDoc
        /// \brief The value between double quotes, or null when it is not known.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                if (m_sValue == null)
                {
                    return null;
                }
                return "\"" + m_sValue + "\"";
            }
        }
    }
}
