/*
 * Holds the shared constants and lookup data of the OLP utility: display and tooltip strings,
 * format strings filled with string.Format to build key,value lines and location parameter names,
 * default OLP command texts, sentinel numbers, icon file names, regular expressions for parsing
 * parameter and frame text, and maps from process kinds to type names in two naming schemes.
 * TuneVersion and the three precision properties compute their value on each read; every other
 * member is a constant or a static field set once with the class. The file reader uses
 * C_REGEX_EMPTY_LINE to skip lines that are empty or whitespace-only after comment removal.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Collections.Generic;


using T = Tecnomatix.Engineering;

using TX = Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Summary description for COlpUtilConst.
    /// </summary>
    public class COlpUtilConst
    {
        public COlpUtilConst()
        {
        }

        /*** File System  ***************************************************/

        public const int C_BIT_VECTOR32_SIZE = 32;

        
        /// <summary>
        /// Filter text for a Windows Forms file dialog: the part before '|' is shown to the user
        /// and the part after lists the patterns, so both .tdat and .tsrc files are offered.
        /// </summary>
        public const string C_STR_HD_HS_TEMPLATES_FILTER = "Templates (*.tdat;*.tsrc)|*.tdat;*.tsrc";

        /*** Common *********************************************************/
        public const string C_STR_TRUE = "True";
        public const string C_STR_FALSE = "False";
        public const string C_STR_INVALID = "(Invalid)";
        /// <summary>
        /// Consists only of spaces, so C_REGEX_EMPTY_LINE matches it and a line holding just this
        /// text counts as empty for the file reader's NextCleanLine.
        /// </summary>
        public const string C_STR_NO_REPRESENTATION = "             ";
        public const string C_STR_INVALID_COMMAND = "[Invalid] ";
        public const string C_STR_DEFAULT_OLP_PROGRAM_TEMPLATE = "default.tolp";

        /*** Invalid / initial values (same as the COlpUtilMisc conversion failures) ***/
        public const int C_INVALID_INTEGER = -99999;
        public const double C_INVALID_DOUBLE = -999999.270471;
        /// <summary>
        /// Same value as C_INVALID_DOUBLE, so a value still at its initial state cannot be told
        /// apart from a failed conversion by comparison alone.
        /// </summary>
        public const double C_DOUBLE_INIT = -999999.270471;

        /*** Guns ***********************************************************/
        public const int C_FIRST_GUN = 1;
        public const int C_SECOND_GUN = 2;
        /// <summary>
        /// C_TWO_GUNS is a count while C_FIRST_GUN and C_SECOND_GUN are 1-based numbers, so the
        /// highest gun number equals the count.
        /// </summary>
        public const int C_TWO_GUNS = 2;

        /*** Tooltips *******************************************************/
        public const string C_STR_DEFAULT_VALUE = " (def)";
        public const string C_STR_DEFINED_VALUE = " - (defined)";
        /// <summary>
        /// Filled as string.Format(fmt, name, extra), e.g. "tcpf" and "gun1" give "tcpf - (gun1)",
        /// which C_REGEX_TOOL_FRAME_NAME splits back into both parts.
        /// </summary>
        public const string C_STR_TOOL_FRAME_NAME_FMT = "{0} - ({1})";
        public const int C_DEF_GUN_NUMBER = 1;
        public const string C_STR_CUSTOMDATA_PREFIX = "CustomData:";

        /*** External Applications ***/
        public const string C_STR_EXT_APPS = "ExternalApplications";

        public const string C_STR_ZONE_FINE = "fine";
        public const string C_STR_ZONE_MEDIUM = "medium";
        public const string C_STR_ZONE_COARSE = "coarse";
        public const string C_STR_ZONE_NODECEL = "nodecel";

        /// <summary>
        /// Each of these formats yields one comma-separated key,value line, e.g. "r1" gives
        /// "ROBOT_NAME,r1".
        /// </summary>
        public const string C_STR_ROBOT_NAME_FMT = "ROBOT_NAME,{0}";
        public const string C_STR_CONTROLLER_VERSION_FMT = "CONTROLLER_VERSION,{0}";
        public const string C_STR_RRS_VERSION_FMT = "RRS_VERSION,{0}";

        public const string C_STR_VRC_PROTOCOL_NET_TCP = "net.tcp";
        public const string C_STR_VRC_PROTOCOL_HTTP = "http";

        /// <summary>
        /// File names only; combined with C_STR_ICONS_PATH_FMT they give names such as
        /// "TxEuOlpUtil.Icons.Copy.ico", the form of an embedded manifest resource name.
        /// </summary>
        public const string C_STR_UPDATE_OLP_COMMANDS_PNG = "UpdateOLPCommands.png";
        public const string C_STR_ADD_FOLDER_PNG = "AddFolder.png";
        public const string C_STR_COPY_ICO = "Copy.ico";
        public const string C_STR_CUT_ICO = "Cut.ico";
        public const string C_STR_PASTE_ICO = "Paste.ico";
        public const string C_STR_DELETE_ICO = "Delete.ico";

        public const string C_STR_PRD_SHOPFLOOR_LICENSE_KEY = "prd_shopfloor";
        public const string C_STR_RTCP = " (rctp)";

        /*** Weld Point ***/
        public const string C_STR_WELD_DEFAULT_COMMAND = "# Weld";

        /*** COlpUtilFrameWizard Page 5 Param  ******************************/
        public const string C_XML_PATH_EDITOR_SETTINGS = "PathEditorSettings.xml";
        public const int C_DEF_TYPE_CARTESIAN = 0;
        public const int C_DEF_TYPE_POSE = 1;
        /// <summary>
        /// Fixed value that depends on no state, so every caller sees TUNE1611.
        /// </summary>
        public static EnumOlpUtilTuneVersion TuneVersion
        {
            get
            {
                return EnumOlpUtilTuneVersion.TUNE1611;
            }
        }

        /*** Default OLP Commands *******************************************/
        internal const string C_STR_MOVE_DEFAULT_COMMAND = "# Move";
        /// <summary>
        /// All default command texts start with "# "; those meant to be followed by a name end with
        /// a space, and the brush command carries a {0} placeholder instead, e.g. 3 gives "#
        /// ChangeBrush 3".
        /// </summary>
        internal const string C_STR_MOVEJ_DEFAULT_COMMAND = "# MoveJ";
        internal const string C_STR_MOVEL_DEFAULT_COMMAND = "# MoveL";
        internal const string C_STR_MOVEC_DEFAULT_COMMAND = "# MoveC";
        internal const string C_STR_GUN_TO_STATE_DEFAULT_COMMAND = "# GunToState";
        /// <summary>
        /// The trailing space lets a name be concatenated directly, e.g. "# Detach " + "part1"
        /// gives "# Detach part1".
        /// </summary>
        internal const string C_STR_DETACH_DEFAULT_COMMAND = "# Detach ";
        internal const string C_STR_ATTACH_DEFAULT_COMMAND = "# Attach ";
        internal const string C_STR_CONNECT_DEFAULT_COMMAND = "# Connect ";
        internal const string C_STR_DISCONNECT_DEFAULT_COMMAND = "# Disconnect ";
        internal const string C_STR_CALL_PATH_DEFAULT_COMMAND = "# CallPath ";
        internal const string C_STR_CALL_PROG_DEFAULT_COMMAND = "# CallProg ";
        internal const string C_STR_OPEN_PAINT_GUN_DEFAULT_COMMAND = "# OpenPaintGun";
        internal const string C_STR_CLOSE_PAINT_GUN_DEFAULT_COMMAND = "# ClosePaintGun";
        internal const string C_STR_CHANGE_PAINT_BRUSH_DEFAULT_COMMAND_FMT = "# ChangeBrush {0}";
        internal const string C_STR_CYCLE_START_DEFAULT_COMMAND = "# CycleStart";
        internal const string C_STR_CYCLE_END_DEFAULT_COMMAND = "# CycleEnd";

        internal const string C_STR_PICK_AND_PLACE_OPERATION_TYPE = "PICK_AND_PLACE_OPERATION";
        internal const string C_STR_SCHEDULER_OPERATION_TYPE = "SCHEDULER_OPERATION";
        internal const string C_STR_PICK_LOCATION_TYPE = "PICK_OPERATION_TYPE";
        internal const string C_STR_PLACE_LOCATION_TYPE = "PLACE_OPERATION_TYPE";
        internal const string C_STR_WAYPOINT_LOCATION_TYPE = "WAYPOINT_LOCATION_TYPE";

        /// <summary>
        /// The sign is part of the format, so the index passed in carries no sign: 2 gives "Loc+2
        /// Name" here and "Loc-2 Name" with the negative format, while -2 with the negative format
        /// would give "Loc--2 Name".
        /// </summary>
        internal const string C_STR_LOC_NAME_POSITIVE_INDEX_FMT = "Loc+{0} Name";
        internal const string C_STR_LOC_NAME_NEGATIVE_INDEX_FMT = "Loc-{0} Name";
        /// <summary>
        /// Single characters so they can be passed to string.Split; ',' separates fields and '='
        /// separates the key from the value within one field, e.g. "a=1,b=2" gives fields "a=1" and
        /// "b=2".
        /// </summary>
        internal const char C_CHAR_DYNAMIC_PARAMETER_NAME_FIELDS_SEPARATOR = ',';
        internal const char C_CHAR_DYNAMIC_PARAMETER_NAME_KEY_VALUE_SEPARATOR = '=';

        internal const string C_STR_LOC_NAME_KEY_CUSTOM_PROCESS_TYPE = "customProcessType";

        /// <summary>
        /// Same sign rule as the name formats, with the parameter name as {1}: index 1 and "Speed"
        /// give "Loc+1 Speed".
        /// </summary>
        internal const string C_STR_LOC_PARAM_POSITIVE_INDEX_FMT = "Loc+{0} {1}";
        internal const string C_STR_LOC_PARAM_NEGATIVE_INDEX_FMT = "Loc-{0} {1}";

        /// <summary>
        /// {0} is placed directly before the suffix with no separator, e.g. "Robot1" gives
        /// "Robot1PostDownload".
        /// </summary>
        internal const string C_STR_POST_DOWNLOAD_SCRIPT = "{0}PostDownload";
        internal const string C_STR_PRE_UPLOAD_SCRIPT = "{0}PreUpload";

        internal const string C_STR_PRE_UPLOAD_EXCHANGE_FILE = "PreUploadExchange";
        internal const string C_STR_DOWNLOAD_FOLDER_FMT = "DOWNLOAD_FOLDER,{0}";
        internal const string C_STR_DOWNLOAD_FILES_FMT = "DOWNLOAD_FILES,{0}";
        internal const string C_STR_UPLOAD_FILE_FMT = "UPLOAD_FILE,{0}";
        internal const string C_STR_MACHINE_DATA_FOLDER_FMT = "MACHINE_DATA_FOLDER,{0}";
        internal const string C_STR_STUDY_FMT = "STUDY,{0}";
        internal const string C_STR_DEFAULT_DOWNLOAD_FOLDER_FMT = "DEFAULT_DOWNLOAD_FOLDER,{0}";

        internal const string C_STR_SYNC_SIGNAL_PREFIX = "SYNC";

        /*** Tune PLC ***/
        public const double C_DBL_TUNE_PLC_SAMPLE_RATE = 0.1;

        /*** Tool Center (TC) ***/
        internal const string C_STR_TC_TYPE_ARC_WELD_REVISION = "ArcWeldRevision";
        internal const string C_STR_TC_TYPE_WELD_POINT_REVISION = "WeldPointRevision";

        /*** Icons ******************************************************/
        internal const string C_STR_ICONS_PATH_FMT = "TxEuOlpUtil.Icons.{0}";

        /*** Create Simulation ***/
        internal const string C_STR_SIM_KEYWORD_CURRENT_SIMULATION_TIME = "${CurrentSimulationTime}";

        /*** Dummy Command Customized OLP Name ***/
        internal const string C_STR_CUSTOMIZED_COMMAND_NAME_DUMMY_ELEMENT = "CustomizedOLPName";

        /*** OlpUtilCommon.FindOpByWpIndex ***/
        internal const int C_INT_TARGET_NOT_FOUND = -1;

        //RRS_XML_EXTENSION_FOLDER
        internal const string C_STR_RRS_XML_EXTENSION_KEYWORD_STUDY_FOLDER = "${StudyFolder}";
        /// <summary>
        /// Literal tokens; replacing them with string.Replace turns e.g. "${StudyFolder}/x" into
        /// the study folder followed by "/x".
        /// </summary>
        internal const string C_STR_RRS_XML_EXTENSION_KEYWORD_STUDY_NAME = "${StudyName}";

        /***  Regex  ***/
        public static Regex C_REGEX_EMPTY_LINE = new Regex(@"^\s*$");
        /// <summary>
        /// The greedy first group backtracks so the last whitespace-separated digit run becomes
        /// group 2: "Speed 12" gives "Speed" and "12", and "Zone 2 5" gives "Zone 2" and "5".
        /// </summary>
        public static readonly Regex C_REGEX_MULTI_VALUE_PARAM = new Regex(@"(.+)\s+(\d+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Parses text shaped like C_STR_TOOL_FRAME_NAME_FMT: "tcpf - (gun1)" gives group 1 "tcpf"
        /// and group 2 "gun1"; the parentheses are optional, so "tcpf - gun1" gives the same
        /// groups, and a first part containing a space does not match because \w+ stops at it.
        /// </summary>
        public static Regex C_REGEX_TOOL_FRAME_NAME = new Regex(@"^(\w+)\s+-\s+\(*([^\)]*)\)*");
        /// <summary>
        /// Matches a trailing colon and number with optional spaces, e.g. " : 3" at the end of
        /// "Mode : 3"; removing the match leaves "Mode". Compiled, trading start-up cost for faster
        /// repeated matching.
        /// </summary>
        public static readonly Regex C_REGEX_DYNAMIC_COMBO_PARAMETER_OPTIONAL_INDEX_SUFFIX = new Regex(@"\s*:\s*\d+\s*$", RegexOptions.Compiled);

        /*** Attributes  ***/

        internal static readonly Dictionary<EnumOlpUtilProcess, List<string>> C_DIC_EMS_DISCRETE_PROCESS_MAP = new Dictionary<EnumOlpUtilProcess, List<string>>()
        {
            { EnumOlpUtilProcess.BOLT, new List<string>() {"BoltWeldPoint", "Bolt"} },
            { EnumOlpUtilProcess.CLINCH, new List<string>() {"ClinchWeldPoint", "Clinch"} },
            { EnumOlpUtilProcess.FLOW_DRILL, new List<string>() {"FlowDrillWeldPoint", "FlowDrill"} },
            { EnumOlpUtilProcess.HANDLING, new List<string>() {"HandlingPoint"} },
            { EnumOlpUtilProcess.MEASUREMENT, new List<string>() {"MeasurementPoint"} },
            { EnumOlpUtilProcess.NUT, new List<string>() {"NutWeldPoint", "Nut" }},
            { EnumOlpUtilProcess.NUT_RUN, new List<string>() {"NutRunScrewPoint", "NutRun" }},
            { EnumOlpUtilProcess.PRESS, new List<string>() {"Press" } },
            { EnumOlpUtilProcess.RIVET, new List<string>() {"RivetWeldPoint", "Rivet" } },
            { EnumOlpUtilProcess.STUD, new List<string>() {"StudWeldPoint", "Stud" } }
        };
        /// <summary>
        /// Same keys as the EMS discrete map above plus SPOT, which has no entry there, so looking
        /// SPOT up in that map finds nothing (TryGetValue returns false, the indexer throws
        /// KeyNotFoundException). Most EMS lists hold two names, while here only SPOT has two.
        /// </summary>
        internal static readonly Dictionary<EnumOlpUtilProcess, List<string>> C_DIC_TC_DISCRETE_PROCESS_MAP = new Dictionary<EnumOlpUtilProcess, List<string>>()
        {
            { EnumOlpUtilProcess.SPOT, new List<string>() {"Spot", "ResistanceSpot"} },
            { EnumOlpUtilProcess.BOLT, new List<string>() {"Bolt"} },
            { EnumOlpUtilProcess.CLINCH, new List<string>() {"Clinch"} },
            { EnumOlpUtilProcess.FLOW_DRILL, new List<string>() {"FlowDrill"} },
            { EnumOlpUtilProcess.HANDLING, new List<string>() {"Handling"} },
            { EnumOlpUtilProcess.MEASUREMENT, new List<string>() {"Measurement"} },
            { EnumOlpUtilProcess.NUT, new List<string>() {"Nut" }},
            { EnumOlpUtilProcess.NUT_RUN, new List<string>() {"NutRunScrew" }},
            { EnumOlpUtilProcess.PRESS, new List<string>() {"Press" } },
            { EnumOlpUtilProcess.RIVET, new List<string>() {"Rivet" } },
            { EnumOlpUtilProcess.STUD, new List<string>() {"Stud" } }
        };
        internal static readonly Dictionary<EnumOlpUtilProcess, List<string>> C_DIC_EMS_CONTINUOUS_PROCESS_MAP = new Dictionary<EnumOlpUtilProcess, List<string>>()
        {
            { EnumOlpUtilProcess.ARC, new List<string>() {"ArcContinuousMfg", "Arc"} },
            { EnumOlpUtilProcess.COATING, new List<string>() {"CoatingContinuousMfg", "Coating"} },
            { EnumOlpUtilProcess.GLUE, new List<string>() {"GlueContinuousMfg", "Glue"} },
            { EnumOlpUtilProcess.LASER_BRAZE, new List<string>() {"LaserBrazeContinuousMfg", "LaserBraze"} },
            { EnumOlpUtilProcess.LASER_CUT, new List<string>() {"LaserCutContinuousMfg", "LaserCut"} },
            { EnumOlpUtilProcess.LASER_WELD, new List<string>() {"LaserWeldContinuousMfg", "LaserWeld"} },
            { EnumOlpUtilProcess.MACHINING, new List<string>() {"MachiningContinuousMfg", "Machining"} },
            { EnumOlpUtilProcess.PAINT, new List<string>() {"PaintContinuousMfg", "Paint"} },
            { EnumOlpUtilProcess.PLY_LAYUP, new List<string>() {"PlyLayupContinuousMfg", "PlyLayup"} },
            { EnumOlpUtilProcess.ROLLER_HEMMING, new List<string>() {"RollerHemmingContinuousMfg", "RollerHemming"} },
            { EnumOlpUtilProcess.SEAL, new List<string>() {"SealContinuousMfg", "Seal"} },
            { EnumOlpUtilProcess.WATERJET, new List<string>() {"WaterJetContinuousMfg", "WaterJet"} }
        };
        /// <summary>
        /// Same twelve keys as the EMS continuous map, whose lists each pair a ...ContinuousMfg
        /// name with a short name; the names here equal those short names except ARC gives
        /// "ArcWeld" and WATERJET gives "WaterJetCut".
        /// </summary>
        internal static readonly Dictionary<EnumOlpUtilProcess, List<string>> C_DIC_TC_CONTINUOUS_PROCESS_MAP = new Dictionary<EnumOlpUtilProcess, List<string>>()
        {
            { EnumOlpUtilProcess.ARC, new List<string>() {"ArcWeld"} },
            { EnumOlpUtilProcess.COATING, new List<string>() {"Coating"} },
            { EnumOlpUtilProcess.GLUE, new List<string>() {"Glue"} },
            { EnumOlpUtilProcess.LASER_BRAZE, new List<string>() {"LaserBraze"} },
            { EnumOlpUtilProcess.LASER_CUT, new List<string>() {"LaserCut"} },
            { EnumOlpUtilProcess.LASER_WELD, new List<string>() {"LaserWeld"} },
            { EnumOlpUtilProcess.MACHINING, new List<string>() {"Machining"} },
            { EnumOlpUtilProcess.PAINT, new List<string>() {"Paint"} },
            { EnumOlpUtilProcess.PLY_LAYUP, new List<string>() {"PlyLayup"} },
            { EnumOlpUtilProcess.ROLLER_HEMMING, new List<string>() {"RollerHemming"} },
            { EnumOlpUtilProcess.SEAL, new List<string>() {"Seal"} },
            { EnumOlpUtilProcess.WATERJET, new List<string>() {"WaterJetCut"} }
        };


        /// <summary>
        /// Unanchored and case-insensitive: "# movewithasgstuddynamictcp 3" matches with group 1
        /// "3"; 5 does not match, and "12" matches with group 1 "1" because nothing has to follow
        /// the digit.
        /// </summary>
        internal static readonly Regex C_REGEX_MOVE_WITH_ASG_STUD_DYNAMIC_TCP = new Regex(@"\s*\w*MoveWithAsgStudDynamicTcp\s+([1-4])\s*", RegexOptions.IgnoreCase);

        /*
        * The following are MBD non-standard dynamic parameters based on ${}
        * Reference: OlpUtilBasicTypeDynamicParameter
        */
        internal static readonly Regex C_REGEX_DYNAMIC_PARAM_ON_ROBOT_INSTANCE = new Regex(@"^Robot:(Int|Double|String|Vector)Attr(\.[X|Y|Z])?:(.+)$");
        /// <summary>
        /// Operation-side counterpart of the Robot pattern above: "ParentOp:DoubleAttr:Speed" gives
        /// groups "ParentOp", "Double" and "Speed"; the type is optional, so "NextSeamOp:Attr:Name"
        /// matches with group 2 unsuccessful. Both patterns are anchored, so the whole text must
        /// have this shape.
        /// </summary>
        internal static readonly Regex C_REGEX_DYNAMIC_PARAM_ON_OPERATION = new Regex(@"^(ParentOp|ParentSeamOp|NextSeamOp):(Int|Double|String|Bool)?Attr:(.+)$");


        /*** Formats ***/
        internal static string TimeDoublePrecision
        {
			get
			{
                // Builds a standard numeric format string from the current option on every read,
                // e.g. 2 digits give "f2" and 1.5.ToString("f2") gives "1.50"; a changed option
                // takes effect on the next read.
                return "f" + TX.TxApplication.Options.Units.TimeDigitsAfterDecimalPoint.ToString();
			}
        }

        internal static string DistanceDoublePrecision
        {
			get
			{
                // Same construction from the linear digits setting.
                return "f" + TX.TxApplication.Options.Units.LinearDigitsAfterDecimalPoint.ToString();
			}
        }

        internal static string AngleDoublePrecision
        {
			get
			{
                // Same construction from the angular digits setting.
                return "f" + TX.TxApplication.Options.Units.AngularDigitsAfterDecimalPoint.ToString();
			}
        }
    }
}
