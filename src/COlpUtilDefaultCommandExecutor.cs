/*
 * Holds the regex patterns, command keywords and running state used to simulate robotic program
 * commands for one COlpUtilMopSim, plus the weld simulation entry point. The constructor stores
 * the simulator and builds per-run state from it: a variable table whose key comparison follows
 * the controller language's case sensitivity, the loop/condition and call stacks, the signal
 * expression evaluator and the robotic parameters editor. SimulateWeld checks the location, then
 * chooses a servo or pneumatic weld routine and passes it, with the location, to
 * m_sim.PerformActionAfterFullArrival.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        // Constants
        private Regex C_REGEX_ARRAY_VARIABLE = new Regex(@"^(\S+?)\[(.+?)\](.*)$");    //it is for Array, such as, $Array[0] or Array[$idx]; 

        /// <summary>
        /// The index may hold only $, dot, word, comma and % characters with spaces around them,
        /// and no nested brackets. For example "Pts[2].X" and "Grid[i,j]" match, while "Pts[i+1]"
        /// fails on the plus and "A[B[0]]" fails on the inner bracket.
        /// </summary>
        private Regex C_REGEX_ARRAY_SIMPLE_VARIABLE = new Regex(@"^[\$\.\w\%]+\[\s*[\$\.\w,\%]+\s*\](.[\$\.\w\%]+)?$"); // it is for array of strutcture, such as array[idx] and array[idx].Element, but not array[$LoopCount]

        /// <summary>
        /// Group 1 is the name before the first bracket, and group 2 runs greedily to the closing
        /// bracket at the end of the text. For example "A[B[1]]" gives group 1 "A" and group 2
        /// "B[1]", so one nesting level is stripped per match.
        /// </summary>
        private Regex C_REGEX_ARRAY_VARIABLE_BRACKETS = new Regex(@"^([\$\.\w\%]+)\s*\[(.+)\]$");

        //this is to match a varialbe. variable can contain ALPHA, DIGIT, Underscope, DOT, and AT. 
        //characters and chat and e.g., $Point[0].Position.Flip 
        //means not only terminal and should support complicated values such as array-struct, array-array, struct of array, array.struct.array.property
        //It should NOT be greedy, because it will also serve loops to split the loop-array
        private Regex C_REGEX_VARIABLE = new Regex(@"([\$\.\w,\[\]\%]+)");

        /// <summary>
        /// The brackets are non-capturing, so group 1 holds only the index text. Because the class
        /// also admits brackets and is greedy, the match extends to the last closing bracket it can
        /// reach: "A[B[1]]" yields "B[1]" rather than "B[1".
        /// </summary>
        private Regex C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE = new Regex(@"(?:\[)([\$\.\w,\%\[\]]+)(?:\])");

        /// <summary>
        /// The closing bracket is optional, and the index class has no brackets. So "Pts[i]"
        /// matches whole, and an unclosed "Pts[i" also matches.
        /// </summary>
        private Regex C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE_GREEDY = new Regex(@"([\$\.\w,\%]+\[[\$\.\w,\%]+\]?)");

        /// <summary>
        /// The lookarounds make only the spaces part of the match, so replacing matches with an
        /// empty string turns "A[ 1 ]" into "A[1]" and leaves the brackets in place. Only space
        /// characters are removed, not tabs.
        /// </summary>
        private Regex C_REGEX_BRACKET_SPACE = new Regex(@"(?<=\[) +| +(?=\])");

        /// <summary>
        /// These block names include the double quotes in their values, since "" in a verbatim
        /// string is one quote character. For example this constant holds the five characters "For"
        /// with its quotes, and a comparison against an unquoted For does not match.
        /// </summary>
        protected const string C_STR_FOR_BLOCK_NAME = @"""For""";
        protected const string C_STR_ENDFOR_BLOCK_NAME = @"""EndFor""";

        protected const string C_STR_LOOP_BLOCK_NAME = @"""Loop""";
        protected const string C_STR_ENDLOOP_BLOCK_NAME = @"""EndLoop""";

        protected const string C_STR_REPEAT_BLOCK_NAME = @"""Repeat""";
        protected const string C_STR_ENDREPEAT_BLOCK_NAME = @"""Until""";

        protected const string C_STR_WHILE_BLOCK_NAME = @"""While""";
        protected const string C_STR_ENDWHILE_BLOCK_NAME = @"""EndWhile""";

        protected const string C_STR_CONTINUE_BLOCK_NAME = @"""Continue""";

        protected const string C_STR_IF_BLOCK_NAME = @"""If""";
        protected const string C_STR_ELSE_BLOCK_NAME = @"""Else""";
        protected const string C_STR_ENDIF_BLOCK_NAME = @"""EndIf""";

        protected const string C_STR_SWITCH_BLOCK_NAME = @"""Switch""";
        protected const string C_STR_SWITCHCASE_BLOCK_NAME = @"""Case""";
        protected const string C_STR_SWITCHDEFAULT_BLOCK_NAME = @"""Default""";
        protected const string C_STR_ENDSWITCH_BLOCK_NAME = @"""EndSwitch""";

        protected const string C_STR_BLANK_NAME = @"""Blank""";
        protected const string C_STR_BLANK_MFG_NAME = @"""BlankMfg""";
        protected const string C_STR_DISPLAY_NAME = @"""Display""";
        protected const string C_STR_DISPLAY_MFG_NAME = @"""DisplayMfg""";

        protected const string C_STR_GRIP_NAME       = @"""Grip""";
        protected const string C_STR_RELEASE_NAME   = @"""Release""";
        protected const string C_STR_WELD_TIME_NAME = @"""Weld Time""";

        protected const string C_STR_RETURN_NAME = @"""Return""";

        protected const string C_STR_MOUNT_NAME     = @"""Mount""";
        protected const string C_STR_UNMOUNT_NAME   = @"""UnMount""";
        protected const string C_STR_ATTACH_NAME    = @"""Attach""";
        protected const string C_STR_DETACH_NAME    = @"""Detach""";

        private const string C_STR_CMD_TRUE = "1";
        private const string C_STR_CMD_FALSE = "0";
        private const string C_STR_MESSAGING_TIMEOUT_NAME = "userDidNotChooseInTime";
        private const string C_STR_MESSAGING_REFRESH_NAME = "timerForRefreshingStatusMessage";
        private const string C_STR_SET_VARIABLE_CMD = "SetVariable";
        private const string C_STR_SET_VARIABLE = "# SetVariable ";
        /// <summary>
        /// With arguments Count and 5 this yields "# SetVariable Count 5". C_STR_SET_VARIABLE is
        /// this format's fixed prefix, including the trailing space, so a prefix test against it
        /// also accepts lines built from this format.
        /// </summary>
        internal const string C_STR_SET_VARIABLE_CMD_FMT = "# SetVariable {0} {1}";

        private const string C_STR_IF_CMD = "IF";
        private const string C_STR_ELSIF_CMD = "ELSIF";
        private const string C_STR_ELSE_CMD = "ELSE";
        private const string C_STR_ENDIF_CMD = "ENDIF";

        private const string C_STR_FOR_CMD = "FOR";
        private const string C_STR_ENDFOR_CMD = "ENDFOR";

        private const string C_STR_WHILE_CMD = "WHILE";
        private const string C_STR_ENDWHILE_CMD = "ENDWHILE";

        private const string C_STR_BREAK_CMD = "BREAK";

        private const string C_STR_SWITCH_CMD = "SWITCH";
        private const string C_STR_ENDSWITCH_CMD = "ENDSWITCH";
        private const string C_STR_CASE_CMD = "CASE";
        private const string C_STR_DEFAULT_CMD = "DEFAULT";

        private const string C_STR_START_PARALLEL_TASK_CMD = "STARTPARALLELTASK";
        private const string C_STR_END_PARALLEL_TASK_CMD = "ENDPARALLELTASK";
        
        // Allow to jump to labels.

        private const string C_STR_GOTO_CMD = "GOTO";
        private const string C_STR_LABEL_CMD = "LABEL";

        /// <summary>
        /// The label name is inserted into the pattern text as given. With {0} = L1, the resulting
        /// pattern accepts "  #  Label L1  " but rejects "# Label L10", because only whitespace may
        /// follow the name before the end of the line.
        /// </summary>
        private const string C_STR_REGEX_LABEL_CMD_FMT = @"^\s*#\s*Label\s+{0}\s*$";

        // cannot be readonly or const because users might want to change them
        protected char m_cArrayOpen = '[';
        protected char m_cArrayClose = ']';
        /// <summary>
        /// Like the block-name constants, this value carries its own double quotes.
        /// </summary>
        protected string m_sBreakBlocName = @"""Break""";
        protected string m_sMessageSymbolAssignment = "=";

        private const string C_STR_PAUSE = "PAUSE";

        private const string C_STR_CALL_PATH = "CallPath";
        private const string C_STR_DISPLAY_PATH = "DisplayPath";
        private const string C_STR_BLANK_PATH = "BlankPath";

        private const string C_STR_GET_OPERATION_FIRST_LOCATION = "GetOperationFirstLocation";
        private const string C_STR_GET_OPERATION_LAST_LOCATION = "GetOperationLastLocation";

        private const string C_STR_RETURN_PREFIX = "[RETURN]";

        private const string C_STR_SIM_VAR_AUTO_TEACH = "${AutoTeach}";
        private const string C_STR_SIM_VAR_MOVE_TO_SINGLE_LOCATION = "${MoveToSingleLocation}";
        private const string C_STR_SIM_VAR_LINE_SIMULATION = "${LineSimulation}";
        private const string C_STR_SIM_KEYWORD_USER_NAME = "${UserName}";
        private const string C_STR_SIM_KEYWORD_DATE = "${Date}";
        private const string C_STR_SIM_KEYWORD_TIME = "${Time}";
        private const string C_STR_SIM_VAR_SKIP_WELD_SIMULATION = "${SkipWeldSimulation}";
        private const string C_STR_SIM_VAR_RRS_SIMULATION = "${RrsSimulation}";

        private const string C_STR_FORMAT_REPLACE_TAG_START = @"@@@";
        private const string C_STR_FORMAT_REPLACE_TAG_END = "@";
        private const int C_INT_FORMAT_REPLACE_TAG_LEN = 7;          //to make sure the length of formatted string is the same as origin format


        /// <summary>
        /// For example, arguments "X", "=", "Y + 1" and "6" give "Simulate X = Y + 1, as variable
        /// assignment =&gt; X=6". The arguments {0} and {1} appear twice, and the second time with
        /// no spaces between them.
        /// </summary>
        protected const string C_STR_MSG_VAR_ASSIGNMENT = "Simulate {0} {1} {2}, as variable assignment => {0}{1}{3}";

        private const string C_STR_TAG_BROPEN = @"§§§";
        private const string C_STR_TAG_BRCLOSE = @"§*§";
        private const string C_STR_TAG_COMMA = @"§-§";
        /// <summary>
        /// With {0} = 3 this gives "§@*3".
        /// </summary>
        private const string C_FMT_TAG_TRANSFORMATION = @"§@*{0}";

        // unprocessed text buffers:
        private StringCollection m_undefinedMacros = new StringCollection();
        private StringCollection m_undefinedMacrosAlreadyReported = new StringCollection();

        private StringCollection m_emptyMacros = new StringCollection();
        private StringCollection m_emptyMacrosAlreadyReported = new StringCollection();

        private StringCollection m_invalidRobotModules = new StringCollection();
        private StringCollection m_invalidRobotModulesAlreadyReported = new StringCollection();

        private StringCollection m_emptyRobotModules = new StringCollection();
        private StringCollection m_emptyRobotModulesAlreadyReported = new StringCollection();

        // Improve algorithm performance.
        private Dictionary<string, double> m_dicGotoSimulationTime = new Dictionary<string, double>();

        // rubber stamp:
        private TxOLPUtilities m_txOlpUtilities = new TxOLPUtilities();

        // macro utilities:
        private TxOlpMacroUtilities m_txOlpMacroUtilities = new TxOlpMacroUtilities();

        private ITxDevice m_currDestination;
        private bool m_undefinedMacroFile = false;
        private bool m_undefinedMacroFileAlreadyReported = false;
        private bool m_invalidMacroFile = false;
        private bool m_invalidMacroFileAlreadyReported = false;

        private char m_cStringSymbol = '"';



        // variables:
        private Dictionary<string, COlpUtilSimVariable> m_simVariables;

        // internal caches
        private Dictionary<string, Regex> m_cacheRegexFromVariableName = new Dictionary<string, Regex>(64);

        // opened files
        private HybridDictionary m_openedFilesContainer;

        // performance counters for profiling:
        private Dictionary<string, COlpUtilPerformance> m_dicPerformanceCounters = new Dictionary<string, COlpUtilPerformance>();

        // signals expressions
        private COlpUtilSignalsExpressionsEvaluator m_signalsExpressionEvaluator;

        // flow control
        private System.Collections.Generic.Stack<COlpUtilLoopOrConditionInfo> m_loopAndConditionStack;
        private Stack<IOlpUtilSimulationCallStackElement> m_callStack;

        private TxRobotExternalAxisData[] m_lastArrivalExternalAxisData = null;

        double m_dStartLoopSimulationTime = 0;

        // robot modules/macros cache:
        private Dictionary<string, COlpUtilRoboticMacro> m_dicAvailableMacros;

        private COlpUtilLocation m_startMoveLocation;
        private COlpUtilLocation m_lastSimulatedlocation;

        // Auto Out commands.
        // State dictionaries.
        Dictionary<ITxGun, TxPose> m_dicGunClosePose = new Dictionary<ITxGun,TxPose>();

        private string m_sArrayOpen;
        private string m_sArrayClose;
        private COlpUtilLocation m_InsertedLastCommandLocation = null;
        private string m_sSimplifyArrayOldName;
        protected COlpUtilMopSim m_sim;
        // ---
        protected EnumOlpUtilSimulateIgnoreRobotSignals m_eIgnoreSignalsMode;
        // Refactoring Syntactic Sugar
        protected bool m_bIgnoreLogic;
        protected COlpUtilRoboticParametersEditor m_roboticParametersEditor;
        // Improve Continuous Processes Simulation
        private double m_modalContProcSpeed = -999999.270471;


        /// <summary>
        /// Forwards to m_sim on every read, so it always reflects the simulator's current robot
        /// system rather than a copy taken at construction.
        /// </summary>
        private COlpUtilRobotSystem RobotSystem
        {
            get { return m_sim.RobotSystem; }
        }


        // Improve Get descendants performance.
        private Dictionary<ITxOperation, TxObjectList> m_dicOpDescendants = new Dictionary<ITxOperation, TxObjectList>();

        protected double C_DBL_UPDATE_EXTERNALS_DELAY = 0.01;


        public COlpUtilDefaultCommandExecutor(COlpUtilMopSim sim)
        {
            // The simulator is stored first because the case-sensitivity check below reads
            // m_sim.RobotSystem.
            m_sim = sim;
            m_cStringSymbol = GetStringDelimiterSymbol();
            RefreshMotionOptions();

            // For a case-insensitive controller language, OrdinalIgnoreCase makes "Count" and
            // "COUNT" the same variable key, and adding both throws a duplicate-key error. For a
            // case-sensitive language they are separate entries.
            if (m_sim.RobotSystem.IsControllerLanguageCaseSensitive)
                m_simVariables = new Dictionary<string, COlpUtilSimVariable>();
            else
                m_simVariables = new Dictionary<string, COlpUtilSimVariable>(StringComparer.OrdinalIgnoreCase);

            m_signalsExpressionEvaluator = new COlpUtilSignalsExpressionsEvaluator(sim);
            m_loopAndConditionStack = new Stack<COlpUtilLoopOrConditionInfo>();
            m_callStack = new Stack<IOlpUtilSimulationCallStackElement>();
            m_lastArrivalExternalAxisData = null;
            m_dStartLoopSimulationTime = 0;
            m_dicGotoSimulationTime.Clear();
            m_roboticParametersEditor = new COlpUtilRoboticParametersEditor(sim);
            m_openedFilesContainer = new HybridDictionary();
            m_dicPerformanceCounters.Clear();
        }


        /// <summary>
        /// Returns PROCESS_NEXT_STEP when the location is rejected. Otherwise it returns whatever
        /// m_sim.PerformActionAfterFullArrival returns for the chosen weld routine, with null as
        /// that call's third argument.
        /// </summary>
        public virtual EnumOlpUtilSimulationStatus SimulateWeld(COlpUtilLocation loc)
        {
            // A location that is neither a weld nor a dummy relative move only produces a warning.
            // The PROCESS_NEXT_STEP status lets simulation carry on with the next step instead of
            // stopping.
            if (!loc.IsWeld && !m_sim.IsDummyRelMoveLocation(loc))
            {
                m_sim.ReportWarning("SIM_WELD_SIMULATION_COMMAND_IGNORED_ON_NON_WELD_LOCATIONS");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (IsActiveGunAServoGun(loc))
                return m_sim.PerformActionAfterFullArrival(loc, SimulateServoWeld, null);
            else
            {
                // The gun-to-state default command is added only when the traverser finds no such
                // instruction before the next location, so a program that already has one does not
                // get a second one. The insertion happens before the pneumatic weld is handed to
                // the simulator.
                if (!DoesGunToStateInstructionAppearBeforeNextLocation(m_sim.CurrentLocationsAndCommandsTraverser))
                    m_sim.CurrentLocationsAndCommandsTraverser.AddGunToStateDefaultCommandAfterCurrentItem();
 
                return m_sim.PerformActionAfterFullArrival(loc, SimulatePneumaticWeld, null);
            }
        }
    }
}
