using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Base for module procedures. It holds the raw body lines and an ordered parameter list;
  /// argument indexes follow that order.
  /// </summary>
  public abstract class COlpUtilRobotModuleProcedure : IOlpUtilSimulationCallStackElement, IOlpUtilCallableObject
  {
    protected COlpUtilApplicationLayer m_app;
    protected string m_name;
    protected StringCollection m_body;

    private List<COlpUtilProcedureParameter> m_params;

    private COlpUtilRobotModule m_parentModule;
    private bool m_bIsDummy;
    private EnumOlpUtilReturnType m_returnType = EnumOlpUtilReturnType.VOID;

    protected COlpUtilRobotModuleProcedure(COlpUtilApplicationLayer app, string name, COlpUtilRobotModule parentModule, bool bIsDummy = false )
    {
      m_app = app;
      m_name = name;
      m_parentModule = parentModule;
      m_bIsDummy = bIsDummy;
      m_body = new StringCollection();
      m_params = new List< COlpUtilProcedureParameter>();
    }

/// <summary>
/// Get the name of the macro
/// </summary>
    public string Name
    {
      get {return m_name;}
    }

/// <summary>
/// Get the owner module of the macro - in case of IMM, this is a module - the only one accepted in IMM.
/// in case of RDW,this is the program
/// </summary>
    public COlpUtilRobotModule ParentModule
    {
      get { return m_parentModule; }
    }

/// <summary>
/// Get the list of arguments of the macro for advanced usage (i.e. invert the sequence etc.)
/// </summary>
    public List<COlpUtilProcedureParameter> Arguments
    {
      get { return m_params; }
      // The setter replaces the list itself, so ArgumentCount and the index checks then follow the
      // new list.
      set { m_params = value; }
    }

    /// <summary>
    /// Get or set the return type of the macro. Default is void if not set
    /// </summary> 
  public EnumOlpUtilReturnType ReturnType
    {
      get { return m_returnType; }
      set { m_returnType = value; }
    }

    /// <summary>
    /// Get the number of arguments of the macro
    /// </summary>
    public int ArgumentCount
    {
      get { return m_params.Count; }
    }

    /// <summary>
    /// Get the number of mandatory arguments of the macro
    /// </summary>
    public int MandatoryArgumentCount 
    {
      get
      {
        int iCount = 0;
        foreach (COlpUtilProcedureParameter parm in m_params)
        {
          if (!parm.IsOptional)
          {
            iCount++;
          }
        }
        return iCount;
      }
    }

    /// <summary>
    /// Check if an argument is defined as bool , double or int
    /// </summary> 
    public bool IsBoolOrNumericArgument(int iParamIdx)
    {
      // Only the upper bound is checked, so a negative index throws from the List indexer.
      if (iParamIdx >= ArgumentCount)
      {
        return false;
      }
      if (m_params[iParamIdx] is COlpUtilProcedureDoubleParameter ||
          m_params[iParamIdx] is COlpUtilProcedureIntParameter ||
          m_params[iParamIdx] is COlpUtilProcedureBoolParameter)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Check if an argument is defined as transformation
    /// </summary>
    public bool IsTransformationArgument(int iParamIdx)
    {
      if (iParamIdx >= ArgumentCount)
      {
        return false;
      }
      return m_params[iParamIdx] is COlpUtilProcedureTransformationParameter;
    }

    /// <summary>
    /// Returns the body of the macro with all parameters already replaced by
    /// the concrete argument if the macro is a procedure. For all other macros
    /// it's the same as G_body as body doesn't contain parameters.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Body")]
    protected internal virtual StringCollection GetBody(COlpUtilMopSim simLayer, IOlpUtilRobotModuleProcedureAdditionalCallInfo additionalCallInfo)
    {
      // Returns a copy, so callers may change lines without touching m_body. Subclasses override
      // this to substitute parameters.
      return COlpUtilMisc.DuplicateStringCollection(m_body);
    }

    /// <summary>
    /// Replace each string in StringCollection oriBody with all regular expressions with the corresponding
    /// string of the List of strings sReplacements. In other words sReplacements[0] is substituted for the
    /// matched regular expression rVars[0].
    /// </summary>
    protected StringCollection ReplaceParameters(StringCollection oriBody, List<Regex> rVars, List<string> sReplacements)
    {
      StringCollection cReplaced = new StringCollection();

      foreach (string str in oriBody)
      {
        string tmp = str;
        // Patterns run in order on the already-replaced line, so a replacement value that matches
        // a later pattern is replaced again. sReplacements needs at least rVars.Count entries.
        for (int i = 0; i < rVars.Count; i++)
        {
          if (rVars[i].IsMatch(tmp))
          {
            tmp = rVars[i].Replace(tmp, sReplacements[i]);
          }
        }
        cReplaced.Add(tmp);
      }

      return cReplaced;
    }


/// <summary>
/// check, if it is a dummy procedure (== no robot code, only templates)
/// </summary>
    internal bool IsDummy
    {
      get { return m_bIsDummy; }
    }

    /// <summary>
    /// Creates a List of Regex objects in the order of the parameters to prepare 
    /// the replacement of the variables by their values in the body of the macro.
    /// </summary>
    protected void BuildRegexAndReplacementStrings(COlpUtilMopSim simLayer, COlpUtilSimVariable[] parms, out Regex[] rVars, out string[] sReplacements)
    {
      rVars = new Regex[parms.Length];
      sReplacements = new string[parms.Length];
      for (int i = 0; i < parms.Length; i++)
      {
        string vName = parms[i].Name;
        string vVal = parms[i].ValueAsString;
        string tmp = Regex.Escape(vName);
        // \b is added only at ends that are letters or digits. "P1" becomes "\bP1\b", so it does
        // not match inside "P10". A name starting with "_" gets no leading \b and can match inside
        // "x_a". An empty name throws.
        if (char.IsLetterOrDigit(tmp, 0))
        {
          tmp = @"\b" + tmp;
        }
        if (char.IsLetterOrDigit(tmp, tmp.Length - 1))
        {
          tmp += @"\b";
        }
        // Case sensitivity follows the controller language, as in pose lookup.
        if (simLayer.RobotSystem.IsControllerLanguageCaseSensitive)
        {
          rVars[i] = new Regex(tmp);
        }
        else
        {
          rVars[i] = new Regex(tmp, RegexOptions.IgnoreCase);
        }
        sReplacements[i] = vVal;
      }
    }



  }
}
