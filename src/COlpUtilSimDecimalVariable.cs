using System;
using System.Globalization;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A numeric simulation variable (the result of an arithmetic expression).
    /// \endif
    public class COlpUtilSimDecimalVariable : COlpUtilSimVariable
    {
        private decimal m_dValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with its value.
        /// \endif
        public COlpUtilSimDecimalVariable(string name, decimal value)
            : base(name)
        {
            m_dValue = value;
        }

        /// \if EnglishDoc
        /// \brief The value.
        /// \endif
        public decimal Value
        {
            get
            {
                return m_dValue;
            }
        }

        /// \if EnglishDoc
        /// \brief The value in invariant culture, without trailing zeros.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                return m_dValue.ToString("0.############################", CultureInfo.InvariantCulture);
            }
        }
    }
}
