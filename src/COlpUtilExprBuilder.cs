/*
 * Turns an infix expression string into a tree of COlpUtilExpr nodes using an operand stack and an
 * operator stack, ordered by each operator's StackPriority and InputPriority. BuildExpression
 * first rewrites the text: it masks quoted strings, collapses runs of signs and puts spaces around
 * operators. It then splits the text into tokens and passes each one to AddElement, which creates
 * the matching node and calls an Add*Element method. Those methods reduce waiting operators into
 * subtrees through makeSubTree, and two flags make operands and operators alternate.
 * CreateExpression then drains the remaining operators and requires exactly one tree to be left;
 * any rejected token or failed reduction ends in COlpUtilWrongStringFormatException.
 * COlpUtilExprRef is an operand that hands evaluation, signal collection, parenthesis state and
 * display on to another expression.
 */
namespace TxEuOlpUtil
{
  using System;
  using System.Text.RegularExpressions;
  using System.Collections;
  using System.Collections.Generic;

  #region ExprRef

  /// <summary>
  /// Operand that stands for another expression node; a null target counts as deleted.
  /// </summary>
  internal class COlpUtilExprRef : COlpUtilExprOperand
  {
    /// <summary>
    /// Target expression; it stays null until SetExprRef is called.
    /// </summary>
    private COlpUtilExpr m_exprRef;

    internal COlpUtilExprRef()
    {
      m_exprRef = null;
    }

    internal void SetExprRef(ref COlpUtilExpr exprRef)
    {
      m_exprRef = exprRef;
    }
    internal COlpUtilExpr ExprRef
    {
      get { return m_exprRef; }
    }

    /// <summary>
    /// A deleted or unset target yields default(decimal), which is 0, instead of evaluating.
    /// </summary>
    internal override decimal Evaluate()
    {
      decimal result = default(decimal);
      if (CheckDeleted() == false)
      {
        result = m_exprRef.Evaluate();
      }
      return result;
    }

    internal override bool CheckDeleted()
    {
      // A null target counts as deleted, so Evaluate and DisplayName never dereference it.
      return m_exprRef == null || m_exprRef.CheckDeleted();
    }

    internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
    {
      // With no target this returns true without visiting anything; otherwise the visitor is
      // passed on to the target.
      return m_exprRef == null || m_exprRef.AcceptForSignals(ref v);
    }

    internal override bool Parenths
    {
      get
      {
        // Reports parentheses only when the target itself was marked by a closing parenthesis
        // during parsing.
        if (m_exprRef != null &&
            m_exprRef.Parenths == true)
        {
          return true;
        }
        return false;
      }
    }

    protected override string DisplayName
    {
      get
      {
        string result = "";
        // Shows the target's own text when it is live, and DELETED_SIGNAL when the target is
        // missing or deleted.
        if (CheckDeleted() == false)
        {
          m_exprRef.InsertToString(ref result, false, false);

        }
        else
        {
          result = DELETED_SIGNAL;
        }
        return result;

      }
    }
  }

  #endregion
  #region ExprBuilder
  /// <summary>
  /// Builds the tree as soon as it is constructed; callers read the result through GetExpression,
  /// or catch the format exception.
  /// </summary>
  internal class COlpUtilExprBuilder
  {

    #region Regex

