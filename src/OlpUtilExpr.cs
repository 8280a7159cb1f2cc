/*
 * Represents logical and numeric expressions as a tree of operator nodes over COlpUtilExpr
 * operands, and evaluates, type-checks and prints that tree. Each operator node holds its children
 * and, when a child is linked, sets itself as that child's parent. It answers Evaluate,
 * GetExpressionType, CheckDeleted, NumberOfOperands and AcceptForSignals by recursing into its
 * children and combining their answers. Booleans travel as decimals through
 * COlpUtilMisc.BoolToDecimal and DecimalToBool, so logical and numeric nodes share one Evaluate
 * signature. Operands reported as deleted are skipped so the remaining side can still yield a
 * value, and each operator's input priority also decides where InsertToString adds parentheses.
 */
using System;
using System.Collections.Generic;

using Tecnomatix.Engineering;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Base node whose defaults make a node print as an empty string, evaluate to false, type-check
    /// as INVALID, count no operands and never report itself deleted; subclasses override only what
    /// they support.
    /// </summary>
    public class COlpUtilExpr
    {
        #region Logical Operators

        /// <summary>
        /// Keyword tokens for the logical operators; the AND, OR, XOR and NOT nodes below print
        /// these through their Name and DisplayName.
        /// </summary>
        public const string C_STR_OP_AND = "AND";
        public const string C_STR_OP_OR = "OR";
        public const string C_STR_OP_XOR = "XOR";
        public const string C_STR_OP_NOT = "NOT";

        /// <summary>
        /// Comparison tokens; inequality is written &lt;&gt; rather than !=. Several tokens in this
        /// class are prefixes of others (&lt; of &lt;=, &lt;&gt; and &lt;&lt;; &gt; of &gt;= and
        /// &gt;&gt;; * of **), which matters wherever text is matched against them.
        /// </summary>
        public const string C_STR_OP_IS_EQUAL_TO = "==";
        public const string C_STR_OP_IS_NOT_EQUAL_TO = "<>";
        public const string C_STR_OP_IS_BIGGER_THAN = ">";
        public const string C_STR_OP_IS_BIGGER_OR_EQUAL_TO = ">=";
        public const string C_STR_OP_IS_SMALLER_THAN = "<";
        public const string C_STR_OP_IS_SMALLER_OR_EQUAL_TO = "<=";

        /// <summary>
        /// Canonical upper-case boolean literals; the lower- and mixed-case spellings are held
        /// separately further down.
        /// </summary>
        public const string C_STR_OP_TRUE = "TRUE";
        public const string C_STR_OP_FALSE = "FALSE";

        #endregion

        #region Numeric Operators

        /// <summary>
        /// Arithmetic tokens; exponent is the two-character **, and modulo and integer division are
        /// words rather than symbols.
        /// </summary>
        public const string C_STR_OP_PLUS = "+";
        public const string C_STR_OP_MINUS = "-";
        public const string C_STR_OP_MULT = "*";
        public const string C_STR_OP_DIV = "/";
        public const string C_STR_OP_EXP = "**";
        public const string C_STR_OP_MOD = "MOD";
        public const string C_STR_OP_INT_DIV = "DIV";

        #endregion

        #region Both Logical & Numeric

        /// <summary>
        /// InsertToString appends these around a node whose parentheses flag is honoured.
        /// </summary>
        public const string C_STR_OP_LEFT_PARENTHS = "(";
        public const string C_STR_OP_RIGHT_PARENTHS = ")";
        public const string C_STR_ESCAPE_LEFT_PARENTHS = "&op;";
        public const string C_STR_ESCAPE_RIGHT_PARENTHS = "&cl;";


        /// <summary>
        /// Bitwise tokens; of these, ~ is printed by COlpUtilExprBitwiseNotOp below.
        /// </summary>
        public const string C_STR_OP_BITWISE_LEFT_SHIFT = "<<";
        public const string C_STR_OP_BITWISE_RIGHT_SHIFT = ">>";
        public const string C_STR_OP_BITWISE_AND = "&";
        public const string C_STR_OP_BITWISE_XOR = "^";
        public const string C_STR_OP_BITWISE_OR = "|";
        public const string C_STR_OP_BITWISE_NOT = "~";

        #endregion

        #region Managing Deleted Items

        /// <summary>
        /// DELETED_SIGNAL is the text InsertToString writes in place of a null child, so a printed
        /// expression keeps its operator and the missing side stays visible.
        /// </summary>
        protected const string DELETED_SIGNAL = "Deleted signal";
        protected const string DELETED_VARIABLE = "Deleted variable";

        #endregion

        #region Evaluation Priorities
        // Priority of Operator Function

        internal const int LEFT_PARENTHS_INPUT_PRIORITY = 50;
        /// <summary>
        /// Right parenthesis has priority 5 on both scales, below every operator (the lowest is OR
        /// at 10), while the left parenthesis just above has input priority 50, above every
        /// operator.
        /// </summary>
        internal const int RIGHT_PARENTHS_INPUT_PRIORITY = 5;

        /// <summary>
        /// Higher binds tighter: arithmetic binds tighter than shifts, shifts than comparisons,
        /// comparisons than bitwise &amp;, ^ and |, and those than AND, XOR and OR in that order.
        /// InsertToString compares only these input values; for example a + node (30) under a *
        /// node (35) is printed wrapped.
        /// </summary>
        internal const int EXP_INPUT_PRIORITY = 45;
        internal const int NOT_INPUT_PRIORITY = 40;
        internal const int BITWISE_NOT_INPUT_PRIORITY = 40;
        internal const int MULT_INPUT_PRIORITY = 35;
        internal const int DIV_INPUT_PRIORITY = 35;
        internal const int MOD_INPUT_PRIORITY = 35;
        internal const int INT_DIV_INPUT_PRIORITY = 35;
        internal const int MINUS_INPUT_PRIORITY = 30;
        internal const int PLUS_INPUT_PRIORITY = 30;
        internal const int BITWISE_LEFT_SHIFT_INPUT_PRIORITY = 27;
        internal const int BITWISE_RIGHT_SHIFT_INPUT_PRIORITY = 27;
        internal const int IS_BIGGER_THAN_INPUT_PRIORITY = 25;
        internal const int IS_BIGGER_OR_EQUAL_TO_INPUT_PRIORITY = 25;
        internal const int IS_SMALLER_THAN_INPUT_PRIORITY = 25;
        internal const int IS_SMALLER_OR_EQUAL_TO_INPUT_PRIORITY = 25;
        internal const int IS_EQUAL_TO_INPUT_PRIORITY = 25;
        internal const int IS_NOT_EQUAL_TO_INPUT_PRIORITY = 25;
        internal const int BITWISE_AND_INPUT_PRIORITY = 24;
        internal const int BITWISE_XOR_INPUT_PRIORITY = 23;
        internal const int BITWISE_OR_INPUT_PRIORITY = 22;
        internal const int AND_INPUT_PRIORITY = 20;
        internal const int XOR_INPUT_PRIORITY = 15;
        internal const int OR_INPUT_PRIORITY = 10;

        // Priority for Stack
        internal const int LEFT_PARENTHS_STACK_PRIORITY = 1;
        /// <summary>
        /// Stack priorities equal the input ones for every operator; only the left parenthesis
        /// differs, 1 here against 50 on input. So when an arriving operator's input priority is
        /// compared with a held one's stack priority, a left parenthesis outranks whatever is held
        /// when it arrives but is outranked by anything arriving after it. Operators of one level,
        /// such as + and -, rank equally against each other.
        /// </summary>
        internal const int RIGHT_PARENTHS_STACK_PRIORITY = 5;
        internal const int EXP_STACK_PRIORITY = 45;
        internal const int NOT_STACK_PRIORITY = 40;
        internal const int BITWISE_NOT_STACK_PRIORITY = 40;
        internal const int MULT_STACK_PRIORITY = 35;
        internal const int DIV_STACK_PRIORITY = 35;
        internal const int MOD_STACK_PRIORITY = 35;
        internal const int INT_DIV_STACK_PRIORITY = 35;
        internal const int MINUS_STACK_PRIORITY = 30;
        internal const int PLUS_STACK_PRIORITY = 30;
        internal const int BITWISE_LEFT_SHIFT_STACK_PRIORITY = 27;
        internal const int BITWISE_RIGHT_SHIFT_STACK_PRIORITY = 27;
        internal const int IS_BIGGER_THAN_STACK_PRIORITY = 25;
        internal const int IS_BIGGER_OR_EQUAL_TO_STACK_PRIORITY = 25;
        internal const int IS_SMALLER_THAN_STACK_PRIORITY = 25;
        internal const int IS_SMALLER_OR_EQUAL_TO_STACK_PRIORITY = 25;
        internal const int IS_EQUAL_TO_STACK_PRIORITY = 25;
        internal const int IS_NOT_EQUAL_TO_STACK_PRIORITY = 25;
        internal const int BITWISE_AND_STACK_PRIORITY = 24;
        internal const int BITWISE_XOR_STACK_PRIORITY = 23;
        internal const int BITWISE_OR_STACK_PRIORITY = 22;
        internal const int AND_STACK_PRIORITY = 20;
        internal const int XOR_STACK_PRIORITY = 15;
        internal const int OR_STACK_PRIORITY = 10;

        #endregion

        /// <summary>
        /// Lower- and mixed-case spellings of the boolean literals, kept alongside the upper-case
        /// TRUE and FALSE tokens.
        /// </summary>
        internal const string C_STR_OP_TRUE_LC = "true";
        internal const string C_STR_OP_TRUE_MC = "True";
        internal const string C_STR_OP_FALSE_LC = "false";
        internal const string C_STR_OP_FALSE_MC = "False";

        // Parent expression
        internal COlpUtilExpr m_parent;

        /// <summary>
        /// Read only through Parenths, and consulted only by InsertToString when its useParenths
        /// argument is true; evaluation ignores it.
        /// </summary>
        internal bool m_parenthsFlag;  // For displaying

        // Constructor
        internal COlpUtilExpr()
        {
            // A new node starts detached, with no parent and no recorded parentheses; SetParent
            // and SetParenths fill these in later.
            m_parenthsFlag = false;

            m_parent = null;
        }

        /// <summary>
        /// Walks from the runtime type up the BaseType chain until it meets objType or runs out, so
        /// it answers true for the type itself and any class derived from it. For example, a
        /// COlpUtilExprAndOp asked about typeof(COlpUtilExprOp) matches at its grandparent. objType
        /// must be a Type object to match at all, and interfaces are never found because only base
        /// classes are visited.
        /// </summary>
        internal virtual bool IsOfType(Object objType)
        {
            bool boolResult = false;
            Type typeCur = this.GetType();
            while ((!boolResult) && (typeCur != null))
            {
                if (typeCur.Equals(objType))
                    boolResult = true;
                else
                    typeCur = typeCur.BaseType;
            }
            return boolResult;
        }


        // Virtual functions

        // Param IO functions
        internal virtual bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            // Nodes with nothing to report accept the visitor and return true, so they never turn
            // an operator's combined result false.
            return true;
        }

        // String output function
        internal virtual void InsertToString(ref string s, bool useParenths, bool useQuotaMarks)
        {
            // This default assigns rather than appends; the operator overrides append to s, so a
            // node relying on this default replaces whatever text was printed before it.
            s = "";
        }

        // Evaluation function
        internal virtual decimal Evaluate()
        {
            // Default value is false in the decimal encoding the logical operators also return.
            return COlpUtilMisc.BoolToDecimal(false);
        }

        // Param validity checking function
        internal virtual EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            // INVALID is the default, so a node type without its own check fails every parent's
            // type test, since each parent accepts only BOOL, NUMERIC or BOOLNUMERIC children.
            return EnumOlpUtilExpressionType.INVALID;
        }

        internal virtual int NumberOfOperands()
        {
            // Operators add their children's counts and contribute nothing themselves, so any
            // nonzero total comes only from nodes that override this.
            return 0;
        }

        internal virtual bool CheckDeleted()
        {
            // False means not deleted, so nodes without an override always count as live operands.
            return false;
        }

        // Non-virtual function

        // Parent
        internal void SetParent(ref COlpUtilExpr parent)
        {
            m_parent = parent;
        }

        internal void SetParenths(bool flag)
        {
            m_parenthsFlag = flag;
        }

        // Properties
        internal COlpUtilExpr Parent
        {
            get
            {
                return m_parent;
            }
        }

        internal virtual bool Parenths
        {
            get
            {
                return m_parenthsFlag;
            }
        }

        protected virtual string DisplayName
        {
            get
            {
                // Empty in the base; each operator returns its token so InsertToString can print
                // it between spaces.
                return "";
            }
        }
    }

    #region Operator Definition
    /// <summary>
    /// Common base of operator nodes. Its zero priorities are below every concrete operator and
    /// parenthesis value. InsertToString uses IsOfType on this class to decide whether a child is
    /// an operator whose priority must be compared at all.
    /// </summary>
    internal class COlpUtilExprOp : COlpUtilExpr
    {
        // Constructor
        internal COlpUtilExprOp()
        {
        }

        // Property
        internal virtual int InputPriority
        {
            get
            {
                return 0;
            }
        }

        internal virtual int StackPriority
        {
            get
            {
                return 0;
            }
        }

    }

    /// <summary>
    /// Parenthesis tokens as nodes carry only a name and the two priorities, with no children and
    /// no Evaluate override, so they evaluate to the base default of false.
    /// </summary>
    internal class COlpUtilExprLeftParenths : COlpUtilExprOp
    {
        // Constructor
        internal COlpUtilExprLeftParenths()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_LEFT_PARENTHS;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprLeftParenths.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return LEFT_PARENTHS_INPUT_PRIORITY;
            }
        }

        internal override int StackPriority
        {
            get
            {
                return LEFT_PARENTHS_STACK_PRIORITY;
            }
        }

    }

    /// <summary>
    /// Equal input and stack priority of 5, below all operators on both scales.
    /// </summary>
    internal class COlpUtilExprRightParenths : COlpUtilExprOp
    {
        // Constructor
        internal COlpUtilExprRightParenths()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_RIGHT_PARENTHS;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprRightParenths.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return RIGHT_PARENTHS_INPUT_PRIORITY;
            }
        }

        internal override int StackPriority
        {
            get
            {
                return RIGHT_PARENTHS_STACK_PRIORITY;
            }
        }
    }

    /// <summary>
    /// Two-operand operator base that implements visiting, printing, deletion checks and operand
    /// counting for the binary operators below; subclasses add Evaluate and GetExpressionType.
    /// </summary>
    internal class COlpUtilExprBinaryOp : COlpUtilExprOp
    {
        private COlpUtilExpr m_leftChild;
        private COlpUtilExpr m_rightChild;

        internal COlpUtilExprBinaryOp()
        {
            // Children start null. Printing shows DELETED_SIGNAL for a missing side and
            // AcceptForSignals skips it, but CheckDeleted, NumberOfOperands and Evaluate call into
            // both children, so both need to be set.
            m_leftChild = null;
            m_rightChild = null;
        }

        // Param IO
        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            // A missing child counts as success. The two results are joined with the
            // non-short-circuit &, so the right child is still visited after the left returns
            // false and the visitor collects from both sides.
            bool boolResult1 = true;
            bool boolResult2 = true;

            if (m_leftChild != null)
                boolResult1 = m_leftChild.AcceptForSignals(ref v);

            if (m_rightChild != null)
                boolResult2 = m_rightChild.AcceptForSignals(ref v);

            return boolResult1 & boolResult2;
        }

        // Child & Parent
        internal void SetLeftChild(ref COlpUtilExpr child)
        {
            // The child must be non-null, because the parent link is set by calling into it.
            m_leftChild = child;

            // this cannot be passed by ref, hence the local copy handed to SetParent.
            COlpUtilExpr curThis = this;
            m_leftChild.SetParent(ref curThis);
        }

        internal void SetRightChild(ref COlpUtilExpr child)
        {
            // Same two-way link as SetLeftChild; a null child throws NullReferenceException on the
            // SetParent call.
            m_rightChild = child;

            COlpUtilExpr curThis = this;
            m_rightChild.SetParent(ref curThis);

        }

        // Properties
        internal COlpUtilExpr LeftChild
        {
            get
            {
                return m_leftChild;
            }
        }
        internal COlpUtilExpr RightChild
        {
            get
            {
                return m_rightChild;
            }
        }

        // String Output
        internal override void InsertToString(ref string s, bool useParenths, bool useQuotaMarks)
        {
            // With useParenths true, only the recorded Parenths flag decides whether this node is
            // wrapped. With it false, this node adds no outer parentheses, and its parent instead
            // decides from priorities as below.
            if (useParenths && Parenths)
                s += C_STR_OP_LEFT_PARENTHS;

            // A null left child is printed as the DELETED_SIGNAL text.
            if (m_leftChild != null)
            {
                // The left child is wrapped only when it is an operator binding more loosely than
                // this one. Equal priority stays bare because left-to-right grouping needs no
                // parentheses: Minus(Minus(a,b),c) prints a - b - c, while Mult(Plus(a,b),c)
                // prints (a + b) * c since 35 > 30.
                if (m_leftChild.IsOfType(typeof(COlpUtilExprOp)) && !useParenths)
                {
                    COlpUtilExpr curLeftChild = m_leftChild;
                    COlpUtilExprOp curLeftChildOp = (COlpUtilExprOp)curLeftChild;
                    if (this.InputPriority > curLeftChildOp.InputPriority)
                    {
                        s += "(";
                        m_leftChild.InsertToString(ref s, useParenths, useQuotaMarks);
                        s += ")";
                    }
                    else
                        m_leftChild.InsertToString(ref s, useParenths, useQuotaMarks);
                }
                else
                    m_leftChild.InsertToString(ref s, useParenths, useQuotaMarks);
            }
            else
                s += DELETED_SIGNAL;

            // The token is padded with single spaces; combined with the unary padding this can
            // leave doubled spaces, as in a AND  NOT b.
            s += " " + this.DisplayName + " ";

            if (m_rightChild != null)
            {

                // The right side is also wrapped at equal priority (>=), which keeps right-nested
                // grouping visible: Minus(a, Minus(b,c)) prints a - (b - c) since 30 >= 30,
                // whereas a - b - c would read as the left-nested tree.
                if (m_rightChild.IsOfType(typeof(COlpUtilExprOp)) && !useParenths)
                {
                    COlpUtilExpr curRightChild = m_rightChild;
                    COlpUtilExprOp curRightChildOp = (COlpUtilExprOp)curRightChild;
                    if (this.InputPriority >= curRightChildOp.InputPriority)
                    {
                        s += "(";
                        m_rightChild.InsertToString(ref s, useParenths, useQuotaMarks);
                        s += ")";
                    }
                    else
                        m_rightChild.InsertToString(ref s, useParenths, useQuotaMarks);
                }
                else
                    m_rightChild.InsertToString(ref s, useParenths, useQuotaMarks);
            }
            else
                s += DELETED_SIGNAL;

            // Closing parenthesis mirrors the opening one, under the same condition.
            if (useParenths && Parenths)
                s += C_STR_OP_RIGHT_PARENTHS;
        }

        /// <summary>
        /// The node counts as deleted only when both sides are, so one live side keeps the operator
        /// usable and the Evaluate overrides fall back to that side. Both children are called
        /// without a null test, so both must be set.
        /// </summary>
        internal override bool CheckDeleted()
        {
            if (this.m_leftChild.CheckDeleted() && this.m_rightChild.CheckDeleted())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sum over both subtrees; for example, a tree for (a + b) * c gives 3 if each leaf reports
        /// 1.
        /// </summary>
        internal override int NumberOfOperands()
        {
            int lc = this.LeftChild.NumberOfOperands();
            int rc = this.RightChild.NumberOfOperands();
            return lc + rc;
        }
    }

    /// <summary>
    /// Single-operand operator base; m_child is protected so the NOT and bitwise NOT overrides can
    /// read it directly.
    /// </summary>
    internal class COlpUtilExprUnaryOp : COlpUtilExprOp
    {
        protected COlpUtilExpr m_child;

        internal COlpUtilExprUnaryOp()
        {
            // Starts null; printing and visiting tolerate a null child, but CheckDeleted,
            // NumberOfOperands and Evaluate call into it.
            m_child = null;
        }

        /// <summary>
        /// Same two-way link as the binary setters: the child must be non-null and receives this
        /// node as its parent.
        /// </summary>
        internal void SetChild(ref COlpUtilExpr child)
        {
            m_child = child;

            COlpUtilExpr curThis = this;
            m_child.SetParent(ref curThis);
        }

        internal COlpUtilExpr Child
        {
            get
            {
                return m_child;
            }
        }

        // Param IO
        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            bool boolResult = true;
            if (m_child != null)
                boolResult = m_child.AcceptForSignals(ref v);

            return boolResult;
        }

        // String output
        internal override void InsertToString(ref string s, bool useParenths, bool useQuotaMarks)
        {
            if (useParenths && Parenths)
                s += "(";

            // The token is printed before the operand, prefix style, padded with spaces, e.g. "
            // NOT a".
            s += " " + this.DisplayName + " ";

            if (m_child != null)
            {
                // The child is wrapped only when it is an operator binding more loosely: NOT over
                // an AND node prints " NOT (a AND b)" since 40 > 20, while NOT over NOT prints
                // without parentheses since 40 > 40 is false.
                if (m_child.IsOfType(typeof(COlpUtilExprOp)) && !useParenths)
                {
                    COlpUtilExpr curChild = m_child;
                    COlpUtilExprOp curChildOp = (COlpUtilExprOp)curChild;

                    if (this.InputPriority > curChildOp.InputPriority)
                    {
                        s += "(";
                        m_child.InsertToString(ref s, useParenths, useQuotaMarks);
                        s += ")";
                    }
                    else
                        m_child.InsertToString(ref s, useParenths, useQuotaMarks);
                }
                else
                    m_child.InsertToString(ref s, useParenths, useQuotaMarks);
            }
            else
                s += DELETED_SIGNAL;

            if (useParenths && Parenths)
                s += ")";
        }

        internal override bool CheckDeleted()
        {
            // Deleted exactly when the child is; the child must be set.
            bool result = m_child.CheckDeleted();

            if (result)
                return true;
            else
                return false;
        }

        internal override int NumberOfOperands()
        {
            // Operand count of the single child.
            return Child.NumberOfOperands();
        }
    }

    // Operator!!
    internal class COlpUtilExprNotOp : COlpUtilExprUnaryOp
    {
        /// <summary>
        /// Logical NOT node: accepts a boolean or bool-numeric operand and yields a boolean.
        /// </summary>
        internal COlpUtilExprNotOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_NOT;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprNotOp.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return NOT_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return NOT_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// A deleted operand yields true, the same result as negating false; otherwise the child's
        /// value is read as a boolean and inverted.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool boolResult;
            if (!Child.CheckDeleted())
                boolResult = !(COlpUtilMisc.DecimalToBool(Child.Evaluate()));
            else
                boolResult = true;

            return COlpUtilMisc.BoolToDecimal(boolResult);
        }

        /// <summary>
        /// The child is queried once. Only BOOL or BOOLNUMERIC operands are accepted and the result
        /// is narrowed to BOOL; a NUMERIC operand makes the node INVALID.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType childResult = Child.GetExpressionType(boolParamRegex, numericParamRegex);
            if ((childResult == EnumOlpUtilExpressionType.BOOL) || (childResult == EnumOlpUtilExpressionType.BOOLNUMERIC))
                return EnumOlpUtilExpressionType.BOOL;
            else
                return EnumOlpUtilExpressionType.INVALID;
        }

        /// <summary>
        /// Same forwarding as the unary base: a missing child counts as success.
        /// </summary>
        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            bool boolResult = true;
            if (m_child != null)
                boolResult = m_child.AcceptForSignals(ref v);

            return boolResult;
        }
    }

    /// <summary>
    /// Bitwise complement node over a 64-bit unsigned view of its numeric operand.
    /// </summary>
    internal class COlpUtilExprBitwiseNotOp : COlpUtilExprUnaryOp
    {
        // Constructor

        internal COlpUtilExprBitwiseNotOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_BITWISE_NOT;
            }
        }

        // Property

        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprBitwiseNotOp.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return BITWISE_NOT_INPUT_PRIORITY;
            }
        }

        internal override int StackPriority
        {
            get
            {
                return BITWISE_NOT_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// The operand is converted to ulong, complemented and widened back: 5 gives
        /// 18446744073709551610, and 0 gives 18446744073709551615. The cast drops any fractional
        /// part, and a negative value or one above ulong.MaxValue makes it throw OverflowException.
        /// A deleted operand yields 0.
        /// </summary>
        internal override decimal Evaluate()
        {
            if (!Child.CheckDeleted())
                return (decimal)(~(ulong)Child.Evaluate());
            else
                return 0;
        }

        /// <summary>
        /// Accepts NUMERIC or BOOLNUMERIC and reports NUMERIC; a pure BOOL operand is INVALID.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType childResult = Child.GetExpressionType(boolParamRegex, numericParamRegex);
            if ((childResult == EnumOlpUtilExpressionType.NUMERIC) || (childResult == EnumOlpUtilExpressionType.BOOLNUMERIC))
                return EnumOlpUtilExpressionType.NUMERIC;
            else
                return EnumOlpUtilExpressionType.INVALID;
        }

        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            bool boolResult = true;
            if (m_child != null)
                boolResult = m_child.AcceptForSignals(ref v);

            return boolResult;
        }
    }

    /// <summary>
    /// Logical AND; both operands must type-check as boolean.
    /// </summary>
    internal class COlpUtilExprAndOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprAndOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_AND;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprAndOp.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return AND_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return AND_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// With both sides live it is ordinary AND, and &amp;&amp; skips the right side when the
        /// left is false. With one side deleted, the result is the other side's truth value, as if
        /// the deleted side were true. With both deleted, it stays false from the initial value.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool boolResult;
            boolResult = false;
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                boolResult = COlpUtilMisc.DecimalToBool(LeftChild.Evaluate()) && COlpUtilMisc.DecimalToBool(RightChild.Evaluate());
            }
            else if (!LeftChild.CheckDeleted())
            {
                boolResult = COlpUtilMisc.DecimalToBool(LeftChild.Evaluate());
            }
            else if (!RightChild.CheckDeleted())
            {
                boolResult = COlpUtilMisc.DecimalToBool(RightChild.Evaluate());
            }

            return COlpUtilMisc.BoolToDecimal(boolResult);
        }

        /// <summary>
        /// Both children are queried unconditionally. Both sides must be BOOL or BOOLNUMERIC, and
        /// the result is narrowed to BOOL; any other combination, including one NUMERIC side, is
        /// INVALID.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.BOOL) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.BOOL) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.BOOL;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Logical OR, with the same typing rule as AND.
    /// </summary>
    internal class COlpUtilExprOrOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprOrOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_OR;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprOrOp.Name;
            }
        }
        internal override int InputPriority
        {
            get
            {
                return OR_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return OR_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// With both sides live it is ordinary OR, and the right side is skipped when the left is
        /// true. With one side deleted, the live side alone decides, as if the deleted side were
        /// false. With both deleted, the result is false.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool boolResult;
            boolResult = false;
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                boolResult = COlpUtilMisc.DecimalToBool(LeftChild.Evaluate()) || COlpUtilMisc.DecimalToBool(RightChild.Evaluate());
            }
            else if (!LeftChild.CheckDeleted())
                boolResult = COlpUtilMisc.DecimalToBool(LeftChild.Evaluate());
            else if (!RightChild.CheckDeleted())
                boolResult = COlpUtilMisc.DecimalToBool(RightChild.Evaluate());

            return COlpUtilMisc.BoolToDecimal(boolResult);
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.BOOL) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.BOOL) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.BOOL;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Logical exclusive OR.
    /// </summary>
    internal class COlpUtilExprXorOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprXorOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_XOR;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprXorOp.Name;
            }
        }
        internal override int InputPriority
        {
            get
            {
                return XOR_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return XOR_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// With both sides live it is computed as (!L &amp;&amp; R) || (L &amp;&amp; !R), so each
        /// side can be evaluated twice and must give the same value each time; L true and R false
        /// gives false || true = true. With one side deleted, the live side's truth value is
        /// returned, as if the deleted side were false. With both deleted, the result is false.
        /// </summary>
        internal override decimal Evaluate()
        {
            bool boolResult;
            boolResult = false;
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                boolResult = (!(COlpUtilMisc.DecimalToBool(LeftChild.Evaluate()))
                    && COlpUtilMisc.DecimalToBool(RightChild.Evaluate()))
                    || (COlpUtilMisc.DecimalToBool(LeftChild.Evaluate())
                    && !(COlpUtilMisc.DecimalToBool(RightChild.Evaluate())));
            }
            else if (!LeftChild.CheckDeleted())
                boolResult = COlpUtilMisc.DecimalToBool(LeftChild.Evaluate());
            else if (!RightChild.CheckDeleted())
                boolResult = COlpUtilMisc.DecimalToBool(RightChild.Evaluate());

            return COlpUtilMisc.BoolToDecimal(boolResult);
        }

        /// <summary>
        /// Stricter than AND and OR: both sides must be exactly BOOL, so a BOOLNUMERIC operand
        /// makes XOR INVALID. The right side is not queried when the left already fails, because
        /// &amp;&amp; short-circuits.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {


            if ((LeftChild.GetExpressionType(boolParamRegex, numericParamRegex) == EnumOlpUtilExpressionType.BOOL)
                && (RightChild.GetExpressionType(boolParamRegex, numericParamRegex) == EnumOlpUtilExpressionType.BOOL))
            {
                return EnumOlpUtilExpressionType.BOOL;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Numeric addition.
    /// </summary>
    internal class COlpUtilExprPlusOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprPlusOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_PLUS;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprPlusOp.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return PLUS_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return PLUS_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// A deleted side counts as 0: a single live side is returned as is (left 4 with right
        /// deleted gives 4), and both deleted gives 0.
        /// </summary>
        internal override decimal Evaluate()
        {
            if (!LeftChild.CheckDeleted() && !(RightChild.CheckDeleted()))
            {
                return LeftChild.Evaluate() + RightChild.Evaluate();
            }
            else if (!LeftChild.CheckDeleted())
                return LeftChild.Evaluate();
            else if (!RightChild.CheckDeleted())
                return RightChild.Evaluate();
            else
                return 0;
        }

        /// <summary>
        /// Accepts NUMERIC or BOOLNUMERIC on both sides and reports NUMERIC, while a BOOL side
        /// makes it INVALID; -, *, / and ** below apply the same rule.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.NUMERIC) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.NUMERIC) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Numeric subtraction.
    /// </summary>
    internal class COlpUtilExprMinusOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprMinusOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_MINUS;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprMinusOp.Name;
            }
        }

        internal override int InputPriority
        {
            get
            {
                return MINUS_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return MINUS_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// result starts at 0, which is the answer when both sides are deleted. With only the right
        /// side live it returns the negation, as for 0 - r, so right 3 gives -3; with only the left
        /// side live it returns the left value.
        /// </summary>
        internal override decimal Evaluate()
        {
            decimal result = new decimal();
            if (!LeftChild.CheckDeleted() && !(RightChild.CheckDeleted()))
                result = LeftChild.Evaluate() - RightChild.Evaluate();
            else if (!LeftChild.CheckDeleted())
                result = LeftChild.Evaluate();
            else if (!RightChild.CheckDeleted())
                result = -RightChild.Evaluate();

            return result;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.NUMERIC) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.NUMERIC) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Numeric multiplication.
    /// </summary>
    internal class COlpUtilExprMultOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprMultOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_MULT;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprMultOp.Name;
            }
        }
        internal override int InputPriority
        {
            get
            {
                return MULT_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return MULT_STACK_PRIORITY;
            }
        }


        /// <summary>
        /// With one side deleted the live value passes through unchanged, as if the deleted side
        /// were 1, so left 6 with right deleted gives 6. Both deleted gives 0 from the initial
        /// value. Decimal multiplication throws OverflowException if the product exceeds the
        /// decimal range.
        /// </summary>
        internal override decimal Evaluate()
        {
            decimal result = new decimal();
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
                result = LeftChild.Evaluate() * RightChild.Evaluate();
            else if (!LeftChild.CheckDeleted())
                result = LeftChild.Evaluate();
            else if (!RightChild.CheckDeleted())
                result = RightChild.Evaluate();

            return result;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.NUMERIC) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.NUMERIC) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Numeric division.
    /// </summary>
    internal class COlpUtilExprDivOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprDivOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_DIV;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprDivOp.Name;
            }
        }
        internal override int InputPriority
        {
            get
            {
                return DIV_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return DIV_STACK_PRIORITY;
            }
        }


        /// <summary>
        /// A zero divisor does not throw: the result stays 0, so 5 / 0 gives 0. The right side is
        /// evaluated once for the test and again for the division. With one side deleted the live
        /// value passes through, so a lone live divisor d yields d rather than 1/d; both deleted
        /// gives 0.
        /// </summary>
        internal override decimal Evaluate()
        {
            decimal result = new decimal();
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
            {
                if (RightChild.Evaluate() != decimal.Zero)
                    result = LeftChild.Evaluate() / RightChild.Evaluate();
            }
            else if (!LeftChild.CheckDeleted())
                result = LeftChild.Evaluate();
            else if (!RightChild.CheckDeleted())
                result = RightChild.Evaluate();

            return result;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.NUMERIC) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.NUMERIC) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }
        }
    }

    /// <summary>
    /// Power operator ** evaluated in double precision.
    /// </summary>
    internal class COlpUtilExprExpOp : COlpUtilExprBinaryOp
    {
        internal COlpUtilExprExpOp()
        {
        }

        // Static function
        internal static string Name
        {
            get
            {
                return C_STR_OP_EXP;
            }
        }

        // Property
        protected override string DisplayName
        {
            get
            {
                return COlpUtilExprExpOp.Name;
            }
        }
        internal override int InputPriority
        {
            get
            {
                return EXP_INPUT_PRIORITY;
            }
        }
        internal override int StackPriority
        {
            get
            {
                return EXP_STACK_PRIORITY;
            }
        }

        /// <summary>
        /// This applies only when both sides are live: exponent 0 gives 1 without calling Math.Pow,
        /// so 0 ** 0 gives 1; otherwise Math.Pow on doubles, 2 ** 3 giving 8, is cast back to
        /// decimal. A deleted side gives 0 rather than the live side's value. The cast throws
        /// OverflowException when Math.Pow returns NaN, infinity or a value beyond decimal range,
        /// e.g. -8 ** 0.5.
        /// </summary>
        internal override decimal Evaluate()
        {
            decimal result = new decimal();
            if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted() && RightChild.Evaluate() != decimal.Zero)
            {
                result = (decimal)Math.Pow((double)LeftChild.Evaluate(), (double)RightChild.Evaluate());
            }
            else if (!LeftChild.CheckDeleted() && !RightChild.CheckDeleted())
                result = decimal.One;
            return result;
        }

        /// <summary>
        /// Same numeric-only rule as +.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(System.Text.RegularExpressions.Regex boolParamRegex, System.Text.RegularExpressions.Regex numericParamRegex)
        {
            EnumOlpUtilExpressionType leftResult = LeftChild.GetExpressionType(boolParamRegex, numericParamRegex);
            EnumOlpUtilExpressionType rightResult = RightChild.GetExpressionType(boolParamRegex, numericParamRegex);

            if (((leftResult == EnumOlpUtilExpressionType.NUMERIC) || (leftResult == EnumOlpUtilExpressionType.BOOLNUMERIC)) &&
                ((rightResult == EnumOlpUtilExpressionType.NUMERIC) || (rightResult == EnumOlpUtilExpressionType.BOOLNUMERIC)))
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            else
            {
                return EnumOlpUtilExpressionType.INVALID;
            }

        }
    }
    #endregion

}
