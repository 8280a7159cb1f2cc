/*
 * Represents a less-than-or-equal comparison node. It compares the two children's decimal values
 * and returns the outcome through COlpUtilMisc.BoolToDecimal. The node types as BOOL only when
 * both children are NUMERIC or BOOLNUMERIC, and as INVALID otherwise.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprIsSmallerOrEqualToOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprIsSmallerOrEqualToOp()
            : base()
        {
        }

        internal static string Name
        {
            get
            {
                return C_STR_OP_IS_SMALLER_OR_EQUAL_TO;
            }
        }

        protected override string DisplayName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Priority 25 equals that of the other comparison operators.
        /// </summary>
        internal override int InputPriority
        {
            get
            {
                return 25;
            }
        }

        internal override int StackPriority
        {
            get
            {
                return 25;
            }
        }

        /// <summary>
        /// If either child is deleted, the result is false rather than the other child's value.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool isSmaller = false;

            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                // For example, 3 <= 3 is true and 4 <= 3 is false. Values compare as decimals, so
                // 2.5 <= 2 is false.
                isSmaller = LeftChild.Evaluate() <= RightChild.Evaluate();
            }

            return COlpUtilMisc.BoolToDecimal(isSmaller);
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftChildType = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightChildType = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            return (leftChildType == EnumOlpUtilExpressionType.NUMERIC || leftChildType == EnumOlpUtilExpressionType.BOOLNUMERIC) && (rightChildType == EnumOlpUtilExpressionType.NUMERIC || rightChildType == EnumOlpUtilExpressionType.BOOLNUMERIC) ?
                EnumOlpUtilExpressionType.BOOL : EnumOlpUtilExpressionType.INVALID;
        }
    }
} // namespace TxEuOlpUtil
