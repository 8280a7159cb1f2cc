/*
 * Simulates the effects of robot program instructions on a simulated controller: variable and
 * string assignments, signal sends, multi-robot synchronization, gun state changes and
 * FOR/infinite loops. Variables live in two dictionaries, the traverser's LocalSimVariables and
 * the executor's m_simVariables, plus globals kept by m_sim.GlobalVariablesHandler. The typed
 * assignment methods replace an existing entry by removing it and adding a new object, and they
 * notify m_sim when the target is not global. Loop methods share m_loopAndConditionStack:
 * SimulateForLoop pushes the loop info, and SimulateEndForLoop later peeks at it, steps it and
 * pops it. Instructions that need extra steps push generated commands through
 * m_sim.PushCommandsTraverser.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Finds up to two kinematic guns active at the location and hands them, first gun first,
        /// to the pneumatic or pneumatic-servo gun simulation chosen by the first gun's type.
        /// Problems are reported through m_sim but never raise an error status; without a kinematic
        /// first gun, or for any other gun type, it returns PROCESS_NEXT_STEP.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateGunToState(COlpUtilLocation loc)
        {
            COlpUtilKinematicGun gun = null;
            COlpUtilKinematicGun gun2 = null;

            COlpUtilGun robotGun;

            // Get the gun active at the current location. Force processing next step if no gun or non-kinematic gun
            try
            {
                COlpUtilGun activeGun = GetActiveGun(loc);
                if (activeGun == null)
                {
                    // The method keeps going after reporting, so the second gun is still looked
                    // up; the null first gun later ends it with PROCESS_NEXT_STEP.
                    m_sim.ReportError("SIM_GUNSTATE_FAILED_NO_GUN");
                }
                else
                {
                    gun = activeGun as COlpUtilKinematicGun;
                    if (gun == null)
                        m_sim.ReportError("SIM_GUNSTATE_FAILED_NO_GUN_KINEMATIC", activeGun.Name);
                }

                // A second gun that is present but not kinematic is reported and left out of the
                // list, while the first gun is still simulated.
                robotGun = GetSecondActiveGun(loc);
                if (robotGun != null)
                {
                    gun2 = robotGun as COlpUtilKinematicGun;
                    if (gun2 == null)
                    {
                        m_sim.ReportError("SIM_GUNSTATE_FAILED_NO_GUN_KINEMATIC", robotGun.Name);
                    }
                }
            }
            catch (COlpUtilWrongToolTypeException)
            {
                // If the exception is thrown while the first gun is looked up, gun stays null and
                // the check below skips the step.
                m_sim.ReportError("SIM_GUNSTATE_FAILED_WRONG_TOOL_TYPE");
            }
            if (gun == null)
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            // The action callbacks receive the guns as an untyped list: index 0 is the first gun,
            // and index 1 is the optional second kinematic gun.
            ArrayList gunsList = new ArrayList();
            gunsList.Add(gun);
            if (gun2 != null)
                gunsList.Add(gun2);

            // Only the first gun's type picks the callback, so a second gun of another type is
            // still passed to the same callback.
            switch (gun.Type)
            {
                case EnumOlpUtilGunType.PNEUM_GUN:
                    return m_sim.PerformActionAtLocation(loc, SimulatePneumaticGunToState, gunsList);
                case EnumOlpUtilGunType.PNEUMATIC_SERVO:
                    return m_sim.PerformActionAtLocation(loc, SimulatePneumaticServoGunToState, gunsList);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Wraps the single paint gun in a list because PerformActionAtLocation passes its
        /// arguments to the step callback as an ArrayList.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateOpenPaintGun(COlpUtilLocation loc, COlpUtilPaintGun paintGun)
        {
            ArrayList paintGunList = new ArrayList();
            paintGunList.Add(paintGun);

            return m_sim.PerformActionAtLocation(loc, SimulateOpenPaintGunStep2, paintGunList);
        }

        public EnumOlpUtilSimulationStatus SimulateClosePaintGun(COlpUtilLocation loc, COlpUtilPaintGun paintGun)
        {
            ArrayList paintGunList = new ArrayList();
            paintGunList.Add(paintGun);

            return m_sim.PerformActionAtLocation(loc, SimulateClosePaintGunStep2, paintGunList);
        }

        /// <summary>
        /// Generates synchronization commands for a location shared with other robots and pushes
        /// them so they run next. The master waits until every other robot has sent this location's
        /// position number, and each other robot sends its own numbered signal to the first robot
        /// in the list.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateRobotSynchronization(COlpUtilLocation loc)
        {
            // Remembering the last handled location makes a repeated call for the same location
            // return NOT_SIMULATED, so the commands are pushed only once per location.
            if (loc == null || loc.Equals(m_InsertedLastCommandLocation))
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            String SyncSignal;
            List<COlpUtilRobot> syncRobots = loc.GetSynchronizedRobots(out SyncSignal);
            int SyncCount = syncRobots.Count;
            // A location synchronized with zero or one robots needs no handshake.
            if (SyncCount <= 1) return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            m_InsertedLastCommandLocation = loc;
            int nPositionNumber = loc.PositionNumber;
            string sPositionNumber = nPositionNumber.ToString();

            COlpUtilRoboticCommand[] syncCommands;

            COlpUtilRobot thisRobot = loc.GetRobot();
            if (thisRobot.IsMaster)
            {
                syncCommands = new COlpUtilRoboticCommand[1];
                string wait = "";
                // Signals are numbered from 2 up to SyncCount because the master uses R1. With
                // SyncSignal "SYNC", three robots and position 5, the text becomes "#
                // WaitSignalsFlyby SYNC_R2==5 AND SYNC_R3==5".
                SyncSignal += "_R";
                for (int i = 2; i < SyncCount; i++)  // everyone except myself
                {
                    wait = wait + SyncSignal + i.ToString() + "==" + sPositionNumber + " AND ";
                }
                // The last term is added outside the loop so that no trailing " AND " is left
                // behind.
                wait = wait + SyncSignal + SyncCount.ToString() + "==" + sPositionNumber;
                syncCommands[0] = new COlpUtilRoboticCommand("# WaitSignalsFlyby " + wait, m_sim);
            }
            else
            {
                // If this robot's TxRobot is not found in the list, index stays 0 and the robot
                // sends R1.
                int index = 0;
                for (int i = 0; i < SyncCount; i++)
                {
                    if (syncRobots[i].TxRobot == (thisRobot.TxRobot))
                    {
                        index = i;
                        break;
                    }
                }

                // With this robot at list index 2, SyncSignal "SYNC" and position 5, the commands
                // are "# Destination <first robot's name>" and "# Send SYNC_R3 5".
                syncCommands = new COlpUtilRoboticCommand[2];

                syncCommands[0] = new COlpUtilRoboticCommand("# Destination " + syncRobots[0].Name, m_sim);
                syncCommands[1] = new COlpUtilRoboticCommand("# Send " + SyncSignal + "_R" + (index + 1).ToString() + " " + sPositionNumber, m_sim);
            }
            var synclen = syncCommands.Length;
            for (int i = 0; i < synclen; ++i)
            {
                // Forcing the program view to the command text makes the generated commands
                // display as written.
                syncCommands[i].ForceSimProgramView = true;
                syncCommands[i].SimProgramView = syncCommands[i].Text;
            }
            // Returning PROCESS_NEXT_STEP after pushing lets the traverser execute the new
            // commands before it moves on.
            m_sim.PushCommandsTraverser(syncCommands);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Resets the synchronization signals to 0 before simulation, using the same numbering as
        /// SimulateRobotSynchronization. Robot index 0 sends SYNC_R1 to every other robot, and any
        /// other robot sends SYNC_R followed by its index plus one to the master; for example,
        /// index 2 sends SYNC_R3. A system with one robot or none does nothing.
        /// </summary>
        public virtual void InitSyncSignals()
        {
            // Assumes m_sim.RobotSystem is a COlpUtilRobot that belongs to a multi-robot system;
            // the casts and property access are not null-checked.
            COlpUtilMultiRobotSystem syncSytem = (m_sim.RobotSystem as COlpUtilRobot).ParentMultiRobotSystem;
            int syncCount = syncSytem.RobotCount;
            if (syncCount <= 1) return;
            int index = syncSytem.GetRobotIndex(m_sim.RobotSystem as COlpUtilRobot);
            COlpUtilRobot syncRobot = null;
            if (index == 0)
            {
                for (int i = 1; i < syncCount; i++)
                {
                    syncRobot = syncSytem.GetRobot(i);
                    SimulateSendSignal(null, syncRobot, "SYNC_R1", 0);
                }
                return;
            }
            SimulateSendSignal(null, syncSytem.MasterRobot, "SYNC_R" + (index + 1).ToString(), 0);
        }

        /// <summary>
        /// Asks the location's active robot to classify the gun that is active at the same
        /// location.
        /// </summary>
        protected EnumOlpUtilGunType GetActiveGunType(COlpUtilLocation loc)
        {
            COlpUtilGun gun = GetActiveGun(loc);
            return GetActiveRobot(loc).GetGunType(gun);
        }

        /// <summary>
        /// Collects matching keys first and removes them afterward, because removing entries from
        /// m_simVariables while enumerating it would make the enumerator throw.
        /// </summary>
        protected void RemoveSimVariablesByPrefix(string varPrefix)
        {
            List<string> keysToDelete = new List<string>();

            foreach (KeyValuePair<string, COlpUtilSimVariable> kvp in m_simVariables)
            {
                string varName = kvp.Key;
                // The prefix test uses culture-sensitive, case-sensitive StartsWith.
                if (varName.StartsWith(varPrefix))
                    keysToDelete.Add(varName);
            }
            // Each key goes through RemoveSimVariable, so a name that resolves to a global
            // variable is left in place.
            for (int i = 0; i < keysToDelete.Count; i++)
                RemoveSimVariable(keysToDelete[i]);
        }

        protected void RemoveSimVariable(string varName)
        {
            Dictionary<string, COlpUtilSimVariable> vars;
            bool bIsGlobal;

            // GetSimVariable may rewrite varName through the ref parameter and reports which
            // dictionary holds the variable, so the removal uses that dictionary and the resolved
            // name.
            COlpUtilSimVariable var = GetSimVariable(ref varName, false, out vars, out bIsGlobal);
            if ((var != null) && !bIsGlobal)
                vars.Remove(varName);
        }

        protected void RemoveAllSimVariables()
        {
            m_simVariables.Clear();
        }

        /// <summary>
        /// Copies one character into a string variable. The source is either the second character
        /// of sSrcName, when no source index is given, or a character taken from a string variable
        /// at an evaluated index. The destination is either the whole variable, when the
        /// destination index is null or empty, or one character position inside it. String values
        /// are stored with their surrounding double quotes, so position i of the content is
        /// character i+1 of the stored text. iArrayStartIndex is subtracted from evaluated indexes
        /// so that 1-based source languages map to 0-based positions.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateStrSetChar(string sDstName, string sDstIndexExpr, string sSrcName, string sSrcIndexExpr, int iArrayStartIndex)
        {
            int iDstIndex = -99999;
            string sDstVal = null;
            COlpUtilSimVariable var;
            string sChar;

            if (null == sSrcIndexExpr)
            {
                // With no index expression, sSrcName is read as a quoted literal; for "\"A\"" the
                // character taken is A.
                sChar = sSrcName.Substring(1, 1);
            }
            else
            {
                var = GetSimVariable(sSrcName);
                if (var is COlpUtilSimRefVariable)
                {
                    Dictionary<string, COlpUtilSimVariable> varDict;
                    // Reference variables are followed to their non-reference parent so that the
                    // type test checks the variable that holds the value.
                    var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out varDict);
                }
                if (!(var is COlpUtilSimStringVariable))
                    return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
                sSrcIndexExpr = ReplaceVariables(sSrcIndexExpr);

                // If the evaluation yields -999999.270471m, the index is reported as not computed
                // and the step is skipped.
                decimal dIndex = EvaluateArithmeticExpression(sSrcIndexExpr);
                if (dIndex == -999999.270471m)
                {
                    m_sim.ReportError("SIM_STRING_SOURCE_NOT_COMPUTED", sSrcIndexExpr);
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }

                int iIndex = (int)dIndex - iArrayStartIndex;
                string sSrcVal = null;
                // Local variables are searched before m_simVariables, and the first dictionary
                // that contains the name decides the result, even when its entry is not a string.
                foreach (Dictionary<string, COlpUtilSimVariable> varDict in new Dictionary<string, COlpUtilSimVariable>[] { m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables, m_simVariables })
                {
                    if (varDict.ContainsKey(sSrcName))
                    {
                        var = varDict[sSrcName];
                        if (var is COlpUtilSimRefVariable)
                        {
                            Dictionary<string, COlpUtilSimVariable> parentVars;
                            var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out parentVars);
                        }
                        if (!(var is COlpUtilSimStringVariable))
                            break;
                        sSrcVal = var.ValueAsString;
                        break;
                    }
                }
                // The value must begin and end with a double quote; otherwise the source is
                // reported as unknown and the command is not simulated.
                if ((null == sSrcVal) || ('\"' != sSrcVal[0]) || ('\"' != sSrcVal[sSrcVal.Length - 1]))
                {
                    m_sim.ReportError("SIM_STRING_SOURCE_UNKNOWN", null == sSrcVal ? "" : sSrcVal);
                    return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
                }
                // Valid content positions run from 0 to length minus 3. For the stored value
                // "\"HELLO\"" (7 characters), index 3 with start index 1 gives iIndex 2, and
                // Substring(3, 1) takes L.
                if ((iIndex < 0) || (iIndex >= (sSrcVal.Length - 2)))
                {
                    m_sim.ReportError("SIM_STRING_SOURCE_INDEX_OVERFLOW", dIndex);
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
                sChar = sSrcVal.Substring(iIndex + 1, 1);
            }
            if (sDstIndexExpr != null)
            {
                var = GetSimVariable(sDstName);
                // A missing destination is first created as a one-space string so that an indexed
                // write has something to modify.
                if (null == var)
                {
                    SimulateStringVariableAssignation(sDstName, " ");
                    var = GetSimVariable(sDstName);
                }
                if (var is COlpUtilSimRefVariable)
                {
                    Dictionary<string, COlpUtilSimVariable> varDict;
                    var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out varDict);
                }
                if (!(var is COlpUtilSimStringVariable))
                    return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
                if (sDstIndexExpr != "")
                {
                    sDstIndexExpr = ReplaceVariables(sDstIndexExpr);
                    // The evaluated index is truncated to an integer before the start index is
                    // subtracted.
                    decimal dDstIndex = (decimal)((int)EvaluateArithmeticExpression(sDstIndexExpr));
                    if (dDstIndex == -999999.270471m)
                    {
                        m_sim.ReportError("SIM_ARRAY_DESTINATION_NOT_COMPUTED", sDstIndexExpr);
                        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                    }

                    iDstIndex = (int)dDstIndex - iArrayStartIndex;
                    foreach (Dictionary<string, COlpUtilSimVariable> varDict in new Dictionary<string, COlpUtilSimVariable>[] { m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables, m_simVariables })
                    {
                        if (varDict.ContainsKey(sDstName))
                        {
                            var = varDict[sDstName];
                            if (var is COlpUtilSimRefVariable)
                            {
                                Dictionary<string, COlpUtilSimVariable> parentVars;
                                var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out parentVars);
                            }
                            if (!(var is COlpUtilSimStringVariable))
                                break;
                            sDstVal = var.ValueAsString;
                            break;
                        }
                    }
                    if ((null == sDstVal) || ('\"' != sDstVal[0]) || ('\"' != sDstVal[sDstVal.Length - 1]))
                    {
                        m_sim.ReportError("SIM_ARRAY_DESTINATION_UNKNOWN", null == sDstVal ? "" : sDstVal);
                        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                    }
                    // Writing beyond the current end pads the content with spaces before the
                    // closing quote. For "\"AB\"" (max index 2) and iDstIndex 4, three spaces are
                    // inserted at position 3, which gives "\"AB   \"".
                    int iStr_maxIndex = (sDstVal.Length - 2);
                    if (iDstIndex >= iStr_maxIndex)
                        for (int k = 0; k < (iDstIndex - iStr_maxIndex) + sChar.Length; k++)
                            sDstVal = sDstVal.Insert(iStr_maxIndex + 1, " ");
                    // Negative indexes are rejected only after the padding step. Padding never
                    // runs for them because the comparison above is false.
                    if ((iDstIndex < 0))
                    {
                        m_sim.ReportError("SIM_STRING_DESTINATION_INDEX_OVERFLOW", dDstIndex);
                        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                    }
                }
            }
            string val;
            // The assembled value is the content without its surrounding quotes. For "\"HELLO\"",
            // iDstIndex 1 and character c, it is "H" + "c" + "LLO" = "HcLLO"; in the padded
            // example it is "AB  L".
            if (null == sDstIndexExpr || "" == sDstIndexExpr)
                val = sChar;
            else
                val = sDstVal.Substring(1, iDstIndex) + sChar + sDstVal.Substring(iDstIndex + 2, sDstVal.Length - iDstIndex - 3);
            m_sim.ReportDebugNote("Simulate Store {0} in {1}", val, sDstName);
            return this.SimulateStringVariableAssignation(sDstName, val);
        }

        /// <summary>
        /// Sets to 0 every executor-level variable whose name matches varType and whose first
        /// capture group, parsed as an integer, falls in range. When count is -99999, the range has
        /// no upper limit; otherwise it runs from startInd to startInd + count inclusive, so
        /// startInd 3 with count 2 clears indexes 3, 4 and 5.
        /// </summary>
        protected void ClearSimVariables(int startInd, int count, Regex varType)
        {
            List<COlpUtilSimVariable> varsToClear = new List<COlpUtilSimVariable>();

            // Only m_simVariables is scanned, so local variables with matching names are not
            // cleared here.
            foreach (KeyValuePair<string, COlpUtilSimVariable> kvp in m_simVariables)
            {
                string varName = kvp.Key;
                COlpUtilSimVariable val = kvp.Value;
                Match theMatch = varType.Match(varName);
                if (theMatch != null && theMatch.Success)
                {
                    int iind = COlpUtilMisc.StringToInt(theMatch.Groups[1].Value);
                    if (count != -99999)
                    {
                        if ((startInd <= iind) && (iind <= startInd + count))
                            varsToClear.Add(val);
                    }
                    else if (startInd <= iind)
                        varsToClear.Add(val);
                }
            }
            // The assignments run after the scan, because assigning removes and re-adds entries in
            // the dictionary that was being enumerated.
            for (int i = 0; i < varsToClear.Count; i++)
                SimulateVariableAssignation(varsToClear[i].Name, "0");
        }

        /// <summary>
        /// Sets every executor-level variable whose name matches varType to 0, with no index range
        /// test, and collects them before assigning for the same enumeration reason as the overload
        /// above.
        /// </summary>
        protected void ClearSimVariables(Regex varType)
        {
            List<COlpUtilSimVariable> varsToClear = new List<COlpUtilSimVariable>();

            foreach (KeyValuePair<string, COlpUtilSimVariable> kvp in m_simVariables)
            {
                string varName = kvp.Key;
                COlpUtilSimVariable val = kvp.Value;
                Match theMatch = varType.Match(varName);
                if (theMatch != null && theMatch.Success)
                {
                    varsToClear.Add(val);
                }
            }
            for (int i = 0; i < varsToClear.Count; i++)
                SimulateVariableAssignation(varsToClear[i].Name, "0");
        }

        /// <summary>
        /// Overridable hook for controller-specific assignment syntax; by default it treats the
        /// expression as a standard assignment.
        /// </summary>
        protected internal virtual EnumOlpUtilSimulationStatus SimulateControllerSpecificVariableAssignment(string sVarName, string sExpression)
        {
            return SimulateVariableAssignation(sVarName, sExpression);
        }

        /// <summary>
        /// Assigns the value of a standard-syntax expression to a variable and picks the variable
        /// type from the shape of the expression. It tries, in order: a function call result,
        /// structure fields, a defined data name, a quoted string, a transformation, and finally a
        /// number. Expressions that fail arithmetic evaluation are dropped without a message, and
        /// every path continues with the next step.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateVariableAssignation(string sVarName, string sStdExpression)
        {
            string sStdExpression_org = sStdExpression;
            sStdExpression = RemoveExternalParenth(sStdExpression);

            if (NumberOfFunctionCallsInExpression(sStdExpression) > 0)
            {
                // The variable name is put into the set-variable format while "{0}" is passed back
                // in as text, so the format still holds a placeholder for each extracted call
                // result.
                string sFormat = string.Format(C_STR_SET_VARIABLE_CMD_FMT, sVarName, "{0}");
                StringCollection extractedExpressions;
                // When the command is split into separate commands, those commands carry out the
                // assignment and this call stops.
                if (ExplodeCommandContainingFunctionCalls(sStdExpression, sFormat, out extractedExpressions))
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // if sExpression represents a numeric value - do not need to do anything
            if (COlpUtilMisc.IsNumeric(sVarName) || (COlpUtilMisc.StringToEnumOlpUtilBool(sVarName) != EnumOlpUtilBool.UNDEFINED) || COlpUtilSimTransformationVariable.IsTransformation(sVarName))
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            // SimplifyArrayVariable may rewrite an array element name, for example by resolving
            // its index; a false result skips the assignment.
            if (!SimplifyArrayVariable(ref sVarName))
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            Match theMatch;
            theMatch = C_REGEX_FUNCTION_CALL_EXPRESSION.Match(sStdExpression);
            if ((theMatch != null) && theMatch.Success)
            {
                string functName = theMatch.Groups[1].Value;       // module name
                string parmsStr = theMatch.Groups[2].Value.Trim();  // all function parameters as a whole

                IOlpUtilRobotModuleProcedureAdditionalCallInfo info;

                string[] parmsArr = ExtractFunctionCallParameters(parmsStr, out info);

                // The function call's return value is stored into sVarName by
                // SimulateFunctionCall.
                return SimulateFunctionCall(functName, parmsArr, sVarName, true, info, null);
            }
            else if (IsStructureVariable(sStdExpression))
                return SimulateStructureFieldsAssignment(sStdExpression, sVarName);
            else if (m_sim.RobotSystem.IsNameOfDefinedData(sStdExpression))
            {
                m_sim.ReportDebugNote(C_STR_MSG_VAR_ASSIGNMENT, sVarName, m_sMessageSymbolAssignment, sStdExpression_org, sStdExpression);
                return SimulateDataNameVariableAssignation(sVarName, sStdExpression);
            }

            // Variable names are replaced with their values only after the function-call,
            // structure and data-name checks, so those forms are matched against the unsubstituted
            // text.
            sStdExpression = ReplaceVariables(sStdExpression);
            if (sStdExpression == "")
            {
                m_sim.ReportWarning("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sVarName + m_sMessageSymbolAssignment + sStdExpression_org);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            theMatch = C_REGEX_QUOTED_STRING_EXPRESSION.Match(sStdExpression);
            if ((theMatch != null) && theMatch.Success)
            {
                bool bIsWellFormattedString;

                // A badly formatted string is still stored after the warning, using whatever
                // EvaluateStringExpression returned.
                sStdExpression = EvaluateStringExpression(sStdExpression, out bIsWellFormattedString);
                if (!bIsWellFormattedString)
                {
                    m_sim.ReportWarning("SIM_WRONG_STRING_FORMAT", sStdExpression);
                }
                m_sim.ReportDebugNote(C_STR_MSG_VAR_ASSIGNMENT, sVarName, m_sMessageSymbolAssignment, sStdExpression_org, sStdExpression);
                return SimulateStringVariableAssignation(sVarName, sStdExpression);
            }
            else if (COlpUtilSimTransformationVariable.IsTransformation(sStdExpression))
            {
                m_sim.ReportDebugNote(C_STR_MSG_VAR_ASSIGNMENT, sVarName, m_sMessageSymbolAssignment, sStdExpression_org, sStdExpression);
                return SimulateTransformationVariableAssignation(sVarName, COlpUtilSimTransformationVariable.StringToTxTransformation(sStdExpression));
            }

            // make sure that the expression is a number
            decimal dVal = EvaluateArithmeticExpression(sStdExpression);
            // When the evaluation yields -999999.270471m, nothing is stored and no message is
            // issued.
            if (dVal != -999999.270471m)
            {
                m_sim.ReportDebugNote(C_STR_MSG_VAR_ASSIGNMENT, sVarName, m_sMessageSymbolAssignment, ReplaceEscapeParentheses(sStdExpression_org), dVal.ToString());

                return SimulateDecimalVariableAssignation(sVarName, dVal);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Sets a signal from an expression. If the expression contains function calls, it pushes
        /// two commands: one stores the expression in the temporary variable _dTxDst, and the next
        /// sets the signal from that variable. Otherwise it evaluates the expression here and sends
        /// an int or a double, depending on whether the value is whole.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, string sSignalName, string sStdExpression, bool bIsDefaultControllerInstruction = false)
        {
            // need to parse the expression for any function call. If found - save its output value, and use it further
            if (NumberOfFunctionCallsInExpression(sStdExpression) > 0)
            {
                COlpUtilRoboticCommand[] cmds = new COlpUtilRoboticCommand[2];
                cmds[0] = COlpUtilRoboticCommand.CreateSimSetVariableCommand(m_sim, "_dTxDst", sStdExpression);
                cmds[1] = COlpUtilRoboticCommand.CreateSimSetSignalCommand(m_sim, sSignalName, " _dTxDst");
                m_sim.PushCommandsTraverser(cmds);
            }
            else
            {
                string sExpression = ReplaceVariables(sStdExpression);

                // make sure that the expression is a number
                decimal dVal = EvaluateArithmeticExpression(sExpression);
                if (dVal == -999999.270471m)
                {
                    m_sim.ReportInternalError("SimulateSet : unable to compute signal value");
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
                // For example, 3.0 is sent as the int 3, while 2.5 goes to the double overload.
                if (COlpUtilMath.IsInteger(dVal))
                    return SimulateSendSignal(loc, sSignalName, (int)dVal, bIsDefaultControllerInstruction);
                else
                    return SimulateSendSignal(loc, sSignalName, (double)dVal, bIsDefaultControllerInstruction);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Replaces the named variable with a decimal variable holding val. An existing non-global
        /// variable is removed from the dictionary it was found in and re-added there. A missing
        /// one is added to m_simVariables. A global one is handed to GlobalVariablesHandler without
        /// a change notification.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateDecimalVariableAssignation(string varName, decimal val)
        {
            Dictionary<string, COlpUtilSimVariable> vars;
            bool bIsGlobal;

            COlpUtilSimVariable var = GetSimVariable(ref varName, false, out vars, out bIsGlobal);
            if (var != null)
            {
                if (!bIsGlobal)
                    vars.Remove(varName);
            }
            else
                vars = m_simVariables;
            // When val is -999999.270471m, the old non-global variable has already been removed
            // and no replacement is stored, so the name becomes undefined after the warning.
            if (val == -999999.270471m)
                m_sim.ReportWarning("SIM_INCORRECT_DECIMAL_VARIABLE_VALUE", varName);
            else
            {
                COlpUtilSimDecimalVariable newVar = new COlpUtilSimDecimalVariable(varName, val);
                if (!bIsGlobal)
                {
                    vars.Add(varName, newVar as COlpUtilSimVariable);
                    m_sim.NotifyVariableValueChanged(newVar);
                }
                else
                    m_sim.GlobalVariablesHandler.AddGlobalVariable(newVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Stores a reference to a defined data name as the variable's value, using the same
        /// replace-or-add rules as the decimal assignment.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateDataNameVariableAssignation(string varName, string val)
        {
            Dictionary<string, COlpUtilSimVariable> vars;
            bool bIsGlobal;

            COlpUtilSimVariable var = GetSimVariable(ref varName, false, out vars, out bIsGlobal);
            if (var != null)
            {
                if (!bIsGlobal)
                    vars.Remove(varName);
            }
            else
                vars = m_simVariables;
            COlpUtilSimDataNameVariable newVar = new COlpUtilSimDataNameVariable(varName, val);
            if (!bIsGlobal)
            {
                vars.Add(varName, (newVar as COlpUtilSimVariable));
                m_sim.NotifyVariableValueChanged(newVar);
            }
            else
            {
                m_sim.GlobalVariablesHandler.AddGlobalVariable(newVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        // the source expression may have any boolean operators, but no function calls (if exists, then function calls need to be extracted earlier)
        protected EnumOlpUtilSimulationStatus SimulateAliasVariableAssignation(string sDestVarName, string sExpression)
        {
            // Quoted substrings are swapped for tags first, so that their contents are not seen as
            // variable names or operators; a quote without a closing partner ends the loop and
            // leaves the rest as it is.
            StringCollection extractedExpressionCollection = new StringCollection();
            int iIndStart;
            while ((iIndStart = sExpression.IndexOf('\"')) >= 0)
            {
                int iIndEnd = sExpression.IndexOf('\"', iIndStart + 1);
                if (iIndEnd < 0)
                {
                    break;
                }
                sExpression = this.TagsReplace(sExpression, sExpression.Substring(iIndStart, iIndEnd + 1 - iIndStart), extractedExpressionCollection);
            }
            // Replace true/false expressions with a tag
            int iOffset = 0;
            Match boolMatch = C_REGEX_ISBOOLEAN.Match(sExpression);
            while (boolMatch != null && boolMatch.Success)
            {
                sExpression = this.TagsReplace(sExpression, boolMatch.Index + iOffset, boolMatch.Groups[1].Value,
                  extractedExpressionCollection);
                // Match positions come from the expression as it stood before the loop, so the
                // offset adds 7 minus the match length for every tag already inserted. This
                // assumes each tag is seven characters; replacing a 4-character TRUE moves later
                // matches 3 characters to the right.
                iOffset += (7 - boolMatch.Groups[1].Value.Length);
                boolMatch = boolMatch.NextMatch();
            }

            // Replace logical operators with a tag
            iOffset = 0;
            Match opMatch = C_REGEX_LOGICAL_OPERATORS.Match(sExpression);
            while (opMatch != null && opMatch.Success)
            {
                sExpression = this.TagsReplace(sExpression, opMatch.Index + iOffset, opMatch.Groups[1].Value,
                  extractedExpressionCollection);
                iOffset += (7 - opMatch.Groups[1].Value.Length);
                opMatch = opMatch.NextMatch();
            }

            // now do string replacement of all known alias variables
            string sStdSrcExpress;
            Dictionary<string, COlpUtilSimVariable> vars;
            COlpUtilSimVariable var;
            bool bIsGlobal;
            COlpUtilSimAliasVariable newVar;

            // var names must be in the order of length, longest to shortest, to avoid part of longer var names becoming replaced
            string[] sVarNames = ExtractVariables(sExpression).ToArray();
            foreach (string sVarName in sVarNames)
            {
                var = null;
                sStdSrcExpress = null;
                vars = m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables;
                if (vars.ContainsKey(sVarName))
                {
                    var = vars[sVarName];    // have to get actual value from the current miltidimensional object's array
                    if (var is COlpUtilSimRefVariable)
                    {
                        Dictionary<string, COlpUtilSimVariable> varDict;
                        var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out varDict);
                    }
                }
                // The global dictionary is consulted when no local variable exists or when the
                // local one merely holds its own name, compared case-insensitively.
                if ((var == null) || sVarName.Equals(var.ValueAsString, StringComparison.OrdinalIgnoreCase)) // no reason to use globalvars, if local var has the same name and value
                {
                    vars = m_simVariables;
                    if (vars.ContainsKey(sVarName))
                    {
                        var = vars[sVarName];    // have to get actual value from the current miltidimensional object's array
                        if (var is COlpUtilSimRefVariable)
                        {
                            Dictionary<string, COlpUtilSimVariable> varDict;
                            var = (var as COlpUtilSimRefVariable).GetParentNonRefVariable(out varDict);
                        }
                    }
                }
                // Only alias variables are expanded; other variables stay in the expression as
                // names. Each value is wrapped in parentheses to keep operator precedence, so with
                // alias A = "X OR Y", the text "A AND Z" becomes "(X OR Y) AND Z".
                if (var is COlpUtilSimAliasVariable)
                {
                    Regex theMatch = BuildRegexReplacePatternFromVariableName(sVarName);
                    if (theMatch.IsMatch(sExpression))
                    {
                        sStdSrcExpress = "(" + var.ValueAsString + ")";
                        sExpression = theMatch.Replace(sExpression, sStdSrcExpress);
                    }
                }
            }
            // The destination is resolved only after all replacements, using the same
            // replace-or-add rules as the other typed assignments.
            if (GetSimVariable(ref sDestVarName, false, out vars, out bIsGlobal) != null)
            {
                if (!bIsGlobal)
                    vars.Remove(sDestVarName);
            }
            else
                vars = m_simVariables;

            // The tags are restored before storing, so the alias keeps its original quoted
            // strings, booleans and operators.
            sExpression = TagsRestore(sExpression, extractedExpressionCollection);

            newVar = new COlpUtilSimAliasVariable(sDestVarName, sExpression);
            if (!bIsGlobal)
            {
                vars.Add(sDestVarName, newVar as COlpUtilSimVariable);
                m_sim.NotifyVariableValueChanged(newVar);
            }
            else
                m_sim.GlobalVariablesHandler.AddGlobalVariable(newVar);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// The rotation angles are taken in degrees and converted to radians before the
        /// transformation is built with the given orientation representation.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateTransformationVariableAssignation(string sVarName, double x, double y, double z, double rx, double ry, double rz, EnumOlpUtilOrientationRepresentation eOriRep)
        {
            rx = COlpUtilMath.DegToRad(rx);
            ry = COlpUtilMath.DegToRad(ry);
            rz = COlpUtilMath.DegToRad(rz);
            TxTransformation tr = COlpUtilMath.InitTransformation(x, y, z, rx, ry, rz, eOriRep);
            return SimulateTransformationVariableAssignation(sVarName, tr);
        }

        protected EnumOlpUtilSimulationStatus SimulateTransformationVariableAssignation(string sVarName, TxTransformation tr)
        {
            Dictionary<string, COlpUtilSimVariable> vars;
            bool bIsGlobal;

            COlpUtilSimVariable var = GetSimVariable(ref sVarName, false, out vars, out bIsGlobal);
            if (var != null)
            {
                if (!bIsGlobal)
                    vars.Remove(sVarName);
            }
            else
                vars = m_simVariables;
            // A null transformation is reported as an internal error after any old non-global
            // variable has been removed.
            if (tr == null)
                m_sim.ReportInternalError("COlpUtilCommandExecutor.SimulateTransformationVariableAssignation: incorrect transformation value");
            else
            {
                COlpUtilSimTransformationVariable newVar = new COlpUtilSimTransformationVariable(sVarName, tr);
                if (!bIsGlobal)
                {
                    vars.Add(sVarName, newVar as COlpUtilSimVariable);
                    m_sim.NotifyVariableValueChanged(newVar);
                }
                else
                    m_sim.GlobalVariablesHandler.AddGlobalVariable(newVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        protected EnumOlpUtilSimulationStatus SimulateVectorVariableAssignation(string sVarName, double x, double y, double z)
        {
            TxVector vector = new TxVector(x, y, z);
            return SimulateVectorVariableAssignation(sVarName, vector);
        }

        /// <summary>
        /// Vector assignment follows the same replace-or-add rules as transformation assignment,
        /// and a null vector is reported the same way.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateVectorVariableAssignation(string sVarName, TxVector v)
        {
            Dictionary<string, COlpUtilSimVariable> vars;
            bool bIsGlobal;

            COlpUtilSimVariable var = GetSimVariable(ref sVarName, false, out vars, out bIsGlobal);
            if (var != null)
            {
                if (!bIsGlobal)
                    vars.Remove(sVarName);
            }
            else
                vars = m_simVariables;
            if (v == null)
                m_sim.ReportInternalError("COlpUtilCommandExecutor.SimulateVectorVariableAssignation: incorrect vector value");
            else
            {
                COlpUtilSimVectorVariable newVar = new COlpUtilSimVectorVariable(sVarName, v);
                if (!bIsGlobal)
                {
                    vars.Add(sVarName, newVar as COlpUtilSimVariable);
                    m_sim.NotifyVariableValueChanged(newVar);
                }
                else
                    m_sim.GlobalVariablesHandler.AddGlobalVariable(newVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Starts a FOR loop: it runs the init expression and tests the continue condition once. If
        /// the condition holds, it pushes the loop info so that SimulateEndForLoop can repeat the
        /// body; otherwise it moves the traverser past the matching end block without pushing
        /// anything. When m_bIgnoreLogic is set, the instruction is only logged.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateForLoop(COlpUtilForLoopInfo info)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("FOR logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            info.SimulateInitExpression();
            if (info.EvaluateContinueCondition())
                m_loopAndConditionStack.Push(info);
            else
            {
                // StartLoopRegex and EndLoopRegex let the traverser find the matching end block
                // past nested loops. FAILURE is returned only when that block cannot be found.
                if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(info.StartLoopRegex, info.EndLoopRegex))
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_FOR_BLOCK_NAME);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Ends one FOR loop iteration: it runs the step expression on the innermost open loop and
        /// jumps back to its start while the condition still holds. When the condition fails, it
        /// pops the loop, and execution continues after ENDFOR.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateEndForLoop()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ENDFOR logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", C_STR_ENDFOR_BLOCK_NAME, C_STR_FOR_BLOCK_NAME);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            // The top of the shared stack may hold a condition or another loop type. Anything
            // other than a FOR loop means the ENDFOR does not close the innermost block, and that
            // is reported as a failure.
            COlpUtilForLoopInfo info = m_loopAndConditionStack.Peek() as COlpUtilForLoopInfo;
            if (info == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", C_STR_ENDFOR_BLOCK_NAME, C_STR_FOR_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString());
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            info.SimulateStepExpression();
            if (info.EvaluateContinueCondition())
            {
                // The loop info stays on the stack during the jump, so the next ENDFOR finds it
                // again.
                if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToStartBlock(info.StartLoopRegex, info.EndLoopRegex))
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_ENDFOR_BLOCK_NAME);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else
                m_loopAndConditionStack.Pop();
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Opens an infinite loop by pushing its info onto the shared stack, which is never popped
        /// here, and records the simulation time at which the loop started.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateInfiniteLoop(COlpUtilInfiniteLoopInfo info)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("INFINITE LOOP logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_loopAndConditionStack.Push(info);
            m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
    }
}
