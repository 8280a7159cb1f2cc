/*
 * Defines the enumerations for units, axes, processes, location types, download options and
 * messages used throughout the library. Many members carry COlpUtilDescription with a text label,
 * and several enums use -99999 as their UNDEFINED value.
 */
using System;

namespace TxEuOlpUtil
{
  /// <summary>Angle units</summary>
  public enum EnumOlpUtilAngleUnit
  {
    /// <summary>
    /// The description holds the unit label, here "deg", rather than the member name.
    /// </summary>
    [COlpUtilDescription("deg")]
    DEGREE = 0,
    [COlpUtilDescription("rad")]
    RADIAN = 1,
  }

  /// <summary>axis identification</summary>
  public enum EnumOlpUtilAxis
  {
    /// <summary>
    /// UNDEFINED is -99999 here, while the real axes count from 1.
    /// </summary>
    UNDEFINED = -99999,
    X=1,
    Y=2,
    Z=3
  }

  /// <summary>axis direction identification</summary>
  public enum EnumOlpUtilAxisDirection
  {
    UNDEFINED = -99999,
    /// <summary>
    /// Unlike EnumOlpUtilAxis, these directions count from 0, and the negative directions follow at
    /// 3 to 5.
    /// </summary>
    X=0,
    Y=1,
    Z=2,
    MINUS_X=3,
    MINUS_Y=4,
    MINUS_Z=5
  };

  /// <summary>for storage in an enum 'boolean'</summary>
  public enum EnumOlpUtilBool
  {
    UNDEFINED = -99999,
    FALSE=0,
    TRUE=1
  }

  public enum EnumOlpUtilCircularSimulationMode
  {
    /// <summary>
    /// Both modes share no value, and 0 is a real mode here rather than an undefined one.
    /// </summary>
    WITH_TWO_TARGETS = 0,
    TARGET_BY_TARGET = 1
  }

  public enum EnumOlpUtilCommandSimulationMode
  {
    /// <summary>
    /// Values start at 1, so the default value 0 of this enum names no member.
    /// </summary>
    [COlpUtilDescription("DURING_PRECALCULATION")]
    DURING_PRECALCULATION = 1,
    [COlpUtilDescription("AT_LOCATION")]
    AT_LOCATION = 2,
    [COlpUtilDescription("AFTER_FULL_ARRIVAL")]
    AFTER_FULL_ARRIVAL = 3
  }

  /// <summary>Continuous process types</summary>
  internal enum EnumOlpUtilContinuousProcess
  {
    /// <summary>
    /// Values 1001 to 1012 match the continuous members of EnumOlpUtilProcess, so a cast between
    /// the two keeps the meaning.
    /// </summary>
    UNDEFINED      = -99999,
    ARC            = 1001,
    GLUE           = 1002,
    SEAL           = 1003,
    LASER_WELD     = 1004,
    LASER_CUT      = 1005,
    WATERJET       = 1006,
    ROLLER_HEMMING = 1007,
    PAINT          = 1008,
    LASER_BRAZE    = 1009,
    MACHINING      = 1010,
    COATING        = 1011,
    PLY_LAYUP      = 1012
  }

  public enum EnumOlpUtilContinuousProcessLocType
  {
    [COlpUtilDescription("ON")]
    ON = 1,
    [COlpUtilDescription("OFF")]
    OFF = 2,
    [COlpUtilDescription("CHANGE")]
    CHANGE = 3,
    [COlpUtilDescription("VIA")]
    VIA = 4,
    /// <summary>
    /// DEFAULT_MIDDLE has an empty description, unlike the other members whose label equals their
    /// name.
    /// </summary>
    [COlpUtilDescription("")]
    DEFAULT_MIDDLE = 5,
  }

  /// <summary>Types of positioning mode of a conveyor axis</summary>
  public enum EnumOlpUtilConveyorPositionMode
  {
    /// <summary>
    /// There is no UNDEFINED member, so the default value 0 names no member.
    /// </summary>
    ABSOLUTE = 1,
    RELATIVE = 2
  }

  /// <summary>Conveyor axis type</summary>
  public enum EnumOlpUtilConveyorType
  {
    UNDEFINED = -99999,
    LINEAR = 1,
    ANGULAR = 2
  }

  /// <summary>direction identification</summary>
  public enum EnumOlpUtilDirection
  {
    UNDEFINED = -99999,
    POSITIVE=1,
    NEGATIVE=2
  };

  /// <summary>Discrete process types</summary>
  internal enum EnumOlpUtilDiscreteProcess
  {
    /// <summary>
    /// Values 1 to 11 match the discrete members of EnumOlpUtilProcess.
    /// </summary>
    UNDEFINED   = -99999,
    SPOT        = 1,
    STUD        = 2,
    NUT         = 3,
    RIVET       = 4,
    CLINCH      = 5,
    HANDLING    = 6,
    NUT_RUN     = 7,
    MEASUREMENT = 8,
    PRESS       = 9,
    BOLT        = 10,
    FLOW_DRILL  = 11
  }

