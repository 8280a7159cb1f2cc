/*
 * Simulates a set of controller instructions for a robot program, each taking already tokenized
 * command elements and reporting problems through the shared m_sim object. The handlers cover
 * reading an operation's last location, RRS point accuracy settings, pausing, controller string
 * functions, and building transformation and vector variables. Results are written into the
 * simulator's variable store through the Simulate*VariableAssignation helpers. The text helpers
 * prepare expressions before evaluation: they build cached whole-word regexes for variable names,
 * swap substrings for numbered tags and back, move function calls into dummy set-variable
 * commands, and pull index expressions out of array variables. Most handlers return
 * PROCESS_NEXT_STEP even after reporting an error, so a bad instruction is skipped rather than
 * stopping the run; the pause handler returns WAIT_CALLBACK instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EMPUSERMGMTLib;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Element 1 names the variable that receives the result, and elements 2 onward form the
        /// operation name; the variable gets the name of that operation's last location.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateGetOperationLastLocation(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            int nbParam = commandElements.Length;
            if (nbParam < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string variableName = commandElements[1];
            string operationName = commandElements[2];
            // The tokenizer splits on blanks, so a name containing spaces is rejoined with single
            // spaces, e.g. elements {cmd, v, "My", "Op"} give "My Op".
            for (int i = 3; i < nbParam; i++)
            {
                operationName += " " + commandElements[i];
            }
            // Variables are substituted only after the name is rejoined, so a variable reference
            // anywhere in the name is resolved.
            operationName = ReplaceVariables(operationName);

            COlpUtilRoboticOperation operation = GetCalledOperationByNameInCell(operationName) as COlpUtilRoboticOperation;
            if (operation == null)
            {
                m_sim.ReportError("SIM_INSTRUCTION_FAILED_OPERATION_NOT_FOUND", C_STR_GET_OPERATION_LAST_LOCATION);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilLocation lastLocation = operation.LastLocation;
            // An operation without a last location leaves the variable unchanged and reports
            // nothing.
            if (lastLocation != null)
            {
                // Only the location's name is stored, through the data-name assignment path.
                SimulateDataNameVariableAssignation(variableName, lastLocation.Name);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulateRrsSelectPointAccuracy(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            // Without an RRS simulation the instruction is skipped silently: no error is reported
            // and the run continues.
            if (RrsSim == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (commandElements.Length < 2)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The surface index may be a variable or expression text; ReplaceVariables runs first,
            // and the parsed value is compared with the sentinel below to detect text that is not
            // an integer.
            int iSurface = COlpUtilMisc.StringToInt(ReplaceVariables(commandElements[1]));
            if (iSurface == -99999)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;                
            }

            // The selection is passed straight to the RRS handler; any range checking of the
            // surface index is left to that handler.
            RrsSim.RrsHandler.SelectPointAccuracy(iSurface);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulateRrsSetPointAccuracyParameter(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (RrsSim == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (commandElements.Length < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Same surface parsing and sentinel check as SimulateRrsSelectPointAccuracy.
            int iSurface = COlpUtilMisc.StringToInt(ReplaceVariables(commandElements[1]));
            if (iSurface == -99999)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;                
            }
            double dApproximation = COlpUtilMisc.StringToDouble(ReplaceVariables(commandElements[2]));
            // An exact floating-point comparison with the parser's sentinel; any other value,
            // including 0, is accepted as the approximation.
            if (dApproximation == -999999.270471)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            RrsSim.RrsHandler.SetPointAccuracyParameter(iSurface, dApproximation);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulateRrsSetInitialPosition(COlpUtilLocation loc)
        {
            // As with the other RRS commands, a missing RRS simulation turns this into a silent
            // no-op.
            if (RrsSim == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The loc argument is not passed on; the robot's initial position is set from the RRS
            // simulation itself, with false as the flag.
            RrsSim.SetRobotInitialPosition(false);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulatePauseStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            // The message is the first action parameter; a non-string entry yields null, which is
            // still passed to the note.
            string sMessage = actionParams[0] as string;

            m_sim.ReportNote("SIM_PROGRAM_PAUSED_BY_COMMAND", sMessage);
            // The player is paused on the active document, and the flag on the next line records
            // on the simulator that this stop came from a program instruction.
            TxApplication.ActiveDocument.SimulationPlayer.Pause();
            m_sim.StoppedByProgramInstruction = true;

            // We need to forbid jump to next statement because we cannot guarantee the restart at this precise instruction
            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }
        //
        //
        //
        private Regex BuildRegexReplacePatternFromVariableName(string sVarName)
        {
            // Each variable name is compiled once; later calls return the cached Regex keyed by
            // the raw name, so the case option chosen below is fixed when that entry is first
            // built.
            if (m_cacheRegexFromVariableName.ContainsKey(sVarName))
            {
                return m_cacheRegexFromVariableName[sVarName];
            }

            // Escape the variable for regex
            string sVarPattern = Regex.Escape(sVarName);

            // @@@
            // We need to be accurate with the word boundaries \b
            // However, the third-party tool does not consider a end-point (like xyz.) as a word boundary
            // While the C# Regex consider it as a word char end word boundary
            // Since the user is not supposed to ending a variable name (or a start of a variable) with the '.' character
            // Let's simply implement this rule
            // @@@

            // A this point the variable could still be a number for example "2" because there is no rule against it
            if (Char.IsLetterOrDigit(sVarPattern, 0))
            {
                // Starting with a letter or digit -> the first '.' cannot be before this letter or digit
                sVarPattern = @"(?<!\.)\b" + sVarPattern;
            }
            // Example: "abc" becomes "(?<!\.)\babc(?!\.)\b", which matches "abc" in "abc+1" but
            // not in "x.abc" or "abc.y"; a name that starts or ends with an escaped symbol gets no
            // guard on that side.
            if (Char.IsLetterOrDigit(sVarPattern, sVarPattern.Length - 1))
            {
                // End by a letter or digit -> the last '.' cannot be after this letter or digit
                sVarPattern += @"(?!\.)\b";
            }

            Regex reg;
            // Case sensitivity follows the robot system's controller language, so "ABC" and "abc"
            // match the same text only when that language is not case sensitive.
            if (m_sim.RobotSystem.IsControllerLanguageCaseSensitive)
            {
                reg = new Regex(sVarPattern);
            }
            else
            {
                reg = new Regex(sVarPattern, RegexOptions.IgnoreCase);
            }
            // The cache is keyed by the unescaped name, the same key checked at the top.
            m_cacheRegexFromVariableName[sVarName] = reg;
            return reg;
        }

        //
        //
        //
        private void SimulateStrReplaceVariables(string[] asParam, int iSrcStart, string[] sSrc, int[] iSrcLen)
        {
            // Fills sSrc[i] from asParam[i + 2], because asParam[0] is the instruction and
            // asParam[1] the destination; iSrcStart lets a caller keep a slot it has already
            // filled.
            for (int i = iSrcStart; i < asParam.Length - 2; i++)
            {
                sSrc[i] = ReplaceVariables(asParam[i + 2]);
                iSrcLen[i] = sSrc[i].Length;

                // One pair of surrounding quotes is removed and the stored length is reduced to
                // match, e.g. "\"abc\"" becomes abc with length 3; a lone quote character has
                // length 1 and is kept.
                if (iSrcLen[i] >= 2 && sSrc[i][0] == '"' && sSrc[i][iSrcLen[i] - 1] == '"')
                {
                    sSrc[i] = sSrc[i].Substring(1, iSrcLen[i] - 2);
                    iSrcLen[i] -= 2;
                }
            }
        }

        /// <summary>
        /// Runs one string instruction: asParam[0] is the instruction name, asParam[1] the
        /// destination variable and the rest are sources. It returns false after an
        /// invalid-parameter error, true after the short-input error, and otherwise whether the
        /// final assignment returned PROCESS_NEXT_STEP.
        /// </summary>
        private bool SimulateStr(string[] asParam)
        {
            string sReturn = "";

            // With zero or one element there is no destination; the single element, if present, is
            // echoed in the error.
            if (asParam.Length < 2)
            {
                if (asParam.Length == 1)
                {
                    sReturn = asParam[0];
                }
                m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", sReturn);
                return true;
            }

            // Number of source operands, which each case checks against its own expected count.
            int iParamSrc = asParam.Length - 2;
            // The name is upper-cased invariantly so the switch matches instruction names in any
            // case.
            string sVariableName = asParam[0].ToUpperInvariant();
            // Variable assignation has the max. index
            string sAssignVariable = asParam[1];
            // Six fixed slots hold the source values after substitution, indexed by source
            // position; the largest expected count below is 4.
            string[] sSrc = { "", "", "", "", "", "" };
            int[] iSrcLen = { 0, 0, 0, 0, 0, 0 };
            // Warning: some instructions like UDVARing cannot be know -> no guesses
            bool bInvalidParam = false;
            // The loop body runs exactly once; it only gives the switch cases a block to leave
            // with break.
            do
            {
                switch (sVariableName)
                {
                    case "STRLEN":
                        // STRLEN sSource sDest
                        if (iParamSrc != 1)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        SimulateStrReplaceVariables(asParam, 0, sSrc, iSrcLen);
                        // Real ABB behavior:
                        //  sSource empty        => Set iDest = 0;
                        //  sSource = "string"   => Set iDest = StringSize("string")
                        //  sSource = string     => Set iDest = 2*StringSize("string")
                        // Exception is raised if sSource = string has quotes unbalanced
                        if (sSrc[0].Length == 0)
                        {
                            sReturn = "0";
                            break;
                        }
                        // Both ends must lack quotes for the text to be wrapped, so text that only
                        // starts or only ends with a quote goes to the evaluator unchanged.
                        if (sSrc[0][0] != '"' && sSrc[0][iSrcLen[0] - 1] != '"')
                        {
                            sSrc[0] = '"' + sSrc[0] + '"';
                        }
                        // An invalid string only raises a warning; the length is still taken from
                        // whatever the evaluator returned.
                        sReturn = EvaluateStringExpression(sSrc[0], out bool bValidString);
                        if (!bValidString)
                        {
                            m_sim.ReportWarning("SIM_WRONG_STRING_FORMAT", sSrc[0]);
                        }
                        // The result is the length of the evaluated string as decimal text, e.g. a
                        // three-character string gives "3".
                        sReturn = ((int)(sReturn.Length)).ToString();
                        break;
                    case "STRTOINT":
                        // StrToInt sSource sDest
                        if (iParamSrc != 2)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        // Slot 0 keeps the raw first source as a variable name, without
                        // substitution, and substitution starts at slot 1 for the text to parse.
                        sSrc[0] = asParam[2];           // STRTOINT receives two variable names
                        SimulateStrReplaceVariables(asParam, 1, sSrc, iSrcLen);
                        // On a parse failure the named variable gets "0" and the destination gets
                        // "0"; on success the variable gets the source text and the destination
                        // gets "1", so the destination acts as a success flag.
                        if (COlpUtilMisc.StringToInt(sSrc[1]) == -99999)
                        {
                            sReturn = "0";
                            SimulateVariableAssignation(sSrc[0], "0");
                        }
                        else
                        {
                            sReturn = "1";
                            SimulateVariableAssignation(sSrc[0], sSrc[1]);
                        }
                        break;
                    case "STRTOREAL":
                        // StrToReal sSource sDest
                        if (iParamSrc != 2)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        sSrc[0] = asParam[2];           // STRTOREAL receives two variable names
                        SimulateStrReplaceVariables(asParam, 1, sSrc, iSrcLen);
                        // Same flow as STRTOINT, using the decimal parser and its sentinel.
                        if (COlpUtilMisc.StringToDecimal(sSrc[1]) == -999999.270471m)
                        {
                            sReturn = "0";
                            SimulateVariableAssignation(sSrc[0], "0");
                        }
                        else
                        {
                            sReturn = "1";
                            SimulateVariableAssignation(sSrc[0], sSrc[1]);
                        }
                        break;
                    case "STRFROMREAL":
                        // StrFromReal sSource sDest
                        if (iParamSrc != 1)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        SimulateStrReplaceVariables(asParam, 0, sSrc, iSrcLen);
                        // No numeric formatting is applied: the substituted text is only wrapped
                        // in quotes, e.g. 1.5 becomes "\"1.5\"".
                        sReturn = '"' + sSrc[0] + '"';
                        break;
                    case "STRCHR":
                        // StrChr sSource iStart sTest bNotIn sDest
                        if (iParamSrc != 4)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        // By the indexes used below, slot 0 is the 1-based start position, slot 1
                        // the searched text, slot 2 the set of characters and slot 3 the flag
                        // choosing "not in set".
                        SimulateStrReplaceVariables(asParam, 0, sSrc, iSrcLen);
                        sReturn = "0";
                        // Any empty operand gives a result of 0 without an error.
                        if (iSrcLen[0] == 0 || iSrcLen[1] == 0 || iSrcLen[2] == 0 || iSrcLen[3] == 0)
                        {
                            break;
                        }
                        // The 1-based start becomes a 0-based index; a start below 1, or text that
                        // does not parse, ends as an invalid parameter.
                        int iStartPos = COlpUtilMisc.StringToInt(sSrc[0]) - 1;
                        if (iStartPos < 0)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        // Unless the flag is exactly "TRUE" (case sensitive), the search returns
                        // the first character found in the set; otherwise the first character not
                        // in it.
                        if (sSrc[3] != "TRUE")
                        {
                            for (int iCurr = iStartPos; iCurr < iSrcLen[1]; iCurr++)
                            {
                                if (sSrc[2].IndexOf(sSrc[1][iCurr]) >= 0)
                                {
                                    // The result is 1-based, e.g. start "1", text "abc", set "c",
                                    // flag "FALSE" finds index 2 and returns "3"; with no hit it
                                    // stays "0".
                                    sReturn = (iCurr + 1).ToString();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int iCurr = iStartPos; iCurr < iSrcLen[1]; iCurr++)
                            {
                                if (sSrc[2].IndexOf(sSrc[1][iCurr]) < 0)
                                {
                                    sReturn = (iCurr + 1).ToString();
                                    break;
                                }
                            }
                        }
                        break;
                    case "STRCMP":
                    case "STRICMP":
                        // StrCmp sSource1 sSource2 bResult
                        if (iParamSrc != 2)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        SimulateStrReplaceVariables(asParam, 0, sSrc, iSrcLen);
                        // Two empty strings compare equal, and strings of different lengths are
                        // unequal without a character comparison.
                        if (iSrcLen[0] + iSrcLen[1] == 0)
                        {
                            sReturn = "1";
                        }
                        else if (iSrcLen[0] != iSrcLen[1])
                        {
                            sReturn = "0";
                        }
                        else
                        {
                            // STRCMP compares ordinally and case-sensitively; STRICMP ignores case
                            // ordinally; the destination receives "1" or "0".
                            sReturn = (sVariableName == "STRCMP" ? sSrc[0] == sSrc[1] : sSrc[0].Equals(sSrc[1], StringComparison.OrdinalIgnoreCase)) ? "1" : "0";
                        }
                        break;
                    case "STRSTR":
                    case "STRISTR":
                        // StrStr sSource Position sSubString sDest
                        if (iParamSrc != 3)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        SimulateStrReplaceVariables(asParam, 0, sSrc, iSrcLen);
                        // Slot 0 is the 1-based start position, slot 1 the searched text and slot
                        // 2 the substring to find.
                        int iPosition = COlpUtilMisc.StringToInt(sSrc[0]);
                        if (iPosition <= 0)
                        {
                            bInvalidParam = true;
                            break;
                        }
                        // A start beyond the text, or an empty text or substring, gives 0 without
                        // an error.
                        if (iPosition > iSrcLen[1] || iSrcLen[1] == 0 || iSrcLen[2] == 0)
                        {
                            sReturn = "0";
                            break;
                        }
                        // STRISTR upper-cases both strings invariantly so the ordinal search below
                        // ignores case.
                        if (sVariableName == "STRISTR")
                        {
                            sSrc[1] = sSrc[1].ToUpperInvariant();
                            sSrc[2] = sSrc[2].ToUpperInvariant();
                        }
                        int iPos = -1;
                        if (iSrcLen[1] > 0 && iSrcLen[2] > 0 && iPosition >= 1 && iPosition < iSrcLen[1] + 1)
                        {
                            iPos = sSrc[1].IndexOf(sSrc[2], iPosition - 1);
                        }
                        // IndexOf is 0-based and returns -1 when not found, so adding 1 yields the
                        // 1-based position or 0, e.g. "hello", position 1, "ll" gives "3".
                        sReturn = (iPos + 1).ToString();
                        break;
                    default:
                        bInvalidParam = true;
                        break;
                }
            } while (false);

            if (bInvalidParam)
            {
                // The echoed instruction is rebuilt from the substituted source slots, so it shows
                // resolved values and not the original tokens.
                string sInstruction = asParam[0] + ' ' + sAssignVariable;
                for (int i = 0; i < iParamSrc; i++)
                {
                    sInstruction += ' ' + sSrc[i];
                }
                m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", sInstruction);
                return false;
            }

            m_sim.ReportDebugNote(@"Simulate {0} => {1}", asParam[0], sAssignVariable + m_sMessageSymbolAssignment + sReturn);
            // A destination assignment that does not return PROCESS_NEXT_STEP makes the method
            // return false.
            bInvalidParam = (SimulateVariableAssignation(sAssignVariable, sReturn) == EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP);
            return bInvalidParam;
        }

        private string TagsRestore(string expression, StringCollection scTags)
        {
            // Tags are restored in index order, each from its saved text in scTags.
            int iNbTags = scTags.Count;
            for (int i = 0; i < iNbTags; i++)
            {
                // A tag is C_STR_FORMAT_REPLACE_TAG_START, then its index padded to three digits,
                // then "@", e.g. index 7 gives start + "007@".
                expression = expression.Replace(C_STR_FORMAT_REPLACE_TAG_START + i.ToString("D3") + "@", scTags[i]);
            }

            return expression;
        }

        private string TagsReplace(string expression, string sStr, StringCollection scTags)
        {
            // Null or empty text is not recorded, so the tag list and its indexes stay unchanged.
            if (sStr == null || sStr == "")
            {
                return expression;
            }

            scTags.Add(sStr);
            // Every occurrence of the text is replaced with the tag of the index just added, so
            // TagsRestore can put the same text back.
            return expression.Replace(sStr, C_STR_FORMAT_REPLACE_TAG_START + (scTags.Count - 1).ToString("D3") + "@");
        }

        private string TagsReplace(string expression, int iInsertIndex, string sStr, StringCollection scTags)
        {
            scTags.Add(sStr);
            // Only the span starting at iInsertIndex, with the length of sStr, is replaced; the
            // caller must give a position where sStr actually occurs.
            return expression.Substring(0, iInsertIndex) + C_STR_FORMAT_REPLACE_TAG_START + (scTags.Count - 1).ToString("D3") + "@" + expression.Substring(iInsertIndex + sStr.Length);
        }

        // Find last variable with index before any [ in it
        private void ExtractPotentialIndexesFromArrayVariable(string sVar, bool bGreedy, ref List<string> lIndexVariables)
        {
            Match match;
            // The non-greedy pattern is tried first; the greedy pattern is used only when brackets
            // in a match are not closed in order.
            Regex regex = bGreedy ? C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE_GREEDY : C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE;
            string sIndexes;
            foreach (object objMatch in regex.Matches(sVar))
            {
                match = (Match)objMatch;
                // Group 1 of each match holds the text inside the brackets, trimmed of outer
                // blanks.
                sIndexes = match.Groups[1].Value.Trim();
                // When greedy, this is the last pattern, so a little bit different
                if (bGreedy)
                {
                    // In greedy mode the bracket regex isolates the content once more, taking its
                    // group 2 as the index list.
                    sIndexes = this.C_REGEX_ARRAY_VARIABLE_BRACKETS.Match(sIndexes).Groups[2].Value;
                }
                // No bracket nested
                else if (sIndexes.IndexOf(m_cArrayOpen) > sIndexes.IndexOf(m_cArrayClose))
                {
                    // An open bracket after the first close bracket means nested brackets, so the
                    // whole variable is scanned again greedily and this pass stops.
                    ExtractPotentialIndexesFromArrayVariable(sVar, true, ref lIndexVariables);
                    return;
                }

                // Indexes are split on commas, but commas inside brackets or inside double or
                // single quotes do not split.
                foreach (string s_index in COlpUtilMisc.LineToStringCollection(sIndexes, ',', m_sArrayOpen, m_sArrayClose, "\"'"))
                {
                    string sIndex = s_index.Trim();
                    // The duplicate check and the stored entry use the untrimmed text, while the
                    // trimmed text is only used for the boolean and numeric tests.
                    if (!lIndexVariables.Contains(s_index))
                    {
                        lIndexVariables.Add(s_index);
                    }
                    // Handle nested array index
                    if (!COlpUtilMisc.IsBoolean(sIndex) && !COlpUtilMisc.IsNumeric(sIndex))
                    {
                        // An index that is not a literal may itself be an array variable, so it is
                        // scanned recursively and its inner indexes are added to the same list.
                        ExtractPotentialIndexesFromArrayVariable(s_index, false, ref lIndexVariables);
                    }
                }
            }
        }

        /// <summary>
        /// Some extracted variables with bracket are not valid since the index variable is contained
        /// into a string or contain another variable with a bracket "unclosed"
        /// For example [ "a[1] [2] " ] i.e. contained into a string
        /// or [ " a[1] [2]" - "" ] i.e. contain an alike variable with a bracket unclosed in a string
        /// </summary>
        /// <param name="sIndexVar"></param>
        /// <returns></returns>
        private bool IsExtractedIndexVariableValid(string sIndexVar)
        {
            // Counts open minus close brackets from left to right, e.g. "a[1]" ends at 0 and is
            // valid, "a[1" ends at 1 and "a]1[" goes below 0 first; both are invalid.
            bool bValid = true;
            int iOpenCloseCount = 0;
            foreach (char c in sIndexVar.ToCharArray())
            {
                if (c == m_cArrayOpen)
                {
                    iOpenCloseCount++;
                }
                else if (c == m_cArrayClose)
                {
                    iOpenCloseCount--;
                    // A close bracket before its matching open bracket makes the text invalid at
                    // once, whatever follows.
                    if (iOpenCloseCount < 0)
                    {
                        bValid = false;
                        break;
                    }
                }
            }
            return bValid && iOpenCloseCount == 0;
        }
        //
        //
        //
        private string ReplaceFunctions(string sExpr, int iDepth, StringCollection scSetVariables)
        {
            // Text before a parenthesis without a function name is moved here and put back in
            // front of the result at the end.
            string sParamsStart = string.Empty;             // Characters before function's parameters
            bool bNestedFunction = false;
            int iBeginParen;
            // Each pass handles the first remaining parenthesis; passes end when no "(" is left or
            // one of the break conditions below is hit.
            while ((iBeginParen = sExpr.IndexOf('(')) >= 0)
            {
                string sFunction = string.Empty;            // Function's signature
                string sParams = string.Empty;              // Function's parameters

                int iEndParen;                              // Index in expression ending function
                int iLength = sExpr.Length;
                char cAlpha = '.';
                int iPosExp = iBeginParen - 1;
                while (iPosExp >= 0 && sExpr[iPosExp] == ' ') iPosExp--;    // Skip trailing blanks
                // Walks back over letters, digits, underscores and dots to find where the function
                // name starts, so names such as a.b_1 are included.
                while (iPosExp >= 0 && ((cAlpha = sExpr[iPosExp]) >= 'A' && cAlpha <= 'Z' ||
                                        cAlpha >= 'a' && cAlpha <= 'z' ||
                                        cAlpha >= '0' && cAlpha <= '9' ||
                                        cAlpha == '_' || cAlpha == '.'))
                {
                    iPosExp--;                              // Go backward to spot function
                }
                int iPosAlpha = iPosExp + 1;
                // No name before the parenthesis, directly or after one blank, means a grouping
                // parenthesis: the text up to and including "(" is kept and scanning resumes after
                // it.
                if (iPosAlpha == iBeginParen || (sExpr[iPosAlpha] == ' ' && iPosAlpha + 1 == iBeginParen))
                {
                    sParamsStart = sParamsStart + sExpr.Substring(0, iBeginParen + 1);
                    sExpr = sExpr.Substring(iBeginParen + 1);
                }
                else
                {
                    // The name is everything from iPosAlpha to "(" without trailing blanks; when
                    // two or more blanks stand before "(" this gives an empty name, handled
                    // further down.
                    sFunction = sExpr.Substring(iPosAlpha, iBeginParen - iPosAlpha).TrimEnd();
                    int iBalanceParen = 1;
                    sParams = "";
                    for (iEndParen = iBeginParen + 1; iEndParen < iLength; iEndParen++)
                    {
                        cAlpha = sExpr[iEndParen];
                        if (cAlpha == '"')
                        {
                            // Quoted text is copied whole, so parentheses inside a string never
                            // change the balance count.
                            sParams = sParams + cAlpha;    // Append start delimiter as a string can contain parenthesis
                            iEndParen++;                    // Spot character after start delimiter
                            do
                            {
                                cAlpha = sExpr[iEndParen++];
                                sParams = sParams + cAlpha;
                            } while (cAlpha != '"' && iEndParen < iLength);

                            // A string that reaches the end of the expression unclosed stops the
                            // parameter scan.
                            if (iEndParen >= iLength)
                            {
                                break;                     // Missing string terminator
                            }
                            cAlpha = sExpr[iEndParen];     // String delimiter
                        }
                        if (cAlpha == '(')
                        {
                            iBalanceParen++;
                            // The nested flag is set once for the whole call and is not reset by
                            // the loop.
                            bNestedFunction = true;
                        }
                        else if (cAlpha == ')')
                        {
                            // The scan stops at the ")" that brings the balance back to 0; that
                            // parenthesis is not copied into sParams.
                            if (--iBalanceParen == 0)
                            {
                                break;
                            }
                        }
                        sParams = sParams + cAlpha;
                    }

                    if (bNestedFunction)
                    {
                        // Inner calls are processed one level deeper before this call, so their
                        // set-variable commands enter scSetVariables ahead of the outer call's.
                        sParams = ReplaceFunctions(sParams, iDepth + 1, scSetVariables);
                    }

                    if (sFunction == "")
                    {
                        // %  is operator -> push left part as-is, skip parenthesis, and resume process with right part
                        // --------------------------------------------------------------------------------------------
                        sExpr = sExpr.Substring(0, iPosAlpha) + '(' + sParams + ')' + sExpr.Substring(iEndParen + 1);
                        // With an empty name, the parenthesized group is rebuilt in place and
                        // processing stops, leaving the rest of the expression as it is.
                        break;
                    }

                    // Real func( parms ) handling
                    // ----------------------------
                    string sLeft = sExpr.Substring(0, iPosAlpha);
                    // A call with no closing parenthesis stops processing and leaves the
                    // expression as it stands.
                    if (iEndParen >= iLength)
                    {
                        break;
                    }
                    string sRight = sExpr.Substring(iEndParen + 1);
                    string sRealFunc = sFunction + '(' + sParams + ')';
                    // At the top level, a call that forms the whole expression stays in place;
                    // e.g. "f(g(x))" hoists g(x) at depth 2 into a dummy variable d and returns
                    // "f(d)".
                    if (iDepth == 1 && sLeft == "" && sRight == "")
                    {
                        sExpr = sRealFunc;
                        break;
                    }

                    // data_0 := realfunc( parms )
                    // ----------------------------                                
                    string sDummyVariable = CreateDummyLocalVarName(sRealFunc);
                    // The call becomes a command assigning it to a dummy local variable, and the
                    // variable's name takes its place, e.g. "a + f(x)" becomes "a + " followed by
                    // that name.
                    scSetVariables.Add(string.Format(C_STR_SET_VARIABLE_CMD_FMT, sDummyVariable, sRealFunc));
                    sExpr = sLeft + sDummyVariable + sRight;
                }
            }

            // Grouping text set aside earlier is put back in front of the processed remainder.
            return sParamsStart + sExpr;
        }
        //
        //
        //
        private void ExtractNestedArrayIndex(ref string sIndex, ref string sRightRemainder)
        {
            int iBalanceBracket = 0;
            // The close bracket that ended the index is appended first, then brackets still open
            // are matched from the remainder.
            sIndex += m_cArrayClose;
            // Everything up to the last close bracket of the remainder belongs to the index; the
            // text after it becomes the new remainder. The remainder must contain a close bracket.
            int iCloseIndex = sRightRemainder.LastIndexOf(m_cArrayClose);
            string sToInclude = sRightRemainder.Substring(0, iCloseIndex);
            sRightRemainder = sRightRemainder.Substring(iCloseIndex + 1);
            if (sToInclude == "")
            {
                return;
            }
            foreach (char c in sIndex)
            {
                if (c == m_cArrayOpen)
                {
                    iBalanceBracket++;
                }
                else if (c == m_cArrayClose)
                {
                    iBalanceBracket--;
                }
            }
            // Each open bracket still unmatched moves the text up to and including the next close
            // bracket into the index, e.g. "a[b[1" with remainder "]]+c" gives index "a[b[1]]" and
            // remainder "+c".
            while (iBalanceBracket-- > 0)
            {
                iCloseIndex = sToInclude.IndexOf(m_cArrayClose);
                sIndex += sToInclude.Substring(0, iCloseIndex + 1);
                sToInclude = sToInclude.Substring(iCloseIndex + 1);
            }
            // Whatever is left before the last close bracket is appended as well, so none of that
            // text is lost.
            sIndex += sToInclude;
        }
        //
        // Transformation
        // --------------
        //
        private EnumOlpUtilSimulationStatus SimulateTransformationInit(string sFullInstruction, string[] sCmdElmt)
        {
            // Full transformation init
            // Transformation createTransXYZRPY( tTransformation ,rX , rY , rZ , rRoll , rPitch , rYaw );
            // Transformation createTransXYZRPY( tTransformation ,rX , rY , rZ , rRoll , rPitch , rYaw , planarOrientationMode );
            if (sCmdElmt.Length < 8 || sCmdElmt.Length > 9)
            {
                // Reached when the element count is neither 8 (variable plus six values) nor 9
                // (with an orientation mode).
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sTransVariableAssignation = sCmdElmt[1];
            // Each value is substituted and then evaluated arithmetically, so variables and
            // expressions such as "x+10" are accepted.
            double dTransX = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[2]));
            double dTransY = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[3]));
            double dTransZ = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[4]));
            double dRotPhi = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[5]));
            double dRotTheta = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[6]));
            double dRotPsi = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[7]));

            EnumOlpUtilOrientationRepresentation eOrientation = EnumOlpUtilOrientationRepresentation.RPY;

            // The orientation mode is read only when it is present; otherwise the three angles are
            // taken as RPY.
            if (sCmdElmt.Length == 9)
            {
                eOrientation = COlpUtilMisc.StringToOrientationRepresentation(sCmdElmt[8]);
            }

            return SimulateTransformationVariableAssignation(sTransVariableAssignation,
                                                             dTransX, dTransY, dTransZ,
                                                             dRotPhi, dRotTheta, dRotPsi,
                                                             eOrientation);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationInitFromObj(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation DefineTransformationFromRobcadRTLocatableObject( tTransformation , oLocation );
            // Transformation DefineTransformationFromRobcadRTLocatableObject( tTransformation , RobcadPath );
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            string sObjRobCadId = ReplaceVariables(sCmdElmt[2]);
            // The second operand is resolved through variables and looked up as a Robcad id among
            // the cell's locatable objects.
            ITxLocatableObject obj = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sObjRobCadId);
            if (obj == null)
            {
                m_sim.ReportError("NOT_FOUND_IN_CELL", sObjRobCadId);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The object's absolute location at the time of this instruction is stored; later
            // moves of the object do not change the variable.
            return SimulateTransformationVariableAssignation(sTransVariableAssignation, obj.AbsoluteLocation);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationInitFromRobotSystemFrame(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation DefineTransformationFromRobotSystemFrame( tTransformation , frame );
            // Transformation DefineTransformationFromRobotSystemFrame( tTransformation , RobotSystemFramePath );
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            // The frame lookup is given true and the raw element; a null result ends here without
            // a report of its own.
            TxFrame oFrame = GetSystemFrameFromCommandElement(sCmdElmt[2], true);
            if (oFrame == null)
            {
                // No error is reported at this point when no frame is found.
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return SimulateTransformationVariableAssignation(sTransVariableAssignation, oFrame.AbsoluteLocation);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationInitFromLocationAbsolutePosition(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation DefineTransformationFromLocationAbsolutePosition( tTransformation , location );
            // Transformation DefineTransformationFromLocationAbsolutePosition( tTransformation , locationPath );
            // Transformation DefineTransformationFromLocationAbsolutePosition( tTransformation , locationName );
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            // The lookup receives the full instruction so that it can report a failure itself;
            // null ends the command here.
            COlpUtilLocation location = GetLocationByName(sCmdElmt[2], sFullInstruction);
            if (location == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The taught absolute location is stored, not the position the robot has actually
            // reached.
            return SimulateTransformationVariableAssignation(sTransVariableAssignation, location.TeachedAbsoluteLocation);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationInitFromLocationRelativePosition(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation DefineTransformationFromLocationRelativePosition( tTransformation , location );
            // Transformation DefineTransformationFromLocationRelativePosition( tTransformation , locationPath );
            // Transformation DefineTransformationFromLocationRelativePosition( tTransformation , locationName );
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            COlpUtilLocation location = GetLocationByName(sCmdElmt[2], sFullInstruction);
            if (location == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // Same lookup as the absolute variant, but the location's relative coordinates are
            // stored instead.
            return SimulateTransformationVariableAssignation(sTransVariableAssignation, location.RelativeCoordinates);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationInv(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation Inv( tTransformation , source );
            // Transformation Inv( tTransformation , sourceTransformationVariableName );
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            // The source must already exist as a transformation variable; a variable of another
            // type counts as not found.
            COlpUtilSimTransformationVariable sourceVariable = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (sourceVariable == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The inverse of the source's current value is computed and assigned to the
            // destination; the source keeps its value.
            TxTransformation trans = sourceVariable.Value.Inverse;
            return SimulateTransformationVariableAssignation(sTransVariableAssignation, trans);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationMult(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation Mult( tTransformation , source1 , source2 );
            // Transformation Mult( tTransformation , source1 , source2TransformationVariableName );
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            COlpUtilSimTransformationVariable source1 = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (source1 == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilSimTransformationVariable source2 = GetSimVariable(sCmdElmt[3]) as COlpUtilSimTransformationVariable;
            if (source2 == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Matrix products do not commute, so source1 * source2 generally differs from source2
            // * source1 and the operand order matters.
            TxTransformation trans = source1.Value * source2.Value;

            return SimulateTransformationVariableAssignation(sTransVariableAssignation, trans);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationMultVec(string sFullInstruction, string[] sCmdElmt)
        {
            // Vector TransMult( vectorVariableName , transformationVariableName , vectorTransformationVariableName );
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sVecVariableAssignation = sCmdElmt[1];
            COlpUtilSimTransformationVariable source1 = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (source1 == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The second operand must be a vector variable; the first must be a transformation
            // variable.
            COlpUtilSimVectorVariable source2 = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (source2 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The vector is transformed by the transformation's current value and the result goes
            // into the destination vector variable.
            TxVector vec2 = source1.Value.Transform(source2.Value);

            return SimulateVectorVariableAssignation(sVecVariableAssignation, vec2);
        }

        private EnumOlpUtilSimulationStatus SimulateTransformationRel(string sFullInstruction, string[] sCmdElmt)
        {
            // Transformation TransRel( tTransformation , source1 , source2 );
            // Transformation TransRel( tTransformation , source1 , source2TransformationVariableName );
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sTransVariableAssignation = sCmdElmt[1];
            COlpUtilSimTransformationVariable source1 = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (source1 == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilSimTransformationVariable source2 = GetSimVariable(sCmdElmt[3]) as COlpUtilSimTransformationVariable;
            if (source2 == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The pair is handed to COlpUtilMath.GetRelativeTransformation in the order given by
            // the instruction.
            TxTransformation trans = COlpUtilMath.GetRelativeTransformation(source1.Value, source2.Value);

            return SimulateTransformationVariableAssignation(sTransVariableAssignation, trans);
        }
        //
        // Vector
        // ------
        //
        private EnumOlpUtilSimulationStatus SimulateVectorInit(string sFullInstruction, string[] sCmdElmt)
        {
            // Vector vector( vectorVariableName , x , y , z );
            if (sCmdElmt.Length != 5)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sVecVariableAssignation = sCmdElmt[1];
            // Each coordinate is substituted and evaluated arithmetically like the transformation
            // values, then converted to double.
            double dVecX = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[2]));
            double dVecY = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[3]));
            double dVecZ = (double)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[4]));

            return SimulateVectorVariableAssignation(sVecVariableAssignation, dVecX, dVecY, dVecZ);
        }

        private EnumOlpUtilSimulationStatus SimulateVectorInitFromTransformationColumn(string sFullInstruction, string[] sCmdElmt)
        {
            // Vector vectorFromTransformationColumn( vectorVariableName , transformationVariableName , columnIndexInt );
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sVecVariableAssignation = sCmdElmt[1];
            COlpUtilSimTransformationVariable trans = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (trans == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The column index is evaluated as an expression and then cast to int, which
            // truncates, so 2.7 selects column 2.
            int iColumn = (int)EvaluateArithmeticExpression(ReplaceVariables(sCmdElmt[3]));
            // Only columns 0 to 3 are accepted; any other index is reported as a syntax error.
            if (iColumn < 0 || iColumn > 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The chosen column of the transformation's matrix is copied into the destination
            // vector.
            TxVector vec = COlpUtilMath.GetColumnVector(trans.Value, iColumn);

            return SimulateVectorVariableAssignation(sVecVariableAssignation, vec);
        }

        private EnumOlpUtilSimulationStatus SimulateVectorInitFromTransformationRotation(string sFullInstruction, string[] sCmdElmt)
        {
            // Vector VectorFromTransformationRotation( destinationVariableName , tTransformation );
            // Vector VectorFromTransformationRotation( destinationVariableName , tTransformation , planarOrientationMode );
            if (sCmdElmt.Length < 3 || sCmdElmt.Length > 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string sVecVariableAssignation = sCmdElmt[1];
            COlpUtilSimTransformationVariable trans = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (trans == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            EnumOlpUtilOrientationRepresentation eOrientation = EnumOlpUtilOrientationRepresentation.RPY;

            // As in SimulateTransformationInit, the orientation defaults to RPY unless a fourth
            // element names a mode.
            if (sCmdElmt.Length == 4)
            {
                eOrientation = COlpUtilMisc.StringToOrientationRepresentation(sCmdElmt[3]);
            }

            // The three rotation values are read from the transformation in the chosen orientation
            // representation.
            TxVector vec = trans.GetRotation(eOrientation);

            return SimulateVectorVariableAssignation(sVecVariableAssignation, vec);
        }
    }
}
