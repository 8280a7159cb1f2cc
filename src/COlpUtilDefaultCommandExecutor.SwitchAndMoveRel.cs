/*
 * Simulates Switch/Case/Default/EndSwitch and Return instructions, rewrites expressions that
 * contain function calls, resolves array variable names and checks condition expressions. Branch
 * handling works on m_loopAndConditionStack, whose top must be a COlpUtilSwitchConditionInfo for
 * every switch instruction. Case and Default either enter a branch, skip forward to the next
 * branch marker, or close the switch once a taken branch has ended. Expression helpers wrap
 * logical operators in '@' markers before ReplaceFunctions and remove them afterwards. The
 * relative-move overloads fill in a default motion type and reference location and end in one of
 * two builders, which shift a dummy location by delta and pass it to SimulateMove.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        #region EXPR

        // COND-SWITCHCASE

        protected EnumOlpUtilSimulationStatus SimulateSwitchCase(string[] caseValues)
        {
            // With logic ignored, the instruction is only reported and the stack is left
            // untouched, so the following lines of every branch are simulated in sequence.
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("CASE logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // A Case is only valid inside an open switch, which must sit on
            // m_loopAndConditionStack; an empty stack means there is no enclosing Switch.
            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", C_STR_SWITCHCASE_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "Case" block - no "Switch" block
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Peek rather than Pop: the switch stays open while its branches are examined. Only
            // the top entry counts, so any loop or condition opened inside a branch must already
            // have been closed.
            COlpUtilSwitchConditionInfo switchInfo = m_loopAndConditionStack.Peek() as COlpUtilSwitchConditionInfo;
            if (switchInfo == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", C_STR_SWITCHCASE_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString()); // Failed to simulate the "Case" block - last block is no "Switch" but "%s"
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Three outcomes. An earlier branch already ran and has now reached this Case, so the
            // switch ends. This Case matches, so its body runs next. Otherwise the traverser skips
            // ahead. Example: switch value 2 with Case 1, Case 2, Case 3: Case 1 skips, Case 2
            // sets the flag and its body runs, Case 3 sees the flag and jumps to the end.
            if (switchInfo.ValidBranchFound)
            {
                // The switch is popped before the jump because the traverser is leaving the block,
                // and later instructions must see the enclosing block on top.
                m_loopAndConditionStack.Pop();
                if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(switchInfo.StartBlockRegex, switchInfo.EndBlockRegex))
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", C_STR_SWITCHCASE_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "Case" block - no matching "EndSwitch" block
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else if (switchInfo.IsCaseBranchValid(caseValues))
            {
                switchInfo.ValidBranchFound = true;
            }
            else
            {
                // Positions the traverser just before the next line matching
                // CaseDefaultEndSwitchRegex, so that Case, Default or EndSwitch is simulated next
                // and decides again. The start and end patterns are passed along with it.
                if (!m_sim.JumpBeforeNextConditionalBranch(switchInfo.CaseDefaultEndSwitchRegex, switchInfo.StartBlockRegex, switchInfo.EndBlockRegex))
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", C_STR_SWITCHCASE_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "Case" block - no matching "EndSwitch" block
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        // COND-SWITCHDEFAULT

        protected EnumOlpUtilSimulationStatus SimulateSwitchDefault()
        {
            // Same checks as a Case, but Default has no values to test.
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("DEFAULT logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", C_STR_SWITCHDEFAULT_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "Default" block - no "Switch" block
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            COlpUtilSwitchConditionInfo switchInfo = m_loopAndConditionStack.Peek() as COlpUtilSwitchConditionInfo;
            if (switchInfo == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", C_STR_SWITCHDEFAULT_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString()); // Failed to simulate the "Default" block - last block is no "Switch" but "%s"
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // If a branch already ran, reaching Default ends it and the switch closes. Otherwise
            // Default is taken unconditionally.
            if (switchInfo.ValidBranchFound)
            {
                m_loopAndConditionStack.Pop();
                if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(switchInfo.StartBlockRegex, switchInfo.EndBlockRegex))
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", C_STR_SWITCHDEFAULT_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "Default" block - no matching "EndSwitch" block
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else
            {
                switchInfo.ValidBranchFound = true;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        // COND-ENDSWITCH

        protected EnumOlpUtilSimulationStatus SimulateEndSwitch()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ENDSWITCH logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // EndSwitch is reached when no branch matched, or when the last branch in the block
            // finished. Both cases simply close the switch.
            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", C_STR_ENDSWITCH_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME); // Failed to simulate the "EndSwitch" block - no "Switch" block
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            COlpUtilSwitchConditionInfo switchInfo = m_loopAndConditionStack.Peek() as COlpUtilSwitchConditionInfo;
            if (switchInfo == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", C_STR_ENDSWITCH_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString()); // Failed to simulate the "EndSwitch" block - last block is no "Switch" but "%s"
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Popping here balances the entry pushed for the switch. Skipping it would leave a
            // stale switch on top for the next Case or loop instruction.
            m_loopAndConditionStack.Pop();

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Jumps the current traverser to its end, passing the block stack along with the block
        /// patterns. A failed jump is reported as a failed Return.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateReturn(Regex regStartBlock, Regex regEndBlock)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("RETURN logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToEnd(m_loopAndConditionStack, regStartBlock, regEndBlock))
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RETURN_NAME);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // When the traverser is flagged as a switch-case dummy operation, one more step is
            // simulated and that traverser is popped. The jump is then repeated on the traverser
            // beneath it, so the Return also leaves the enclosing sequence.
            if (m_sim.CurrentLocationsAndCommandsTraverser.IsSwitchCaseDummyOperation)
            {
                EnumOlpUtilSimulationStatus eSimulationStatus;
                // This step is expected to report PROCESS_NEXT_STEP. Any other status is only
                // logged as an internal error, and the Return continues.
                m_sim.SimulateOneStep(out eSimulationStatus);

                if (eSimulationStatus != EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP)
                {
                    m_sim.ReportInternalError("COlpUtilDefaultCommandExecutor.SimulateReturn: next simulation step did not return PROCESS_NEXT_STEP");
                }

                // After this pop, CurrentLocationsAndCommandsTraverser refers to the underlying
                // traverser, which the second JumpToEnd acts on.
                m_sim.PopCurrentLocationsAndCommandsTraverser();

                if (!m_sim.CurrentLocationsAndCommandsTraverser.JumpToEnd(m_loopAndConditionStack, regStartBlock, regEndBlock))
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RETURN_NAME);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        protected EnumOlpUtilSimulationStatus SimulateReturn(string sStdExpression, Regex regStartBlock, Regex regEndBlock)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("RETURN logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The return variable is read before the jump, because SimulateReturn may pop the
            // current traverser and the property would then belong to another one.
            string sRetVarName = m_sim.CurrentLocationsAndCommandsTraverser.ReturnVariable;

            // The ignore-logic check inside SimulateReturn cannot trigger here, since it was
            // already handled above.
            if (SimulateReturn(regStartBlock, regEndBlock) == EnumOlpUtilSimulationStatus.FAILURE)
            {
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Without a return variable the expression is discarded. Otherwise the value is
            // assigned after the jump, to the variable name with C_STR_RETURN_PREFIX prepended.
            if (sRetVarName != null)
            {
                return SimulateVariableAssignation(C_STR_RETURN_PREFIX + sRetVarName, sStdExpression);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Packs loc at index 0 and command at index 1 for SimulateCommandAfterDelayStep2, which
        /// SimulateWaitTime is given as the callback after the delay. WAIT_CALLBACK tells the
        /// caller not to advance to the next step yet.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateCommandAfterDelay(COlpUtilLocation loc, double dDelay, bool bForceFullArrival, COlpUtilRoboticCommand command)
        {
            System.Collections.ArrayList arrayData = new System.Collections.ArrayList();
            arrayData.Add(loc);
            arrayData.Add(command);

            SimulateWaitTime(loc, dDelay, bForceFullArrival, new OlpUtilOnTuneEventDelegate(SimulateCommandAfterDelayStep2), arrayData);

            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

		#endregion EXPR

		#region SIM

		/// <summary>
		/// Returns false when the robot system has no modules handler. Otherwise it reports whether
		/// a procedure named procName is found, with null as the second lookup argument.
		/// </summary>
		protected bool DoesRobotModuleProcedureExist(string procName)
        {
			if (m_sim.RobotSystem.RobotModulesHandler == null)
			{
				return false;
			}

            return (m_sim.RobotSystem.RobotModulesHandler.GetProcedureByName(procName, null) != null);
        }

        // return the number of function calls in a logical expression (i.e., by splitting the expression at the logical operators
        protected int NumberOfFunctionCallsInExpression(string sExpression)
        {
            // keep this because the expression is changed !!! 
            sExpression = C_REGEX_LOGICAL_OPERATORS.Replace(sExpression, "@$1@");

            // With every logical operator wrapped in '@', each match of
            // C_REGEX_FUNCTION_CALL_INSIDE_COMMAND counts as one call.
            MatchCollection mc = C_REGEX_FUNCTION_CALL_INSIDE_COMMAND.Matches(sExpression);
            if (mc != null)
            {
                return mc.Count;
            }

            return 0;
        }

        /// <summary>
        /// Trims the call, prefixes "__" and turns spaces, operators, brackets, braces, commas,
        /// '@', '§', backslash, quotes and dots into '_'. Example: "f(a, b)" becomes "__f(a, b)"
        /// and then "__f_a__b_". The method is virtual, so derived executors can produce other
        /// names.
        /// </summary>
        protected virtual string CreateDummyLocalVarName(string sCall)
        {
            return ("__" + sCall.Trim()).Replace(' ', '_').Replace('-', '_').Replace('+', '_').Replace('*', '_').Replace('/', '_').Replace('(', '_').Replace(')', '_').Replace(',', '_').Replace('[', '_').Replace(']', '_').Replace('{', '_').Replace('}', '_').Replace('@', '_').Replace('\u00A7', '_').Replace('\\', '_').Replace('\"', '_').Replace('.', '_');
        }

        // If a robot command contains an expression with function calls, we have to move these function to their own commands.
        protected bool ExplodeCommandContainingFunctionCalls(string sExpr, string sCommandFmt, out StringCollection traverserStrings)
        {
            // traverserStrings stays null whenever the method returns false.
            traverserStrings = null;

            StringCollection sc = new StringCollection();

            // keep this because the expression is changed !!! 
            sExpr = C_REGEX_LOGICAL_OPERATORS.Replace(sExpr, "@$1@");

            // ReplaceFunctions rewrites sExpr and collects the extracted call commands into sc.
            // Set-variable commands pass 1 and all other commands pass 2.
            if (sCommandFmt.StartsWith(C_STR_SET_VARIABLE))
            {
                sExpr = ReplaceFunctions(sExpr, 1, sc);
            }
            else
            {
                sExpr = ReplaceFunctions(sExpr, 2, sc);
            }

            // Strips the '@' markers again so the rebuilt command carries the operators in their
            // normal form.
            sExpr = C_REGEX_LOGICAL_OPERATORS_WITH_AT_BRACKETS.Replace(sExpr, "$1");

            // No call was extracted, so the caller keeps the command as it is.
            if (sc.Count == 0)
            {
                return false;
            }

            // The copy holds only the extracted call commands, taken before the rewritten command
            // is appended.
            traverserStrings = COlpUtilMisc.DuplicateStringCollection(sc);

            // The rewritten expression fills {0} of sCommandFmt. The original command therefore
            // runs last, after the commands that compute its calls.
            sc.Add(string.Format(sCommandFmt, sExpr));

            // The new traverser shares the current LocalSimVariables, so values set by the
            // extracted commands are visible to the final command.
            m_sim.PushCommandsTraverser(sc, false, m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables);

            return true;
        }

        protected bool SimplifyArrayVariable(ref string sVarName)
        {
            // Cleared on every top-level call. SimplifyArrayVariableLoop compares each rewrite
            // with the previous one to stop endless recursion.
            m_sSimplifyArrayOldName = null; // cycle detection 
            return SimplifyArrayVariableLoop(ref sVarName);
        }

        /// <summary>
        /// Two phases. First, the index captured by C_REGEX_ARRAY_VARIABLE is fixed up if
        /// IsExpressionBracketsValid rejects it, and its variables are replaced. If the resulting
        /// name is a robot signal, it is kept. Otherwise each comma-separated index is simplified
        /// as an expression. Returns false only for a detected cycle, a failed nested
        /// simplification or a syntax error.
        /// </summary>
        private bool SimplifyArrayVariableLoop(ref string sVarName)
        {
            Match mc;
            // we have to find the matching bracket index expression
            if ((mc = C_REGEX_ARRAY_VARIABLE.Match(sVarName)) != null && mc.Success)
            {
                string slotvariable = mc.Groups[1].Value;

                string slotindex;
                if (!IsExpressionBracketsValid(slotindex = mc.Groups[2].Value))
                {
                    // A rejected index with no opening bracket is left as it is and counted as
                    // success.
                    if (slotindex.IndexOf(m_cArrayOpen) < 0) // no bracket 
                    {
                        return true;
                    }

                    int nobracket_cnt = 0;
                    int idx_find = 0;
                    int slotvariable_length = sVarName.Length;
                    int idx_st = 0;
                    int idx_end = 0;

                    // The scan starts at position 1, and idx_st of 0 means no opening bracket has
                    // been seen yet. It stops at the closing bracket that returns the depth to
                    // zero. Example: "a[b[1]]" gives idx_st 1 and idx_end 6, so slotindex becomes
                    // "b[1]".
                    idx_find = 1;

                    while (idx_find < slotvariable_length)
                    {
                        char chr = sVarName[idx_find];

                        if (chr == m_cArrayOpen)
                        {
                            if (idx_st == 0)
                            {
                                idx_st = idx_find;
                            }
                            nobracket_cnt++;
                        }
                        else if (chr == m_cArrayClose)
                        {
                            nobracket_cnt--;

                            idx_end = idx_find;

                            if (nobracket_cnt <= 0)
                            {
                                break;
                            }
                        }

                        idx_find++;
                    }
                    // A name whose brackets never balance is left unchanged and reported as
                    // success.
                    if (nobracket_cnt != 0)
                    {
                        return true;
                    }
                    slotindex = sVarName.Substring(idx_st + 1, idx_end - idx_st - 1);

                    // The inner index is simplified first, so nested array references inside it
                    // are resolved before its variables are replaced.
                    if (!SimplifyArrayVariableLoop(ref slotindex))
                    {
                        return false;
                    }

                    slotindex = ReplaceVariables(slotindex);

                    // The text after the matched closing bracket is kept, and the whole name is
                    // matched again on the recursive call.
                    sVarName = slotvariable + "[" + slotindex + "]" + sVarName.Substring(idx_end + 1);

                    // An identical result to the previous pass means another pass changes nothing,
                    // so the recursion ends with false.
                    if (sVarName == m_sSimplifyArrayOldName)
                    {
                        return false; // cycle detected !!!
                    }

                    m_sSimplifyArrayOldName = sVarName; // cycle detection

                    return SimplifyArrayVariableLoop(ref sVarName);
                }

                // Group 3 holds an optional trailing part. When it exists and the index contains a
                // bracket, ExtractNestedArrayIndex adjusts both parts by reference before their
                // variables are replaced.
                string threedimension = mc.Groups[3].Value;

                // OLPSIM-615 !!!! optional three dimension array access !!!
                if (threedimension != "")
                {
                    if (slotindex.IndexOf(m_cArrayOpen) >= 0) // bracket inside 
                    {
                        ExtractNestedArrayIndex(ref slotindex, ref threedimension);
                    }
                    threedimension = ReplaceVariables(threedimension);
                }

                slotindex = ReplaceVariables(slotindex);

                sVarName = String.Format("{0}{1}{2}{3}{4}", slotvariable, m_sArrayOpen, slotindex, m_sArrayClose, threedimension);
            }

            // A name that resolves to a robot signal is returned without simplifying its index
            // expressions.
            if (m_sim.RobotSystem.GetSignalByName(sVarName) != null)
            {
                return true;
            }

            if ((mc = C_REGEX_ARRAY_VARIABLE.Match(sVarName)) != null && mc.Success)
            {
                string slotvariable = mc.Groups[1].Value;

                string[] slotindices;

                string slotindex;
                // In this second phase an index still rejected by IsExpressionBracketsValid is
                // accepted unchanged.
                if (!IsExpressionBracketsValid(slotindex = mc.Groups[2].Value))
                {
                    return true;
                }

                string threedimension = mc.Groups[3].Value;

                // OLPSIM-615 !!!! optional three dimension array access !!!
                if (threedimension != "")
                {
                    if (slotindex.IndexOf(m_cArrayOpen) >= 0) // bracket inside 
                    {
                        ExtractNestedArrayIndex(ref slotindex, ref threedimension);
                    }
                }

                // Indices are split on commas and simplified one by one. Empty entries stay empty
                // but keep their comma, so "1,,2" keeps three slots.
                slotindices = slotindex.Trim().Split(',');
                slotindex = string.Empty;

                for (int slotindices_idx = 0; slotindices_idx < slotindices.Length; slotindices_idx++)
                {
                    string idexpr = slotindices[slotindices_idx];

                    if (!idexpr.Equals(""))
                    {
                        // Any index that cannot be simplified fails the whole name with a syntax
                        // error that names sVarName.
                        if (!SimplifyExpression(ref idexpr))
                        {
                            m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sVarName);
                            return false;
                        }
                    }

                    if (slotindices_idx > 0)
                    {
                        slotindex += ",";
                    }

                    slotindex += idexpr;
                }

                sVarName = String.Format("{0}{1}{2}{3}{4}", slotvariable, m_sArrayOpen, slotindex, m_sArrayClose, threedimension);
            }

            return true;
        }

        #endregion SIM

        protected bool IsWellFormedConditionExpression(string sStandardExpression, Regex rBoolParam, Regex rNumericParam)
        {
            // Null or empty text is never a well-formed condition.
            if (sStandardExpression == null || sStandardExpression == string.Empty)
                return false;

            // keep this because the expression is changed !!! 
            sStandardExpression = C_REGEX_LOGICAL_OPERATORS.Replace(sStandardExpression, "@$1@");

            StringCollection sc = new StringCollection();
            // Function calls are replaced first, and sc is then discarded, so only the remaining
            // expression text is parsed and typed.
            sStandardExpression = ReplaceFunctions(sStandardExpression, 2, sc);

            sStandardExpression = C_REGEX_LOGICAL_OPERATORS_WITH_AT_BRACKETS.Replace(sStandardExpression, "$1");

            bool bExpressionIsWellFormed = false;

            try
            {
                COlpUtilExprBuilder exprBuilder = new COlpUtilExprBuilder(sStandardExpression, m_sim);
                COlpUtilExpr expr = exprBuilder.GetExpression();
                if (expr != null)
                {
                    // The expression counts as a condition only if its type, judged with the two
                    // parameter patterns, is BOOL or BOOLNUMERIC. Any exception while building or
                    // typing it is treated as not well-formed.
                    EnumOlpUtilExpressionType eExprType = expr.GetExpressionType(rBoolParam, rNumericParam);
                    if ((eExprType == EnumOlpUtilExpressionType.BOOL) || (eExprType == EnumOlpUtilExpressionType.BOOLNUMERIC))
                    {
                        bExpressionIsWellFormed = true;
                    }
                }
            }
            catch
            {
                bExpressionIsWellFormed = false;
            }

            return bExpressionIsWellFormed;
        }

        // Checks whether sModuleName is the name of a Pro{OLP} procedure (macro), and if so which kind. 
        protected EnumOlpUtilCalledModuleType GetCalledModuleType(string sModuleName)
        {
            // Checks run in a fixed order and the first hit wins. A name that is both a macro and
            // a robotic program is reported as MACRO.
            if (DoesMacroExist(sModuleName))
            {
                return EnumOlpUtilCalledModuleType.MACRO;
            }

            if (DoesRobotModuleProcedureWithoutParameterExist(sModuleName))
            {
                return EnumOlpUtilCalledModuleType.ROBOT_MODULE;
            }

            if (GetCalledOperationByNameInCell(sModuleName) != null)
            {
                return EnumOlpUtilCalledModuleType.ROBOTIC_OPERATION;
            }

            if (GetCalledRoboticProgramByNameInCell(sModuleName) != null)
            {
                return EnumOlpUtilCalledModuleType.ROBOTIC_PROGRAM;
            }

            return EnumOlpUtilCalledModuleType.UNDEFINED;
        }

        protected EnumOlpUtilSimulationStatus SimulateMove(COlpUtilLocation loc, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // Uses the simulator's current motion type.
            return SimulateMove(m_sim.CurrentMotionType, loc, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // Offset-only overloads wrap the vector in a TxTransformation with a zero RPY_XYZ
            // rotation and delegate.
            return SimulateMoveRelBase(new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // Without an explicit motion type, the current simulated location's type is used, or
            // P2P_ND when there is none.
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelBase(m_sim.CurrentSimulatedLocation.RrsMotionType, delta, motionParams, m_sim.CurrentSimulatedLocation);
            }

            return SimulateMoveRelBase(TxRRSMotionType.P2P_ND, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxRRSMotionType motionType, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelBase(motionType, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxRRSMotionType motionType, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelBase(motionType, m_sim.CurrentSimulatedLocation, delta, motionParams, step);
            }

            // With no current simulated location, a dummy location placed at the robot TCPF's
            // current absolute location serves as the reference.
            COlpUtilLocation loc = m_sim.GetCreateDummyRelMoveLocation(step);
            loc.AbsoluteLocation = m_sim.RobotSystem.TCPF.AbsoluteLocation;
            return SimulateMoveRelBase(motionType, loc, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(COlpUtilLocation refLoc, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelBase(refLoc, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(COlpUtilLocation refLoc, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelBase(m_sim.CurrentSimulatedLocation.RrsMotionType, refLoc, delta, motionParams, step);
            }

            return SimulateMoveRelBase(TxRRSMotionType.P2P_ND, refLoc, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxRRSMotionType motionType, COlpUtilLocation refLoc, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelBase(motionType, refLoc, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelBase(TxRRSMotionType motionType, COlpUtilLocation refLoc, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // The dummy location is obtained for this step, then receives parameters from the
            // current simulated location, or from refLoc when there is none.
            COlpUtilLocation newLoc = m_sim.GetCreateDummyRelMoveLocation(step);

            if (m_sim.CurrentSimulatedLocation != null)
            {
                CopyLocationParameters(m_sim.CurrentSimulatedLocation, newLoc, true);
            }
            else
            {
                CopyLocationParameters(refLoc, newLoc, true);
            }
            // When the reference is itself the dummy location returned for the same step, its
            // position is already in place, so CopyPosition is skipped.
            if (!newLoc.Equals(refLoc))
            {
                newLoc.CopyPosition(refLoc);
            }
            newLoc.RrsMotionType = motionType;

            // Each parameter value has its variables replaced and is applied through
            // m_roboticParametersEditor. A case-insensitive "null" clears the parameter, and
            // entries whose key is not a string are skipped.
            if (motionParams != null && motionParams.Count > 0)
            {
                m_roboticParametersEditor.Init(newLoc);
                foreach (DictionaryEntry entry in motionParams)
                {
                    string pname = entry.Key as string;
                    string pvalue = entry.Value as string;

                    pvalue = ReplaceVariables(pvalue);
                    if (pvalue.ToLower() == "null") // IRELscript NULL
                    {
                        pvalue = null;
                    }

                    if (pname != null)
                    {
                        m_roboticParametersEditor.OnComplexValueChanged(pname, pvalue);
                    }
                }
            }

            COlpUtilWorkToolOrFrame rf;
            rf = newLoc.ReframeForCoords;
            // Shift applies delta relative to the absolute location of the location's reframe. The
            // RelTool path uses SelfShift instead, which needs no frame.
            newLoc.Shift(delta, rf.AbsoluteLocation);

            // The dummy location is named from the "RelBase" prefix, the reference location and
            // delta before the move is simulated.
            AssignMoveRelLocationName(newLoc, "RelBase", refLoc, delta);
            return SimulateMove(newLoc, EnumOlpUtilBool.UNDEFINED);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelTool(new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelTool(m_sim.CurrentSimulatedLocation.RrsMotionType, delta, motionParams, m_sim.CurrentSimulatedLocation);
            }

            return SimulateMoveRelTool(TxRRSMotionType.P2P_ND, delta, motionParams, step);
        }

        public EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxRRSMotionType motionType, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelTool(motionType, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxRRSMotionType motionType, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelTool(motionType, m_sim.CurrentSimulatedLocation, delta, motionParams, step);
            }

            COlpUtilLocation loc = m_sim.GetCreateDummyRelMoveLocation(step);
            loc.AbsoluteLocation = m_sim.RobotSystem.TCPF.AbsoluteLocation;
            return SimulateMoveRelTool(motionType, loc, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(COlpUtilLocation refLoc, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelTool(refLoc, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(COlpUtilLocation refLoc, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelTool(m_sim.CurrentSimulatedLocation.RrsMotionType, refLoc, delta, motionParams, step);
            }

            return SimulateMoveRelTool(TxRRSMotionType.P2P_ND, refLoc, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxRRSMotionType motionType, COlpUtilLocation refLoc, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelTool(motionType, refLoc, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        /// <summary>
        /// sDummyMoveRelLocationPrefix names the dummy location. RelFrame passes "RelFrame" so its
        /// moves are named apart from RelTool moves.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateMoveRelTool(TxRRSMotionType motionType, COlpUtilLocation refLoc, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step, string sDummyMoveRelLocationPrefix = "RelTool")
        {
            COlpUtilLocation newLoc = m_sim.GetCreateDummyRelMoveLocation(step);

            if (m_sim.CurrentSimulatedLocation != null)
            {
                CopyLocationParameters(m_sim.CurrentSimulatedLocation, newLoc, true);
            }
            else
            {
                CopyLocationParameters(refLoc, newLoc, true);
            }
            if (!newLoc.Equals(refLoc))
            {
                newLoc.CopyPosition(refLoc);
            }
            newLoc.RrsMotionType = motionType;

            if (motionParams != null && motionParams.Count > 0)
            {
                m_roboticParametersEditor.Init(newLoc);
                foreach (DictionaryEntry entry in motionParams)
                {
                    string pname = entry.Key as string;
                    string pvalue = entry.Value as string;

                    pvalue = ReplaceVariables(pvalue);
                    if (pvalue.ToLower() == "null") // IRELscript NULL
                    {
                        pvalue = null;
                    }

                    if (pname != null)
                    {
                        m_roboticParametersEditor.OnComplexValueChanged(pname, pvalue);
                    }
                }
            }

            // SelfShift applies delta relative to newLoc itself, after the position has been
            // copied from refLoc.
            newLoc.SelfShift(delta);

            AssignMoveRelLocationName(newLoc, sDummyMoveRelLocationPrefix, refLoc, delta);
            return SimulateMove(newLoc, EnumOlpUtilBool.UNDEFINED);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelFrame(TxFrame reframe, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelFrame(reframe, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelFrame(TxFrame reframe, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMoveRelFrame(m_sim.CurrentSimulatedLocation.RrsMotionType, reframe, delta, motionParams, step);
            }

            return SimulateMoveRelFrame(TxRRSMotionType.P2P_ND, reframe, delta, motionParams, step);
        }

        protected EnumOlpUtilSimulationStatus SimulateMoveRelFrame(TxRRSMotionType motionType, TxFrame reframe, TxVector offset, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMoveRelFrame(motionType, reframe, new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ), motionParams, step);
        }

        /// <summary>
        /// The reference is a dummy location placed at the frame's absolute location. The RelTool
        /// builder then shifts relative to it, and no current simulated location is consulted for
        /// the reference.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateMoveRelFrame(TxRRSMotionType motionType, TxFrame reframe, TxTransformation delta, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            COlpUtilLocation loc = m_sim.GetCreateDummyRelMoveLocation(step);
            loc.AbsoluteLocation = reframe.AbsoluteLocation;
            return SimulateMoveRelTool(motionType, loc, delta, motionParams, step, "RelFrame");
        }
    }
}