  public enum EnumOlpUtilDistanceUnit
  {
    /// <summary>
    /// Units are numbered in increasing size from 0, with mm as 0 and therefore as the default
    /// value.
    /// </summary>
    [COlpUtilDescription("mm")]
    MM = 0,
    [COlpUtilDescription("cm")]
    CM = 1,
    [COlpUtilDescription("dm")]
    DM = 2,
    [COlpUtilDescription("m")]
    M = 3,
  }

  public enum EnumOlpUtilDownloadCoordType
  {
    /// <summary>
    /// UNDEFINED is 0 here rather than -99999.
    /// </summary>
    UNDEFINED = 0,
    CARTESIAN = 1,
    POSE=2
  }

  public enum EnumOlpUtilDownloadOptionPathToFile
  {
    UNDEFINED = 0,
    SINGLE_FILE = 1,
    MULTIPLE_FILES = 2
  }

  public enum EnumOlpUtilDownloadOptionScheduleType
  {
    /// <summary>
    /// TEMPLATE_MERGER is the schedule type for the template-merging download.
    /// </summary>
    UNDEFINED = 0,
    PROGRAM = 1,
    TEMPLATE_MERGER = 2
  }

  /// <summary>Arm name for dual arm robots</summary>
  public enum EnumOlpUtilDualArmRobotArm
  {
    LEFT = 1,
    RIGHT = 2,
    TORSO = 3
  }





  public enum EnumOlpUtilExpressionType
  {
    /// <summary>
    /// BOOLNUMERIC is 3, numerically equal to BOOL | NUMERIC.
    /// </summary>
    INVALID = 0,
    BOOL = 1,
    NUMERIC = 2,
    BOOLNUMERIC = 3,
    STRING = 4,
    DATA = 5
  }



  /// <summary>Types of guns</summary>
  public enum EnumOlpUtilGunType
  {
    UNDEFINED = -99999,
    /// <summary>
    /// Values are not contiguous: pneumatic servo is 100 and paint gun is 200.
    /// </summary>
    PNEUM_GUN = 0,
    SERVO_GUN = 1,
    PNEUMATIC_SERVO = 100,
    PAINT_GUN = 200
  }

  /// <summary>Load tool name Type</summary>
  public enum EnumOlpUtilLoadToolName
  {
    /// <summary>
    /// There is no UNDEFINED member, and the default value 0 names no member.
    /// </summary>
    SAME = 1,
    DIFFERENT = 2
  }

  /// <summary>Types of general locations</summary>
  public enum EnumOlpUtilLocType
  {
    /// <summary>
    /// Location types run contiguously from -99999 to -99991, with labels equal to the names except
    /// the empty one for UNDEFINED.
    /// </summary>
    [COlpUtilDescription("")]
    UNDEFINED = -99999,
    [COlpUtilDescription("VIA")]
    VIA       = -99998,
    [COlpUtilDescription("WELD")]
    WELD      = -99997,
    [COlpUtilDescription("PICK")]
    PICK      = -99996,
    [COlpUtilDescription("PLACE")]
    PLACE     = -99995,
    [COlpUtilDescription("SEAM_START")]
    SEAM_START = -99994,
    [COlpUtilDescription("SEAM_MIDDLE")]
    SEAM_MIDDLE  = -99993,
    [COlpUtilDescription("SEAM_END")]
    SEAM_END    = -99992,
    [COlpUtilDescription("SEAM_SINGLE")]
    SEAM_SINGLE = -99991
  }


  public enum EnumOlpUtilLocationParameterInheritanceMode
  {
    /// <summary>
    /// NONE is 0 and therefore the default value.
    /// </summary>
    NONE  = 0,
    FROM_PARENT_OPERATION = 1,
    FROM_PREVIOUS_LOCATION = 2,
    FROM_PREVIOUS_LOCATION_OR_PARENT_OP = 3
  }


  /// <summary>Types of Robot mounts</summary>
  public enum EnumOlpUtilMountType
  {
    [COlpUtilDescription("")]
    UNDEFINED = -99999,
    [COlpUtilDescription("Flange")]
    FLANGE = 0,
    [COlpUtilDescription("Pedestal")]
    PEDESTAL = 1
  }


  /// <summary>Types of download error messages</summary>
  public enum EnumOlpUtilMsgType
  {
    [COlpUtilDescription("")]
    UNDEFINED = -99999,
    /// <summary>
    /// Message labels start with '#', unlike the other descriptions in this file.
    /// </summary>
    [COlpUtilDescription("#NOTIFY")]
    NOTIFY    = 1,
    [COlpUtilDescription("#QUIT")]
    QUIT      = 2,
    [COlpUtilDescription("#WAITING")]
    WAITING   = 3,
    [COlpUtilDescription("#STATE")]
    STATE     = 4
  }


  public enum EnumOlpUtilMultiFileMode
  {
    /// <summary>
    /// STANDARD is 0 and therefore the default value.
    /// </summary>
    STANDARD = 0,
    DOWNLOAD_WITH_SEND_TO_VRC = 1
  }


