/*
 * Represents an equality node that chooses how to compare by the concrete classes of its children.
 * Two string literals, or two data operands, are compared by their text; anything else is compared
 * by numeric value. Mixing a string or data operand with any other kind throws
 * COlpUtilWrongStringFormatException at evaluation. The result is 1 or 0 as a decimal, and the
 * type check reports BOOL for matching string, data or numeric-like pairs.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprIsEqualToOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprIsEqualToOp()
            : base()
        {
        }

        internal static string Name
        {
            get
            {
                return C_STR_OP_IS_EQUAL_TO;
            }
        }

        protected override string DisplayName
        {
            get
            {
                return Name;
            }
        }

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
        /// A deleted child on either side yields 0 before any class test, so no exception is raised
        /// for it.
        /// </summary>
        internal override decimal Evaluate()
        {
            if (LeftChild.CheckDeleted() || RightChild.CheckDeleted())
            {
                return (decimal)0;
            }

            // The string test runs before the data test, so a string compared with a data operand
            // throws here and never reaches the data branch.
            if (LeftChild is COlpUtilExprString || RightChild is COlpUtilExprString)
            {
                if (LeftChild is COlpUtilExprString && RightChild is COlpUtilExprString)
                {
                    // The text comes from the ToString overrides that return the stored value, and
                    // the comparison is ordinal and case-sensitive, so "a" and "A" are unequal.
                    return LeftChild.ToString() == RightChild.ToString() ? (decimal)1 : (decimal)0;
                }
                else
                {
                    throw new COlpUtilWrongStringFormatException();
                }
            }

            if (LeftChild is COlpUtilExprData || RightChild is COlpUtilExprData)
            {
                if (LeftChild is COlpUtilExprData && RightChild is COlpUtilExprData)
                {
                    return LeftChild.ToString() == RightChild.ToString() ? (decimal)1 : (decimal)0;
                }
                else
                {
                    throw new COlpUtilWrongStringFormatException();
                }
            }

            // All remaining children, including true, false, signals and global variables, are
            // compared by decimal value, so 1 and 1.0 are equal.
            return LeftChild.Evaluate() == RightChild.Evaluate() ? (decimal)1 : (decimal)0;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftChildType = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightChildType = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (leftChildType == EnumOlpUtilExpressionType.STRING && rightChildType == EnumOlpUtilExpressionType.STRING)
            {
                return EnumOlpUtilExpressionType.BOOL;
            }

            if (leftChildType == EnumOlpUtilExpressionType.DATA && rightChildType == EnumOlpUtilExpressionType.DATA)
            {
                return EnumOlpUtilExpressionType.BOOL;
            }

            // DATA may pair with NUMERIC, BOOLNUMERIC or BOOL and still type as BOOL here. A
            // STRING paired with any type other than STRING is INVALID.
            return (leftChildType == EnumOlpUtilExpressionType.NUMERIC || leftChildType == EnumOlpUtilExpressionType.BOOLNUMERIC || leftChildType == EnumOlpUtilExpressionType.BOOL ||
                leftChildType == EnumOlpUtilExpressionType.DATA) &&
                (rightChildType == EnumOlpUtilExpressionType.NUMERIC || rightChildType == EnumOlpUtilExpressionType.BOOLNUMERIC || rightChildType == EnumOlpUtilExpressionType.BOOL || rightChildType == EnumOlpUtilExpressionType.DATA) ?
                EnumOlpUtilExpressionType.BOOL : EnumOlpUtilExpressionType.INVALID;
        }
    }
} // namespace TxEuOlpUtil
