using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using EngineeringInternalExtension;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Default implementation for operation executor
  /// </summary>
  public partial class COlpUtilDefaultCommandExecutor
  {
    #region Protected & Internal Methods

    /// <summary>
    /// Gets the called operation by name.
    /// Operation names may be given as absolute path (under robot system root)
    /// or relative name name (child of compound operation).
    /// Relative path operation names are searched first in the siblings,
    /// then in the parent siblings etc.
    /// If there is no such operation, null is returned.
    /// </summary>
    /// <param name="sOpName">Name of the op.</param>
    /// <returns>Called programs</returns>
    protected internal virtual COlpUtilRobotSystemRoboticOperation GetCalledOperationByNameInCell(string sOpName)
    {
      COlpUtilCompoundOperation lookupParentOp = null;
      if (m_sim.CurrentSimulatedOperation != null)
        lookupParentOp = m_sim.CurrentSimulatedOperation.ParentCompoundOperation;
      TxObjectList allOpsList = null;
      TxTypeFilter opFilter = COlpUtilRobotSystemRoboticOperation.TxTypeFiler;
      COlpUtilRobotSystem robotSys = m_sim.RobotSystem;
      ITxRobot opRobot;
      string sOpNameLower = sOpName.ToLower();
      string sOpNameToFind = robotSys.Name + sOpName;
      string sOpNameToFind2 = robotSys.Name + "_" + sOpName;
      while (true)
      {
        if (lookupParentOp != null)
        {
          if (m_dicOpDescendants.ContainsKey(lookupParentOp.TxOperation))
            allOpsList = m_dicOpDescendants[lookupParentOp.TxOperation];
          else
          {
            // Get all op child descendents of parent
            allOpsList = lookupParentOp.GetAllDescendants(opFilter);
            m_dicOpDescendants[lookupParentOp.TxOperation] = allOpsList;
          }
          // First search in all descendents by name, also case insensitive
          foreach (ITxRoboticOperation childOp in allOpsList)
          {
            opRobot = COlpUtilRobotSystemRoboticOperation.GetOperatingRobot(childOp);
            if ((childOp != null) && (robotSys.Equals(opRobot)))
            {
              if (childOp.Name == sOpName || childOp.Name.ToLower() == sOpNameLower
                  || childOp.GetRawName() == sOpName || childOp.GetRawName().ToLower() == sOpName.ToLower())
                return COlpUtilOperation.WrapOperation(childOp, robotSys.App) as COlpUtilRobotSystemRoboticOperation;
            }
          }
          // Then search with robot system name prefixed
          foreach (ITxRoboticOperation childOp in allOpsList)
          {
            opRobot = COlpUtilRobotSystemRoboticOperation.GetOperatingRobot(childOp);
            if ((childOp != null) && (robotSys.Equals(opRobot)))
            {
              if (childOp.Name == sOpNameToFind || childOp.Name == sOpNameToFind2
                || childOp.GetRawName() == sOpNameToFind || childOp.GetRawName() == sOpNameToFind2)
                return COlpUtilOperation.WrapOperation(childOp, robotSys.App) as COlpUtilRobotSystemRoboticOperation;
            }
          }
          // Go to upper level: parent or its parent etc.
          lookupParentOp = (COlpUtilCompoundOperation)lookupParentOp.ParentCompoundOperation;
        }
        // in case it is not found in scope - get operation by name among all operations
        else
        {
          // Take the first operation with this name that is operated by the robot system
          List<ITxRoboticOperation> robotAllOpsList = null;
          if (m_dicOpRootAllDescendants.ContainsKey(sOpName))
            robotAllOpsList = m_dicOpRootAllDescendants[sOpName];
          else if (m_dicOpRootAllDescendants.ContainsKey(sOpNameLower))
            robotAllOpsList = m_dicOpRootAllDescendants[sOpNameLower];
          else if (m_dicOpRootAllDescendants.ContainsKey(sOpNameToFind))
            robotAllOpsList = m_dicOpRootAllDescendants[sOpNameToFind];
          else if (m_dicOpRootAllDescendants.ContainsKey(sOpNameToFind2))
            robotAllOpsList = m_dicOpRootAllDescendants[sOpNameToFind2];
          // If we found it
          if (robotAllOpsList != null)
          {
            foreach (ITxRoboticOperation operation in robotAllOpsList)
            {
              opRobot = COlpUtilRobotSystemRoboticOperation.GetOperatingRobot(operation);
              // Take the one run by the robot system
              if (robotSys.Equals(opRobot))
                return COlpUtilOperation.WrapOperation(operation, robotSys.App) as COlpUtilRobotSystemRoboticOperation;
            }
          }
          return null;
        }
      }
    }

    /// <summary>
    /// Gets the called robotic program by name in cell.
    /// Robotic program may be given as absolte path (under robot system root)
    /// or relative name (child of compound operation)
    /// Robotic program name is searched first in the robot system,
    /// and then as a full path.
    /// If there is no such robotic program, null is returned.
    /// </summary>
    /// <param name="progName">Name of the prog.</param>
    /// <returns>Called programs</returns>
    protected virtual COlpUtilRoboticProgram GetCalledRoboticProgramByNameInCell(string progName)
    {
      // Firstsearch the in robot system scope for referanced robotic program
      COlpUtilRoboticProgram cmd = m_sim.RobotSystem.GetRoboticProgramByName(progName);
      if (cmd == null)
        cmd = m_sim.RobotSystem.GetRoboticProgramByName(m_sim.RobotSystem.Name + progName);
      if (cmd == null)
        cmd = m_sim.RobotSystem.GetRoboticProgramByName(m_sim.RobotSystem.Name + "_" + progName);
      return cmd;
    }

    /// <summary>
    /// Does instruction appear before next location.
    /// </summary>
    /// <param name="traverser">Command sequence traverser</param>
    /// <param name="sInstruction">Regular expression of instruction to look</param>
    /// <returns>true if instruction appears before next location</returns>
    public bool DoesInstructionAppearBeforeNextLocation(COlpUtilLocationsAndCommandsTraverser traverser, string sInstruction)
    {
      COlpUtilRoboticCommand cmd;
      return traverser.DoesInstructionAppearBeforeNextLocation(new Regex(sInstruction, RegexOptions.IgnoreCase), out cmd);
    }

    /// <summary>
    /// Does weld instruction appear before next location.
    /// </summary>
    /// <param name="traverser">Command sequence traverser</param>
    /// <returns>True if Weld instruction appears before next location</returns>
    protected internal virtual bool DoesWeldInstructionAppearBeforeNextLocation(COlpUtilLocationsAndCommandsTraverser traverser)
    {
      return traverser.WeldDefaultInstructionAppearsBeforeNextLocation;
    }

    /// <summary>
    /// Does GunToState instruction appear before next location.
    /// </summary>
    /// <param name="traverser">Command sequence traverser</param>
    /// <returns>True if GunToState instruction appears before next location</returns>
    protected internal virtual bool DoesGunToStateInstructionAppearBeforeNextLocation(COlpUtilLocationsAndCommandsTraverser traverser)
    {
      return traverser.GunToStateDefaultInstructionAppearsBeforeNextLocation;
    }

    /// <summary>
    /// Does OpenPaintGun instruction appear before next location.
    /// </summary>
    /// <param name="traverser">Command sequence traverser</param>
    /// <returns>True if OpenPaintGun instruction appears before next location</returns>
    public virtual bool DoesOpenPaintGunInstructionAppearsBeforeNextLocation(COlpUtilLocationsAndCommandsTraverser traverser)
    {
      return traverser.OpenPaintGunDefaultInstructionAppearsBeforeNextLocation;
    }

    /// <summary>
    /// Does ClosePaintGun instruction appear before next location.
    /// </summary>
    /// <param name="traverser">Command sequence traverser</param>
    /// <returns>True if ClosePaintGun instruction appears before next location</returns>
    public virtual bool DoesClosePaintGunInstructionAppearsBeforeNextLocation(COlpUtilLocationsAndCommandsTraverser traverser)
    {
      return traverser.ClosePaintGunDefaultInstructionAppearsBeforeNextLocation;
    }

    /// <summary>
    /// Extracts the function call parameters from given string
    /// </summary>
    /// <param name="sArgs">Functions from arguments</param>
    /// <returns>Array of extreacted arguments</returns>
    protected virtual string[] ExtractFunctionCallParameters(string sArgs, out IOlpUtilRobotModuleProcedureAdditionalCallInfo additionalCallInfo)
    {
      additionalCallInfo = null;
      string[] parms = null;
      if (sArgs != string.Empty)
      {
        if (sArgs.IndexOf(',') >= 0)
        {
          StringCollection arrTrans = null;
          if (sArgs.IndexOf("TR{{") >= 0)
          {
            int iCounter = 0;
            Match m = C_REGEX_TRANSFORMATION.Match(sArgs);
            arrTrans = new StringCollection();
            for (; (m != null) && m.Success; m = m.NextMatch())
            {
              if (!arrTrans.Contains(m.Groups[0].Value))
                arrTrans.Add(m.Groups[0].Value);
            }
            foreach (string sTrans in arrTrans)
            {
              sArgs = sArgs.Replace(sTrans, string.Format(C_FMT_TAG_TRANSFORMATION, iCounter++));
            }
          }
          StringCollection parmStrList = COlpUtilMisc.LineToStringCollection(sArgs, ',', '[', ']', '"');
          parms = new string[parmStrList.Count];
          parmStrList.CopyTo(parms, 0);
          if (arrTrans != null)
          {
            int iTransNum = 0;
            string sTag = String.Format(C_FMT_TAG_TRANSFORMATION, "");
            int iTagLen = sTag.Length;
            for (int iCounter = 0; iCounter < parms.Length; iCounter++)
            {
              if (parms[iCounter].StartsWith(sTag))
              {
                iTransNum = COlpUtilMisc.StringToInt(parms[iCounter].Substring(iTagLen));
                parms[iCounter] = arrTrans[iTransNum];
              }
            }
          }
        }
        else
        {
          parms = new string[1];
          parms[0] = sArgs;
        }
      }

      return parms;
    }

    /// <summary>
    /// Checks whether the a robotic operation, robotic program or macro is called by a command
    /// </summary>
    /// <param name="sCmd">String created by ITxRoboticCommand.ToString() method</param>
    /// <returns>Called object or null if such object does not exist</returns>
    protected internal virtual COlpUtilTxObject IsCallRoboticOperationOrProgramCommand(string sCmd)
    {
      COlpUtilTxObject calledObjects = null;
      // If there is called robotic operation or program
      if (sCmd.StartsWith("# CallPath "))
      {
        string[] parms = Regex.Split(sCmd, @"\s+");
        if (parms.Length >= 3)
        {
          // Get the callable operations (may be null or empty)
          string sProcName = parms[2];
          calledObjects = GetCalledOperationByNameInCell(sProcName);
        }
      }
      // If this is call robotic program command
      else if (sCmd.StartsWith("# CallProg "))
      {
        string[] parms = Regex.Split(sCmd, @"\s+");
        if (parms.Length >= 3)
        {
          // Get the callable robotic programs and macros (may be or empty)
          string sProcName = parms[2];
          calledObjects = GetCalledRoboticProgramByNameInCell(sProcName);
        }
      }
      return calledObjects;
    }

    /// <summary>
    /// Simulates NotifyMovingToTargetStarted for the given location
    /// once the last simulated location is reached
    /// </summary>
    protected internal virtual void SimulateNotifyMovingToTargetStarted(COlpUtilLocation loc)
    {
      ArrayList args = new ArrayList();
      args.Add(loc);

      m_sim.PerformActionAtLocation(m_lastSimulatedlocation, 
        new OlpUtilOnLocationReachedDelegate(SimulateNotifyMovingToTargetStartedStep2), args);
    }

    /// <summary>
		/// Sets the RRS motion parameters for a servo gun reopen motion before RRS calculation.
		/// </summary>
		protected virtual void SetServoReopenRrsMotionParameters(COlpUtilLocation loc)
		{
			RrsSim.RrsEngineServices.SelectMotionType(TxRRSMotionType.Joint);
		}

    /// <summary>
    /// Extracts the variables from given expression.
    /// </summary>
    /// <param name="sExpr">Expression that should contain variables</param>
    /// <returns>List of discovered potential variables</returns>
    protected virtual List<string> ExtractVariables(string sExpr)
    {
      List<string> lstVars = new List<string>();
      string sVar;
      string sExprToCheck = "";
      char c;
      int iArrayNesting = 0;
      int iFrom = 0;
      const char cComma = ',';
      int iLen = sExpr.Length;
      // Extract part of string where no array indexes appear - like [5,6,I,7])
      for (int iChar = 0; iChar < iLen; iChar++)
      {
        c = sExpr[iChar];
        if (c == m_cArrayOpen)
          iArrayNesting++;
        else if (c == m_cArrayClose)
          iArrayNesting--;
        // If on top no arayy nesting and comma - remember the string before comma
        else if (c == cComma && (iArrayNesting == 0))
        {
          sExprToCheck += sExpr.Substring(iFrom, iChar - iFrom) + " ";
          iFrom = iChar + 1;
        }
      }
      // Remember the rest of the epression if it is not terminated with comma
      if (iFrom < iLen)
        sExprToCheck += sExpr.Substring(iFrom, iLen - iFrom);
      // Scan for variables in expression
      foreach (Match curMatch in C_REGEX_VARIABLE.Matches(sExprToCheck))
      {
        sVar = curMatch.Groups[1].Value.Trim();
        if (!COlpUtilMisc.IsBoolean(sVar) && (!COlpUtilMisc.IsNumeric(sVar)))
        {
          if (!lstVars.Contains(sVar))
            lstVars.Add(sVar);
          if (C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE.IsMatch(sVar))
          {
            List<string> indexes = new List<string>();
            ExtractPotentialIndexesFromArrayVariable(sVar, false, ref indexes);
            foreach (string sInd in indexes)
              if (!COlpUtilMisc.IsNumeric(sInd))
                lstVars.Add(sInd);
          }
        }
      }
      return lstVars;
    }

    /// <summary>
    /// Changes expression so it will not include arrays
    /// </summary>
    /// <param name="sExpr">The s expr.</param>
    /// <param name="lstSetVariables">List of defined variables which will later be created</param>
    /// <returns>Expressio without arrays</returns>
    private string ReplaceArrays(string sExpr, int iDepth, List<KeyValuePair<string, string>> lstSetVariables)
    {
      string sVar, sDummyVar, sVarInd;
      string sBeforeArray = "";
      string sVarLeft, sVarRight, sNewVarStr;
      char c = '.';
      int iIndBegin, iIndEnd, iNest, iExprLen, iBeginOfVar;
      bool bNest = false;
      while ((iIndBegin = sExpr.IndexOf(m_cArrayOpen)) >= 0)
      {
        sVar = "";
        iIndEnd = iIndBegin - 1;
        for (; iIndEnd >= 0; iIndEnd--)
        {
          c = sExpr[iIndEnd];
          if (!((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')
            || (c == '_') || (c == '.') || (c == '$')))
            break;
        }
        iBeginOfVar = iIndEnd + 1;
        // Array as not anything before it
        if (iBeginOfVar == iIndBegin)
        {
          sBeforeArray += sExpr.Substring(0, iIndBegin + 1);
          sExpr = sExpr.Substring(iIndBegin + 1);
          iIndBegin = sExpr.IndexOf(m_cArrayOpen);
          continue;
        }
        sVar = sExpr.Substring(iBeginOfVar, iIndBegin - iBeginOfVar);
        iNest = 1;
        sVarInd = "";
        iExprLen = sExpr.Length;
        for (iIndEnd = iIndBegin + 1; iIndEnd < iExprLen; iIndEnd++)
        {
          c = sExpr[iIndEnd];
          // Ignore both brackets in string
          if (c == '"')
          {
            sVarInd += c.ToString();
            iIndEnd++;
            do
            {
              c = sExpr[iIndEnd++];
              sVarInd += c.ToString();
            }
            while ((c != '"') && (iIndEnd < iExprLen));
            if (iIndEnd >= iExprLen)
              break;
            c = sExpr[iIndEnd];
          }
          if (c == m_cArrayOpen)
          {
            iNest++;
            bNest = true;
          }
          else if (c == m_cArrayClose)
          {
            if ((--iNest) == 0)
              break;
          }
          sVarInd += c.ToString();
        }
        // Replace recursively arrays that may exist within current array
        if (bNest && (sVarInd != ""))
          sVarInd = ReplaceArrays(sVarInd, iDepth + 1, lstSetVariables);
        sVarLeft = sExpr.Substring(0, iBeginOfVar);
        if (iIndEnd >= iExprLen)
          break;
        sVarRight = sExpr.Substring(iIndEnd + 1);
        sNewVarStr = sVar + m_cArrayOpen.ToString() + sVarInd + m_cArrayClose.ToString() + sVarRight;
        // If variable with index or its index is empty or this was simple variable as the index,
        // finish the operation
        if ((sVar == "") || (sVarInd == "") || C_REGEX_ARRAY_SIMPLE_VARIABLE.IsMatch(sNewVarStr))
        {
          sExpr = sVarLeft + sVar + C_STR_TAG_BROPEN + sVarInd.Replace(",", C_STR_TAG_COMMA) + C_STR_TAG_BRCLOSE + sVarRight;
        }
        // Otherwise if there exist comma, new variables or something complex at the index
        else
        {
          // Replace all index args that are not simple variables in new variables
          // and create new commands that define this variables:
          // M_DummyVar = indexArg
          // Finally replace the whole index with
          // M_Var[M_DummyVar, M_DummyVar1]...
          string[] arrIndArgs = sVarInd.Split(',');
          sVarInd = "";
          foreach (string sIndArg in arrIndArgs)
          {
            if (C_REGEX_SINGLE_TOKEN.IsMatch(sIndArg) || COlpUtilMisc.IsNumeric(sIndArg))
              sVarInd += sIndArg + C_STR_TAG_COMMA;
            else
            {
              sDummyVar = CreateDummyLocalVarName(sIndArg);
              lstSetVariables.Add(
                  new KeyValuePair<string, string>(sDummyVar,
                      sIndArg.Replace(C_STR_TAG_BROPEN, m_sArrayOpen).Replace(C_STR_TAG_BRCLOSE, m_sArrayClose).Replace(C_STR_TAG_COMMA, ",")));
              sVarInd += sDummyVar + C_STR_TAG_COMMA;
            }
          }
          if (sVarInd.EndsWith(C_STR_TAG_COMMA))
            sVarInd = sVarInd.Substring(0, sVarInd.Length - C_STR_TAG_COMMA.Length);
          sExpr = sVarLeft + sVar + C_STR_TAG_BROPEN + sVarInd + C_STR_TAG_BRCLOSE + sVarRight;
        }
      }

      // After all the replacements convert back the tags to actual arrays.
      // This has to be done only once at the top level
      if (iDepth == 1)
        return (sBeforeArray + sExpr).Replace(C_STR_TAG_BROPEN, m_sArrayOpen).Replace(C_STR_TAG_BRCLOSE, m_sArrayClose).Replace(C_STR_TAG_COMMA, ",");
      else
        return sBeforeArray + sExpr;
    }

    /// <summary>
    /// Checks whether the array brackets in the expression are balanced.
    /// </summary>
    /// <returns>True if the brackets are valid.</returns>
    private bool IsExpressionBracketsValid(string sExpr)
    {
      bool bOpen = (sExpr.IndexOf(m_cArrayOpen) >= 0);
      bool bClose = (sExpr.IndexOf(m_cArrayClose) >= 0);
      if (bOpen != bClose)
        return false;
      if (bOpen && bClose)
      {
        int iBrNum = 0;
        foreach (char c in sExpr)
        {
          if (c == m_cArrayOpen)
            iBrNum++;
          else if (c == m_cArrayClose)
          {
            iBrNum--;
            if (iBrNum < 0)
              return false;
          }
        }
        return (iBrNum == 0);
      }
      return true;
    }

    /// <summary>
    /// Variables the array string format.
    /// </summary>
    /// <param name="sVarName">Name of the var.</param>
    /// <returns>Formatted array variable name</returns>
    protected virtual string VariableArrayStringFormat(string sVarName)
    {
      return sVarName;
    }

    /// <summary>
    /// Determines when will structution be done. 
    /// </summary>
    /// <param name="cmd">Command for estimation</param>
    /// <returns>Command simualtion mode</returns>
    /// <seealso cref="EnumOlpUtilCommandSimulationMode"/>
    protected internal virtual EnumOlpUtilCommandSimulationMode GetCommandSimulationMode(COlpUtilRoboticCommand cmd)
    {
      string sCmd = cmd.Text;
      if (sCmd != null)
      {
        sCmd = sCmd.Trim();
        string[] arrCmdParms = Regex.Split(sCmd.TrimStart(new char[] { '#' }).Trim(), @"\s+");
        if ((sCmd.StartsWith("#")) && (arrCmdParms.Length > 1))
        {
          switch (arrCmdParms[0].ToUpperInvariant())
          {
            // Commands simulated at location
            case "ATTACH":
            case "BLANK":
            case "BLANKMFG":
            case "CHANGEBRUSH":
            case "CLOSEPAINTGUN":
            case "DETACH":
            case "DISPLAY":
            case "DISPLAYMFG":
            case "DRIVE":
            // Drive synchronous commands
            case "DRIVEDEVICESSYNCH":
            // Drive asynchronous commands
            case "DRIVEDEVICESASYNCH":
            // Drive synchronous commmands to values
            case "DRIVEDEVICETOVALUESSYNCH":
            // Drive asynchronous commands to values
            case "DRIVEDEVICETOVALUESASYNCH":
            case "GUNTOSTATE":
            case "JUMPDEVICE":
            case "JUMPDEVICEJOINTS":
            case "NOTIFYMOVINGTOTARGETENDED":
            case "NOTIFYPROCESSINGTARGETENDED":
            case "NOTIFYSUBOPERATIONEXECUTIONSTARTED":
            case "NOTIFYSUBOPERATIONEXECUTIONENDED":
            case "NOTIFYCALLPATHEXECUTIONSTARTED":
            case "NOTIFYCALLPATHEXECUTIONENDED":
            case "NOTIFYCALLPROGEXECUTIONSTARTED":
            case "NOTIFYCALLPROGEXECUTIONENDED":
            case "NOTIFYCALLMACROEXECUTIONSTARTED":
            case "NOTIFYCALLMACROEXECUTIONENDED":
            case "NOTIFYCALLFUNCTIONEXECUTIONSTARTED":
            case "NOTIFYCALLFUNCTIONEXECUTIONENDED":
            case "OPENPAINTGUN":
            case "PULSE":
            case "SEND":
            case "SETSIGNAL":
            case "TCPTRACKER":
            case "CYCLESTART":
            case "CYCLEEND":
            case C_STR_PAUSE:
            case "WAITSIGNALSFLYBY":
              return EnumOlpUtilCommandSimulationMode.AT_LOCATION;
            case "GRIP":
            case "JUMPCONVEYOR":
            case "MOUNT":
            case "RELEASE":
            case "UNMOUNT":
            case "WAITDEVICE":
            case "WAITSIGNAL":
            case "WAITSIGNALS":
            case "WAITTIME":
            case  "WELD":
            // Applicator connection commands shouldn't be executed before arriving at target
            case "CONNECT":
            case "DISCONNECT":
              // Commands that are simulated after arrival to location
              return EnumOlpUtilCommandSimulationMode.AFTER_FULL_ARRIVAL;
          }
        }
      }
      // Commands that can be simulated during execution precalculation
      return EnumOlpUtilCommandSimulationMode.DURING_PRECALCULATION;
    }

    /// <summary>
    /// Should the command be ignored in editng (usually used if command is commented as "# COMMENT ")
    /// </summary>
    /// <returns>True if command should be commented</returns>
    protected virtual bool IsCommandCommented(string sCommandStr)
    {
      return false;
    }

    /// <summary>
    /// Get variable enum representation.
    /// </summary>
    /// <returns>Enum representationn</returns>
    /// <param name="variableName">Variable name.</param>
    /// <param name="decimalValue">Decimal valu.</param>
    protected internal virtual string GetEnumRepresentation(string variableName, decimal decimalValue)
    {
      return null;
    }

    /// <summary>
    /// Return parameters for procedure or operation call
    /// </summary>
    /// <param name="procOrOp">Procedure or operation</param>
    /// <param name="paramNames">Parameters needs to be set</param>
    /// <param name="parms">Out parameters retreived</param>
    /// <returns></returns>
    protected virtual bool GetCheckParameters(IOlpUtilCallableObject procOrOp,
      string[] paramNames, IOlpUtilRobotModuleProcedureAdditionalCallInfo additionalCallInfo,
      out COlpUtilSimVariable[] parms)
    {
      parms = null;
      int paramLen = 0;
      if (paramNames != null)
        paramLen = paramNames.Length;
      if (paramLen != procOrOp.ArgumentCount)
      {
        m_sim.ReportError("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_NUMBER_OF_PARAMETERS",
          procOrOp.Name, paramLen, procOrOp.ArgumentCount);
        return false;
      }
      parms = new COlpUtilSimVariable[paramLen];
      for (int iParam = 0; iParam < procOrOp.ArgumentCount; iParam++)
      {
        COlpUtilProcedureParameter procParam = procOrOp.Arguments[iParam];
        // If parameter is not valid COlpUtilProcedureParameter do not continue - assertion
        if (procParam == null)
        {
          m_sim.ReportInternalError("COlpUtilDefaultCommandExecutor.GetCheckParameters : {0} parameter {1} is not a COlpUtilProcedureParameter", procOrOp.Name, iParam);
          return false;
        }
        Type procParamType = procParam.GetType();
        string sInParamStr = paramNames[iParam];
        string parmName = procParam.Name;
        // this is incoming behaviour - parameter is "value"
        if ((procParam.Direction == EnumOlpUtilParameterDirection.IN) ||
            // this the inout behaviour - if parameter is right value or one of types - it cannot
            // be reference (do not tell no value from variable, euler angle or else
            // but if sInParamsStr variable does not exist (global, local) it is taken as number (for example tolerances)
            ((procParam.Direction == EnumOlpUtilParameterDirection.INOUT) &&
                      ((sInParamStr == null) || COlpUtilMisc.IsBoolean(sInParamStr) ||
                      COlpUtilMisc.IsNumeric(sInParamStr) || COlpUtilSimTransformationVariable.IsTransformation(sInParamStr) ||
                      (m_sim.RobotSystem.GetSignalByName(sInParamStr) != null))))
        {
          string parmValNoName = sInParamStr;
          // If scope direction is IN parameter, evaluate it
          if (procParam.Direction == EnumOlpUtilParameterDirection.IN)
          {
            COlpUtilSimVariable inVar = null;
            if (sInParamStr != null)
              inVar = GetSimVariable(sInParamStr);
            if (inVar != null)
              parmValNoName = inVar.ValueAsString;
          }
          if (procParamType.Equals(typeof(COlpUtilProcedureBoolParameter)))
          {
            // No such initialization could be done in compile stage - probably parameter is variable
            // which value is decided in runtime
            if (parmValNoName == null)
            {
              parms[iParam] = new COlpUtilSimStringVariable(parmName, parmValNoName);
            }
            else
            {
              bool bEval;
              // Don't use directly CalculateExpression - ReplaceVariables has to be done here !
              bool bparmVal = COlpUtilMisc.DecimalToBool(EvaluateArithmeticExpression(ReplaceVariables(parmValNoName), out bEval));
              if (!bEval)
              {
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_BOOL_EXPECTED", procOrOp.Name, parmName, parmValNoName);
                parms[iParam] = new COlpUtilSimDataNameVariable(parmName, bparmVal ? "True" : "False");
              }
              else
                parms[iParam] = new COlpUtilSimBoolVariable(parmName, bparmVal);
            }
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureIntParameter)))
          {
            if (parmValNoName == null)
            {
              parms[iParam] = new COlpUtilSimIntVariable(parmName, -99999);
            }
            else
            {
              bool bEval;
              int iparmVal = (int)EvaluateArithmeticExpression(ReplaceVariables(parmValNoName), out bEval);
              if (!bEval)
              {
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_INT_EXPECTED", procOrOp.Name, parmName, parmValNoName);
                parms[iParam] = new COlpUtilSimDataNameVariable(parmName, iparmVal.ToString());
              }
              else
                parms[iParam] = new COlpUtilSimIntVariable(parmName, iparmVal);
            }
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureDoubleParameter)))
          {
            if (parmValNoName == null)
            {
              parms[iParam] = new COlpUtilSimDecimalVariable(parmName, 
                -999999.270471m);
            }
            else
            {
              bool bEval;
              decimal parmVal = EvaluateArithmeticExpression(ReplaceVariables(parmValNoName), out bEval);
              if (!bEval)
              {
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_DOUBLE_EXPECTED", procOrOp.Name, parmName, parmValNoName);
                parms[iParam] = new COlpUtilSimDataNameVariable(parmName, parmVal.ToString());
              }
              else
                parms[iParam] = new COlpUtilSimDecimalVariable(parmName, parmVal);
            }
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureStringParameter)))
          {
            string sparmVal = null;
            if (parmValNoName != null)
            {
              sparmVal = ReplaceVariables(parmValNoName);
              bool bEval;
              sparmVal = EvaluateStringExpression(sparmVal, out bEval);
              // If could no be evaluated - there is problem, but do not stop here. Otherwise just assign the string
              if (!bEval)
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_STRING_EXPECTED", procOrOp.Name, parmName, parmValNoName);
            }
            parms[iParam] = new COlpUtilSimStringVariable(parmName, sparmVal);
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureNoTypeParameter)))
          {
            bool bEval = true;
            string sParmValEv = null;
            string sParmTypeName = "";
            if (parmValNoName != null)
              sParmValEv = ReplaceVariables(parmValNoName);
            if ((parmValNoName == null) || (sParmValEv == null))
            {
              if (bEval)
                parms[iParam] = new COlpUtilSimStringVariable(parmName, null);
              else
                sParmTypeName = "null";
            }
            // parameter is string if it has '"' in
            else if (parmName.IndexOf('"') >= 0 || sParmValEv.IndexOf('"') >= 0)
            {
              if (sParmValEv != null)
              {                
                sParmValEv = EvaluateStringExpression(sParmValEv, out bEval);                
              }
              if (bEval)
                parms[iParam] = new COlpUtilSimStringVariable(parmName, sParmValEv);
              else
                sParmTypeName = "String";
            }
            else if (COlpUtilMisc.IsNumeric(sParmValEv))
            {
              decimal dchkVal = EvaluateArithmeticExpression(sParmValEv, out bEval);
              if (bEval)
                parms[iParam] = new COlpUtilSimDecimalVariable(parmName, dchkVal);
              else
                sParmTypeName = "Numeric";
            }
            else if (COlpUtilMisc.IsBoolean(sParmValEv))
            {
              bool bchkVal = COlpUtilMisc.DecimalToBool(EvaluateArithmeticExpression(parmValNoName, out bEval));
              EvaluateArithmeticExpression(sParmValEv, out bEval);
              if (bEval)
                parms[iParam] = new COlpUtilSimBoolVariable(parmName, bchkVal);
              else
                sParmTypeName = "Boolean";
            }
            else if (COlpUtilSimTransformationVariable.IsTransformation(sParmValEv))
            {
              TxTransformation tchkVal = COlpUtilSimTransformationVariable.StringToTxTransformation(sParmValEv);
              if (tchkVal != null)
                parms[iParam] = new COlpUtilSimTransformationVariable(parmName, tchkVal);
              else
              {
                sParmTypeName = "Transformation";
                bEval = false;
              }
            }
            if (!bEval)
            {
              m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_EXPECTED", procOrOp.Name, parmName, parmValNoName, "NoType [" + sParmTypeName + "]");
              parms[iParam] = new COlpUtilSimStringVariable(parmName, sParmValEv);
            }
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureTransformationParameter)))
          {
            string transEval = ReplaceVariables(parmValNoName);
            TxTransformation transchkVal = COlpUtilSimTransformationVariable.StringToTxTransformation(transEval);
            if (transchkVal != null)
              parms[iParam] = new COlpUtilSimTransformationVariable(parmName, transchkVal);
            else
            {
              m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_WRONG_PARAMETER_TYPE_EXPECTED", procOrOp.Name, parmName, parmValNoName, "Transformation");
              parms[iParam] = new COlpUtilSimStringVariable(parmName, transEval);
            }
          }
          else if (procParamType.Equals(typeof(COlpUtilProcedureDataParameter)))
          {
            parms[iParam] = new COlpUtilSimDataNameVariable(parmName, parmValNoName);
          }
          // Arrays are not supported as "OUT" or "INOUT" return values from functions - warning
          else if (procParamType.Equals(typeof(COlpUtilProcedureBoolArrayParameter)) ||
            procParamType.Equals(typeof(COlpUtilProcedureIntArrayParameter)) ||
            procParamType.Equals(typeof(COlpUtilProcedureDoubleArrayParameter)) ||
            procParamType.Equals(typeof(COlpUtilProcedureStringArrayParameter)) ||
            procParamType.Equals(typeof(COlpUtilProcedureDataArrayParameter)))
          {
            m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_ARRAY_PARAMETERS_NOT_SUPPORTED", procOrOp.Name, parmName, parmValNoName);
          }
          // Unexpected type of parameter - assertion
          else
          {
            m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_UNEXPECTED_PARAMETER_TYPE", procOrOp.Name, parmName);
          }
        }
        // This is output behavior - parameter is "variable"
        else
        {
          // If direction is OUT and there is no parameter, do not continue
          // because if the parmameter is a sequence than no value exists - no sent values into the
          // function and therefore no OUT values may return from the function
          if ((sInParamStr == null) && (procParam.Direction == EnumOlpUtilParameterDirection.OUT))
            return false;
          bool bWarningIfNameMatchesVarName;
          Dictionary<string, COlpUtilSimVariable> varsTable;
          if (GetSimVariable(ref sInParamStr, true, out varsTable, out bWarningIfNameMatchesVarName) == null)
          {
            // Only global variables may be output variables
            varsTable = GlobalSimVariables;
            COlpUtilSimVariable curVar = null;
            // If use did not initalize the variable - add it
            if (procParamType == typeof(COlpUtilProcedureBoolParameter))
              curVar = new COlpUtilSimBoolVariable(sInParamStr, false);
            else if (procParamType == typeof(COlpUtilProcedureDataParameter))
              curVar = new COlpUtilSimDataNameVariable(sInParamStr, null);
            else if (procParamType == typeof(COlpUtilProcedureDoubleParameter))
              curVar = new COlpUtilSimDecimalVariable(sInParamStr, decimal.Zero);
            else if (procParamType == typeof(COlpUtilProcedureIntParameter))
              curVar = new COlpUtilSimIntVariable(sInParamStr, 0);
            else if (procParamType == typeof(COlpUtilProcedureStringParameter))
              curVar = new COlpUtilSimStringVariable(sInParamStr, "");
            else if (procParamType == typeof(COlpUtilProcedureTransformationParameter))
              curVar = new COlpUtilSimTransformationVariable(sInParamStr, new TxTransformation());
            if (curVar == null)
            {
              // Arrays are not supported as "OUT" or "INOUT" return values from functions - warning
              if (procParamType.Equals(typeof(COlpUtilProcedureBoolArrayParameter)) ||
                procParamType.Equals(typeof(COlpUtilProcedureIntArrayParameter)) ||
                procParamType.Equals(typeof(COlpUtilProcedureDoubleArrayParameter)) ||
                procParamType.Equals(typeof(COlpUtilProcedureStringArrayParameter)) ||
                procParamType.Equals(typeof(COlpUtilProcedureDataArrayParameter)))
              {
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_ARRAY_PARAMETERS_NOT_SUPPORTED", procOrOp.Name, parmName, " (output)");
              }
              // Unexpected type of parameter - assertion
              else
              {
                m_sim.ReportWarning("ROBOT_MODULE_PROC_CALL_PARAMETERS_CHECK_FAILED_UNEXPECTED_PARAMETER_TYPE", procOrOp.Name, parmName + " (output)");
              }
            }
            else
              varsTable.Add(sInParamStr, curVar);
          }
          parms[iParam] = new COlpUtilSimRefVariable(parmName, sInParamStr, varsTable);
        }
      }
      return true;
    }

    /// <summary>
    /// Assigns a boolean value to a variable, creating it if it does not exist.
    /// </summary>
    /// <param name="varName">Name of the variable</param>
    /// <param name="val">Value to assign</param>
    /// <returns>Simulation status</returns>
    protected internal EnumOlpUtilSimulationStatus SimulateBoolVariableAssignation(string varName, bool val)
    {
      Dictionary<string, COlpUtilSimVariable> varsTable;
      bool bIsGlobal;
      if (GetSimVariable(ref varName, false, out varsTable, out bIsGlobal) != null)
      {
        if (!bIsGlobal)
          varsTable.Remove(varName);
      }
      else
        varsTable = m_simVariables;
      COlpUtilSimBoolVariable boolVar = new COlpUtilSimBoolVariable(varName, val);
      if (!bIsGlobal)
      {
        varsTable.Add(varName, boolVar);
        m_sim.NotifyVariableValueChanged(boolVar);
      }
      else
        m_sim.GlobalVariablesHandler.AddGlobalVariable(boolVar);
      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Opens the paint gun.
    /// </summary>
    /// <param name="paintGun">Paint gun</param>
    /// <param name="bIsRtcp">True if the operation is on a mounted workpiece</param>
    protected internal void OpenPaintGun(COlpUtilPaintGun paintGun, bool bIsRtcp)
    {
      TxOpenPaintGunActionData actionData = new TxOpenPaintGunActionData(paintGun.TxGun as ITxPaintGun);
      if (bIsRtcp)
        actionData.IsMountedWorkpieceOperation = true;
      m_sim.ReportSimulationViewMessage("Opening paint gun {0}", paintGun.Name);
      m_sim.EngineServices.OpenPaintGun(actionData);
    }

    /// <summary>
    /// Closes the paint gun.
    /// </summary>
    /// <param name="paintGun">Paint gun</param>
    /// <param name="bIsRtcp">True if the operation is on a mounted workpiece</param>
    protected internal void ClosePaintGun(COlpUtilPaintGun paintGun, bool bIsRtcp)
    {
      TxClosePaintGunActionData actionData = new TxClosePaintGunActionData(paintGun.TxGun as ITxPaintGun);
      if (bIsRtcp)
        actionData.IsMountedWorkpieceOperation = true;
      m_sim.ReportSimulationViewMessage("Closing paint gun {0}", paintGun.Name);
      m_sim.EngineServices.ClosePaintGun(actionData);
    }

    /// <summary>
    /// Changes the brush of the paint gun.
    /// </summary>
    /// <param name="paintGun">Paint gun</param>
    /// <param name="sBrushName">Name of the brush</param>
    /// <param name="bIsRtcp">True if the operation is on a mounted workpiece</param>
    protected internal void ChangePaintBrush(COlpUtilPaintGun paintGun, string sBrushName, bool bIsRtcp)
    {
      TxChangePaintGunBrushActionData actionData = new TxChangePaintGunBrushActionData(paintGun.TxGun as ITxPaintGun, sBrushName);
      if (bIsRtcp)
        actionData.IsMountedWorkpieceOperation = true;
      m_sim.ReportSimulationViewMessage("Changing to brush {0} on paint gun {1}", actionData.BrushName, paintGun.Name);
      m_sim.EngineServices.ChangePaintGunBrush(actionData);
    }

    /// <summary>
    /// Global simulation variables
    /// </summary>
    internal Dictionary<string, COlpUtilSimVariable> GlobalSimVariables
    {
      get { return m_simVariables; }
    }
    #endregion
  }

}
