/*
 * Simulates a set of integrated commands and holds the compiled patterns used to parse command
 * text. Vector commands read operand variables, compute a cross product, dot product, sum,
 * difference, scaled or normalized vector, and hand the result to the shared assignation helpers.
 * Relocation commands move a cell object, a robot system frame or a location to a transformation
 * variable's value. Validity commands store a boolean saying whether a named operation, program,
 * module procedure, variable or signal exists. Most handlers check the element count, report
 * problems through m_sim and return PROCESS_NEXT_STEP so the simulation goes on; the validity
 * checks instead return FAILURE on a wrong parameter count. Shared state is limited to
 * m_dicGunClosePose, m_modalContProcSpeed and the simulated variables reached through
 * GetSimVariable.
 */
#pragma warning disable 1591

namespace TxEuOlpUtil
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Tecnomatix.Engineering;
    using Tecnomatix.Engineering.PrivateImplementationDetails;
    using Tecnomatix.Engineering.Olp;   // need reference to Tecnomatix.Engineering.Olp.dll
    using Tecnomatix.Engineering.Ui;    // need reference to Tecnomatix.Engineering.Ui.dll
    using EMPTYPELIBRARYLib;
    using EMPAPPCLIENTMANAGERLib;
    using EMPUSERMGMTLib;

    public partial class COlpUtilDefaultCommandExecutor
    {
        #region Enums
        /// <summary>
        /// Kinds of module a call can target. UNDEFINED uses a large negative value so it can never
        /// collide with the positive kinds 1 to 4.
        /// </summary>
        protected enum EnumOlpUtilCalledModuleType
        {
            UNDEFINED = -99999,

            MACRO = 1,

            ROBOT_MODULE = 2,

            ROBOTIC_OPERATION = 3,

            ROBOTIC_PROGRAM = 4,
        }

        /// <summary>
        /// Signal commands the simulation knows, numbered explicitly from 0 to 3.
        /// </summary>
        private enum EnumOlpUtilSimCommandName
        {
            SEND_SIGNAL = 0,

            WAIT_SIGNAL = 1,

            SET_SIGNAL = 2,

            PULSE_SIGNAL = 3,
        }
        #endregion


        #region Integrated commands

        #region Standard
        /// <summary>
        /// Matches "left == right", where each side contains no whitespace; groups 1 and 2 hold the
        /// two sides. Example: "x==5" gives "x" and "5". Because group 1 is greedy, "a==b==c" gives
        /// "a==b" and "c", and "a b == c" does not match at all.
        /// </summary>
        private static readonly Regex C_REGEX_VAR_EQ_VAR = new Regex(
            string.Format("^(\\S+)\\s*{0}\\s*(\\S+)$", "=="),
            RegexOptions.Compiled);

        /// <summary>
        /// Same layout as the equality pattern but with the "&lt;&gt;" operator. Example: "x
        /// &lt;&gt; y" gives "x" and "y"; "a&lt;&gt;b&lt;&gt;c" gives "a&lt;&gt;b" and "c" because
        /// group 1 backtracks only as far as the last operator.
        /// </summary>
        private static readonly Regex C_REGEX_VAR_NOT_EQ_VAR = new Regex(
            string.Format("^(\\S+)\\s*{0}\\s*(\\S+)$", "<>"),
            RegexOptions.Compiled);
        #endregion

        #region Custom
        /// <summary>
        /// matches any single token (all the text after the match index)<br />
        /// word characters (that is, [0-9_a-zA-Z])<br />
        /// dollar signs ($)<br />
        /// dots (.)<br />
        /// percents (%)<br />
        /// </summary>
        private static readonly Regex C_REGEX_SINGLE_TOKEN = new Regex(
            "^[\\$\\.\\w\\%]+$",
            RegexOptions.Compiled);

        /// <summary>
        /// match any quoted expression, including the quote marks - non greedy evaluation
        /// </summary>
        private static readonly Regex C_REGEX_QUOTED_STRING = new Regex(
            @"(\"".*?\"")",
            RegexOptions.Compiled);

        /// <summary>
        /// match the whole string if there's any quoted expression, including the
        /// quote marks (any string type e.g. "HELLO" is OK since it's greedy match)
        /// </summary>
        private static readonly Regex C_REGEX_QUOTED_STRING_EXPRESSION = new Regex(
            @"^\""(.*)\""",
            RegexOptions.Compiled);

        /// <summary>
        /// [0] the whole string that was matched;<br />
        /// [1] the function name;<br />
        /// [2] text inside the brackets (inside parenthesis)
        /// </summary>
        private static readonly Regex C_REGEX_FUNCTION_CALL_EXPRESSION = new Regex(
            @"^(\w+)\s*\((.*?)\)$",
            RegexOptions.Compiled);

        /// <summary>
        /// [0] the whole string that was matched;<br />
        /// [1] the function name;<br />
        /// [2] text inside the brackets (inside parenthesis)
        /// </summary>
        private static readonly Regex C_REGEX_FUNCTION_CALL_INSIDE_COMMAND = new Regex(
            @"(\w+)\s*\((.*?)\)",
            RegexOptions.Compiled);

        /// <summary>
        /// match any of the AND | OR | NOT | XOR key words
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex C_REGEX_LOGICAL_OPERATORS =
            new Regex(@"\b(AND|OR|NOT|XOR)\b", RegexOptions.Compiled);

        /// <summary>
        /// match any of the and @AND@ | @OR@ | @NOT@ | @XOR@ key words
        /// </summary>
        private static readonly Regex C_REGEX_LOGICAL_OPERATORS_WITH_AT_BRACKETS =
            new Regex(@"@(AND|OR|NOT|XOR)@", RegexOptions.Compiled);

        /// <summary>
        /// string concatenation: matches for instructions like "OK" + " NOT OK"<br />
        /// and also instructions like "OK" + " NOT OK" + "continue string"<br />
        /// [0] the complete string that was matched;<br />
        /// [1] the left string (quoted string);
        /// [2] the right string (quoted string);<br />
        /// [3] continuation of the concatenation - if any
        /// </summary>
        private static readonly Regex C_REGEX_STRING_PLUS = new Regex(
            @"^\s*""(.*?)""\s*\+\s*""(.*?)""(.*)$",
            RegexOptions.Compiled);

        /// <summary>
        /// matches for variables that are boolean
        /// </summary>
        private static readonly Regex C_REGEX_ISBOOLEAN = new Regex(
            @"\b(FALSE|OFF|AUS|TRUE|ON|EIN)\b",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// [1] matches for instructions like:<br />
        /// #SetVariable $InspShuttle.$PathToDock.$t_ToDock_HOME "MOVJ TR{{LR5000_LowerJoiner_Rotary_table_app_2 S_Track_Teach R 1,
        /// </summary>
        private static readonly Regex C_REGEX_SET_VARIABLE_WITH_EXPLODED_FUNC_CALL = new Regex(
            @"#\s*SetVariable\s*(_.+_)\s+(.+)",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// [1] the message
        /// </summary>
        private static readonly Regex C_REGEX_NOTE_CMD = new Regex(
            @"#\s+Note\s+(.+)$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// [1] the message
        /// </summary>
        private static readonly Regex C_REGEX_WARNING_CMD = new Regex(
            @"#\s+Warning\s+(.+)$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// [1] the message
        /// </summary>
        private static readonly Regex C_REGEX_ERROR_CMD = new Regex(
            @"#\s+Error\s+(.+)$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// get any quoted expression (including quote characters) inside the command (non greedy matching)
        /// </summary>
        private static readonly Regex C_REGEX_QUOTED_EXPRESSION_INSIDE_COMMAND = new Regex(
            @"""(.+?)""",
            RegexOptions.Compiled);

        /// <summary>
        /// matches any character (digit and string letters) - it's a match if at least one char from A to Z was found (lower or upper case)
        /// </summary>
        private static readonly Regex C_REGEX_CONTAINS_CHAR = new Regex(
            @"[_a-zA-Z]",
            RegexOptions.Compiled);

        /// <summary>
        /// [1] the path<br />
        /// [2] the location
        /// </summary>
        private static readonly Regex C_REGEX_PATH_AND_LOC = new Regex(
            @"(\S+)\.(\S+)$");

        /// <summary>
        /// [1] the JumpConveyor name (if any)<br />
        /// [2] the remaining of the command
        /// </summary>
        private static readonly Regex C_REGEX_JUMPCONVEYOR = new Regex(
            @"^\s*#\s*JumpConveyor\s+(CONV\d+\s+)?(.+)$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// [1] The Move or StartMove string
        /// </summary>
        private static readonly Regex C_REGEX_MOVE_STARTMOVE = new Regex(
            @"^\s*#\s+(Move|StartMove)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Regular expression on what we expect to be a transformation. 
        /// </summary>
        private static readonly Regex C_REGEX_TRANSFORMATION = new Regex(
            @"TR\{\{([^\}])+\}\}",
            RegexOptions.Compiled);
        #endregion
        #endregion


        #region Internal Methods
        /// <summary>
        /// Detects a line that opens a block: "#" then FOR, SWITCH, WHILE, or IF followed later on
        /// the same line by a whole-word THEN, in any case. A bare "# IF x" with no THEN is not
        /// treated as a block start, and "#FORX" fails on the word boundary.
        /// </summary>
        internal static readonly Regex C_REGEX_STARTBLOCK = new Regex(
            @"^\s*#\s*(FOR|IF\b.+\bTHEN|SWITCH|WHILE)\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Counterpart of C_REGEX_STARTBLOCK for the closing keywords. The trailing word boundary
        /// keeps "#ENDIFX" from matching, and since the keyword must follow "#" directly, a line
        /// like "# FOR" is never taken for an end.
        /// </summary>
        internal static readonly Regex C_REGEX_ENDBLOCK = new Regex(
            @"^\s*#\s*(ENDFOR|ENDIF|ENDSWITCH|ENDWHILE)\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion

        /// <summary>
        /// all the rps descendants of a root
        /// </summary>
        private static SortedDictionary<string, List<ITxRoboticOperation>> m_dicOpRootAllDescendants =
            new SortedDictionary<string, List<ITxRoboticOperation>>();


        #region Integrated Command Simulation Functions

        #region Vector Commands


        #region Algebric
        /// <summary>
        /// cross product (middle finger rule)
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorCrossProd(string sFullInstruction, string[] sCmdElmt)
        {
            // Expects exactly four elements: the command, the destination variable and two vector
            // operands. On a bad count the error is reported but the step returns
            // PROCESS_NEXT_STEP, so simulation continues instead of stopping.
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The destination name is passed on as written; the assignation helper decides whether
            // to create or overwrite it.
            string sDestVarName = sCmdElmt[1];

            // The "as" cast yields null both when no variable has this name and when it exists but
            // is not a vector, so both cases produce the same not-found report.
            COlpUtilSimVectorVariable vec1
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimVectorVariable;
            if (vec1 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimVectorVariable vec2
                = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (vec2 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Operand order matters: vec1 × vec2 is the negative of vec2 × vec1. Example: (1,0,0)
            // × (0,1,0) gives (0,0,1), while the reverse order gives (0,0,-1).
            TxVector vectResult = TxVector.CrossProduct(vec1.Value, vec2.Value);

            // Storage of the result is left to the shared vector assignation, so a cross product
            // writes to a variable just as any other vector assignment does.
            return SimulateVectorVariableAssignation(sDestVarName, vectResult);
        }


        /// <summary>
        /// dot product, multiplication
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorDotProd(string sFullInstruction, string[] sCmdElmt)
        {
            // Same four-element layout as the cross product: command, destination, two vector
            // operands.
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDestVarName = sCmdElmt[1];

            COlpUtilSimVectorVariable vec1
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimVectorVariable;
            if (vec1 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimVectorVariable vec2
                = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (vec2 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The dot product is a scalar, so unlike the other vector commands the result goes to
            // a decimal variable. Example: (1,2,3) · (4,5,6) = 4 + 10 + 18 = 32.
            double dResult = TxVector.DotProduct(vec1.Value, vec2.Value);

            // The explicit double-to-decimal cast throws OverflowException for NaN, infinity or
            // magnitudes beyond the decimal range.
            return SimulateDecimalVariableAssignation(sDestVarName, (decimal) dResult);
        }


        /// <summary>
        /// add two vectors
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorAdd(string sFullInstruction, string[] sCmdElmt)
        {
            // Same four-element layout: command, destination, two vector operands.
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDestVarName = sCmdElmt[1];

            COlpUtilSimVectorVariable vec1
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimVectorVariable;
            if (vec1 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimVectorVariable vec2
                = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (vec2 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Adds the vectors component by component, e.g. (1,2,3) + (4,5,6) = (5,7,9).
            TxVector vectResult = vec1.Value + vec2.Value;

            return SimulateVectorVariableAssignation(sDestVarName, vectResult);
        }


        /// <summary>
        /// subtract two vectors
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorSub(string sFullInstruction, string[] sCmdElmt)
        {
            // Same four-element layout; the first operand is the minuend.
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDestVarName = sCmdElmt[1];

            COlpUtilSimVectorVariable vec1
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimVectorVariable;
            if (vec1 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimVectorVariable vec2
                = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (vec2 == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Computed as vec1 minus vec2, so swapping operands negates the result. Example:
            // (5,5,0) - (1,2,0) = (4,3,0).
            TxVector vectResult = vec1.Value - vec2.Value;

            return SimulateVectorVariableAssignation(sDestVarName, vectResult);
        }


        /// <summary>
        /// Stretches a vector containing direction and orientation, without changing its direction.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorScale(string sFullInstruction, string[] sCmdElmt)
        {
            // Unlike the other vector commands, element 2 is a scalar arithmetic expression and
            // element 3 is the vector, so the factor comes first.
            if (sCmdElmt.Length != 4)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDestVarName = sCmdElmt[1];

            bool bSuccess = false;
            // The factor may be a literal or any expression the evaluator accepts; bSuccess tells
            // a failed evaluation apart from a genuine zero.
            decimal decResult
                = EvaluateArithmeticExpression(sCmdElmt[2], out bSuccess);
            if (bSuccess == false)
            {
                // A failed evaluation is reported as a missing variable, quoting the raw
                // expression text.
                m_sim.ReportError("SIM_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimVectorVariable vec
                = GetSimVariable(sCmdElmt[3]) as COlpUtilSimVectorVariable;
            if (vec == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[3]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The decimal factor is converted to double to match TxVector. A factor of 2 turns
            // (1,0,3) into (2,0,6); a negative factor reverses the direction and zero gives the
            // null vector.
            TxVector txVectorResult = (double) decResult * vec.Value;

            return SimulateVectorVariableAssignation(sDestVarName, txVectorResult);
        }


        /// <summary>
        /// Takes three elements only: command, destination and the single vector to normalize.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateVectorNormalize(string sFullInstruction, string[] sCmdElmt)
        {
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDestVarName = sCmdElmt[1];

            COlpUtilSimVectorVariable vec
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimVectorVariable;
            if (vec == null)
            {
                m_sim.ReportError("SIM_VECTOR_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Normalize changes the vector it is called on, so it works on a fresh copy and the
            // source variable keeps its own value. Example: (3,0,4) becomes (0.6,0,0.8).
            TxVector txDestVecValue = new TxVector(vec.Value);
            txDestVecValue.Normalize();
            return SimulateVectorVariableAssignation(sDestVarName, txDestVecValue);
        }
        #endregion
        #endregion


        #region Common
        /// <summary>
        /// Element 1 names the object to move and goes through ReplaceVariables first; element 2 is
        /// looked up directly as the name of a transformation variable.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateRelocateObj(string sFullInstruction, string[] sCmdElmt)
        {
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sTargetRobcadId = ReplaceVariables(sCmdElmt[1]);

            // The search is by Robcad id across the cell, so the object need not belong to the
            // simulated robot.
            ITxLocatableObject target
                = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sTargetRobcadId);
            if (target == null)
            {
                m_sim.ReportError("NOT_FOUND_IN_CELL", sTargetRobcadId);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimTransformationVariable transformVar
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (transformVar == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            try
            {
                // Assigns the world pose directly. Any exception is caught and reported as an
                // internal error naming the object, and the step still moves on.
                target.AbsoluteLocation = transformVar.Value;
            }
            catch
            {
                m_sim.ReportInternalError(
                    "COlpUtilDefaultCommandExecutor.SimulateRelocateObj: failed to relocate object {0}",
                    target.Name);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Same two-argument layout as SimulateRelocateObj, but element 1 names a frame of the
        /// simulated robot system instead of an arbitrary cell object.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateRelocateRobotSystemFrame(string sFullInstruction, string[] sCmdElmt)
        {
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Passing true makes the helper report the missing frame itself, so this method
            // returns without adding a second report.
            TxFrame systemFrame = GetSystemFrameFromCommandElement(sCmdElmt[1], true);
            if (systemFrame == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimTransformationVariable transformVar
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (transformVar == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            try
            {
                // A failed assignment is caught and reported, yet the relocation notification
                // below still runs.
                systemFrame.AbsoluteLocation = transformVar.Value;
            }
            catch
            {
                m_sim.ReportInternalError(
                    "COlpUtilDefaultCommandExecutor.SimulateRelocateRobotSystemFrame: "
                    + "failed to relocate system frame {0}",
                    systemFrame.Name);
            }

            // make current RT refresh (mandatory to keep consistency until "real" program operation is executed)
            m_sim.NotifyRobotSystemFrameRelocation(
                new COlpUtilWorkToolOrFrame(RobotSystem.Robot, systemFrame));

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Moves a location so its absolute pose equals the transformation variable's value.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateRelocateLocationAbsolutePosition(
            string sFullInstruction, string[] sCmdElmt)
        {
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // A null result returns straight away with no report of its own from this method.
            COlpUtilLocation loc = GetLocationByName(sCmdElmt[1], sFullInstruction);
            if (loc == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimTransformationVariable transformVar
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (transformVar == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            try
            {
                // Rather than assigning AbsoluteLocation as SimulateRelocateObj does, the location
                // is moved by a shift computed from its current absolute pose and the target pose,
                // then applied with SelfShift.
                TxTransformation relativeTransform
                    = COlpUtilMath.GetRelativeTransformation(
                        loc.AbsoluteLocation, transformVar.Value);
                loc.SelfShift(relativeTransform);
            }
            catch
            {
                m_sim.ReportInternalError(
                    "COlpUtilDefaultCommandExecutor.SimulateRelocateLocationAbsolutePosition: failed to relocate location {0}",
                    loc.Name);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Same layout as the absolute variant, but the transformation is written into the
        /// location's relative coordinates as given, with no shift computed.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateRelocateLocationRelativePosition(
            string sFullInstruction, string[] sCmdElmt)
        {
            if (sCmdElmt.Length != 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sFullInstruction);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilLocation loc = GetLocationByName(sCmdElmt[1], sFullInstruction);
            if (loc == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilSimTransformationVariable transformVar
                = GetSimVariable(sCmdElmt[2]) as COlpUtilSimTransformationVariable;
            if (transformVar == null)
            {
                m_sim.ReportError("SIM_TRANSFORMATION_VARIABLE_NOT_FOUND", sCmdElmt[2]);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            try
            {
                loc.RelativeCoordinates = transformVar.Value;
            }
            catch
            {
                m_sim.ReportInternalError(
                    "COlpUtilDefaultCommandExecutor.SimulateRelocateLocationRelativePosition: failed to relocate location {0}",
                    loc.Name);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Resolves a frame name after variable replacement. BASEFRAME, TOOLFRAME and TCPF are
        /// recognised in any case; any other text goes to GetSystemFrame with its original casing.
        /// Example: "tcpf" returns RobotSystem.TCPF, while "MyFrame" is looked up as "MyFrame".
        /// </summary>
        private TxFrame GetSystemFrameFromCommandElement(string s, bool bReportErrorIfNotFound)
        {
            string sReplaced = ReplaceVariables(s);
            // The upper-cased copy is used only to pick a keyword; the lookup in the default
            // branch keeps sReplaced.
            string strUpper = sReplaced.ToUpperInvariant();
            TxFrame systemFrame = null;

            switch (strUpper)
            {
                case "BASEFRAME":
                    systemFrame = RobotSystem.Baseframe;
                    break;
                case "TOOLFRAME":
                    systemFrame = RobotSystem.Toolframe;
                    break;
                case "TCPF":
                    systemFrame = RobotSystem.TCPF;
                    break;
                default:
                    systemFrame = RobotSystem.GetSystemFrame(sReplaced);
                    break;
            }

            // A missing frame is reported only when the caller asks for it; the frame itself,
            // possibly null, is returned either way.
            if (systemFrame == null & bReportErrorIfNotFound)
            {
                m_sim.ReportError("SYSTEM_FRAME_NOT_FOUND", sReplaced);
            }

            return systemFrame;
        }


        /// <summary>
        /// Needs at least three elements: command, gun name and pose name; further elements are
        /// ignored. Errors quote the command's text rather than a separate full instruction.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSetGunClosePose(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sGunName = ReplaceVariables(commandElements[1]);

            // A gun that is found but is not a kinematic gun fails the cast and is reported
            // exactly like a missing one.
            COlpUtilKinematicGun gun
                = GetGunByName(loc, sGunName) as COlpUtilKinematicGun;
            if (gun == null)
            {
                m_sim.ReportError("SIM_SET_GUN_CLOSE_POSE_GUN_NOT_FOUND", sGunName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sPoseName = ReplaceVariables(commandElements[2]);

            // The pose name has its variables replaced first, so it can come from a variable
            // value.
            TxPose closePose = gun.GetPose(sPoseName);
            if (closePose == null)
            {
                m_sim.ReportError("SIM_SET_GUN_CLOSE_POSE_POSE_NOT_FOUND", sGunName, sPoseName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Removing any existing entry before Add means the latest command for a gun replaces
            // its earlier close pose instead of clashing on the same key.
            if (m_dicGunClosePose.ContainsKey(gun.TxGun) == true)
            {
                m_dicGunClosePose.Remove(gun.TxGun);
            }
            m_dicGunClosePose.Add(gun.TxGun, closePose);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Evaluates element 1, after variable replacement, as an arithmetic expression and keeps
        /// the result as the modal speed for later steps.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSetModalContinuousProcessSpeed(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            m_modalContProcSpeed = (double) EvaluateArithmeticExpression(ReplaceVariables(commandElements[1]));

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Undoes SimulateSetModalContinuousProcessSpeed by writing a sentinel value back into
        /// m_modalContProcSpeed rather than zero.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateResetModalContinuousProcessSpeed(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            m_modalContProcSpeed = -999999.270471;    // "magic number" is a macro daModalContinuousProcessAttributesNull definition
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion


        #region OPL Specific
        /// <summary>
        /// Layout is command, destination variable and operation name. Unlike the vector commands,
        /// a wrong element count returns FAILURE.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidRoboticOperation(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            // SimplifyArrayVariable rewrites the destination name in place, through ref, before it
            // is assigned.
            SimplifyArrayVariable(ref sToAssign);

            string sValueToCheck = ReplaceVariables(commandElements[2]);
            // Trimming m_cStringSymbol from both ends lets a name written between string symbols
            // be looked up without them.
            sValueToCheck = sValueToCheck.Trim(m_cStringSymbol);

            // A missing operation is not an error here; it simply becomes false in the destination
            // variable.
            bool bValid = (GetCalledOperationByNameInCell(sValueToCheck) != null);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }


        /// <summary>
        /// Same flow as SimulateIsValidRoboticOperation, but the name is looked up among robotic
        /// programs in the cell.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidRoboticProgram(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            SimplifyArrayVariable(ref sToAssign);

            string sValueToCheck = ReplaceVariables(commandElements[2]);
            sValueToCheck = sValueToCheck.Trim(m_cStringSymbol);

            bool bValid = (GetCalledRoboticProgramByNameInCell(sValueToCheck) != null);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }


        /// <summary>
        /// Same flow again; existence is decided by DoesRobotModuleProcedureExist instead of a cell
        /// search.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidRobotModuleProcedure(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            SimplifyArrayVariable(ref sToAssign);

            string sValueToCheck = ReplaceVariables(commandElements[2]);
            sValueToCheck = sValueToCheck.Trim(m_cStringSymbol);

            bool bValid = DoesRobotModuleProcedureExist(sValueToCheck);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }


        /// <summary>
        /// Checks whether a simulation variable with the given name exists, storing true or false.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidVariable(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            SimplifyArrayVariable(ref sToAssign);

            // Unlike the other checks, this name is not run through ReplaceVariables, so the
            // variable name as written is what gets looked up, after the same array simplification
            // as the destination.
            string sValueToCheck = commandElements[2];
            SimplifyArrayVariable(ref sValueToCheck);

            bool bValid = (GetSimVariable(sValueToCheck) != null);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }


        /// <summary>
        /// Checks the robot system's input signals. The name gets variable replacement but, unlike
        /// the operation, program and module checks, no trimming of string symbols.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidRobotInputSignal(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            SimplifyArrayVariable(ref sToAssign);

            string sValueToCheck = ReplaceVariables(commandElements[2]);

            bool bValid = (RobotSystem.GetInputSignalByName(sValueToCheck) != null);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }


        /// <summary>
        /// Same as the input-signal check, against the robot system's output signals.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateIsValidRobotOutputSignal(
            COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sToAssign = commandElements[1];
            SimplifyArrayVariable(ref sToAssign);

            string sValueToCheck = ReplaceVariables(commandElements[2]);

            bool bValid = (RobotSystem.GetOutputSignalByName(sValueToCheck) != null);

            return SimulateBoolVariableAssignation(sToAssign, bValid);
        }
        #endregion
        #endregion


        #region Helper functions
        /// <summary>
        /// check if the called op is an RPS operation that has no RPS descendants (a leaf node)
        /// </summary>
        /// <param name="calledOp">RCAD or RPS operation</param>
        private bool ShouldRunRpsEngine(COlpUtilRobotSystemRoboticOperation calledOp)
        {
            // Any operation that is not an RPS operation returns false at once.
            TxRPSOperation rpsOp = calledOp.TxOperation as TxRPSOperation;
            if (rpsOp == null)
            {
                return false;
            }

            // Collects every descendant of RPS type at any depth; other kinds of children do not
            // count.
            Collection<ITxObject> allRpsDescendants = rpsOp.GetAllDescendants(
                new TxTypeFilter(typeof(TxRPSOperation)));

            // True only for an RPS leaf, e.g. an RPS operation whose only children are non-RPS
            // objects.
            return allRpsDescendants.Count == 0;
        }

        /// <summary>
        /// Copy the parameters without overwriting the location name. This is needed because in the objectmanger, entities are stored using their name
        /// so no two objects should share a name (at least not a leaf node name). However, in robcad it is possible - no error occurres - when there are two
        /// entities with the same name.
        /// </summary>
        private void CopyLocationParameters(COlpUtilLocation fromLocation, COlpUtilLocation targetDummyLocation, bool bIsOffsetMotion)
        {
            // Nothing is copied when either side is null.
            if (fromLocation == null || targetDummyLocation == null)
            {
                return;
            }

            // Copying a location onto itself is skipped.
            if (targetDummyLocation.Equals(fromLocation))
            {
                return;
            }

            // Copies the parameters into the dummy location; the field resets below then clear
            // values that must not carry over from the source.
            targetDummyLocation.CopyParameters(fromLocation);

            // Robotic weldings are mixed-mode welding. However, the dummy location that was substituting
            // is created as dummyweld. So reset this field, otherwise branches to this dummy loc are "hardwired".
            // If not, when the creation of pose-nodes is rendered, it simulates another dummy instead of a mixed weld location.
            targetDummyLocation.IsDummyWeld = EnumOlpUtilBool.UNDEFINED;

            // need to reset this flag
            targetDummyLocation.CustomizedProcessType = null;

            // For an offset motion, the pose target and the taught pose data copied from the
            // source are cleared, so the dummy location does not keep them.
            if (bIsOffsetMotion == true)
            {
                targetDummyLocation.PoseTarget = null;
                targetDummyLocation.SetTaughtPoseData(null, false);
            }
        }
        #endregion
    }
}
