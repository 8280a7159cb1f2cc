/*
 * Represents a quoted string literal leaf that evaluates to 0 and types as STRING. Among these
 * operators, only == and != accept it, and they compare the text that ToString returns.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprString : COlpUtilExprOperand
    {
        /// <summary>
        /// The literal text, shown as is and used for comparison.
        /// </summary>
        internal string m_sValue;

        internal COlpUtilExprString(string strVal) : base() 
        {
            m_sValue = strVal;
        }

        protected override string DisplayName
        {
            get
            {
                return m_sValue;
            }
        }

        internal override decimal Evaluate()
        {
            return (decimal)0;
        }

        public override string ToString()
        {
            return m_sValue;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            return EnumOlpUtilExpressionType.STRING;
        }
    }
} // namespace TxEuOlpUtil
