/*
 * Wraps one robot for offline-programming utilities and gathers around it the devices and settings
 * that the rest of the toolkit asks about. The constructor captures driving joints and external
 * axes and mirrors their soft limits into arrays that joint events keep current. Init then sorts
 * the external axes into rail, swing arm, gantry, servo guns and positioners, and finds the
 * mounted gun or gripper, the conveyors and any carrier robot. Gun numbers, tool and user frame
 * names, load data and similar settings live as robot parameters keyed by formatted attribute
 * names. Configuration data and RRS configuration strings are converted both ways, with matches
 * cached in a dictionary. Poses are solved by moving externals, carriers and the TCPF for a
 * moment, and each such move is bracketed by StorePosition and RestorePosition on a shared
 * last-in-first-out stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

using EngineeringInternalExtension;
using EngineeringInternalExtension.Robotics;
// ReSharper disable UnusedVariable
// ReSharper disable LocalizableElement
#pragma warning disable 1591

namespace TxEuOlpUtil
{
    /// <summary>
    /// Single-robot system: Robot returns this instance and GetRobot accepts only index 0.
    /// Subclasses override the virtual members (frame number ranges, prefixes, template tags,
    /// configuration string decoding, solution filtering) to match a specific controller.
    /// </summary>
    public class COlpUtilRobot : COlpUtilRobotSystem
    {
        #region private members

        /// <summary>
        /// Set by CheckGetGantryOrRail when the device that owns an external axis has exactly one
        /// prismatic external joint that moves the robot base frame. IsOnRail, Rail,
        /// RailExternalJointIndex and RailDirection all test this field for null.
        /// </summary>
        private TxJoint m_railJoint;
        /// <summary>
        /// Same detection as the rail, but for a device whose single base-moving external joint is
        /// rotational.
        /// </summary>
        private TxJoint m_swingArmJoint;

        /// <summary>
        /// Wrapper for a device with three prismatic base-moving external joints, or for a robot
        /// device with two or three such joints. It stays null when building the wrapper throws.
        /// </summary>
        private COlpUtilGantry m_gantry;
        /// <summary>
        /// Servo guns found among the devices that own external axes, in order of first appearance.
        /// When there are none this is null rather than an empty array, so every reader checks for
        /// null first.
        /// </summary>
        private COlpUtilServoGun[] m_servoGuns;
        /// <summary>
        /// First gun found by the breadth-first search below the tool frame in
        /// CheckGetMountedTools; MountedToolDevice prefers it over the gripper.
        /// </summary>
        private COlpUtilGun m_mountedGun;
        /// <summary>
        /// First gripper found by the same tool-frame search; reset together with the gun on each
        /// refresh.
        /// </summary>
        private TxGripper m_mountedGripper;

        /// <summary>
        /// Devices driven by external axes that are not guns, gantry, rail or tooling. Null until
        /// CheckGetPositioners runs; NumPositioners reports 0 in that case.
        /// </summary>
        private List<COlpUtilPositioner> m_positioners;
        /// <summary>
        /// Another robot of the same multi-robot system whose flange carries this robot. It is
        /// looked up only when the robot is not on a gantry, rail or swing arm.
        /// </summary>
        private COlpUtilRobot m_carrierRobot;
        /// <summary>
        /// Motion data read on demand by ReadDotEFile the first time any DotE property is read. The
        /// copy constructor shares it, so a copy does not read the data again.
        /// </summary>
        private COlpUtilDotEInfo m_dotEInfo;

        /// <summary>
        /// Created and filled from XML files on the first read of CustomizedGunConfigData.
        /// GetGunNumberFromActiveGun reads the field directly after touching that property.
        /// </summary>
        private COlpUtilCustomizedGunConfiguration m_customizedGunConfig;

        /// <summary>
        /// Settings reader created in Init from PathEditorSettings.xml; it stays null on instances
        /// that never went through Init.
        /// </summary>
        private COlpUtilXmlSettings m_pathEditorSettings;

        /// <summary>
        /// Pose cached on the first read of RandomNonSingularPoseData and reused after that.
        /// </summary>
        private TxPoseData m_randomNonSingularPoseData;

        /// <summary>
        /// Outermost multi-robot system, computed on demand by the TopParentMultiRobotSystem
        /// getter.
        /// </summary>
        private COlpUtilMultiRobotSystem m_topParentMultiRobotSystem;
        /// <summary>
        /// Records that the calculation ran, so a null result is kept instead of being recomputed
        /// on every read.
        /// </summary>
        private bool m_bTopParentMultiRobotSystemCalculated;

        /// <summary>
        /// Cached master robot. When the cache is null, MasterRobot fills it from index 0 of the
        /// parent multi-robot system.
        /// </summary>
        protected COlpUtilRobot m_masterRobot;
        /// <summary>
        /// Conveyors in robot conveyor-number order (entry 0 is conveyor 1); null when there are
        /// none.
        /// </summary>
        protected COlpUtilConveyor[] m_conveyors;
        /// <summary>
        /// Soft-limit mirror indexed like DrivingJoints and sized to NumAxes at construction.
        /// CacheJointSoftLimits refills both arrays whenever any driving joint reports a soft-limit
        /// change.
        /// </summary>
        protected double[] m_dUpperSoftLimit;
        protected double[] m_dLowerSoftLimit;

        /// <summary>
        /// Fixed frame identifiers returned by the RrsBaseFrameId, RrsToolFrameId, RrsUserFrameId
        /// and RrsObjectFrameId properties.
        /// </summary>
        private string C_STR_RRS_BASE_FRAME_ID = "BASE";
        private string C_STR_RRS_TOOL_FRAME_ID = "TOOL";
        private string C_STR_RRS_USER_FRAME_ID = "USER";
        private string C_STR_RRS_OBJECT_FRAME_ID = "OBJECT";

        /// <summary>
        /// Cache from a whitespace-free RRS configuration string to the configuration data that
        /// produced it. Before an entry is reused, ConfigStringToConfigData rebuilds the string
        /// from it, and it drops entries that no longer match.
        /// </summary>
        private HybridDictionary m_mapConfigStringToConfigData = new HybridDictionary();
        /// <summary>
        /// Stack of CPositionRecorder snapshots. StorePosition pushes, and RestorePosition or
        /// IgnoreStoredPosition pops, so calls must nest. The copy constructor shares this stack
        /// between the copy and the original.
        /// </summary>
        private Stack m_positionRecorders = new Stack();

        /// <summary>
        /// Matches any run of whitespace. Configuration strings are stripped with it before
        /// comparison or caching, so "N U T, 0" and "NUT,0" count as equal.
        /// </summary>
        private static readonly Regex C_REGEX_BLANKS = new Regex(@"\s+");

        /// <summary>
        /// Links a candidate joint solution to the inverse solution it came from. ReferenceSolution
        /// supplies the configuration that is returned. Solution may be a variant nudged across a
        /// quarter-turn boundary and is used only to rebuild the string. IsExtra marks such
        /// variants so the caller can report bFixedConfig.
        /// </summary>
        private struct tOlpUtilSolutionCouple
        {
            public TxPoseData ReferenceSolution;
            public TxPoseData Solution;
            public bool IsExtra;

            public tOlpUtilSolutionCouple(TxPoseData refSolution, TxPoseData solution, bool bIsExtra)
            {
                ReferenceSolution = refSolution;
                Solution = solution;
                IsExtra = bIsExtra;
            }
        }

        #endregion  // private members

        #region withEvents members

        #endregion

        #region Constant
        /// <summary>
        /// Tolerance in radians (0.01). It is used to treat a joint with almost no soft-limit range
        /// as fixed, to find joint values near a multiple of π/2, and as the size of the nudge
        /// applied to them.
        /// </summary>
        internal const double C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG = 0.01;

        // attribute names for different data
        private const string C_ATTR_GUN_NAME = "OLP_GUN_NAME_{0}";
        /// <summary>
        /// Filled with the process and then the number, for example "OLP_GLUE_GUN_NAME_2".
        /// GetTxGunFromNumberAndProcess uses the plain gun format instead when the process is SPOT.
        /// </summary>
        private const string C_ATTR_PROCESS_GUN_NAME = "OLP_{0}_GUN_NAME_{1}";
        private const string C_ATTR_LOAD_DATA_PREFIX = "OLP_LOAD_DATA_";
        /// <summary>
        /// Key of a payload's load data, for example "OLP_LOAD_DATA_3" or "OLP_LOAD_DATA_GRIPPER".
        /// The ToolPayloadSelection pattern matches the same prefix.
        /// </summary>
        private const string C_ATTR_LOAD_DATA_FMT = C_ATTR_LOAD_DATA_PREFIX + "{0}";
        private const string C_ATTR_LOAD_DATA_NAME_FMT = "OLP_LOAD_DATA_NAME_{0}";

        private const string C_ATTR_ARM_LOAD_DATA_FMT = "OLP_ARM_LOAD_DATA_{0}";

        private const string C_ATTR_RAIL_TYPE = "OLP_RAIL_TYPE";

        private const string C_ATTR_TOOL_NAME_FMT = "OLP_TOOL_NAME_{0}";

        private const string C_ATTR_USER_FRAME_NAME_FMT = "OLP_USER_FRAME_NAME_{0}";

        private const string C_ATTR_USE_LEFT_HAND_COORDINATE_SYSTEM = "OLP_USE_LEFT_HAND_COORDINATE_SYSTEM";

        /// <summary>
        /// Separator used when load data arrays are written and parsed, so three values are stored
        /// as "1.000,2.500,0.000" with the f3 format.
        /// </summary>
        private const char C_LOAD_DATA_FIELDS_SEPARATOR = ',';

        /// <summary>
        /// Tolerance used to decide whether an existing pose's joint values differ from the
        /// requested ones before warning or overwriting.
        /// </summary>
        private const double C_DBL_POSE_PRECISION = 0.001;

        //used to display 'blank' guns in simulation, so PPs take shorter time to open.
        private const string C_ATTR_SIM_OPTION_DISPLAY_BLANK_GUNS = "OLP_SIM_OPTION_DISPLAY_BLANK_GUNS";

        // Conveyor parameters
        private const int C_INT_MIN_CONVEYOR_NUMBER = 1;
        /// <summary>
        /// CheckGetConveyors queries conveyor numbers from the minimum to this maximum and stops at
        /// the first number that returns nothing.
        /// </summary>
        private const int C_INT_MAX_CONVEYOR_NUMBER = 4;

        private const string C_ATTR_CONVEYOR_EXPLICIT_SYSTEM_FRAME_OFFSET_FMT = "OLP_CONVEYOR_{0}_EXPLICIT_SYSTEM_FRAME_OFFSET";

        /// <summary>
        /// Folder names exposed for frame organisation. The FrameFolder default returns the UFrames
        /// name, and subclasses can return another.
        /// </summary>
        public const string C_STR_TOOL_FRAMES_FOLDER = "Tools";
        public const string C_STR_USER_FRAMES_FOLDER = "User Frames";
        public const string C_STR_BASE_FRAMES_FOLDER = "Bases";
        public const string C_STR_UTOOL_FRAMES_FOLDER = "UTools";
        public const string C_STR_UFRAME_FRAMES_FOLDER = "UFrames";

        private const string C_STR_GUN_CONFIGURATION_FOLDER_NAME = "GunConfiguration";

        // default tags telling where controller program is wrapped. equal signs are inline break tags
        private const string C_STR_DEFAULT_TEMPATE_START_TAG = "\\<";
        /// <summary>
        /// Default start and end tags for the ASCII program template; subclasses override
        /// AsciiProgramTemplateStartTag and AsciiProgramTemplateEndTag.
        /// </summary>
        private const string C_STR_DEFAULT_TEMPATE_END_TAG = "\\>";

        private const int C_INT_MIN_FRAME_DEFINITION_NUMBER = 1;
        /// <summary>
        /// Default inclusive range (1 to 16) for tool, user frame and payload numbers, returned by
        /// the Min and Max number properties below.
        /// </summary>
        private const int C_INT_MAX_FRAME_DEFINITION_NUMBER = 16;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the wrapper from the robot and application. Discovery of rail, guns, conveyors,
        /// positioners and carrier robot is left to Init, which must be called separately.
        /// </summary>
        public COlpUtilRobot(TxRobot robot, COlpUtilApplicationLayer app)
            : base(robot, app)
        {
            // Must run before the arrays below are sized, because NumAxes counts m_drivingJoints.
            m_drivingJoints = TxRobot.DrivingJoints;
            m_externalAxes = TxRobot.ExternalAxes;

            m_dUpperSoftLimit = new double[NumAxes];
            m_dLowerSoftLimit = new double[NumAxes];

            foreach (TxJoint joint in DrivingJoints)
            {
                // Both events refresh the whole cached limit arrays, so the arrays follow changes
                // made by any code, including SetJointLimits.
                joint.LowerSoftLimitSet += OnJointLowerSoftLimitSet;
                joint.UpperSoftLimitSet += OnJointUpperSoftLimitSet;
            }
            // Fills the arrays once; after this only the event handlers update them.
            CacheJointSoftLimits();
        }

        // copy ctor
        public COlpUtilRobot(COlpUtilRobot robot)
            : base(robot)
        {
            // Shallow copy: the joint, device and gun references, the recorder stack and the
            // soft-limit arrays are shared with the source. The configuration cache starts empty
            // and the path editor settings are not copied.
            m_railJoint = robot.m_railJoint;
            m_swingArmJoint = robot.m_swingArmJoint;
            m_gantry = robot.m_gantry;
            m_servoGuns = robot.m_servoGuns;
            m_conveyors = robot.m_conveyors;
            m_mountedGun = robot.m_mountedGun;
            m_mountedGripper = robot.m_mountedGripper;
            // do not duplicate positioners - created only once
            m_dotEInfo = robot.m_dotEInfo;
            m_positionRecorders = robot.m_positionRecorders;
            m_drivingJoints = robot.m_drivingJoints;
            m_externalAxes = robot.m_externalAxes;
            m_dLowerSoftLimit = robot.m_dLowerSoftLimit;
            m_dUpperSoftLimit = robot.m_dUpperSoftLimit;
            // The copy subscribes its own handlers, so a limit change triggers a refresh once for
            // each subscribed instance; the shared arrays get the same values each time.
            foreach (TxJoint joint in DrivingJoints)
            {
                joint.LowerSoftLimitSet += OnJointLowerSoftLimitSet;
                joint.UpperSoftLimitSet += OnJointUpperSoftLimitSet;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Discovery order matters. CheckGetPositioners excludes the gantry and rail found by
        /// CheckGetGantryOrRail, and CheckGetCarrierRobot returns early when the robot is already
        /// on a gantry, rail or swing arm.
        /// </summary>
        protected internal override void Init()
        {
            CheckGetGantryOrRail();
            CheckGetServoGunJoints();
            CheckGetConveyors();
            CheckGetMountedTools();
            CheckGetPositioners();
            CheckGetCarrierRobot();

            m_pathEditorSettings = new COlpUtilXmlSettings(m_app, "PathEditorSettings.xml");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Calculated at most once. The setter stores a value without touching the calculated flag,
        /// so setting null before the first read still lets the getter calculate.
        /// </summary>
        public COlpUtilMultiRobotSystem TopParentMultiRobotSystem
        {
            get
            {
                if (m_topParentMultiRobotSystem == null && !m_bTopParentMultiRobotSystemCalculated)
                {
                    m_topParentMultiRobotSystem = CalculateTopParentMultiRobotSystem();
                    m_bTopParentMultiRobotSystemCalculated = true;
                }
                return m_topParentMultiRobotSystem;
            }
            set { m_topParentMultiRobotSystem = value; }
        }

        /// <summary>
        /// Resolves the rail device first, so the result follows from whatever GetPrototypeFolder
        /// returns for a null component when there is no rail.
        /// </summary>
        public string RailPrototypeFolder
		{
            get
			{
                return COlpUtilMisc.GetPrototypeFolder(this.Rail as ITxComponent);
			}
		}
        
        #region RRS Frame IDs

        /// <summary>
        /// Constant identifiers, the same for every robot instance.
        /// </summary>
        public string RrsBaseFrameId { get { return C_STR_RRS_BASE_FRAME_ID; } }
        public string RrsObjectFrameId { get { return C_STR_RRS_OBJECT_FRAME_ID; } }
        public string RrsUserFrameId { get { return C_STR_RRS_USER_FRAME_ID; } }
        public string RrsToolFrameId { get { return C_STR_RRS_TOOL_FRAME_ID; } }

        #endregion  // RRS Frame IDs

        #region Rail

        /// <summary>
        /// true if robot is mounted on a rail
        /// </summary>
        public bool IsOnRail
        {
            get
            {
                if (m_railJoint != null)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// true if robot is mounted on a swing arm
        /// </summary>
        public bool IsOnSwingArm
        {
            get
            {
                if (m_swingArmJoint != null)
                    return true;

                return false;
            }
        }

        public EnumOlpUtilRailType RailType
        {
            // Stored as an integer robot parameter and cast to the enum, so a stored number
            // outside the enum still converts without error.
            get { return (EnumOlpUtilRailType)GetIntParameter(C_ATTR_RAIL_TYPE); }
            set { SetIntParameter(C_ATTR_RAIL_TYPE, (int)value); }
        }

        /// <summary>
        /// Rail device. null if robot is not mounted on a rail.
        /// </summary>
        public ITxDevice Rail
        {
            get
            {
                // The rail device is resolved from the joint on every read rather than cached.
                if (m_railJoint != null)
                    return COlpUtilMisc.GetDeviceFromJoint(m_railJoint);

                return null;
            }
        }

        /// <summary>
        /// Rail driving joint. null if robot is not mounted on a rail.
        /// </summary>
        public TxJoint RailJoint
        {
            get { return m_railJoint; }
        }

        /// <summary>
        /// Rail external joint index in robot. null if robot is not mounted on a rail.
        /// </summary>
        public int RailExternalJointIndex
        {
            // Zero-based position of the rail joint among Robot.ExternalAxes. For external axes
            // [gunJoint, railJoint] it returns 1. It returns -99999 when there is no rail or the
            // joint is not found.
            get
            {
                if (m_railJoint == null)
                    return (-99999);

                int iIdx = 0;

                var _ = m_txObject;

                // Iterates the live external axes, so the index reflects any change made through
                // AddExternalDevice or RemoveExternalDevice.
                foreach (TxJoint joint in Robot.ExternalAxes)
                {
                    if (joint == m_railJoint)
                        return iIdx;

                    iIdx++;
                }
                return (-99999);
            }
        }

        /// <summary>
        /// Swing Arm device. null if robot is not mounted on a Swing Arm.
        /// </summary>
        public ITxDevice SwingArm
        {
            get
            {
                // Resolved from the swing arm joint on each read, like Rail.
                if (m_swingArmJoint != null)
                    return COlpUtilMisc.GetDeviceFromJoint(m_swingArmJoint);

                return null;
            }
        }

        /// <summary>
        /// Swing Arm driving joint. null if robot is not mounted on a Swing Arm.
        /// </summary>
        public TxJoint SwingArmJoint
        {
            get { return m_swingArmJoint; }
        }

        #endregion  // Rail

        #region Rgantry

        /// <summary>
        /// Gantry object
        /// </summary>
        public COlpUtilGantry Gantry
        {
            get { return m_gantry; }
        }

        #endregion

        #region Positioners

        /// <summary>
        /// List of the robot's positioners
        /// </summary>
        public List<COlpUtilPositioner> Positioners
        {
            get { return m_positioners; }
        }

        #endregion

        #region Gantry and Carrier Robot
        /// <summary>
        /// true if robot is mounted on gantry.
        /// </summary>
        public bool IsOnGantry
        {
            // Depends only on the gantry wrapper, so a gantry whose wrapper construction threw
            // reads as not on a gantry.
            get { return m_gantry != null; }
        }

        /// <summary>
        /// If robot is mounted on an another rbot object. null if robot is not mounted on another rbot
        /// </summary>
        public COlpUtilRobot CarrierRobot
        {
            get { return m_carrierRobot; }
        }
        #endregion

        #region Mounted tooling fixed on robot

        /// <summary>
        /// Device of first gun of flange. null if no gun is connected to flange.
        /// </summary>
        public ITxDevice MountedToolDevice
        {
            // A gun wins over a gripper when both are mounted; null when neither was found.
            get
            {
                if (MountedGun != null)
                    return MountedGun.TxGun as ITxDevice;

                if (MountedGripper != null)
                    return MountedGripper as ITxDevice;

                return null;
            }
        }

        /// <summary>
        /// Gun. null if no gun is connected to flange.
        /// </summary>
        public COlpUtilGun MountedGun
        {
            get { return m_mountedGun; }
        }

        /// <summary>
        /// Gripper. null if no gripper is connected to flange.
        /// </summary>
        public TxGripper MountedGripper
        {
            get { return m_mountedGripper; }
        }

        #endregion  // Mounted tooling fixed on robot

        #region Sim and CycleTime options

        //when in simulation, get/setIf the blank Sim guns should be displayed or not.
        public bool SimOptionDisplayBlankGuns
        {
            // Any positive stored value reads as true; zero, a negative value or the default
            // returned for a missing parameter reads as false.
            get
            {
                bool bDisplay = false;
                if (GetIntParameter(C_ATTR_SIM_OPTION_DISPLAY_BLANK_GUNS) > 0)
                    bDisplay = true;

                return bDisplay;
            }
            set
            {
                // Stored as 1 or 0 so the getter's greater-than-zero test round-trips.
                int iDisplay = value ? 1 : 0;
                SetIntParameter(C_ATTR_SIM_OPTION_DISPLAY_BLANK_GUNS, iDisplay);
            }
        }

        #endregion

        #region Servo guns fixed on robot

        /// <summary>
        /// Servo gun. null if no gun is connected to flange.
        /// </summary>
        public COlpUtilServoGun ServoGun
        {
            // Returns the first servo gun found on the external axes. It does not look at the guns
            // assigned to gun numbers.
            get
            {
                if (m_servoGuns == null)
                    return null;

                return m_servoGuns[0];
            }
        }

        /// <summary>
        /// Array of all gun servo guns connected to robot. Null if no servo gun is connected to robot.
        /// Deprecated Function
        /// </summary>
        [Obsolete("Property renamed into ServoGunsConnected. Replace it in your code")]
        public COlpUtilServoGun[] ServoGuns
        {
            get { return m_servoGuns; }
        }

        /// <summary>
        /// Array of all gun servo guns connected to robot. Null if no servo gun is connected to robot.
        /// </summary>
        public COlpUtilServoGun[] ServoGunsConnected
        {
            get { return m_servoGuns; }
        }

        /// <summary>
        /// Number of servo guns connected to robot. Zero if no servo gun is connected to robot.
        /// </summary>
        public int NumberOfServoGunsConnected
        {
            get
            {
                if (m_servoGuns == null)
                    return 0;

                // Counts only servo guns connected through external axes; numbered guns are
                // counted by NumberOfServoGuns.
                return m_servoGuns.Length;
            }
        }

        #endregion  // Servo guns fixed on robot

        #region Conveyors

        /// <summary>
        /// First conveyor of robot. null if robot is not connected to any conveyor.
        /// </summary>
        public COlpUtilConveyor FirstConveyor
        {
            get
            {
                if (m_conveyors == null)
                    return null;

                // Entry 0 holds conveyor number 1, because CheckGetConveyors fills the array in
                // number order.
                return m_conveyors[0];
            }
        }

        /// <summary>
        /// Array of all conveyors connected to robot. Null if no conveyor is connected to robot.
        /// </summary>
        public COlpUtilConveyor[] Conveyors
        {
            get { return m_conveyors; }
        }

        /// <summary>
        /// Number of conveyors connected to robot. Zero if no conveyor is connected to robot.
        /// </summary>
        public int NumConveyors
        {
            get
            {
                if (m_conveyors == null)
                    return 0;

                // Zero when the robot has no PLC aspect or when no conveyor number 1 was found.
                return m_conveyors.Length;
            }
        }

        #endregion  // Conveyors

        #region Positioners

        /// <summary>
        /// Number of positioners connected to robot. Zero if no positioner is connected to robot.
        /// </summary>
        public int NumPositioners
        {
            get
            {
                if (m_positioners == null)
                    return 0;

                // Zero both before positioners are discovered and when none qualify.
                return m_positioners.Count;
            }
        }

        #endregion

        #region References

        /// <summary>
        /// External axes joint types. null if robot has no external axes.
        /// </summary>
        public TxJoint.TxJointType[] ExternalAxesJointTypes
        {
            // Returns null in two cases: no external axes, or any external axis that is not a
            // TxJoint. In the second case an error is reported with the 1-based axis index.
            get
            {
                if (ExternalAxes.Count == 0)
                    return null;

                TxJoint.TxJointType[] externalAxesTypes = new TxJoint.TxJointType[ExternalAxes.Count];
                for (int i = 0; i < ExternalAxes.Count; i++)
                {
                    TxJoint joint = ExternalAxes[i] as TxJoint;
                    if (joint == null)
                    {
                        m_app.ReportError("CANNOT_GET_ROBOT_EXTERNAL_JOINT", i + 1);
                        return null;
                    }

                    externalAxesTypes[i] = joint.Type;
                }
                return externalAxesTypes;
            }
        }

        public int NumAxes
        {
            // Counts driving joints only; external axes are counted by NumExtAxes.
            get { return m_drivingJoints.Count; }
        }

        public int NumExtAxes
        {
            get { return ExternalAxes.Count; }
        }

        public ITxObjectCollection Flange
        {
            // The collection that owns the tool frame. IsObjAttached checks use it to decide
            // whether a device or tool is carried by the robot flange.
            get { return TxRobot.Toolframe.Collection as ITxObjectCollection; }
        }

        public TxRobotToolbox ToolBox
        {
            // Creates a toolbox on demand when the robot has none. It returns null when the robot
            // object is not valid.
            get
            {
                TxRobotToolbox toolbox = TxRobot.Toolbox;
                if (!TxRobot.IsValid())
                    return null;

                if (toolbox == null)
                    toolbox = TxRobot.CreateToolbox();

                return toolbox;
            }
        }

        public COlpUtilCustomizedGunConfiguration CustomizedGunConfigData
        {
            // Builds the configuration and reads its XML files once; later reads return the same
            // object.
            get
            {
                if (m_customizedGunConfig == null)
                {
                    m_customizedGunConfig = new COlpUtilCustomizedGunConfiguration(this);
                    m_customizedGunConfig.ReadGunConfigFromXmlFiles();
                }
                return m_customizedGunConfig;
            }
        }

        public int NumberOfGuns
        {
            // Counts gun numbers from 1 to MaxGunNumber that have a gun assigned. With guns on 1
            // and 3 and the default maximum of 7 it returns 2. Each call wraps every assigned gun
            // again.
            get
            {
                int number = 0;

                for (int i = 1; i <= MaxGunNumber; i++)
                {
                    if (GetGunFromNumber(i) != null)
                        number++;
                }

                return number;
            }
        }
        
        /// <summary>
        /// count the number of independently controlled motorized gun, as oppose to rigidly mounted servo guns.
        /// if two servo guns are same rigidly mounted device, they are counted as one.
        /// </summary>
        public int NumberOfServoGuns
        {
            // Starts from the count of servo guns on external axes. It then adds one for each
            // numbered servo gun that has a main joint, except those that Equals one of the
            // connected guns, whose decrement and increment cancel out. Connected [A] with numbers
            // 1=A and 2=B gives 1 + 0 + 1 = 2.
            get
            {
                COlpUtilServoGun servoGun;

                int numGunConnectedServoGuns = 0;
                if (m_servoGuns != null)
                    numGunConnectedServoGuns = m_servoGuns.Length;

                int numberOfServoGuns = numGunConnectedServoGuns;
                for (int iGunIndex = 1; iGunIndex <= MaxGunNumber; iGunIndex++)
                {
                    servoGun = GetGunFromNumber(iGunIndex) as COlpUtilServoGun;
                    if (servoGun != null && servoGun.MainJoint != null)
                    {
                        if (m_servoGuns != null)
                        {
                            for (int i = 0; i < numGunConnectedServoGuns; i++)
                            {
                                if (m_servoGuns[i].Equals(servoGun))
                                {
                                    numberOfServoGuns--;
                                    break;
                                }
                            }
                        }
                        numberOfServoGuns++;
                    }
                }
                return numberOfServoGuns;
            }
        }

        /// <summary>
        /// Reads the per-conveyor double parameter, for example
        /// "OLP_CONVEYOR_2_EXPLICIT_SYSTEM_FRAME_OFFSET" for conveyor 2. A null conveyor returns
        /// the fixed constant without reading any parameter.
        /// </summary>
        public double GetConveyorExplicitSystemFrameOffset(COlpUtilConveyor conveyor)
        {
            if (conveyor == null)
                return -999999.270471;

            string sParamName = string.Format(C_ATTR_CONVEYOR_EXPLICIT_SYSTEM_FRAME_OFFSET_FMT, conveyor.RobotConveyorNumber);

            return GetDoubleParameter(sParamName);
        }

        /// <summary>
        /// A null conveyor is ignored; otherwise the value is written under the same key the getter
        /// reads.
        /// </summary>
        public void SetConveyorExplicitSystemFrameOffset(COlpUtilConveyor conveyor, double dOffset)
        {
            if (conveyor == null)
                return;

            string sParamName = string.Format(C_ATTR_CONVEYOR_EXPLICIT_SYSTEM_FRAME_OFFSET_FMT, conveyor.RobotConveyorNumber);

            SetDoubleParameter(sParamName, dOffset);
        }

        public bool UseLeftHandCoordinateSystem
        {
            // Stored as a boolean robot parameter, so it persists with the robot rather than the
            // wrapper.
            get { return GetBoolParameter(C_ATTR_USE_LEFT_HAND_COORDINATE_SYSTEM); }
            set { SetBoolParameter(C_ATTR_USE_LEFT_HAND_COORDINATE_SYSTEM, value); }
        }

        /// <summary>
        /// Direction of positive rail travel in world co-ords.
        /// </summary>
        public TxVector RailDirection
        {
            // Returns null without a rail. It returns the joint axis direction when the soft range
            // is below the tolerance. Otherwise it samples the base frame at both limits and
            // returns the normalised difference: base (1000,0,0) at the lower limit and
            // (1000,5000,0) at the upper limit give (0,1,0).
            get
            {
                if (m_railJoint == null)
                    return null;

                // Handle infinite travel devices
                double dLowerLimit = m_railJoint.LowerSoftLimit;
                double dUpperLimit = m_railJoint.UpperSoftLimit;

                // No limits, therefore will be able to work out direction via the joint's orientation
                if (Math.Abs(dUpperLimit - dLowerLimit) < C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG)
                    return COlpUtilMisc.GetJointAxisDirection(m_railJoint);

                // The rail is moved for a moment and set back to its original value before
                // returning, so the visible scene ends where it started.
                double dOriginalValue = m_railJoint.CurrentValue;
                m_railJoint.CurrentValue = dLowerLimit;

                TxVector dOriginalPosition = Baseframe.AbsoluteLocation.Translation;

                m_railJoint.CurrentValue = dUpperLimit;

                TxVector dUpperPosition = Baseframe.AbsoluteLocation.Translation;
                m_railJoint.CurrentValue = dOriginalValue;

                var railDirection = (dUpperPosition - dOriginalPosition);
                railDirection.Normalize();

                return railDirection;
            }
        }

        /// <summary>
        /// PathEdit.xml settings reader
        /// </summary>
        public COlpUtilXmlSettings PathEditorSettings
        {
            get { return m_pathEditorSettings; }
        }

		/// <summary>
		/// Cached once found. Without a parent multi-robot system, or with an empty one, the result
		/// stays null and the lookup is repeated on each read.
		/// </summary>
		public virtual COlpUtilRobot MasterRobot
        {
            get
            {
                if (m_masterRobot != null)
                    return m_masterRobot;

                COlpUtilMultiRobotSystem parentMultiRobotSystem = Robot.ParentMultiRobotSystem;
                if (parentMultiRobotSystem != null && parentMultiRobotSystem.RobotCount > 0)
                    m_masterRobot = parentMultiRobotSystem.GetRobot(0);

                // The setter can override the derived master, and a derived master is kept until
                // the setter changes it.
                return m_masterRobot;
            }
            set { m_masterRobot = value; }
        }
        #endregion  // Properties

        #region Public member

        public bool IsMaster
        {
            // Compares the underlying objects rather than the wrappers, so a copy of the master
            // wrapper also reads as master.
            get
            {
                if (MasterRobot == null)
                    return false;

                return this.TxObject == m_masterRobot.TxObject;
            }
        }
        public virtual string FrameFolder
        {
            get { return C_STR_UFRAME_FRAMES_FOLDER; }
        }

        public virtual int MaxGunNumber
        {
            // Gun numbers are scanned from 1 up to this value inclusive by NumberOfGuns,
            // NumberOfServoGuns and the gun lookup loops.
            get { return 7; }
        }

        public TxDevicePoseData GetDevicePoseData(TxPoseData poseData)
        {
            // Binds the given pose values to this robot's device so they can be read or set per
            // joint.
            return new TxDevicePoseData(TxRobot, poseData);
        }

        /// <summary>
        /// Collects every external axis whose owning device is the same object as remDevice, then
        /// removes them in one call. Nothing is removed when no axis matches.
        /// </summary>
        public void RemoveExternalDevice(ITxDevice remDevice)
        {
            TxObjectList ListOfExtAxis = new TxObjectList();
            for (int i = 0; i < ExternalAxes.Count; i++)
            {
                TxJoint joint = ExternalAxes[i] as TxJoint;
                if (joint == null)
                    continue;
                ITxDevice TxDevice = COlpUtilMisc.GetDeviceFromJoint(joint);
                if (TxDevice == null)
                    continue;
                if (ReferenceEquals(TxDevice, remDevice))
                {
                    ListOfExtAxis.Add(ExternalAxes[i]);
                }
            }
            if (ListOfExtAxis.Count > 0)
            {
                TxRobot.RemoveExternalAxes(ListOfExtAxis);
            }
        }

        /// <summary>
        /// Each entry inserts one joint at a target external-axis index. An index equal to the
        /// count appends. Otherwise the axes from that index on are removed, the new joint is
        /// added, and the removed axes are re-added. With [A,B,C] and joint X at index 1 this gives
        /// [A,X,B,C]. Entries apply in list order, so later indices see earlier insertions.
        /// </summary>
        public void AddExternalDevice(ArrayList deviceJointIdAndExternalAxisIndex)
        {
            TxObjectList axisToAdd = new TxObjectList();
            TxObjectList axisToRemove = new TxObjectList();
            foreach (tOlpUtilJointIdAndExtAxisIndex info in deviceJointIdAndExternalAxisIndex)
            {
                // The two lists are reused for every entry, so they are cleared first.
                axisToRemove.Clear();
                axisToAdd.Clear();
                axisToAdd.Add(info.JointId);

                if (info.ExtAxisIdx == ExternalAxes.Count)
                {
                    TxRobot.AddExternalAxes(axisToAdd);
                }
                else
                {
                    for (int i = info.ExtAxisIdx; i < ExternalAxes.Count; i++)
                    {
                        axisToRemove.Add(ExternalAxes[i]);
                    }
                    TxRobot.RemoveExternalAxes(axisToRemove);
                    TxRobot.AddExternalAxes(axisToAdd);
                    TxRobot.AddExternalAxes(axisToRemove);
                }
            }
        }

        public void SetExternalsToZero()
        {
            // Every external axis value is set to zero, then the array is written back through the
            // property so the values are applied to the robot. Without external axes data nothing
            // happens.
            TxRobotExternalAxisData[] externalData = ExternalAxesData;
            if (externalData == null)
                return;

            for (int i = 0; i < externalData.Length; i++)
                externalData[i].JointValue = 0.0;

            ExternalAxesData = externalData;
        }

        public TxRobotWorkTool GetWorkToolByName(string name)
        {
            // Exact name lookup first. Only when the controller language is not case-sensitive
            // does it fall back to a lowercase comparison, which returns the first match in
            // toolbox order.
            TxRobotWorkTool toolByName = ToolBox.GetToolByName(name);

            // If Robot programming language is not case sensitive, then perform another search that ignores case
            if (toolByName == null && IsControllerLanguageCaseSensitive == false)
            {
                TxRobotWorkTool[] tools = ToolBox.GetAllTools();
                for (int i = 0; i < tools.Length; i++)
                {
                    if (tools[i].Name.ToLower() == name.ToLower())
                        return tools[i];
                }
            }
            return toolByName;
        }

        /// <summary>
        ///     relocate a workTool
        /// </summary>
        /// <param name="workTool"></param>
        /// <param name="newAbsoluteLocation"></param>
        /// <param name="isRemoteTool">
        ///     tool center point is its own workobject location for remote tcp
        /// </param>
        /// <returns></returns>
        public TxRobotWorkTool RelocateWorkTool(TxRobotWorkTool workTool, TxTransformation newAbsoluteLocation, bool isRemoteTool)
        {
            // Replaces a work tool with a virtual-frame tool at the new location, keeping its
            // GUID, name, comment and tool. A tool without a Tool object is reported and returned
            // unchanged.
            if (workTool.Tool == null)
            {
                m_app.ReportError("FAILED_TO_RELOCATE_WORKTOOL_TOOL_IS_NULL", workTool.Name);
                return workTool;
            }

            string toolGuid = workTool.Guid;
            TxTransformation relativTrans;

            // Remote tools keep the absolute location. Flange tools store it relative to the robot
            // tool frame so it moves with the flange.
            if (isRemoteTool)
                relativTrans = newAbsoluteLocation;
            else
                relativTrans = COlpUtilMath.GetRelativeTransformation(TxRobot.Toolframe.AbsoluteLocation, newAbsoluteLocation);

            TxRobotPhysicalFrameWorkTool pTool = workTool as TxRobotPhysicalFrameWorkTool;

            // Physical-frame tools get extra checks before they are turned into virtual tools.
            if (pTool != null)
            {
                TxTransformation tcpfLoc;
                if (isRemoteTool)
                    tcpfLoc = pTool.TCPF.AbsoluteLocation;
                else
                    tcpfLoc = COlpUtilMath.GetRelativeTransformation(TxRobot.Toolframe.AbsoluteLocation, pTool.TCPF.AbsoluteLocation);

                // If the TCPF is already at the target, the tool is returned unchanged and no
                // conversion happens.
                if (COlpUtilMath.AreMatricesEqual(tcpfLoc, relativTrans))
                    return workTool;

                // This is physical frame worktool
                bool bIsMounted = COlpUtilMisc.IsObjAttached(pTool.Tool as ITxLocatableObject, Flange);

                // A flange tool that is not attached to the flange cannot follow it, so it is
                // reported and left as is.
                if (!isRemoteTool && !bIsMounted)
                {
                    m_app.ReportWarning("FAILED_TO_RELOCATE_PHYSICAL_WORKTOOL_TOOL_NOT_MOUNTED", pTool.Name, pTool.Tool.Name);
                    return workTool;
                }

                string strWarningTitle = string.Format(m_app.GetString("WARNING_TITLE"));
                string strWarningMsg =
                    string.Format(m_app.GetString("DO_YOU_AGREE_TO_CHANGE_PHYSICAL_WORKTOOL_TO_VIRTUAL_WORKTOOL"), pTool.Name, pTool.TCPF.Name);

                // Under automated tests no dialog is shown and the tool is left as is;
                // interactively, Cancel also leaves it.
                if (COlpUtilMisc.IsAutoTest() || MessageBox.Show(strWarningMsg, strWarningTitle, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return workTool;
            }
            // The creation data is built before RemoveTool because it reads fields from the tool
            // being removed.
            var RobotVirtualFrameWorkToolCreationData = new TxRobotVirtualFrameWorkToolCreationData(workTool.Guid, workTool.Name, workTool.Comment, workTool.Tool, relativTrans);
            ToolBox.RemoveTool(workTool);
            ToolBox.CreateTool(RobotVirtualFrameWorkToolCreationData);

            // The old object was removed, so the new tool is looked up by the kept GUID.
            return ToolBox.GetToolByGuid(toolGuid);
        }

        /// <summary>
        /// Without external values this behaves exactly like CreateUpdatePose. When the parent
        /// compound equipment holds all of this robot's external axes, the pose is written on that
        /// equipment from its current pose. Otherwise the pose goes on the robot and the external
        /// values are ignored.
        /// </summary>
        public virtual TxPose CreateUpdatePoseWithExternals(string sPoseName, double[] jointValues, double[] extJointValues)
        {
            if (extJointValues == null || extJointValues.Length == 0)
                return CreateUpdatePose(sPoseName, jointValues);

            COlpUtilCompoundEquipment compoundEquipment = ParentCompoundEquipment;

            if (compoundEquipment != null && compoundEquipment.ContainsAllRobotExternalAxes(this))
            {
                TxPose pose = GetPoseByName(sPoseName);

                TxDevicePoseData poseCompoundEquipment = new TxDevicePoseData(compoundEquipment.TxDevice, compoundEquipment.TxDevice.CurrentPose);
                TxDevicePoseData existingRobotPose = null;

                // A pose with this name may exist on the robot or on the equipment. Only one on
                // the equipment is updated in place; for one on the robot, a warning is issued and
                // a new pose is created on the equipment.
                if (pose != null)
                {
                    // Pose exists on robot or an outer device
                    if (pose.Device != compoundEquipment.TxDevice)
                        m_app.ReportWarning("EXISTING_POSE_IS_DEFINED_ON_ROBOT_NEW_POSE_WILL_BE_ON_PARENT_COMPOUND_EQUIPMENT", pose.Name);
                    else
                        existingRobotPose = new TxDevicePoseData(compoundEquipment.TxDevice, pose.PoseData);
                }

                // Values are consumed only for joints the equipment actually has. If it lacks J3,
                // J4 receives jointValues[2], and assignment stops when the values run out.
                int iValuesIndex = 0;

                foreach (TxJoint joint in DrivingJoints)
                    if (poseCompoundEquipment.DoesHaveJoint(joint) && iValuesIndex < jointValues.Length)
                        poseCompoundEquipment.SetJointValue(joint, jointValues[iValuesIndex++]);

                // The index restarts so the external values are matched to ExternalAxes in the
                // same packed way.
                iValuesIndex = 0;
                if (extJointValues != null)
                {
                    foreach (TxJoint joint in ExternalAxes)
                        if (poseCompoundEquipment.DoesHaveJoint(joint) && iValuesIndex < extJointValues.Length)
                            poseCompoundEquipment.SetJointValue(joint, extJointValues[iValuesIndex++]);
                }

                TxPoseData poseData = poseCompoundEquipment.PoseData;

                TxPoseCreationData poseCreationData = new TxPoseCreationData(sPoseName, poseData);

                try
                {
                    // An existing equipment pose is overwritten, with a warning when its values
                    // differ from the new ones beyond the pose precision.
                    if (existingRobotPose != null)
                    {
                        // Verify equality of existing pose on robot with the one that should be created on parent device
                        if (!compoundEquipment.ArePoseDataEqual(this, poseCompoundEquipment, existingRobotPose, C_DBL_POSE_PRECISION))
                            m_app.ReportWarning("EXISTING_ROBOT_POSE_HAS_DIFFERENT_JOINT_VALUES_EXISTING_POSE_WILL_BE_OVERRIDDEN", pose.Name);

                        pose.PoseData = poseCompoundEquipment.PoseData;
                    }
                    else
                    {
                        // While the equipment is open for modeling, the pose is created on the
                        // component rather than on the instance.
                        if (((ITxComponent)compoundEquipment.TxDevice).IsOpenForModeling)
                            poseCreationData.CreateAtInstance = false;

                        pose = compoundEquipment.TxDevice.CreatePose(poseCreationData);
                    }
                }
                catch
                {
                    m_app.ReportInternalError("CreateUpdatePose : Failed to create pose {0}", sPoseName);
                    pose = null;
                }

                return pose;
            }

            return CreateUpdatePose(sPoseName, jointValues);
        }

        /// <summary>
        /// Points every location in every robotic operation of this robot whose pose target name
        /// equals the old name (case-sensitive) at the new pose.
        /// </summary>
        public void RenamePostargetInStudy(TxPose newPoseTarget, string oldPoseName)
        {
            foreach (COlpUtilRoboticOperation roboticOp in GetAllRoboticOperations())
            {
                foreach (COlpUtilLocation location in roboticOp.LocationList)
                {
                    if (location.PoseTargetName == oldPoseName)
                        location.PoseTarget = newPoseTarget;
                }
            }
        }
        /// <summary>
        /// Searches the parent compound equipment first, but only when the robot has external axes
        /// and the equipment holds all of them. The robot's own poses come next. Each source is
        /// searched by exact name and then, for controller languages that are not case-sensitive,
        /// by lowercase name. Returns null when nothing matches.
        /// </summary>
        public virtual TxPose GetPoseByName(string poseName)
        {
            // find pose on parent if not on robot
            if (NumExtAxes > 0)
            {
                COlpUtilCompoundEquipment parentDevice = ParentCompoundEquipment;
                if (parentDevice != null && parentDevice.ContainsAllRobotExternalAxes(this))
                {
                    foreach (ITxObject iPose in parentDevice.PoseList)
                    {
                        TxPose pose = (TxPose)iPose;
                        if (pose.Name == poseName)
                            return pose;
                    }
                    // Case insensitive search for Robot programming language that is not case sensitive
                    if (IsControllerLanguageCaseSensitive == false)
                    {
                        string strPoseName = poseName.ToLower();
                        foreach (ITxObject iPose in parentDevice.PoseList)
                        {
                            TxPose pose = (TxPose)iPose;
                            if (pose.Name.ToLower() == strPoseName)
                                return pose;
                        }
                    }
                }
            }

            // A robot without a pose list returns null without further searching.
            if (PoseList == null)
                return null;

            foreach (ITxObject iPose in PoseList)
            {
                TxPose pose = (TxPose)iPose;
                if (pose.Name == poseName)
                    return pose;
            }

            // Case insensitive search for Robot programming language that is not case sensitive
            if (IsControllerLanguageCaseSensitive == false)
            {
                string strPoseName = poseName.ToLower();
                foreach (ITxObject iPose in PoseList)
                {
                    TxPose pose = (TxPose)iPose;
                    if (pose.Name.ToLower() == strPoseName)
                        return pose;
                }
            }

            return null;
        }

        public TxPose GetCreatePose(string sPoseName, double[] jointValues)
        {
            // An existing pose is never changed here. When its values differ beyond the precision,
            // an error is reported and the existing pose is still returned.
            TxPose pose = GetPoseByName(sPoseName);

            if (pose == null)
            {
                // A new pose starts from the current pose, and only the first
                // min(jointValues.Length, pose count) values are replaced. With 8 current values
                // and 6 inputs, the last 2 keep their current values.
                TxPoseData poseData = new TxPoseData(CurrentPose);

                for (int i = 0; i < Math.Min(jointValues.Length, poseData.JointValues.Count); i++)
                    COlpUtilMisc.UpdateJointValueInPoseData(poseData, i, jointValues[i]);

                TxPoseCreationData poseCreationData = new TxPoseCreationData(sPoseName, poseData);
                // While the robot is open for modeling, the pose is created on the component
                // rather than on the instance.
                if (TxRobot.IsOpenForModeling)
                    poseCreationData.CreateAtInstance = false;

                try
                {
                    pose = TxRobot.CreatePose(poseCreationData);
                }
                catch
                {
                    m_app.ReportInternalError("GetCreatePose : Failed to create pose {0}", sPoseName);
                    pose = null;
                }
            }
            else
            {
                double[] poseJointValues = COlpUtilMisc.ArrayListToDoubleList(GetPoseData(pose).JointValues);
                double[] inputJointValues = jointValues;

                if (!COlpUtilMath.AreDoubleArraysEqual(poseJointValues, inputJointValues, C_DBL_POSE_PRECISION))
                {
                    // Output message informing that there is a a pose with the same name that has different joint values
                    m_app.ReportError("EXISTING_ROBOT_POSE_HAS_DIFFERENT_JOINT_VALUES_EXISTING_POSE_WILL_BE_USED", sPoseName);
                }
            }

            return pose;
        }

        /// <summary>
        /// Ensures a pose with this name exists on the robot itself with the given values, creating
        /// or overwriting it as needed.
        /// </summary>
        public TxPose CreateUpdatePose(string sPoseName, double[] jointValues)
        {
            TxPose pose = GetPoseByName(sPoseName);

            // A matching pose on another device, such as parent equipment, is deleted, and the
            // search runs again so a pose with the same name on the robot can still be found.
            if (pose != null && pose.Device != (ITxDevice)TxRobot)
            {
                string sDevice = ((ITxObject)pose.Device).Name;
                try
                {
                    pose.Delete();
                    m_app.ReportNote("EXISTING_REDUNDANT_ROBOT_POSE_REMOVED_FROM_PARENT_COMPOUND_EQUIPMENT", sPoseName, sDevice);
                    pose = GetPoseByName(sPoseName);
                }
                catch
                {
                    m_app.ReportWarning("EXISTING_REDUNDANT_ROBOT_POSE_ON_PARENT_COMPOUND_EQUIPMENT_COULD_NOT_BE_REMOVED", sPoseName, sDevice);
                    pose = null;
                }
            }

            TxPoseData poseData = null;

            if (pose != null)
            {
                poseData = pose.PoseData;

                double[] poseJointValues = COlpUtilMisc.ArrayListToDoubleList(pose.PoseData.JointValues);
                double[] inputJointValues = jointValues;

                // An empty jointValues array leaves an existing pose untouched. Otherwise the pose
                // is overwritten only when its values differ beyond the precision.
                if (jointValues.Length > 0 &&
                    !COlpUtilMath.AreDoubleArraysEqual(poseJointValues, inputJointValues, C_DBL_POSE_PRECISION))
                {
                    // Output message informing that there is a a pose with the same name that has different joint values
                    m_app.ReportWarning("EXISTING_ROBOT_POSE_HAS_DIFFERENT_JOINT_VALUES_EXISTING_POSE_WILL_BE_OVERRIDDEN", sPoseName);

                    for (int i = 0; i < Math.Min(jointValues.Length, poseData.JointValues.Count); i++)
                        COlpUtilMisc.UpdateJointValueInPoseData(poseData, i, jointValues[i]);

                    pose.PoseData = poseData;
                }
            }
            else
            {
                // Same creation path as GetCreatePose: current pose with the leading values
                // replaced.
                poseData = new TxPoseData(CurrentPose);

                for (int i = 0; i < Math.Min(jointValues.Length, poseData.JointValues.Count); i++)
                    COlpUtilMisc.UpdateJointValueInPoseData(poseData, i, jointValues[i]);

                TxPoseCreationData poseCreationData = new TxPoseCreationData(sPoseName, poseData);
                if (TxRobot.IsOpenForModeling)
                    poseCreationData.CreateAtInstance = false;

                try
                {
                    pose = TxRobot.CreatePose(poseCreationData);
                }
                catch
                {
                    m_app.ReportInternalError("CreateUpdatePose : Failed to create pose {0}", sPoseName);
                    pose = null;
                }
            }

            return pose;
        }

        /// <summary>
        /// Tries in order: the stored taught pose data, the checked taught pose, then solving.
        /// Solving is either the forced workaround or a direct solve while the TCPF, conveyors,
        /// carrier robot, unsynchronised carrier joints and part holder are moved to the location's
        /// values. Everything moved is restored before returning.
        /// </summary>
        public TxPoseData GetRobotPose(COlpUtilLocation loc, TxRobotConfigurationData config, TxJumpToLocationData jumpData,
                                        out TxJumpToLocationStatus status)
        {
            TxPoseData pose = null;
            bool bJointLimitsFixed = false;

            status = TxJumpToLocationStatus.Error;

            if (jumpData.UseTaughtPose)
            {
                pose = loc.PoseTargetData;
                if (pose != null)
                {
                    status = TxJumpToLocationStatus.Success;
                    return pose;
                }
            }

            // Used when the location has no stored pose target data; CheckGetTaughtPoseData(true)
            // may derive one.
            if (jumpData.UseTaughtPose)
            {
                pose = loc.CheckGetTaughtPoseData(true);
                if (pose != null)
                {
                    status = TxJumpToLocationStatus.Success;
                    return pose;
                }
            }

            if (ShouldForceGetInverseSolutionWorkaround(loc, config, jumpData))
            {
                // The workaround sets the status itself, and joint limits are marked as handled so
                // the status is not overwritten with Success.
                pose = App.JumpToLocEngine.GetInverseSolutionWorkaround(loc, config, jumpData, out status);
                if (pose != null)
                {
                    bJointLimitsFixed = true;
                }
            }
            else
            {
                bool bSetFlanges = true;
                bSetFlanges = jumpData.UseWorkToolAndSystemFrames;
                if (bSetFlanges)
                {
                    // Saves only the TCPF before SetTCPF moves it; it is undone by the last
                    // restore below.
                    StorePosition(false, bSetFlanges, false);

                    {
                        bool bSetTCPF = true;
                        bSetTCPF = jumpData.UseTaughtLocations;
                        App.JumpToLocEngine.SetTCPF(loc, bSetTCPF);
                    }
                }

                bool bSetExternals = jumpData.UseExternalAxes;

                bool bSetConveyor = false;
                if (bSetExternals && NumConveyors > 0)
                    bSetConveyor = true;

                bool bSetCarrierRobot = false;
                if (bSetExternals && CarrierRobot != null)
                    bSetCarrierRobot = true;

                COlpUtilRobot partHolderRobot = null;
                if (bSetExternals && (loc.PartHolderRobot != null))
                    partHolderRobot = loc.PartHolderRobot;

                bool bSetUnsyncCarrierJoints = false;
                // A non-null list turns this on even when the list is empty, which happens
                // whenever the robot has a parent multi-robot system.
                if (UnsynchronisedCarrierJoints != null)
                    bSetUnsyncCarrierJoints = true;

                if (bSetConveyor || bSetCarrierRobot || bSetUnsyncCarrierJoints || partHolderRobot != null)
                {
                    // Second snapshot, pushed after the TCPF snapshot, so it is popped first by
                    // the restores below.
                    StorePosition(false, false, bSetConveyor, bSetCarrierRobot, partHolderRobot, bSetUnsyncCarrierJoints);
                }

                if (bSetConveyor)
                    App.JumpToLocEngine.SetExternalsAndConveyors(loc, false);

                if (bSetCarrierRobot)
                    App.JumpToLocEngine.SetCarrierRobotPosition(loc);

                // Called for every location, whether or not unsynchronised carrier joints were
                // stored.
                App.JumpToLocEngine.SetUnsynchronizedCarrierJointsPosition(loc);

                if (partHolderRobot != null)
                    App.JumpToLocEngine.SetPartHolderRobotPosition(loc);

                try
                {
                    pose = m_txOlpUtilities.GetRobotPose(loc.TxLocation, config);
                    // A solution with fewer values than driving joints counts as no solution.
                    if (pose.JointValues == null || pose.JointValues.Count < NumAxes)
                        pose = null;

                    if (pose != null)
                    {
                        // Robot implementation might include more axes than we use. Verify that we return only NumAxes axes
                        ArrayList jointValues = new ArrayList(NumAxes);
                        for (int i = 0; i < NumAxes; i++)
                            jointValues.Add(pose.JointValues[i]);
                        pose.JointValues = jointValues;

                        // With the limits-check option on, a pose outside the soft limits is
                        // replaced by the workaround solution when automatic configuration
                        // handling is allowed and the workaround returns a pose.
                        if (TxApplication.Options.Motion.LimitsCheck && !Robot.IsPoseInsideLimits(pose) && OptionAutomaticallyFixRobotConfig)
                        {
                            var poseNew = App.JumpToLocEngine.GetInverseSolutionWorkaround(loc, config, jumpData, out status);
                            if (poseNew != null)
                            {
                                pose = poseNew;
                                bJointLimitsFixed = true;
                            }
                        }
                    }
                    else
                    {
                        pose = App.JumpToLocEngine.GetInverseSolutionWorkaround(loc, config, jumpData, out status);
                        if (pose != null)
                        {
                            bJointLimitsFixed = true;
                        }
                    }

                    if (pose != null)
                    {
                        // Success is set only for a direct solve; a workaround pose keeps the
                        // status that the workaround reported.
                        if (bJointLimitsFixed == false)
                            status = TxJumpToLocationStatus.Success;
                    }
                    else if (pose == null && config != null && !jumpData.ForceConfiguration)
                    {
                        pose = m_txOlpUtilities.GetRobotPose(loc.TxLocation, null);
                        if (pose != null)
                        {
                            status = TxJumpToLocationStatus.CouldNotReachConfiguration;
                        }
                        else
                        {
                            status = TxJumpToLocationStatus.Error;
                        }
                    }
                    else
                    {
                        status = TxJumpToLocationStatus.Error;
                    }
                }
                catch (Exception)
                {
                    // Any exception from solving falls back to the workaround, and execution
                    // continues to the restores below.
                    pose = App.JumpToLocEngine.GetInverseSolutionWorkaround(loc, config, jumpData, out status);
                }

                // Restores run in reverse order of the stores: externals and carriers first, then
                // the TCPF.
                if (bSetConveyor || bSetCarrierRobot || bSetUnsyncCarrierJoints || partHolderRobot != null)
                {
                    RestorePosition();
                }

                if (bSetFlanges)
                {
                    RestorePosition();
                }
            }

            // Keeps the arguments and result reachable until this point.
            GC.KeepAlive(loc);
            GC.KeepAlive(config);
            GC.KeepAlive(pose);

            return pose;
        }

        /// <summary>
        /// Convert TxRobotConfigurationData to configuration string using RTCP and operation information.
        /// The string is first queried from RRS with the joint solution of the location, and
        /// computed by ComputeManualRrsConfigString() when RRS gives no result.
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="configData"></param>
        /// <param name="jointSolution"></param>
        /// <returns></returns>
        public string ConfigDataToConfigString(COlpUtilLocation loc, TxRobotConfigurationData configData, TxPoseData jointSolution)
        {
            bool bOutOfLimits;
            return ConfigDataToConfigString(loc, configData, jointSolution, out bOutOfLimits);
        }

        /// <summary>
        /// Returns null for missing or invalid configuration data. The TCPF is moved to the
        /// location and put back before returning. bOutOfLimits is set when the joint solution lies
        /// outside the soft limits, or when a manual string was produced without a joint solution.
        /// </summary>
        public string ConfigDataToConfigString(COlpUtilLocation loc, TxRobotConfigurationData configData, TxPoseData jointSolution, out bool bOutOfLimits)
        {
            bool jointLimitsChanged = false;
            string configString = null;
            bOutOfLimits = false;

            if (configData == null || COlpUtilMisc.IsConfigDataInvalid(configData))
                return null;

            TxTransformation origLocation = TCPF.AbsoluteLocation;

            App.JumpToLocEngine.SetTCPF(loc, true);


            // Step 1:  QUERY RRS
            if (m_app.SimulationEngine == EnumOlpUtilSimulationEngine.RRS)
            {
                // Just avoid making a mess in simulation reset
                if (m_app is COlpUtilRrsSim ||
                        (m_app is COlpUtilDownload && !(m_app as COlpUtilDownload).InsertSimulationMarkups) ||
                        TxApplication.ActiveDocument.SimulationPlayer.IsSimulationReset())
                {
                    try
                    {
                        // A missing solution is solved with the configuration forced so the string
                        // describes that configuration.
                        if (jointSolution == null)
                        {
                            TxJumpToLocationData tempJumpData = m_app.JumpToLocEngine.CreateDefaultJumpToLocationData();
                            tempJumpData.ForceConfiguration = true;
                            TxJumpToLocationStatus tempStatus;
                            jointSolution = GetRobotPose(loc, configData, tempJumpData, out tempStatus);
                        }

                        if (jointSolution != null)
                        {
                            configString = GetRrsConfigStringThroughRrsGetForwardKinematics(loc, jointSolution);
                        }

                        if (configString == null)
                        {
                            // Backup Step: Try manual decoding
                            configString = ComputeManualRrsConfigString(loc, configData, jointSolution);
                            // A string decoded without a joint solution is flagged as out of
                            // limits.
                            if (configString != null && jointSolution == null)
                                jointLimitsChanged = true;
                        }
                    }
                    catch (Exception)
                    {
                        configString = null;
                    }
                }
            }
            // This second pass also runs outside RRS contexts. It can only give a string through
            // ComputeManualRrsConfigString, which returns null unless a subclass overrides it.
            if (configString == null || configString == "")
            {
                if (jointSolution == null)
                {
                    TxJumpToLocationData tempJumpData = App.JumpToLocEngine.CreateDefaultJumpToLocationData();
                    tempJumpData.ForceConfiguration = true;
                    TxJumpToLocationStatus tempStatus;
                    jointSolution = GetRobotPose(loc, configData, tempJumpData, out tempStatus);
                }
                if (jointSolution != null)
                {
                    configString = ComputeManualRrsConfigString(loc, configData, jointSolution);
                }
            }
            // An empty string is turned into null, so callers only test for null.
            if (configString == "")
                configString = null;

            // Failure to put the TCPF back is ignored so a string is still returned.
            try { TCPF.AbsoluteLocation = origLocation; }
            catch { }

            if (configString == null)
            {
                // Only download and MOP simulation report the failed conversion; other
                // applications just get null.
                if (m_app is COlpUtilDownload || m_app is COlpUtilMopSim)
                    m_app.ReportError("FAILED_TO_CONVERT_CONFIG_DATA_TO_CONFIG_STRING");
            }

            if (jointSolution != null && !IsPoseInsideLimits(jointSolution))
                bOutOfLimits = true;

            if (jointLimitsChanged)
                bOutOfLimits = true;

            return configString;
        }

        /// <summary>
        /// Finds configuration data whose rebuilt RRS string matches the given one. bNoInverse
        /// reports that no filtered inverse solution exists. bFixedConfig reports that the match
        /// came from a nudged solution.
        /// </summary>
        public TxRobotConfigurationData ConfigStringToConfigData(COlpUtilLocation loc, string sRrsConfigString, string sUpDownConfigString, out bool bNoInverse, out bool bFixedConfig)
        {
            bool bIsOut = false;
            bNoInverse = false;
            bFixedConfig = false;

            if (sRrsConfigString == null)
                return null;

            // ReSharper disable once RedundantCheckBeforeAssignment
            if (sRrsConfigString != null)
                sRrsConfigString = C_REGEX_BLANKS.Replace(sRrsConfigString, "");

            // Try with standard config data first
            if (m_mapConfigStringToConfigData.Contains(sRrsConfigString))
            {
                var tempConfig = m_mapConfigStringToConfigData[sRrsConfigString] as TxRobotConfigurationData;
                // A cached entry is trusted only if it still rebuilds to the same string for this
                // location.
                string sRebuiltConfigString = ConfigDataToConfigString(loc, tempConfig, null, out bIsOut);
                if (sRebuiltConfigString != null)
                    sRebuiltConfigString = C_REGEX_BLANKS.Replace(sRebuiltConfigString, "");
                if (sRebuiltConfigString == sRrsConfigString)
                {
                    // During upload, a cached configuration outside the limits is kept only when
                    // UniqueConfigDataToConfigString is true. Otherwise the entry is dropped and a
                    // fresh search runs.
                    if ((m_app is COlpUtilUpload) && bIsOut)
                    {
                        if (UniqueConfigDataToConfigString)
                        {
                            m_app.ReportWarning("UP_KEEPING_OUT_OF_LIMITS_CONFIG_STRING", sUpDownConfigString);
                            return tempConfig;
                        }
                    }
                    else
                    {
                        return tempConfig;
                    }
                }
                // Because of this removal, the Add below never finds the key already present.
                m_mapConfigStringToConfigData.Remove(sRrsConfigString);
            }

            ArrayList inverseSolutions = m_app.JumpToLocEngine.GetAllInverseSolutions(loc);
            // Called through Robot so a subclass override can drop solutions that cannot produce
            // the requested string.
            ArrayList targetedInverseSolutions = Robot.FilterOutIrrelevantSolutionsForConfigStringToConfigData(inverseSolutions, sRrsConfigString);

            if (targetedInverseSolutions.Count == 0)
            {
                bNoInverse = true;
                return null;
            }

            ArrayList solutions = new ArrayList();
            const bool bNormalSolution = false;

            // Plain solutions are added first, so they are tried before any nudged variant.
            foreach (TxPoseData solution in targetedInverseSolutions)
                solutions.Add(new tOlpUtilSolutionCouple(solution, solution, bNormalSolution));

            if (OptionAutomaticallyFixRobotConfig)
            {
                foreach (TxPoseData solution in targetedInverseSolutions)
                {
                    ArrayList extraSolutions = new ArrayList();
                    // Adds copies of the solution with joints near multiples of π/2 moved across
                    // that boundary, so a string that depends on which side a joint lies can still
                    // match.
                    FindExtraSolutionsNearQuarterLimits(solution, 0, ref extraSolutions);
                    foreach (TxPoseData extraSolution in extraSolutions)
                        solutions.Add(new tOlpUtilSolutionCouple(solution, extraSolution, true));
                }
            }


            if (targetedInverseSolutions.Count == 0)
            {
                bNoInverse = true;
            }

            // Now go through each solution and try to see if it has an equivalent rrs config string
            foreach (tOlpUtilSolutionCouple solutionCouple in solutions)
            {
                // The returned configuration always comes from the reference solution, even when
                // the match was made with a nudged variant.
                TxRobotConfigurationData config = GetPoseConfiguration(solutionCouple.ReferenceSolution);

                if (COlpUtilMisc.IsConfigDataInvalid(config))
                {
                    m_app.ReportInternalError("ConfigStringToConfigData: TxRobot.GetPoseConfiguration returned an invalid config data. Check motionparameters.e file.");
                    return null;
                }

                string sRebuiltConfigString = null;

                if (m_app.SimulationEngine == EnumOlpUtilSimulationEngine.RRS)
                {
                    sRebuiltConfigString = GetRrsConfigStringThroughRrsGetForwardKinematics(loc, solutionCouple.Solution);
                }

                if (sRebuiltConfigString == null)
                {
                    TxRobotConfigurationData tempConfig = config;
                    if (solutionCouple.IsExtra)
                    {
                        // For a nudged variant, manual decoding uses the variant's own
                        // configuration when it is valid.
                        tempConfig = GetPoseConfiguration(solutionCouple.Solution);
                        if (COlpUtilMisc.IsConfigDataInvalid(tempConfig))
                            tempConfig = config;
                    }

                    // Backup Step: Try manual decoding
                    sRebuiltConfigString = ComputeManualRrsConfigString(loc, tempConfig, solutionCouple.Solution);
                }

                if (sRebuiltConfigString != null)
                    sRebuiltConfigString = C_REGEX_BLANKS.Replace(sRebuiltConfigString, "");

                // The first match wins; later candidates are not checked.
                if (DoRrsConfigStringsMatch(sRebuiltConfigString, sRrsConfigString))
                {
                    // Found a match!
                    m_mapConfigStringToConfigData.Add(sRrsConfigString, config);
                    if (solutionCouple.IsExtra)
                        bFixedConfig = true;

                    // During upload an out-of-limits match is reported but still returned.
                    if (m_app is COlpUtilUpload && !IsPoseInsideLimits(solutionCouple.Solution))
                    {
                        m_app.ReportWarning("UP_KEEPING_OUT_OF_LIMITS_CONFIG_STRING", sUpDownConfigString);
                    }
                    return config;
                }
            }

            return null;
        }

        /// <summary>
        /// Get gun, by gun parameter number
        /// </summary>
        /// <param name="parameterNumber">Number defined in Process Instructions</param>
        public COlpUtilGun GetGunFromNumber(int parameterNumber)
        {
            ITxGun txGun = GetTxGunFromNumber(parameterNumber);
            if (txGun != null)
                return COlpUtilGun.WrapGun(txGun, m_app);

            return null;
        }

        /// <summary>
        /// Get gun, by process and gun parameter number
        /// </summary>
        /// <param name="process">Process name</param>
        /// <param name="parameterNumber">Number defined in Process Instructions</param>
        public COlpUtilGun GetGunFromNumberAndProcess(string process, int parameterNumber)
        {
            ITxGun txGun = GetTxGunFromNumberAndProcess(process, parameterNumber);
            if (txGun != null)
                return COlpUtilGun.WrapGun(txGun, m_app);

            return null;
        }

        public void SetGunFromNumber(int parameterNumber, COlpUtilGun gun)
        {
            // No range check is done here; any number writes its own key, and a null gun clears
            // it.
            string sParamName = string.Format(C_ATTR_GUN_NAME, parameterNumber);

            if (gun == null)
            {
                SetObjParameter(sParamName, null);
                return;
            }

            SetObjParameter(sParamName, gun.TxGun);
        }

        public void SetGunFromNumberAndProcess(string process, int parameterNumber, COlpUtilGun gun)
        {
            // Writes the key OLP_process_GUN_NAME_n with the process text as given, for example
            // "OLP_GLUE_GUN_NAME_1".
            string sParamName = string.Format(C_ATTR_PROCESS_GUN_NAME, process, parameterNumber);

            if (gun == null)
            {
                SetObjParameter(sParamName, null);
                return;
            }

            SetObjParameter(sParamName, gun.TxGun);
        }

        /// <summary>
        /// A null gun gives UNDEFINED instead of throwing.
        /// </summary>
        public EnumOlpUtilGunType GetGunType(COlpUtilGun gun)
        {
            if (gun == null) return EnumOlpUtilGunType.UNDEFINED;

            return gun.Type;
        }

        public int GetGunNumberFromActiveGun(COlpUtilGun gun)
        {
            // A null gun returns -99999; otherwise the lookup is done on the underlying gun.
            if (gun == null) return -99999;

            return GetGunNumberFromActiveGun(gun.TxGun);
        }

        /// <summary>
        /// Returns null when the input is null or shorter than the driving joint count. Only the
        /// first NumAxes values are converted and extra values are dropped. Rotational joints go
        /// through RadToDeg; prismatic values pass through, so [a, b] for rotational and prismatic
        /// joints gives [RadToDeg(a), b].
        /// </summary>
        public double[] ConvertJointCoordinatesFromRadToDeg(double[] radJointCoords)
        {
            if (radJointCoords == null || radJointCoords.Length < m_drivingJoints.Count)
                return null;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(TxRobot.DrivingJoints, radJointCoords, 0, m_drivingJoints.Count);

            double[] degJointCoords = new double[jointInfos.Length];
            for (int i = 0; i < jointInfos.Length; i++)
            {
                COlpUtilJointTypeAndValue jointInfo = jointInfos[i];
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
                {
                    degJointCoords[i] = COlpUtilMath.RadToDeg(jointInfo.Value);
                }
                else
                {
                    degJointCoords[i] = jointInfo.Value;
                }
            }

            return degJointCoords;
        }

        /// <summary>
        /// Mirror of the radians-to-degrees version, with the same null and length rules and the
        /// same dropping of extra values.
        /// </summary>
        public double[] ConvertJointCoordinatesFromDegToRad(double[] degJointCoords)
        {
            if (degJointCoords == null || degJointCoords.Length < m_drivingJoints.Count)
                return null;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(TxRobot.DrivingJoints, degJointCoords, 0, m_drivingJoints.Count);

            double[] radJointCoords = new double[jointInfos.Length];
            for (int i = 0; i < jointInfos.Length; i++)
            {
                COlpUtilJointTypeAndValue jointInfo = jointInfos[i];
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
                {
                    radJointCoords[i] = COlpUtilMath.DegToRad(jointInfo.Value);
                }
                else
                {
                    radJointCoords[i] = jointInfo.Value;
                }
            }

            return radJointCoords;
        }

        /// <summary>
        /// List overload with the same rules; the result holds one value per driving joint.
        /// </summary>
        public List<double> ConvertJointCoordinatesFromRadToDeg(List<double> radJointCoords)
        {
            if (radJointCoords == null || radJointCoords.Count < m_drivingJoints.Count)
                return null;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(TxRobot.DrivingJoints, radJointCoords, 0, m_drivingJoints.Count);

            List<double> degJointCoords = new List<double>();
            foreach (COlpUtilJointTypeAndValue jointInfo in jointInfos)
            {
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
                {
                    degJointCoords.Add(COlpUtilMath.RadToDeg(jointInfo.Value));
                }
                else
                {
                    degJointCoords.Add(jointInfo.Value);
                }
            }

            return degJointCoords;
        }

        /// <summary>
        /// List overload of degrees to radians, with the same rules.
        /// </summary>
        public List<double> ConvertJointCoordinatesFromDegToRad(List<double> degJointCoords)
        {
            if (degJointCoords == null || degJointCoords.Count < m_drivingJoints.Count)
                return null;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(TxRobot.DrivingJoints, degJointCoords, 0, m_drivingJoints.Count);

            List<double> radJointCoords = new List<double>();
            foreach (COlpUtilJointTypeAndValue jointInfo in jointInfos)
            {
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
                {
                    radJointCoords.Add(COlpUtilMath.DegToRad(jointInfo.Value));
                }
                else
                {
                    radJointCoords.Add(jointInfo.Value);
                }
            }

            return radJointCoords;
        }

        /// <summary>
        /// Unlike the driving-joint versions, null, short or unmappable input is returned as is
        /// rather than null. The output is a clone, so any values beyond the external axis count
        /// are kept unchanged.
        /// </summary>
        public double[] ConvertExternalJointCoordinatesFromDegToRad(double[] degExtJointCoords)
        {
            if (degExtJointCoords == null || degExtJointCoords.Length < ExternalAxes.Count)
                return degExtJointCoords;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(ExternalAxes, degExtJointCoords, 0, ExternalAxes.Count);
            if (jointInfos == null)
                return degExtJointCoords;

            double[] radExtJointCoords = degExtJointCoords.Clone() as double[];
            for (int i = 0; i < jointInfos.Length; i++)
			{
                COlpUtilJointTypeAndValue jointInfo = jointInfos[i];
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
				{
                    radExtJointCoords[i] = COlpUtilMath.DegToRad(jointInfo.Value);
				}
                else
                {
                    radExtJointCoords[i] = jointInfo.Value;
                }
			}

			return radExtJointCoords;		
        }
        /// <summary>
        /// Mirror of the external degrees-to-radians version, with the same pass-through rules.
        /// </summary>
        public double[] ConvertExternalJointCoordinatesFromRadToDeg(double[] radExtJointCoords)
        {
            if (radExtJointCoords == null || radExtJointCoords.Length < ExternalAxes.Count)
                return radExtJointCoords;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(ExternalAxes, radExtJointCoords, 0, ExternalAxes.Count);
            if (jointInfos == null)
                return radExtJointCoords;

            double[] degExtJointCoords = radExtJointCoords.Clone() as double[];
            for (int i = 0; i < jointInfos.Length; i++)
            {
                COlpUtilJointTypeAndValue jointInfo = jointInfos[i];
                if (jointInfo.Type == TxJoint.TxJointType.Rotational)
                {
                    degExtJointCoords[i] = COlpUtilMath.RadToDeg(jointInfo.Value);
                }
                else
                {
                    degExtJointCoords[i] = jointInfo.Value;
                }
            }

            return degExtJointCoords;
        }
        /// <summary>
        /// Scales only prismatic external values with MToMm, leaving rotational values alone. The
        /// result is a new list built from the joint infos, so values beyond the external count are
        /// not carried over.
        /// </summary>
        public List<double> ConvertExternalJointCoordinatesFromMToMm(List<double> adMExtJointCoords)
        {
            if (adMExtJointCoords == null || adMExtJointCoords.Count < ExternalAxes.Count)
                return adMExtJointCoords;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(ExternalAxes, adMExtJointCoords, 0, ExternalAxes.Count);
            if (jointInfos == null)
                return adMExtJointCoords;

            List<double> adMmExtJointCoords = new List<double>();
            foreach (COlpUtilJointTypeAndValue jointInfo in jointInfos)
            {
                if (jointInfo.Type == TxJoint.TxJointType.Prismatic)
                {
                    adMmExtJointCoords.Add(COlpUtilMath.MToMm(jointInfo.Value));
                }
                else
                {
                    adMmExtJointCoords.Add(jointInfo.Value);
                }
            }

            return adMmExtJointCoords;
        }

        /// <summary>
        /// Inverse of the metres-to-millimetres version, with the same pass-through rules.
        /// </summary>
        public List<double> ConvertExternalJointCoordinatesFromMmToM(List<double> adMmExtJointCoords)
        {
            if (adMmExtJointCoords == null || adMmExtJointCoords.Count < ExternalAxes.Count)
                return adMmExtJointCoords;

            COlpUtilJointTypeAndValue[] jointInfos = COlpUtilMisc.BuildJointTypeAndValueList(ExternalAxes, adMmExtJointCoords, 0, ExternalAxes.Count);
            if (jointInfos == null)
                return adMmExtJointCoords;

            List<double> adMExtJointCoords = new List<double>();
            foreach (COlpUtilJointTypeAndValue jointInfo in jointInfos)
            {
                if (jointInfo.Type == TxJoint.TxJointType.Prismatic)
                {
                    adMExtJointCoords.Add(COlpUtilMath.MmToM(jointInfo.Value));
                }
                else
                {
                    adMExtJointCoords.Add(jointInfo.Value);
                }
            }

            return adMExtJointCoords;
        }

        #region Conveyor
        /// <summary>
        /// Sets a user frame as a conveyor moving frame.
        /// </summary>
        /// <param name="frame">frame</param>
        /// <param name="conveyor">conveyor</param>
        public void SetSystemFrameAsConveyorMovingFrame(TxFrame frame, COlpUtilConveyor conveyor)
        {
            // The conveyor must not be null; its robot conveyor number selects the conveyor slot.
            TxRobot.SetSystemFrameAsConveyorMovingFrame(frame, conveyor.RobotConveyorNumber);
        }

        /// <summary>
        /// Rest user frame as a non-conveyor moving frame.
        /// </summary>
        /// <param name="frame"></param>
        public void UnSetSystemFrameAsConveyorMovingFrame(TxFrame frame)
        {
            TxRobot.UnsetSystemFrameAsConveyorMovingFrame(frame);
        }

        /// <summary>
        /// Get PLC signal the robot uses to trigger a conveyor move
        /// </summary>
        /// <param name="conveyor"></param>
        /// <returns></returns>
        public TxPlcToRobotSignal GetConveyorTriggerSignal(COlpUtilConveyor conveyor)
        {
            ushort RobotConveyorNumber = conveyor.RobotConveyorNumber;
            // A conveyor number of ushort.MaxValue is treated as not assigned to this robot, and
            // null is returned.
            if (RobotConveyorNumber == ushort.MaxValue)
                return null;

            return TxRobot.GetConveyorTriggerSignal(RobotConveyorNumber);
        }

        /// <summary>
        /// Get PLC signal that holds conveyor current position
        /// </summary>
        /// <param name="conveyor"></param>
        /// <returns></returns>
        public TxPlcToRobotSignal GetConveyorPositionSignal(COlpUtilConveyor conveyor)
        {
            ushort RobotConveyorNumber = conveyor.RobotConveyorNumber;
            // Same unassigned-number check as for the trigger signal.
            if (RobotConveyorNumber == ushort.MaxValue)
                return null;

            return TxRobot.GetConveyorPositionSignal(RobotConveyorNumber);
        }
        #endregion

        #region Gun Configuration
        public string GunConfigurationFolderPath
        {
            get
            {
                // The customization folder wins when set; otherwise the installation folder is
                // used, and GunConfiguration is appended.
                string sParentFolder = ControllerCustomizationFolder;
                if (sParentFolder == null)
                    sParentFolder = ControllerInstallationFolder;

                return Path.Combine(sParentFolder, C_STR_GUN_CONFIGURATION_FOLDER_NAME);
            }
        }
        #endregion

        #region Poses, frames and limits

        /// <summary>
        /// When the pose belongs to this robot, its data is returned directly. Otherwise the parent
        /// compound equipment extracts this robot's values from its pose. Returns null when there
        /// is no such equipment.
        /// </summary>
        public TxPoseData GetPoseData(TxPose pose)
        {
            if (Equals(pose.Device))
                return pose.PoseData;

            COlpUtilCompoundEquipment compoundEquipment = ParentCompoundEquipment;
            if (compoundEquipment != null)
                return compoundEquipment.GetRobotPoseData(this, pose);

            return null;
        }

        /// <summary>
        /// Direct pass-through to the robot's inverse kinematics.
        /// </summary>
        public ArrayList CalcInverseSolutions(TxRobotInverseData inverseData)
        {
            return TxRobot.CalcInverseSolutions(inverseData);
        }

        public TxRobotConfigurationData GetPoseConfiguration(TxPoseData poseData)
        {
            return TxRobot.GetPoseConfiguration(poseData);
        }

        public void AttachFrame(TxFrame frame)
        {
            frame.AttachTo(TxRobot);
        }

        public COlpUtilLocationList GetWayPointPath(COlpUtilLocation fromWayPoint, COlpUtilLocation toWayPoint)
        {
            // A null endpoint is passed on as a null location, leaving the open end to GetPath.
            TxGenericRoboticLocationOperation fromLocation = null;
            TxGenericRoboticLocationOperation toLocation = null;

            if (fromWayPoint != null)
                fromLocation = fromWayPoint.TxLocation as TxGenericRoboticLocationOperation;

            if (toWayPoint != null)
                toLocation = toWayPoint.TxLocation as TxGenericRoboticLocationOperation;

            TxObjectList path = TxWaypointEx.GetPath(fromLocation, toLocation);
            // A null path yields null rather than an empty list.
            if (path == null)
                return null;

            return new COlpUtilLocationList(path, this, m_app);
        }

        /// <summary>
        /// Returns the system frames matching ToolFrameSelection, sorted by name, followed by the
        /// toolbox work tools, sorted by name. SortedList.Add throws if two frames or two tools
        /// share a name.
        /// </summary>
        public ArrayList GetAllAvailableWorkToolOrFrames()
        {
            SortedList toolFrames = new SortedList();
            foreach (TxFrame frame in AllSystemFrames)
            {
                if (ToolFrameSelection.IsMatch(frame.Name))
                    toolFrames.Add(frame.Name, new COlpUtilWorkToolOrFrame(this, frame));
            }

            SortedList workTools = new SortedList();
            foreach (TxRobotWorkTool workTool in ToolBox.GetAllTools())
                workTools.Add(workTool.Name, new COlpUtilWorkToolOrFrame(this, workTool));

            ArrayList workToolOrFrames = new ArrayList();
            foreach (COlpUtilWorkToolOrFrame toolFrame in toolFrames.Values)
                workToolOrFrames.Add(toolFrame);

            foreach (COlpUtilWorkToolOrFrame workTool in workTools.Values)
                workToolOrFrames.Add(workTool);

            return workToolOrFrames;
        }

        public SortedList GetAllAvailablePayloads()
        {
            SortedList payloads = new SortedList();
            // Scans the robot's string instance parameters whose type matches
            // ToolPayloadSelection. Each payload is keyed by the captured suffix with its parsed
            // load data, so type "OLP_LOAD_DATA_3" gives key "3".
            foreach (object param in TxRobot.GetAllInstanceParameters())
            {
                TxRoboticStringParam stringParam = param as TxRoboticStringParam;
                if (stringParam == null)
                    continue;

                Match match = ToolPayloadSelection.Match(stringParam.Type);
                if (match != null && match.Success)
                    payloads.Add(match.Groups[1].Value, GetLoadData(match.Groups[1].Value));
            }
            return payloads;
        }

        public virtual string GetToolName(int iToolNumber)
        {
            // Tool 0 is always named "ToolFrame". Numbers outside the range give null, and an
            // unset name gives an empty string.
            if (iToolNumber == 0)
                return "ToolFrame";

            if (iToolNumber < ToolMinNumber || iToolNumber > ToolMaxNumber)
                return null;

            string sToolName = GetStringParameter(string.Format(C_ATTR_TOOL_NAME_FMT, iToolNumber.ToString()));
            if (sToolName != null)
                return sToolName.Trim();

            return "";
        }

        public virtual bool SetToolName(int iToolNumber, string sToolName)
        {
            // Tool 0 cannot be renamed, but the call still reports success.
            if (iToolNumber == 0)
                return true;

            if (iToolNumber < ToolMinNumber || iToolNumber > ToolMaxNumber)
                return false;

            SetStringParameter(string.Format(C_ATTR_TOOL_NAME_FMT, iToolNumber.ToString()), sToolName);
            return true;
        }

        /// <summary>
        /// User frames are chosen by the UserFrameSelection pattern and sorted by frame name.
        /// </summary>
        public SortedList GetAllAvailableUserFrames()
        {
            SortedList userFrames = new SortedList();
            foreach (TxFrame frame in AllSystemFrames)
            {
                if (UserFrameSelection.IsMatch(frame.Name))
                    userFrames.Add(frame.Name, new COlpUtilWorkToolOrFrame(this, frame));
            }
            return userFrames;
        }

        public string GetUserFrameName(int iUserFrameNumber)
        {
            // -99999 gives an empty name and 0 gives "WorldFrame", before the range check applies.
            if (iUserFrameNumber == -99999)
                return "";

            if (iUserFrameNumber == 0)
                return "WorldFrame";

            if (iUserFrameNumber < UserFrameMinNumber || iUserFrameNumber > UserFrameMaxNumber)
                return null;

            string sUserFrameName = GetStringParameter(string.Format(C_ATTR_USER_FRAME_NAME_FMT, iUserFrameNumber.ToString()));
            if (sUserFrameName != null)
                return sUserFrameName.Trim();

            return "";
        }

        public bool SetUserFrameName(int iUserFrameNumber, string sUserFrameName)
        {
            // Same rules as SetToolName: 0 is accepted without storing anything, and numbers
            // outside the range return false.
            if (iUserFrameNumber == 0)
                return true;

            if (iUserFrameNumber < UserFrameMinNumber || iUserFrameNumber > UserFrameMaxNumber)
                return false;

            SetStringParameter(string.Format(C_ATTR_USER_FRAME_NAME_FMT, iUserFrameNumber.ToString()), sUserFrameName);
            return true;
        }

        public bool IsPoseInsideLimits(TxPoseData pose)
        {
            // Starts as true and is passed by reference, so the result is the value the helper
            // leaves after checking the pose against the user-defined soft limits.
            bool bInsideLimits = true;
            TxPoseData lowerLimits = new TxPoseData();
            TxPoseData upperLimits = new TxPoseData();
            TxDeviceEx.GetJointUserDefinedSoftLimits(TxRobot, pose, ref lowerLimits, ref upperLimits, ref bInsideLimits);
            return bInsideLimits;
        }

        public void SetJointLimits(List<double> jointsLowerLimits, List<double> jointsUpperLimits)
        {
            // Ignored when either list is null; lists of different lengths throw before any joint
            // changes.
            if (jointsLowerLimits == null || jointsUpperLimits == null)
                return;

            if (jointsLowerLimits.Count != jointsUpperLimits.Count)
                throw new COlpUtilUnableToSetJointLimitsException("Internal joint upper and lower limits lengths do not match");

            // Only the first NumAxes entries are used, and joints beyond the list length are
            // skipped. Joints with hard limits that are neither constant nor none are also
            // skipped.
            for (int i = 0; i < NumAxes; i++)
            {
                if (jointsLowerLimits.Count <= i)
                    continue;

                TxJoint joint = Robot.DrivingJoints[i] as TxJoint;
                double dLowerLimit = jointsLowerLimits[i];
                double dUpperLimit = jointsUpperLimits[i];
                double dLowerHardLimit;
                double dUpperHardLimit;

                if (!GetConstantHardLimits(joint, out dLowerHardLimit, out dUpperHardLimit))
                    continue;

                // Limits beyond the hard limits are refused only when the tune version check
                // holds. Joints already updated earlier in the loop keep their new limits when
                // this throws.
                if ((dLowerLimit < dLowerHardLimit || dUpperLimit > dUpperHardLimit) && (int)COlpUtilConst.TuneVersion < -99972)
                    throw new COlpUtilUnableToSetJointLimitsBeyondHardLimitsException("It is not possible to set joint limits beyond joint hard limits in current version");

                // Setting the limits fires the soft-limit events, which refresh the cached limit
                // arrays.
                UpdateJointSoftLimits(joint, dLowerLimit, dUpperLimit);
            }
        }

        /// <summary>
        /// Same rules as SetJointLimits, applied to the external axes in ExternalAxesData order.
        /// </summary>
        public void SetExternalsLimits(List<double> externalsLowerLimits, List<double> externalsUpperLimits)
        {
            if (externalsLowerLimits == null || externalsUpperLimits == null)
                return;

            if (externalsLowerLimits.Count != externalsUpperLimits.Count)
                throw new COlpUtilUnableToSetJointLimitsException("External joint upper and lower limits lengths do not match");

            for (int i = 0; i < NumExtAxes; i++)
            {
                if (externalsLowerLimits.Count <= i)
                    continue;

                TxJoint joint = Robot.ExternalAxesData[i].Joint;
                double dLowerLimit = externalsLowerLimits[i];
                double dUpperLimit = externalsUpperLimits[i];
                double dLowerHardLimit;
                double dUpperHardLimit;

                if (!GetConstantHardLimits(joint, out dLowerHardLimit, out dUpperHardLimit))
                    continue;

                if ((dLowerLimit < dLowerHardLimit || dUpperLimit > dUpperHardLimit) && (int)COlpUtilConst.TuneVersion < -99972)
                    throw new COlpUtilUnableToSetJointLimitsBeyondHardLimitsException("It is not possible to set externals joint limits beyond joint hard limits in current version");

                UpdateJointSoftLimits(joint, dLowerLimit, dUpperLimit);
            }
        }

        /// <summary>
        /// Finds the connected servo gun whose main joint is the external axis at extIndex, then
        /// the lowest gun number assigned to the same underlying gun. With externals [rail,
        /// gunJoint] and that gun on number 2, index 1 returns 2. Otherwise it returns -99999.
        /// </summary>
        public int GetGunNumberFromExternalIndex(int extIndex)
        {
            int iGunNumber = -99999;
            COlpUtilServoGun[] servoGuns = Robot.ServoGunsConnected;
            TxRobotExternalAxisData[] externalAxesData = Robot.ExternalAxesData;
            int iMaxGunNumber = Robot.MaxGunNumber;

            if (servoGuns != null)
            {
                for (int i = 0; i < servoGuns.Length; i++)
                {
                    // Each visited servo gun is assigned to this robot before its main joint is
                    // compared.
                    servoGuns[i].Robot = Robot;
                    if (servoGuns[i].MainJoint != externalAxesData[extIndex].Joint)
                        continue;

                    int iGunIndex = 1;
                    for (; iGunIndex <= iMaxGunNumber; iGunIndex++)
                    {
                        COlpUtilGun gun = Robot.GetGunFromNumber(iGunIndex);
                        if (gun != null && gun.TxGun == servoGuns[i].TxGun)
                            break;
                    }

                    if (iGunIndex <= iMaxGunNumber)
                        iGunNumber = iGunIndex;
                    break;
                }
            }

            return iGunNumber;
        }

        #endregion

        #region Internal methods

        #region Position recorder

        /// <summary>
        /// Discards the latest snapshot without applying it, keeping the stack balanced when a
        /// stored position should stay as it is. Stack.Pop throws on an empty stack.
        /// </summary>
        internal void IgnoreStoredPosition()
        {
            m_positionRecorders.Pop();
        }

        /// <summary>
        /// Stores pose, externals and conveyors, zeroes the externals and moves to the home pose.
        /// Every system frame except the world frame is mirrored across a plane through the base
        /// frame origin, and each virtual work tool is relocated to its mirrored location. The data
        /// definitions are then updated and the stored position is restored.
        /// </summary>
        internal void MirrorSystemFrames(TxAxis flipAxis)
        {
            // Store current position
            StorePosition(true, false, true);

            // Move all axes, except rail, to zero position
            SetExternalsToZero();

            // Move robot to home position
            TxPose homePose = HomePose;
            if (homePose != null)
                CurrentPose = GetPoseData(homePose);

            // Setup flip plane
            Tx3DPlane flipPlane = Tx3DPlane.XZ;
            // The flip plane is perpendicular to the chosen axis: X uses YZ, Y uses XZ and Z uses
            // XY; any other value keeps XZ.
            switch (flipAxis)
            {
                case TxAxis.X: flipPlane = Tx3DPlane.YZ; break;
                case TxAxis.Y: flipPlane = Tx3DPlane.XZ; break;
                case TxAxis.Z: flipPlane = Tx3DPlane.XY; break;
            }

            // Setup mirror plane
            TxVector planeNormal = new TxVector();
            Tx3DPlane selfSymPlane = SelfSymmetryPlane;
            // The mirror plane normal is the base frame axis perpendicular to the symmetry plane.
            // The default XZ uses the base Y column.
            switch (selfSymPlane)
            {
                case Tx3DPlane.YZ:
                    planeNormal = COlpUtilMath.GetColumnVectorX(TxRobot.Baseframe.AbsoluteLocation);
                    break;
                case Tx3DPlane.XZ:
                    planeNormal = COlpUtilMath.GetColumnVectorY(TxRobot.Baseframe.AbsoluteLocation);
                    break;
                case Tx3DPlane.XY:
                    planeNormal = COlpUtilMath.GetColumnVectorZ(TxRobot.Baseframe.AbsoluteLocation);
                    break;
            }
            TxPlaneData mirrorPlane = new TxPlaneData(TxRobot.Baseframe.AbsoluteLocation.Translation, planeNormal);

            // Mirror all SYSTEM FRAMES except world (too dangerous, camera gets lost etc.)
            foreach (TxFrame frame in AllSystemFrames)
            {
                if (frame != RrsWorldFrame)
                {
                    TxTransformation newPose = frame.AbsoluteLocation;
                    newPose.MirrorByPlane(mirrorPlane, flipPlane);
                    frame.AbsoluteLocation = newPose;
                }
            }

            // Mirror all WORKTOOLS
            // mirrored points are only for virutal work tools, tcp of physical tools are driven directly by robot.
            if (ToolBox != null)
            {
                // Only virtual-frame tools are relocated; physical-frame tools are skipped.
                foreach (TxRobotWorkTool oWorkTool in ToolBox.GetAllTools())
                {
                    if (!(oWorkTool is TxRobotVirtualFrameWorkTool))
                        continue;

                    COlpUtilWorkToolOrFrame oWTOF = new COlpUtilWorkToolOrFrame(this, oWorkTool);

                    TxTransformation newPose = oWTOF.AbsoluteLocation;
                    newPose.MirrorByPlane(mirrorPlane, flipPlane);
                    // A tool not on the flange is relocated as remote, so its mirrored location is
                    // used as an absolute location.
                    RelocateWorkTool(oWorkTool, newPose, /*isRemoteTool=*/!oWTOF.IsAttachedToRobotFlange);
                }
            }
            // Runs while the mirrored frames are in place and before the stored position is
            // restored.
            UpdateDataDefinitionsFromSystemFrames();

            // Restore position
            RestorePosition();
        }
        #endregion  // Position recorder

        internal bool AlwaysStoreTaughtPose
        {
            // Read straight from the robot each time, not cached.
            get { return TxRobot.AlwaysStoreTaughtPose; }
        }

        protected internal virtual string AsciiProgramTemplateStartTag
        {
            get { return C_STR_DEFAULT_TEMPATE_START_TAG; }
        }

        protected internal virtual string AsciiProgramTemplateEndTag
        {
            get { return C_STR_DEFAULT_TEMPATE_END_TAG; }
        }

        protected internal virtual EnumOlpUtilProcess DefaultContinuousProcess
        {
            get { return EnumOlpUtilProcess.GLUE; }
        }

        protected internal virtual EnumOlpUtilProcess DefaultDiscreteProcess
        {
            get { return EnumOlpUtilProcess.SPOT; }
        }

        protected internal virtual bool UseConveyorTaughtPositionInRailTracking
        {
            get { return false; }
        }

        protected internal virtual EnumOlpUtilConveyorPositionMode ConveyorPositionMode
        {
            get { return EnumOlpUtilConveyorPositionMode.RELATIVE; }
        }

        #region Robot joint limits from machine data

        /// <summary>
        /// By default machine data limits are not supported, and the method below returns nothing.
        /// </summary>
        protected internal virtual bool IsGetRobotJointLimitsFromMachineDataSupported()
        {
            return false;
        }

        /// <summary>
        /// Default: all four outputs are null and false is returned, so callers must not use the
        /// lists.
        /// </summary>
        protected internal virtual bool GetRobotJointLimitsFromMachineData(
            out List<double> robotJointLowerLimits, out List<double> robotJointUpperLimits,
            out List<double> externalAxesLowerLimits, out List<double> externalAxesUpperLimits)
        {
            robotJointLowerLimits = null;
            robotJointUpperLimits = null;
            externalAxesLowerLimits = null;
            externalAxesUpperLimits = null;
            return false;
        }

        #endregion  // Robot joint limits from machine data

        #region .E

        /// <summary>
        /// Like every DotE property, the first read triggers ReadDotEFile. That method always
        /// creates m_dotEInfo, so the dereference after it works even when no motion data could be
        /// read.
        /// </summary>
        protected internal HybridDictionary AvailableDotEZones
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.AvailableZones;
            }
        }

        protected internal List<COlpUtilDotETurn> DotETurns
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.Turns;
            }
        }

        protected internal double DotEMaxLinearSpeed
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.MaxLinearSpeed;
            }
        }

        protected internal double DotEMaxLinearAcc
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.MaxLinearAcc;
            }
        }

        protected internal double DotEMaxLinearDec
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.MaxLinearDec;
            }
        }

        protected internal double DotEMaxRotationalSpeed
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.MaxRotationalSpeed;
            }
        }

        protected internal double DotEMaxRotationalAcc
        {
            get
            {
                if (m_dotEInfo == null)
                    ReadDotEFile();
                return m_dotEInfo.MaxRotationalAcc;
            }
        }

        #endregion  // .E

        /// <summary>
        /// Lets upload keep a cached configuration that rebuilds the right string but lies outside
        /// the joint limits.
        /// </summary>
        protected virtual bool UniqueConfigDataToConfigString { get { return true; } }
        #endregion

        #region Protected method

        /// <summary>
        /// Strips a leading robot name and any underscores after it, so robot "r1" maps
        /// "r1__gripper" to "gripper". The comparison is case-sensitive, and dataName must not be
        /// null.
        /// </summary>
        protected internal string RemoveRobotNamePrefix(string dataName)
        {
            string cleanDataName = dataName;
            if (dataName.StartsWith(Name))
            {
                cleanDataName = cleanDataName.Substring(Name.Length);
                cleanDataName = cleanDataName.TrimStart('_');
            }

            return cleanDataName;
        }

        /// <summary>
        /// Extension hooks: by default they leave the object passed by reference unchanged.
        /// </summary>
        protected internal virtual void WrapGun(ref COlpUtilGun gun)
        {
        }

        protected internal virtual void WrapRoboticTrigger(ref COlpUtilRoboticTrigger trig)
        {
        }

        protected internal virtual void WrapConveyor(ref COlpUtilConveyor conv)
        {
        }

        /// <summary>
        /// The default mapping between work tool names and RRS frame names is the identity;
        /// UpdateToolByFrameName and UpdateToolByWorkToolName use it.
        /// </summary>
        protected internal virtual string WorkToolNameToRrsRobotFrameName(string sWorkToolName, bool bIsRtcp)
        {
            return sWorkToolName;
        }

        protected internal virtual string RrsRobotFrameNameToWorkToolName(string sRrsFrameName)
        {
            return sRrsFrameName;
        }


        /// <summary>
        /// When true, ConfigStringToConfigData also tries nudged quarter-turn solutions, and
        /// GetRobotPose replaces out-of-limits solutions with the workaround.
        /// </summary>
        protected internal virtual bool OptionAutomaticallyFixRobotConfig
        {
            get { return true; }
        }

        /// <summary>
        /// Moves an object's tool frame, object frame, mounted workpiece frame and work tool from
        /// the old robot to the application's current robot. Each item is matched by name with the
        /// robot prefix removed, ignoring case.
        /// </summary>
        protected internal virtual void UpdateMotionObjUponRobotAssignmentChange(IOlpUtilMotionParametrizableObjectWithCommands motionObj, COlpUtilRobot oldRobot)
        {
            // Nothing to do when the object is reassigned to the same robot system.
            if (m_app.RobotSystem.Equals(oldRobot))
                return;

            string sWorkToolGuid = motionObj.GetStringParameter("TOOLBOX_WORK_TOOL_GUID");
            if (motionObj.RrsToolFrame == null
                && motionObj.RrsObjectFrame == null
                && motionObj.MountedWorkpieceFrame == null
                && sWorkToolGuid == null)
                return;

            // Without a previous robot nothing can be matched, so the references are cleared. A
            // workpiece frame is cleared only when it is a system frame.
            if (oldRobot == null)
            {
                motionObj.RrsToolFrame = null;
                motionObj.RrsObjectFrame = null;
                if (motionObj.MountedWorkpieceFrame != null &&
                     TxEngineeringDataInternal.IsSystemFrame(motionObj.MountedWorkpieceFrame))
                    motionObj.MountedWorkpieceFrame = null;

                motionObj.WorkTool = null;
                return;
            }

            if (!(motionObj.RrsObjectFrame == null))
                UpdateObjectFrame(motionObj, oldRobot);

            COlpUtilRobotSystem currRobotSystem = m_app.RobotSystem;
            // The application robot system is switched to the old robot only while the old work
            // tool's name and flange attachment are read, then switched back.
            m_app.RobotSystem = oldRobot;

            string sOldWorkToolName = null;
            EnumOlpUtilBool isOldWorkToolAttachedToFlange = EnumOlpUtilBool.UNDEFINED;
            if (motionObj.WorkTool != null)
            {
                sOldWorkToolName = oldRobot.RemoveRobotNamePrefix(motionObj.WorkTool.Name);
                COlpUtilWorkToolOrFrame workToolOrFrame = new COlpUtilWorkToolOrFrame(oldRobot, motionObj.WorkTool);
                if (workToolOrFrame.IsAttachedToRobotFlange == true)
                {
                    isOldWorkToolAttachedToFlange = EnumOlpUtilBool.TRUE;
                }
                else
                {
                    isOldWorkToolAttachedToFlange = EnumOlpUtilBool.FALSE;
                }
            }
            m_app.RobotSystem = currRobotSystem;

            // For RTCP, the remote workpiece side is resolved first (by frame, then by an old
            // remote work tool), then the tool side (by frame, then by an old flange work tool).
            if (motionObj.IsRtcp)
            {
                bool bFrameOrWorkToolFound = false;

                if (!(motionObj.MountedWorkpieceFrame == null))
                {
                    if (!UpdateToolByFrameName(motionObj, oldRobot, motionObj.MountedWorkpieceFrame, true))
                    {
                        if (TxEngineeringDataInternal.IsSystemFrame(motionObj.MountedWorkpieceFrame))
                        {
                            motionObj.WorkTool = null;
                            motionObj.MountedWorkpieceFrame = null;
                        }
                    }
                    else
                    {
                        bFrameOrWorkToolFound = true;
                    }
                }

                if (!bFrameOrWorkToolFound && sOldWorkToolName != null && isOldWorkToolAttachedToFlange == EnumOlpUtilBool.FALSE)
                {
                    if (!UpdateToolByWorkToolName(motionObj, oldRobot, sOldWorkToolName, true))
                    {
                        motionObj.WorkTool = null;
                        motionObj.MountedWorkpieceFrame = null;
                    }
                }

                if (motionObj.RrsToolFrame != null)
                {
                    if (!UpdateToolByFrameName(motionObj, oldRobot, motionObj.RrsToolFrame, false))
                    {
                        motionObj.RrsToolFrame = null;
                        // An unmatched tool frame ends the method with the frame cleared and the
                        // work tool left as it was.
                        return;
                    }
                }
                else if (sOldWorkToolName != null && isOldWorkToolAttachedToFlange == EnumOlpUtilBool.TRUE)
                {
                    if (!UpdateToolByWorkToolName(motionObj, oldRobot, sOldWorkToolName, false))
                    {
                        motionObj.WorkTool = null;
                        return;
                    }
                }
            }
            else
            {
                // Without RTCP, an unmatched tool frame that is not a system frame is kept as it
                // is.
                if (motionObj.RrsToolFrame != null)
                {
                    if (!UpdateToolByFrameName(motionObj, oldRobot, motionObj.RrsToolFrame, false))
                    {
                        if (TxEngineeringDataInternal.IsSystemFrame(motionObj.RrsToolFrame))
                        {
                            motionObj.WorkTool = null;
                            motionObj.RrsToolFrame = null;
                            return;
                        }
                    }
                }
                else if (sOldWorkToolName != null)
                {
                    if (!UpdateToolByWorkToolName(motionObj, oldRobot, sOldWorkToolName, false))
                    {
                        motionObj.WorkTool = null;
                        motionObj.RrsToolFrame = null;
                    }
                }
            }
        }

        #endregion

        #region Protected virtual members

        protected virtual Tx3DPlane SelfSymmetryPlane
        {
            get
            {
                // Default symmetry plane used by MirrorSystemFrames to choose the mirror normal.
                return Tx3DPlane.XZ;
            }
        }

        protected virtual string ComputeManualRrsConfigString(COlpUtilLocation loc, TxRobotConfigurationData config, TxPoseData jointSolution)
        {
            // Base robots have no manual decoding, so configuration strings come only from RRS
            // unless a subclass overrides this.
            return null;
        }

        protected virtual bool DoRrsConfigStringsMatch(string sRrsConfig1, string sRrsConfig2)
        {
            // Exact, case-sensitive comparison. Two nulls match, but the caller's input is never
            // null at that point, so a null rebuilt string never matches.
            return (sRrsConfig1 == sRrsConfig2);
        }

        protected virtual ArrayList FilterOutIrrelevantSolutionsForConfigStringToConfigData(ArrayList solutions, string sConfigString)
        {
            // By default no solution is filtered out.
            return solutions;
        }

        protected double[] GetLoadData(int num)
        {
            // Negative numbers give null; otherwise the lookup uses the number's text as the
            // payload name.
            if (num < 0)
                return null;

            return GetLoadData(num.ToString());
        }

        public double[] GetLoadData(string sName)
        {
            double[] loadData = null;
            string sParamName = string.Format(C_ATTR_LOAD_DATA_FMT, sName);
            string sLoadData = GetStringParameter(sParamName);
            // For controller languages that are not case-sensitive, a miss is retried with the
            // name in upper case.
            if (sLoadData == null && !IsControllerLanguageCaseSensitive)
            {
                sParamName = string.Format(C_ATTR_LOAD_DATA_FMT, sName.ToUpperInvariant());
                sLoadData = GetStringParameter(sParamName);
            }

            // Parsed with the comma separator; null when neither key exists.
            if (sLoadData != null)
                loadData = COlpUtilMisc.StringToDoubleList(sLoadData, C_LOAD_DATA_FIELDS_SEPARATOR);

            return loadData;
        }

        protected void SetLoadData(int num, double[] load)
        {
            if (num < 0)
                return;

            // Delegates with the number's text as the name; negative numbers are ignored.
            SetLoadData(num.ToString(), load);
        }

        protected void SetLoadData(int num, double[] load, string format)
        {
            if (num < 0)
                return;

            SetLoadData(num.ToString(), load, format);
        }

        protected void SetLoadData(string sName, double[] load, string format)
        {
            string sParamName = string.Format(C_ATTR_LOAD_DATA_FMT, sName);
            string sLoadData = null;
            // A null array writes a null parameter value.
            if (load != null)
                sLoadData = COlpUtilMisc.DoubleListToString(load, C_LOAD_DATA_FIELDS_SEPARATOR, format);

            SetStringParameter(sParamName, sLoadData);
        }

        public void SetLoadData(string name, double[] load)
        {
            // Public entry point that always writes three decimals.
            SetLoadData(name, load, "f3");
        }

        protected string GetLoadDataName(int iLoadNum)
        {
            // Display name of a numbered payload, stored separately from its values.
            string sParamName = string.Format(C_ATTR_LOAD_DATA_NAME_FMT, iLoadNum.ToString());
            return GetStringParameter(sParamName);
        }

        protected void SetLoadDataName(int iLoadNum, string sName)
        {
            string sParamName = string.Format(C_ATTR_LOAD_DATA_NAME_FMT, iLoadNum.ToString());
            SetStringParameter(sParamName, sName);
        }

        protected double[] GetArmLoadData(int num)
        {
            // Negative numbers give null; unlike GetLoadData there is no retry with an upper-case
            // name.
            if (num < 0)
                return null;

            double[] armLoadData = null;
            string sParamName = string.Format(C_ATTR_ARM_LOAD_DATA_FMT, num.ToString());
            string sArmLoadData = GetStringParameter(sParamName);
            if (sArmLoadData != null)
                armLoadData = COlpUtilMisc.StringToDoubleList(sArmLoadData, C_LOAD_DATA_FIELDS_SEPARATOR);

            return armLoadData;
        }

        protected void SetArmLoadData(int num, double[] armLoad)
        {
            if (num < 0)
                return;

            string sParamName = string.Format(C_ATTR_ARM_LOAD_DATA_FMT, num.ToString());
            string sArmLoadData = null;
            if (armLoad != null)
                sArmLoadData = COlpUtilMisc.DoubleListToString(armLoad, C_LOAD_DATA_FIELDS_SEPARATOR);

            SetStringParameter(sParamName, sArmLoadData);
        }

        /// <summary>
        /// A work tool with the name wins. Otherwise the system frame named by frameSuffixFmt is
        /// used: "tf_{0}" with "Gripper" looks for "tf_Gripper", then "tf_gripper". Returns null
        /// when neither exists.
        /// </summary>
        protected internal COlpUtilWorkToolOrFrame GetWorkToolOrFrameFromDataName(string dataName, string frameSuffixFmt)
        {
            COlpUtilWorkToolOrFrame workToolOrFrame = null;
            TxRobotWorkTool workTool = GetWorkToolByName(dataName);
            if (workTool != null)
            {
                workToolOrFrame = new COlpUtilWorkToolOrFrame(this, workTool);
            }
            else
            {
                TxFrame frame = GetSystemFrame(string.Format(frameSuffixFmt, dataName));
                if (frame == null)
                    frame = GetSystemFrame(string.Format(frameSuffixFmt, dataName.ToLower()));

                if (frame != null)
                    workToolOrFrame = new COlpUtilWorkToolOrFrame(this, frame);
            }

            return workToolOrFrame;
        }

        protected virtual bool ShouldForceGetInverseSolutionWorkaround(COlpUtilLocation loc, TxRobotConfigurationData config, TxJumpToLocationData jumpData)
        {
            // The workaround is forced when there is no configuration, when the location is RTCP,
            // or when taught locations are not used.
            if (config == null || loc.IsRtcp || !jumpData.UseTaughtLocations)
                return true;

            return false;
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Number of available tools. Can be changed per robot implementation. default value is usually 16.
        /// </summary>
        public virtual int ToolMaxNumber { get { return C_INT_MAX_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Minimal number of available tools. Can be changed per robot implementation. default value is usually 1.
        /// </summary>
        public virtual int ToolMinNumber { get { return C_INT_MIN_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Number of available user frames. Can be changed per robot implementation. default value is usually 16.
        /// </summary>
        public virtual int UserFrameMaxNumber { get { return C_INT_MAX_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Minimal number of available tools. Can be changed per robot implementation. default value is usually 1.
        /// </summary>
        public virtual int UserFrameMinNumber { get { return C_INT_MIN_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Number of available payloads. Can be changed per robot implementation. default value is usually 16.
        /// </summary>
        public virtual int PayloadMaxNumber { get { return C_INT_MAX_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Min number of available payloas. Can be changed per robot implementation. default value is usually 1.
        /// </summary>
        public virtual int PayloadMinNumber { get { return C_INT_MIN_FRAME_DEFINITION_NUMBER; } }

        /// <summary>
        /// Default: tools, user frames and payloads are identified by name.
        /// </summary>
        public virtual EnumOlpUtilToolUframeType ToolDefType { get { return EnumOlpUtilToolUframeType.NAME; } }

        public virtual EnumOlpUtilToolUframeType UserFrameDefType { get { return EnumOlpUtilToolUframeType.NAME; } }

        public virtual EnumOlpUtilToolUframeType PayloadDefType { get { return EnumOlpUtilToolUframeType.NAME; } }

        public virtual EnumOlpUtilLoadToolName PayloadNameType { get { return EnumOlpUtilLoadToolName.SAME; } }

        public virtual string ToolFramePrefix { get { return "tf_"; } }

        public virtual string UserFramePrefix { get { return "uf_"; } }

        public virtual string WorkToolPrefix
        {
            get
            {
                // Work tools get the "Tool" prefix only when tools are defined by number.
                string sPrefix = "";
                if (ToolDefType == EnumOlpUtilToolUframeType.NUMERIC)
                    sPrefix = "Tool";
                return sPrefix;
            }
        }

        /// <summary>
        /// Matches a frame name made of optional leading whitespace, the prefix and one or more
        /// word characters, capturing the part after the prefix: "tf_gun1" gives "gun1". A new
        /// Regex is built on every read.
        /// </summary>
        public virtual Regex ToolFrameSelection { get { return new Regex(@"^\s*" + ToolFramePrefix + @"(\w+)$"); } }

        public virtual Regex UserFrameSelection { get { return new Regex(@"^\s*" + UserFramePrefix + @"(\w+)$"); } }

        public virtual Regex ToolPayloadSelection { get { return new Regex(@"^\s*OLP_LOAD_DATA_(\w+)$"); } }

        #endregion

        #region Unsupported methods

        internal ITxGun GetTxGunFromNumber(int parameterNumber)
        {
            // Numbers below 1 give null; there is no upper bound here.
            if (parameterNumber < 1)
                return null;

            string sParamName = string.Format(C_ATTR_GUN_NAME, parameterNumber);

            return GetObjParameter(sParamName) as ITxGun;
        }

        internal ITxGun GetTxGunFromNumberAndProcess(string process, int parameterNumber)
        {
            if (parameterNumber < 1) return null;

            string sParamName;
            // The process name is compared without regard to case, so "spot" also uses the plain
            // gun key.
            if (process.ToUpperInvariant() == "SPOT")
            {
                sParamName = string.Format(C_ATTR_GUN_NAME, parameterNumber);
            }
            else
            {
                sParamName = string.Format(C_ATTR_PROCESS_GUN_NAME, process, parameterNumber);
            }

            return GetObjParameter(sParamName) as ITxGun;
        }

        /// <summary>
        /// Checks the plain gun numbers from 1 to MaxGunNumber first, then each customized
        /// process's number range. It returns the first number whose gun is the same object,
        /// without saying which process it belongs to. Returns -99999 when no number holds the gun.
        /// </summary>
        internal int GetGunNumberFromActiveGun(ITxGun gun)
        {
            if (gun == null) return -99999;

            int iFirstGunIndex = 1;
            int iLastGunIndex = MaxGunNumber;
            for (int gunIndex = iFirstGunIndex; gunIndex <= iLastGunIndex; gunIndex++)
            {
                ITxGun testGun = GetTxGunFromNumber(gunIndex);
                if (gun == testGun)
                    return gunIndex;
            }

            // Reading the property creates and loads m_customizedGunConfig, which the loop below
            // reads directly.
            if (CustomizedGunConfigData != null)
            {
                foreach (string process in m_customizedGunConfig.AvailableCustomizedGunProcesses)
                {
                    iFirstGunIndex = m_customizedGunConfig.GetMinGunNumber(process);
                    iLastGunIndex = m_customizedGunConfig.GetMaxGunNumber(process);
                    for (int gunIndex = iFirstGunIndex; gunIndex <= iLastGunIndex; gunIndex++)
                    {
                        ITxGun testGun = GetTxGunFromNumberAndProcess(process, gunIndex);
                        if (gun == testGun)
                            return gunIndex;
                    }
                }
            }

            return (-99999);
        }
        #endregion

        #region Item related methods

        /// <summary>
        /// For each external axis whose device moves the base frame, it collects that device's
        /// driving joints that are also base-moving external axes. One prismatic joint makes a
        /// rail, one rotational joint a swing arm, three prismatic joints a gantry, and two or
        /// three joints on a robot device also a gantry. The first device that qualifies ends the
        /// search.
        /// </summary>
        private void CheckGetGantryOrRail()
        {
            foreach (TxJoint joint in ExternalAxes)
            {
                var device = COlpUtilMisc.GetDeviceFromJoint(joint);
                if (device == null)
                    continue;

                if (!IsMovedByExternalJoint(joint))
                    continue;

                var validExternalAxesJoints = new List<TxJoint>();
                foreach (TxJoint deviceJoint in device.DrivingJoints)
                {
                    // Is device joint an external axes and move it robot tool?
                    if (!ExternalAxes.Contains(deviceJoint) || !IsMovedByExternalJoint(deviceJoint))
                        continue;

                    validExternalAxesJoints.Add(deviceJoint);
                }

                // Rail - Does device have just one external prismatic joint
                if (validExternalAxesJoints.Count == 1 && validExternalAxesJoints[0].Type == TxJoint.TxJointType.Prismatic)
                {
                    m_railJoint = joint;
                    return;
                }

                // Swing arm - Does device have just one external rotational joint 
                if (validExternalAxesJoints.Count == 1 && validExternalAxesJoints[0].Type == TxJoint.TxJointType.Rotational)
                {
                    m_swingArmJoint = joint;
                    return;
                }

                // Gantry - Does device have all three external prismatic joints
                if (validExternalAxesJoints.Count == 3 &&
                    validExternalAxesJoints[0].Type == TxJoint.TxJointType.Prismatic &&
                    validExternalAxesJoints[1].Type == TxJoint.TxJointType.Prismatic &&
                    validExternalAxesJoints[2].Type == TxJoint.TxJointType.Prismatic)
                {
                    try
                    {
                        // Wrap as a gantry
                        m_gantry = new COlpUtilGantry(device, m_app);
                    }
                    catch
                    {
                        m_gantry = null;
                    }
                    return;
                }
                if (validExternalAxesJoints.Count == 3 || validExternalAxesJoints.Count == 2)
                {
                    // Wrap a robot with gantry. only a robot can be mounted on gantry.
                    if (device as ITxRobot != null)
                    {
                        try
                        {
                            // Wrap as a gantry
                            m_gantry = new COlpUtilGantry(device, m_app);
                        }
                        catch
                        {
                            m_gantry = null;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a joint with almost no soft range. Otherwise the joint is stepped half
        /// way toward its farther limit (scaled by a fixed factor for rotational joints), the base
        /// frame is compared, and the joint is set back. Limits 0 to 4000 with value 1000 test the
        /// base frame at 2500.
        /// </summary>
        private bool IsMovedByExternalJoint(TxJoint joint)
        {

            double lowerLimit = joint.LowerSoftLimit;
            double upperLimit = joint.UpperSoftLimit;

            if (Math.Abs(upperLimit - lowerLimit) < C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG)
                return false;

            double oldPosition = joint.CurrentValue;
            TxTransformation oldLoc = Baseframe.AbsoluteLocation;

            double step;
            if ((oldPosition - lowerLimit) > (upperLimit - oldPosition))
                step = (lowerLimit - oldPosition) / 2.0;
            else
                step = (upperLimit - oldPosition) / 2.0;

            if (joint.Type == TxJoint.TxJointType.Rotational)
                step = step * 0.270471;

            joint.CurrentValue = oldPosition + step;
            TxTransformation newLoc = Baseframe.AbsoluteLocation;
            joint.CurrentValue = oldPosition;

            return !COlpUtilMath.AreMatricesEqual(oldLoc, newLoc);
        }

        /// <summary>
        /// Both fields are cleared first, so a refresh forgets tools that were removed.
        /// </summary>
        private void CheckGetMountedTools()
        {
            m_mountedGun = null;
            m_mountedGripper = null;

            // Get Gun connected to robot
            TxObjectList gunList = GetMountedTools(typeof(ITxGun));
            if (gunList.Count > 0)
                m_mountedGun = COlpUtilGun.WrapGun(gunList[0] as ITxGun, m_app);

            // Get Gripper connected to robot
            TxObjectList gripperList = GetMountedTools(typeof(TxGripper));
            if (gripperList.Count > 0)
                m_mountedGripper = gripperList[0] as TxGripper;
        }

        /// <summary>
        /// Walks the devices of the external axes once each. Servo guns are wrapped; other guns on
        /// external axes are reported with a warning.
        /// </summary>
        private void CheckGetServoGunJoints()
        {
            m_servoGuns = null;

            ArrayList gunList = new ArrayList();
            int iNumTools = 0;
            foreach (ITxObject obj in ExternalAxes)
            {
                ITxDevice gun = COlpUtilMisc.GetDeviceFromJoint(obj as TxJoint);
                if (gunList.Contains(gun))
                    continue;
                if (gun is ITxGun)
                    gunList.Add(gun);
                iNumTools++;
            }

            if (gunList.Count > 0)
            {
                ArrayList tempArray = new ArrayList();
                for (int i = 0; i < gunList.Count; i++)
                {
                    TxServoGun servoGun = gunList[i] as TxServoGun;
                    if (servoGun != null)
                        tempArray.Add(new COlpUtilServoGun(servoGun, m_app));
                    else
                        App.ReportWarning("WRONG_GUN_CONNECT_TO_EXTERNAL_AXIS", (gunList[i] as ITxGun).Name);
                }

                if (tempArray.Count > 0)
                {
                    m_servoGuns = new COlpUtilServoGun[tempArray.Count];
                    for (int i = 0; i < m_servoGuns.Length; i++)
                        m_servoGuns[i] = tempArray[i] as COlpUtilServoGun;
                }
            }
        }

        private void CheckGetConveyors()
        {
            // Without a PLC aspect this returns before any conveyor lookup.
            if (TxRobot.HasPlcAspect == false) return;

            TxObjectList conveyors = new TxObjectList();

            // Numbers are queried from 1 upward. A null result or an exception counts as the end
            // of the list, so a gap hides every higher conveyor.
            for (ushort i = C_INT_MIN_CONVEYOR_NUMBER; i <= C_INT_MAX_CONVEYOR_NUMBER; i++)
            {
                ITxPlcConveyor conv = null;
                try
                {
                    conv = TxRobot.GetPlcConveyorByNumber(i);
                }
                catch
                {
                    conv = null;
                }

                // End of list
                if (conv == null)
                    break;

                conveyors.Add(conv);
            }

            // No valid conveyors found
            if (conveyors.Count == 0)
            {
                m_conveyors = null;
                return;
            }

            m_conveyors = new COlpUtilConveyor[conveyors.Count];
            ushort iCnvyCount = 1;
            foreach (ITxPlcConveyor conveyor in conveyors)
            {
                // Conveyors are numbered from 1 in the order found, matching the queried numbers.
                m_conveyors[iCnvyCount - 1] = new COlpUtilConveyor(conveyor, iCnvyCount, m_app);
                iCnvyCount++;
            }
        }

        /// <summary>
        /// Every remaining device that owns an external axis becomes a positioner, once each.
        /// </summary>
        private void CheckGetPositioners()
        {
            ArrayList positioners = new ArrayList();

            foreach (TxJoint joint in ExternalAxes)
            {
                ITxDevice device = COlpUtilMisc.GetDeviceFromJoint(joint);
                if (device == null)
                    continue;

                // Exclude a TxServoGun - has a joint
                if (device as TxServoGun != null)
                    continue;

                // Exclude a Gantry
                if (Gantry != null && Gantry.TxDevice == device)
                    continue;

                // Exclude a Rail
                if (joint == RailJoint)
                    continue;

                // Exclude any device mounted to robot - tool related devices
                if (COlpUtilMisc.IsObjAttached(TxRobot, device as ITxObjectCollection))
                    continue;

                if (COlpUtilMisc.IsObjAttached(device as ITxLocatableObject, Flange))
                    continue;

                // No hardcoding - any external axis device is valid
                if (positioners.Contains(device))
					continue;
				positioners.Add(device);

			}
            m_positioners = new List<COlpUtilPositioner>(positioners.Count);
            for (int i = 0; i < positioners.Count; i++)
            {
                COlpUtilPositioner positioner = new COlpUtilPositioner(positioners[i] as ITxDevice, m_app);

                m_positioners.Add(positioner);
            }
        }

        /// <summary>
        /// Walks up the collections while each container is a robot. At the outermost equipment
        /// robot whose container is not a robot, it builds a multi-robot system around it. It
        /// returns null when that system has at most one robot or the walk ends at a non-equipment
        /// robot, and throws if wrapping does not yield a multi-robot system.
        /// </summary>
        private COlpUtilMultiRobotSystem CalculateTopParentMultiRobotSystem()
        {
            if (App == null) return null;

            COlpUtilRobotSystem remoteMultiRobotSystem = null;

            TxRobot parentRobot = TxRobot.Collection as TxRobot;
            TxRobot grandParentRobot;

            for (; parentRobot != null && parentRobot.IsEquipment; parentRobot = grandParentRobot)
            {
                grandParentRobot = parentRobot.Collection as TxRobot;
                if (grandParentRobot != null && parentRobot.IsEquipment)
                    continue;

                remoteMultiRobotSystem = new COlpUtilMultiRobotSystem(parentRobot, this, App);

                if ((remoteMultiRobotSystem as COlpUtilMultiRobotSystem).RobotCount <= 1)
                    return null;

                App.WrapRobotSystem(ref remoteMultiRobotSystem);

                if ((remoteMultiRobotSystem as COlpUtilMultiRobotSystem) == null)
                    throw new COlpUtilInternalErrorException(string.Format(@"COlpUtilRobot.CalculateParentMultiRobot: {0} is not a multi robot system", remoteMultiRobotSystem.Name));

                // The RCS flag is copied before Init so the new system starts in the same state.
                remoteMultiRobotSystem.RCSTemporarilyTurnedOff = m_bRCSTemporarilyTurnedOff;
                remoteMultiRobotSystem.Init();
                break;
            }

            return remoteMultiRobotSystem as COlpUtilMultiRobotSystem;
        }

        /// <summary>
        /// Returns early without a parent multi-robot system or when the robot is already on a
        /// gantry, rail or swing arm. Otherwise the first other robot whose flange carries this
        /// robot becomes the carrier.
        /// </summary>
        private void CheckGetCarrierRobot()
        {
            if (ParentMultiRobotSystem == null)
                return;

            if (IsOnGantry || IsOnRail || IsOnSwingArm)
                return;

            foreach (COlpUtilRobot robot in ParentMultiRobotSystem.Robots)
            {
                if (Equals(robot))
                    continue;

                if (COlpUtilMisc.IsObjAttached(TxRobot, robot.Flange))
                {
                    m_carrierRobot = robot;
                    break;
                }
            }
        }

        /// <summary>
        /// List of unsynchronized joints of devices that parent a the robot. Null if robot has no parent devices.
        /// </summary>
        public List<TxJoint> UnsynchronisedCarrierJoints
        {
            // On every read, each candidate joint is moved to its lower and then its upper soft
            // limit and the base frame position is compared. The joint is then set back, and
            // joints that move the base are returned. The carrier robot, the gantry and this
            // robot's own external axes are skipped. With a parent system and no such joints the
            // result is an empty list, not null.
            get
            {
                if (ParentMultiRobotSystem == null)
                    return null;

                List<TxJoint> joints = new List<TxJoint>();
                foreach (ITxDevice device in ParentMultiRobotSystem.Devices)
                {
                    if (m_carrierRobot != null && device.Name == m_carrierRobot.TxObject.Name)
                        continue;

                    if (IsOnGantry && device == Gantry.TxDevice)
                        continue;

                    foreach (TxJoint joint in device.DrivingJoints)
                    {
                        // do not update joint if it is robot's ext joint
                        if (ExternalAxes.Contains(joint))
                            continue;

                        double lowerLimit = joint.LowerSoftLimit;
                        double upperLimit = joint.UpperSoftLimit;
                        double oldPosition = joint.CurrentValue;

                        joint.CurrentValue = lowerLimit;
                        TxVector oldPos = Baseframe.AbsoluteLocation.Translation;
                        joint.CurrentValue = upperLimit;
                        TxVector newPos = Baseframe.AbsoluteLocation.Translation;

                        joint.CurrentValue = oldPosition;

                        if (oldPos != newPos)
                        {
                            joints.Add(joint);
                        }
                    }
                }

                return joints;
            }
        }

        #endregion

        /// <summary>
        /// Recursive over axes from axisIndex. For a value within the tolerance of a multiple of
        /// π/2, it adds a variant moved across that multiple. π/2 + 0.004 becomes π/2 − 0.006, and
        /// π/2 − 0.004 becomes π/2 + 0.006. Each variant recurses too, so several such joints
        /// produce every combination.
        /// </summary>
        private void FindExtraSolutionsNearQuarterLimits(TxPoseData solution, int axisIndex, ref ArrayList extraSolutions)
        {
            if (axisIndex >= solution.JointValues.Count)
                return;

            double pi2 = Math.PI / 2;
            double dJointValue = COlpUtilMisc.ObjectToDouble(solution.JointValues[axisIndex]);
            double dModPi2JointValue = dJointValue % pi2;
            // The remainder keeps the sign of the value. dL re-expresses a value just below the
            // next multiple as a small signed offset, so both sides of the boundary are caught.
            double dL = dModPi2JointValue - Math.Sign(dModPi2JointValue) * pi2;
            if (Math.Abs(dL) < C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG)
                dModPi2JointValue = dL;
            if (Math.Abs(dModPi2JointValue) < C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG)
            {
                TxPoseData extraSolution = new TxPoseData();

                ArrayList newValues = solution.JointValues;
                // The nudge has the opposite sign of the offset, which moves the value to the
                // other side of the multiple. An exact multiple has offset sign 0 and stays
                // unchanged.
                newValues[axisIndex] = dJointValue - C_DBL_RAD_ANGLE_TOLERANCE_FOR_CONFIG * Math.Sign(dModPi2JointValue);
                extraSolution.JointValues = newValues;

                extraSolutions.Add(extraSolution);

                FindExtraSolutionsNearQuarterLimits(extraSolution, axisIndex + 1, ref extraSolutions);
            }
            // Also recurses on the original solution, so later axes are tried without this axis
            // nudged.
            FindExtraSolutionsNearQuarterLimits(solution, axisIndex + 1, ref extraSolutions);
        }

        /// <summary>
        /// Asks RRS for the configuration string of a location at a joint solution. Null is
        /// returned when there is no services provider, when the call throws, or when the answer is
        /// empty.
        /// </summary>
        private string GetRrsConfigStringThroughRrsGetForwardKinematics(COlpUtilLocation loc, TxPoseData jointPose)
        {
            string configString = string.Empty;

            // FK can return 6-axes poses, we pass 7-axes poses
            TxPoseData fkJointPose = new TxPoseData(jointPose);

            // Location externals fill the slots after the driving joints only when the pose lacks
            // them: with 6 axes, 6 values and externals [1200], slot 6 gets 1200.
            double[] adExternals = loc.Externals;
            if (adExternals != null && adExternals.Length > 0)
            {
                for (int i = 0; i < NumExtAxes && i < adExternals.Length; i++)
                {
                    if (fkJointPose.JointValues.Count < NumAxes + i + 1)
                        COlpUtilMisc.UpdateJointValueInPoseData(fkJointPose, NumAxes + i, adExternals[i]);
                }
            }

            if (RrsServicesProvider != null)
            {
                try
                {
                    // Querey RRS:  
                    configString = RrsServicesProvider.GetConfigurationString(loc.TxLocation, fkJointPose);
                }
                catch
                {
                    configString = null;
                }
            }

            if (configString == String.Empty)
                configString = null;
            return configString;
        }

        //get information from machine - Acc, Speed, Turns and available zones
        private void ReadDotEFile ()
        {
            m_dotEInfo = new COlpUtilDotEInfo(m_app);

            StringCollection strings = null;
            try
            {
                ArrayList list = TxDeviceEx.GetMotionData(TxRobot);
                if (list != null)
                {
                    strings = new StringCollection();
                    foreach (String value in list)
                        strings.Add(value);
                }
            }
            catch { }

            if (strings != null)
                m_dotEInfo.Init(strings);
        }

        #endregion

        #endregion  // Public methods

        #region Private members
        /// <summary>
        /// Breadth-first search of the attachment tree from the tool frame. It stops after the
        /// first object whose direct children include the requested type and returns those
        /// children. Exceptions end the search with whatever was found so far.
        /// </summary>
        private TxObjectList GetMountedTools(Type toolType)
        {
            TxObjectList listOfTools = new TxObjectList();
            TxObjectList tempHolder = new TxObjectList();
            TxTypeFilter toolTypeFilter = new TxTypeFilter(toolType);
            TxTypeFilter locatableTypeFilter = new TxTypeFilter(typeof(ITxLocatableObject));
            try
            {
                TxFrame toolFrame = TxRobot.Toolframe;
                tempHolder.Add(toolFrame);
                while (tempHolder.Count > 0 && listOfTools.Count == 0)
                {
                    ITxLocatableObject currObj = tempHolder[0] as ITxLocatableObject;
                    tempHolder.Remove(currObj);
                    TxObjectList objList = currObj.GetDirectAttachmentDescendants(locatableTypeFilter);
                    tempHolder.Append(objList);
                    TxObjectList subList = currObj.GetDirectAttachmentDescendants(toolTypeFilter);
                    listOfTools.Append(subList);
                }
            }
            catch (Exception)
            {
            }
            return listOfTools;
        }

        /// <summary>
        /// Constant hard limits return their values, and joints with no hard limits return the full
        /// double range; both return true. Any other kind returns false with the outputs left at
        /// the initial constant.
        /// </summary>
        private bool GetConstantHardLimits(TxJoint joint, out double dLowerHardLimit, out double dUpperHardLimit)
        {
            dLowerHardLimit = -999999.270471;
            dUpperHardLimit = -999999.270471;

            if (joint.HardLimits != null)
            {
                // Return hard limits for constant limits joints or infinite travel joints
                TxJointConstantHardLimits constantHardLimits = joint.HardLimits as TxJointConstantHardLimits;
                if (constantHardLimits != null)
                {
                    dLowerHardLimit = constantHardLimits.LowerLimit;
                    dUpperHardLimit = constantHardLimits.UpperLimit;
                    return true;
                }
                else if (joint.HardLimits is TxJointNoneHardLimits)
                {
                    dLowerHardLimit = Double.MinValue;
                    dUpperHardLimit = Double.MaxValue;
                    return true;
                }
            }

            return false;
        }

        private void UpdateJointSoftLimits(TxJoint joint, double dLowerLimit, double dUpperLimit)
        {
            //  Set soft limits
            joint.LowerSoftLimit = dLowerLimit;
            joint.UpperSoftLimit = dUpperLimit;
        }

        /// <summary>
        /// Refreshes both arrays for all driving joints; the arrays must be at least NumAxes long.
        /// </summary>
        private void CacheJointSoftLimits()
        {
            for (int i = 0; i < NumAxes; i++)
            {
                TxJoint joint = DrivingJoints[i] as TxJoint;
                m_dUpperSoftLimit[i] = joint.UpperSoftLimit;
                m_dLowerSoftLimit[i] = joint.LowerSoftLimit;
            }
        }

        /// <summary>
        /// Any soft-limit change on any driving joint refreshes every cached limit, not just that
        /// joint's.
        /// </summary>
        private void OnJointLowerSoftLimitSet(object sender, TxJoint_LowerSoftLimitSetEventArgs args)
        {
            // Robot limits changed
            CacheJointSoftLimits();
        }

        private void OnJointUpperSoftLimitSet(object sender, TxJoint_UpperSoftLimitSetEventArgs args)
        {
            // Robot limits changed
            CacheJointSoftLimits();
        }

        /// <summary>
        /// Finds the current robot system frame whose name, with the robot prefix removed, equals
        /// the old one ignoring case. The first match is used, and the reference is cleared when
        /// nothing matches.
        /// </summary>
        private void UpdateObjectFrame(IOlpUtilMotionParametrizableObjectWithCommands op, COlpUtilRobot oldRobot)
        {
            bool bSuccessfullyChanged = false;
            string sOldObjectFrameName = oldRobot.RemoveRobotNamePrefix(op.RrsObjectFrame.Name);
            foreach (TxFrame objFrame in m_app.RobotSystem.AllSystemFrames)
            {
				if (m_app.RobotSystem.Robot.RemoveRobotNamePrefix(objFrame.Name).ToLower() == sOldObjectFrameName.ToLower())
				{
					op.RrsObjectFrame = objFrame;
					bSuccessfullyChanged = true;
					break;
				}
            }

            if (!bSuccessfullyChanged)
                op.RrsObjectFrame = null;
        }

        /// <summary>
        /// Tries, in order: a work tool on the correct side whose name matches the frame name
        /// mapped by RrsRobotFrameNameToWorkToolName; a system frame with the same base name; and,
        /// when the old frame was the old robot's tool frame, the new robot's tool frame. Robot
        /// "r1" frame "r1_gripper" matches "r2_gripper" on robot "r2".
        /// </summary>
        private bool UpdateToolByFrameName(IOlpUtilMotionParametrizableObjectWithCommands op, COlpUtilRobot oldRobot,
                                        TxFrame oldToolFrame, bool isRemote)
        {
            bool bSuccessfullyChanged = false;

            string sOldToolFrameName = oldRobot.RemoveRobotNamePrefix(oldToolFrame.Name);
            foreach (TxRobotWorkTool workTool in m_app.RobotSystem.Robot.ToolBox.GetAllTools())
            {
                if (m_app.RobotSystem.Robot.RemoveRobotNamePrefix(workTool.Name).ToLower() ==
						m_app.RobotSystem.Robot.RrsRobotFrameNameToWorkToolName(sOldToolFrameName).ToLower())
                {
                    COlpUtilWorkToolOrFrame newToolFrameOrWorkTool = new COlpUtilWorkToolOrFrame(
                        m_app.RobotSystem.Robot, workTool);
                    // The first work tool whose name matches ends the search even when it is on
                    // the wrong side, leaving the frame search below to decide.
                    if (isRemote == true)
                    {
                        if (newToolFrameOrWorkTool.IsAttachedToRobotFlange == false)
                        {
                            op.WorkToolOrMountedWorkpieceFrame = newToolFrameOrWorkTool;
                            bSuccessfullyChanged = true;
                        }
                        break;
                    }
                    else
                    {
                        if (newToolFrameOrWorkTool.IsAttachedToRobotFlange == true)
                        {
                            op.WorkToolOrRrsToolFrame = newToolFrameOrWorkTool;
                            bSuccessfullyChanged = true;
                        }
                        break;
                    }
                }
            }

            if (!bSuccessfullyChanged)
            {
                foreach (TxFrame toolFrame in m_app.RobotSystem.AllSystemFrames)
                {
					if (m_app.RobotSystem.Robot.RemoveRobotNamePrefix(toolFrame.Name).ToLower() == sOldToolFrameName.ToLower())
					{
						op.WorkTool = null;
						if (isRemote)
							op.MountedWorkpieceFrame = toolFrame;
						else
							op.RrsToolFrame = toolFrame;
						bSuccessfullyChanged = true;
						break;
					}
                }
            }

            if (bSuccessfullyChanged == false && oldToolFrame == oldRobot.Toolframe)
            {
                op.WorkTool = null;
                op.RrsToolFrame = m_app.RobotSystem.Robot.Toolframe;
                bSuccessfullyChanged = true;
            }

            return bSuccessfullyChanged;
        }

        /// <summary>
        /// Only work tools on the requested side, remote or flange, are compared. If none matches,
        /// a system frame named by WorkToolNameToRrsRobotFrameName is used instead. Either match
        /// clears the reference on the other kind.
        /// </summary>
        private bool UpdateToolByWorkToolName(IOlpUtilMotionParametrizableObjectWithCommands op, COlpUtilRobot oldRobot,
                                            string workToolName, bool isRemote)
        {
            bool bSuccessfullyChanged = false;

            foreach (TxRobotWorkTool workTool in m_app.RobotSystem.Robot.ToolBox.GetAllTools())
            {
                COlpUtilWorkToolOrFrame newToolFrameOrWorkTool = new COlpUtilWorkToolOrFrame(
                    m_app.RobotSystem.Robot, workTool);
                if ((isRemote == true && newToolFrameOrWorkTool.IsAttachedToRobotFlange == true) ||
                    (isRemote == false && newToolFrameOrWorkTool.IsAttachedToRobotFlange == false))
                    continue;

				if (m_app.RobotSystem.Robot.RemoveRobotNamePrefix(workTool.Name).ToLower() == workToolName.ToLower())
				{
					op.WorkTool = workTool;
					if (isRemote)
					{
						op.MountedWorkpieceFrame = null;
					}
					else
					{
						op.RrsToolFrame = null;
					}
					bSuccessfullyChanged = true;
					break;
				}
            }

            if (!bSuccessfullyChanged)
            {
                foreach (TxFrame toolFrame in m_app.RobotSystem.AllSystemFrames)
                {
					if (m_app.RobotSystem.Robot.RemoveRobotNamePrefix(toolFrame.Name).ToLower() ==
						m_app.RobotSystem.Robot.WorkToolNameToRrsRobotFrameName(workToolName, false).ToLower())
					{
						op.WorkTool = null;
						if (isRemote)
						{
							op.MountedWorkpieceFrame = toolFrame;
						}
						else
						{
							op.RrsToolFrame = toolFrame;
						}
						bSuccessfullyChanged = true;
						break;
					}
                }
            }

            return bSuccessfullyChanged;
        }

        /// <summary>
        /// Cached from the current pose on first read. For robots with 6 or more axes, joint 5 is
        /// set away from zero: 0.75 when the upper limit exceeds it, otherwise -0.75 when the lower
        /// limit is below that, otherwise 0.971 times the limit with the larger magnitude.
        /// </summary>
        private TxPoseData RandomNonSingularPoseData
        {
            get
            {
                if (m_randomNonSingularPoseData == null)
                {
                    m_randomNonSingularPoseData = CurrentPose;

                    if (NumAxes >= 6)
                    {
                        TxJoint j5 = DrivingJoints[4] as TxJoint;
                        double dJ5 = j5.CurrentValue;
                        if (j5.UpperSoftLimit > 0.75)
                            dJ5 = 0.75;
                        else if (j5.LowerSoftLimit < -0.75)
                            dJ5 = -0.75;
                        else if (Math.Abs(j5.UpperSoftLimit) > Math.Abs(j5.LowerSoftLimit))
                            dJ5 = j5.UpperSoftLimit * 0.971;
                        else
                            dJ5 = j5.LowerSoftLimit * 0.971;

                        COlpUtilMisc.UpdateJointValueInPoseData(m_randomNonSingularPoseData, 4, dJ5);
                    }
                }
                return m_randomNonSingularPoseData;
            }
        }

        /// <summary>
        /// Snapshot of selected parts of the robot state. A null field means that part was not
        /// stored, and RestorePosition skips it.
        /// </summary>
        private class CPositionRecorder
        {
            TxPoseData m_pose;
            TxRobotExternalAxisData[] m_externals;
            ArrayList m_conveyorPositions;

            TxPoseData m_carrierRobotPose;
            TxRobotExternalAxisData[] m_carrierRobotExternals;

            COlpUtilRobot m_partHolderRobot;
            TxPoseData m_partHolderRobotPose;
            TxRobotExternalAxisData[] m_partHolderRobotExternals;

            TxTransformation m_tcpfRelLoc;

            List<double> m_unsyncCarrierJoints;

            internal CPositionRecorder()
            {
                m_pose = null;
                m_externals = null;
                m_conveyorPositions = null;

                m_carrierRobotPose = null;
                m_carrierRobotExternals = null;

                m_partHolderRobot = null;
                m_partHolderRobotPose = null;
                m_partHolderRobotExternals = null;

                m_tcpfRelLoc = null;

                m_unsyncCarrierJoints = null;
            }

            /// <summary>
            /// Each part is saved only when its flag is set and the related object exists. Conveyor
            /// positions are saved together with the externals, under the same flag.
            /// </summary>
            internal void StorePosition(COlpUtilRobot robot, bool bPose, bool bTcpf,
                                        bool bExternalsAndConveyors, bool bCarrierRobot,
                                        COlpUtilRobot partHolderRobot, bool bUnsyncCarrierJoints)
            {
                if (bUnsyncCarrierJoints && robot.UnsynchronisedCarrierJoints != null)
                {
                    m_unsyncCarrierJoints = robot.CurrentUnsynchronisedCarrierJointsValues;
                }
                else
                {
                    m_unsyncCarrierJoints = null;
                }

                if (bPose)
                {
                    m_pose = robot.CurrentPose;
                }
                else
                {
                    m_pose = null;
                }

                if (bExternalsAndConveyors)
                {
                    m_externals = robot.ExternalAxesData;
                }
                else
                {
                    m_externals = null;
                }

                if (bExternalsAndConveyors && robot.NumConveyors > 0)
                {
                    m_conveyorPositions = new ArrayList();
                    foreach (COlpUtilConveyor conveyor in robot.Conveyors)
                    {
                        m_conveyorPositions.Add(conveyor.CurrentPosition);
                    }
                }
                else
                {
                    m_conveyorPositions = null;
                }

                if (bCarrierRobot && robot.CarrierRobot != null)
                {
                    m_carrierRobotPose = robot.CarrierRobot.CurrentPose;
                    m_carrierRobotExternals = robot.CarrierRobot.ExternalAxesData;
                }
                else
                {
                    m_carrierRobotPose = null;
                    m_carrierRobotExternals = null;
                }

                m_partHolderRobot = partHolderRobot;
                if (m_partHolderRobot != null)
                {
                    m_partHolderRobotPose = m_partHolderRobot.CurrentPose;
                    m_partHolderRobotExternals = m_partHolderRobot.ExternalAxesData;
                }
                else
                {
                    m_partHolderRobotPose = null;
                    m_partHolderRobotExternals = null;
                }

                if (bTcpf)
                {
                    // The TCPF is stored relative to the tool frame, so restoring puts it back
                    // relative to wherever the flange is at that moment.
                    m_tcpfRelLoc = COlpUtilMath.GetRelativeTransformation(robot.Toolframe.AbsoluteLocation, robot.TCPF.AbsoluteLocation);
                }
                else
                {
                    m_tcpfRelLoc = null;
                }
            }

            /// <summary>
            /// Applies the snapshot in this order: unsynchronised carrier joints, pose, externals,
            /// conveyors, carrier robot, part holder robot, TCPF. The carrier robot is taken from
            /// the robot at restore time, while the part holder is the one saved.
            /// </summary>
            internal void RestorePosition(COlpUtilRobot robot)
            {
                if (m_unsyncCarrierJoints != null)
                {
                    robot.CurrentUnsynchronisedCarrierJointsValues = m_unsyncCarrierJoints;
                }
                else
                {
                    m_unsyncCarrierJoints = null;
                }

                if (m_pose != null)
                {
                    robot.CurrentPose = m_pose;
                }
                if (m_externals != null)
                {
                    robot.ExternalAxesData = m_externals;
                }
                if (m_conveyorPositions != null)
                {
                    for (int i = 0; i < m_conveyorPositions.Count; i++)
                    {
                        // Conveyors are restored by index, and only for indexes the robot still
                        // has.
                        if (i < robot.NumConveyors)
                        {
                            robot.Conveyors[i].CurrentPosition = (double)m_conveyorPositions[i];
                        }
                    }
                }
                if (robot.CarrierRobot != null)
                {
                    if (m_carrierRobotPose != null)
                    {
                        robot.CarrierRobot.CurrentPose = m_carrierRobotPose;
                    }
                    if (m_carrierRobotExternals != null)
                    {
                        robot.CarrierRobot.ExternalAxesData = m_carrierRobotExternals;
                    }
                }
                if (m_partHolderRobot != null)
                {
                    if (m_partHolderRobotPose != null)
                    {
                        m_partHolderRobot.CurrentPose = m_partHolderRobotPose;
                    }
                    if (m_partHolderRobotExternals != null)
                    {
                        m_partHolderRobot.ExternalAxesData = m_partHolderRobotExternals;
                    }
                }

                // The TCPF is written back only if it has moved, and a failure to write it is
                // ignored.
                if (m_tcpfRelLoc != null &&
                    !COlpUtilMath.AreMatricesEqual(COlpUtilMath.GetRelativeTransformation(robot.Toolframe.AbsoluteLocation, robot.TCPF.AbsoluteLocation),
                        m_tcpfRelLoc))
                {
                    try { robot.TCPF.AbsoluteLocation = robot.Toolframe.AbsoluteLocation * m_tcpfRelLoc; }
                    catch { }
                }
            }
        }

        internal override bool RCSTemporarilyTurnedOff
        {
            get { return m_bRCSTemporarilyTurnedOff; }
            set { m_bRCSTemporarilyTurnedOff = value; }
        }

        internal override void RefreshMountedToolsInfo()
        {
            CheckGetMountedTools();

        }

        #endregion  // Private members

        #region Overrides

        #region Public overrides

        public override COlpUtilRobot Robot { get { return this; } }

        /// <summary>
        /// A single robot system has only index 0; any other index throws.
        /// </summary>
        public override COlpUtilRobot GetRobot(int iRobotIdx)
        {
            if( iRobotIdx != 0 )
                throw new COlpUtilInternalErrorException("Single robot system doesn't support robot index > 0");
            return this;
        }
        
        /// <summary>
        /// Reloads the external axes, then reclassifies rail, gantry, servo guns and positioners in
        /// the order Init uses. Conveyors, mounted tools and the carrier robot are not
        /// rediscovered.
        /// </summary>
        public override void RefreshExternalAxesInfo()
        {
            m_externalAxes = TxRobot.ExternalAxes;
            CheckGetGantryOrRail();
            CheckGetServoGunJoints();
            CheckGetPositioners();
        }

        #endregion

        #region Internal overrides

        public override TxTransformation AbsoluteLocation
        {
            get
            {
                return base.AbsoluteLocation;
            }
            // With parent compound equipment, and unless the robot is on a rail inside that
            // equipment, the equipment is moved so the robot ends at the requested location: the
            // equipment's pose relative to the robot is applied to the new value. Otherwise the
            // robot itself is moved.
            set
            {
                // Robots on rail are a special case - no functionality in TxApplication.
                // Must move the rail instead.
                COlpUtilCompoundEquipment compoundEquipment = ParentCompoundEquipment;
                if (compoundEquipment != null && !(IsOnRail && compoundEquipment.Contains(Rail)))
                {
                    // Create transformation from robot target to compound equipment
                    TxTransformation relativeTrans = COlpUtilMath.GetRelativeTransformation(
                        AbsoluteLocation, compoundEquipment.AbsoluteLocation);
                    // Apply to target transform
                    TxTransformation newTrans = value * relativeTrans;
                    // Apply net transform to compound equipment
                    compoundEquipment.AbsoluteLocation = newTrans;
                }
                else
                {
                    base.AbsoluteLocation = value;
                }
            }
        }

        public StringCollection AvailableWorkToolNames
        {
            get
            {
                // Empty when there is no toolbox, such as for an invalid robot.
                StringCollection availWorkTools = new StringCollection();

                if (ToolBox != null)
                    foreach (TxRobotWorkTool tool in ToolBox.GetAllTools())
                        availWorkTools.Add(tool.Name);

                return availWorkTools;
            }
        }
        #endregion

        #region Internal overrides

        /// <summary>
        /// Convenience overload: carrier robot and unsynchronised carrier joints follow the
        /// externals flag, and no part holder is stored.
        /// </summary>
        public void StorePosition(bool bPose, bool bTcpf, bool bExternalsAndConveyors)
        {
            StorePosition(bPose, bTcpf, bExternalsAndConveyors, bExternalsAndConveyors, null, bExternalsAndConveyors);
        }

        internal void StorePosition(bool bPose,
                                bool bTcpf, bool bExternalsAndConveyors, bool bCarrierRobot,
                                COlpUtilRobot partHolderRobot, bool bUnsyncCarrierJoints)
        {
            // Each call pushes a new snapshot; it must be matched by exactly one RestorePosition
            // or IgnoreStoredPosition.
            CPositionRecorder recorder = new CPositionRecorder();
            recorder.StorePosition(this, bPose, bTcpf, bExternalsAndConveyors, bCarrierRobot, partHolderRobot, bUnsyncCarrierJoints);

            m_positionRecorders.Push(recorder);
        }

        public void RestorePosition()
        {
            // Applies and removes the latest snapshot. Stack.Pop throws when no position was
            // stored.
            CPositionRecorder recorder = m_positionRecorders.Pop() as CPositionRecorder;
            if (recorder != null)
                recorder.RestorePosition(this);
        }

        #endregion

        #endregion  // Overrides
    }
}
#pragma warning restore 1591
