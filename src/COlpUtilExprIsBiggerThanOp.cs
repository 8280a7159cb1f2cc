/*
 * Represents a strictly-greater-than comparison node over the children's decimal values, with the
 * result converted by COlpUtilMisc.BoolToDecimal. It types as BOOL when both children are NUMERIC
 * or BOOLNUMERIC and as INVALID otherwise. This rejects the true and false literals as well as
 * string and data operands.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprIsBiggerThanOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprIsBiggerThanOp()
            : base()
        {
        }

        internal static string Name
        {
            get
            {
                return ">";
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
        /// Priority 25 equals that of the other comparisons, so comparisons are not ranked against
        /// one another by priority.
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
        /// A deleted child on either side makes the comparison false.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool isBigger = false;

            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                // For example, 4 > 3 is true while 3 > 3 is false; equal values are where this
                // node differs from >=.
                isBigger = LeftChild.Evaluate() > RightChild.Evaluate();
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
    } // class COlpUtilExprIsBiggerThanOp
} // namespace TxEuOlpUtil
