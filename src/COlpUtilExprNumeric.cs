/*
 * Represents a numeric literal leaf holding a decimal, built either directly from a decimal or by
 * parsing text with COlpUtilMisc.StringToDecimal. Evaluation returns the stored value unchanged.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprNumeric : COlpUtilExprOperand
    {
        internal decimal m_value;

        internal COlpUtilExprNumeric(decimal dVal) : base() 
        {
            m_value = dVal;
        }

        internal COlpUtilExprNumeric(string strVal)
        {
            m_value = COlpUtilMisc.StringToDecimal(strVal);
        }

        protected override string DisplayName
        {
            get
            {
                return m_value.ToString();
            }
        }

        internal override decimal Evaluate()
        {
            return m_value;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            // A value of exactly 0 or 1 types as BOOLNUMERIC, so it is accepted wherever NUMERIC
            // or BOOLNUMERIC is. A value of 1.0 also qualifies, while 2 or 0.5 gives NUMERIC.
            return m_value == (decimal)0 || m_value == (decimal)1 ? EnumOlpUtilExpressionType.BOOLNUMERIC : EnumOlpUtilExpressionType.NUMERIC;
        }
    }
} // namespace TxEuOlpUtil