    /// <summary>
    /// Lazy match, so each quoted literal ends at the next double quote instead of running to the
    /// last one.
    /// </summary>
    private static readonly Regex C_REGEX_STRING = new Regex("\"(.*?)\"", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_DUP_MINUS1 = new Regex(@"^\s*-\s*-", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_DUP_MINUS2 = new Regex(@"\(\s*-\s*-", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_DUP_PLUS = new Regex(@"-\s*-|\+\s*\+", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_MINUS_PLUS = new Regex(@"\+\s*-|-\s*\+", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_MINUS_ZERO = new Regex(@"^\s*-", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_MINUS_POINT = new Regex(@"-\.", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_REMOVE_OP_SPACE = new Regex(@"(>|<)\s+(=|>|<)", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_REMOVE_EXP_SPACE = new Regex(@"\*\s+\*", RegexOptions.Compiled);
    /// <summary>
    /// Pattern assembled from the node types' Name constants; each match is later padded with
    /// spaces so operators split apart from operands.
    /// </summary>
    private static readonly Regex C_REGEX_OP = new Regex(
      @"(\" + COlpUtilExprLeftParenths.Name + @"|\" + COlpUtilExprRightParenths.Name +
       @"|\" + COlpUtilExprPlusOp.Name + "|" + COlpUtilExprMinusOp.Name + @"|\" + COlpUtilExprMultOp.Name + @"|\" + COlpUtilExprDivOp.Name +
      "|" + COlpUtilExprIsEqualToOp.Name + "|" + COlpUtilExprIsSmallerOrEqualToOp.Name + "|" + COlpUtilExprIsSmallerThanOp.Name +
      "|" + COlpUtilExprIsBiggerOrEqualToOp.Name + "|" + COlpUtilExprIsBiggerThanOp.Name +
      @"|\" + COlpUtilExprBitwiseAndOp.Name + @"|\" + COlpUtilExprBitwiseOrOp.Name + @"|\" + COlpUtilExprBitwiseXorOp.Name + @"|\" + COlpUtilExprBitwiseNotOp.Name +
       ")", RegexOptions.Compiled);
    /// <summary>
    /// Matches a minus that stands alone between an operator or opening parenthesis and a digit, so
    /// it can be joined to the number.
    /// </summary>
    private static readonly Regex C_REGEX_MINUS_UNARY = new Regex(@"([\(><=&\|\^\*/]|AND|OR|DIV|MOD)\s+-\s+(\d)", RegexOptions.Compiled);
    private static readonly Regex C_REGEX_SPACES = new Regex(@"\s+", RegexOptions.Compiled);
    #endregion


    /// <summary>
    /// Stays null with the one-argument constructor; every unknown name then becomes a signal
    /// operand.
    /// </summary>
    private COlpUtilMopSim m_sim;
    /// <summary>
    /// Root of the finished tree, set by CreateExpression.
    /// </summary>
    COlpUtilExpr m_expr;

    string m_strExpression;

    // STACKS
    System.Collections.Stack m_expStack; // !!! Operands Stack !!!
    /// <summary>
    /// Operators and left parentheses wait here until an element with lower priority, or the end of
    /// input, forces them into subtrees.
    /// </summary>
    System.Collections.Stack m_opStack;  // !!! Operators Stack !!!

    /// <summary>
    /// Set once CreateExpression runs; any later Add* call clears both stacks before it adds
    /// anything.
    /// </summary>
    bool m_buildedFlag;
    /// <summary>
    /// True right after an operand or a closing parenthesis; a second operand, a unary operator or
    /// a left parenthesis is rejected while it is set.
    /// </summary>
    bool m_operandFlag;
    /// <summary>
    /// True right after an operator or a left parenthesis; a binary operator is rejected while it
    /// is set.
    /// </summary>
    bool m_opFlag;

    public COlpUtilExprBuilder(string expression)
    {
      InitMembers(expression);
      // Parses immediately, so a malformed string throws from the constructor.
      BuildExpression();
    }

    public COlpUtilExprBuilder(string expression, COlpUtilMopSim sim)
    {
      InitMembers(expression);
      m_sim = sim;
      BuildExpression();
    }

    public COlpUtilExpr GetExpression()
    {
      return m_expr;
    }

    private void InitMembers(string expression)
    {
      m_expr = null;
      m_buildedFlag = false;
      m_operandFlag = false;
      m_opFlag = false;
      m_expStack = new Stack();
      m_opStack = new Stack();
      m_strExpression = expression;
    }

    private void BuildExpression()
    {
      // Index of the last masked string literal; it stays -1 when the text has no quotes, which
      // also turns off placeholder lookup below.
      int strCount = -1;
      string strExp = m_strExpression;
      List<string> strings = null;

      // Each distinct literal, quotes included, is replaced everywhere by a numbered placeholder.
      // For example, `a == "x y" OR b == "x y"` becomes `a == "0" OR b == "0"` with strings[0] =
      // `"x y"`, so the later rewrites cannot touch its spaces or signs.
      if (strExp.IndexOf('"') >= 0)
      {
        strings = new List<string>();
        for (Match m = C_REGEX_STRING.Match(m_strExpression); m != null && m.Success; m = m.NextMatch())
        {
          if (!strings.Contains(m.Value))
          {
            strCount++;
            strExp = strExp.Replace(m.Value, "\"" + strCount + "\"");
            strings.Add(m.Value);
          }
        }
      }

      // The anchored pattern removes only one leading pair per call, so the second call is needed:
      // "----5" becomes "--5" and then "5".
      strExp = C_REGEX_DUP_MINUS1.Replace(strExp, "");
      strExp = C_REGEX_DUP_MINUS1.Replace(strExp, "");  // two times, it's not a typo.
      // A double minus right after an opening parenthesis cancels out: "(--x" becomes "(x".
      strExp = C_REGEX_DUP_MINUS2.Replace(strExp, "(");
      // Any remaining "--" or "++" becomes "+", and then "+-" or "-+" becomes "-", so each run of
      // signs ends up as a single operator.
      strExp = C_REGEX_DUP_PLUS.Replace(strExp, "+");
      strExp = C_REGEX_MINUS_PLUS.Replace(strExp, "-");

      // Minus is only handled as a binary operator, so a leading minus gets a zero operand: "-3*2"
      // becomes "0-3*2".
      if (C_REGEX_MINUS_ZERO.IsMatch(strExp))
      {
        strExp = "0" + strExp;
      }

      // Runs after the zero prefix, so "-.5" becomes "0-.5" and then "0-0.5", which gives the
      // numeric check a full literal.
      strExp = C_REGEX_MINUS_POINT.Replace(strExp, "-0.");
      strExp = C_REGEX_OP.Replace(strExp, " $1 ");
      // Both the spaced form and the plain entity form are mapped to the parenthesis names, since
      // the padding step may already have spaced out the ampersand.
      strExp = strExp.Replace(" & op;", COlpUtilExprLeftParenths.Name);
      strExp = strExp.Replace(" & cl;", COlpUtilExprRightParenths.Name);
      strExp = strExp.Replace("&op;", COlpUtilExprLeftParenths.Name);
      strExp = strExp.Replace("&cl;", COlpUtilExprRightParenths.Name);
      // Rejoins two-character operators that padding or user spacing split apart: "> =" becomes
      // ">=", "< >" becomes "<>", "< <" becomes "<<".
      strExp = C_REGEX_REMOVE_OP_SPACE.Replace(strExp, "$1$2");
      strExp = C_REGEX_REMOVE_EXP_SPACE.Replace(strExp, "**");
      // Attaches a sign to the number after an operator: "2 * - 3" becomes "2 * -3", so "-3"
      // reaches AddElement as one numeric token and not as a binary minus.
      strExp = C_REGEX_MINUS_UNARY.Replace(strExp, "$1 -$2");
      // Collapses whitespace so the split below yields no empty tokens except for empty input,
      // which yields one "" token that AddElement rejects.
      strExp = C_REGEX_SPACES.Replace(strExp, " ").Trim();

      string[] parts = strExp.Split(' ');
      int n = parts.Length;
      for (int i = 0; i < n; ++i)
      {
        string part = parts[i];
        // A placeholder token such as `"0"` is swapped back to its original literal, quotes
        // included, before dispatch.
        if (strCount >= 0 && part.StartsWith("\""))
        {
          part = strings[int.Parse(part.Substring(1, part.Length - 2))];
        }
        // The first token that breaks the operand/operator alternation or fails a reduction stops
        // the parse.
        if (AddElement(part) == false)
        {
          throw new COlpUtilWrongStringFormatException();
        }
      }

      // Errors raised while draining the stacks, such as popping an empty operand stack after
      // clean, are reported as a format error.
      try
      {
        CreateExpression();
      }
      catch
      {
        throw new COlpUtilWrongStringFormatException();
      }
    }

    /// <summary>
    /// Pops remaining operators in stack order; for each binary one the right child is popped
    /// before the left, so with operands [a, b] and operator + the tree is a + b.
    /// </summary>
    private void CreateExpression()
    {
      m_expr = null;
      m_buildedFlag = true;
      COlpUtilExpr pOp = null;
      COlpUtilExpr pLeftChild = null;
      COlpUtilExpr pRightChild = null;
      COlpUtilExpr pChild = null;
      while (m_opStack.Count > 0)
      {
        pOp = (COlpUtilExpr)m_opStack.Pop();
        if (pOp.IsOfType(typeof(COlpUtilExprLeftParenths)) == true)
        {
          // A left parenthesis still on the stack means it was never closed; clearing the stacks
          // makes the final count check fail.
          clean();
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
        {
          if (m_expStack.Count < 2)
          {
            clean();
          }
          else
          {
            pRightChild = (COlpUtilExpr)m_expStack.Pop();
            pLeftChild = (COlpUtilExpr)m_expStack.Pop();

            if (makeSubTree(ref pOp, pLeftChild, pRightChild) == true)
            {
              m_expStack.Push(pOp);
            }
            else
            {
              clean();
            }
          }
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          if (m_expStack.Count == 0)
          {
            clean();
          }
          else
          {
            pChild = (COlpUtilExpr)m_expStack.Pop();
            if (makeSubTree(ref pOp, pChild, null) == true)
            {
              m_expStack.Push(pOp);
            }
            else
            {
              clean();
            }
          }
        }
      }

      // More than one tree means operands were never joined, and none means the parse collapsed;
      // after clean, the Pop below throws, and BuildExpression converts that into the format
      // error.
      if (m_expStack.Count != 1)
      {
        clean();
      }

      m_expr = (COlpUtilExpr)m_expStack.Pop();
    }

    #region Operator Methods

    /// <summary>
    /// Each operator helper creates a new node and routes it by arity: NOT and ~ go through the
    /// unary path, every other operator through the binary path.
    /// </summary>
    private bool AddNotOp()
    {
      return AddUnaryOperatorElement(new COlpUtilExprNotOp());
    }

    private bool AddBitWiseNotOp()
    {
      return AddUnaryOperatorElement(new COlpUtilExprBitwiseNotOp());
    }

    private bool AddAndOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprAndOp());
    }

    private bool AddXorOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprXorOp());
    }

    private bool AddOrOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprOrOp());
    }

    private bool AddPlusOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprPlusOp());
    }

    private bool AddMinusOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprMinusOp());
    }

