/*
 * Represents a modulo node that returns the decimal remainder of the left child's value divided by
 * the right child's, keeping any fractional part. Both children must be NUMERIC or BOOLNUMERIC for
 * the node to type as NUMERIC.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprModOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprModOp()
            : base()
        {
        }

        internal static string Name
        {
            get
            {
                return C_STR_OP_MOD;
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
        /// Priority 35 is the same as integer division.
        /// </summary>
        internal override int InputPriority
        {
            get
            {
                return 35;
            }
        }

        internal override int StackPriority
        {
            get
            {
                return 35;
            }
        }

        /// <summary>
        /// With one child deleted, the other child's value is returned as is; with both deleted,
        /// the result is 0.
        /// </summary>
        internal override decimal Evaluate()
        {
            decimal result = (decimal)0 ;

            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                // The remainder takes the sign of the dividend and is not truncated: 7 % 3 = 1, -7
                // % 3 = -1 and 7.5 % 2 = 1.5. A zero divisor throws DivideByZeroException.
                result = LeftChild.Evaluate() % RightChild.Evaluate();
            }
            else if (!LeftChild.CheckDeleted())
            {
                result = LeftChild.Evaluate();
            }
            else if (!RightChild.CheckDeleted())
            {
                result = RightChild.Evaluate();
            }

            return result;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftChildType = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightChildType = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            return (leftChildType == EnumOlpUtilExpressionType.NUMERIC || leftChildType == EnumOlpUtilExpressionType.BOOLNUMERIC) && (rightChildType == EnumOlpUtilExpressionType.NUMERIC || rightChildType == EnumOlpUtilExpressionType.BOOLNUMERIC) ?
                EnumOlpUtilExpressionType.NUMERIC : EnumOlpUtilExpressionType.INVALID;         
        }
    } // class COlpUtilExprModOp
} // namespace TxEuOlpUtil
