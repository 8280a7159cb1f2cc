/*
 * Wraps one robotic location operation so the OLP layers can read and change its pose, taught
 * joint values, external axes, guns, tools, frames, commands, triggers and the named parameters
 * stored on it. Scalar settings go either through a COlpUtilRoboticParametersHandler keyed by the
 * wrapped location, or through string, int, object and transformation parameters named by the
 * attribute constants below. Pose calculations that need the robot in another posture call
 * Robot.StorePosition, move the robot (and any carrier, part-holder or unsynchronised joints)
 * through the JumpToLocEngine, read frames, then call Robot.RestorePosition, so those calls must
 * stay paired. Shift and ExternalShift first record the location in a private CPositionRecorder,
 * which RestorePosition replays. Parent operations and the RRS motion type are cached per wrapper
 * instance.
 */
namespace TxEuOlpUtil
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Text.RegularExpressions;
    using Tecnomatix.Engineering;
    using Tecnomatix.Engineering.Olp;
    using EngineeringInternalExtension;
    /// <summary>
    /// Wrapper around the location held in the base class's m_txObject, paired with the application
    /// layer m_app. The robot can be given explicitly or left null, in which case the Robot
    /// property resolves it from the application's robot system on every access. A location can be
    /// a weld, seam, handling, waypoint or plain via location, and many properties below branch on
    /// which of these it is.
    /// </summary>
    public class COlpUtilLocation : COlpUtilTxObject, IOlpUtilSimulationStep, IOlpUtilMotionParametrizableObjectWithCommands
    {
        #region Fields

        /// <summary>
        /// Sentinels meaning "no value stored"; parameter getters return them when a parameter is
        /// missing, and several setters write them to clear a value. Code compares against them
        /// with plain equality, so any other number, however close, counts as a defined value.
        /// </summary>
        private const int C_INT_UNDEFINED_VALUE = COlpUtilMisc.C_INT_UNDEFINED_VALUE;
        private const double C_DOUBLE_UNDEFINED_VALUE = COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;

        /// <summary>
        /// Snapshot of one location's TCP position, taught relative position, external axes,
        /// departure externals and configuration, taken by Shift and ExternalShift and replayed by
        /// COlpUtilLocation.RestorePosition. It holds a single snapshot, so each StorePosition call
        /// replaces the previous one. The copy constructor shares the same recorder object between
        /// the original and the copy.
        /// </summary>
        private class CPositionRecorder
        {
            /// <summary>
            /// Decides how m_absoluteOrRelTcpLocation is read back: relative to the robot's tool
            /// frame when true, as an absolute location when false.
            /// </summary>
            private bool m_bIsRtcp;
            /// <summary>
            /// For an RTCP location this is the location expressed in the robot tool frame;
            /// otherwise it is the absolute location. RestorePosition multiplies the tool frame's
            /// current absolute location by the relative value, so if the tool frame moved in
            /// between, the restored location moves with it.
            /// </summary>
            private TxTransformation m_absoluteOrRelTcpLocation;
            /// <summary>
            /// These fields keep whatever the location returned at store time; restore writes them
            /// back unchanged, so a null captured here is written back as null.
            /// </summary>
            private TxTransformation m_teachedPosition;
            private TxRobotExternalAxisData[] m_externals;
            private TxRobotExternalAxisData[] m_departureExternals;
            private TxRobotConfigurationData m_robotConfigurationData;

            /// <summary>
            /// Starts with a default transformation and no taught position, externals or
            /// configuration, so restoring before any store writes those empty values to the
            /// location.
            /// </summary>
            internal CPositionRecorder()
            {
                m_bIsRtcp = false;
                m_absoluteOrRelTcpLocation = new TxTransformation();
                m_teachedPosition = null;
                m_externals = null;
                m_departureExternals = null;
                m_robotConfigurationData = null;
            }

            /// <summary>
            /// The RTCP flag is captured first because it selects which form of the TCP location is
            /// stored; restore then reuses the same flag even if the location's RTCP state has
            /// changed since.
            /// </summary>
            internal void StorePosition(COlpUtilLocation loc)
            {
                m_bIsRtcp = loc.IsRtcp;

                // we need to store the location of the TCP rather than the robot's flange,
                // because the robot may be attached (e.g. TCPF attached to the robot flange and
                // then shifting the flange.)
                if (m_bIsRtcp)
                {
                    // relative tool - store relative to the robot's tool frame
                    m_absoluteOrRelTcpLocation = COlpUtilMath.GetRelativeTransformation(loc.Robot.Toolframe.AbsoluteLocation, loc.AbsoluteLocation);
                }
                else
                {
                    // absolute tool - store the absolute location in TCP frame ref frame
                    m_absoluteOrRelTcpLocation = loc.AbsoluteLocation;
                }

                // The taught relative position comes from the POSITION_IN_SIMULATION parameter;
                // null when the location was never taught relative to a frame.
                m_teachedPosition = loc.TeachedRelativePosition;
                m_externals = loc.TxLocation.RobotExternalAxesData;
                m_departureExternals = loc.TxLocation.RobotDepartureExternalAxesData;
                m_robotConfigurationData = loc.TxLocation.RobotConfigurationData;
            }

            /// <summary>
            /// Restores the TCP location first and the taught position, externals and configuration
            /// afterwards, so the AbsoluteLocation setter (which also repositions a weld point)
            /// runs before the parameters are rewritten.
            /// </summary>
            internal void RestorePosition(COlpUtilLocation loc)
            {
                // restore the TCP location
                if (m_bIsRtcp)
                {
                    // relative tool - restore the absolute position of the robot tool, and then shift it
                    loc.AbsoluteLocation = loc.Robot.Toolframe.AbsoluteLocation * m_absoluteOrRelTcpLocation;
                }
                else
                {
                    // absolute tool - set the absolute position
                    loc.AbsoluteLocation = m_absoluteOrRelTcpLocation;
                }

                // if was originally taught - restore the teaching and then align the tcp
                loc.TeachedRelativePosition = m_teachedPosition;

                // restore externals
                loc.TxLocation.RobotExternalAxesData = m_externals;
                loc.TxLocation.RobotDepartureExternalAxesData = m_departureExternals;
                // Configuration data is only written when it differs from what the location
                // already has, matching the ConfigurationData setter, so an unchanged
                // configuration is not rewritten.
                if (!COlpUtilMisc.AreConfigDataEqual(loc.TxLocation.RobotConfigurationData, m_robotConfigurationData))
                {
                    loc.TxLocation.RobotConfigurationData = m_robotConfigurationData;
                }
            }
        }

        // parameter names for the locations' roboticParameters list

        // keep track of coordinates of locations of simulated paths
        private const string C_ATTR_POSE_TARGET = "OLP_POSE_TARGET";
        /// <summary>
        /// Parameter holding the taught relative position read and written by
        /// TeachedRelativePosition, Shift, CopyPosition and the position recorder.
        /// </summary>
        private const string C_ATTR_POSITION_IN_SIMULATION = "POSITION_IN_SIMULATION";
        /// <summary>
        /// Object parameters naming an explicitly chosen gun; ActiveGun reads the first and
        /// SecondActiveGun reads the second before falling back to other sources. Writing null
        /// clears the choice so the fallback order applies again.
        /// </summary>
        private const string C_ATTR_ACTIVE_GUN = "OLP_ACTIVE_GUN";
        public const string C_ATTR_ACTIVE_GUN2 = "OLP_ACTIVE_GUN2";
        /// <summary>
        /// String parameter behind UploadedSoftFields.
        /// </summary>
        private const string C_ATTR_UPLOADED_SOFT_FIELDS = "OLP_UPLOADED_SOFT_FIELDS";
        /// <summary>
        /// Boolean parameter behind IsCircularStart.
        /// </summary>
        private const string C_ATTR_CIRCLE_START = "OLP_CIRCLE_START";
        /// <summary>
        /// Object parameter read by ParentWayPoint; the stored object is rewrapped on every read.
        /// </summary>
        private const string C_ATTR_PARENT_WAYPOINT = "WAYPOINT_PARENT";
        /// <summary>
        /// Object parameter written only by ParentRealLocation, which links a dummy relative-move
        /// location to the real location it was copied from.
        /// </summary>
        private const string C_ATTR_PARENT_REAL_LOCATION = "OLP_PARENT_REAL_LOCATION";
        /// <summary>
        /// Enum-bool markers that let a location count as a seam or weld without being a seam or
        /// weld location type; IsSeam, IsWeld and the seam start/end/middle/single checks all
        /// consult them.
        /// </summary>
        private const string C_ATTR_IS_DUMMY_SEAM = "OLP_IS_DUMMY_SEAM";
        /// <summary>
        /// Int parameter holding an EnumOlpUtilProcess value for dummy locations; Process uses it
        /// when the real process cannot be determined.
        /// </summary>
        private const string C_ATTR_DUMMY_PROCESS = "OLP_DUMMY_PROCESS";
        /// <summary>
        /// Flag written by RefreshPathEditor.
        /// </summary>
        private const string C_ATTR_REFRESH_DISPLAY = "OLP_DUMMY_REFRESH_DISPLAY";
        internal const string C_ATTR_DUMMY_IS_WELD = "OLP_DUMMY_IS_WELD";
        private const string C_ATTR_LAYER = "OLP_APP_LAYER";
        private const string C_ATTR_CUSTOMIZED_PROCESS_TYPE = "ProcessType";
        /// <summary>
        /// Int parameter behind ContinuousProcessLocType; holds the undefined sentinel whenever the
        /// location uses the default for its seam position.
        /// </summary>
        private const string C_ATTR_OLP_CONTINUOUS_PROCESS_LOC_TYPE = "OLP_CONTINUOUS_PROCESS_LOC_TYPE";

        /// <summary>
        /// Prefix for numbered comment parameters; comment index 2 is stored under "OLP_COMMENT_2",
        /// and C_ATTR_COMMENTS_COUNT says how many of them Comments reads.
        /// </summary>
        private const string C_ATTR_COMMENT = "OLP_COMMENT_";
        private const string C_ATTR_COMMENTS_COUNT = "OLP_COMMENTS_COUNT";

        // value names for conveyor external joints
        private const string C_ATTR_CONVEYOR_POSITION_IN_SIMULATION_FMT = "OLP_CONVEYOR{0}_POSITION_IN_SIMULATION";

        // keep track of coordinates of locations of simulated paths - multi robot attributes
        private const string C_ATTR_CARRIER_ROBOT_POSITION_IN_SIMULATION = "OLP_CARRIER_ROBOT_POSITION_IN_SIMULATION";
        /// <summary>
        /// Semicolon-separated joint values of the carrier robot and its external axes, written and
        /// read by the CarrierRobotTaught properties.
        /// </summary>
        private const string C_ATTR_CARRIER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION = "OLP_CARRIER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION";

        /// <summary>
        /// Same encoding as the carrier values, for the part-holder robot of the parent operation.
        /// </summary>
        private const string C_ATTR_PART_HOLDER_ROBOT_POSITION_IN_SIMULATION = "OLP_PART_HOLDER_ROBOT_POSITION_IN_SIMULATION";
        private const string C_ATTR_PART_HOLDER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION = "OLP_PART_HOLDER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION";

        /// <summary>
        /// Semicolon-separated list of the unsynchronised carrier joint values taught for this
        /// location.
        /// </summary>
        private const string C_ATTR_UNSYNCHRONIZED_CARRIER_JOINTS_IN_SIMULATION = "OLP_UNSYNCHRONIZED_CARRIER_JOINTS_IN_SIMULATION";

        /// <summary>
        /// Each doubled brace pair is a literal brace for string.Format, so a location whose Id is
        /// 16 yields "{{TX_LOC ID16}}".
        /// </summary>
        private const string C_STR_DOWN_SIMULATION_MARKUP_FMT = "{{{{TX_LOC ID{0}}}}}";

        // simulation view
        protected const string C_STR_SIM_PGM_VIEW_FMT = "{0} {1}{2}{3}{4}{5}{6}";

        /// <summary>
        /// Every parameter accessor delegates here with TxLocation as the target; the copy
        /// constructor shares the same handler instance.
        /// </summary>
        private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();
        /// <summary>
        /// Snapshot used by Shift, ExternalShift and RestorePosition.
        /// </summary>
        private CPositionRecorder m_positionRecorder = new CPositionRecorder();

        /// <summary>
        /// Lazily filled by ParentOperation and ParentContinuousOperation; once found they are kept
        /// for the life of this wrapper, since nothing in this class clears them. A null result is
        /// not cached, so an unsuccessful lookup repeats on each call.
        /// </summary>
        private COlpUtilRoboticOperation m_cachedParentOperation = null;
        private COlpUtilRoboticOperation m_cachedParentContinousOperation = null;
        /// <summary>
        /// Cached RRS motion type, valid only while the flag below is true; RemoveRrsMotionType
        /// clears the flag and the setter refreshes both.
        /// </summary>
        private TxRRSMotionType m_cachedRrsMotionType;
        private bool m_bCacheRrsMotionTypeIsSet = false;

        /// <summary>
        /// Explicitly assigned robot; null means GetRobot falls back to the application's robot
        /// system robot on each call.
        /// </summary>
        private COlpUtilRobot m_robot = null;

        /// <summary>
        /// Plain storage behind DummyMoveActiveInstruction.
        /// </summary>
        private IOlpUtilSimulationStep m_dummyMoveActiveInstruction = null;

        /// <summary>
        /// Creation data of the most recent paint trigger requested on this location, replaced by
        /// each CreateAndAppend paint trigger call.
        /// </summary>
        private TxRoboticTriggerCreationData m_roboticTriggerCreationData = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A null robot leaves m_robot unset, so Robot keeps resolving through the application's
        /// robot system rather than being fixed at construction.
        /// </summary>
        public COlpUtilLocation(ITxRoboticLocationOperation loc, COlpUtilApplicationLayer app, COlpUtilRobot robot = null)
            : base(loc, app)
        {
            if (robot != null)
            {
                m_robot = robot;
            }
        }

        /// <summary>
        /// Copies share the handler, position recorder, cached parent operations and robot with the
        /// source. The cached motion type, dummy move instruction and trigger creation data are not
        /// copied, so the copy reloads its motion type on first read.
        /// </summary>
        public COlpUtilLocation(COlpUtilLocation loc)
            : base(loc)
        {
            m_roboticParametersHandler = loc.m_roboticParametersHandler;
            m_positionRecorder = loc.m_positionRecorder;
            m_cachedParentOperation = loc.m_cachedParentOperation;
            m_cachedParentContinousOperation = loc.m_cachedParentContinousOperation;
            m_robot = loc.m_robot;
        }

        // generates a wrapped list for the given locations list
        // the locations are also wrapped to include the robot info
        internal static List<COlpUtilLocation> InitNewArray(TxObjectList locList, COlpUtilRobotSystem robot, COlpUtilApplicationLayer app)
        {
            // Builds one wrapper per element of locList, keeping order and count, so index i of
            // the result corresponds to index i of the input.
            int count = locList.Count;
            List<COlpUtilLocation> locations = new List<COlpUtilLocation>(count);
            for (int loc = 0; loc < count; loc++)
            {
                COlpUtilLocation l = new COlpUtilLocation(locList[loc] as ITxRoboticLocationOperation, app);
                // When the given robot system is a plain robot it is stored on the wrapper, and
                // WrapLocation receives the wrapper by reference so it can replace it with another
                // wrapper instance before it is added.
                if (robot is COlpUtilRobot)
                {
                    l.Robot = robot as COlpUtilRobot;
                    robot.WrapLocation(ref l);
                }
                else if (app.RobotSystem != null)
                {
                    // wow, the robot system isn't initialized yet - we'll need to do it once it's complete
                    app.RobotSystem.WrapLocation(ref l);
                }
                // The added wrapper is whatever WrapLocation left in l, which may be a different
                // object from the one created above.
                locations.Add(l);
            }
            return locations;
        }
        #endregion Constructors

        #region Attributes

        // Olp attributes
        // disable obsolete warnings for a block of code
#pragma warning disable 612, 618

        // types
        public virtual EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType
        {
            // Values that equal the default for the seam position are stored as the undefined
            // sentinel, so the getter reports the default. For a seam start, ON is stored as
            // undefined and OFF as the OFF value; for a seam end that is not a single seam, OFF is
            // stored as undefined and ON explicitly.
            set
            {
                // Both accessors throw for any location for which IsSeam is false, including plain
                // vias.
                if (!IsSeam)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.ContinuousProcessLocType [set] property called for a non seam location");
                }
                // store robot-independent value
                if ((IsSeamStart && value == EnumOlpUtilContinuousProcessLocType.ON) ||
                    (IsSeamEnd && !IsSeamSingle && value == EnumOlpUtilContinuousProcessLocType.OFF))
                {
                    // default should be used - clear any value
                    SetIntParameter(C_ATTR_OLP_CONTINUOUS_PROCESS_LOC_TYPE, C_INT_UNDEFINED_VALUE);
                }
                else
                {

                    // use value
                    SetIntParameter(C_ATTR_OLP_CONTINUOUS_PROCESS_LOC_TYPE, (int)value);
                }
            }
            get
            {
                if (!IsSeam)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.ContinuousProcessLocType [get] property called for a non seam location");
                }
                // An undefined stored value is replaced by the position default: ON at the start,
                // OFF at the end, DEFAULT_MIDDLE in the middle.
                int val = GetIntParameter(C_ATTR_OLP_CONTINUOUS_PROCESS_LOC_TYPE);
                if (val == C_INT_UNDEFINED_VALUE)
                {
                    // the value is not defined, so the default value should be returned
                    if (IsSeamStart)
                    {
                        return EnumOlpUtilContinuousProcessLocType.ON;
                    }
                    else if (IsSeamEnd)
                    {
                        return EnumOlpUtilContinuousProcessLocType.OFF;
                    }
                    else if (IsSeamMiddle)
                    {
                        return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;
                    }
                    // single seam will always return undefined
                }
                // When none of the position checks match, the undefined sentinel itself is cast to
                // the enum and returned.
                return (EnumOlpUtilContinuousProcessLocType)val;
            }
        }

        public virtual TxTransformation RelativeCoordinates
        {
            // Computes the taught location relative to ReframeForCoords. Before reading
            // TeachedAbsoluteLocation it puts the robot's ancillary mechanisms into the state
            // taught for this location, and afterwards it puts them back, so the result reflects
            // the taught state and not whatever posture the robot happens to be in.
            get
            {
                TxRobotExternalAxisData[] origExternals = null;
                // A rail that is not integrated into the robot needs the location's externals on
                // the robot while the taught pose is evaluated; the robot's own externals are kept
                // in origExternals and written back below.
                if (Robot.IsOnRail && Robot.RailType == EnumOlpUtilRailType.NOT_INTEGRATED)
                {
                    // below we'll call SetTaughtPoseData - prepare the robot with expected externals
                    origExternals = Robot.ExternalAxesData;
                    Robot.ExternalAxesData = TxLocation.RobotExternalAxesData;
                }

                // store the original position of carrier robot (if exists) and set its current position to the maintained state
                bool bIsCarrierRobot = false;
                // Each flag below decides both whether the ancillary robot is moved to its taught
                // state and whether the position is stored and restored around the calculation.
                if (Robot.CarrierRobot != null)
                {
                    bIsCarrierRobot = true;
                }

                // store the original position of the unsynchronized carrier joints and set their current position to the maintained state
                bool bHasUnsynchronisedJoints = false;
                if (Robot.UnsynchronisedCarrierJoints != null && Robot.UnsynchronisedCarrierJoints.Count > 0)
                {
                    bHasUnsynchronisedJoints = true;
                }

                // StorePosition is only called when at least one ancillary mechanism exists, and
                // RestorePosition below runs under the same condition, so the two stay balanced.
                bool bShouldWrapPosition = (bIsCarrierRobot || bHasUnsynchronisedJoints || PartHolderRobot != null);
                if (bShouldWrapPosition)
                {
                    Robot.StorePosition(false, false, false, bIsCarrierRobot, PartHolderRobot, bHasUnsynchronisedJoints);
                }

                if (bIsCarrierRobot)
                {
                    // Moves the carrier robot, part holder and unsynchronised joints to the values
                    // taught on this location so the reference frame is read in the taught
                    // posture.
                    m_app.JumpToLocEngine.SetCarrierRobotPosition(this);
                }

                if (PartHolderRobot != null)
                {
                    m_app.JumpToLocEngine.SetPartHolderRobotPosition(this);
                }

                if (bHasUnsynchronisedJoints)
                {
                    m_app.JumpToLocEngine.SetUnsynchronizedCarrierJointsPosition(this);
                }

                // wrap single robot
                TxTransformation taughtPosition = TeachedAbsoluteLocation;
                // compute the relative position
                TxTransformation loc = COlpUtilMath.GetRelativeTransformation(
                    ReframeForCoords.AbsoluteLocation,
                    taughtPosition);

                // The rail externals are restored before the ancillary robots, the reverse of the
                // order in which they were changed.
                if (origExternals != null)
                {
                    // restore "current" externals
                    Robot.ExternalAxesData = origExternals;
                }

                // restore the pose of the ancillary robots
                if (bShouldWrapPosition)
                {
                    // Undoes the single StorePosition made above.
                    Robot.RestorePosition();
                }

                return loc;

            }
            // Sets the location from a transformation relative to ReframeForCoords, with the same
            // temporary repositioning of rail, carrier, part holder and unsynchronised joints as
            // the getter. For a reframe frame at X=100 with no rotation and a value at X=20, the
            // location becomes X=120.
            set
            {
                TxRobotExternalAxisData[] origExternals = null;
                if (Robot.IsOnRail && Robot.RailType == EnumOlpUtilRailType.NOT_INTEGRATED)
                {
                    // below we'll call SetTaughtPoseData - prepare the robot with expected externals
                    origExternals = Robot.ExternalAxesData;
                    Robot.ExternalAxesData = TxLocation.RobotExternalAxesData;
                }

                // store the original position of carrier robot (if exists) and set its current position to the maintained state
                bool bIsCarrierRobot = false;
                if (Robot.CarrierRobot != null)
                {
                    bIsCarrierRobot = true;
                }

                // store the original position of the unsynchronized carrier joints and set their current position to the maintained state
                bool bHasUnsynchronisedJoints = false;
                if (Robot.UnsynchronisedCarrierJoints != null && Robot.UnsynchronisedCarrierJoints.Count > 0)
                {
                    bHasUnsynchronisedJoints = true;
                }

                bool bShouldWrapPosition = (bIsCarrierRobot || bHasUnsynchronisedJoints || PartHolderRobot != null);
                if (bShouldWrapPosition)
                {
                    Robot.StorePosition(false, false, false, bIsCarrierRobot, PartHolderRobot, bHasUnsynchronisedJoints);
                }

                if (bIsCarrierRobot)
                {
                    m_app.JumpToLocEngine.SetCarrierRobotPosition(this);
                }

                if (PartHolderRobot != null)
                {
                    m_app.JumpToLocEngine.SetPartHolderRobotPosition(this);
                }

                if (bHasUnsynchronisedJoints)
                {
                    m_app.JumpToLocEngine.SetUnsynchronizedCarrierJointsPosition(this);
                }

                // wrap the single robot
                TxTransformation absolute = ReframeForCoords.AbsoluteLocation * value;
                // Goes through the AbsoluteLocation setter, so a real weld point keeps its offset
                // from the location.
                AbsoluteLocation = absolute;

                // also set the taught position, if truly taught
                TxFrame frame = TeachedReferenceFrame;
                // When a teach reference frame exists, the taught relative position is recomputed
                // from the same absolute result, keeping the two representations consistent;
                // without one the taught position is left as it was.
                if (frame != null)
                {
                    TeachedRelativePosition = COlpUtilMath.GetRelativeTransformation(frame.AbsoluteLocation, absolute);
                }

                if (origExternals != null)
                {
                    // restore "current" externals
                    Robot.ExternalAxesData = origExternals;
                }

                // restore the pose of the ancillary robots
                if (bShouldWrapPosition)
                {
                    Robot.RestorePosition();
                }
            }
        }

        /// <summary>
        /// Null when the process type is not customized or when the motion services call fails for
        /// any reason; a MissingMethodException is additionally reported as the installed
        /// controller not matching.
        /// </summary>
        public virtual List<string> ConnectedCustomizedDataTypes
        {
            get
            {
                if (!IsCustomized)
                {
                    return null;
                }
                try
                {
                    return OlpMotionCommandServices_GetConnectedDataTypes();
                }
                catch (Exception e)
                {
                    if (e is MissingMethodException)
                    {
                        m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, e.Message);
                    }
                    return null;
                }
            }
        }

        #endregion Attributes

        #region Methods

        #region wrapped class accessors

        // so functions defined in this class could easily access wrapped class methods.
        public ITxRoboticLocationOperation TxLocation
        {
            // Typed view of m_txObject; every parameter, command and externals accessor goes
            // through it.
            get
            {
                return m_txObject as ITxRoboticLocationOperation;
            }
        }

        #endregion

        #region properties of COlpUtilTxObject

        /// <summary>
        /// Renaming a real weld location also renames its weld point; dummy welds are skipped
        /// because they have no weld point to rename.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;

                // set the name of weld point as well (if present)
                if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
                {
                    // IsWeld with IsDummyWeld not TRUE can only hold for a
                    // TxWeldLocationOperation, so this cast yields a non-null operation.
                    TxWeldPoint wp = (TxLocation as TxWeldLocationOperation).WeldPoint;
                    if (wp != null)
                    {
                        wp.Name = value;
                    }
                }
            }
        }

        #endregion

        #region Absolute, teached and relative locations
        /// <summary>
        /// Getter reads the wrapped object's absolute location; the setter also keeps a real weld
        /// point at the same offset from the location and mirrors the value into a weld location's
        /// projected location.
        /// </summary>
        public TxTransformation AbsoluteLocation
        {
            get
            {
                // why cannot set the frame before it was visited!
                return (m_txObject as ITxLocatableObject).AbsoluteLocation;
            }
            set
            {
                ITxLocatableObject locatableObj = (m_txObject as ITxLocatableObject);

                // Compute the delta between WP location and RC location if
                // the location is a Weld Spot - RC can move but the WP must stay
                TxTransformation wpDelta = null;
                // The weld point offset is captured as a pure translation in the location's own
                // frame before moving, so after the move the weld point ends at that same offset
                // along the new location's axes, with the location's new orientation.
                if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
                {
                    wpDelta = new TxTransformation(WeldPointDelta, new TxVector(), TxTransformation.TxRotationType.rpyXYZ);
                }

                // TR 30474 - This try catch sections protects OLP when we try to set the AbsoluteLocation of RC with close to singularity
                // values to a location that is attached to a CompoundEquipment
                try
                {
                    // TR 30680 - Compare the matrices and change location only if the new location is different from the current
                    if (!COlpUtilMath.AreMatricesEqual(locatableObj.AbsoluteLocation, value))
                    {
                        // Writing is skipped when the new matrix equals the current one. Any
                        // exception from this write or the projected location write is caught by
                        // the empty catch below, leaving the location where it was while the weld
                        // point step still runs.
                        locatableObj.AbsoluteLocation = value;

                        // Weld locations keep their projected location equal to the absolute
                        // location.
                        if (m_txObject is TxWeldLocationOperation)
                        {
                            (m_txObject as TxWeldLocationOperation).ProjectedLocation = value;
                        }
                    }
                }
                catch
                {
                }

                // Copy back the stored value of WP Location to keep WP where it was
                if (wpDelta != null)
                {
                    // Rebuilds the weld point location from the new location and the captured
                    // offset; a missing weld point makes the setter do nothing.
                    WeldPointAbsoluteLocation = value * wpDelta;
                }
            }
        }

        /// <summary>
        /// Both accessors throw for any location that is not a weld location operation, which
        /// includes dummy welds; the getter returns null and the setter does nothing when no weld
        /// point is attached.
        /// </summary>
        public TxTransformation WeldPointAbsoluteLocation
        {
            get
            {
                TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
                if (txOperation == null)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.WeldPointAbsoluteLocation[get] called on a non weld location");
                }

                TxWeldPoint wp = txOperation.WeldPoint;
                if (wp != null)
                {
                    return wp.AbsoluteLocation;
                }
                return null;
            }
            set
            {
                TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
                if (txOperation == null)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.WeldPointAbsoluteLocation[set] called on a non weld location");
                }

                TxWeldPoint wp = txOperation.WeldPoint;
                if (wp != null)
                {
                    wp.AbsoluteLocation = value;
                }
            }
        }

        /// <summary>
        /// Frame that the taught relative position is expressed in: the parent non-seam operation's
        /// teach frame first, the robot tool frame for RTCP locations second, otherwise null, which
        /// callers treat as the base frame.
        /// </summary>
        public TxFrame TeachedReferenceFrame
        {
            get
            {
                TxFrame frame = null;

                COlpUtilRoboticOperation op = ParentNonSeamOperation;
                if (op != null)
                {
                    frame = op.TeachedReferenceFrame;
                }
                if (frame == null && IsRtcp)
                {
                    frame = Robot.Toolframe;
                }
                return frame;
            }
        }

        /// <summary>
        /// Taught absolute location, resolved from the best available source: a valid taught joint
        /// pose, then the stored relative position in the teach frame, then the plain current
        /// absolute location.
        /// </summary>
        public TxTransformation TeachedAbsoluteLocation
        {
            get
            {
                // get the taught position of the location
                TxTransformation pos;
                // Passing true validates the taught pose and clears it from the location when
                // invalid, so this read can change the location.
                TxPoseData poseData = CheckGetTaughtPoseData(true);
                if (poseData != null)
                {
                    // remember the current pose
                    Robot.StorePosition(true, false, true);

                    // set the current position - 9829
                    m_app.JumpToLocEngine.SetExternalsAndConveyors(this, true);

                    // set the position, revert the locations so we don't interfere with editing
                    Robot.CurrentPose = poseData;
                    // Both branches call Robot.RestorePosition once, balancing the store above.
                    // The RTCP branch measures the tool against the reframe object while the robot
                    // stands in the taught pose, restores the robot, and then reapplies that
                    // offset to the reframe object's current location.
                    if (IsRtcp)
                    {
                        // relative tool - reframe with the tcp in robot flange
                        COlpUtilWorkToolOrFrame wtof = WorkToolOrMountedWorkpieceFrame;
                        // Falls back to the inherited tool or mounted workpiece frame when the
                        // location defines none itself.
                        if (wtof == null)
                        {
                            wtof = ImplicitWorkToolOrMountedWorkpieceFrame;
                        }

                        TxTransformation wtofLoc = wtof.AbsoluteLocation;  // absolue tool frame location

                        // Compute the relative matrix between wtof and the real location of the reframe object
                        TxTransformation toolRelativeTransformation = COlpUtilMath.GetRelativeTransformation(ReframeForCoords.AbsoluteLocation, wtofLoc);

                        // Restoring before reading the reframe again means the result follows
                        // where the reframe object is now, not where it was in the taught pose.
                        Robot.RestorePosition();
                        pos = ReframeForCoords.AbsoluteLocation * toolRelativeTransformation;
                    }
                    else
                    {
                        // absolute tool
                        // TR 29767 - If work tool is NULL and we're not in RTCP then use RRSToolFrame instead of TCPF.aught
                        COlpUtilWorkToolOrFrame toolOrFrame = WorkToolOrRrsToolFrame;
                        // Fallback chain: explicit work tool or RRS tool frame, the inherited one,
                        // and finally the robot's TCPF, so toolOrFrame is never null when read
                        // below.
                        if (toolOrFrame == null)
                        {
                            toolOrFrame = ImplicitWorkToolOrRrsToolFrame;
                        }
                        if (toolOrFrame == null)
                        {
                            toolOrFrame = new COlpUtilWorkToolOrFrame(Robot, Robot.TCPF);
                        }
                        // In the absolute branch the tool location is read while the robot is
                        // still in the taught pose, and only then restored.
                        pos = toolOrFrame.AbsoluteLocation;
                        Robot.RestorePosition();
                    }
                }
                // if not taught or failed, try using the relative position in the reference frame
                else
                {
                    TxTransformation relativePos = TeachedRelativePosition;
                    // The stored relative position is multiplied by the teach frame's current
                    // location; with no teach frame it is used as it stands, as an absolute value.
                    if (relativePos != null)
                    {
                        TxFrame frame = this.TeachedReferenceFrame;
                        if (frame != null)
                        {
                            // calculate the absolute position from it
                            pos = frame.AbsoluteLocation * relativePos;
                        }
                        else
                        {
                            // assume the base frame
                            pos = relativePos;
                        }
                    }
                    else
                    {
                        // last resort - use plain dirty absolute position (will only affect RTCP locations)
                        pos = this.AbsoluteLocation;
                    }
                }
                return pos;
            }
        }

        #endregion

        #region associated operations

        /// <summary>
        /// Walks up the ordered compound operations and wraps the first weld operation found;
        /// nothing is cached, so each call wraps again.
        /// </summary>
        public COlpUtilRoboticOperation ParentWeldOperation
        {
            get
            {
                for (ITxRoboticOrderedCompoundOperation parent = m_txObject.Collection as ITxRoboticOrderedCompoundOperation; parent != null; parent = parent.Collection as ITxRoboticOrderedCompoundOperation)
                {
                    ITxWeldOperation weldOp = parent as ITxWeldOperation;
                    if (weldOp != null)
                    {
                        return COlpUtilOperation.WrapOperation(weldOp, m_app) as COlpUtilRoboticOperation;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// For continuous seam locations the relevant operation is the enclosing continuous
        /// operation rather than the seam operation that directly contains them.
        /// </summary>
        public COlpUtilRoboticOperation ParentNonSeamOperation
        {
            get
            {
                return ((TxLocation as TxRoboticSeamLocationOperation) != null) ? ParentContinuousOperation : ParentOperation;
            }
        }

        /// <summary>
        /// Returns the nearest enclosing continuous operation and caches it; when there is none,
        /// null is returned and the ancestor walk repeats on the next call.
        /// </summary>
        public COlpUtilRoboticOperation ParentContinuousOperation
        {
            get
            {
                if (m_cachedParentContinousOperation == null)
                {
                    for (ITxOrderedCompoundOperation parent = m_txObject.Collection as ITxOrderedCompoundOperation; parent != null; parent = parent.Collection as ITxOrderedCompoundOperation)
                    {
                        if (parent is ITxContinuousOperation)
                        {
                            m_cachedParentContinousOperation = COlpUtilOperation.WrapOperation(parent, m_app) as COlpUtilRoboticOperation;
                            break;
                        }
                    }
                }
                return m_cachedParentContinousOperation;
            }
        }

        /// <summary>
        /// Only the direct collection is considered; a location whose collection is not an ordered
        /// compound operation gets null, which is not cached.
        /// </summary>
        public COlpUtilRoboticOperation ParentOperation
        {
            get
            {
                if (m_cachedParentOperation == null)
                {
                    ITxOrderedCompoundOperation parent = m_txObject.Collection as ITxOrderedCompoundOperation;
                    if (parent == null)
                    {
                        return null;
                    }
                    m_cachedParentOperation = COlpUtilOperation.WrapOperation(parent, m_app) as COlpUtilRoboticOperation;
                }
                return m_cachedParentOperation;
            }
        }

        /// <summary>
        /// Reflects only whether configuration data is present, not whether a taught joint pose is
        /// stored.
        /// </summary>
        public bool IsTeached
        {
            get
            {
                return ConfigurationData != null;
            }
        }

        /// <summary>
        /// Any exception from the motion command services makes the location count as not
        /// customized.
        /// </summary>
        public bool IsCustomized
        {
            get
            {
                try
                {
                    return OlpMotionCommandServices_IsProcessTypeCustomized;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Resolution order: the pose target, when its name resolves, wins; then a valid taught
        /// pose; otherwise the robot's inverse solution for this location with the stored
        /// configuration forced.
        /// </summary>
        public TxPoseData JointCoordinates
        {
            get
            {
                // if a target name is defined (i.e. the location was inserted from a LRS) use it
                if (PoseTargetName != null)
                {
                    return PoseTargetData;
                }

                // try and work out the position from its TCP location and configuration
                TxPoseData poseData = CheckGetTaughtPoseData(true);
                // The validity check above may clear an invalid taught pose, in which case this
                // read falls through to the computed pose.
                if (poseData != null)
                {
                    return poseData;
                }
                TxJumpToLocationStatus bStatus;
                // ForceConfiguration makes the jump use this location's configuration data rather
                // than any solution the robot finds.
                TxJumpToLocationData jumpData = m_app.JumpToLocEngine.CreateDefaultJumpToLocationData();
                jumpData.ForceConfiguration = true;
                return Robot.GetRobotPose(this, ConfigurationData, jumpData, out bStatus);
            }
            // Teaches the location from a joint pose: moves the robot to the pose, places the
            // location at the resulting tool position, derives configuration data, stores the
            // taught pose when required, then restores the robot. A null value does nothing.
            set
            {
                // Stores every ancillary mechanism position, because moving the robot and its
                // externals below may drag them along; RestorePosition at the end undoes this.
                if (value != null)
                {
                    // store the config of all the extra robots IF ANY
                    Robot.StorePosition(true, true, true, true, PartHolderRobot, true);
                    // set current position
                    Robot.CurrentPose = value;

                    // An RTCP location is only moved, and attached to the tool frame, when it has
                    // a work tool or mounted workpiece frame; otherwise its location is left as it
                    // was while the configuration is still taught.
                    if (IsRtcp)
                    {
                        // relative tool - reframe with the tcp in robot flange
                        if (WorkToolOrMountedWorkpieceFrame != null)
                        {
                            m_app.JumpToLocEngine.SetExternalsAndConveyors(this, false);
                            AbsoluteLocation = WorkToolOrMountedWorkpieceFrame.AbsoluteLocation;
                            AttachTo(Robot.Toolframe);
                        }
                    }
                    else
                    {
                        // absolute tool
                        m_app.JumpToLocEngine.SetTCPF(this, true);
                        m_app.JumpToLocEngine.SetExternalsAndConveyors(this, false);
                        AbsoluteLocation = Robot.TCPF.AbsoluteLocation;
                    }

                    // TeachConfiguration goes through the ConfigurationData setter, which with
                    // AlwaysStoreTaughtPose already stores a taught pose taken from the
                    // JointCoordinates getter; the store below then writes value itself.
                    TeachConfiguration(value);

                    // taught always or defined by motion type - store pose data
                    if(Robot.AlwaysStoreTaughtPose || Robot.TxRobot.IsPoseWristSingular(value))
                    {
                        SetTaughtPoseData(value, false);
                    }

                    // restore previous coordinates
                    Robot.RestorePosition();
                }
            }
        }

        /// <summary>
        /// Location relative to TeachedReferenceFrame, kept as a transformation parameter; null
        /// means never taught that way.
        /// </summary>
        public TxTransformation TeachedRelativePosition
        {
            get
            {
                return GetTransformationParameter(C_ATTR_POSITION_IN_SIMULATION);
            }
            set
            {
                SetTransformationParameter(C_ATTR_POSITION_IN_SIMULATION, value);
            }
        }

        #region Access Triggers
        /// <summary>
        /// Locations that cannot carry robotic triggers report zero.
        /// </summary>
        public int NumRoboticTriggers
        {
            get
            {
                ITxRoboticTriggerParentLocation trigParLoc = m_txObject as ITxRoboticTriggerParentLocation;
                if (trigParLoc == null)
                {
                    return 0;
                }
                return trigParLoc.AllRoboticTriggers.Count;
            }
        }

        /// <summary>
        /// Wraps each trigger anew on every call, in the order the location enumerates them; an
        /// empty array when the location cannot carry triggers.
        /// </summary>
        public COlpUtilRoboticTrigger[] RoboticTriggers
        {
            get
            {
                ITxRoboticTriggerParentLocation trigParLoc = m_txObject as ITxRoboticTriggerParentLocation;
                if (trigParLoc == null)
                {
                    return new COlpUtilRoboticTrigger[0];
                }

                // The array is sized from NumRoboticTriggers, which reads the same trigger list,
                // so the fill loop matches its length.
                COlpUtilRoboticTrigger[] trigs = new COlpUtilRoboticTrigger[NumRoboticTriggers];
                int index = 0;

                foreach (ITxRoboticTrigger t in trigParLoc.AllRoboticTriggers)
                {
                    trigs[index++] = COlpUtilRoboticTrigger.WrapTrigger(t, m_app);
                }
                return trigs;
            }
        }
        #endregion

        #region Access Externals

        public int NumExtAxes
        {
            get
            {
                if (TxLocation.RobotExternalAxesData == null)
                {
                    return 0;
                }
                return TxLocation.RobotExternalAxesData.Length;
            }
        }

        #endregion

        #region Position Number

        /// <summary>
        /// One-based position within the parent non-seam operation's location list; index 0 gives
        /// 1. Without a parent operation the undefined sentinel is returned.
        /// </summary>
        public virtual int PositionNumber
        {
            get
            {
                COlpUtilRoboticOperation op = ParentNonSeamOperation;
                if (op != null)
                {
                    return op.LocationList.GetLocationIndex(this) + 1;
                }
                return C_INT_UNDEFINED_VALUE;
            }
        }

        /// <summary>
        /// Unlike PositionNumber, the weld index is returned as the location list computes it, with
        /// no offset added.
        /// </summary>
        public virtual int WeldPositionNumber
        {
            get
            {
                COlpUtilRoboticOperation op = ParentNonSeamOperation;
                if (op != null)
                {
                    return op.LocationList.GetWeldLocationIndex(this);
                }
                return C_INT_UNDEFINED_VALUE;
            }
        }

        #endregion

        #region COlpUtilObjectWithCommands

        #region Merged fix from service pack of TX V11.1
        // merged code from V10.2 SP4
        public virtual bool IsMultiRobotSynchronized
        {
            // Always false for this class; derived wrappers may override it.
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Builds a wrapper for every command just to count them; HasCommands answers presence
        /// without wrapping.
        /// </summary>
        public virtual int OlpCommandsCount
        {
            get
            {
                return RoboticCommands.Length;
            }
        }

        public ITxLocatableObject AttachmentParent
        {
            get
            {
                return (m_txObject as ITxLocatableObject).AttachmentParent;
            }
        }

        public ITxLocatableObject WeldPointAttachmentParent
        {
            get
            {
                TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
                if (txOperation == null)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.WeldPointAttachmentParent[get] called on a non weld location");
                }

                TxWeldPoint wp = txOperation.WeldPoint;
                if (wp != null)
                {
                    return wp.AttachmentParent;
                }
                return null;
            }
        }

        /// <summary>
        /// This and the following typed accessors delegate to the parameters handler with this
        /// location as the target; the typed pairs are expected to be used with the same type for
        /// the same parameter name.
        /// </summary>
        public string GetStringParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetStringParameter(TxLocation, parameterName);
        }
        public void SetStringParameter(string parameterName, string parameterVal)
        {
            m_roboticParametersHandler.SetStringParameter(TxLocation, parameterName, parameterVal);
        }

        public double GetDoubleParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetDoubleParameter(TxLocation, parameterName);
        }
        public void SetDoubleParameter(string parameterName, double parameterVal)
        {
            m_roboticParametersHandler.SetDoubleParameter(TxLocation, parameterName, parameterVal);
        }

        public int GetIntParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetIntParameter(TxLocation, parameterName);
        }
        public void SetIntParameter(string parameterName, int parameterVal)
        {
            m_roboticParametersHandler.SetIntParameter(TxLocation, parameterName, parameterVal);
        }

        public Boolean GetBoolParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetBoolParameter(TxLocation, parameterName);
        }
        public void SetBoolParameter(string parameterName, Boolean parameterVal)
        {
            m_roboticParametersHandler.SetBoolParameter(TxLocation, parameterName, parameterVal);
        }

        /// <summary>
        /// Stored as an int: the undefined sentinel maps to UNDEFINED, zero or negative to OFF, and
        /// any positive value to ON, so a stored 5 reads as ON and -3 as OFF. The sentinel is
        /// checked first, so it never reads as OFF.
        /// </summary>
        public EnumOlpUtilOnOff GetEnumOlpUtilOnOffParameter(string parameterName)
        {
            int val = GetIntParameter(parameterName);
            if (val == C_INT_UNDEFINED_VALUE)
            {
                return EnumOlpUtilOnOff.UNDEFINED;
            }
            else if (val <= 0)
            {
                return EnumOlpUtilOnOff.OFF;
            }
            else
            {
                return EnumOlpUtilOnOff.ON;
            }
        }

        /// <summary>
        /// ON is written as 1, OFF as 0; UNDEFINED, and any enum value not listed, writes the
        /// undefined sentinel.
        /// </summary>
        public void SetEnumOlpUtilOnOffParameter(string parameterName, EnumOlpUtilOnOff parameterVal)
        {
            int val = C_INT_UNDEFINED_VALUE;
            switch (parameterVal)
            {
                case EnumOlpUtilOnOff.ON:
                     val = 1;
                    break;

                case EnumOlpUtilOnOff.OFF:
                     val = 0;
                    break;

                case EnumOlpUtilOnOff.UNDEFINED:
                    break;
            }
            
            SetIntParameter(parameterName, val);
        }

        public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetEnumOlpUtilBoolParameter(TxLocation, parameterName);
        }
        public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
        {
            m_roboticParametersHandler.SetEnumOlpUtilBoolParameter(TxLocation, parameterName, parameterVal);
        }


        public ITxObject GetObjParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetObjParameter(TxLocation, parameterName);
        }
        public void SetObjParameter(string parameterName, ITxObject parameterVal)
        {
            m_roboticParametersHandler.SetObjParameter(TxLocation, parameterName, parameterVal);
        }

        public TxTransformation GetTransformationParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetTransformationParameter(TxLocation, parameterName);
        }
        public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
        {
            m_roboticParametersHandler.SetTransformationParameter(TxLocation, parameterName, parameterVal);
        }

        public TxVector GetVectorParameter(string parameterName)
        {
            return m_roboticParametersHandler.GetVectorParameter(TxLocation, parameterName);
        }
        public void SetVectorParameter(string parameterName, TxVector parameterVal)
        {
            m_roboticParametersHandler.SetVectorParameter(TxLocation, parameterName, parameterVal);
        }

        /// <summary>
        /// The location's raw parameter list, used by CopyParameters to enumerate and copy
        /// parameters.
        /// </summary>
        public ArrayList Parameters
        {
            get
            {
                return TxLocation.Parameters;
            }
        }

        /// <summary>
        /// Returns a list of commands (TxRoboticCommand). Deprecated from V10. Use RoboticCommands instead.
        /// </summary>
        [Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.")]
        public TxObjectList Commands
        {
            get
            {
                return TxLocation.Commands;
            }
        }
        
        /// <summary>
        /// Returns a list of commands (COlpUtilRoboticCommand)
        /// </summary>
        public COlpUtilRoboticCommand[] RoboticCommands
        {
            // Each command in the location's list is cast to TxRoboticCommand and wrapped with
            // this location as its owner; the wrappers are new on every call.
            get
            {
                TxObjectList oCommands = TxLocation.Commands;
                COlpUtilRoboticCommand[] cmds = new COlpUtilRoboticCommand[oCommands.Count];
                int idx = 0;
                // The array keeps the location's command order, so index i here matches
                // GetCommandAt(i).
                foreach (TxRoboticCommand txCommand in oCommands)
                {
                    cmds[idx++] = new COlpUtilRoboticCommand(txCommand, m_app, this);
                }
                return cmds;
            }
        }

        /// <summary>
        /// A null or empty command list both count as having no commands.
        /// </summary>
        public bool HasCommands
        {
            get 
            {
                TxObjectList oCommands = TxLocation.Commands;
                if (oCommands == null || oCommands.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Deletes each command through RemoveCommand, which skips nulls.
        /// </summary>
        public void ClearCommands()
        {
            TxObjectList oCommands = TxLocation.Commands;
            foreach (TxRoboticCommand txCommand in oCommands)
            {
                RemoveCommand(txCommand);
            }
        }

        /// <summary>
        /// Creates a plain text command at the end of the command list; returns null when the
        /// location does not create one.
        /// </summary>
        public COlpUtilRoboticCommand AppendCommand(string strCommand)
        {
            TxRoboticCommandCreationData creationData = new TxRoboticCommandCreationData(strCommand);
            TxRoboticCommand oTxCommand = TxLocation.CreateCommand(creationData);
            COlpUtilRoboticCommand oCommand = null;
            if (oTxCommand != null)
            {
                oCommand = new COlpUtilRoboticCommand(oTxCommand, m_app, this);
            }
            return oCommand;
        }

        /// <summary>
        /// Append a command to the location, which mirrors another OLP command attributes.
        /// Can be used to copy a an OLP command to a new OLP command.
        /// </summary>
        /// <param name="command">a command to copy its attributes and append to the location</param>
        /// <returns>the newly created command on this location</returns>
        public COlpUtilRoboticCommand AppendCommand(COlpUtilRoboticCommand command)
        {
            // Copies a command onto this location. Composite and customized commands are rebuilt
            // from their elements, plain commands from their text. Creation exceptions for
            // composites are reported and yield null.
            COlpUtilRoboticCommand OlpCommand = null;

            // Customized commands are built as composite commands; their customized name is set as
            // the composite's name before creation.
            if (command.IsComposite || command.IsCustomizedCommand)
            {
                TxRoboticCompositeCommandCreationData data = new TxRoboticCompositeCommandCreationData(command.CompositeCommandElements);
                if (command.IsCustomizedCommand)
                {
                    data.Name = command.CustomizedCommandName;
                }
                try
                {
                    OlpCommand = new COlpUtilRoboticCommand(TxLocation.CreateCompositeCommand(data), m_app, this);
                }
                catch (Exception ex)
                {
                    m_app.ReportError("EXCEPTION", ex.Message);
                    return null;
                }
            }
            else
            {
                // Plain commands are recreated from their text through the string overload.
                OlpCommand = AppendCommand(command.Text);
            }

            // resolve customized command properties
            if (OlpCommand != null && command.IsCustomizedCommand)
            {
                OlpCommand.CustomizedCommandId = command.CustomizedCommandId;
                OlpCommand.CustomizedCommandDialogName = command.CustomizedCommandDialogName;
            }

            return OlpCommand;
        }

        /// <summary>
        /// Append and insert a command to a particular location.
        /// </summary>
        /// <param name="idx">the desired index of the command</param>
        /// <param name="strCommand">the command</param>
        /// <returns>the newly created command on this location</returns>
        public COlpUtilRoboticCommand InsertCommandAt(int idx, string strCommand)
        {
            // Commands can only be created at the end, so insertion appends first and then moves
            // the last command to idx.
            COlpUtilRoboticCommand newCommand = AppendCommand(strCommand);

            MoveLastCommandAt(idx);

            return newCommand;
        }

        public COlpUtilRoboticCommand InsertCommandAt(int idx, COlpUtilRoboticCommand oRoboticCommand)
        {
            COlpUtilRoboticCommand newCommand = AppendCommand(oRoboticCommand);

            MoveLastCommandAt(idx);

            return newCommand;
        }

        public COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName,
                                            TxRoboticCompositeCommandCreationData oDataCommand)
        {

            // The new creation data starts from the given data's elements, and the customized name
            // becomes the composite's name.
            TxRoboticCompositeCommandCreationData data = new TxRoboticCompositeCommandCreationData(oDataCommand.Elements);
            data.Name = sCustomizedCommandName;


            // Adds an element of type "CustomizedOLPName" carrying the name unless one is already
            // among the elements, so the created command always holds its customized name.
            bool bFound = false;
            foreach ( TxRoboticCompositeCommandElement elem in oDataCommand.Elements) 
            {
                if (elem.Type == "CustomizedOLPName")
                {
                    bFound = true;
                    break;
                }
            }
            if (!bFound)
            {
                ArrayList lstElements = data.Elements;
                TxRoboticCompositeCommandStringElement oElem = new TxRoboticCompositeCommandStringElement(sCustomizedCommandName);
                oElem.Type = "CustomizedOLPName";
                lstElements.Add(oElem);
                data.Elements = lstElements;
            }
            // Creation exceptions are reported through the application and turn into a null
            // result.
            try
            {
                return new COlpUtilRoboticCommand(TxLocation.CreateCompositeCommand(data), m_app, this);
            }
            catch (Exception ex)
            {
                m_app.ReportError("EXCEPTION", ex.Message);
                return null;
            }
        }

        public COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName,
                                            TxRoboticCompositeCommandCreationData oDataCommand)
        {
            // The move runs only when creation succeeded.
            COlpUtilRoboticCommand newCustomizedCommand = AppendCustomizedCommand(sCustomizedCommandName,oDataCommand);

            if (newCustomizedCommand != null)
            {
                MoveLastCommandAt(idx);
            }
            return newCustomizedCommand;
        }

        
        public COlpUtilRoboticCommand AppendCompositeCommand(params object[] args)
        {
            // Accepts loose values and ArrayLists; ArrayList arguments are flattened one level.
            // For ("MOVE", 3, list of 2.5 and true) the synthetic array holds four values. A null
            // argument throws at GetType.
            int count = 0;
            foreach (object obj in args)
            {
                if(obj.GetType().Equals(typeof(ArrayList)))
                {
                    count += (obj as ArrayList).Count;
                }
                else
                {
                    count++;
                }
            }

            object[] syntheticArgs = new object[count];
            int index = 0;
            foreach (object obj in args)
            {
                if (obj.GetType().Equals(typeof(ArrayList)))
                {
                    for (int i = 0; i < (obj as ArrayList).Count; i++)
                    {
                        syntheticArgs[index] = (obj as ArrayList)[i];
                        index++;
                    }
                }
                else
                {
                    syntheticArgs[index] = obj;
                    index++;
                }
            }       

            ArrayList arrayList = new ArrayList();

            foreach (object arg in syntheticArgs)
            {
                Type t = arg.GetType();
                // ITxObject is tested first; otherwise the exact runtime type selects the element
                // kind. Values of any other type, such as float or long, are dropped without an
                // element.
                if (arg is ITxObject)
                {
                    TxRoboticCompositeCommandTxObjectElement oElem = new TxRoboticCompositeCommandTxObjectElement(arg as ITxObject);
                    arrayList.Add(oElem);
                }
                else if (t.Equals(typeof(string)))
                {
                    TxRoboticCompositeCommandStringElement oElem = new TxRoboticCompositeCommandStringElement(arg as string);
                    arrayList.Add(oElem);
                }
                else if (t.Equals(typeof(int)))
                {
                    TxRoboticCompositeCommandIntElement oElem = new TxRoboticCompositeCommandIntElement((int)arg);
                    arrayList.Add(oElem);
                }
                else if (t.Equals(typeof(double)))
                {
                    TxRoboticCompositeCommandDoubleElement oElem = new TxRoboticCompositeCommandDoubleElement((double)arg);
                    arrayList.Add(oElem);
                }
                else if (t.Equals(typeof(bool)))
                {
                    TxRoboticCompositeCommandBoolElement oElem = new TxRoboticCompositeCommandBoolElement((bool)arg);
                    arrayList.Add(oElem);
                }
                else if (t.Equals(typeof(TxTransformation)))
                {
                    TxRoboticCompositeCommandTransformationElement oElem = new TxRoboticCompositeCommandTransformationElement(arg as TxTransformation);
                    arrayList.Add(oElem);
                }
            }

            // Unlike the customized path, creation exceptions here are not caught.
            TxRoboticCompositeCommandCreationData data = new TxRoboticCompositeCommandCreationData(arrayList);
            return new COlpUtilRoboticCommand(TxLocation.CreateCompositeCommand(data), m_app, this);
        }

        public COlpUtilRoboticCommand InsertCompositeCommandAt(int idx, params object[] args)
        {
            COlpUtilRoboticCommand newCommand = AppendCompositeCommand(args);

            MoveLastCommandAt(idx);

            return newCommand;
        }

        /// <summary>
        /// A null command is ignored, which lets RemoveCommandAt pass the result of a failed lookup
        /// straight through.
        /// </summary>
        public void RemoveCommand(TxRoboticCommand command)
        {
            if (command != null)
            {
                command.Delete();
            }
        }

        /// <summary>
        /// Any exception while fetching the command turns into null, so an out-of-range index does
        /// nothing.
        /// </summary>
        public void RemoveCommandAt(int idx)
        {
            TxRoboticCommand trCommand = null;
            try
            {
                trCommand = TxLocation.GetCommandAt(idx);
            }
            catch
            {
                trCommand = null;
            }

            RemoveCommand(trCommand);
        }

        /// <summary>
        /// Moves the command at idx one place earlier by placing it after the command two places
        /// before it. With commands A, B, C, D and idx 3, D is placed after B, giving A, B, D, C.
        /// For idx 1 no earlier command exists and null is passed as the target.
        /// </summary>
        public void MoveCommandUp(int idx)
        {
            if (idx >= 1 && idx < TxLocation.Commands.Count)
            {
                TxRoboticCommand commandAt = TxLocation.GetCommandAt(idx);
                int prevIdx = idx - 2;

                TxRoboticCommand prevAt = null; //this is the command to move this command after

                if (prevIdx >= 0)
                {
                    prevAt = TxLocation.GetCommandAt(prevIdx);
                }

                if (commandAt != null)
                {
                    TxLocation.MoveCommandAfter(commandAt, prevAt); // move this command after the previous command
                }
            }
        }

        /// <summary>
        /// Swaps the command at idx with the next one by placing it after that next command; the
        /// last index is out of range and does nothing.
        /// </summary>
        public void MoveCommandDown(int idx)
        {
            if (idx >= 0 && idx < TxLocation.Commands.Count - 1)
            {
                TxRoboticCommand thisCommandAt = TxLocation.GetCommandAt(idx);
                TxRoboticCommand nextCommandAt = TxLocation.GetCommandAt(idx + 1);

                if (thisCommandAt != null && nextCommandAt != null)
                {
                    TxLocation.MoveCommandAfter(thisCommandAt, nextCommandAt); // move this command after the NEXT command
                }
            }
        }

        #endregion COlpUtilObjectWithCommands

        #region COlpUtilMotionParametrizableObject

        /// <summary>
        /// The same wrapped location, exposed as an operation for the motion-parametrizable
        /// interface.
        /// </summary>
        public ITxOperation TxOperation
        {
            get
            {
                return TxLocation;
            }
        }

        // generic locations type (weld, seam...)
        public bool IsWeld
        {
            get
            {
                // A dummy weld marker counts as a weld even when the location type is not a weld
                // location.
                if (IsDummyWeld == EnumOlpUtilBool.TRUE)
                {
                    return true;
                }
                return (m_txObject as TxWeldLocationOperation != null);
            }
        }

        /// <summary>
        /// Continuous seam locations always count as seams; other location types only when flagged
        /// as dummy seams.
        /// </summary>
        public bool IsSeam
        {
            get
            {
                // continuous segment is allways a seam, no need to check
                if ((TxLocation as TxRoboticSeamLocationOperation) != null)
                {
                    return true;
                }
                // valid dummy location 
                if (IsDummySeam == EnumOlpUtilBool.TRUE)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Used for seam locations only, returns if this location is the first seam location within the seam operation
        /// </summary>
        public bool IsSeamStart
        {
            get
            {
                // A continuous seam location starts the seam when it is its parent operation's
                // first location.
                if ((TxLocation as TxRoboticSeamLocationOperation) != null)
                {
                    // continuous
                    COlpUtilRoboticOperation parentSeamOperation = ParentOperation;
                    if (parentSeamOperation == null)
                    {
                        return false;
                    }
                    return Equals(parentSeamOperation.FirstLocation);
                }


                // A dummy seam starts a run of seams when the previous location is missing or not
                // a seam. In the sequence via, S1, S2, via, S1 is the start.
                if (IsDummySeam != EnumOlpUtilBool.TRUE)
                {
                    return false;
                }

                // 5721 - Fast seam location is a start if it's previous is not a seam
                COlpUtilRoboticOperation parentOp = ParentOperation;
                if (parentOp == null)
                {
                    return false;
                }
                COlpUtilLocation prevLoc = parentOp.GetPreviousLocation(this);
                if (prevLoc == null || ! prevLoc.IsSeam)
                {
                    return true;
                }

                return false;

            }
        }

        /// <summary>
        /// Used for seam locations only, returns if this location is the last seam location within the seam operation
        /// </summary>
        public bool IsSeamEnd
        {
            get
            {
                // Mirrors IsSeamStart using the parent's last location, or, for dummy seams, a
                // next location that is missing or not a seam.
                if ((TxLocation as TxRoboticSeamLocationOperation) != null)
                {
                    // continuous
                    COlpUtilRoboticOperation parentSeamOperation = ParentOperation;
                    if (parentSeamOperation == null)
                    {
                        return false;
                    }
                    return Equals(parentSeamOperation.LastLocation);
                }

                if (IsDummySeam != EnumOlpUtilBool.TRUE)
                {
                    return false;
                }

                // 5721 - Fast seam location is a end if it's next is not a seam
                COlpUtilRoboticOperation parentOp = ParentOperation;
                if (parentOp == null)
                {
                    return false;
                }
                COlpUtilLocation nextLoc = parentOp.GetNextLocation(this);
                if (nextLoc == null || !nextLoc.IsSeam)
                {
                    return true;
                }
    
                return false;

            }
        }

        /// <summary>
        /// Used for seam locations only, returns if this location is in the middle of the seam operation
        /// i.e. it is not the first or last
        /// </summary>
        public bool IsSeamMiddle
        {
            get
            {
                // A continuous seam location is in the middle when it is neither its operation's
                // first nor last location, so a single-location seam never counts as middle. A
                // dummy seam needs seam neighbours on both sides.
                if ((TxLocation as TxRoboticSeamLocationOperation) != null)
                {
                    // continuous
                    COlpUtilRoboticOperation parentSeamOperation = ParentOperation;
                    if (parentSeamOperation == null)
                    {
                        return false;
                    }
                    return !Equals(parentSeamOperation.FirstLocation) && !Equals(parentSeamOperation.LastLocation);
                }

                if (IsDummySeam != EnumOlpUtilBool.TRUE)
                {
                    return false;
                }

                // 5721 - Fast seam location is a middle if it's previous and next are seams
                COlpUtilRoboticOperation parentOp = ParentOperation;
                if (parentOp == null)
                {
                    return false;
                }
                COlpUtilLocation prevLocation = parentOp.GetPreviousLocation(this);
                COlpUtilLocation nextLocation = parentOp.GetNextLocation(this);
                if (nextLocation == null || !nextLocation.IsSeam)
                {
                    return false;
                }
                if (prevLocation == null || !prevLocation.IsSeam)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsSeamSingle
        {
            get
            {
                // A continuous seam location is single when its enclosing seam operation has
                // exactly one direct child and that child is this location. A missing seam
                // operation is reported as an internal error and answers false.
                TxRoboticSeamLocationOperation cont = TxLocation as TxRoboticSeamLocationOperation;

                if (cont != null)
                {
                    // continuous
                    TxRoboticSeamOperation seamOp = ParentSeamOperation;
                    if (seamOp == null)
                    {
                        m_app.ReportInternalError("No parent seam operation was found for the seam location \"" + TxLocation.Name + "\"");
                        return false;
                    }
                    // Counts direct descendants of any type, because the filter passed accepts
                    // every object.
                    TxObjectList locList = seamOp.GetDirectDescendants(new TxNoTypeFilter());
                    return (locList.Count == 1) && (locList[0] as TxRoboticSeamLocationOperation == cont);
                }

                // A dummy seam is single when neither neighbour is a seam; such a location also
                // satisfies IsSeamStart and IsSeamEnd.
                if (IsDummySeam != EnumOlpUtilBool.TRUE)
                {
                    return false;
                }
    
                // 5721 - Fast seam location is a single if it's previous and next are not seams
                COlpUtilRoboticOperation parentOp = ParentOperation;
                if (parentOp == null)
                {
                    return false;
                }
                COlpUtilLocation nextLocation = parentOp.GetNextLocation(this);
                COlpUtilLocation prevLocation = parentOp.GetPreviousLocation(this);
                if (prevLocation != null && prevLocation.IsSeam)
                {
                    return false;
                }
                if (nextLocation != null && nextLocation.IsSeam)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Only generic robotic locations can be handling locations, recognised by the pick or
        /// place location type strings; IsPick and IsPlace below test one string each.
        /// </summary>
        public bool IsHandling
        {
            get
            {
                TxGenericRoboticLocationOperation gro = m_txObject as TxGenericRoboticLocationOperation;
                if (gro == null)
                {
                    return false;
                }
                if ((gro.LocationType == "PICK_OPERATION_TYPE") ||
                    (gro.LocationType == "PLACE_OPERATION_TYPE"))
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsPick
        {
            get
            {
                TxGenericRoboticLocationOperation gro = m_txObject as TxGenericRoboticLocationOperation;
                if (gro == null)
                {
                    return false;
                }
                return gro.LocationType == "PICK_OPERATION_TYPE";
            }
        }
        public bool IsPlace
        {
            get
            {
                TxGenericRoboticLocationOperation gro = m_txObject as TxGenericRoboticLocationOperation;
                if (gro == null)
                {
                    return false;
                }
                return gro.LocationType == "PLACE_OPERATION_TYPE";
            }
        }

        public bool IsWayPoint
        {
            get
            {
                TxGenericRoboticLocationOperation gro = m_txObject as TxGenericRoboticLocationOperation;
                if (gro == null)
                {
                    return false;
                }
                if (gro.LocationType == "WAYPOINT_LOCATION_TYPE")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Anything that is neither weld, seam nor handling counts as a via, including waypoints
        /// and generic locations of other types.
        /// </summary>
        public bool IsVia
        {
            get
            {
                return !IsWeld && !IsSeam && !IsHandling;
            }
        }

        /// <summary>
        /// Decides whether the location is taught relative to a robot-mounted TCP. An explicit
        /// mounted workpiece frame means RTCP. A work tool means RTCP unless the tool is attached
        /// to the robot flange. Robots with a mounted-gun-specific frame follow the parent
        /// operation unless this location has its own such frame. Otherwise the location is RTCP
        /// when it is itself attached to the flange.
        /// </summary>
        public bool IsRtcp
        {
            get
            {
                // check if this location explicitly defines a mfg frame w.r.t to the tcp frame
                if (ExplicitMountedWorkpieceFrame != null)
                {
                    return true;
                }

                // check if the work tool has a tool w.r.t the tcp frame
                TxRobotWorkTool wrkTool = WorkTool;
                // A tool attached to the flange moves with the robot, so the location is treated
                // as an absolute one.
                if (wrkTool != null)
                {
                    if (COlpUtilMisc.IsObjAttached(wrkTool.Tool as ITxLocatableObject, Robot.Flange))
                    {
                        return false;
                    }
                    return true;
                }

                // check if the RRS Specific Frame is Specific to Mounted Gun and check if parent operation is RTCP
                if (Robot.HasRrsFrameSpecificToMountedGun)
                {
                    // TR 30006 - Check for explicit SpecificToMountedGun frame
                    if (RrsFrameSpecificToMountedGun != null)
                    {
                        return false;
                    }

                    // Without a parent operation the decision falls through to the flange
                    // attachment check below.
                    COlpUtilRoboticOperation op = ParentNonSeamOperation;
                    if (op != null)
                    {
                        return op.IsRtcp;
                    }
                }

                // finally check if the loc itself is attached to the robot flange
                return COlpUtilMisc.IsObjAttached(m_txObject as ITxLocatableObject, Robot.Flange);
            }
        }

        /// <summary>
        /// gets calculated motion type according to the original position of such a loc and to the tasking grid (if the loc is not a TeachingCGRelMove)
        /// </summary>
        public bool IsRrsMotionTypeDefined
        {
            // Asks the handler whether the location stores its own motion type.
            get
            {
                return m_roboticParametersHandler.IsRrsMotionTypeDefined(TxLocation);
            }
        }
        /// <summary>
        /// The cached value is reloaded on every read in the OLP editor and for dummy relative-move
        /// locations during simulation; in other contexts it is loaded once and then reused until
        /// the setter or RemoveRrsMotionType changes it.
        /// </summary>
        public TxRRSMotionType RrsMotionType
        {
            get
            {
                // cache the value of the properties
                if (!m_bCacheRrsMotionTypeIsSet ||
                    (m_app is COlpUtilMopSim && (m_app as COlpUtilMopSim).IsDummyRelMoveLocation(this)) ||
                    m_app is COlpUtilOlpEditor)
                {
                    m_cachedRrsMotionType = m_roboticParametersHandler.GetRrsMotionType(TxLocation);
                    m_bCacheRrsMotionTypeIsSet = true;
                }

                return m_cachedRrsMotionType;
            }
            set
            {
                // Writes through to the location and updates the cache so later reads skip the
                // handler.
                m_roboticParametersHandler.SetRrsMotionType(TxLocation, value);

                // cache the new value
                m_cachedRrsMotionType = value;
                m_bCacheRrsMotionTypeIsSet = true;
            }
        }
        
        /// <summary>
        /// The following RRS properties are direct pass-throughs to the parameters handler with
        /// this location as the target.
        /// </summary>
        public EnumOlpUtilDownloadCoordType DownloadCoordType
        {
            get
            {
                return m_roboticParametersHandler.GetDownloadCoordType(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetDownloadCoordType(TxLocation, value);
            }
        }

        public TxFrame RrsObjectOffsetFrame
        {
            get
            {
                return m_roboticParametersHandler.GetRrsObjectOffsetFrame(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsObjectOffsetFrame(TxLocation, value);
            }
        }

        public TxFrame RrsObjectFrame
        {
            get
            {
                return m_roboticParametersHandler.GetRrsObjectFrame(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsObjectFrame(TxLocation, value);
            }
        }

        public TxFrame RrsToolFrame
        {
            get
            {
                return m_roboticParametersHandler.GetRrsToolFrame(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsToolFrame(TxLocation, value);
            }
        }

        /// <summary>
        /// Gets or sets the MountedWorkpieceFrame. When the setter is invoked with null value it will remove the frames from the location.
        /// </summary>
        public TxFrame MountedWorkpieceFrame
        {
            // With a robot that has a mounted-gun-specific frame and no such frame on this
            // location, the lookup goes through the parent non-seam operation, so an
            // operation-level frame can be returned; otherwise only the frame stored on this
            // location is returned.
            get
            {
                // TR 30006 - Check for explicit SpecificToMountedGun frame
                if (Robot.HasRrsFrameSpecificToMountedGun &&
                    RrsFrameSpecificToMountedGun == null)
                {
                    COlpUtilRoboticOperation op = ParentNonSeamOperation;
                    if (op != null)
                    {
                        return m_roboticParametersHandler.GetMountedWorkpieceFrame(TxLocation, op.TxOperationAsRobotic);
                    }
                    return null;
                }

                // If Explicit frame exists, retrieve the location specific frame
                // Note:    - We don't use the inheritance from previous location because it will inherit explicit frame
                //            that may be set on the PREVIOUS location and not the CURRENT. So it's best to retrieve only
                //            the location specific frame i.e. when user retrieves MountedWorkpieceFrame
                return ExplicitMountedWorkpieceFrame;
            }
            set
            {
                m_roboticParametersHandler.SetMountedWorkpieceFrame(TxLocation, value);
            }
        }
        
        /// <summary>
        /// Gets the MFG frame explicitly defined attached to the TCP  - denotes RTCP
        /// </summary>
        public TxFrame ExplicitMountedWorkpieceFrame
        {
            // Passing no operation restricts the lookup to this location, so an explicit frame
            // here is what makes IsRtcp true.
            get
            {
                return m_roboticParametersHandler.GetMountedWorkpieceFrame(TxLocation, null);
            }
        }

        /// <summary>
        /// Gets or sets the work tool associated with this location. When the setter is invoked with null value it will attempt to remove
        /// the frames from the location.
        /// </summary>
        public TxRobotWorkTool WorkTool
        {
            // Resolved by the handler with the robot passed along.
            get
            {
                return m_roboticParametersHandler.GetWorkTool(TxLocation, Robot);
            }
            set
            {
                m_roboticParametersHandler.SetWorkTool(TxLocation, value);
                // A non-null tool clears the explicit active gun parameter, so ActiveGun then
                // takes the gun from the tool; setting null leaves the explicit gun untouched.
                if (value != null) ActiveGun = null;
            }
        }

        /// <summary>
        /// Get or set the WorkTool or RRSToolFrame (for relative tool)
        /// This property takes in mind the order the frame/tool was set - always returning the one that wasn't null last
        /// </summary>
        public COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
        {
            // The work tool takes precedence over the RRS tool frame; null when neither is set.
            get
            {
                TxRobotWorkTool tool = WorkTool;

                if (tool != null)
                {
                    return (new COlpUtilWorkToolOrFrame(Robot, tool));
                }

                TxFrame frame = RrsToolFrame;
                if (frame != null)
                {
                    return (new COlpUtilWorkToolOrFrame(Robot, frame));
                }
                return null;
            }
            set
            {
                // The setter writes both parts, so a value carrying a tool and no frame also
                // clears the frame, and null clears both.
                if (value == null)
                {
                    WorkTool = null;
                    RrsToolFrame = null;
                }
                else
                {
                    WorkTool = value.WorkTool;
                    RrsToolFrame = value.Frame;
                }
            }
        }

        /// <summary>
        /// Get or set the WorkTool or MountedWorkpieceFrame (for RTCP)
        /// This property takes in mind the order the frame/tool was set - always returning the one that wasn't null last
        /// When the setter is invoked with null value it will remove the frames from the location.
        /// </summary>
        public COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
        {
            // A work tool attached to the robot flange is skipped and the mounted workpiece frame
            // is used instead; only a tool not on the flange is returned as a tool.
            get
            {
                TxRobotWorkTool tool = WorkTool;
                if (tool != null)
                {
                    COlpUtilWorkToolOrFrame workToolOrFrame = new COlpUtilWorkToolOrFrame(Robot, tool);

                    // tool isn't attached to robot flange, then tool is virtual - return with WorkToolOrFrame
                    if (!workToolOrFrame.IsAttachedToRobotFlange)
                    {
                        return workToolOrFrame;
                    }
                }

                // tool can't be empty because of tool attached to flange. check frame now.
                TxFrame frame = MountedWorkpieceFrame;
                if (frame != null)
                {
                    return (new COlpUtilWorkToolOrFrame(Robot, frame));
                }

                // always return null when both tool and frame are empty
                return null;
            }
            set
            {
                if (value == null)
                {
                    WorkTool = null;
                    MountedWorkpieceFrame = null;
                }
                else
                {
                    WorkTool = value.WorkTool;
                    MountedWorkpieceFrame = value.Frame;
                }
            }
        }

        /// <summary>
        /// The speed, acceleration, zone, override and time properties below are pass-throughs to
        /// the parameters handler; undefined values come back as the undefined sentinel.
        /// </summary>
        public double RrsJointSpeed
        {
            get
            {
                return m_roboticParametersHandler.GetRrsJointSpeed(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsJointSpeed(TxLocation, value);
            }
        }
        public double RrsJointAcceleration
        {
            get
            {
                return m_roboticParametersHandler.GetRrsJointAcceleration(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsJointAcceleration(TxLocation, value);
            }
        }
        public double RrsCartesianPositionSpeed
        {
            get
            {
                return m_roboticParametersHandler.GetRrsCartesianPositionSpeed(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsCartesianPositionSpeed(TxLocation, value);
            }
        }
        public double RrsCartesianPositionAcceleration
        {
            get
            {
                return m_roboticParametersHandler.GetRrsCartesianPositionAcceleration(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsCartesianPositionAcceleration(TxLocation, value);
            }
        }

        public double RrsCartesianOrientationSpeed
        {
            get
            {
                return m_roboticParametersHandler.GetRrsCartesianOrientationSpeed(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsCartesianOrientationSpeed(TxLocation, value);
            }
        }
        public double RrsCartesianOrientationAcceleration
        {
            get
            {
                return m_roboticParametersHandler.GetRrsCartesianOrientationAcceleration(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsCartesianOrientationAcceleration(TxLocation, value);
            }
        }
       
        public string RrsZoneName
        {
            get
            {
                return m_roboticParametersHandler.GetRrsZoneName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsZoneName(TxLocation, value);
            }
        }

        public double RrsOverrideSpeed
        {
            get
            {
                return m_roboticParametersHandler.GetRrsOverrideSpeed(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsOverrideSpeed(TxLocation, value);
            }
        }

        public double RrsMotionTime
        {
            get
            {
                return m_roboticParametersHandler.GetRrsMotionTime(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsMotionTime(TxLocation, value);
            }
        }

        public double RrsOverrideAcceleration
        {
            get
            {
                return m_roboticParametersHandler.GetRrsOverrideAcceleration(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsOverrideAcceleration(TxLocation, value);
            }
        }

        public double RrsOverrideDeceleration
        {
            get
            {
                return m_roboticParametersHandler.GetRrsOverrideDeceleration(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsOverrideDeceleration(TxLocation, value);
            }
        }


        public EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode
        {
            get
            {
                return m_roboticParametersHandler.GetRrsOrientationInterpolationMode(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetRrsOrientationInterpolationMode(TxLocation, value);
            }
        }


        /// <summary>
        /// Weld time on the point, stored by the handler; SwWeldTime is another name for the same
        /// value.
        /// </summary>
        public double SwTimeOnPt
        {
            get
            {
                return m_roboticParametersHandler.GetSwTimeOnPt(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwTimeOnPt(TxLocation, value);
            }
        }

        public double SwWeldTime
        {
            get
            {
                return SwTimeOnPt;
            }
            set
            {
                SwTimeOnPt = value;
            }
        }

        /// <summary>
        /// Defaults used when the corresponding stored value is undefined.
        /// </summary>
        public double DefSwWeldTime
        {
            get
            {
                return 1.0;
            }
        }

        public double SwWaitTime
        {
            get
            {
                return m_roboticParametersHandler.GetSwWaitTime(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwWaitTime(TxLocation, value);
            }
        }


        public double SwCoolDownTime
        {
            get
            {
                return SwWaitTime;
            }
            set
            {
                SwWaitTime = value;
            }
        }
        public double DefSwCoolDownTime
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Sums weld and wait time, replacing each undefined part by its default. With no weld time
        /// stored and a wait time of 0.5, the result is 1.0 plus 0.5, that is 1.5.
        /// </summary>
        public virtual double SwTotalWeldTime
        {
            get
            {
                double dWeldTime = SwWeldTime;
                if (dWeldTime == C_DOUBLE_UNDEFINED_VALUE)
                {
                    dWeldTime = DefSwWeldTime;
                }

                double dWaitTime = SwCoolDownTime;
                if (dWaitTime == C_DOUBLE_UNDEFINED_VALUE)
                {
                    dWaitTime = DefSwCoolDownTime;
                }

                return dWaitTime + dWeldTime;
            }
        }

        /// <summary>
        /// Gun states are pass-throughs to the handler; the arrival state is stored separately from
        /// the state at the point.
        /// </summary>
        public EnumOlpUtilSwGunState SwGunState
        {
            get
            {
                return m_roboticParametersHandler.GetSwGunState(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwGunState(TxLocation, value);
            }
        }
        public EnumOlpUtilSwGunState SwArrivalGunState
        {
            get
            {
                return m_roboticParametersHandler.GetSwArrivalGunState(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwArrivalGunState(TxLocation, value);
            }
        }

        /// <summary>
        /// Default values reported for the gun state, gun wait and gun position when nothing is
        /// stored.
        /// </summary>
        public EnumOlpUtilSwGunState DefSwGunState
        {
            get
            {
                return EnumOlpUtilSwGunState.UNDEFINED;
            }
        }

        public EnumOlpUtilSwGunState SecondSwGunState
        {
            get
            {
                return m_roboticParametersHandler.GetSecondSwGunState(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSecondSwGunState(TxLocation, value);
            }
        }


        public EnumOlpUtilBool SwGunWait
        {
            get
            {
                return m_roboticParametersHandler.GetSwGunWait(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwGunWait(TxLocation, value);
            }
        }
        public EnumOlpUtilBool DefSwGunWait
        {
            get
            {
                return EnumOlpUtilBool.FALSE;
            }
        }

        /// <summary>
        /// Gun position value; IsViaLocationWithGunMotion treats any defined value as a gun motion
        /// for pneumatic servo guns.
        /// </summary>
        public double SwGunPosition
        {
            get
            {
                return m_roboticParametersHandler.GetSwGunPosition(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSwGunPosition(TxLocation, value);
            }
        }

        public double DefSwGunPosition
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Reads and writes the location's external axis entry of the active servo gun, found by
        /// its index in the robot's connected servo guns. When no index is found the getter gives
        /// the undefined value, and the setter leaves the externals unchanged or reports an error.
        /// </summary>
        public double ServoGunValue
        {
            get
            {
                return GetServoGunValue(ActiveServoGunIndex);
            }
            set
            {
                SetServoGunValue(ActiveServoGunIndex, value);
            }
        }

        public double SecondServoGunValue
        {
            get
            {
                return GetServoGunValue(SecondActiveServoGunIndex);
            }
            set
            {
                SetServoGunValue(SecondActiveServoGunIndex, value);
            }
        }

        public double DefServoGunValue
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Arrival value of the servo gun at the given index, read from the location's main
        /// externals and converted to degrees for revolute joints.
        /// </summary>
        public double GetServoGunValue(int iServoGunIndex)
        {
            return GetServoGunArrivalDepartureValue(iServoGunIndex, TxLocation.RobotExternalAxesData);
        }

        public void SetServoGunValue(int iServoGunIndex, double dVal)
        {
            TxLocation.RobotExternalAxesData = ComputeUpdatedExternals(iServoGunIndex, dVal, TxLocation.RobotExternalAxesData);
        }

        /// <summary>
        /// Same as the arrival values but stored in the departure externals array, which is kept
        /// separately from the arrival externals.
        /// </summary>
        public double ServoGunDepartureValue
        {
            get
            {
                return GetServoGunDepartureValue(ActiveServoGunIndex);
            }
            set
            {
                SetServoGunDepartureValue(ActiveServoGunIndex, value);
            }
        }

        public double SecondServoGunDepartureValue
        {
            get
            {
                return GetServoGunDepartureValue(SecondActiveServoGunIndex);
            }
            set
            {
                SetServoGunDepartureValue(SecondActiveServoGunIndex, value);
            }
        }

        public double DefServoGunDepartureValue
        {
            get
            {
                return 0.0;
            }
        }

        public double GetServoGunDepartureValue(int iServoGunIndex)
        {
            return GetServoGunArrivalDepartureValue(iServoGunIndex, TxLocation.RobotDepartureExternalAxesData);
        }

        public void SetServoGunDepartureValue(int iServoGunIndex, double dVal)
        {
            TxLocation.RobotDepartureExternalAxesData = ComputeUpdatedExternals(iServoGunIndex, dVal, TxLocation.RobotDepartureExternalAxesData);
        }

        /// <summary>
        /// Rail joint value from the location's externals, in degrees when the joint is revolute;
        /// undefined when the robot has no rail joint or the location stores no value for it.
        /// </summary>
        public double RailValue
        {
            get
            {
                TxJoint joint = Robot.RailJoint;
                if (joint == null)
                {
                    return COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
                }
                return GetExternalAxisValue(joint, TxLocation.RobotExternalAxesData);
            }
            // Ignored for robots not on a rail; writing the undefined value removes the rail entry
            // from the externals.
            set
            {
                if (!Robot.IsOnRail)
                {
                    return;
                }
                TxLocation.RobotExternalAxesData = ComputeUpdatedExternals(Robot.Rail, Robot.RailJoint, value, TxLocation.RobotExternalAxesData);
            }
        }

        public double SwingArmValue
        {
            get
            {
                TxJoint joint = Robot.SwingArmJoint;
                if (joint == null)
                {
                    return COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
                }
                return GetExternalAxisValue(joint, TxLocation.RobotExternalAxesData);
            }
            set
            {
                if (!Robot.IsOnSwingArm)
                {
                    return;
                }
                TxLocation.RobotExternalAxesData = ComputeUpdatedExternals(Robot.SwingArm, Robot.SwingArmJoint, value, TxLocation.RobotExternalAxesData);
            }
        }

        /// <summary>
        /// One value per gantry driving joint, in the gantry's joint order, with the undefined
        /// value for joints the location does not store; null when the robot is not on a gantry.
        /// </summary>
        public double[] GantryValue
        {
            get
            {
                if (!Robot.IsOnGantry)
                {
                    return null;
                }

                double[] dVals = new double[Robot.Gantry.NumAxes];

                for (int i = 0; i < Robot.Gantry.NumAxes; i++)
                {
                    dVals[i] = GetExternalAxisValue(Robot.Gantry.DrivingJoints[i], TxLocation.RobotExternalAxesData);
                }
                return dVals;
            }
            set
            {
                if (!Robot.IsOnGantry)
                {
                    return;
                }
                // A wrong-length array is reported and nothing is written; null clears every
                // gantry joint entry.
                if (value != null && value.Length != Robot.Gantry.NumAxes)
                {
                    m_app.ReportInternalError("COlpUtilLocation.GantryValue[set]: wrong number of joint values");
                    return;
                }

                // Updates are chained on a local copy and written back once at the end.
                TxRobotExternalAxisData[] curExts = TxLocation.RobotExternalAxesData;
                for (int i = 0; i < Robot.Gantry.NumAxes; i++)
                {
                    if (value == null)
                    {
                        curExts = ComputeUpdatedExternals(Robot.Gantry.TxDevice, Robot.Gantry.DrivingJoints[i], COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE, curExts);
                    }
                    else
                    {
                        curExts = ComputeUpdatedExternals(Robot.Gantry.TxDevice, Robot.Gantry.DrivingJoints[i], value[i], curExts);
                    }
                }
                TxLocation.RobotExternalAxesData = curExts;
            }
        }

        /// <summary>
        /// Taught values of the robot's unsynchronised carrier joints, in stored order; null when
        /// never stored. Setting null removes the stored string.
        /// </summary>
        public List<Double> UnsynchronizedCarrierJointsTaugthValues
        {
            get
            {
                // load parameters from loc 

                List<Double> loadedVal = new List<Double>();
                // first get the string representation of the params

                // get all the parameters
                string val = GetStringParameter(C_ATTR_UNSYNCHRONIZED_CARRIER_JOINTS_IN_SIMULATION);
                if (val == null)
                {
                    return null;
                }
                double[] parsedParams = COlpUtilMisc.StringToDoubleList(val, ';');
                loadedVal.AddRange(parsedParams);

                return loadedVal;
            }
            set
            {
                if (value == null)
                {
                    this.SetStringParameter(C_ATTR_UNSYNCHRONIZED_CARRIER_JOINTS_IN_SIMULATION, null);
                    return;
                }

                string doubleParam = COlpUtilMisc.DoubleListToString(value.ToArray(), ';');
                this.SetStringParameter(C_ATTR_UNSYNCHRONIZED_CARRIER_JOINTS_IN_SIMULATION, doubleParam);

            }
        }

        /// <summary>
        /// Starts from the carrier robot's current pose and overlays the stored values joint by
        /// joint. For a six-axis carrier with "10;20;30" stored, joints 0 to 2 take the stored
        /// values and joints 3 to 5 keep their current values. Null without a carrier robot or
        /// stored values.
        /// </summary>
        public TxPoseData CarrierRobotTaughtPoseData
        {
            get
            {
                // if the robot doesn't define any carrier robot, just quit
                if (Robot.CarrierRobot == null)
                {
                    return null;
                }

                // go over the params related to the loc
                string val = GetStringParameter(C_ATTR_CARRIER_ROBOT_POSITION_IN_SIMULATION);
                if (val == null)
                {
                    return null;
                }
                double[] parsedParams = COlpUtilMisc.StringToDoubleList(val, ';');
                // Stored values beyond the carrier's axis count are ignored.
                TxPoseData posedata = Robot.CarrierRobot.CurrentPose;
                for (int i = 0; i < this.Robot.CarrierRobot.NumAxes; i++)
                {
                    if (parsedParams.Length > i)
                    {
                        COlpUtilMisc.UpdateJointValueInPoseData(posedata, i, parsedParams[i]);
                    }
                }
                return posedata;
            }
            set
            {
                // if the robot doesn't define any carrier robot, just quit
                if (Robot.CarrierRobot == null)
                {
                    return;
                }
                if (value == null)
                {
                    this.SetStringParameter(C_ATTR_CARRIER_ROBOT_POSITION_IN_SIMULATION, null);
                    return;
                }
                double[] csv = COlpUtilMisc.PoseDataToDoubleList(value);
                // set the values to the param
                string doubleParam = COlpUtilMisc.DoubleListToString(csv, ';');
                this.SetStringParameter(C_ATTR_CARRIER_ROBOT_POSITION_IN_SIMULATION, doubleParam);
            }
        }

        /// <summary>
        /// Joint values of the carrier's external axes, paired with the carrier's ExternalAxesData
        /// by array position rather than by joint; null without a carrier, without carrier
        /// externals, or without stored values.
        /// </summary>
        public TxRobotExternalAxisData[] CarrierRobotTaughtExternalAxisData
        {
            get
            {
                // if the robot doesn't define any carrier robot, just quit
                if (Robot.CarrierRobot == null)
                {
                    return null;
                }
                if (Robot.CarrierRobot.NumExtAxes == 0)
                {
                    return null;
                }
                string val = GetStringParameter(C_ATTR_CARRIER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION);
                if (val == null)
                {
                    return null;
                }
                double[] parsedParams = COlpUtilMisc.StringToDoubleList(val, ';');
                TxRobotExternalAxisData[] axesData = Robot.CarrierRobot.ExternalAxesData;
                for (int i = 0; i < axesData.Length; i++)
                {
                    if (parsedParams.Length > i)
                    {
                        axesData[i].JointValue = parsedParams[i];
                    }
                }
                return axesData;
            }
            set
            {
                // if the robot doesn't define any carrier robot, just quit
                if (Robot.CarrierRobot == null)
                {
                    return;
                }
                if (Robot.CarrierRobot.NumExtAxes == 0)
                {
                    return;
                }
                if (value == null)
                {
                    this.SetStringParameter(C_ATTR_CARRIER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION, null);
                    return;
                }
                // Only the joint values are stored, in array order, so the array given here must
                // follow the same axis order the getter reads back.
                double[] csv = new double[value.Length];
                for (int i = 0; i < csv.Length; i++)
                {
                    csv[i] = value[i].JointValue;
                }
                // set the values to the parameter
                string doubleParam = COlpUtilMisc.DoubleListToString(csv, ';');
                this.SetStringParameter(C_ATTR_CARRIER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION, doubleParam);

            }
        }


        /// <summary>
        /// Get or set the location gun number, using the active gun and process.
        /// </summary>
        public int GunNumber
        {
            // Prefers the number the robot derives from the active gun; only when that is
            // undefined is the number stored on the location returned.
            get
            {
                // first try and get the gun number by getting the active gun and asking for the gun number and process
                COlpUtilGun gun = ActiveGun;
                if (gun != null)
                {
                    int gunNum = Robot.GetGunNumberFromActiveGun(gun);
                    if (gunNum != C_INT_UNDEFINED_VALUE)
                    {
                        return gunNum;
                    }
                }

                // if we got here - nothing worked, use the location gun number
                return m_roboticParametersHandler.GetGunNumber(TxLocation);
            }
            // When a gun matches the number (and the gun process when one is set), that gun
            // becomes the active gun and the number itself is not stored; otherwise the number is
            // stored on the location.
            set
            {

                COlpUtilGun gun = null;
                string process = GunProcess;
                if (process != null && process != string.Empty)
                {
                    gun = Robot.GetGunFromNumberAndProcess(process, value);
                }
                else
                {
                    gun = Robot.GetGunFromNumber(value);
                }

                if (gun != null)
                {
                    ActiveGun = gun;
                }
                else
                {
                    m_roboticParametersHandler.SetGunNumber(TxLocation, value);
                }
            }
        }

        /// <summary>
        /// Get or set the location second gun number, using the second active gun and process.
        /// </summary>
        public virtual int SecondGunNumber
        {
            // Derived only from the second active gun; unlike GunNumber there is no fallback to a
            // stored second gun number.
            get
            {
                return Robot.GetGunNumberFromActiveGun(SecondActiveGun);
            }
            set
            {
                COlpUtilGun gun = null;
                string process = GunProcess;
                if (process != null && process != string.Empty)
                {
                    gun = Robot.GetGunFromNumberAndProcess(process, value);
                }
                else
                {
                    gun = Robot.GetGunFromNumber(value);
                }

                if (gun != null)
                {
                    SecondActiveGun = gun;
                }
                else
                {
                    m_roboticParametersHandler.SetSecondGunNumber(TxLocation, value);
                }
            }
        }

        /// <summary>
        /// Get or set the gun process
        /// </summary>
        public string GunProcess
        {
            get
            {
                return m_roboticParametersHandler.GetGunProcess(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetGunProcess(TxLocation, value);
            }
        }

        /// <summary>
        /// Get or set the location payload
        /// </summary>
        public int PayloadNumber
        {
            get
            {
                return m_roboticParametersHandler.GetPayloadNumber(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetPayloadNumber(TxLocation, value);
            }
        }


        /// <summary>
        /// Only vias can qualify. Servo guns never do; pneumatic servo guns do when a gun position
        /// is stored; other guns do when either gun state is set to something other than UNDEFINED
        /// or NO_CHANGE, so a first state of OPEN qualifies.
        /// </summary>
        public bool IsViaLocationWithGunMotion
        {
            get
            {
                if (!IsVia)
                {
                    return false;
                }

                // depending on the gun type - retrive the right representation!
                EnumOlpUtilGunType gunType = ActiveGunType;
                // The gun type is derived from ActiveGun, which may come from the tool, an
                // explicit choice, a mounted frame or the parent operation.
                switch (gunType)
                {
                    case EnumOlpUtilGunType.SERVO_GUN:
                        return false;

                    case EnumOlpUtilGunType.PNEUMATIC_SERVO:
                        // note comment in bool BuildString2 (COlpUtilVia via)
                        return !(SwGunPosition == COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE);

                    default:
                        EnumOlpUtilSwGunState state = SwGunState;
                        EnumOlpUtilSwGunState sgs = SecondSwGunState;
                        return (state != EnumOlpUtilSwGunState.UNDEFINED && state != EnumOlpUtilSwGunState.NO_CHANGE) ||
                               (sgs != EnumOlpUtilSwGunState.UNDEFINED && sgs != EnumOlpUtilSwGunState.NO_CHANGE);

                }
            }
        }


        /// <summary>
        /// Get or set the gun to use for this location. note that setting this value to null will clear any value set so that
        /// the value is nielded from a ancestor operation or from the defual robot for this gun.
        /// </summary>
        public virtual COlpUtilGun ActiveGun
        {
            // Resolution order: a gun used as this location's work tool, then the explicit gun
            // parameter, then for RTCP locations a gun carrying the mounted workpiece frame, then
            // the parent non-seam operation's active gun.
            get
            {
                COlpUtilGun ret = null;

                TxRobotWorkTool workTool = WorkTool;
                if (workTool != null)
                {
                    ITxComponent tool = workTool.Tool;
                    if (tool != null && tool is ITxGun)
                    {
                        ret = COlpUtilGun.WrapGun(tool as ITxGun, m_app);
                    }
                }

                // see if an explicit gun was set up
                if (ret == null)
                {
                    ITxGun eGun = GetObjParameter(C_ATTR_ACTIVE_GUN) as ITxGun;
                    if (eGun != null)
                    {
                        ret = COlpUtilGun.WrapGun(eGun, m_app);
                    }
                }

                // check for RTCP
                if (ret == null && IsRtcp)
                {
                    TxFrame mfgFrame = MountedWorkpieceFrame;
                    if (mfgFrame != null && mfgFrame.AttachmentParent is ITxGun)
                    {
                        ret = COlpUtilGun.WrapGun(mfgFrame.AttachmentParent as ITxGun, m_app);
                    }
                }

                // try and get the gun from the operation
                if (ret == null)
                {
                    COlpUtilRoboticOperation op = ParentNonSeamOperation;
                    if (op != null)
                    {
                        ret = op.ActiveGun;
                    }
                }

                return ret;
            }
            set
            {
                // Only the explicit parameter is written, so a gun coming from the work tool still
                // takes precedence over the value set here.
                if (value == null)
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN, null);
                }
                else
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN, value.TxGun);
                }

            }

        }

        /// <summary>
        /// Get or set the gun to use for this location. note that setting this value to null will clear any value set so that
        /// the value is nielded from a ancestor operation or from the defual robot for this gun.
        /// </summary>
        public virtual COlpUtilGun SecondActiveGun
        {
            // Explicit second gun first, then the parent operation's second gun; work tools and
            // mounted frames are not consulted.
            get
            {
                COlpUtilGun ret = GetExplicitSecondActiveGun();

                // try and get the gun from the operation
                if (ret == null)
                {
                    COlpUtilRoboticOperation op = ParentNonSeamOperation;
                    if (op != null)
                    {
                        ret = op.SecondActiveGun;
                    }
                }

                return ret;
            }
            set
            {
                if (value == null)
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN2, null);
                }
                else
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN2, value.TxGun);
                }

            }

        }

        /// <summary>
        /// Falls back to the robot's servo gun when the active gun is not a servo gun or none is
        /// found.
        /// </summary>
        public COlpUtilServoGun ActiveServoGun
        {
            get
            {
                COlpUtilServoGun gun = ActiveGun as COlpUtilServoGun;
                if (gun == null)
                {
                    gun = Robot.ServoGun;
                }

                return gun;

            }
        }

        public COlpUtilServoGun SecondActiveServoGun
        {
            get
            {
                return SecondActiveGun as COlpUtilServoGun;
            }
        }
        /// <summary>
        /// The robot classifies the gun, including a null gun.
        /// </summary>
        public EnumOlpUtilGunType ActiveGunType
        {
            get
            {
                return Robot.GetGunType(ActiveGun);
            }
        }

        public EnumOlpUtilGunType SecondActiveGunType
        {
            get
            {
                return Robot.GetGunType(SecondActiveGun);
            }
        }

        public bool IsActiveGunAServoGun
        {
            get
            {
                if (this.ActiveGunType == EnumOlpUtilGunType.SERVO_GUN) return true;
                return false;
            }
        }

        public bool IsSecondActiveGunAServoGun
        {
            get
            {
                if (this.SecondActiveGunType == EnumOlpUtilGunType.SERVO_GUN) return true;
                return false;
            }
        }

        /// <summary>
        /// Get the gripper to use for this location.<para/>
        /// Attempts to get the gripper according to the following order:<para/>
        /// Retrieve from this location -> retrieve from parent operation -> return null
        /// </summary>
        public TxGripper ActiveGripper
        {
            // The work tool's gripper first, then the parent non-seam operation's gripper; null
            // when neither has one.
            get
            {
                // attempt to get the work tool from this location
                TxGripper ret = null;
                TxRobotWorkTool workTool = WorkTool;
                if (workTool != null)
                {
                    ITxComponent tool = workTool.Tool;
                    if (tool as TxGripper != null)
                    {
                        ret = (tool as TxGripper);
                    }
                }

                // attempt to get the work tool from the parent operation
                if (ret == null)
                {
                    COlpUtilRoboticOperation op = ParentNonSeamOperation;
                    if (op != null)
                    {
                        ret = op.ActiveGripper;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Get or set all external axes. When values are undefined which means there's no value for external axis,
        /// set ValueOfJointInExternalAxisData.EMPTY_EXTERNAL_AXIS_VALUE.
        /// When setting undefined for actual external axis value, it removes the whole external axis data.
        /// </summary>
        public double[] Externals
        {
            // Values are returned in the order of Robot.ExternalAxes, matched by joint, with the
            // undefined value for axes the location does not store. They are the stored values,
            // not converted to degrees as RailValue and GetExternal do. Null when the location
            // stores none or the robot has no external axes.
            get
            {
                TxRobotExternalAxisData[] exts = TxLocation.RobotExternalAxesData;
                if (exts == null || exts.Length == 0)
                {
                    return null;
                }
                if (Robot.NumExtAxes == 0)
                {
                    return null;
                }
                double[] vals = new double[Robot.NumExtAxes];
                // When a joint appears more than once in the stored data, the last matching
                // entry's value wins.
                for (int i = 0; i < Robot.NumExtAxes; i++)
                {
                    TxJoint joint = Robot.ExternalAxes[i] as TxJoint;
                    vals[i] = COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE; // set undefined value

                    // find the external axis with matching joint
                    foreach (TxRobotExternalAxisData axis in exts)
                    {
                        if (axis.Joint == joint)
                        {
                            vals[i] = axis.JointValue;
                        }
                    }
                }
                return vals;
            }
            // Null removes all external axes data from the location.
            set
            {
                // no value is provided, remove all external axes data altogether
                if (value == null)
                {
                    TxLocation.RobotExternalAxesData = null;
                    return;
                }

                // Positions in value map to the robot's ExternalAxesData at the same index for
                // device and joint; values beyond the robot's axis count are ignored.
                TxRobotExternalAxisData[] axesData = Robot.ExternalAxesData;
                int join = Robot.NumExtAxes;
                if (join == 0)
                {
                    return;
                }

                // find how many axes of interest we have
                int numAndDefined = 0;
                int index = 0;
                foreach (double val in value)
                {
                    if (index >= join)
                    {
                        break;
                    }

                    if (val != COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE)
                    {
                        numAndDefined++;
                    }
                    index++;
                }

                // Undefined entries are dropped rather than stored. With three robot axes and
                // values 1.0, undefined, 2.0, 9.0, the result holds two entries, for axes 0 and 2,
                // and 9.0 is ignored.
                TxRobotExternalAxisData[] newNoNAN = new TxRobotExternalAxisData[numAndDefined];

                // now build an array that has only our axes
                numAndDefined = 0;

                index = 0;
                foreach (double val in value)
                {
                    if (index >= join)
                    {
                        break;
                    }

                    if (val != COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE)
                    {
                        newNoNAN[numAndDefined] = new TxRobotExternalAxisData();
                        newNoNAN[numAndDefined].Device = axesData[index].Device;
                        newNoNAN[numAndDefined].Joint = axesData[index].Joint;
                        newNoNAN[numAndDefined].JointValue = val;
                        numAndDefined++;
                    }
                    index++;
                }

                TxLocation.RobotExternalAxesData = newNoNAN;
            }
        }

        /// <summary>
        /// sets the PoseTarget externally, this calculates the coordinates by taking the external axis values from the pose and sets the
        /// updated configuration data to the location. The pose target name will also be set to the given pose name.
        /// </summary>
        public TxPose PoseTarget
        {
            // Stores the pose name, pulls externals from the parent compound equipment when the
            // pose belongs to it, then teaches the location through JointCoordinates with the pose
            // data resolved again by name. A null pose only clears the stored name.
            set
            {
                if (value != null)
                {
                    if (GetStringParameter(C_ATTR_POSE_TARGET) != value.Name)
                    {
                        SetStringParameter(C_ATTR_POSE_TARGET, value.Name);
                    }

                    // update the externals
                    COlpUtilCompoundEquipment compEquip = Robot.ParentCompoundEquipment;
                    // Externals are set before the joint coordinates so the teaching below sees
                    // the pose's external values.
                    if (compEquip != null && value.Device == compEquip.TxDevice)
                    {
                        Externals = compEquip.GetRobotExternalsFromPose(Robot, value);
                    }

                    // The pose is looked up by the stored name, so a name the robot cannot resolve
                    // leaves the coordinates untouched.
                    TxPoseData poseData = PoseTargetData;
                    if (poseData != null)
                    {
                        JointCoordinates = poseData;
                    }
                }
                else
                {
                    if (GetStringParameter(C_ATTR_POSE_TARGET) != null)
                    {
                        SetStringParameter(C_ATTR_POSE_TARGET, null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the pose target associated with the location. This value is stored as a parameter.
        /// </summary>
        public string PoseTargetName
        {
            // Null both when no name is stored and when the stored name no longer resolves to a
            // pose of the robot.
            get
            {
                TxPose pose = GetPoseTarget();
                if (pose == null)
                {
                    return null;
                }
                return pose.Name;
            }
        }

        /// <summary>
        /// Gets the current pose data associated with the pose target name.
        /// </summary>
        public TxPoseData PoseTargetData
        {
            get
            {
                TxPose pose = GetPoseTarget();
                if (pose == null)
                {
                    return null;
                }
                return Robot.GetPoseData(pose);
            }
        }

        /// <summary>
        /// Get the process of this location.
        /// </summary>
        public EnumOlpUtilProcess Process
        {
            // Seam locations take the parent seam operation's process, or for dummy seams their
            // dummy process and then the robot's continuous default. Vias inside continuous or
            // seam operations take a neighbouring seam location's process. Welds use the planned
            // weld point type. Handling locations and vias of handling operations give HANDLING.
            get
            {
                if (IsSeam)
                {
                    COlpUtilRoboticOperation op = ParentOperation;
                    if (op.IsSeam)
                    {
                        // regular seam location - return the process of the parent seam operation
                        return op.Process;
                    }
                    else
                    {
                        // continous seam dummy loc
                        EnumOlpUtilProcess proc = DummyProcess;
                        if (proc != EnumOlpUtilProcess.UNDEFINED)
                        {
                            return proc;
                        }
                        return Robot.DefaultContinuousProcess;
                    }

                }
                else if (IsVia)
                {
                    // A via in a continuous or seam operation borrows the process of a nearby seam
                    // location; with none found, the robot's continuous default is returned.
                    if (ParentOperation.IsContinuous || ParentOperation.IsSeam)
                    {
                        COlpUtilLocation loc = ParentOperation.GetPreviousOrNextSeamLocation(this);
                        if (loc != null)
                        {
                            return loc.Process;
                        }
                        // assume 
                        return Robot.DefaultContinuousProcess;
                    }
                }

                // Real welds read the planned type of their weld point, dummy welds skip that step
                // and use their dummy process, and SPOT is the final fallback.
                if (IsWeld)
                {
                    // determine the mfg process type of the planned weld spot
                    EnumOlpUtilProcess mfgProc = EnumOlpUtilProcess.UNDEFINED;
                    TxWeldLocationOperation weldLoc = this.TxLocation as TxWeldLocationOperation;
                    if (weldLoc != null)
                    {
                        TxWeldPoint wp = weldLoc.WeldPoint;
                        string processType;
                        // The process type comes from a different weld point property depending on
                        // the platform flag.
                        if (COlpUtilMisc.IsTeamCenterPlatform)
                        {
                            processType = wp.ProcessType;
                        }
                        else
                        {
                            processType = wp.PlanningRepresentation.PlanningType;
                        }
                        mfgProc = COlpUtilMisc.GetProcessByMfgProcessType(processType);
                    }

                    // An unrecognised planned type falls back to the dummy process when one is
                    // set, otherwise to SPOT.
                    if (mfgProc == EnumOlpUtilProcess.UNDEFINED)
                    {
                        if (DummyProcess != EnumOlpUtilProcess.UNDEFINED)
                        {
                            mfgProc = DummyProcess;
                        }
                        else
                        {
                            mfgProc = EnumOlpUtilProcess.SPOT;
                        }
                    }
                    return mfgProc;

                }
                else if (IsVia && ParentOperation.IsWeld)
                {
                    // via location of a weld operation
                    COlpUtilLocation prevWeldLocation = ParentOperation.GetPreviousOrNextWeldLocation(this);
                    // A via of a weld operation borrows the process of a nearby weld location.
                    if (prevWeldLocation != null)
                    {
                        return prevWeldLocation.Process;
                    }
                    // this is wrong, but if we're here - something stinks anyway
                    return EnumOlpUtilProcess.SPOT;
                }
                else if (IsHandling || (IsVia && ParentOperation.IsHandling))
                {
                    // Handling locations, and vias inside handling operations, always report
                    // HANDLING.
                    return EnumOlpUtilProcess.HANDLING;
                }

                return EnumOlpUtilProcess.UNDEFINED;
            }
        }

        #endregion COlpUtilMotionParametrizableObject

        #region COlpUtilRoboticHandlingLocation

        /// <summary>
        /// Gets the element of Flyby at index numbered parameterNumber.
        /// </summary>
        /// <param name="parameterNumber">the element index</param>
        public double GetRrsFlybyParameter(int parameterNumber)
        {
            // Flyby values are stored per parameter index by the handler.
            return m_roboticParametersHandler.GetRrsFlybyParameter(TxLocation, parameterNumber);
        }

        /// <summary>
        /// Sets the element of Flyby at index numbered parameterNumber to given value val.
        /// </summary>
        public void SetRrsFlybyParameter(int parameterNumber, double val)
        {
            m_roboticParametersHandler.SetRrsFlybyParameter(TxLocation, parameterNumber, val);
        }

        /// <summary>
        /// Removes rrs motion type on the location, and notices it was removed.
        /// </summary>
        public void RemoveRrsMotionType()
        {
            // Clearing the cache flag makes the next RrsMotionType read reload from the location
            // instead of returning the removed value.
            m_roboticParametersHandler.RemoveRrsMotionType(TxLocation);
            m_bCacheRrsMotionTypeIsSet = false;
        }

        /// <summary>
        /// Remove reaing of download coordinate mode for download.
        /// </summary>
        public void RemoveDownloadCoordType()
        {
            m_roboticParametersHandler.RemoveDownloadCoordType(TxLocation);
        }

        /// <summary>
        /// Removes the gun wait setting of the location.
        /// </summary>
        public void RemoveSwGunWait()
        {
            m_roboticParametersHandler.RemoveSwGunWait(TxLocation);
        }

        #endregion // COlpUtilRoboticHandlingLocation

        #region PdbHandler

        /// <summary>
        /// from Pdb2Ot
        /// </summary>
        public void SetRobcadConfigAndTurn(string config, string turn)
        {
            // parse the robcad joints configuration and set it to the OLP-location's configuration
            Regex r = new Regex(@"^j(\d+)_config");
            // Builds configuration data from a whitespace-separated key and value string plus a
            // comma-separated turn list. For "overhead_config yes j1_config no j5_config yes",
            // overhead becomes positive, joint 1 negative, joint 5 positive, and every other joint
            // dontCare, each with its converted turn value.
            bool[] jconfigset = new bool[this.Robot.NumAxes];
            int[] intturns = COlpUtilMisc.StringToIntList(turn, ',');
            TxJointTurnValue[] turnVal = EngineeringInternalExtension.TxConvertor.GetTurnsFromRobcadTurnsFormat(this.Robot.TxRobot, intturns);
            TxRobotConfigurationData rcd = new TxRobotConfigurationData();
            ArrayList ConfigurationDatas = new ArrayList();
            for (int i = 0; i < this.Robot.NumAxes; i++)
            {
                ConfigurationDatas.Add(new TxJointConfigurationData());
                jconfigset[i] = false;
            }
            // parse rcd.overhead_config:
            string[] configKeyValue = config.Split(null);
            // Keys are only read at even positions; the first overhead_config key ends the scan,
            // and a value other than yes or no leaves the overhead state at its default.
            for (int i = 0; i < configKeyValue.Length; i += 2)
            {
                if (configKeyValue[i] == "overhead_config")
                {
                    if (configKeyValue[i + 1] == "yes")
                    {
                        rcd.OverheadState = TxRobotConfigurationData.TxOverheadState.positive;
                        break;
                    }
                    if (configKeyValue[i + 1] == "no")
                    {
                        rcd.OverheadState = TxRobotConfigurationData.TxOverheadState.negative;
                        break;
                    }
                    break;
                }
            }
            // parse joints config
            for (int i = 0; i < configKeyValue.Length; i += 2)
            { // loop on pairs (key,value)
                // Joint keys are one-based, so j1_config configures index 0; a number larger than
                // the robot's axis count is ignored.
                Match m = r.Match(configKeyValue[i]);
                if ((m != null) && m.Success)
                {
                    // A value other than yes or no sets the joint to dontCare, the same as leaving
                    // it out.
                    int ith = int.Parse(m.Groups[1].Value);
                    if (ith <= this.Robot.NumAxes && configKeyValue[i + 1] != null)
                    {
                        if (configKeyValue[i + 1] == "yes")
                            ConfigurationDatas[ith - 1] = new TxJointConfigurationData(TxJointConfigurationData.TxJointState.positive, turnVal[ith - 1]);
                        else if (configKeyValue[i + 1] == "no")
                            ConfigurationDatas[ith - 1] = new TxJointConfigurationData(TxJointConfigurationData.TxJointState.negative, turnVal[ith - 1]);
                        else
                            ConfigurationDatas[ith - 1] = new TxJointConfigurationData(TxJointConfigurationData.TxJointState.dontCare, turnVal[ith - 1]);
                        jconfigset[ith - 1] = true;
                    }
                }
            }

            // for all axes that hadn't been set yet, we set it to dontCare
            for (int i = 0; i < this.Robot.NumAxes; i++)
                if (!jconfigset[i])
                    ConfigurationDatas[i] = new TxJointConfigurationData(TxJointConfigurationData.TxJointState.dontCare, turnVal[i]);
            // The configuration replaces the location's previous configuration data entirely.
            rcd.JointsConfigurations = ConfigurationDatas;
            this.TxLocation.RobotConfigurationData = rcd;
        }

        #endregion

        /// <summary>
        /// Falls back to the application's robot system robot without storing it, so a later change
        /// of that robot is seen on the next call.
        /// </summary>
        public COlpUtilRobot GetRobot()
        {
            if (m_robot == null)
            {
                return m_app.RobotSystem.Robot;
            }
            return m_robot;
        }

        /// <summary>
        /// The data name properties below are pass-throughs to the handler.
        /// </summary>
        public virtual string SpotDataName
        {
            get
            {
                return m_roboticParametersHandler.GetSpotDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSpotDataName(TxLocation, value);
            }
        }

        public string StudDataName
        {
            get
            {
                return m_roboticParametersHandler.GetStudDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetStudDataName(TxLocation, value);
            }
        }
        public virtual string SpeedDataName
        {
            get
            {
                return m_roboticParametersHandler.GetSpeedDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetSpeedDataName(TxLocation, value);
            }
        }
        public virtual string BeadDataName
        {
            get
            {
                return m_roboticParametersHandler.GetBeadDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetBeadDataName(TxLocation, value);
            }
        }
        public virtual string TriggDataName
        {
            get
            {
                return m_roboticParametersHandler.GetTriggDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetTriggDataName(TxLocation, value);
            }
        }
        public string CollisionDataName
        {
            get
            {
                return m_roboticParametersHandler.GetCollisionDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetCollisionDataName(TxLocation, value);
            }
        }

        public string OrientationDataName
        {
            get
            {
                return m_roboticParametersHandler.GetOrientationDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetOrientationDataName(TxLocation, value);
            }
        }

        public virtual string LoadDataName
        {
            get
            {
                return m_roboticParametersHandler.GetLoadDataName(TxLocation);
            }
            set
            {
                m_roboticParametersHandler.SetLoadDataName(TxLocation, value);
            }
        }

        /// <summary>
        /// Plain string parameter; the motion command services decide from the location whether its
        /// process type is customized.
        /// </summary>
        public string CustomizedProcessType
        {
            get
            {
                return GetStringParameter(C_ATTR_CUSTOMIZED_PROCESS_TYPE);
            }
            set
            {
                SetStringParameter(C_ATTR_CUSTOMIZED_PROCESS_TYPE, value);
            }
        }

        /// <summary>
        /// Uses the application's robot system services rather than the location's own robot; an
        /// empty array when no services exist.
        /// </summary>
        public string[] AvailableCustomizedProcessTypes
        {
            get
            {
                if (m_app.RobotSystem.OlpMotionCommandServices != null)
                {
                    return m_app.RobotSystem.OlpMotionCommandServices.GetAllProcessTypes(TxLocation);
                }
                else
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// Null when not customized, when the robot has no motion services, or when the services
        /// throw.
        /// </summary>
        public ArrayList CustomizedMotionRoboticParameters
        {
            get
            {
                if (!IsCustomized)
                {
                    return null;
                }

                // invoke the motion services
                try
                {
                    ArrayList retVal = null;
                    if (Robot.OlpMotionCommandServices != null)
                    {
                        retVal = Robot.OlpMotionCommandServices.GetCustomizedMotionRoboticParameters(TxLocation);
                    }
                    return retVal;
                }
                catch
                {
                }
                return null;
            }
        }

        /// <summary>
        /// True only for via locations marked as dummy seams with the PAINT dummy process.
        /// </summary>
        public bool IsViaPaint
        {
            get
            {
                if (TxLocation as TxRoboticViaLocationOperation != null &&
                    IsDummySeam == EnumOlpUtilBool.TRUE &&
                    DummyProcess == EnumOlpUtilProcess.PAINT)
                {
                    return true;
                }

                return false;
            }
            // The setter writes both markers without checking the location type, so on a non-via
            // location the getter still answers false.
            set
            {
                if (value)
                {
                    DummyProcess = EnumOlpUtilProcess.PAINT;
                    IsDummySeam = EnumOlpUtilBool.TRUE;
                }
                else
                {
                    DummyProcess = EnumOlpUtilProcess.UNDEFINED;
                    IsDummySeam = EnumOlpUtilBool.UNDEFINED;
                }
            }
        }

        /// <summary>
        /// Stored as a boolean parameter.
        /// </summary>
        public bool IsCircularStart
        {
            get
            {
                return GetBoolParameter(C_ATTR_CIRCLE_START);
            }
            set
            {
                SetBoolParameter(C_ATTR_CIRCLE_START, value);
            }
        }

        /// <summary>
        /// Taken from the direct parent operation.
        /// </summary>
        public int NumberOfActiveGuns
        {
            get
            {
                return this.ParentOperation.NumberOfActiveGuns;
            }
        }

        public int NumberOfActiveServoGuns
        {
            get
            {
                return this.ParentOperation.NumberOfActiveServoGuns;
            }
        }

        /// <summary>
        /// Real welds report their weld point's assigned parts, seams the parts of their seam
        /// operation's manufacturing feature; otherwise null.
        /// </summary>
        public TxObjectList AssignedParts
        {
            get
            {
                if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
                {
                    TxWeldPoint wp = (TxLocation as TxWeldLocationOperation).WeldPoint;
                    if (wp == null || wp.AssignedParts == null)
                    {
                        return null;
                    }
                    return wp.AssignedParts;
                }
                else if (IsSeam)
                {
                    TxRoboticSeamOperation seam = this.ParentSeamOperation;
                    if (seam != null)
                    {
                        TxSeamMfgFeature seamMfg = seam.SeamMfgFeature as TxSeamMfgFeature;
                        if (seamMfg != null)
                        {
                            return seamMfg.AssignedParts;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Stack thickness from real weld or seam locations; the undefined value for every other
        /// location.
        /// </summary>
        public double JointThickness
        {
            get
            {
                double thickness = C_DOUBLE_UNDEFINED_VALUE;
                if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
                {
                    thickness = (TxLocation as TxWeldLocationOperation).GetStackThickness(true);
                }
                else if (IsSeam)
                {
                    thickness = (TxLocation as TxRoboticSeamLocationOperation).GetStackThickness(true);
                }
                return thickness;
            }
        }

        #region COlpUtilTxObject

        /// <summary>
        /// Trims the description and replaces each "\r\n" with a space, so "  a\r\nb " becomes "a
        /// b"; a lone "\n" is kept. An empty result is returned as null.
        /// </summary>
        public virtual string Comment
        {
            get
            {
                string descr = TxLocation.Description.Trim(); // trims any leading or trailing spaces

                // remove enter return carriage chars
                // TR 31404 - OLP deletes all the comments on a location if there is a new line in any comment
                // so we replace the new line with a space.
                descr = descr.Replace("\r\n", " ");

                if (string.IsNullOrEmpty(descr))
                {
                    descr = null;
                }
                return descr;
            }
            // Null is written to the description as an empty string, but the handler receives the
            // original value, null included.
            set
            {
                if (value == null)
                {
                    TxLocation.Description = string.Empty;
                }
                else
                {
                    TxLocation.Description = value;
                }

                // also store in OLP comments attribute - this might cause an element in the collection to be empty (empty string)
                m_roboticParametersHandler.SetComment(TxLocation, value);
            }
        }

        /// <summary>
        /// Real welds also attach their weld point to the same parent, so both move together.
        /// </summary>
        public void AttachTo(ITxLocatableObject parentObj)
        {
            (TxLocation as ITxLocatableObject).AttachTo(parentObj);
            if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
            {
                // also attach weld point to the parent
                AttachWeldPointTo(parentObj);
            }
        }
        /// <summary>
        /// Throws for a location that is not a weld location operation; does nothing when no weld
        /// point exists.
        /// </summary>
        public void AttachWeldPointTo(ITxLocatableObject parentObj)
        {
            TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
            if (txOperation == null)
            {
                throw new COlpUtilInternalErrorException("COlpUtilLocation.AttachWeldPointTo called on a non weld location");
            }

            TxWeldPoint wp = txOperation.WeldPoint;
            if (wp != null)
            {
                wp.AttachTo(parentObj);
            }
        }
        public void Detach()
        {
            (TxLocation as ITxLocatableObject).Detach();
            if (IsWeld && IsDummyWeld != EnumOlpUtilBool.TRUE)
            {
                // also detach weld point from the parent
                DetachWeldPoint();
            }
        }
        public void DetachWeldPoint()
        {
            TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
            if (txOperation == null)
            {
                throw new COlpUtilInternalErrorException("COlpUtilLocation.AttachWeldPointTo called on a non weld location");
            }

            TxWeldPoint wp = txOperation.WeldPoint;
            if (wp != null)
            {
                wp.Detach();
            }
        }

        #endregion

        #region COlpUtilRoboticLocation

        /// <summary>
        /// Reads CommentsCount and then one string parameter per index from zero upwards.
        /// </summary>
        public System.Collections.Specialized.StringCollection Comments
        {
            get
            {
                StringCollection retVal = new StringCollection();
                for (int i = 0; i < CommentsCount; i++)
                {
                    retVal.Add(GetStringParameter(C_ATTR_COMMENT + i));
                }
                return retVal;
            }
            // Writes each entry and then the count. Shrinking from three comments to one leaves
            // the parameters for indexes 1 and 2 stored but no longer read.
            set
            {
                string tempCommentString = string.Empty;

                for (int i = 0; i < value.Count; i++)
                {
                    tempCommentString = C_ATTR_COMMENT + i;
                    SetStringParameter(tempCommentString, value[i]);
                }
                CommentsCount = value.Count;
            }
        }

        /// <summary>
        /// Int parameter; the undefined sentinel comes back when it was never written, and Comments
        /// uses that value as its loop bound.
        /// </summary>
        public int CommentsCount
        {
            get
            {
                return GetIntParameter(C_ATTR_COMMENTS_COUNT);
            }
            set
            {
                SetIntParameter(C_ATTR_COMMENTS_COUNT, value);
            }
        }

        public bool IsActiveGunTypeX
        {
            get
            {
                COlpUtilKinematicGun gun = ActiveGun as COlpUtilKinematicGun;
                return (gun != null && gun.IsXGun);
            }
        }

        /// <summary>
        /// generate a markup to be placed before the line prefixed with a location with TX_LOC id{location ID} such as{{TX_LOC ID16}}
        /// this helps identifying the locations between the robot program request updates.
        /// </summary>
        public string DownSimulationMarkup
        {
            // With a location Id of 16 this yields "{{TX_LOC ID16}}".
            get
            {
                return string.Format(COlpUtilLocation.C_STR_DOWN_SIMULATION_MARKUP_FMT, (this.TxLocation as ITxObject).Id);
            }
        }

        /// <summary>
        /// True when any command was produced as the default controller's weld command.
        /// </summary>
        public bool ContainsWeldDefaultInstruction
        {
            get
            {
                COlpUtilRoboticCommand[] commands = this.RoboticCommands;
                foreach(COlpUtilRoboticCommand command in commands)
                {
                    if(command.IsWeldCommandFromDefaultController)
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Get or set configuration data from the operation and its locations 
        /// </summary>
        public TxRobotConfigurationData ConfigurationData
        {
            // Raw configuration data of the location; IsTeached reports whether it is set.
            get
            {
                return TxLocation.RobotConfigurationData;
            }
            // Writes only when different. With AlwaysStoreTaughtPose, a non-null value also stores
            // the taught pose from JointCoordinates, which prefers a pose target, then an existing
            // taught pose, and only then computes a pose.
            set
            {
                if (!COlpUtilMisc.AreConfigDataEqual(TxLocation.RobotConfigurationData, value))
                {
                    TxLocation.RobotConfigurationData = value;
                }

                if (value != null)
                {
                    if (this.Robot.AlwaysStoreTaughtPose)
                    {
                        // SP5 - sync the taught configuration with the caretsian pose
                        this.SetTaughtPoseData(JointCoordinates, false);
                    }
                }
            }
        }

        #endregion COlpUtilRoboticLocation

        #region Paint triggers

        /// <summary>
        /// Each paint trigger factory stores its creation data in m_roboticTriggerCreationData and
        /// appends through CreateAndAppendPaintTrigger; null when the location cannot create
        /// triggers.
        /// </summary>
        public COlpUtilPaintTrigger CreateAndAppendOpenPaintTrigger(string sTriggerName, TxTransformation absoluteLocation)
        {
            ITxRoboticTriggerCreation triggerCreation = TxLocation as ITxRoboticTriggerCreation;
            if (triggerCreation == null)
            {
                return null;
            }
            m_roboticTriggerCreationData = new TxOpenPaintGunRoboticTriggerCreationData(sTriggerName, absoluteLocation);
            return CreateAndAppendPaintTrigger(triggerCreation, m_roboticTriggerCreationData);
        }

        public COlpUtilPaintTrigger CreateAndAppendClosePaintTrigger(string sTriggerName, TxTransformation absoluteLocation)
        {
            ITxRoboticTriggerCreation triggerCreation = TxLocation as ITxRoboticTriggerCreation;
            if (triggerCreation == null)
            {
                return null;
            }
            m_roboticTriggerCreationData = new TxClosePaintGunRoboticTriggerCreationData(sTriggerName, absoluteLocation);
            return CreateAndAppendPaintTrigger(triggerCreation, m_roboticTriggerCreationData);
        }

        public COlpUtilPaintTrigger CreateAndAppendChangeBrushPaintTrigger(string sTriggerName, string sBrushName, TxTransformation absoluteLocation)
        {
            ITxRoboticTriggerCreation triggerCreation = TxLocation as ITxRoboticTriggerCreation;
            if (triggerCreation == null)
            {
                return null;
            }
            m_roboticTriggerCreationData = new TxChangePaintGunBrushRoboticTriggerCreationData(sTriggerName, sBrushName, absoluteLocation);
            return CreateAndAppendPaintTrigger(triggerCreation, m_roboticTriggerCreationData);
        }

        #endregion Paint triggers

        #region Conveyors and customized data

        /// <summary>
        /// The taught position is kept per robot conveyor number; conveyor 2 uses
        /// "OLP_CONVEYOR2_POSITION_IN_SIMULATION". A null conveyor or conveyor number 65535 reads
        /// as undefined and is not written.
        /// </summary>
        public double GetTeachedConveyorPosition(COlpUtilConveyor conveyor)
        {
            if (conveyor == null || conveyor.RobotConveyorNumber == 65535)
            {
                return COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
            }
            string attrName = string.Format(C_ATTR_CONVEYOR_POSITION_IN_SIMULATION_FMT, conveyor.RobotConveyorNumber);
            return GetDoubleParameter(attrName);
        }

        public void SetTeachedConveyorPosition(COlpUtilConveyor conveyor, double dPosition)
        {
            if (conveyor == null || conveyor.RobotConveyorNumber == 65535)
            {
                return;
            }
            string attrName = string.Format(C_ATTR_CONVEYOR_POSITION_IN_SIMULATION_FMT, conveyor.RobotConveyorNumber);
            SetDoubleParameter(attrName, dPosition);
        }

        /// <summary>
        /// Keeps the object currently edited by the parameters editor, because the services call
        /// may replace it, and puts it back afterwards; any failure leaves the result null.
        /// </summary>
        public string GetCustomizedDataName(string sDataType)
        {
            if (!IsCustomized)
            {
                return null;
            }

            string dataName = null;

            // keep the object edited by the parameters editor, the services may change it
            COlpUtilOlpEditor editor = m_app as COlpUtilOlpEditor;
            IOlpUtilMotionParametrizableObjectWithCommands motionObj = null;
            if (editor != null)
            {
                motionObj = editor.RoboticParametersEditor.MotionObj;
            }

            try
            {
                dataName = OlpMotionCommandServices_GetDataName(sDataType);
            }
            catch (Exception e)
            {
                if (e is MissingMethodException)
                {
                    m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, e.Message);
                }
            }

            // Only a non-null edited object is restored.
            if (motionObj != null)
            {
                editor.RoboticParametersEditor.MotionObj = motionObj;
            }
            return dataName;
        }

        /// <summary>
        /// The service's list is copied into a new array; null when not customized or when the call
        /// fails.
        /// </summary>
        public string[] GetCustomizedDataDownloadRepresentation(string sDataType)
        {
            if (!IsCustomized)
            {
                return null;
            }
            try
            {
                List<string> representation = OlpMotionCommandServices_GetDataDownloadRepresentation(sDataType);
                string[] ret = new string[representation.Count];
                representation.CopyTo(ret);
                return ret;
            }
            catch (Exception e)
            {
                if (e is MissingMethodException)
                {
                    m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, e.Message);
                }
                return null;
            }
        }

        #endregion Conveyors and customized data

        #region Aux functions

        // attach location to another object, and attach weld point if applicable
        // ============================================================================

        // shift the location

        /// <summary>
        /// Shift with defualt reframe(absolute coordinate)
        /// </summary>
        public void Shift(double dVal, EnumOlpUtilAxis axis, TxTransformation reframe)
        {
            // Builds a translation along a single axis; with dVal 10 and axis Y the offset is (0,
            // 10, 0). Any other axis value returns without shifting.
            TxVector trans = new TxVector();
            switch (axis)
            {

                case EnumOlpUtilAxis.X:
                    trans.X = dVal;
                    break;
                case EnumOlpUtilAxis.Y:
                    trans.Y = dVal;
                    break;
                case EnumOlpUtilAxis.Z:
                    trans.Z = dVal;
                    break;
                default:
                    return;
            }
            Shift(trans, reframe);
        }


        public void Shift(TxVector offset, TxTransformation reframe)
        {
            // The offset becomes a translation-only delta with a zero rotation.
            TxTransformation delta = new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.rpyXYZ);
            Shift(delta, reframe);
        }

        public void SelfShift(TxTransformation delta)
        {
            // Using the location's own absolute location as the reframe makes the offset and
            // rotation act along the location's own axes.
            Shift(delta, this.AbsoluteLocation);
        }


        /// <summary>
        /// Shift with custom reframe object.
        /// Replaced ReframeWithFrame() function.
        /// </summary>
        public void Shift(TxTransformation delta, TxTransformation reframe)
        {
            // Records the current state for RestorePosition, expresses the location in the
            // reframe, rotates only its orientation by the delta rotation while its position stays
            // put, then translates it along the reframe axes. With an identity reframe, a location
            // at (100, 0, 0) and a delta of (0, 0, 10) without rotation, the new location is (100,
            // 0, 10).
            m_positionRecorder.StorePosition(this);

            // store the relative matrix
            TxTransformation relative = COlpUtilMath.GetRelativeTransformation(reframe, this.AbsoluteLocation);

            // copy the rotation component to the relative matrix
            TxTransformation relativeEffDelta = new TxTransformation(new TxVector(), delta.RotationRPY_XYZ, TxTransformation.TxRotationType.rpyXYZ);
            // Only the orientation of the rotated matrix is copied back, so the rotation does not
            // swing the location around the reframe origin.
            COlpUtilMath.CopyOrientation(relativeEffDelta * relative, relative);

            // operating on the relative matrix, so that... 
            TxTransformation deltaLoc = new TxTransformation(delta.Translation, new TxVector(), TxTransformation.TxRotationType.rpyXYZ);

            // correct position in relative coordinates
            TxTransformation normRelative = deltaLoc * relative;

            // set new absolute position according to relative shift
            AbsoluteLocation = reframe * normRelative;

            // if location is teached (i.e. stores a relative position), we should update this as well
            TxTransformation relativeLoc = TeachedRelativePosition;
            // A taught relative position is moved by the same delta, computed through its absolute
            // form and converted back to the teach frame, so both representations stay consistent.
            if (relativeLoc != null)
            {
                TxFrame frame = TeachedReferenceFrame;
                TxTransformation absTeachRef;
                if (frame != null)
                {
                    // create the absolute matrix
                    absTeachRef = frame.AbsoluteLocation * relativeLoc;
                }
                else
                {
                    // if no frame is given, assume simple relative pos is the abs
                    absTeachRef = relativeLoc;
                }

                // store the relative matrix
                TxTransformation relativeTeach = COlpUtilMath.GetRelativeTransformation(reframe, absTeachRef);

                // copy the rotation component to the relative matrix
                COlpUtilMath.CopyOrientation(relativeEffDelta * relativeTeach, relativeTeach);

                // correct position in relative coordinates
                TxTransformation normRelativeTeach = deltaLoc * relativeTeach;

                // set new absolute position according to relative shift
                TxTransformation absoluteShift = reframe * normRelativeTeach;

                // calculate the relative for the teach frame.
                if (frame != null)
                {
                    // Re-expressed in the teach frame, which is the form TeachedAbsoluteLocation
                    // expects.
                    TeachedRelativePosition = COlpUtilMath.GetRelativeTransformation(frame.AbsoluteLocation, absoluteShift);
                }
                else
                {
                    TeachedRelativePosition = absoluteShift;
                }
            }
        }

        /// <summary>
        /// Reverts the operations done by every call to
        /// ShiftWithAbsoluteFrame or ShiftByExternal to the point, since the last
        /// time that StorePosition had been called.
        /// Use ForgetPosition or before StorePosition to reset the switch.
        /// </summary>
        public void RestorePosition()
        {
            // Replays the single snapshot taken by the most recent Shift or ExternalShift.
            m_positionRecorder.RestorePosition(this);
        }

        /// <summary>
        /// Shift the location by a given amount in the direction of the given external axis.
        /// Beware: For it to work you have to tell it the RELATIVE direction in which to move
        /// and the amount of movement.
        /// </summary>
        public void ExternalShift(double externalJointOffset, int externalIndex)
        {
            // The snapshot is taken even when the location has no externals and the method returns
            // early. Offsets are added to the stored values, which Externals does not convert to
            // degrees.
            m_positionRecorder.StorePosition(this);

            double[] exts = Externals;
            if (exts == null)
            {
                return;
            }

            // only proceed if index is in range
            if (0 <= externalIndex && externalIndex < exts.Length)
            {
                // Out-of-range indexes leave the values unchanged, yet they are still written back
                // below, which drops entries that read as undefined.
                exts[externalIndex] += externalJointOffset;
            }

            Externals = exts;
        }

        // Copy

        // copy the position of the given location, so that 'this' will
        // be located identically to the given location. attach 'this' to the same
        // parent in which the given location is attached.
        public void CopyPosition(COlpUtilLocation source)
        {
            // Copies absolute and taught positions first, then aligns parent-operation settings,
            // attachment, externals and configuration.
            AbsoluteLocation = source.AbsoluteLocation;
            TeachedRelativePosition = source.TeachedRelativePosition;

            COlpUtilRoboticOperation thisOp = ParentNonSeamOperation;
            COlpUtilRoboticOperation sourceOp = source.ParentNonSeamOperation;
            // When the locations belong to different operations, the teach frame, mounted
            // workpiece flag and active gun are copied onto this location's operation, changing
            // them for every location in that operation.
            if (sourceOp != null && !thisOp.Equals(sourceOp))
            {
                if (TeachedRelativePosition != null)
                {
                    thisOp.TeachedReferenceFrame = sourceOp.TeachedReferenceFrame;
                }
                thisOp.TxOperationAsRobotic.IsMountedWorkpieceOperation = sourceOp.TxOperationAsRobotic.IsMountedWorkpieceOperation;
                thisOp.ActiveGun = sourceOp.ActiveGun;
            }

            // find a parent that will accept attaching 'this' and attach it to that parent
            ITxLocatableObject parent = (source.TxLocation as ITxLocatableObject).AttachmentParent;
            // Climbs the source's attachment chain until a parent this location can attach to is
            // found.
            while (parent != null && !(TxLocation as ITxLocatableObject).CanAttachTo(parent))
            {
                // get the parent's parent
                parent = parent.AttachmentParent;
            }

            if (parent != null)
            {
                AttachTo(parent);
            }
            else
            {
                // Without a suitable parent, an RTCP source means attaching to the robot flange;
                // otherwise the location is detached.
                if (source.IsRtcp)
                {
                    AttachTo(Robot.Flange as ITxLocatableObject);
                }
                else
                {
                    Detach();
                }
            }

            // copy external axes and configuration data
            TxLocation.RobotExternalAxesData = source.TxLocation.RobotExternalAxesData;
            TxLocation.RobotDepartureExternalAxesData = source.TxLocation.RobotDepartureExternalAxesData;
            TxLocation.RobotConfigurationData = source.TxLocation.RobotConfigurationData;
        }

        /// <summary>
        /// Copy parameters and duration from the given location
        /// </summary>
        /// <param name="source">the location to copy from</param>
        public void CopyParameters(COlpUtilLocation source)
        {
            // Copying onto itself is skipped, because removing the old parameters first would lose
            // the ones to copy.
            if (Equals(source))
            {
                return;
            }

            // prepare the params - remove all old params
            foreach (TxRoboticParam param in Parameters)
            {
                // Every existing parameter is removed by type before the source's parameters are
                // added, so none of the old values survive.
                TxLocation.RemoveParameter(param.Type);
            }

            // put in the new params
            foreach (TxRoboticParam param in source.Parameters)
            {
                TxLocation.SetParameter(param);
            }

            // duration
            TxLocation.Duration = source.TxLocation.Duration;

            // During simulation, a dummy relative-move copy of a real location records that real
            // location as its parent.
            if (m_app is COlpUtilMopSim)
            {
                COlpUtilMopSim mopsim = m_app as COlpUtilMopSim;
                if (mopsim.IsDummyRelMoveLocation(this) && !mopsim.IsDummyRelMoveLocation(source))
                {
                    // if we create a dummy relmove loc - we must sign it to the real loc
                    this.ParentRealLocation = source;
                }
            }

        }

        #endregion

        #region Misc functions

        // returns array of motion types supported by this location, optionally a customized process type
        public List<TxRRSMotionType> GetSupportedMotionTypes(string sCustomizedProcessType)
        {
            // A missing service method is reported as a controller mismatch; any failure or a null
            // answer falls back to joint move and linear, plus circular for every location that is
            // not a weld.
            List<TxRRSMotionType> ret = null;
            try
            {
                ret = OlpMotionCommandServices_GetMotionTypes(sCustomizedProcessType);
            }
            catch (MissingMethodException ex)
            {
                m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
            }
            catch
            {
                ret = null;
            }

            if (ret == null)
            {
                // not customized - supported are ptp lin and circ - TR 27896 - Spline is also supported.
                ret = new List<TxRRSMotionType>();
                ret.Add(TxRRSMotionType.jointMove);
                ret.Add(TxRRSMotionType.linear);
                if (!IsWeld) ret.Add(TxRRSMotionType.circular);
            }

            return ret;
        }

        public bool TeachConfiguration(TxPoseData robotPose)
        {
            // Returns false without writing when the robot gives no configuration or an invalid
            // one.
            TxRobotConfigurationData configData = Robot.GetPoseConfiguration(robotPose);
            if (configData == null || COlpUtilMisc.IsConfigDataInvalid(configData))
            {
                // configuration(s) aren't well-defined
                return false;
            }
            // Exceptions from the setter are swallowed and true is still returned.
            try
            {
                ConfigurationData = configData;
            }
            catch { }

            return true;
        }

        public void UnTeachConfiguration()
        {
            ConfigurationData = null;
        }

        #region External axes get/set funcs

        /// <summary>
        /// Set the value of an external axis real joint, using the device itself and not the COlpUtilRail, for example
        /// this function will allow setting a winch external unrelated to the robot.
        /// </summary>
        /// <param name="device">the device that owns the joint</param>
        /// <param name="joint">the joint to set the value for</param>
        /// <param name="dVal">the value to set</param>
        public void SetExternal(ITxDevice device, TxJoint joint, double dVal)
        {
            // Values for revolute joints are given in degrees and stored in radians; the undefined
            // value removes the joint's entry.
            TxLocation.RobotExternalAxesData = ComputeUpdatedExternals(device, joint, dVal, TxLocation.RobotExternalAxesData);
        }

        /// <summary>
        /// Get the value of an external axis real joint, using the device itself and not the COlpUtilRail, for example
        /// this function will allow setting a winch external unrelated to the robot.
        /// </summary>
        /// <param name="joint">the joint to get the value for</param>
        public double GetExternal(TxJoint joint)
        {
            // Returns degrees for revolute joints and the undefined value when the joint has no
            // entry.
            return GetExternalAxisValue(joint, TxLocation.RobotExternalAxesData);
        }

        #endregion External axes get/set funcs

        /// <summary>
        /// Sorts the triggers of the location according to the given sorted indexes.
        /// Note that because of OLP API, all paint triggers are deleted and recreated.
        /// </summary>
        /// <param name="aiTriggerIndexes">an array of integers representing the sorted indexes to change according to</param>
        /// <returns> true if successful </returns>
        public bool TriggersSort(int[] aiTriggerIndexes)
        {
            // Check that the indexes match the triggers
            int iSize = RoboticTriggers.Length;
            // The index array must have one entry per trigger; zero or one trigger is already
            // sorted.
            if (iSize != aiTriggerIndexes.Length)
            {
                return false;
            }

            if (iSize <= 1)
            {
                return true;
            }

            // Create a sorted array of the triggers
            int[] aiIndexes = (int[])aiTriggerIndexes.Clone();
            COlpUtilRoboticTrigger[] acRoboticTrigger = new COlpUtilRoboticTrigger[iSize];
            int iCurrIndex = 0;
            int iMinIndex = 0;

            // Selection by smallest remaining index value: indexes 2, 0, 1 order the triggers as
            // trigger 1, trigger 2, trigger 0. A chosen slot is set to Int32.MaxValue so it is not
            // picked again.
            for(int i=0; i<aiIndexes.Length; i++)
            {
                iMinIndex = Int32.MaxValue;
                for(int j=0; j<iSize; j++)
                {
                    if(aiIndexes[j]<iMinIndex)
                    {
                        iMinIndex = aiIndexes[j];
                        iCurrIndex = j;
                    }
                }

                // RoboticTriggers rebuilds its wrappers on each access, so the selected trigger is
                // wrapped fresh here.
                acRoboticTrigger[i] = RoboticTriggers[iCurrIndex];
                aiIndexes[iCurrIndex] = Int32.MaxValue;
            }

            // Do this loop to assure that all triggers are created so that the loop in Olp is not broken.
            // After this loop, the triggers are actually sorted.
            // Also, assure that for each paint trigger, a new paint command gets created! This loop must
            // go in order - to make sure the paint commands are placed on the right place and sort the paint triggers.
            COlpUtilRoboticTrigger oTempTrig = null;
            // Recreates each trigger in the sorted order at the end of the location's trigger list
            // and deletes the original, so once every trigger has been recreated the list is in
            // the sorted order.
            for(int i=0; i<iSize; i++)
            {
                oTempTrig = null;
                COlpUtilRoboticTrigger oCurrTrig = acRoboticTrigger[i];
                if(oCurrTrig is COlpUtilPaintTrigger)
                {
                    switch(((COlpUtilPaintTrigger)oCurrTrig).PaintAction)
                    {
                        case EnumOlpUtilPaintAction.CHANGE_BRUSH:
                            oTempTrig = CreateAndAppendChangeBrushPaintTrigger(oCurrTrig.Name, 
                                ((COlpUtilPaintTrigger) oCurrTrig).BrushName, 
                                ((COlpUtilPaintTrigger) oCurrTrig).AbsoluteLocation);
                            break;
                        case EnumOlpUtilPaintAction.OPEN:
                            oTempTrig = CreateAndAppendOpenPaintTrigger(oCurrTrig.Name,
                                ((COlpUtilPaintTrigger) oCurrTrig).AbsoluteLocation);
                            break;
                        case EnumOlpUtilPaintAction.CLOSE:
                            oTempTrig = CreateAndAppendClosePaintTrigger(oCurrTrig.Name,
                                ((COlpUtilPaintTrigger) oCurrTrig).AbsoluteLocation);
                            break;
                    }
                }
                // In OLP 12.1 version you have to create all the triggers here.

                if (oTempTrig == null) // Don't forget to remove all the paint triggers, the result of this loop!
                {
                    // Non-paint triggers, or a failed creation, make the method return false at
                    // that point, after the earlier triggers have already been recreated and
                    // deleted.
                    return false;
                }

                // Add correct data to the newly created trigger:
                foreach(object parameter in oCurrTrig.Parameters)
                {
                    oTempTrig.Parameters.Add(parameter);
                }
                // The original is deleted only after its parameters were copied to the new
                // trigger.
                oCurrTrig.TxObject.Delete();
            }

            // All the actual work is done, return true.
            return true;
        }

        /// <summary>
        /// Writing the flag is the only action; the path editor reacts to the parameter.
        /// </summary>
        public void RefreshPathEditor()
        {
            SetBoolParameter(C_ATTR_REFRESH_DISPLAY, true);
        }

        /// <summary>
        /// Null when the robot system has no dynamic parameters handler or the parameter has no
        /// complex representation for this layer.
        /// </summary>
        public string GetDynamicParameter(string sParameter, TxOlpCommandLayerRepresentation eLayer)
        {
            ITxOlpRobotControllerParametersHandler eHandler = m_app.RobotSystem.DynamicParametersHandlerInterface;
            if (eHandler != null)
            {
                if (eHandler.HasComplexRepresentation(sParameter, TxLocation, eLayer))
                {
                    return eHandler.GetComplexRepresentation(sParameter, TxLocation, eLayer);
                }
            }
            return null;
        }

        /// <summary>
        /// Only parameters with a complex representation in the given layer are passed on to the
        /// handler.
        /// </summary>
        public void SetDynamicParameter(string sParameter, string sValue, TxOlpCommandLayerRepresentation eLayer)
        {
            ITxOlpRobotControllerParametersHandler eHandler = m_app.RobotSystem.DynamicParametersHandlerInterface;
            if (eHandler != null)
            {
                if (eHandler.HasComplexRepresentation(sParameter, TxLocation, eLayer))
                {
                    eHandler.OnComplexValueChanged(sParameter, sValue, TxLocation);
                }
            }
            return;
        }

        /// <summary>
        /// Self-Shift the location by offset in how it looks according to the wrong tcp w.r.t the correct tcp. 
        /// </summary>
        /// <param name="update">the shift method - how to compute the shift offset (inverse or invert)</param>
        /// <param name="wrongTcp">the existing tcp</param>
        /// <param name="correctTcp">the correct tcp to shift according to</param>
        public void SelfShiftByTcpOffset(EnumOlpUtilShiftMethod update, TxTransformation wrongTcp, TxTransformation correctTcp)
        {           
            // The offset between the wrong and correct TCP, computed by the given method, is
            // applied along the location's own axes.
            TxTransformation deltaPos = COlpUtilMath.ComputeOffsetBetweenTransformations(wrongTcp, correctTcp, update);
            SelfShift(deltaPos);
            return;
        }

        /// <summary>
        /// Get taught pose data, but with validation check
        /// </summary>
        /// <param name="bCheck">whether to check validation of taught pose data</param>
        /// <returns>TxPoseData if taught pose data exists and is valid</returns>
        public TxPoseData CheckGetTaughtPoseData(bool bCheck)
        {
            // A missing taught pose gives null. When checking is requested and the robot does not
            // use a numeric inverse, an invalid taught pose is also erased from the location
            // before null is returned.
            TxPoseData poseData = TxLocation.GetTaughtPose();

            // check if the motion is not teached
            if (poseData == null)
            {
                return null;
            }

            // check when checking is necessary and the robot doesn't use numeric inverse
            if (bCheck && !Robot.TxRobot.UsesNumericInverse)
            {
                // reset the taught pose data if it isn't valid
                if (!TxLocation.IsTaughtPoseValid())
                {
                    SetTaughtPoseData(null, false);
                    poseData = null;
                }
            }

            return poseData;
        }

        /// <summary>
        /// Replace old command with new command
        /// </summary>
        /// <param name="cmdOld">command to replace</param>
        /// <param name="cmdNew">the new command</param>
        /// <returns>return the new command created from OLP, null if failed to replace</returns> 
        public COlpUtilRoboticCommand ReplaceCommand(COlpUtilRoboticCommand cmdOld, 
            COlpUtilRoboticCommand cmdNew)
        {
            // Get the Commands array
            int commandsCount = TxLocation.Commands.Count;

            // Replaces by appending the new command, moving it right after the old one and
            // deleting the old one. For A, B, C replacing B: append N gives A, B, C, N; moving
            // gives A, B, N, C; deleting gives A, N, C. Null when the old command is not on this
            // location.
            if (commandsCount == 0)
            {
                return null;
            }

            // Move the new command last
            TxRoboticCommand thisCmdAt;
            TxRoboticCommand oldCommand = cmdOld.TxCommand;
            int i = 0;
            for (; i < commandsCount; i++)
            {
                if (TxLocation.GetCommandAt(i) == oldCommand)
                {
                    break;
                }
            }

            if (i >= commandsCount)
            {
                return null;
            }

            // The copy is created through AppendCommand, so it lands at index commandsCount.
            cmdNew = AppendCommand(cmdNew);

            // Move it in front to the old one
            if (i < commandsCount)
            {
                // After the append the new command sits at the old count as its index.
                thisCmdAt = TxLocation.GetCommandAt(commandsCount);
                TxLocation.MoveCommandAfter(thisCmdAt, oldCommand);
            }

            // Delete the old one
            RemoveCommand(oldCommand);

            return cmdNew;
        }

        /// <summary>
        /// Check if the location moves with joint
        /// </summary>
        /// <param name="joint">the joint to check</param>
        /// <returns>true if moved by joint, false otherwise</returns>
        public bool IsMovedByJoint(TxJoint joint)
        {
            // Tests whether a joint moves the location by moving the joint, reading the location,
            // and putting the joint back.
            double lowerLimit = joint.LowerSoftLimit;
            double upperLimit = joint.UpperSoftLimit;

            // joint has no limit - cannot test which means it can't move the location!
            if (Math.Abs(upperLimit - lowerLimit) < 0.01)
            {
                // A soft range narrower than 0.01 counts as a joint that cannot move, so false is
                // returned without moving it.
                return false;
            }

            // get joint original value and move it to another value
            double oldVal = joint.CurrentValue;
            TxTransformation oldMatrix = AbsoluteLocation;
            double jointDeltaVal;
            // Moves halfway toward the farther limit. With limits 0 to 100 and a current value of
            // 30, the delta is (100 - 30) / 2 = 35, so the joint is tried at 65.
            if (oldVal - lowerLimit > upperLimit - oldVal)
            {
                jointDeltaVal = (lowerLimit - oldVal) / 2.0;
            }
            else
            {
                jointDeltaVal = (upperLimit - oldVal) / 2.0;
            }

            // scale the delta value of a revolute joint
            if (joint.Type == TxJoint.TxJointType.revolute)
            {
                // Revolute deltas are scaled by a fixed factor before use.
                jointDeltaVal *= 0.270471;
            }

            // the delta of joint value can be NaN when upper/lower limits are infinity
            joint.CurrentValue = oldVal + jointDeltaVal;
            TxTransformation newMatrix = AbsoluteLocation;
            joint.CurrentValue = oldVal; // revert back

            // move/revert the joint and if the location moves, assume the bone is actually what moves the location
            return !COlpUtilMath.AreMatricesEqual(oldMatrix, newMatrix);
        }

        public string[] GetCustomizedSplinesFilters(string sProcess, string sDynParam)
        {
            // Keeps the second item of every filter whose first item equals sDynParam, in service
            // order, and trims the array to the number kept; for filters (a, x), (b, y), (a, z)
            // and parameter a the result is x, z.
            List<Tuple<string, string>> lFilters = m_app.RobotSystem.OlpMotionCommandServices.GetSplineMotionTypeFilters(TxLocation, sProcess);
            string[] arrayFilters = new string[lFilters.Count];
            int i = 0;
            foreach(Tuple<string,string> tuple in lFilters)
            {
                if (tuple.Item1 == sDynParam)
                {
                    arrayFilters[i++] = tuple.Item2;
                }
            }
            Array.Resize(ref arrayFilters, i);
            return arrayFilters;
        }

        #endregion Misc functions

        #endregion Methods

        #region Services

        /// <summary>
        /// Gets the location frame to reframe for coordinate(current, taught, relative pos) usage
        /// </summary>
        protected internal virtual COlpUtilWorkToolOrFrame ReframeForCoords
        {
            // Frame that relative coordinates are expressed in: for RTCP locations the RRS tool
            // frame (explicit or inherited) with the robot tool frame as fallback; otherwise the
            // RRS object frame (explicit or inherited) with the robot's RRS world frame as
            // fallback.
            get
            {
                COlpUtilOperation op = ParentOperation;

                if (IsRtcp) // rtcp
                {
                    TxFrame frame = RrsToolFrame;
                    bool bImplicitFrameHandled = false;
                    // During download or upload with inheritance from previous locations, the
                    // inherited frame is cached on the parent operation. An explicit frame clears
                    // that cache; otherwise a cached result is reused; otherwise it is computed
                    // and cached, including a null result.
                    if (RrsFrameInheritanceMode == EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION)
                    {
                        // TR 31294 - When doing Upload or Download, don't store the implicit frame so that new implicit frame will be searched
                        if (m_app is COlpUtilDownload || m_app is COlpUtilUpload)
                        {
                            bImplicitFrameHandled = true;
                            if (frame != null)
                            {
                                // Remove the stored implicit frame because it might have changed between downloads
                                op.ImplicitRrsToolFrame = null;
                                op.ImplicitRrsToolFrameFound = false;
                            }
                            else if (op.ImplicitRrsToolFrameFound)
                            {
                                frame = op.ImplicitRrsToolFrame;
                            }
                            else
                            {
                                op.ImplicitRrsToolFrame = frame = ImplicitRrsToolFrame;
                                op.ImplicitRrsToolFrameFound = true;
                            }
                        }
                    }
                    
                    // Outside the download and upload path, an inherited frame is searched
                    // whenever no explicit frame exists; inside it, a cached null is not searched
                    // again.
                    if (frame == null && !bImplicitFrameHandled)
                    {
                        frame = ImplicitRrsToolFrame;
                    }
                    if (frame != null)
                    {
                        return new COlpUtilWorkToolOrFrame(Robot, frame);
                    }
                    else
                    {
                        return new COlpUtilWorkToolOrFrame(Robot, Robot.Toolframe);
                    }
                }
                else  // absolute
                {
                    TxFrame frame = RrsObjectFrame;
                    bool bImplicitFrameHandled = false;
                    // The absolute branch also caches for the inheritance mode that falls back to
                    // the parent operation, which the RTCP branch does not.
                    if (RrsFrameInheritanceMode == EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION ||
                        RrsFrameInheritanceMode == EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION_OR_PARENT_OP)
                    {
                        if (m_app is COlpUtilDownload || m_app is COlpUtilUpload)
                        {
                            bImplicitFrameHandled = true;
                            if (frame != null)
                            {
                                // Not looking after the stored implicit frame because we are already the implicit frame.
                                op.ImplicitRrsObjectFrame = null;
                                op.ImplicitRrsObjectFrameFound = false;
                            }
                            else if (op.ImplicitRrsObjectFrameFound)
                            {
                                frame = op.ImplicitRrsObjectFrame;
                            }
                            else
                            {
                                op.ImplicitRrsObjectFrame = frame = ImplicitRrsObjectFrame;
                                op.ImplicitRrsObjectFrameFound = true;
                            }
                        }
                    }

                    // With mode NONE, ImplicitRrsObjectFrame returns the robot's RRS world frame.
                    if (frame == null && !bImplicitFrameHandled)
                    {
                        frame = ImplicitRrsObjectFrame;
                    }

                    if (frame != null)
                    {
                        return new COlpUtilWorkToolOrFrame(Robot, frame);
                    }
                    else
                    {
                        return new COlpUtilWorkToolOrFrame(Robot, Robot.RrsWorldFrame);
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether this location is circular (only through-via and end via, not start via)
        /// </summary>
        public virtual bool IsCircular
        {
            // Decided only by the RRS motion type, so a circular location with no circular
            // neighbours still counts.
            get
            {
                return RrsMotionType == TxRRSMotionType.circular; // TR 27884 - Limit the definition to RRS only
            }
        }

        /// <summary>
        /// generates a programview string which is then used as the location represetation in the simulation dialog, the representation
        /// can be configured using a string format constant for each app
        /// </summary>
        protected internal virtual string ControllerSpecificSimProgramView
        {
            // Builds the simulation line from the format constant. A joint move shows the joint
            // speed as a percentage and other motions the cartesian speed in mm/s; an undefined
            // speed is omitted. Example: "PTP P1 50% z1 gripper1 base1".
            get
            {
                TxRRSMotionType type = RrsMotionType;
                double sp;
                string val;
                string motionTypeCustomized = "";
                string motionType = "";
                if (type == TxRRSMotionType.jointMove)
                {
                    sp = RrsJointSpeed;
                    val = (sp == COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE) ? "" : (" " + COlpUtilMisc.DoubleToString(sp) + "%");
                }
                else
                {
                    sp = RrsCartesianPositionSpeed;
                    val = (sp == COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE) ? "" : (" " + COlpUtilMisc.DoubleToString(sp) + "mm/s");
                }

                switch (type)
                {
                    case TxRRSMotionType.jointMove:
                        motionType = "PTP";
                        break;
                    case TxRRSMotionType.linear:
                        motionType = "LIN";
                        break;
                    case TxRRSMotionType.circular:
                        motionType = "CIRC";
                        // A circular location following another circular location shows the
                        // previous location's name before its own, as in "CIRC P3 P4 100mm/s".
                        COlpUtilLocation prevLocation = ParentOperation.GetPreviousLocation(this);
                        if (prevLocation != null && prevLocation.RrsMotionType == TxRRSMotionType.circular)
                        {
                            motionTypeCustomized = prevLocation.Name + " ";
                        }
                        break;
                    case TxRRSMotionType.spline:
                        motionType = "SPLINE";
                        break;
                    case TxRRSMotionType.slew:
                        motionType = "SLEW";
                        break;
                }

                // format = {0} {1}{2}{3}{4}{5}{6}
                string zone = RrsZoneName;
                // A missing zone, tool or frame contributes an empty string, keeping the slots in
                // place without extra spaces.
                string sZone = (zone == null) ? "" : (" " + zone);

                // RTCP locations show the tool or mounted workpiece frame, others the tool or RRS
                // tool frame.
                COlpUtilWorkToolOrFrame toolOrFrame = (IsRtcp) ? WorkToolOrMountedWorkpieceFrame : WorkToolOrRrsToolFrame;
                string tool = (toolOrFrame == null) ? "" : (" " + toolOrFrame.Name);

                TxFrame frame = RrsObjectFrame;
                string coord;
                if (frame == null)
                {
                    coord = "";
                }
                else
                {
                    // The coordinate frame carries an extra " (rctp)" suffix for RTCP locations.
                    coord = " " + frame.Name + ((IsRtcp) ? " (rctp)" : "");
                }
                
                string representation = string.Format(
                    COlpUtilLocation.C_STR_SIM_PGM_VIEW_FMT, 
                    motionType, motionTypeCustomized, this.Name, val, sZone, tool, coord);

                return representation;
            }

        }

        // override return values, such that weld operations return the weld point frames
        // ============================================================================
        protected virtual TxFrame RrsFrameSpecificToMountedGun
        {
            // Plain locations use their RRS object frame; derived wrappers can return another
            // frame. IsRtcp and MountedWorkpieceFrame test it for null.
            get
            {
                // for normal locations, just return the regular rrs object frame
                return RrsObjectFrame;
            }
        }

        /// <summary>
        /// This class inherits no frames, so every implicit frame property gives its NONE result;
        /// derived wrappers can pick another mode.
        /// </summary>
        protected virtual EnumOlpUtilLocationParameterInheritanceMode RrsFrameInheritanceMode
        {
            get
            {
                return EnumOlpUtilLocationParameterInheritanceMode.NONE;
            }
        }

        #endregion  // Services

        #region Internal functions

        /// <summary>
        /// Note this property gets the robot belonging to this location, but does not actually store this robot leading to the wrapped robot (i.e. MountedWorkpieceFrame) to be a temporary
        /// associated with the location. Setting this value stores the robot in this location.
        /// </summary>
        internal COlpUtilRobot Robot
        {
            // Reading does not store the fallback robot; only the setter fixes the robot on this
            // wrapper.
            get
            {
                return GetRobot();
            }
            set
            {
                m_robot = value;
            }
        }

        /// <summary>
        /// Used only when parent op is TxRoboticSeamOperation or TxRoboticSeamViaOperation (for OLP TX use)
        /// </summary>
        /// <returns>TxRoboticSeamOperation of this location</returns>
        internal TxRoboticSeamOperation ParentSeamOperation
        {
            // Walks up the collection chain and returns the nearest seam operation, without
            // caching.
            get
            {
                ITxOrderedCompoundOperation parent = TxLocation.Collection as ITxOrderedCompoundOperation;
                while (parent != null)
                {
                    TxRoboticSeamOperation seamOp = parent as TxRoboticSeamOperation;
                    if (seamOp != null)
                    {
                        return seamOp;
                    }

                    parent = parent.Collection as ITxOrderedCompoundOperation;
                }
                return null;
            }
        }

        /// <summary>
        /// For a via in a continuous operation, the operation of the next seam location; for a seam
        /// location, the continuous operation's seam operation after this one's parent; otherwise
        /// null.
        /// </summary>
        internal COlpUtilRoboticOperation NextSeamOperation
        {
            get
            {
                if (IsVia && ParentContinuousOperation != null)
                {
                    COlpUtilLocation nextSeamLocation = ParentContinuousOperation.LocationList.GetNextSeamLocation(this);
                    if (nextSeamLocation != null)
                    {
                        return nextSeamLocation.ParentOperation;
                    }
                }
                else if (IsSeam)
                {
                    COlpUtilRoboticOperation continuousOp = ParentContinuousOperation;
                    COlpUtilRoboticOperation parentOp = ParentOperation;
                    if (continuousOp != null && parentOp != null)
                    {
                        return continuousOp.GetNextSeamOperation(parentOp);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Enum-bool parameters; UNDEFINED and FALSE both keep a location from being treated as a
        /// dummy seam or weld.
        /// </summary>
        internal EnumOlpUtilBool IsDummySeam
        {
            get
            {
                return GetEnumOlpUtilBoolParameter(C_ATTR_IS_DUMMY_SEAM);
            }
            set
            {
                SetEnumOlpUtilBoolParameter(C_ATTR_IS_DUMMY_SEAM, value);
            }
        }

        internal EnumOlpUtilBool IsDummyWeld
        {
            get
            {
                return GetEnumOlpUtilBoolParameter(C_ATTR_DUMMY_IS_WELD);
            }
            set
            {
                SetEnumOlpUtilBoolParameter(C_ATTR_DUMMY_IS_WELD, value);
            }
        }

        /// <summary>
        /// This function is used when running the robot in simulation. Sometime continuous via
        /// segments must remember their original position and speed of the robot in order to revert back to this state
        /// after a movej command which is sent by the controlleer to return to the position of the segment.
        /// </summary>
        internal IOlpUtilSimulationStep DummyMoveActiveInstruction
        {
            // Plain storage; nothing in this class reads it besides the getter.
            set
            {
                m_dummyMoveActiveInstruction = value;
            }
            get
            {
                return m_dummyMoveActiveInstruction;
            }
        }

        /// <summary>
        /// Stored as int; reading a never-written parameter yields the undefined sentinel cast to
        /// the enum.
        /// </summary>
        internal EnumOlpUtilProcess DummyProcess
        {
            get
            {
                return (EnumOlpUtilProcess)GetIntParameter(C_ATTR_DUMMY_PROCESS);
            }
            set
            {
                SetIntParameter(C_ATTR_DUMMY_PROCESS, (int)value);
            }
        }

        /// <summary>
        /// Null when not customized or without motion services. Failures are reported during
        /// simulation and give null there; other applications get a single line holding the
        /// formatted error text instead, or null when formatting fails too.
        /// </summary>
        public string[] CustomizedSimulationRepresentation
        {
            get
            {
                if (!IsCustomized)
                {
                    return null;
                }
                try
                {
                    if (Robot.OlpMotionCommandServices != null)
                    {
                        return Robot.OlpMotionCommandServices.GetCommandRepresentation(TxOlpCommandLayerRepresentation.Simulation, TxLocation);
                    }
                    return null;
                }
                catch (Exception e)
                {
                    if (m_app is COlpUtilMopSim)
                    {
                        m_app.ReportError("INVALID_CUSTOMIZED_SIMULATION_LAYER", CustomizedProcessType, e.Message);
                        return null;
                    }
                    try
                    {
                        return new string[] { string.Format(m_app.GetString("INVALID_CUSTOMIZED_SIMULATION_LAYER"), CustomizedProcessType, e.Message) };
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the simulation representation, with errors reported only when the
        /// application is the download.
        /// </summary>
        internal string[] CustomizedDownloadRepresentation
        {
            get
            {
                if (!IsCustomized)
                {
                    return null;
                }
                try
                {
                    if (Robot.OlpMotionCommandServices != null)
                    {
                        return Robot.OlpMotionCommandServices.GetCommandRepresentation(TxOlpCommandLayerRepresentation.Download, TxLocation);
                    }
                    return null;
                }
                catch (Exception e)
                {
                    if (m_app is COlpUtilDownload)
                    {
                        m_app.ReportError("INVALID_CUSTOMIZED_DOWNLOAD_LAYER", CustomizedProcessType, e.Message);
                        return null;
                    }
                    try
                    {
                        return new string[] { string.Format(m_app.GetString("INVALID_CUSTOMIZED_DOWNLOAD_LAYER"), CustomizedProcessType, e.Message) };
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// String parameter written and read as given.
        /// </summary>
        internal string UploadedSoftFields
        {
            get
            {
                return GetStringParameter(C_ATTR_UPLOADED_SOFT_FIELDS);
            }
            set
            {
                SetStringParameter(C_ATTR_UPLOADED_SOFT_FIELDS, value);
            }
        }

        /// <summary>
        /// Only circular locations in a parent operation are checked, and the location list decides
        /// whether this one is a via of its circle.
        /// </summary>
        public bool IsCircularVia
        {
            get
            {
                if (!IsCircular)
                {
                    return false;
                }
                COlpUtilRoboticOperation op = ParentNonSeamOperation;
                if (op == null)
                {
                    return false;
                }
                return op.LocationList.CheckIsCircularVia(this);
            }
        }

        /// <summary>
        /// Gets the work tool or RRS tool frame inherited according to the frame inheritance mode
        /// </summary>
        public virtual COlpUtilWorkToolOrFrame ImplicitWorkToolOrRrsToolFrame
        {
            // Inherits the work tool or RRS tool frame by mode: NONE gives null,
            // FROM_PARENT_OPERATION asks the parent operation, FROM_PREVIOUS_LOCATION scans
            // backwards from this location, and the last mode scans backwards and then falls back
            // to the parent operation.
            get
            {
                COlpUtilRoboticOperation op;
                COlpUtilLocationList locList;
                switch (RrsFrameInheritanceMode)
                {
                    case EnumOlpUtilLocationParameterInheritanceMode.NONE:
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PARENT_OPERATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        return op.WorkToolOrRrsToolFrame;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        // The scan starts at this location's own index, so an explicit value here
                        // is found first. With a tool on L0 and none on L1 and L2, L2 inherits the
                        // tool from L0.
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            COlpUtilWorkToolOrFrame toolOrFrame = locList[i].WorkToolOrRrsToolFrame;
                            if (toolOrFrame != null)
                            {
                                return toolOrFrame;
                            }
                        }
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION_OR_PARENT_OP:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            COlpUtilWorkToolOrFrame toolOrFrame = locList[i].WorkToolOrRrsToolFrame;
                            if (toolOrFrame != null)
                            {
                                return toolOrFrame;
                            }
                        }
                        // Reached only when no location from here back to the start defines one.
                        return op.WorkToolOrRrsToolFrame;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Gets the work tool or mounted workpiece frame inherited according to the frame inheritance mode
        /// </summary>
        public virtual COlpUtilWorkToolOrFrame ImplicitWorkToolOrMountedWorkpieceFrame
        {
            // Supports NONE, parent operation and previous location inheritance; the mode that
            // also falls back to the parent operation takes the default branch and gives null.
            get
            {
                COlpUtilRoboticOperation op;
                switch (RrsFrameInheritanceMode)
                {
                    case EnumOlpUtilLocationParameterInheritanceMode.NONE:
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PARENT_OPERATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        return op.WorkToolOrMountedWorkpieceFrame;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        COlpUtilLocationList locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            COlpUtilWorkToolOrFrame toolOrFrame = locList[i].WorkToolOrMountedWorkpieceFrame;
                            if (toolOrFrame != null)
                            {
                                return toolOrFrame;
                            }
                        }
                        return null;

                    default:
                        return null;
                }
            }
        }

        internal TxVector WeldPointDelta
        {
            // Translation of the weld point in the location's frame; the setter places the weld
            // point at the location plus that translation, with the location's orientation.
            get
            {
                return COlpUtilMath.GetRelativeTransformation(AbsoluteLocation, WeldPointAbsoluteLocation).Translation;
            }
            set
            {
                TxTransformation delta = new TxTransformation(value, new TxVector(), TxTransformation.TxRotationType.rpyXYZ);
                TxTransformation wpLocation = AbsoluteLocation * delta;
                WeldPointAbsoluteLocation = wpLocation;
            }
        }

        internal string WeldPointName
        {
            // Throws for non-weld locations; falls back to the location name when no weld point is
            // attached, and the setter does nothing in that case.
            get
            {
                TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
                if (txOperation == null)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.WeldPointName[get] called on a non weld location");
                }

                TxWeldPoint wp = txOperation.WeldPoint;
                if (wp != null)
                {
                    return wp.Name;
                }
                return Name;
            }
            set
            {
                TxWeldLocationOperation txOperation = m_txObject as TxWeldLocationOperation;
                if (txOperation == null)
                {
                    throw new COlpUtilInternalErrorException("COlpUtilLocation.WeldPointName[set] called on a non weld location");
                }

                TxWeldPoint wp = txOperation.WeldPoint;
                if (wp != null)
                {
                    wp.Name = value;
                }
            }
        }

        internal COlpUtilLocation ParentWayPoint
        {
            // Wraps the stored parent waypoint anew on each call, through the robot so it gets the
            // robot's wrapper type.
            get
            {
                ITxRoboticLocationOperation parentLoc = GetObjParameter(C_ATTR_PARENT_WAYPOINT) as ITxRoboticLocationOperation;
                if (parentLoc == null)
                {
                    return null;
                }
                COlpUtilLocation loc = new COlpUtilLocation(parentLoc, m_app);
                Robot.WrapLocation(ref loc);
                return loc;
            }
        }

        internal COlpUtilLocation WayPoint
        {
            get
            {
                COlpUtilRoboticOperation op = ParentNonSeamOperation;
                if (op == null)
                {
                    return null;
                }
                // Locations in the first half of the list use the entry waypoint and the rest the
                // exit waypoint. With six locations, the integer half is 3, so positions 1 and 2
                // take the entry and positions 3 to 6 the exit.
                if (PositionNumber < op.LocationList.Count / 2)
                {
                    return op.EntryWayPoint;
                }
                return op.ExitWayPoint;
            }
        }

        /// <summary>
        /// Always taken from the parent non-seam operation; nothing is stored on the location.
        /// </summary>
        internal COlpUtilRobot PartHolderRobot
        {
            get
            {
                return ParentNonSeamOperation.PartHolderRobot;
            }
        }

        internal TxPoseData PartHolderRobotTaughtPoseData
        {
            // Same encoding and overlay onto the current pose as the carrier robot values, for the
            // part-holder robot.
            get
            {
                if (PartHolderRobot == null)
                {
                    return null;
                }

                string val = GetStringParameter(C_ATTR_PART_HOLDER_ROBOT_POSITION_IN_SIMULATION);
                if (val == null)
                {
                    return null;
                }
                // Stored values beyond the part holder's axis count are ignored, and missing ones
                // keep the current joint values.
                double[] parsedParams = COlpUtilMisc.StringToDoubleList(val, ';');
                TxPoseData posedata = PartHolderRobot.CurrentPose;
                for (int i = 0; i < PartHolderRobot.NumAxes; i++)
                {
                    if (parsedParams.Length > i)
                    {
                        COlpUtilMisc.UpdateJointValueInPoseData(posedata, i, parsedParams[i]);
                    }
                }
                return posedata;
            }
            set
            {
                if (PartHolderRobot == null)
                {
                    return;
                }
                if (value == null)
                {
                    SetStringParameter(C_ATTR_PART_HOLDER_ROBOT_POSITION_IN_SIMULATION, null);
                    return;
                }
                string doubleParam = COlpUtilMisc.DoubleListToString(COlpUtilMisc.PoseDataToDoubleList(value), ';');
                SetStringParameter(C_ATTR_PART_HOLDER_ROBOT_POSITION_IN_SIMULATION, doubleParam);
            }
        }

        /// <summary>
        /// Paired with the part holder's externals by array position, as for the carrier robot.
        /// </summary>
        internal TxRobotExternalAxisData[] PartHolderRobotTaughtExternalAxisData
        {
            get
            {
                if (PartHolderRobot == null)
                {
                    return null;
                }
                if (PartHolderRobot.NumExtAxes == 0)
                {
                    return null;
                }
                string val = GetStringParameter(C_ATTR_PART_HOLDER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION);
                if (val == null)
                {
                    return null;
                }
                double[] parsedParams = COlpUtilMisc.StringToDoubleList(val, ';');
                TxRobotExternalAxisData[] axesData = PartHolderRobot.ExternalAxesData;
                for (int i = 0; i < axesData.Length; i++)
                {
                    if (parsedParams.Length > i)
                    {
                        axesData[i].JointValue = parsedParams[i];
                    }
                }
                return axesData;
            }
            set
            {
                if (PartHolderRobot == null)
                {
                    return;
                }
                if (PartHolderRobot.NumExtAxes == 0)
                {
                    return;
                }
                if (value == null)
                {
                    SetStringParameter(C_ATTR_PART_HOLDER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION, null);
                    return;
                }
                double[] csv = new double[value.Length];
                for (int i = 0; i < csv.Length; i++)
                {
                    csv[i] = value[i].JointValue;
                }
                string doubleParam = COlpUtilMisc.DoubleListToString(csv, ';');
                SetStringParameter(C_ATTR_PART_HOLDER_ROBOT_EXTERNAL_POSITION_IN_SIMULATION, doubleParam);
            }
        }

        /// <summary>
        /// Customized locations show the editor-layer lines from the motion services, joined with
        /// newlines and trailing whitespace trimmed; other locations show the controller-specific
        /// line.
        /// </summary>
        internal string SimProgramView
        {
            get
            {
                string view = null;
                if (IsCustomized)
                {
                    try
                    {
                        if (Robot.OlpMotionCommandServices != null)
                        {
                            string[] lines = Robot.OlpMotionCommandServices.GetCommandRepresentation(TxOlpCommandLayerRepresentation.Editor, TxLocation);
                            if (lines != null)
                            {
                                int count = lines.Length;
                                // A single empty line counts as no representation.
                                if (count > 1 || (count == 1 && lines[0] != ""))
                                {
                                    view = "";
                                    foreach (string line in lines)
                                    {
                                        view = view + line + "\n";
                                    }
                                    view = view.TrimEnd();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // When the services fail or return nothing, the standard line is shown with an
                    // "[Invalid] " prefix.
                    if (view == null)
                    {
                        view = "[Invalid] " + ControllerSpecificSimProgramView;
                    }
                }
                else
                {
                    view = ControllerSpecificSimProgramView;
                }
                return view;
            }
        }

        /// <summary>
        /// Stores the taught pose, where null erases it; with the align flag and a pose, the
        /// location is also re-taught from it through JointCoordinates.
        /// </summary>
        internal void SetTaughtPoseData(TxPoseData poseData, bool bAlignCartesianLocation)
        {
            TxLocation.SetTaughtPose(poseData);
            // The JointCoordinates setter calls back here with the align flag false, so this does
            // not recurse.
            if (poseData != null && bAlignCartesianLocation)
            {
                JointCoordinates = poseData;
            }
        }

        /// <summary>
        /// Position of the active servo gun among the robot's connected servo guns, matched by
        /// their underlying gun object; the undefined sentinel when missing.
        /// </summary>
        private int ActiveServoGunIndex
        {
            get
            {
                COlpUtilServoGun gun = ActiveServoGun;
                if (gun == null)
                {
                    return C_INT_UNDEFINED_VALUE;
                }
                if (Robot.ServoGunsConnected == null)
                {
                    return C_INT_UNDEFINED_VALUE;
                }
                // The first matching entry wins.
                for (int i = 0; i < Robot.ServoGunsConnected.Length; i++)
                {
                    if (Robot.ServoGunsConnected[i].TxGun == gun.TxGun)
                    {
                        return i;
                    }
                }
                return C_INT_UNDEFINED_VALUE;
            }
        }

        private int SecondActiveServoGunIndex
        {
            get
            {
                COlpUtilServoGun gun = SecondActiveServoGun;
                if (gun == null)
                {
                    return C_INT_UNDEFINED_VALUE;
                }
                if (Robot.ServoGunsConnected == null)
                {
                    return C_INT_UNDEFINED_VALUE;
                }
                for (int i = 0; i < Robot.ServoGunsConnected.Length; i++)
                {
                    if (Robot.ServoGunsConnected[i].TxGun == gun.TxGun)
                    {
                        return i;
                    }
                }
                return C_INT_UNDEFINED_VALUE;
            }
        }

        /// <summary>
        /// These service wrappers return null when the robot has no motion command services;
        /// exceptions from the services pass to the callers, which catch them.
        /// </summary>
        private List<string> OlpMotionCommandServices_GetConnectedDataTypes()
        {
            if (Robot.OlpMotionCommandServices != null)
            {
                return Robot.OlpMotionCommandServices.GetConnectedDataTypes(TxLocation);
            }
            return null;
        }

        private List<TxRRSMotionType> OlpMotionCommandServices_GetMotionTypes(string sCustomProcessType)
        {
            if (Robot.OlpMotionCommandServices != null)
            {
                return Robot.OlpMotionCommandServices.GetMotionTypes(TxLocation, sCustomProcessType);
            }
            return null;
        }

        /// <summary>
        /// False when the robot has no motion command services.
        /// </summary>
        private bool OlpMotionCommandServices_IsProcessTypeCustomized
        {
            get
            {
                return Robot.OlpMotionCommandServices != null && Robot.OlpMotionCommandServices.IsProcessTypeCustomized(TxLocation);
            }
        }

        /// <summary>
        /// Inherits the RRS object frame by mode; unlike the tool frame variant, mode NONE gives
        /// the robot's RRS world frame rather than null.
        /// </summary>
        protected virtual TxFrame ImplicitRrsObjectFrame
        {
            get
            {
                COlpUtilRoboticOperation op;
                COlpUtilLocationList locList;
                switch (RrsFrameInheritanceMode)
                {
                    case EnumOlpUtilLocationParameterInheritanceMode.NONE:
                        return Robot.RrsWorldFrame;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PARENT_OPERATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        return op.RrsObjectFrame;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            TxFrame frame = locList[i].RrsObjectFrame;
                            if (frame != null)
                            {
                                return frame;
                            }
                        }
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION_OR_PARENT_OP:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            TxFrame frame = locList[i].RrsObjectFrame;
                            if (frame != null)
                            {
                                return frame;
                            }
                        }
                        return op.RrsObjectFrame;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Same resolution as ImplicitRrsObjectFrame for RRS tool frames, except that mode NONE
        /// gives null.
        /// </summary>
        private TxFrame ImplicitRrsToolFrame
        {
            get
            {
                COlpUtilRoboticOperation op;
                COlpUtilLocationList locList;
                switch (RrsFrameInheritanceMode)
                {
                    case EnumOlpUtilLocationParameterInheritanceMode.NONE:
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PARENT_OPERATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        return op.RrsToolFrame;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            TxFrame frame = locList[i].RrsToolFrame;
                            if (frame != null)
                            {
                                return frame;
                            }
                        }
                        return null;

                    case EnumOlpUtilLocationParameterInheritanceMode.FROM_PREVIOUS_LOCATION_OR_PARENT_OP:
                        op = ParentNonSeamOperation;
                        if (op == null)
                        {
                            return null;
                        }
                        locList = op.LocationList;
                        for (int i = locList.GetLocationIndex(this); i >= 0; i--)
                        {
                            TxFrame frame = locList[i].RrsToolFrame;
                            if (frame != null)
                            {
                                return frame;
                            }
                        }
                        return op.RrsToolFrame;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Only accepted during simulation and for dummy relative-move locations; otherwise an
        /// internal error is reported and nothing is stored.
        /// </summary>
        private COlpUtilLocation ParentRealLocation
        {
            set
            {
                if (!(m_app is COlpUtilMopSim))
                {
                    m_app.ReportInternalError("COlpUtilLocation.ParentRealLocation[set] invoked in non simulation context");
                    return;
                }
                if (!(m_app as COlpUtilMopSim).IsDummyRelMoveLocation(this))
                {
                    m_app.ReportInternalError("COlpUtilLocation.ParentRealLocation[set] invoked on a location that is not dummy relmove");
                    return;
                }
                if (value == null)
                {
                    SetObjParameter(C_ATTR_PARENT_REAL_LOCATION, null);
                }
                else
                {
                    SetObjParameter(C_ATTR_PARENT_REAL_LOCATION, value.TxLocation);
                }
            }
        }

        // moves the last command of the location to the given index
        private void MoveLastCommandAt(int idx)
        {
            // Moves the last command so it ends at index idx. With four commands and idx 1, the
            // last command is placed after command 0. An idx of the last index or beyond, or below
            // zero, leaves the order unchanged.
            int lastIdx = TxLocation.Commands.Count - 1;
            if (idx >= 0 && idx < lastIdx)
            {
                TxRoboticCommand lastCommand = TxLocation.GetCommandAt(lastIdx);
                TxRoboticCommand prevAt = null;
                // For idx 0 no earlier command exists, so null is passed as the target.
                if (idx > 0)
                {
                    prevAt = TxLocation.GetCommandAt(idx - 1);
                }
                if (lastCommand != null)
                {
                    TxLocation.MoveCommandAfter(lastCommand, prevAt);
                }
            }
        }

        /// <summary>
        /// Drops the final entry of the externals array; removing the only entry stores null rather
        /// than an empty array.
        /// </summary>
        private void RemoveLastExternalAxis()
        {
            TxRobotExternalAxisData[] exts = TxLocation.RobotExternalAxesData;
            if (exts == null || exts.Length == 0)
            {
                return;
            }
            int newLength = exts.Length - 1;
            TxRobotExternalAxisData[] newExts = null;
            if (newLength > 0)
            {
                newExts = new TxRobotExternalAxisData[newLength];
                for (int i = 0; i < newLength; i++)
                {
                    newExts[i] = exts[i];
                }
            }
            TxLocation.RobotExternalAxesData = newExts;
        }

        /// <summary>
        /// Undefined when no servo guns are connected or the index is out of range; otherwise the
        /// main joint's value in the given array.
        /// </summary>
        private double GetServoGunArrivalDepartureValue(int iServoGunIndex, TxRobotExternalAxisData[] externalAxesData)
        {
            if (Robot.ServoGunsConnected == null || iServoGunIndex < 0 || Robot.ServoGunsConnected.Length <= iServoGunIndex)
            {
                return COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
            }
            COlpUtilServoGun gun = Robot.ServoGunsConnected[iServoGunIndex];
            return GetExternalAxisValue(gun.MainJoint, externalAxesData);
        }

        // returns the value of the joint in the external axes data, in degrees for revolute joints
        private double GetExternalAxisValue(TxJoint joint, TxRobotExternalAxisData[] externalAxesData)
        {
            // Uses the first entry whose joint matches; revolute values are stored in radians and
            // returned in degrees, other joint types as stored.
            if (externalAxesData == null)
            {
                return COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
            }
            double dVal = COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
            foreach (TxRobotExternalAxisData axis in externalAxesData)
            {
                if (axis.Joint == joint)
                {
                    if (joint.Type == TxJoint.TxJointType.revolute)
                    {
                        dVal = COlpUtilMath.RadToDeg(axis.JointValue);
                        break;
                    }
                    dVal = axis.JointValue;
                    break;
                }
            }
            return dVal;
        }

        /// <summary>
        /// A negative index returns the externals unchanged without a report; no connected servo
        /// guns or an index beyond them is reported and also returns them unchanged.
        /// </summary>
        private TxRobotExternalAxisData[] ComputeUpdatedExternals(int iServoGunIndex, double dVal, TxRobotExternalAxisData[] currExternalAxesData)
        {
            if (iServoGunIndex < 0)
            {
                return currExternalAxesData;
            }
            if (Robot.ServoGunsConnected == null)
            {
                m_app.ReportError("NO_SERVO_GUN");
                return currExternalAxesData;
            }
            if (Robot.ServoGunsConnected.Length <= iServoGunIndex)
            {
                m_app.ReportInternalError("SERVO_GUN_VALUE_OUT_OF_RANGE", iServoGunIndex, Robot.ServoGunsConnected.Length);
                return currExternalAxesData;
            }
            COlpUtilServoGun gun = Robot.ServoGunsConnected[iServoGunIndex];
            return ComputeUpdatedExternals(gun.Device, gun.MainJoint, dVal, currExternalAxesData);
        }

        // returns the external axes data updated with the value of the given joint, an undefined value removes the joint's data
        private TxRobotExternalAxisData[] ComputeUpdatedExternals(ITxDevice device, TxJoint joint, double dVal, TxRobotExternalAxisData[] currExternalAxesData)
        {
            // Returns a new externals array with the joint's value replaced, added or removed; the
            // undefined value means removal. Starting from A=1.0 and setting prismatic joint B to
            // 25 gives A, B=25; then setting A to undefined gives B only.
            TxRobotExternalAxisData[] newExternals = currExternalAxesData;
            // Revolute values arrive in degrees and are stored in radians; the undefined sentinel
            // is kept as is so it still means removal.
            if (joint.Type == TxJoint.TxJointType.revolute && dVal != COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE)
            {
                dVal = COlpUtilMath.DegToRad(dVal);
            }

            // find the current data of the joint
            TxRobotExternalAxisData jointData = null;
            int count = 0;
            if (currExternalAxesData != null)
            {
                count = currExternalAxesData.Length;
                foreach (TxRobotExternalAxisData axis in currExternalAxesData)
                {
                    if (axis.Joint == joint)
                    {
                        jointData = axis;
                        break;
                    }
                }
            }

            // Removal keeps the other entries in their order; removing a joint that has no entry
            // copies the array unchanged.
            if (dVal == COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE)
            {
                // remove the data of the joint
                if (jointData != null)
                {
                    newExternals = new TxRobotExternalAxisData[count - 1];
                }
                else
                {
                    newExternals = new TxRobotExternalAxisData[count];
                }
                int index = 0;
                if (currExternalAxesData != null)
                {
                    foreach (TxRobotExternalAxisData axis in currExternalAxesData)
                    {
                        if (!object.ReferenceEquals(axis, jointData))
                        {
                            newExternals[index++] = axis;
                        }
                    }
                }
            }
            else
            {
                // update or add the data of the joint
                if (jointData == null)
                {
                    // A new joint entry is appended at the end, after all existing entries.
                    newExternals = new TxRobotExternalAxisData[count + 1];
                }
                else
                {
                    newExternals = new TxRobotExternalAxisData[count];
                }
                int index = 0;
                if (currExternalAxesData != null)
                {
                    // Entries are copied by reference, so updating a matching entry also changes
                    // that entry in the array that was passed in.
                    foreach (TxRobotExternalAxisData axis in currExternalAxesData)
                    {
                        newExternals[index++] = axis;
                        if (object.ReferenceEquals(axis, jointData))
                        {
                            newExternals[index - 1].JointValue = dVal;
                        }
                    }
                }
                // A new entry carries the given device and joint together with the converted
                // value.
                if (jointData == null)
                {
                    newExternals[index] = new TxRobotExternalAxisData();
                    newExternals[index].Device = device;
                    newExternals[index].Joint = joint;
                    newExternals[index].JointValue = dVal;
                }
            }

            // An empty result is returned as null so the location stores no externals rather than
            // an empty array.
            if (newExternals != null && newExternals.Length == 0)
            {
                newExternals = null;
            }
            return newExternals;
        }

        /// <summary>
        /// Returns null when the location refuses the creation data; otherwise the created trigger
        /// is wrapped and cast to a paint trigger.
        /// </summary>
        private COlpUtilPaintTrigger CreateAndAppendPaintTrigger(ITxRoboticTriggerCreation loc, TxRoboticTriggerCreationData crData)
        {
            if (!loc.CanCreateRoboticTrigger(crData))
            {
                return null;
            }
            return COlpUtilRoboticTrigger.WrapTrigger(loc.CreateRoboticTrigger(crData), m_app) as COlpUtilPaintTrigger;
        }

        /// <summary>
        /// Null when no pose name is stored.
        /// </summary>
        private TxPose GetPoseTarget()
        {
            string poseName = GetStringParameter(C_ATTR_POSE_TARGET);
            if (poseName == null)
            {
                return null;
            }
            // The robot resolves the name, so renaming or removing the pose makes this return
            // whatever the robot gives for the old name.
            return Robot.GetPoseByName(poseName);
        }

        private string OlpMotionCommandServices_GetDataName(string sDataType)
        {
            if (Robot.OlpMotionCommandServices != null)
            {
                return Robot.OlpMotionCommandServices.GetDataName(sDataType, TxLocation);
            }
            return null;
        }

        private List<string> OlpMotionCommandServices_GetDataDownloadRepresentation(string sDataType)
        {
            if (Robot.OlpMotionCommandServices != null)
            {
                return Robot.OlpMotionCommandServices.GetDataDownloadRepresentation(sDataType, TxLocation);
            }
            return null;
        }

        /// <summary>
        /// Only the explicit second gun parameter is read, without falling back to the parent
        /// operation; derived wrappers can use it directly.
        /// </summary>
        protected COlpUtilGun GetExplicitSecondActiveGun()
        {
            ITxGun gun = GetObjParameter(C_ATTR_ACTIVE_GUN2) as ITxGun;
            if (gun != null)
            {
                return COlpUtilGun.WrapGun(gun, m_app);
            }
            return null;
        }

        /// <summary>
        /// The prefix is set to "SYNC" before any return, so callers receive it even when the
        /// result is null. Null when the robot belongs to no multi-robot system; otherwise that
        /// system's robots.
        /// </summary>
        public virtual List<COlpUtilRobot> GetSynchronizedRobots(out string sSignalPrefix)
        {
            sSignalPrefix = "SYNC";
            COlpUtilMultiRobotSystem multiRobotSystem = GetRobot().ParentMultiRobotSystem;
            if (multiRobotSystem == null)
            {
                return null;
            }
            return multiRobotSystem.Robots;
        }

        #endregion Methods
    }
}
