/*
 * Represents the true literal as a leaf operand that evaluates through
 * COlpUtilMisc.BoolToDecimal(true) and types as BOOL. Since BOOL is not BOOLNUMERIC, the bitwise,
 * arithmetic and ordering nodes here reject it at type check, while == and != accept it.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprTrue : COlpUtilExprOperand
    {
        internal COlpUtilExprTrue() : base() { }

        internal static string Name
        {
            get
            {
                return C_STR_OP_TRUE;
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
            return COlpUtilMisc.BoolToDecimal(true);
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            return EnumOlpUtilExpressionType.BOOL;
        }
    }
} // namespace TxEuOlpUtil
