using System;
using System.Globalization;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief An integer simulation variable (e.g. the counter of a For loop).
    /// \endif
    public class COlpUtilSimIntVariable : COlpUtilSimVariable
    {
        private int m_nValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with its value.
        /// \endif
        public COlpUtilSimIntVariable(string name, int value)
            : base(name)
        {
            m_nValue = value;
        }

        /// \if EnglishDoc
        /// \brief The value.
        /// \endif
        public int Value
        {
            get
            {
                return m_nValue;
            }
        }

        /// \if EnglishDoc
        /// \brief The value in invariant culture.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                return m_nValue.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
