/*
 * Represents a greater-than-or-equal comparison node. It compares the two children's decimal
 * values and returns the outcome through COlpUtilMisc.BoolToDecimal. Type checking accepts only
 * NUMERIC or BOOLNUMERIC children and reports the node as BOOL, so its own result cannot feed
 * another ordering comparison or a bitwise operator.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprIsBiggerOrEqualToOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprIsBiggerOrEqualToOp()
            : base()
        {
        }

        internal static string Name
        {
            get
            {
                return C_STR_OP_IS_BIGGER_OR_EQUAL_TO;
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
        /// Priority 25 is shared by all six comparison operators in this set.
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
        /// Unlike the arithmetic nodes, a deleted child on either side gives false instead of
        /// passing the other child's value through.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool isBigger = false;

            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                // For example, 3 >= 3 is true and 2 >= 3 is false.
                isBigger = LeftChild.Evaluate() >= RightChild.Evaluate();
            }

            return COlpUtilMisc.BoolToDecimal(isBigger);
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
