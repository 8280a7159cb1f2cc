/*
 * Evaluates controller-program expressions and schedules signal and wait actions for the robot
 * simulation, as one part of COlpUtilDefaultCommandExecutor. ReplaceVariables rewrites an
 * expression by substituting simulation variables, vector and transformation components and single
 * string characters, and then built-in keywords. It looks in the current traverser's local scope
 * first, then global variables, then global aliases, and keeps quoted text and boolean or logical
 * tokens behind tags in saTagsStore until the end. The wait-signal methods run that substitution,
 * then either expand an expression with function calls into a pushed WHILE command block, or hand
 * the expression to m_sim to be checked at, or after full arrival at, a location. The wait-time,
 * send-signal and pulse methods pack their arguments into an ArrayList in a fixed order, let m_sim
 * call a Step2 callback at the location, and are gated by m_eIgnoreSignalsMode and by whether the
 * instruction is a default controller instruction.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

using Microsoft.Win32;

using System.Collections.Concurrent;
using System.Reflection.Emit;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Default implementation of command executions skeleton
    /// </summary>
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Used mainly for evaluation test expressions, replaces the simulation variables 
        /// in an expression by their values
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public virtual string ReplaceVariables(string expression)
        {
            // First, some updates on syntax, empty brackets, etc.
            // remove brackets from expressions where not needed
            expression = C_REGEX_BRACKET_SPACE.Replace(RemoveExternalParenth(expression), "");

            // Remove string tags store
            StringCollection saTagsStore = new StringCollection();
            
            // If expression doesn't include any char, nothing to replace in here; if a number or boolean return as is
            // We also check for transformation remarks -X90, -Y, -Z
            if (!C_REGEX_CONTAINS_CHAR.IsMatch(expression) || COlpUtilMisc.IsNumeric(expression) || COlpUtilMisc.IsBoolean(expression) || COlpUtilSimTransformationVariable.IsTransformation(expression)) return expression;

            // Some values are used with "" string brackets; remove text in there during pasing
            int iPosQuote;
            // Each pass takes the first remaining double quote and its closing partner and hands
            // the whole quoted span, quotes included, to TagsReplace with saTagsStore, then
            // searches again from the start of the updated expression. An opening quote with no
            // closing partner ends the loop and leaves the rest of the text as it is.
            while ((iPosQuote = expression.IndexOf('"')) >= 0)
            {
                int iEndPosQuote = expression.IndexOf('"', iPosQuote + 1);
                if (iEndPosQuote >= 0)
                    expression = TagsReplace(expression, expression.Substring(iPosQuote, iEndPosQuote - iPosQuote + 1), saTagsStore);
                else
                    break;
            }

            // First iteration, check if we don't have special cases
            // Removed special each instances, keep the same order
            int iIndexShift = 0;
            // Boolean literals matched by C_REGEX_ISBOOLEAN are tagged before variables are
            // extracted, so they are not looked up as variable names. Match indexes refer to the
            // string as it was when matching began, so iIndexShift adds up the length change of
            // each earlier replacement, counted as 7 minus the matched text length, to place the
            // later replacements.
            Match mtch = C_REGEX_ISBOOLEAN.Match(expression);
            while (mtch != null && mtch.Success)
            {
                expression = TagsReplace(expression, mtch.Index + iIndexShift, mtch.Groups[1].Value, saTagsStore);
                iIndexShift += 7 - mtch.Groups[1].Value.Length;

                mtch = mtch.NextMatch();
            }
            iIndexShift = 0;
            // Same tagging pass for logical operator words; iIndexShift is reset because this
            // matching starts over on the already updated expression.
            mtch = C_REGEX_LOGICAL_OPERATORS.Match(expression);
            while (mtch != null && mtch.Success)
            {
                expression = TagsReplace(expression, mtch.Index + iIndexShift, mtch.Groups[1].Value, saTagsStore);
                iIndexShift += 7 - mtch.Groups[1].Value.Length;

                mtch = mtch.NextMatch();
            }

            bool bMaybeMore;
            // Repeats while the previous pass inserted a non-null value, because an inserted value
            // can itself contain variable names that only a new pass will find.
            do
            {
                // Some variables are defined with "index definition arrays" in the expression, e.g.
                //{ TIME #10 
                //  int a 
                //  TIME #20 
                //  
                //   SetVar a = 1 + TIME[#10]
                //}OP 10
                List<KeyValuePair<string, string>> lstNewVariables = new List<KeyValuePair<string, string>>();
                // ReplaceArrays rewrites indexed array references and reports any new name and
                // value pairs in lstNewVariables. Each value is passed through TagsRestore with
                // the same tag store before SimulateVariableAssignation receives it, so the
                // assignment gets the text as it stood before tagging.
                expression = ReplaceArrays(expression, 1, lstNewVariables);
                if (lstNewVariables.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kvParse in lstNewVariables)
                    {
                        string sArrayValue = TagsRestore(kvParse.Value, saTagsStore);
                        SimulateVariableAssignation(kvParse.Key, sArrayValue);
                    }
                }

                // Go through all variables in expression
                bMaybeMore = false;
                // The variable list is extracted once per pass; after a substitution the foreach
                // is left with break, so the next pass extracts a fresh list from the rewritten
                // expression.
                List<string> saAllSimVars = ExtractVariables(expression);
                foreach (string variable in saAllSimVars)
                {
                    // sValue stays null unless a string element or vector or transformation
                    // component lookup supplies it; a null sValue later means the whole value of
                    // the variable is used.
                    COlpUtilSimVariable simVar = null;
                    string sValue = null;

                    // Check context variables first
                    Dictionary<string, COlpUtilSimVariable> dicSimVariables = m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables;
                    // Names in the local scope of the current traverser win over globals. A
                    // reference variable is followed to its non-reference parent, so the parent's
                    // value is the one that gets substituted.
                    if (dicSimVariables.ContainsKey(variable))
                    {
                        simVar = dicSimVariables[variable];
                        if (simVar is COlpUtilSimRefVariable)
                        {
                            Dictionary<string, COlpUtilSimVariable> dummyDict;
                            simVar = (simVar as COlpUtilSimRefVariable).GetParentNonRefVariable(out dummyDict);
                        }
                    }
                    else
                    {
                        // Check if it's special statice strings, vectors or transformations format e.g. 
                        // variableX[#0], variableY.X, #transformation.X
                        simVar = CheckSpecialVariable(dicSimVariables, variable, out sValue);
                    }

                    // A name that did not resolve locally, or whose value equals its own name
                    // ignoring case, is not taken from the local scope; it is then tried as a
                    // signal, then in m_simVariables, then as a global alias.
                    if (simVar == null || variable.Equals(simVar.ValueAsString, StringComparison.OrdinalIgnoreCase))
                    {
                        // A signal name is tagged rather than replaced, so no value is inserted
                        // for it here and later passes do not look it up again. If letters remain
                        // the next variable is processed; otherwise the expression is restored and
                        // returned at once, skipping the keyword substitutions at the end of the
                        // method.
                        if (RobotSystem.IsSignalName(variable))
                        {
                            // Signal
                            expression = TagsReplace(expression, variable, saTagsStore);

                            if (C_REGEX_CONTAINS_CHAR.IsMatch(expression)) continue;

                            return TagsRestore(expression, saTagsStore);
                        }

                        // Else, we check for variable globally
                        sValue = null;
                        // The global table m_simVariables is searched next, with the same
                        // reference following and special element checks as the local table.
                        dicSimVariables = m_simVariables;
                        if (dicSimVariables.ContainsKey(variable))
                        {
                            simVar = dicSimVariables[variable];
                            if (simVar is COlpUtilSimRefVariable)
                            {
                                Dictionary<string, COlpUtilSimVariable> dummyDict;
                                simVar = (simVar as COlpUtilSimRefVariable).GetParentNonRefVariable(out dummyDict);
                            }
                        }
                        else
                        {
                            // Check if it's special statice strings, vectors or transformations format e.g. 
                            // variableX[#0], variableY.X, #transformation.X
                            simVar = CheckSpecialVariable(dicSimVariables, variable, out sValue);
                        }

                        // if not there, it may be a global alias, look for it
                        if (simVar == null && m_sim.GlobalVariablesHandler != null)
                        {
                            // Only a COlpUtilSimAliasVariable is accepted from the global
                            // variables handler; any other kind it returns is discarded and the
                            // name stays unresolved.
                            simVar = m_sim.GlobalVariablesHandler.GetGlobalVariable(variable);
                            if (simVar != null && !(simVar is COlpUtilSimAliasVariable)) simVar = null;
                        }

                        // Ultimately we were not able to de-ref, go to the next variable
                        if (simVar == null || variable.Equals(simVar.ValueAsString, StringComparison.OrdinalIgnoreCase)) continue;
                    }

                    // Replace only pertinent end variables
                    Regex regex = BuildRegexReplacePatternFromVariableName(variable);
                    // The pattern from BuildRegexReplacePatternFromVariableName decides both
                    // whether the name is present and what gets replaced; when it does not match,
                    // the next variable is tried.
                    if (regex.IsMatch(expression))
                    {
                        // Use the variable value when no element value was found
                        if (sValue == null) sValue = simVar.ValueAsString;

                        // A variable whose value string is null is simply removed from the
                        // expression.
                        if (sValue == null)
                        {
                            expression = regex.Replace(expression, "");
                        }
                        else
                        {
                            // First, exclude quoted strings from the value
                            if (simVar is COlpUtilSimStringVariable || simVar is COlpUtilSimAliasVariable)
                            {
                                // Quoted pieces inside a string or alias value are tagged before
                                // the value is inserted, so their text is not taken for variable
                                // names in the next pass and is restored at the end. An alias
                                // value is then wrapped in parentheses, so an alias holding a + b
                                // used in x * ALIAS gives x * (a + b) and keeps its grouping.
                                mtch = C_REGEX_QUOTED_STRING.Match(sValue);
                                while (mtch != null && mtch.Success)
                                {
                                    sValue = TagsReplace(sValue, mtch.Groups[1].Value, saTagsStore);

                                    mtch = mtch.NextMatch();
                                }
                            }

                            // Aliases are only parsed as expressions
                            if (simVar is COlpUtilSimAliasVariable)
                            {
                                // Fix the value for problems when changing from non-expression to expression 
                                sValue = "(" + sValue + ")";
                            }

                            // Replace the variable by its value
                            expression = regex.Replace(expression, sValue);

                            // Remove first string tags again, possible updates from variable deref
                            mtch = C_REGEX_ISBOOLEAN.Match(expression);
                            // Only the first boolean match is tagged again, since the inserted
                            // value may bring a new boolean literal. Logical operators are
                            // retagged only after an alias was inserted, because an alias value is
                            // treated as an expression.
                            if (mtch != null && mtch.Success)
                                expression = TagsReplace(expression, mtch.Groups[1].Value, saTagsStore);

                            // Remove first string tags again, possible updates from variable deref
                            if (simVar is COlpUtilSimAliasVariable)
                            {
                                mtch = C_REGEX_LOGICAL_OPERATORS.Match(expression);
                                if (mtch != null && mtch.Success)
                                    expression = TagsReplace(expression, mtch.Groups[1].Value, saTagsStore);
                            }

                            // Asks for another pass because the inserted value may hold further
                            // variable names.
                            bMaybeMore = true;
                        }

                        // With letters still present the foreach is abandoned so the next do-while
                        // pass works on the new text. With none left the result is restored and
                        // returned at once, without the keyword substitutions below.
                        if (C_REGEX_CONTAINS_CHAR.IsMatch(expression)) break;

                        return TagsRestore(expression, saTagsStore);
                    }
                }
            } while (bMaybeMore);

            // Do the last restore now
            expression = TagsRestore(expression, saTagsStore);

            // Special keywords for evaluation
            if (expression.Contains(C_STR_SIM_VAR_AUTO_TEACH))
            {
                // Boolean options are written as TRUE or FALSE, from bool.ToString upper-cased
                // with the invariant culture; the same applies to the boolean keywords that
                // follow.
                expression = expression.Replace(C_STR_SIM_VAR_AUTO_TEACH, m_sim.AutoTeach.ToString().ToUpperInvariant());
            }
            if (expression.Contains(C_STR_SIM_VAR_MOVE_TO_SINGLE_LOCATION))
            {
                bool b = m_sim.IsMotionToSingleLocation;
                expression = expression.Replace(C_STR_SIM_VAR_MOVE_TO_SINGLE_LOCATION, b.ToString().ToUpperInvariant());
            }
            if (expression.Contains(C_STR_SIM_VAR_LINE_SIMULATION))
            {
                bool b = m_sim.IsLineSimulation;
                expression = expression.Replace(C_STR_SIM_VAR_LINE_SIMULATION, b.ToString().ToUpperInvariant());
            }
            // This is the same literal keyword written into the timeout IF line built by
            // SimulateWaitSignals, and it is replaced by the engine's current simulation time
            // formatted with COlpUtilMisc.DoubleToString.
            if (expression.Contains("${CurrentSimulationTime}"))
            {
                expression = expression.Replace("${CurrentSimulationTime}", COlpUtilMisc.DoubleToString(m_sim.EngineServices.CurrentSimulationTime));
            }
            if (expression.Contains(C_STR_SIM_KEYWORD_USER_NAME))
            {
                expression = expression.Replace(C_STR_SIM_KEYWORD_USER_NAME, COlpUtilMisc.GetUserName());
            }
            if (expression.Contains(C_STR_SIM_KEYWORD_DATE))
            {
                // Two-digit day, two-digit month and four-digit year separated by slashes, taken
                // from the local clock.
                string currentDate = String.Format("{0:dd}/{0:MM}/{0:yyyy}", DateTime.Now);
                expression = expression.Replace(C_STR_SIM_KEYWORD_DATE, currentDate);
            }
            if (expression.Contains(C_STR_SIM_KEYWORD_TIME))
            {
                // Hours on the 24-hour clock, minutes and seconds separated by colons, taken from
                // the local clock.
                string currentTime = String.Format("{0:HH}:{0:mm}:{0:ss}", DateTime.Now);
                expression = expression.Replace(C_STR_SIM_KEYWORD_TIME, currentTime);
            }
            if (expression.Contains(C_STR_SIM_VAR_SKIP_WELD_SIMULATION))
            {
                expression = expression.Replace(C_STR_SIM_VAR_SKIP_WELD_SIMULATION, m_sim.RobotSystem.SimOptionSkipWeldSimulation.ToString().ToUpperInvariant());
            }
            if (expression.Contains(C_STR_SIM_VAR_RRS_SIMULATION))
            {
                // TRUE when RrsSim is set, FALSE when it is null.
                expression = expression.Replace(C_STR_SIM_VAR_RRS_SIMULATION, (RrsSim != null ? "TRUE" : "FALSE"));
            }

            // Tagged text was already restored above, so only the keyword replacements differ from
            // the result of the last pass.
            return expression;
        }

        /// <summary>
        /// This is used to evaluate variables like V.X, V.Y, V.Z, #transfoVar.X and chart strings.
        /// </summary>
        /// <param name="dicActiveSimVariables"></param>
        /// <param name="sVarName"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private COlpUtilSimVariable CheckSpecialVariable(Dictionary<string, COlpUtilSimVariable> dicActiveSimVariables, string sVarName, out string sValue)
        {
            // String character access is tried first; the vector or transformation component check
            // runs only when it returns null.
            COlpUtilSimVariable simVar = CheckStringElementVariable(dicActiveSimVariables, sVarName, out sValue);

            if (simVar != null)
            {
                return simVar;
            }

            simVar = CheckVectorOrTransformationElementVariable(dicActiveSimVariables, sVarName, out sValue);

            return simVar;
        }

        /// <summary>
        /// Check variables in format a[#index]
        /// </summary>
        /// <param name="dicActiveSimVariables"></param>
        /// <param name="sVarName"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private COlpUtilSimVariable CheckStringElementVariable(Dictionary<string, COlpUtilSimVariable> dicActiveSimVariables, string sVarName, out string sValue)
        {
            sValue = null;

            // Group 1 holds the variable name, passed through VariableArrayStringFormat to form
            // the lookup key, and group 2 holds the index text.
            Match mtch = C_REGEX_ARRAY_VARIABLE_BRACKETS.Match(sVarName);
            if (mtch != null && mtch.Success)
            {
                string sVariable = VariableArrayStringFormat(mtch.Groups[1].Value);
                if (dicActiveSimVariables.ContainsKey(sVariable))
                {
                    COlpUtilSimVariable variable = dicActiveSimVariables[sVariable];
                    if (variable is COlpUtilSimRefVariable)
                    {
                        Dictionary<string, COlpUtilSimVariable> dummyDict;
                        variable = (variable as COlpUtilSimRefVariable).GetParentNonRefVariable(out dummyDict);
                    }

                    // Only string variables support character indexing; any other type ends at the
                    // null return.
                    if (variable is COlpUtilSimStringVariable)
                    {
                        // An index that comes back as -99999 ends the lookup with null.
                        int iVarIndex = COlpUtilMisc.StringToInt(mtch.Groups[2].Value);
                        if (iVarIndex == -99999) return null;

                        string sVarValue = variable.ValueAsString;
                        // The stored value keeps its enclosing quotes, so the index counts from 1
                        // over the characters between them. For the value "ABC" (length 5) indexes
                        // 1 to 3 pass; index 2 gives Substring(2, 1) = B, returned as "B" with
                        // quotes. Index 0 or 4 fails and the method returns null.
                        if (iVarIndex > 0 && iVarIndex <= sVarValue.Length - 2) // skip the enclosing " chars  (1 index based)
                        {
                            // First element starts at 1, after the opening "
                            sValue = "\"" + sVarValue.Substring(iVarIndex, 1) + "\"";

                            // The string variable itself is returned, so ReplaceVariables treats
                            // the result as a string value and tags its quoted part.
                            return variable;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Check variables in format V.X, V.Y, V.Z, #transfoVar.X
        /// </summary>
        /// <param name="dicActiveSimVariables"></param>
        /// <param name="sVarName"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private COlpUtilSimVariable CheckVectorOrTransformationElementVariable(Dictionary<string, COlpUtilSimVariable> dicActiveSimVariables, string sVarName, out string sValue)
        {
            sValue = null;

            // Variable have to be at least one character and 2 for .X, .Y, .Z
            if (sVarName.Length < 3) return null;

            // check low structure
            int iVarNameLength = sVarName.Length;
            // The name must end in a dot and one upper-case X, Y or Z; for P1.Y the base name is
            // P1 and the suffix Y. Lower-case suffixes and other letters return null, and names
            // under three characters are rejected before this check.
            if (sVarName[iVarNameLength - 2] == '.')
            {
                char cSuffix = sVarName[iVarNameLength - 1];
                string sVariable = sVarName.Substring(0, iVarNameLength - 2);
                if (cSuffix == 'X' || cSuffix == 'Y' || cSuffix == 'Z')
                {
                    // Lookup uses the dictionary passed in, local or global as chosen by
                    // ReplaceVariables; a reference is followed to its non-reference parent first.
                    if (dicActiveSimVariables.ContainsKey(sVariable))
                    {
                        COlpUtilSimVariable variable = dicActiveSimVariables[sVariable];
                        if (variable is COlpUtilSimRefVariable)
                        {
                            Dictionary<string, COlpUtilSimVariable> dummyDict;
                            variable = (variable as COlpUtilSimRefVariable).GetParentNonRefVariable(out dummyDict);
                        }

                        // The requested component string becomes sValue and the variable itself is
                        // returned, so the caller knows an element resolved and what type it came
                        // from.
                        if (variable is COlpUtilSimVectorVariable)
                        {
                            COlpUtilSimVectorVariable vector = variable as COlpUtilSimVectorVariable;
                            switch (cSuffix)
                            {
                                case 'X':
                                    sValue = vector.XAsString;
                                    return vector;
                                case 'Y':
                                    sValue = vector.YAsString;
                                    return vector;
                                case 'Z':
                                    sValue = vector.ZAsString;
                                    return vector;
                            }
                        }
                        else if (variable is COlpUtilSimTransformationVariable)
                        {
                            // Transformations expose their components the same way; any other
                            // variable type ends at the null return.
                            COlpUtilSimTransformationVariable transformation = variable as COlpUtilSimTransformationVariable;
                            switch (cSuffix)
                            {
                                case 'X':
                                    sValue = transformation.XAsString;
                                    return transformation;
                                case 'Y':
                                    sValue = transformation.YAsString;
                                    return transformation;
                                case 'Z':
                                    sValue = transformation.ZAsString;
                                    return transformation;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// True when any of the given command lines matches C_REGEX_MOVE_STARTMOVE as tested by
        /// COlpUtilMisc.IsStringPatternInArray; virtual so a derived executor can supply its own
        /// test.
        /// </summary>
        protected internal virtual bool ContainsMoveCommand(string[] saMotionCommands)
        {
            if (COlpUtilMisc.IsStringPatternInArray(C_REGEX_MOVE_STARTMOVE, saMotionCommands)) return true;
            else return false;
        }

        #region Wait Time simulation
        /// <summary>
        /// We want to apply at this point the WaitTime
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="waitTime"></param>
        /// <param name="bForceFullArrival"></param>
        /// <param name="callback"></param>
        /// <param name="callbackParams"></param>
        /// <returns></returns>
        public EnumOlpUtilSimulationStatus SimulateWaitTime(COlpUtilLocation loc, double waitTime, bool bForceFullArrival, OlpUtilOnTuneEventDelegate callback, ArrayList callbackParams)
        {
            // Shorthand for a wait of the STANDARD type.
            return SimulateWaitTime(loc, waitTime, EnumOlpUtilWaitTimeType.STANDARD, bForceFullArrival, callback, callbackParams);
        }
        /// <summary>
        /// Schedules a wait of waitTime at loc, run by m_sim either when the location is reached
        /// or, with bForceFullArrival, only after full arrival there.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateWaitTime(COlpUtilLocation loc, double waitTime, EnumOlpUtilWaitTimeType eWaitTimeType, bool bForceFullArrival, OlpUtilOnTuneEventDelegate callback, ArrayList callbackParams)
        {
            try
            {
                // Packing order is wait time, wait type as int, callback, callback parameters;
                // this list is what SimulateWaitTimeStep2 receives, so its order must stay in step
                // with that method.
                ArrayList alActionParams = new ArrayList();
                alActionParams.Add(waitTime);
                alActionParams.Add((int)eWaitTimeType);
                alActionParams.Add(callback);
                alActionParams.Add(callbackParams);

                if (bForceFullArrival)
                {
                    // Both m_sim calls get SimulateWaitTimeStep2 as the action; which one is used
                    // decides when the wait begins.
                    return m_sim.PerformActionAfterFullArrival(loc, SimulateWaitTimeStep2, alActionParams);
                }
                else
                {
                    return m_sim.PerformActionAtLocation(loc, SimulateWaitTimeStep2, alActionParams);
                }
            }
            catch
            {
                // Any exception is reported as an internal error and the simulation continues with
                // PROCESS_NEXT_STEP instead of stopping.
                m_sim.ReportInternalError("SimulateWaitTime failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion //Wait Time simulation

        #region Wait Signal simulation
        /// <summary>
        /// Overloads without a timeout pass -999999.270471 and a null flag; SimulateWaitSignals
        /// compares against that exact value and adds no timeout branch when it is given.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateWaitSignal(COlpUtilLocation loc, string signalName, int signalVal, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            return SimulateWaitSignal(loc, signalName, signalVal, -999999.270471, null, callback, actionParams, bIsDefaultControllerInstruction);
        }
        public EnumOlpUtilSimulationStatus SimulateWaitSignal(COlpUtilLocation loc, string signalName, double signalVal, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            return SimulateWaitSignal(loc, signalName, signalVal, -999999.270471, null, callback, actionParams, bIsDefaultControllerInstruction);
        }
        public EnumOlpUtilSimulationStatus SimulateWaitSignal(COlpUtilLocation loc, string signalName, int signalVal, double timeout, string sTimeOutFlag, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            // The test is built as text: the signal name, ==, then the value formatted by
            // COlpUtilMisc.DoubleToString; an int value is widened to double for that call.
            string sExpression = string.Format("{0} {1} {2}", signalName, "==", COlpUtilMisc.DoubleToString(signalVal));
            // Goes through the timeout overload of SimulateWaitSignals, which forces full arrival.
            return SimulateWaitSignals(loc, sExpression, timeout, sTimeOutFlag, callback, actionParams, bIsDefaultControllerInstruction);
        }
        public EnumOlpUtilSimulationStatus SimulateWaitSignal(COlpUtilLocation loc, string signalName, double signalVal, double timeout, string sTimeOutFlag, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            string sExpression = string.Format("{0} {1} {2}", signalName, "==", COlpUtilMisc.DoubleToString(signalVal));
            return SimulateWaitSignals(loc, sExpression, timeout, sTimeOutFlag, callback, actionParams, bIsDefaultControllerInstruction);
        }
        /// <summary>
        /// Without an explicit flag, full arrival is forced.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateWaitSignals(COlpUtilLocation loc, string waitExpression, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            return SimulateWaitSignals(loc, waitExpression, true, callback, actionParams, bIsDefaultControllerInstruction);
        }
        public EnumOlpUtilSimulationStatus SimulateWaitSignals(COlpUtilLocation loc, string waitExpression, bool bForceFullArrival, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            return SimulateWaitSignals(loc, waitExpression, bForceFullArrival, -999999.270471, null, callback, actionParams, bIsDefaultControllerInstruction);
        }
        public EnumOlpUtilSimulationStatus SimulateWaitSignals(COlpUtilLocation loc, string waitExpression, double timeout, string sTimeOutFlag, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            return SimulateWaitSignals(loc, waitExpression, true, timeout, sTimeOutFlag, callback, actionParams, bIsDefaultControllerInstruction);
        }
        /// <summary>
        /// Wait until a signal (or a boolean expression) condition is met, else wait for timeout
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="waitExpression"></param>
        /// <param name="bForceFullArrival"> Cannot move further in sim until condition is met or timeout</param>
        /// <param name="timeout"></param>
        /// <param name="sTimeOutFlag">A variable is always set to any value if timeouts; use like: SetVariable flag = TRUE</param>
        /// <param name="callback"></param>
        /// <param name="actionParams"></param>
        /// <param name="bIsDefaultControllerInstruction"></param>
        /// <returns></returns>
        public EnumOlpUtilSimulationStatus SimulateWaitSignals(COlpUtilLocation loc, string waitExpression, bool bForceFullArrival, double timeout, string sTimeOutFlag, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams, bool bIsDefaultControllerInstruction = false)
        {
            // The expression is trimmed, then variables are substituted only when it contains no
            // function calls; with calls present it is passed on unchanged.
            waitExpression = waitExpression.Trim();
            // Variables are only replaced in expressions without function calls
            if (NumberOfFunctionCallsInExpression(waitExpression) == 0)
                waitExpression = ReplaceVariables(waitExpression);

            StringCollection alSignalValues;
            // When ShouldWaitForSignalsBeIgnored says to skip, the wait is dropped and the step
            // continues; otherwise the alSignalValues it fills is handed on to
            // SimulateWaitSignalsStep2.
            if (ShouldWaitForSignalsBeIgnored(waitExpression, out alSignalValues, bIsDefaultControllerInstruction)) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            // An expression with function calls is not evaluated here: it becomes a WHILE block
            // that loops while the condition is FALSE, pushed as a new commands traverser that
            // shares the current local variables.
            if (NumberOfFunctionCallsInExpression(waitExpression) > 0)
            {
                // Functions in expressions are not simulated; convert to while loop and report
                m_sim.ReportDebugNote("Expression contains function calls, Wait is converted to While loop.");

                // The while control logic is left in charge of monitoring for a certain timeout.
                StringCollection pCommands = new StringCollection();
                pCommands.Add("# ForceFullArrival");
                string sCond = waitExpression;
                // For the condition S1 == 1 the generated line is # WHILE (S1 == 1) == FALSE DO.
                pCommands.Add(string.Format("# WHILE ({0}) == FALSE DO", sCond));
                // Timeout is performed in while loop
                if (timeout != -999999.270471)
                {
                    // Simulation time at which the wait times out
                    double dEndSimulationTime = m_dStartLoopSimulationTime + timeout;
                    // The deadline is absolute: m_dStartLoopSimulationTime plus timeout, so a
                    // start of 12.5 and a timeout of 3 give an IF testing ${CurrentSimulationTime}
                    // >= 15.5 as formatted by DoubleToString. The doubled braces in the format
                    // string produce the literal keyword.
                    pCommands.Add(string.Format("# IF ${{CurrentSimulationTime}} >= {0} THEN", COlpUtilMisc.DoubleToString(dEndSimulationTime)));

                    // On timeout the flag variable named by sTimeOutFlag is set TRUE and BREAK
                    // leaves the loop.
                    pCommands.Add(string.Format("# SetVariable {0} TRUE", sTimeOutFlag));
                    pCommands.Add("# BREAK");

                    pCommands.Add("# ENDIF");
                }
                pCommands.Add("# ENDWHILE");

                // Update variable list, commands traverser and continue
                m_sim.PushCommandsTraverser(pCommands, false, m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables);

                // The wait now lives in the pushed commands, so the current step continues.
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Packing order for SimulateWaitSignalsStep2: signal values, expression after
            // substitution, timeout, timeout flag, callback, caller parameters.
            ArrayList alActionParams = new ArrayList();
            alActionParams.Add(alSignalValues);
            alActionParams.Add(waitExpression);
            alActionParams.Add(timeout);
            alActionParams.Add(sTimeOutFlag);
            alActionParams.Add(callback);
            alActionParams.Add(actionParams);

            // With full arrival the condition is handed to m_sim to run after full arrival at loc;
            // otherwise it runs at the location.
            if (bForceFullArrival)
            {
                return m_sim.PerformActionAfterFullArrival(loc, SimulateWaitSignalsStep2, alActionParams);
            }

            return m_sim.PerformActionAtLocation(loc, SimulateWaitSignalsStep2, alActionParams);
        }

        /// <summary>
        /// This can be dependent on the language, override if something is needed.
        /// This is exclusively for the while condition implementation.
        /// </summary>
        /// <param name="conditionExpression"></param>
        /// <returns></returns>
        protected virtual COlpUtilWhileLoopInfo CreateWhileCommandInControllerSyntax(string conditionExpression)
        {
            // The default builds a COlpUtilWhileLoopInfo from m_sim and the condition text
            // unchanged; a derived executor can override it for its controller syntax.
            return new COlpUtilWhileLoopInfo(m_sim, conditionExpression);
        }
        #endregion //Wait Signal simulation

        #region Set Signal simulation
        /// <summary>
        /// We get an event when we want to simulate a set signal at a given location.
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="sSignalName">The signal name</param>
        /// <param name="iSignalVal">The signal value</param>
        /// <param name="bIsDefaultControllerInstruction"></param>
        /// <returns></returns>
        public EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, string sSignalName, int iSignalVal, bool bIsDefaultControllerInstruction = false)
        {
            // A signal is sent when the ignore mode is NONE or ONLY_MISSING_OR_IGNORED, or
            // ONLY_NON_DEFAULT for a default controller instruction; in any other case nothing is
            // scheduled and PROCESS_NEXT_STEP is returned.
            if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
            {
                // SimulateSendSignalStep2 receives name then value, with the value boxed as an
                // int.
                ArrayList alActionParams = new ArrayList();
                alActionParams.Add(sSignalName);
                alActionParams.Add(iSignalVal);

                return m_sim.PerformActionAtLocation(loc, SimulateSendSignalStep2, alActionParams);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        public EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, string sSignalName, double dSignalVal, bool bIsDefaultControllerInstruction = false)
        {
            if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
            {
                // Same packing with the value boxed as a double.
                ArrayList alActionParams = new ArrayList();
                alActionParams.Add(sSignalName);
                alActionParams.Add(dSignalVal);

                return m_sim.PerformActionAtLocation(loc, SimulateSendSignalStep2, alActionParams);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Robot-targeted variant: the robot comes first in the list and
        /// SimulateSendSignalToRobotStep2 is the action.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, COlpUtilRobot robot, string sSignalName, int iSignalVal, bool bIsDefaultControllerInstruction = false)
        {
            if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
            {
                ArrayList alActionParams = new ArrayList();
                alActionParams.Add(robot);
                alActionParams.Add(sSignalName);
                alActionParams.Add(iSignalVal);

                return m_sim.PerformActionAtLocation(loc, SimulateSendSignalToRobotStep2, alActionParams);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Delayed send: with a positive delay the value is set later by
        /// SimulateSendSignalAfterDelayStep2, scheduled through a PARALLEL_TO_MOTION wait without
        /// full arrival; a delay of zero or less sends at once. PROCESS_NEXT_STEP is returned on
        /// every path.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, string sSignalName, int iSignalVal, double dDelay, bool bIsDefaultControllerInstruction = false)
        {
            try
            {
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    if (dDelay > 0)
                    {
                        m_sim.ReportDebugNote("SimulateSendSignal {0}, value {1} with delay {2} s", sSignalName, iSignalVal.ToString(), dDelay.ToString(), bIsDefaultControllerInstruction);

                        // The delayed callback receives loc, name and value in that order; only
                        // the robot pulse variant appends a fourth entry.
                        ArrayList alActionParams = new ArrayList();
                        alActionParams.Add(loc);
                        alActionParams.Add(sSignalName);
                        alActionParams.Add(iSignalVal);

                        // The status returned by SimulateWaitTime is discarded here.
                        SimulateWaitTime(loc, dDelay, EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                    }
                    else
                        SimulateSendSignal(loc, sSignalName, iSignalVal, bIsDefaultControllerInstruction);
                }
            }
            catch
            {
                m_sim.ReportInternalError("SimulateSendSignal with delay failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Same delayed send for a double value.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendSignal(COlpUtilLocation loc, string sSignalName, double dSignalVal, double dDelay, bool bIsDefaultControllerInstruction = false)
        {
            try
            {
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    if (dDelay > 0)
                    {
                        m_sim.ReportDebugNote("SimulateSendSignal {0}, value {1} with delay {2} s", sSignalName, dSignalVal.ToString(), dDelay.ToString(), bIsDefaultControllerInstruction);

                        ArrayList alActionParams = new ArrayList();
                        alActionParams.Add(loc);
                        alActionParams.Add(sSignalName);
                        alActionParams.Add(dSignalVal);

                        SimulateWaitTime(loc, dDelay, EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                    }
                    else
                        SimulateSendSignal(loc, sSignalName, dSignalVal, bIsDefaultControllerInstruction);
                }
            }
            catch
            {
                m_sim.ReportInternalError("SimulateSendSignal with delay failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Toggles a signal for dDuration: the current value is read and the pulse sends its
        /// negation, then the overload below restores it. bIsDefaultControllerInstruction is fixed
        /// to false, so under ONLY_NON_DEFAULT no pulse is sent.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendPulseSignal(COlpUtilLocation loc, string sSignalName, double dDuration, bool bBlocking = false)
        {
            try
            {
                bool bIsDefaultControllerInstruction = false;
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    // An exception while reading the current value is reported as an internal
                    // error and no pulse is sent.
                    bool bCurrentSignalValue = GetBoolSignalValue(sSignalName);
                    // Passes false as the default-instruction flag, so the called overload applies
                    // the same gating.
                    return SimulateSendPulseSignal(loc, sSignalName, !bCurrentSignalValue, dDuration, bBlocking, false);
                }
            }
            catch
            {
                m_sim.ReportInternalError("SimulateSendPulseSignal bool signal value failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Sets pulseValue on the given robot at once, then the opposite value after duration: for
        /// true and 0.5 s, true is sent now and false is scheduled 0.5 s later. With duration zero
        /// or less both sends are scheduled one after the other.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendPulseSignal(COlpUtilLocation loc, COlpUtilRobot robot, string signalName, bool pulseValue, double duration, bool bIsDefaultControllerInstruction = false)
        {
            try
            {
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    // robot.Name is read here, so a null robot throws and lands in the catch as an
                    // internal error.
                    m_sim.ReportDebugNote("SimulateSendPulseSignal {0}, value {1} to robot {2} with delay {3} s", signalName, pulseValue.ToString(), robot.Name, duration.ToString());
                    SimulateSendSignal(loc, robot, signalName, COlpUtilMisc.BoolToInt(pulseValue), bIsDefaultControllerInstruction);
                    if (duration > 0)
                    {
                        ArrayList alActionParams = new ArrayList();
                        alActionParams.Add(loc);
                        alActionParams.Add(signalName);
                        alActionParams.Add(COlpUtilMisc.BoolToInt(!pulseValue));
                        // The robot is appended as a fourth entry so the delayed callback can
                        // target it.
                        alActionParams.Add(robot);

                        SimulateWaitTime(loc, duration, EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                    }
                    else
                        SimulateSendSignal(loc, robot, signalName, COlpUtilMisc.BoolToInt(!pulseValue), bIsDefaultControllerInstruction);
                }
            }
            catch
            {
                m_sim.ReportInternalError("SimulateSendPulseSignal bool value failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Boolean pulse: pulseValue is sent now and its negation after duration. With bBlocking
        /// the restoring wait uses the STANDARD type and its status is returned to the caller;
        /// otherwise it runs PARALLEL_TO_MOTION and PROCESS_NEXT_STEP is returned.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendPulseSignal(COlpUtilLocation loc, string signalName, bool pulseValue, double duration, bool bBlocking = false, bool bIsDefaultControllerInstruction = false)
        {
            try
            {
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    m_sim.ReportDebugNote("SimulateSendPulseSignal {0}, value {1} with delay {2} s", signalName, pulseValue.ToString(), duration.ToString());
                    SimulateSendSignal(loc, signalName, COlpUtilMisc.BoolToInt(pulseValue), bIsDefaultControllerInstruction);

                    if (duration > 0)
                    {
                        ArrayList alActionParams = new ArrayList();
                        alActionParams.Add(loc);
                        alActionParams.Add(signalName);
                        alActionParams.Add(COlpUtilMisc.BoolToInt(!pulseValue));

                        // Only the blocking branch returns the wait's own status; the non-blocking
                        // branch falls through to the final return.
                        if (bBlocking)
                            return SimulateWaitTime(loc, duration, EnumOlpUtilWaitTimeType.STANDARD, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                        else
                            SimulateWaitTime(loc, duration, EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                    }
                    else
                        SimulateSendSignal(loc, signalName, COlpUtilMisc.BoolToInt(!pulseValue), bIsDefaultControllerInstruction);
                }
            }
            catch
            {
                m_sim.ReportInternalError("SimulateSendPulseSignal bool value failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        /// <summary>
        /// Integer pulse: iStartValue is sent now and iEndPulse after duration, with the same
        /// blocking choice as the boolean overload; for start 1, end 0 and duration 2, 1 is sent
        /// now and 0 is scheduled 2 s later.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateSendPulseSignal(COlpUtilLocation loc, string signalName, int iStartValue, int iEndPulse, double duration, bool bBlocking = false, bool bIsDefaultControllerInstruction = false)
        {
            try
            {
                if (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.NONE ||
                    m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED ||
                    (m_eIgnoreSignalsMode == EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT && bIsDefaultControllerInstruction))
                {
                    m_sim.ReportDebugNote("SimulateSendPulseSignal {0}, value {1} then {2} with delay {3} s", signalName, iStartValue.ToString(), iEndPulse.ToString(), duration.ToString());
                    SimulateSendSignal(loc, signalName, iStartValue, bIsDefaultControllerInstruction);

                    if (duration > 0)
                    {
                        ArrayList alActionParams = new ArrayList();
                        alActionParams.Add(loc);
                        alActionParams.Add(signalName);
                        alActionParams.Add(iEndPulse);

                        if (bBlocking)
                            return SimulateWaitTime(loc, duration, EnumOlpUtilWaitTimeType.STANDARD, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                        else
                            SimulateWaitTime(loc, duration, EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, false, SimulateSendSignalAfterDelayStep2, alActionParams);
                    }
                    else
                        SimulateSendSignal(loc, signalName, iEndPulse, bIsDefaultControllerInstruction);
                }
            }
            catch
            {
                // Errors are reported and the simulation moves on with PROCESS_NEXT_STEP.
                m_sim.ReportInternalError("SimulateSendPulseSignal int value failed");
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion //Set Signal simulation
    }
}
