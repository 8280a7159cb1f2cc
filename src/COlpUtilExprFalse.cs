/*
 * Represents the false literal as a leaf operand that evaluates through
 * COlpUtilMisc.BoolToDecimal(false) and reports type BOOL. The bitwise, arithmetic and ordering
 * nodes here accept only NUMERIC or BOOLNUMERIC, so among these operators this literal passes only
 * the equality and inequality type checks.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprFalse : COlpUtilExprOperand
    {
        internal COlpUtilExprFalse() : base() { }

        internal static string Name
        {
            get
            {
                return C_STR_OP_FALSE;
            }
        }

        protected override string DisplayName
        {
            get
            {
                return Name;
            }
        }

        internal override decimal Evaluate()
        {
            return COlpUtilMisc.BoolToDecimal(false);
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            return EnumOlpUtilExpressionType.BOOL;
        }
    }
} // namespace TxEuOlpUtil
