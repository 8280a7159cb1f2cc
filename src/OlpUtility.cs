/*
 * Declares the shared vocabulary of the utility library: enums for rail, return, attribute,
 * cooperation, simulation, gun, unit and version choices, interfaces for callable, parametrizable,
 * command-carrying and motion objects, and delegates for simulation and UI callbacks. Nothing here
 * holds state or runs logic; other types implement the interfaces and pass these enums and
 * delegates between each other. Several enums reuse -99999 as their UNDEFINED member, so one value
 * marks "not set" across types. The using directives bring in ArrayList and List, the platform's
 * Tx types, and the path tree view control that the last delegate takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using TxEuOlpUtil.Ui.Controls;

namespace TxEuOlpUtil
{
    /// <summary>
    /// UNDEFINED uses the shared -99999 sentinel rather than 0, so default(EnumOlpUtilRailType),
    /// which is 0, matches no named member.
    /// </summary>
    public enum EnumOlpUtilRailType
    {
        UNDEFINED = -99999,
        INTEGRATED = 1,
        NOT_INTEGRATED = 2,
    }

    /// <summary>
    /// Scalar kinds run from 1 to 5, and each array kind is its scalar plus 100, for example INT 2
    /// and INT_ARRAY 102. TRANSFORMATION 106 continues the array range without a scalar partner,
    /// and NO_TYPE 200 lies outside both. VOID takes the -99999 sentinel, so the default value 0 is
    /// not a named member.
    /// </summary>
    public enum EnumOlpUtilReturnType
    {
        VOID = -99999,
        BOOL = 1,
        INT = 2,
        DOUBLE = 3,
        STRING = 4,
        DATA = 5,
        BOOL_ARRAY = 101,
        INT_ARRAY = 102,
        DOUBLE_ARRAY = 103,
        STRING_ARRAY = 104,
        DATA_ARRAY = 105,
        TRANSFORMATION = 106,
        NO_TYPE = 200,
    }

    /// <summary>
    /// Members are consecutive from 0 with UNKNOWN as the zero value, so an unassigned field of
    /// this type reads as UNKNOWN.
    /// </summary>
    public enum EnumOlpUtilRobcadAttrType
    {
        UNKNOWN = 0,
        BOOLEAN = 1,
        INTEGER = 2,
        REAL = 3,
        STRING = 4,
        NAME = 5,
        ID = 6,
        VECTOR = 7,
        MATRIX = 8,
        IDLIST = 9,
        OPAQUE = 10,
    }

    /// <summary>
    /// Numbering starts at 1, so a field left at default 0 is none of these modes, not even NONE.
    /// </summary>
    public enum EnumOlpUtilRobotCooperationMode
    {
        NONE = 1,
        SYNC = 2,
        COOP = 3,
    }

    /// <summary>
    /// MASTER is 0, so an unassigned field reads as MASTER rather than UNDEFINED; UNDEFINED only
    /// appears when it is assigned explicitly.
    /// </summary>
    public enum EnumOlpUtilRobotCooperationRole
    {
        UNDEFINED = -99999,
        MASTER = 0,
        SLAVE = 1,
        SLAVE_FOLLOWER = 2,
        NONE = 3,
    }

    /// <summary>
    /// FATAL_ERROR is the only negative member, so a less-than-zero test isolates it. The other
    /// three are 0 to 2 and are declared in descending order, so declaration order differs from
    /// numeric order.
    /// </summary>
    public enum EnumOlpUtilRrsGetNextStepStatus
    {
        FINAL_STEP = 2,
        NEED_MORE_DATA = 1,
        SUCCESS = 0,
        FATAL_ERROR = -68,
    }

    /// <summary>
    /// Members 1 to 6 are consecutive, then 12 and 16 follow with gaps. Casting an int such as 7 or
    /// 13 yields an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum EnumOlpUtilRrsOrientationInterpolationMode
    {
        UNDEFINED = 0,
        ONE_ANGLE = 1,
        TWO_ANGLES = 2,
        THREE_ANGLES = 3,
        WRIST_IN_JOINT = 4,
        THREE_ANGLES_CIRCULAR_SLICING = 5,
        TWO_ANGLES_CIRCULAR_SLICING = 6,
        ORI_INTERP_12 = 12,
        ORI_INTERP_16 = 16,
    }

    /// <summary>
    /// Each shape member carries a description equal to its own name, attached through
    /// COlpUtilDescription. UNDEFINED keeps the -99999 sentinel, so default 0 is no shape.
    /// </summary>
    public enum EnumOlpUtilSafetyObjectType
    {
        [COlpUtilDescription("")]
        UNDEFINED = -99999,
        [COlpUtilDescription("BOX")]
        BOX = 1,
        [COlpUtilDescription("SPHERE")]
        SPHERE = 2,
        [COlpUtilDescription("CYLINDER")]
        CYLINDER = 3,
        [COlpUtilDescription("PLANE")]
        PLANE = 4,
    }

    /// <summary>
    /// ALL is 0, so an unassigned shift method means the whole shift rather than translation or
    /// orientation alone.
    /// </summary>
    public enum EnumOlpUtilShiftMethod
    {
        ALL = 0,
        TRANSLATION = 1,
        ORIENTATION = 2,
    }

    /// <summary>
    /// The four values pair boolean and numeric signals: the low bit is 1 for numeric (NUMINPUT 1,
    /// NUMOUTPUT 3), and values of 2 or more are outputs.
    /// </summary>
    public enum EnumOlpUtilSignalType
    {
        BOOLINPUT = 0,
        NUMINPUT = 1,
        BOOLOUTPUT = 2,
        NUMOUTPUT = 3,
    }

    public enum EnumOlpUtilSimCommandsDownloadType
    {
        REMOVE = 0,
        COMMENT = 1,
    }

    /// <summary>
    /// BOTH is the zero value and therefore what an unassigned direction reads as.
    /// </summary>
    public enum EnumOlpUtilSimDirection
    {
        BOTH = 0,
        BACKWARD = 1,
        FORWARD = 2,
    }

    /// <summary>
    /// Internal, unlike its neighbours, so it is not visible to callers outside this assembly. OK
    /// is 0 and every failure kind is positive.
    /// </summary>
    internal enum EnumOlpUtilSimulateGotoReturnValue
    {
        OK = 0,
        LABEL_NOT_FOUND = 1,
        LOCATION_NOT_FOUND = 2,
        FAILURE = 3,
    }

    /// <summary>
    /// Values rise from NONE 0 to ALL 3, with the two partial choices between them.
    /// </summary>
    public enum EnumOlpUtilSimulateIgnoreRobotSignals
    {
        NONE = 0,
        ONLY_NON_DEFAULT = 1,
        ONLY_MISSING_OR_IGNORED = 2,
        ALL = 3,
    }

    /// <summary>
    /// NONE is -1 and has no description, while MOP is 0, so an unassigned engine field reads as
    /// MOP rather than NONE.
    /// </summary>
    public enum EnumOlpUtilSimulationEngine
    {
        NONE = -1,
        [COlpUtilDescription("MOP")]
        MOP = 0,
        [COlpUtilDescription("RRS")]
        RRS = 1,
    }

    /// <summary>
    /// ERROR is 0, so an unassigned severity reads as ERROR.
    /// </summary>
    public enum EnumOlpUtilSimulationMessageSeverity
    {
        ERROR = 0,
        WARNING = 1,
        NOTE = 2,
        PROGRAM_VIEW = 3,
        SIMULATION_VIEW = 4,
        DEBUG = 5,
    }

    /// <summary>
    /// FAILURE is 0, so an unassigned status reads as FAILURE. The location and tune-event
    /// delegates at the end return this type.
    /// </summary>
    public enum EnumOlpUtilSimulationStatus
    {
        FAILURE = 0,
        NOT_SIMULATED = 1,
        PROCESS_NEXT_STEP = 2,
        WAIT_CALLBACK = 3,
    }

    /// <summary>
    /// One m/min equals 1000 mm over 60 s, so converting between the two scales a value by 1000/60;
    /// for example, 6 m/min is 100 mm/sec.
    /// </summary>
    public enum EnumOlpUtilSpeedUnit
    {
        [COlpUtilDescription("mm/sec")]
        MM_PER_SEC = 0,
        [COlpUtilDescription("m/min")]
        M_PER_MIN = 1,
    }

    /// <summary>
    /// UNDEFINED is the zero value. NO_CHANGE sits after the three physical states as its own
    /// member.
    /// </summary>
    public enum EnumOlpUtilSwGunState
    {
        UNDEFINED = 0,
        OPEN = 1,
        SEMI_OPEN = 2,
        CLOSE = 3,
        NO_CHANGE = 4,
    }

    /// <summary>
    /// NAME is 0 and so is the default; NUM_AND_NAME is a separate value rather than a combination
    /// of the other two.
    /// </summary>
    public enum EnumOlpUtilToolUframeType
    {
        NAME = 0,
        NUMERIC = 1,
        NUM_AND_NAME = 2,
    }

    /// <summary>
    /// Values climb by one from -99999 in the listed order, so a later entry compares greater.
    /// TUNE91 is -99997 and TUNE10 is -99992, so TUNE10 &gt; TUNE91 holds. A new entry keeps this
    /// ordering only if appended at -99951 and upward. Each description holds the display text for
    /// its member.
    /// </summary>
    public enum EnumOlpUtilTuneVersion
    {
        [COlpUtilDescription("")]
        UNDEFINED = -99999,
        [COlpUtilDescription("8.2.1.1 XmlUpload")]
        TUNE8211XmlUpload = -99998,
        [COlpUtilDescription("9.1")]
        TUNE91 = -99997,
        [COlpUtilDescription("9.1 XmlCustomData")]
        TUNE91XmlCustomData = -99996,
        [COlpUtilDescription("9.1.1")]
        TUNE911 = -99995,
        [COlpUtilDescription("9.1.2")]
        TUNE912 = -99994,
        [COlpUtilDescription("9.1.2.1")]
        TUNE9121 = -99993,
        [COlpUtilDescription("10")]
        TUNE10 = -99992,
        [COlpUtilDescription("10.1")]
        TUNE101 = -99991,
        [COlpUtilDescription("10.1 RobotExpert")]
        TUNE101RobotExpert = -99990,
        [COlpUtilDescription("11")]
        TUNE11 = -99989,
        [COlpUtilDescription("11 TR2")]
        TUNE11TR2 = -99988,
        [COlpUtilDescription("11.1")]
        TUNE111 = -99987,
        [COlpUtilDescription("11.1 LA")]
        TUNE111LA = -99986,
        [COlpUtilDescription("11.1 MPA")]
        TUNE111MPA = -99985,
        [COlpUtilDescription("11.1 TR1")]
        TUNE111TR1 = -99984,
        [COlpUtilDescription("11.1 TR2")]
        TUNE111TR2 = -99983,
        [COlpUtilDescription("11.1 TR3")]
        TUNE111TR3 = -99982,
        [COlpUtilDescription("12")]
        TUNE12 = -99981,
        [COlpUtilDescription("12 TR1")]
        TUNE12TR1 = -99980,
        [COlpUtilDescription("12.1")]
        TUNE121 = -99979,
        [COlpUtilDescription("12.1.1")]
        TUNE1211 = -99978,
        [COlpUtilDescription("12.1.2")]
        TUNE1212 = -99977,
        [COlpUtilDescription("12.1.3")]
        TUNE1213 = -99976,
        [COlpUtilDescription("13")]
        TUNE13 = -99975,
        [COlpUtilDescription("13.0.1")]
        TUNE1301 = -99974,
        [COlpUtilDescription("13.0.2")]
        TUNE1302 = -99973,
        [COlpUtilDescription("13.1")]
        TUNE131 = -99972,
        [COlpUtilDescription("13.1.1")]
        TUNE1311 = -99971,
        [COlpUtilDescription("13.1.2")]
        TUNE1312 = -99970,
        [COlpUtilDescription("14")]
        TUNE14 = -99969,
        [COlpUtilDescription("14.0.1")]
        TUNE1401 = -99968,
        [COlpUtilDescription("14.0.2")]
        TUNE1402 = -99967,
        [COlpUtilDescription("14.1")]
        TUNE141 = -99966,
        [COlpUtilDescription("14.1.1")]
        TUNE1411 = -99965,
        [COlpUtilDescription("14.1.2")]
        TUNE1412 = -99964,
        [COlpUtilDescription("15")]
        TUNE15 = -99963,
        [COlpUtilDescription("15.0.1")]
        TUNE1501 = -99962,
        [COlpUtilDescription("15.0.2")]
        TUNE1502 = -99961,
        [COlpUtilDescription("15.1")]
        TUNE151 = -99960,
        [COlpUtilDescription("15.1.1")]
        TUNE1511 = -99959,
        [COlpUtilDescription("15.1.2")]
        TUNE1512 = -99958,
        [COlpUtilDescription("16")]
        TUNE16 = -99957,
        [COlpUtilDescription("16.0.1")]
        TUNE1601 = -99956,
        [COlpUtilDescription("16.0.2")]
        TUNE1602 = -99955,
        [COlpUtilDescription("16.1")]
        TUNE161 = -99954,
        [COlpUtilDescription("16.1.1")]
        TUNE1611 = -99953,
        [COlpUtilDescription("16.1.2")]
        TUNE1612 = -99952,
    }

    /// <summary>
    /// Numbering starts at 1, so default 0 is none of these wait kinds.
    /// </summary>
    public enum EnumOlpUtilWaitTimeType
    {
        STANDARD = 1,
        WELDING = 2,
        DUMMY = 3,
        PARALLEL_TO_MOTION = 4,
    }

    /// <summary>
    /// Describes something invocable with typed arguments and a return kind taken from
    /// EnumOlpUtilReturnType. Arguments and ReturnType can be replaced, whereas ArgumentCount and
    /// MandatoryArgumentCount are read-only.
    /// </summary>
    public interface IOlpUtilCallableObject
    {
        string Name { get; }
        List<COlpUtilProcedureParameter> Arguments { get; set; }
        EnumOlpUtilReturnType ReturnType { get; set; }
        int ArgumentCount { get; }
        int MandatoryArgumentCount { get; }
        /// <summary>
        /// Both argument queries take a parameter index rather than a COlpUtilProcedureParameter.
        /// </summary>
        bool IsBoolOrNumericArgument(int iParamIdx);
        bool IsTransformationArgument(int iParamIdx);
    }

    /// <summary>
    /// Internal. It presents a group signal as a name plus the names of the boolean signals it
    /// bundles, with their count as a separate member.
    /// </summary>
    internal interface IOlpUtilGroupSignal
    {
        string GroupSignalName { get; }
        int BoolSignalCount { get; }
        List<string> BoolSignalNames { get; }
    }

    /// <summary>
    /// Joins name-keyed parameter access and command-list editing from the interfaces below with
    /// the motion, RRS, gun, external-axis and process properties of one motion object. An
    /// implementer must provide every member of all three interfaces.
    /// </summary>
    public interface IOlpUtilMotionParametrizableObjectWithCommands : IOlpUtilParametrizableObjectWithCommands, IOlpUtilParametrizableObject, IOlpUtilObjectWithCommands
    {
        ITxOperation TxOperation { get; }
        bool IsWeld { get; }
        EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType { get; set; }
        bool IsSeam { get; }
        bool IsSeamStart { get; }
        bool IsSeamEnd { get; }
        bool IsSeamMiddle { get; }
        bool IsSeamSingle { get; }
        bool IsHandling { get; }
        bool IsVia { get; }
        bool IsRtcp { get; }
        bool IsRrsMotionTypeDefined { get; }
        bool IsCustomized { get; }
        bool IsCircularVia { get; }
        /// <summary>
        /// The RRS properties here and below are plain settable values. RemoveRrsMotionType,
        /// further down, is a separate operation from assigning RrsMotionType.
        /// </summary>
        TxRRSMotionType RrsMotionType { get; set; }
        TxFrame RrsObjectFrame { get; set; }
        TxFrame RrsObjectOffsetFrame { get; set; }
        TxFrame RrsToolFrame { get; set; }
        TxFrame MountedWorkpieceFrame { get; set; }
        TxFrame ExplicitMountedWorkpieceFrame { get; }
        TxRobotWorkTool WorkTool { get; set; }
        COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame { get; set; }
        COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame { get; set; }
        double RrsJointSpeed { get; set; }
        double RrsJointAcceleration { get; set; }
        double RrsCartesianPositionSpeed { get; set; }
        double RrsCartesianPositionAcceleration { get; set; }
        double RrsCartesianOrientationSpeed { get; set; }
        double RrsCartesianOrientationAcceleration { get; set; }
        string RrsZoneName { get; set; }
        double RrsOverrideSpeed { get; set; }
        double RrsMotionTime { get; set; }
        double RrsOverrideAcceleration { get; set; }
        double RrsOverrideDeceleration { get; set; }
        EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode { get; set; }
        double SwTimeOnPt { get; set; }
        double SwWeldTime { get; set; }
        double SwWaitTime { get; set; }
        double SwCoolDownTime { get; set; }
        /// <summary>
        /// Gun data comes in first and Second forms, such as GunNumber and SecondGunNumber. The
        /// indexed servo gun methods further down take an index instead of naming either form.
        /// </summary>
        int GunNumber { get; set; }
        int SecondGunNumber { get; set; }
        bool IsViaLocationWithGunMotion { get; }
        COlpUtilGun ActiveGun { get; set; }
        COlpUtilGun SecondActiveGun { get; set; }
        COlpUtilServoGun ActiveServoGun { get; }
        COlpUtilServoGun SecondActiveServoGun { get; }
        EnumOlpUtilGunType ActiveGunType { get; }
        EnumOlpUtilGunType SecondActiveGunType { get; }
        bool IsActiveGunAServoGun { get; }
        bool IsSecondActiveGunAServoGun { get; }
        EnumOlpUtilSwGunState SwGunState { get; set; }
        EnumOlpUtilSwGunState SecondSwGunState { get; set; }
        EnumOlpUtilBool SwGunWait { get; set; }
        double SwGunPosition { get; set; }
        double RailValue { get; set; }
        double SwingArmValue { get; set; }
        /// <summary>
        /// GantryValue and Externals are arrays, so a caller can replace them whole through the
        /// setter.
        /// </summary>
        double[] GantryValue { get; set; }
        EnumOlpUtilDownloadCoordType DownloadCoordType { get; set; }
        double ServoGunValue { get; set; }
        double SecondServoGunValue { get; set; }
        double ServoGunDepartureValue { get; set; }
        double SecondServoGunDepartureValue { get; set; }
        double[] Externals { get; set; }
        /// <summary>
        /// PoseTarget is write-only; only its name can be read back, through PoseTargetName.
        /// </summary>
        TxPose PoseTarget { set; }
        string PoseTargetName { get; }
        EnumOlpUtilProcess Process { get; }
        int PayloadNumber { get; set; }
        /// <summary>
        /// The Def members are read-only counterparts of settable properties above, for example
        /// DefSwCoolDownTime beside SwCoolDownTime and DefSwGunState beside SwGunState.
        /// </summary>
        double DefSwCoolDownTime { get; }
        EnumOlpUtilSwGunState DefSwGunState { get; }
        EnumOlpUtilBool DefSwGunWait { get; }
        double DefServoGunValue { get; }
        double DefSwWeldTime { get; }
        double DefServoGunDepartureValue { get; }
        string CustomizedProcessType { get; set; }
        int PositionNumber { get; }
        int WeldPositionNumber { get; }
        int OlpCommandsCount { get; }
        string[] AvailableCustomizedProcessTypes { get; }
        bool IsViaPaint { get; set; }
        bool IsCircularStart { get; set; }
        int NumberOfActiveGuns { get; }
        int NumberOfActiveServoGuns { get; }
        TxObjectList AssignedParts { get; }
        COlpUtilRobot GetRobot();
        double GetRrsFlybyParameter(int parameterNumber);
        void SetRrsFlybyParameter(int parameterNumber, double val);
        void RemoveRrsMotionType();
        void RemoveDownloadCoordType();
        void RemoveSwGunWait();
        void SetRobcadConfigAndTurn(string config, string turn);
        double GetServoGunValue(int iServoGunIdx);
        void SetServoGunValue(int iServoGunIdx, double dVal);
        double GetServoGunDepartureValue(int iServoGunIdx);
        void SetServoGunDepartureValue(int idx, double val);
        void SetExternal(ITxDevice device, TxJoint joint, double dVal);
    }

    /// <summary>
    /// Command editing offers string and object forms of append and insert, plus customized and
    /// composite variants. The composite ones take a params object array, so their argument types
    /// are checked only at run time.
    /// </summary>
    public interface IOlpUtilObjectWithCommands
    {
        /// <summary>
        /// The attribute is not marked as an error, so existing callers still compile but get a
        /// warning that carries the message.
        /// </summary>
        [Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.")]
        TxObjectList Commands { get; }
        COlpUtilRoboticCommand[] RoboticCommands { get; }
        bool HasCommands { get; }
        void ClearCommands();
        COlpUtilRoboticCommand AppendCommand(string strCommand);
        COlpUtilRoboticCommand InsertCommandAt(int idx, string strCommand);
        COlpUtilRoboticCommand AppendCommand(COlpUtilRoboticCommand command);
        COlpUtilRoboticCommand InsertCommandAt(int idx, COlpUtilRoboticCommand oRoboticCommand);
        COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oRoboticCommand);
        COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand);
        COlpUtilRoboticCommand AppendCompositeCommand(params object[] args);
        COlpUtilRoboticCommand InsertCompositeCommandAt(int idx, params object[] args);
        /// <summary>
        /// Removal can be by command object or by index, and both moves also address a command by
        /// index.
        /// </summary>
        void RemoveCommand(TxRoboticCommand command);
        void RemoveCommandAt(int idx);
        void MoveCommandUp(int idx);
        void MoveCommandDown(int idx);
    }

    /// <summary>
    /// Each typed getter has a matching setter keyed by the same parameter name string. Parameters
    /// returns a non-generic ArrayList, so its elements need a cast when read.
    /// </summary>
    public interface IOlpUtilParametrizableObject
    {
        string GetStringParameter(string parameterName);
        void SetStringParameter(string parameterName, string parameterVal);
        double GetDoubleParameter(string parameterName);
        void SetDoubleParameter(string parameterName, double parameterVal);
        int GetIntParameter(string parameterName);
        void SetIntParameter(string parameterName, int parameterVal);
        bool GetBoolParameter(string parameterName);
        void SetBoolParameter(string parameterName, bool parameterVal);
        EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName);
        void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal);
        ITxObject GetObjParameter(string parameterName);
        void SetObjParameter(string parameterName, ITxObject parameterVal);
        TxTransformation GetTransformationParameter(string parameterName);
        void SetTransformationParameter(string parameterName, TxTransformation parameterVal);
        ArrayList Parameters { get; }
    }

    /// <summary>
    /// A simulation call stack entry exposes only its name.
    /// </summary>
    public interface IOlpUtilSimulationCallStackElement
    {
        string Name { get; }
    }

    /// <summary>
    /// A simulation step exposes only a validity check.
    /// </summary>
    public interface IOlpUtilSimulationStep
    {
        bool IsValid();
    }

    /// <summary>
    /// Line readers expose a single property; each read of NextCleanLine is a property access
    /// rather than a method call.
    /// </summary>
    public interface IOlpUtilStreamReader
    {
        string NextCleanLine { get; }
    }

    public interface IOlpUtilVrcTecnomatixServiceHandler
    {
        void Disconnect();
    }

    /// <summary>
    /// The callback receives the reached location and an untyped ArrayList, and returns an
    /// EnumOlpUtilSimulationStatus.
    /// </summary>
    public delegate EnumOlpUtilSimulationStatus OlpUtilOnLocationReachedDelegate(COlpUtilLocation loc, ArrayList additionalParams);

    public delegate void OlpUtilOnParallelTaskOperandChangedDelegate(string operandName, string taskName);

    public delegate EnumOlpUtilSimulationStatus OlpUtilOnTuneEventDelegate(ArrayList additionalParams);

    /// <summary>
    /// This and the next delegate differ only in taking TxPoseData or TxPose. Each passes a
    /// tune-event callback together with an ArrayList of the same type that callback accepts.
    /// </summary>
    public delegate void OlpUtilRegisterToDeviceReachedPoseDataNotificationDelegate(ITxDevice device, TxPoseData posedata, OlpUtilOnTuneEventDelegate callback, ArrayList additionalParams);

    public delegate void OlpUtilRegisterToDeviceReachedPoseNotificationDelegate(ITxDevice device, TxPose pose, OlpUtilOnTuneEventDelegate callback, ArrayList additionalParams);

    /// <summary>
    /// Takes an int message id and returns a string.
    /// </summary>
    public delegate string OlpUtilStatusMessageUpdateDelegate(int iMessageId);

    public delegate void OlpUtilVoidDelegate();

    /// <summary>
    /// The parameter type comes from TxEuOlpUtil.Ui.Controls, which is why this namespace imports
    /// it.
    /// </summary>
    public delegate void OlpUtilZipViewTreeDisplayDelegate(CCtrlOlpUtilPathTreeView tvTreeView);
}
