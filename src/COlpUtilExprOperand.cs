/*
 * Base class for leaf nodes. It writes a leaf's DisplayName into a string being built and counts
 * as exactly one operand.
 */
namespace TxEuOlpUtil
{
    internal class COlpUtilExprOperand : COlpUtilExpr
    {
        internal COlpUtilExprOperand()
            : base()
        {
        }

        /// <summary>
        /// Parentheses are added only when both useParenths and the node's Parenths flag are set,
        /// and quote marks go inside them. With DisplayName x, Parenths set and both flags true,
        /// the appended text is ("x").
        /// </summary>
        internal override void InsertToString(ref string s, bool useParenths, bool useQuotaMarks)
        {
            if (useParenths && Parenths)
            {
                s += "(";
            }

            if (useQuotaMarks)
            {
                s += "\"";
            }

            s += DisplayName;

            if (useQuotaMarks)
            {
                s += "\"";
            }

            if (useParenths && Parenths)
            {
                s += ")";
            }
        }

        internal override int NumberOfOperands()
        {
            return 1;
        }
    } // class COlpUtilExprOperand
} // namespace TxEuOlpUtil