    private bool AddMultOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprMultOp());
    }

    private bool AddDivOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprDivOp());
    }

    private bool AddExpOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprExpOp());
    }

    private bool AddModOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprModOp());
    }

    private bool AddIntDivOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIntDivOp());
    }

    private bool AddBitwiseLeftShiftOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprBitwiseLeftShiftOp());
    }

    private bool AddBitwiseRightShiftOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprBitwiseRightShiftOp());
    }

    private bool AddBitwiseAndOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprBitwiseAndOp());
    }

    private bool AddBitwiseXorOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprBitwiseXorOp());
    }

    private bool AddBitwiseOrOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprBitwiseOrOp());
    }

    private bool AddIsEqualToOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsEqualToOp());
    }

    private bool AddIsNotEqualToOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsNotEqualToOp());
    }

    private bool AddIsBiggerThanOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsBiggerThanOp());
    }

    private bool AddIsBiggerOrEqualToOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsBiggerOrEqualToOp());
    }

    private bool AddIsSmallerThanOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsSmallerThanOp());
    }

    private bool AddIsSmallerOrEqualToOp()
    {
      return AddBinaryOperatorElement(new COlpUtilExprIsSmallerOrEqualToOp());
    }
    #endregion

    #region Parenths Methods

    /// <summary>
    /// Parenthesis nodes go on the operator stack like operators; their priorities decide how far a
    /// right parenthesis reduces.
    /// </summary>
    private bool AddLeftParenths()
    {
      return AddLeftParenthsElement(new COlpUtilExprLeftParenths());
    }

    private bool AddRightParenths()
    {
      return AddRightParenthsElement(new COlpUtilExprRightParenths());
    }


    #endregion

    #region Operand Methods

    private bool AddFalseOperand()
    {
      return AddOperandElement(new COlpUtilExprFalse());
    }

    private bool AddTrueOperand()
    {
      return AddOperandElement(new COlpUtilExprTrue());
    }

    /// <summary>
    /// Takes the value of a decimal simulation variable, so that number is copied into the tree
    /// when it is built.
    /// </summary>
    private bool AddNumericOperand(decimal dVal)
    {
      return AddOperandElement(new COlpUtilExprNumeric(dVal));
    }

    private bool AddNumericOperand(string strVal)
    {
      return AddOperandElement(new COlpUtilExprNumeric(strVal));
    }

    private bool AddStringOperand(string strVal)
    {
      return AddOperandElement(new COlpUtilExprString(strVal));
    }

    private bool AddDataOperand(string strVal)
    {
      return AddOperandElement(new COlpUtilExprData(strVal));
    }

    /// <summary>
    /// The reference node is linked to the given expression, so evaluating it evaluates that
    /// expression.
    /// </summary>
    private bool AddRefOperand(COlpUtilExpr expr)
    {
      COlpUtilExprRef o = new COlpUtilExprRef();
      o.SetExprRef(ref expr);
      return AddOperandElement(o);
    }

    private bool AddSignalOperand(string signal)
    {
      // m_sim is passed even when it is null, as with the one-argument constructor.
      COlpUtilExprSignal o = new COlpUtilExprSignal(signal, m_sim);
      return AddOperandElement(o);
    }

    private bool AddGlobVarOperand(string strVarName)
    {
      COlpUtilExprGlobVar o = new COlpUtilExprGlobVar(strVarName, m_sim);
      return AddOperandElement(o);
    }


    #endregion

    /// <summary>
    /// A unary operator may follow another operator but not an operand, so "NOT NOT x" is accepted
    /// and "x NOT y" is not.
    /// </summary>
    private bool AddUnaryOperatorElement(COlpUtilExpr unaryOp)
    {
      if (m_buildedFlag == true)
      {
        clean();
      }

      if (m_operandFlag == true)
      {
        return false;
      }

      // find lower priority element (binary - unary - operator) in stack and make its subtree
      while (m_opStack.Count > 0 &&
        ((COlpUtilExprOp)(m_opStack.Peek())).StackPriority > ((COlpUtilExprOp)unaryOp).InputPriority)
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pLeftChild = null;
        COlpUtilExpr pRightChild = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprOp)m_opStack.Pop();
        if (pOp.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
        {
          if (m_expStack.Count < 2)
          {
            return false;
          }
          pRightChild = (COlpUtilExpr)m_expStack.Pop();
          pLeftChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pLeftChild, pRightChild) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          if (m_expStack.Count == 0)
          {
            return false;
          }
          pChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pChild, null) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
      }

      m_opStack.Push(unaryOp);
      m_opFlag = true;
      m_operandFlag = false;
      return true;
    }

    /// <summary>
    /// Rejects a binary operator directly after another operator or after "(", for example "2 * /
    /// 3".
    /// </summary>
    private bool AddBinaryOperatorElement(COlpUtilExpr binaryOp)
    {
      if (m_buildedFlag == true)
      {
        clean();
      }

      if (m_opFlag == true)
      {
        return false;
      }

      // find lower or equal priority element (binary - unary - operator) in stack and make its subtree
      while (m_opStack.Count > 0 &&
        ((COlpUtilExprOp)(m_opStack.Peek())).StackPriority >= ((COlpUtilExprOp)binaryOp).InputPriority)
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pLeftChild = null;
        COlpUtilExpr pRightChild = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprOp)m_opStack.Pop();
        if (pOp.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
        {
          if (m_expStack.Count < 2)
          {
            return false;
          }
          pRightChild = (COlpUtilExpr)m_expStack.Pop();
          pLeftChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pLeftChild, pRightChild) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          if (m_expStack.Count == 0)
          {
            return false;
          }
          pChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pChild, null) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
      }

      m_opStack.Push(binaryOp);
      m_opFlag = true;
      m_operandFlag = false;
      return true;
    }

    /// <summary>
    /// A second operand in a row, as in "2 3", is rejected here.
    /// </summary>
    private bool AddOperandElement(COlpUtilExpr operand)
    {
      if (m_buildedFlag == true)
      {
        clean();
      }

      if (m_operandFlag == true)
      {
        return false;
      }

      // find unary operator on top of the stack and make its subtree
      if ((m_opStack.Count != 0) &&
          (((COlpUtilExpr)m_opStack.Peek()).IsOfType(typeof(COlpUtilExprUnaryOp)) == true))
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprUnaryOp)m_opStack.Pop();
        if (makeSubTree(ref pOp, operand, null) == true)
        {
          m_expStack.Push(pOp);
        }
        else
        {
          return false;
        }

        while (m_opStack.Count != 0 &&
                ((COlpUtilExpr)m_opStack.Peek()).IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          pOp = (COlpUtilExprUnaryOp)m_opStack.Pop();
          // The child popped here is the subtree pushed just before, so the chain of unary
          // operators builds inward to outward.
          pChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pChild, null) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
      }
      else
      {
        m_expStack.Push(operand);
      }

      m_opFlag = false;
      m_operandFlag = true;
      return true;
    }

    /// <summary>
    /// Rejected right after an operand, as in "2 (3)". Setting m_opFlag afterwards also rejects a
    /// binary operator right after the parenthesis.
    /// </summary>
    private bool AddLeftParenthsElement(COlpUtilExpr leftParenths)
    {
      if (m_buildedFlag == true)
      {
        clean();
      }

      if (m_operandFlag == true)
      {
        return false;
      }

      // find lower or equal - operator or binary operator - on top stack and make its subtree 
      while (m_opStack.Count != 0 &&
            ((COlpUtilExprOp)(m_opStack.Peek())).StackPriority >= ((COlpUtilExprOp)leftParenths).InputPriority)
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pLeftChild = null;
        COlpUtilExpr pRightChild = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprOp)m_opStack.Pop();
        if (pOp.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
        {
          if (m_expStack.Count < 2)
          {
            return false;
          }
          pRightChild = (COlpUtilExpr)m_expStack.Pop();
          pLeftChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pLeftChild, pRightChild) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          if (m_expStack.Count == 0)
          {
            return false;
          }
          pChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pChild, null) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
      }

      m_opStack.Push(leftParenths);
      m_operandFlag = false;
      m_opFlag = true;
      return true;
    }

    /// <summary>
    /// Needs no flag check before reducing; "()" fails below because no operand is on the stack.
    /// </summary>
    private bool AddRightParenthsElement(COlpUtilExpr rightParenths)
    {
      if (m_buildedFlag == true)
      {
        clean();
      }

      // find lower and equal operator - operator or binary operator - on top stack and make its subtree 
      while (m_opStack.Count > 0 &&
            ((COlpUtilExprOp)(m_opStack.Peek())).StackPriority >= ((COlpUtilExprOp)rightParenths).InputPriority)
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pLeftChild = null;
        COlpUtilExpr pRightChild = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprOp)m_opStack.Pop();
        if (pOp.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
        {
          if (m_expStack.Count < 2)
          {
            return false;
          }
          pRightChild = (COlpUtilExpr)m_expStack.Pop();
          pLeftChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pLeftChild, pRightChild) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
        else if (pOp.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
        {
          if (m_expStack.Count == 0)
          {
            return false;
          }
          pChild = (COlpUtilExpr)m_expStack.Pop();
          if (makeSubTree(ref pOp, pChild, null) == true)
          {
            m_expStack.Push(pOp);
          }
          else
          {
            return false;
          }
        }
      }

      // left parenths?
      if (m_opStack.Count == 0)
      {
        return false;
      }
      // Drops the element that stopped the reduction, taken to be the left parenthesis; it never
      // becomes part of the tree.
      m_opStack.Pop();

      // Marks the grouped subtree, which is what COlpUtilExprRef.Parenths and display later read.
      if (m_expStack.Count != 0)
      {
        ((COlpUtilExpr)m_expStack.Peek()).SetParenths(true);
      }
      else
      {
        return false;
      }

      // Applies unary operators waiting in front of the group, so "NOT (a AND b)" becomes NOT over
      // the whole conjunction.
      while (m_opStack.Count > 0 &&
            ((COlpUtilExpr)m_opStack.Peek()).IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
      {
        COlpUtilExpr pOp = null;
        COlpUtilExpr pChild = null;
        pOp = (COlpUtilExprUnaryOp)m_opStack.Pop();
        pChild = (COlpUtilExpr)m_expStack.Pop();
        if (makeSubTree(ref pOp, pChild, null) == true)
        {
          m_expStack.Push(pOp);
        }
        else
        {
          return false;
        }
      }


      // A closed group counts as an operand for the alternation rules.
      m_operandFlag = true;
      m_opFlag = false;
      return true;
    }

    /// <summary>
    /// Wires children under an operator node and links each child back to it. It fails on a null or
    /// non-operator parent, on a missing left child, or on a binary parent without a right child.
    /// </summary>
    private bool makeSubTree(ref COlpUtilExpr parent, COlpUtilExpr leftChild, COlpUtilExpr rightChild)
    {
      if (parent == null || !parent.IsOfType(typeof(COlpUtilExprOp)) || leftChild == null ||
         (parent.IsOfType(typeof(COlpUtilExprBinaryOp)) && rightChild == null)
         )
      {
        return false;
      }

      if (parent.IsOfType(typeof(COlpUtilExprBinaryOp)) == true)
      {
        ((COlpUtilExprBinaryOp)parent).SetLeftChild(ref leftChild);
        ((COlpUtilExprBinaryOp)parent).SetRightChild(ref rightChild);
        leftChild.SetParent(ref parent);
        rightChild.SetParent(ref parent);
      }
      else if (parent.IsOfType(typeof(COlpUtilExprUnaryOp)) == true)
      {
        ((COlpUtilExprUnaryOp)parent).SetChild(ref leftChild);
        leftChild.SetParent(ref parent);
      }
      else
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Empties both stacks and resets the flags; m_expr is not touched.
    /// </summary>
    private void clean()
    {
      m_buildedFlag = false;
      m_operandFlag = false;
      m_opFlag = false;

      while (m_opStack.Count > 0)
      {
        m_opStack.Pop();
      }
      while (m_expStack.Count > 0)
      {
        m_expStack.Pop();
      }
    }

    /// <summary>
    /// Maps one token to a node. Keywords and symbols are matched with exact case, except TRUE and
    /// FALSE, which are also accepted in lower and title case.
    /// </summary>
    private bool AddElement(string elementTypeName)
    {
      switch (elementTypeName)
      {
        // Exceptions
        case "":
          return false;

        #region Parenths

        case "(":
          return AddLeftParenths();

        case ")":
          return AddRightParenths();

        #endregion

        #region Unary OP
        case "NOT":
          return AddNotOp();

        #endregion

        #region Binary OP
        case "AND":
          return AddAndOp();

        case "XOR":
          return AddXorOp();

        case "OR":
          return AddOrOp();

        case "FALSE":
        case "false":
        case "False":
          return AddFalseOperand();

        case "TRUE":
        case "true":
        case "True":
          return AddTrueOperand();

        case "+":
          return AddPlusOp();

        case "-":
          return AddMinusOp();

        case "*":
          return AddMultOp();

        case "MOD":
          return AddModOp();

        case "DIV":
          return AddIntDivOp();

        case "/":
          return AddDivOp();

        case "**":
          return AddExpOp();

        case "==":

          return AddIsEqualToOp();

        case "<>":
          return AddIsNotEqualToOp();

        case ">":
          return AddIsBiggerThanOp();

        case ">=":
          return AddIsBiggerOrEqualToOp();

        case "<":
          return AddIsSmallerThanOp();

        case "<=":
          return AddIsSmallerOrEqualToOp();

        case "<<":
          return AddBitwiseLeftShiftOp();

        case ">>":
          return AddBitwiseRightShiftOp();

        case "&":
          return AddBitwiseAndOp();

        case "^":
          return AddBitwiseXorOp();

        case "|":
          return AddBitwiseOrOp();

        case "~":
          return AddBitWiseNotOp();
        #endregion

        default:
          // Numeric ?
          if (COlpUtilMisc.IsNumeric(elementTypeName))
          {
            return AddNumericOperand(elementTypeName);
          }

          // Token is never empty here because the "" case returned earlier; a token wrapped in
          // quotes is a restored literal.
          if (elementTypeName[0] == '"' && elementTypeName[elementTypeName.Length - 1] == '"')
          {
            return AddStringOperand(elementTypeName);
          }

          if (m_sim != null)
          {

            COlpUtilSimVariable globVar = null;
            // With parallel tasks, a name found among the global variables becomes a
            // global-variable operand holding the name, not its current value.
            if (m_sim.HasParallelTasks && m_sim.GlobalVariablesHandler != null)
            {
              // Evaluated earlier
              globVar = m_sim.GlobalVariablesHandler.GetGlobalVariable(elementTypeName);
              if (globVar != null)
              {
                return AddGlobVarOperand(elementTypeName);
              }
            }

            // Data?
            // Global Variable
            globVar = m_sim.CommandExecutor.GetSimVariable(elementTypeName);
            if (globVar is COlpUtilSimDecimalVariable)
            {
              return AddNumericOperand((globVar as COlpUtilSimDecimalVariable).Value);
            }
            if (globVar is COlpUtilSimDataNameVariable)
            {
              return AddDataOperand((globVar as COlpUtilSimDataNameVariable).Value);
            }
            if (globVar is COlpUtilSimStringVariable)
            {
              return AddStringOperand((globVar as COlpUtilSimStringVariable).Value);
            }

            if (m_sim.RobotSystem.IsNameOfDefinedData(elementTypeName))
            {
              return AddDataOperand(elementTypeName);
            }

          }
          // Any name left unresolved, and every unknown name when there is no simulation, becomes
          // a signal operand.
          return AddSignalOperand(elementTypeName);
      }
    }
  }


}

#endregion