  public enum EnumOlpUtilMultiRobotRoboticCommandsMode
  {
    /// <summary>
    /// Values start at 1, so the default value 0 names no member.
    /// </summary>
    PER_MOTION_STEP = 1,
    PER_ROBOT = 2,
  }

  /// <summary>Types of coding (ON/OFF...)</summary>
  public enum EnumOlpUtilOnOff
  {
    /// <summary>
    /// UNDEFINED is 0 here rather than -99999.
    /// </summary>
    UNDEFINED = 0,
    ON        = 1,
    OFF       = 2
  }

  /// <summary>Orientation representation type</summary>
  public enum EnumOlpUtilOrientationRepresentation
  {
    [COlpUtilDescription("")]
    UNDEFINED        = -99999,
    [COlpUtilDescription("RPY")]
    RPY              = 1,
    [COlpUtilDescription("EULER_ZYZ")]
    EULER_ZYZ        = 2,
    [COlpUtilDescription("CARDAN")]
    CARDAN           = 3,
    [COlpUtilDescription("ROTATION_VECTOR")]
    ROTATION_VECTOR  = 4
  }

  /// <summary>Types of paint (2k2c) actions</summary>
  public enum EnumOlpUtilPaintAction
  {
    UNDEFINED = -99999,
    OPEN = 1,
    CLOSE = 2,
    CHANGE_BRUSH = 3
  }

  /// <summary>Enum for param data type's</summary>
  public enum EnumOlpUtilParamDataType
  {
    /// <summary>
    /// Labels are lower-case type names such as "int" and "vector".
    /// </summary>
    [COlpUtilDescription("int")]
    INTEGER = 0,
    [COlpUtilDescription("double")]
    DOUBLE = 1,
    [COlpUtilDescription("string")]
    STRING = 2,
    [COlpUtilDescription("vector")]
    VECTOR = 3
  };

  /// <summary>Types of parameter directions</summary>
  public enum EnumOlpUtilParameterDirection
  {
    UNDEFINED   = -99999,
    IN          = 1,
    OUT         = 2,
    INOUT       = 3
  }

  /// <summary>Position in seam</summary>
  public enum EnumOlpUtilPositionInSeam
  {
    UNDEFINED = -99999,
    START   = 1,
    MIDDLE  = 2,
    END     = 3,
    SINGLE  = 4
  }

  /// <summary>Process type (ARC, SPOT)</summary>
  public enum EnumOlpUtilProcess
  {
    // Discrete Process
    // ================
    [COlpUtilDescription("")]
    UNDEFINED  = -99999,
    [COlpUtilDescription("SPOT")]
    SPOT       = 1,
    [COlpUtilDescription("STUD")]
    STUD       = 2,
    [COlpUtilDescription("NUT")]
    NUT        = 3,
    /// <summary>
    /// NUT_RUN is listed out of numeric order, and its label "NUTRUN" has no underscore.
    /// </summary>
    [COlpUtilDescription("NUTRUN")]
    NUT_RUN    = 7,
    [COlpUtilDescription("RIVET")]
    RIVET      = 4,
    [COlpUtilDescription("CLINCH")]
    CLINCH     = 5,
    [COlpUtilDescription("HANDLING")]
    HANDLING   = 6,

    [COlpUtilDescription("MEASUREMENT")]
    MEASUREMENT= 8,
    [COlpUtilDescription("PRESS")]
    PRESS      = 9,
    [COlpUtilDescription("BOLT")]
    BOLT       = 10,
    [COlpUtilDescription("FLOW_DRILL")]
    FLOW_DRILL = 11,

    // Continuous Process
    // ==================
    [COlpUtilDescription("ARC")]
    ARC        = 1001,
    /// <summary>
    /// The label "GLUE/DISP" differs from the member name.
    /// </summary>
    [COlpUtilDescription("GLUE/DISP")]
    GLUE       = 1002,
    [COlpUtilDescription("SEAL")]
    SEAL       = 1003,
    [COlpUtilDescription("LASER_WELD")]
    LASER_WELD = 1004,
    [COlpUtilDescription("LASER_CUT")]
    LASER_CUT  = 1005,
    /// <summary>
    /// LASER_BRAZE (1009) is listed before WATERJET (1006), so declaration order does not follow
    /// the values.
    /// </summary>
    [COlpUtilDescription("LASER_BRAZE")]
    LASER_BRAZE = 1009,
    [COlpUtilDescription("WATERJET")]
    WATERJET   = 1006,
    /// <summary>
    /// The label has a space in place of the underscore.
    /// </summary>
    [COlpUtilDescription("ROLLER HEMMING")]
    ROLLER_HEMMING = 1007,
    [COlpUtilDescription("PAINT")]
    PAINT = 1008,

    [COlpUtilDescription("MACHINING")]
    MACHINING = 1010,
    [COlpUtilDescription("COATING")]
    COATING = 1011,
    [COlpUtilDescription("PLY_LAYUP")]
    PLY_LAYUP = 1012
  }
}
