/*
 * Reads and writes named, typed parameters on robotic operations and locations, converting between
 * stored values and the enums, frames and tools the rest of the OLP utilities use. A set of
 * generic get/set pairs for string, double, int, bool, object and transformation values does the
 * actual access. Most named accessors below only pick a key and, for enums, map members to stored
 * numbers. Absence is marked by null for references, the two undefined constants for numbers, and
 * UNDEFINED for enums, and for most types passing that marker to a setter removes the parameter
 * instead of writing it. The class has no fields, so calls can come in any order.
 */
using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Every member takes the operation to act on as an argument, so one instance can serve any
  /// number of operations.
  /// </summary>
  internal class COlpUtilRoboticParametersHandler
  {
    #region Constants
    /// <summary>
    /// Marks a missing double parameter. GetDoubleParameter returns it when nothing readable is
    /// stored, and SetDoubleParameter removes the parameter when given exactly this value, so this
    /// number itself can never be stored.
    /// </summary>
    private const double C_UNDEFINED_DOUBLE = -999999.270471;
    /// <summary>
    /// Plays the same role for int parameters: GetIntParameter returns it when the parameter is
    /// absent, SetIntParameter turns it into a removal, and the enum accessors compare against it
    /// to detect a missing value.
    /// </summary>
    private const int C_UNDEFINED_INTEGER = -99999;
    /// <summary>
    /// Numbers stored in the RRS_MOTION_TYPE int parameter; GetRrsMotionType and SetRrsMotionType
    /// map them one to one with TxRRSMotionType members.
    /// </summary>
    private const int C_MOTION_TYPE_JOINT = 1;
    private const int C_MOTION_TYPE_LINEAR = 2;
    private const int C_MOTION_TYPE_SLEW = 3;
    private const int C_MOTION_TYPE_CIRCULAR_VIA = 4;
    private const int C_MOTION_TYPE_CIRCULAR_2 = 5;
    private const int C_MOTION_TYPE_CIRCULAR_RADIUS = 6;
    private const int C_MOTION_TYPE_CIRCULAR_FULL = 7;
    private const int C_MOTION_TYPE_SPLINE = 8;
    private const int C_MOTION_TYPE_PARABOL = 9;
    /// <summary>
    /// Keys under which the parameters are stored on the operation; the accessors below pass them
    /// to the generic typed get/set methods.
    /// </summary>
    private const string C_ATTR_RRS_MOTION_TYPE = "RRS_MOTION_TYPE";
    private const string C_ATTR_RRS_TOOL_FRAME = "RRS_TOOL_FRAME";
    private const string C_ATTR_RRS_OBJECT_FRAME = "RRS_OBJECT_FRAME";
    private const string C_ATTR_RRS_OBJECT_OFFSET_FRAME = "RRS_OBJECT_OFFSET_FRAME";
    private const string C_ATTR_MOUNTED_WORKPIECE_FRAME = "MOUNTED_WORKPIECE_FRAME_NAME";
    private const string C_ATTR_RRS_JOINT_SPEED = "RRS_JOINT_SPEED";
    private const string C_ATTR_RRS_JOINT_ACCELERATION = "RRS_JOINT_ACCELERATION";
    private const string C_ATTR_RRS_CARTESIAN_POSITION_SPEED = "RRS_CARTESIAN_POSITION_SPEED";
    private const string C_ATTR_RRS_CARTESIAN_POSITION_ACCELERATION = "RRS_CARTESIAN_POSITION_ACCELERATION";
    private const string C_ATTR_RRS_CARTESIAN_ORIENTATION_SPEED = "RRS_CARTESIAN_ORIENTATION_SPEED";
    private const string C_ATTR_RRS_CARTESIAN_ORIENTATION_ACCELERATION = "RRS_CARTESIAN_ORIENTATION_ACCELERATION";
    private const string C_ATTR_RRS_ZONE_NAME = "RRS_ZONE_NAME";
    private const string C_ATTR_RRS_FLYBY_PARAMETER = "RRS_FLYBY_PARAMETER";
    private const string C_ATTR_RRS_OVERRIDE_SPEED = "RRS_OVERRIDE_SPEED";
    private const string C_ATTR_RRS_MOTION_TIME = "RRS_MOTION_TIME";
    private const string C_ATTR_RRS_OVERRIDE_ACCELERATION = "RRS_OVERRIDE_ACCELERATION";
    private const string C_ATTR_RRS_OVERRIDE_DECELERATION = "RRS_OVERRIDE_DECELERATION";
    private const string C_ATTR_RRS_ORIENTATION_INTERPOLATION_MODE = "RRS_ORIENTATION_INTERPOLATION_MODE";
    private const string C_ATTR_RRS_CONFIG_STRING = "RRS_CONFIG_STRING";
    private const string C_ATTR_SW_TIME_ON_PT = "SW_TIME_ON_PT";
    private const string C_ATTR_SW_WAIT_TIME = "SW_WAIT_TIME";
    private const string C_ATTR_SW_GUN_STATE = "SW_GUN_STATE";
    private const string C_ATTR_SW_ARRIVAL_GUN_STATE = "SW_ARRIVAL_GUN_STATE";
    private const string C_ATTR_SW_GUN_STATE2 = "SW_GUN2_STATE";
    private const string C_ATTR_SW_GUN_WAIT = "SW_GUN_WAIT";
    /// <summary>
    /// Internal rather than private, so other classes in the assembly can address the work-tool
    /// parameter by the same key.
    /// </summary>
    internal const string C_ATTR_TOOLBOX_WORK_TOOL_GUID = "TOOLBOX_WORK_TOOL_GUID";
    /// <summary>
    /// The stored key is OLP_DEF_TYPE; the download coordinate type accessors read and write it as
    /// an int, 0 or 1.
    /// </summary>
    private const string C_ATTR_LOC_DOWNLOAD_TYPE = "OLP_DEF_TYPE";
    private const string C_ATTR_OLP_GUN_NUMBER = "OLP_GUN_NUMBER";
    private const string C_ATTR_OLP_GUN_NUMBER2 = "OLP_GUN_NUMBER2";
    private const string C_ATTR_OLP_GUN_PROCESS = "OLP_GUN_PROCESS";
    private const string C_ATTR_OLP_PAYLOAD_NUMBER = "OLP_PAYLOAD_NUMBER";
    private const string C_ATTR_OLP_SPEED_DATA_NAME = "OLP_SPEED_DATA_NAME";
    private const string C_ATTR_OLP_BEAD_DATA_NAME = "OLP_BEAD_DATA_NAME";
    private const string C_ATTR_OLP_TRIGG_DATA_NAME = "OLP_TRIGG_DATA_NAME";
    private const string C_ATTR_OLP_SPOT_DATA_NAME = "OLP_SPOT_DATA_NAME";
    private const string C_ATTR_OLP_STUD_DATA_NAME = "OLP_STUD_DATA_NAME";
    private const string C_ATTR_OLP_COLLISION_DATA_NAME = "OLP_COLLISION_DATA_NAME";
    private const string C_ATTR_OLP_ORIENTATION_DATA_NAME = "OLP_ORIENTATION_DATA_NAME";
    private const string C_ATTR_OLP_LOAD_DATA = "OLP_LOAD_DATA";
    private const string C_ATTR_OLP_GUN_POSITION = "OLP_GUN_POS";
    private const string C_ATTR_OLP_PROGRAM_NUMBER = "OLP_PROGRAM_NUMBER";
    private const string C_ATTR_OLP_COMMENT = "OLP_COMMENT";
    #endregion

    #region Handle location parameters

    #region Basic parameter access handling
    /// <summary>
    /// Returns the string value, or null when the lookup throws or the stored parameter is not a
    /// string parameter, so null means both absent and wrong type.
    /// </summary>
    internal string GetStringParameter(ITxRoboticOperation operation, string parameterName)
    {
      string parameterVal = null;
      try
      {
        // The as-cast turns a parameter of another type into null instead of an exception, so a
        // key stored as, say, an int reads as missing here.
        TxRoboticStringParam parameter = operation.GetParameter(parameterName) as TxRoboticStringParam;
        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
      }
      catch
      {
        parameterVal = null;
      }
      return parameterVal;
    }
    /// <summary>
    /// Writes a string parameter, or removes it when given null, so a value read with
    /// GetStringParameter can be written back unchanged, null included. Any exception is swallowed,
    /// so a failed write gives the caller no signal.
    /// </summary>
    internal void SetStringParameter(ITxRoboticOperation operation, string parameterName, string parameterVal)
    {
      try
      {
        if (parameterVal == null)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          TxRoboticStringParam param = new TxRoboticStringParam(parameterName, parameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Returns the stored double, or C_UNDEFINED_DOUBLE when the lookup throws or the parameter is
    /// not a double. Callers compare against that constant, not against zero, to detect absence.
    /// </summary>
    internal double GetDoubleParameter(ITxRoboticOperation operation, string parameterName)
    {
      double parameterVal = C_UNDEFINED_DOUBLE;
      try
      {
        TxRoboticDoubleParam parameter = operation.GetParameter(parameterName) as TxRoboticDoubleParam;
        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
      }
      catch
      {
        parameterVal = C_UNDEFINED_DOUBLE;
      }
      return parameterVal;
    }
    /// <summary>
    /// The sentinel test uses exact equality, so only that precise value removes the parameter, and
    /// a computed value that is merely close to it is written as an ordinary number. Exceptions are
    /// swallowed.
    /// </summary>
    internal void SetDoubleParameter(ITxRoboticOperation operation, string parameterName, double parameterVal)
    {
      try
      {
        if (parameterVal == C_UNDEFINED_DOUBLE)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          TxRoboticDoubleParam param = new TxRoboticDoubleParam(parameterName, parameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Returns the stored int or C_UNDEFINED_INTEGER; the enum accessors below route all their
    /// reads through here and treat that sentinel as missing.
    /// </summary>
    internal int GetIntParameter(ITxRoboticOperation operation, string parameterName)
    {
      int parameterVal = C_UNDEFINED_INTEGER;
      try
      {
        TxRoboticIntParam parameter = operation.GetParameter(parameterName) as TxRoboticIntParam;
        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
      }
      catch
      {
        parameterVal = C_UNDEFINED_INTEGER;
      }
      return parameterVal;
    }
    /// <summary>
    /// Passing C_UNDEFINED_INTEGER removes the parameter rather than storing it. The enum setters
    /// rely on this to clear a value, by mapping UNDEFINED to this sentinel.
    /// </summary>
    internal void SetIntParameter(ITxRoboticOperation operation, string parameterName, int parameterVal)
    {
      try
      {
        if (parameterVal == C_UNDEFINED_INTEGER)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          TxRoboticIntParam param = new TxRoboticIntParam(parameterName, parameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Reads a bool with a fallback. A bool parameter is used as is; otherwise an int parameter
    /// under the same name counts as true when greater than zero, so 1 or 5 give true and 0 or -3
    /// give false. A missing parameter, any other type or a failed lookup gives false, so absence
    /// cannot be told apart from a stored false.
    /// </summary>
    internal bool GetBoolParameter(ITxRoboticOperation operation, string parameterName)
    {
      bool parameterVal = false;
      try
      {
        TxRoboticBoolParam parameter = operation.GetParameter(parameterName) as TxRoboticBoolParam;

        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
        else
        {
          // Second lookup of the same key, made only when the first did not yield a bool
          // parameter.
          TxRoboticIntParam paramInt = operation.GetParameter(parameterName) as TxRoboticIntParam;
          if (paramInt != null)
          {
            parameterVal = (paramInt.Value > 0);
          }
        }
      }
      catch
      {
        parameterVal = false;
      }
      return parameterVal;
    }
    /// <summary>
    /// Writes a bool parameter and has no removal path. A value that was read through the int
    /// fallback is stored back as a bool after a round trip.
    /// </summary>
    internal void SetBoolParameter(ITxRoboticOperation operation, string parameterName, bool parameterVal)
    {
      try
      {
        TxRoboticBoolParam param = new TxRoboticBoolParam(parameterName, parameterVal);
        if (param != null)
        {
          operation.SetParameter(param);
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Three-valued read. It returns UNDEFINED when nothing usable is stored or the lookup throws;
    /// otherwise it returns the enum values 1 or 0, cast from the stored bool or int.
    /// </summary>
    internal EnumOlpUtilBool GetEnumOlpUtilBoolParameter(ITxRoboticOperation operation, string parameterName)
    {
      EnumOlpUtilBool parameterVal = EnumOlpUtilBool.UNDEFINED;
      try
      {
        TxRoboticBoolParam parameter = operation.GetParameter(parameterName) as TxRoboticBoolParam;

        if (parameter != null)
        {
          parameterVal = (EnumOlpUtilBool)(parameter.Value ? 1 : 0);
        }
        else
        {
          TxRoboticIntParam paramInt = operation.GetParameter(parameterName) as TxRoboticIntParam;
          if (paramInt != null)
          {
            // This int fallback tests for exactly 1, unlike the greater-than-zero test in
            // GetBoolParameter: a stored 2 reads as value 0 here but as true there.
            parameterVal = (EnumOlpUtilBool)(paramInt.Value == 1 ? 1 : 0);
          }
        }
      }
      catch
      {
      }
      return parameterVal;
    }
    /// <summary>
    /// UNDEFINED removes the parameter, TRUE writes true and every other member writes false. The
    /// value is always stored as a bool, even if it was read through the int fallback.
    /// </summary>
    internal void SetEnumOlpUtilBoolParameter(ITxRoboticOperation operation, string parameterName, EnumOlpUtilBool parameterVal)
    {
      try
      {
        if (parameterVal == EnumOlpUtilBool.UNDEFINED)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          bool boolParameterVal = (parameterVal == EnumOlpUtilBool.TRUE ? true : false);
          TxRoboticBoolParam param = new TxRoboticBoolParam(parameterName, boolParameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Returns the referenced object, or null when it is absent, of another parameter type, or when
    /// the lookup throws. The frame accessors below cast the result further to TxFrame.
    /// </summary>
    internal ITxObject GetObjParameter(ITxRoboticOperation operation, string parameterName)
    {
      ITxObject parameterVal = null;
      try
      {
        TxRoboticTxObjectParam parameter = operation.GetParameter(parameterName) as TxRoboticTxObjectParam;
        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
      }
      catch (Exception)
      {
        parameterVal = null;
      }
      return parameterVal;
    }
    /// <summary>
    /// Null removes the parameter, so passing null to any of the frame setters below clears that
    /// frame reference.
    /// </summary>
    internal void SetObjParameter(ITxRoboticOperation operation, string parameterName, ITxObject parameterVal)
    {
      try
      {
        if (parameterVal == null)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          TxRoboticTxObjectParam param = new TxRoboticTxObjectParam(parameterName, parameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Returns the stored transformation, or null under the same rules as the other getters;
    /// GetVectorParameter builds on it.
    /// </summary>
    internal TxTransformation GetTransformationParameter(ITxRoboticOperation operation, string parameterName)
    {
      TxTransformation parameterVal = null;
      try
      {
        TxRoboticTransformationParam parameter = operation.GetParameter(parameterName) as TxRoboticTransformationParam;
        if (parameter != null)
        {
          parameterVal = parameter.Value;
        }
      }
      catch (Exception)
      {
        parameterVal = null;
      }
      return parameterVal;
    }
    internal void SetTransformationParameter(ITxRoboticOperation operation, string parameterName, TxTransformation parameterVal)
    {
      try
      {
        if (parameterVal == null)
        {
          operation.RemoveParameter(parameterName);
        }
        else
        {
          TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, parameterVal);
          if (param != null)
          {
            operation.SetParameter(param);
          }
        }
      }
      catch
      {
      }
    }
    /// <summary>
    /// Vectors are kept as transformation parameters, and only the translation part is returned.
    /// The result is null when no transformation is stored.
    /// </summary>
    internal TxVector GetVectorParameter(ITxRoboticOperation operation, string parameterName)
    {
      TxVector parameterVal = null;
      TxTransformation parameter = GetTransformationParameter(operation, parameterName);
      if (parameter != null)
      {
        parameterVal = parameter.Translation;
      }
      return parameterVal;
    }
    /// <summary>
    /// Stores the vector as the translation of a transformation with a default-constructed rotation
    /// vector in RPY_ZYX form, so GetVectorParameter reads the same translation back. Unlike the
    /// other setters it has no try block, so exceptions from the operation reach the caller.
    /// </summary>
    internal void SetVectorParameter(ITxRoboticOperation operation, string parameterName, TxVector parameterVal)
    {
      if (parameterVal == null)
      {
        operation.RemoveParameter(parameterName);
      }
      else
      {
        TxTransformation trans = new TxTransformation(parameterVal, new TxVector(), TxTransformation.TxRotationType.RPY_ZYX);
        TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, trans);
        if (param != null)
        {
          operation.SetParameter(param);
        }
      }
    }
    #endregion

    #region RRS_MOTION_TYPE handling
    /// <summary>
    /// Lets callers tell a missing motion type apart from an explicit Joint, since GetRrsMotionType
    /// returns Joint for both.
    /// </summary>
    internal bool IsRrsMotionTypeDefined(ITxRoboticOperation location)
    {
      int defType = GetIntParameter(location, C_ATTR_RRS_MOTION_TYPE);
      return (defType != C_UNDEFINED_INTEGER);
    }
    /// <summary>
    /// Maps the stored number to TxRRSMotionType. A missing value (C_UNDEFINED_INTEGER) or any
    /// number outside 1 to 8 falls to the default and yields Joint; for example, a stored 2 gives
    /// Linear and a stored 9 gives Joint.
    /// </summary>
    internal TxRRSMotionType GetRrsMotionType(ITxRoboticOperation location)
    {
      TxRRSMotionType motionType = TxRRSMotionType.Joint;
      int defType = GetIntParameter(location, C_ATTR_RRS_MOTION_TYPE);
      switch (defType)
      {
        case C_MOTION_TYPE_JOINT:
          motionType = TxRRSMotionType.Joint;
          break;
        case C_MOTION_TYPE_LINEAR:
          motionType = TxRRSMotionType.Linear;
          break;
        case C_MOTION_TYPE_SLEW:
          motionType = TxRRSMotionType.Slew;
          break;
        case C_MOTION_TYPE_CIRCULAR_VIA:
          motionType = TxRRSMotionType.CircularVia;
          break;
        case C_MOTION_TYPE_CIRCULAR_2:
          motionType = TxRRSMotionType.Circular2;
          break;
        case C_MOTION_TYPE_CIRCULAR_RADIUS:
          motionType = TxRRSMotionType.CircularRadius;
          break;
        case C_MOTION_TYPE_CIRCULAR_FULL:
          motionType = TxRRSMotionType.CircularFull;
          break;
        case C_MOTION_TYPE_SPLINE:
          motionType = TxRRSMotionType.Spline;
          break;
        default:
          break;
      }
      return motionType;
    }
    /// <summary>
    /// Writes the number that matches the enum member, and a member not listed in the switch is
    /// written as 1, which reads back as Joint. The written number is never the int sentinel, so
    /// this never removes the parameter; RemoveRrsMotionType does that.
    /// </summary>
    internal void SetRrsMotionType(ITxRoboticOperation location, TxRRSMotionType motionType)
    {
      int motionTypeNum = C_MOTION_TYPE_JOINT;
      switch (motionType)
      {
        case TxRRSMotionType.Joint:
          motionTypeNum = C_MOTION_TYPE_JOINT;
          break;
        case TxRRSMotionType.Linear:
          motionTypeNum = C_MOTION_TYPE_LINEAR;
          break;
        case TxRRSMotionType.Slew:
          motionTypeNum = C_MOTION_TYPE_SLEW;
          break;
        case TxRRSMotionType.CircularVia:
          motionTypeNum = C_MOTION_TYPE_CIRCULAR_VIA;
          break;
        case TxRRSMotionType.Circular2:
          motionTypeNum = C_MOTION_TYPE_CIRCULAR_2;
          break;
        case TxRRSMotionType.CircularRadius:
          motionTypeNum = C_MOTION_TYPE_CIRCULAR_RADIUS;
          break;
        case TxRRSMotionType.CircularFull:
          motionTypeNum = C_MOTION_TYPE_CIRCULAR_FULL;
          break;
        case TxRRSMotionType.Spline:
          motionTypeNum = C_MOTION_TYPE_SPLINE;
          break;
        default:
          break;
      }
      SetIntParameter(location, C_ATTR_RRS_MOTION_TYPE, motionTypeNum);
    }
    /// <summary>
    /// Removes the parameter directly on the operation, without the try block the generic setters
    /// use, so an exception here reaches the caller.
    /// </summary>
    internal void RemoveRrsMotionType(ITxRoboticOperation location)
    {
      location.RemoveParameter(C_ATTR_RRS_MOTION_TYPE);
    }
    #endregion

    #region Download type handling
    /// <summary>
    /// A stored 0 reads as CARTESIAN and 1 as POSE. A missing parameter (read as
    /// C_UNDEFINED_INTEGER) or any other number yields UNDEFINED.
    /// </summary>
    internal EnumOlpUtilDownloadCoordType GetDownloadCoordType(ITxRoboticOperation location)
    {
      EnumOlpUtilDownloadCoordType defType = EnumOlpUtilDownloadCoordType.UNDEFINED;
      switch (GetIntParameter(location, C_ATTR_LOC_DOWNLOAD_TYPE))
      {
        case 0:
          defType = EnumOlpUtilDownloadCoordType.CARTESIAN;
          break;
        case 1:
          defType = EnumOlpUtilDownloadCoordType.POSE;
          break;
        default:
          break;
      }
      return defType;
    }
    /// <summary>
    /// UNDEFINED and any unlisted member fall to the initial 0, so setting UNDEFINED stores
    /// CARTESIAN rather than clearing the value. RemoveDownloadCoordType is the way to clear it.
    /// </summary>
    internal void SetDownloadCoordType(ITxRoboticOperation location, EnumOlpUtilDownloadCoordType defType)
    {
      int defTypeInt = 0;
      switch (defType)
      {
        case EnumOlpUtilDownloadCoordType.CARTESIAN:
          defTypeInt = 0;
          break;
        case EnumOlpUtilDownloadCoordType.POSE:
          defTypeInt = 1;
          break;
        default:
          break;
      }
      SetIntParameter(location, C_ATTR_LOC_DOWNLOAD_TYPE, defTypeInt);
    }
    /// <summary>
    /// After this call GetDownloadCoordType returns UNDEFINED. Exceptions from the removal are not
    /// caught here.
    /// </summary>
    internal void RemoveDownloadCoordType(ITxRoboticOperation location)
    {
      location.RemoveParameter(C_ATTR_LOC_DOWNLOAD_TYPE);
    }
    #endregion

    /// <summary>
    /// The as TxFrame cast yields null when the stored object is not a frame, as well as when
    /// nothing is stored.
    /// </summary>
    internal TxFrame GetRrsObjectFrame(ITxRoboticOperation location)
    {
      return GetObjParameter(location, C_ATTR_RRS_OBJECT_FRAME) as TxFrame;
    }
    internal void SetRrsObjectFrame(ITxRoboticOperation location, TxFrame frame)
    {
      SetObjParameter(location, C_ATTR_RRS_OBJECT_FRAME, frame);
    }
    internal TxFrame GetRrsObjectOffsetFrame(ITxRoboticOperation location)
    {
      return GetObjParameter(location, C_ATTR_RRS_OBJECT_OFFSET_FRAME) as TxFrame;
    }
    internal void SetRrsObjectOffsetFrame(ITxRoboticOperation location, TxFrame frame)
    {
      SetObjParameter(location, C_ATTR_RRS_OBJECT_OFFSET_FRAME, frame);
    }
    internal TxFrame GetRrsToolFrame(ITxRoboticOperation location)
    {
      return GetObjParameter(location, C_ATTR_RRS_TOOL_FRAME) as TxFrame;
    }
    internal void SetRrsToolFrame(ITxRoboticOperation location, TxFrame frame)
    {
      SetObjParameter(location, C_ATTR_RRS_TOOL_FRAME, frame);
    }
    /// <summary>
    /// Resolves the frame through a fallback chain. It tries the frame parameter on location first;
    /// then the same parameter on op, if op is a different object; then the TCP frame of the tool
    /// that op uses. The last two steps happen only when op is given and is a mounted-workpiece
    /// operation. Returns null if every step yields nothing.
    /// </summary>
    internal TxFrame GetMountedWorkpieceFrame(ITxRoboticOperation location, ITxRoboticOperation op)
    {
      TxFrame frame = GetObjParameter(location, C_ATTR_MOUNTED_WORKPIECE_FRAME) as TxFrame;

      // All three conditions must hold before any fallback runs; with op null, or op not a
      // mounted-workpiece operation, only the location's own parameter counts.
      if ((frame == null) && (op != null) && (op.IsMountedWorkpieceOperation))
      {
        // This is a reference comparison. When location and op are the same object, the first
        // lookup already covered op, so the repeat is skipped.
        if (op != location)
        {
          frame = GetObjParameter(op, C_ATTR_MOUNTED_WORKPIECE_FRAME) as TxFrame;
        }

        if (frame == null)
        {
          // The tool comes from the gun of a weld operation, otherwise from the tool of a
          // continuous or generic robotic operation. Any other kind of operation leaves tool null
          // and the result null.
          ITxTool tool = null;
          if (op is ITxWeldOperation)
          {
            tool = (op as ITxWeldOperation).Gun as ITxTool;
          }
          else if (op is ITxContinuousOperation)
          {
            tool = (op as ITxContinuousOperation).Tool as ITxTool;
          }
          else if (op as TxGenericRoboticOperation != null)
          {
            tool = (op as TxGenericRoboticOperation).Tool as ITxTool;
          }
          if (tool != null)
          {
            // The tool's TCPF becomes the result when no frame is stored on either operation.
            frame = tool.TCPF;
          }
        }
      }
      return frame;
    }
    internal void SetMountedWorkpieceFrame(ITxRoboticOperation location, TxFrame frame)
    {
      SetObjParameter(location, C_ATTR_MOUNTED_WORKPIECE_FRAME, frame);
    }
    /// <summary>
    /// Resolves the work tool from its stored GUID through the robot's tool box. When no GUID is
    /// stored the result is null and robot is not touched, but when one is stored robot must be
    /// non-null.
    /// </summary>
    internal TxRobotWorkTool GetWorkTool(ITxRoboticOperation location, COlpUtilRobot robot)
    {
      string guid = GetStringParameter(location, C_ATTR_TOOLBOX_WORK_TOOL_GUID);
      if (guid == null)
      {
        return null;
      }
      return robot.ToolBox.GetToolByGuid(guid);
    }
    /// <summary>
    /// Stores only the tool's Guid, not a reference to the tool; null clears the key through the
    /// null-removes rule of SetStringParameter.
    /// </summary>
    internal void SetWorkTool(ITxRoboticOperation location, TxRobotWorkTool workTool)
    {
      if (workTool == null)
      {
        SetStringParameter(location, C_ATTR_TOOLBOX_WORK_TOOL_GUID, null);
      }
      else
      {
        SetStringParameter(location, C_ATTR_TOOLBOX_WORK_TOOL_GUID, workTool.Guid);
      }
    }
    /// <summary>
    /// The speed and acceleration accessors below all pass through the double helpers, so a missing
    /// value reads as C_UNDEFINED_DOUBLE and writing that value clears the parameter.
    /// </summary>
    internal double GetRrsJointSpeed(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_JOINT_SPEED);
    }
    internal void SetRrsJointSpeed(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_JOINT_SPEED, val);
    }
    internal double GetRrsJointAcceleration(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_JOINT_ACCELERATION);
    }
    internal void SetRrsJointAcceleration(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_JOINT_ACCELERATION, val);
    }
    internal double GetRrsCartesianPositionSpeed(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_POSITION_SPEED);
    }
    internal void SetRrsCartesianPositionSpeed(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_POSITION_SPEED, val);
    }
    internal double GetRrsCartesianPositionAcceleration(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_POSITION_ACCELERATION);
    }
    internal void SetRrsCartesianPositionAcceleration(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_POSITION_ACCELERATION, val);
    }
    internal double GetRrsCartesianOrientationSpeed(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_ORIENTATION_SPEED);
    }
    internal void SetRrsCartesianOrientationSpeed(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_ORIENTATION_SPEED, val);
    }
    internal double GetRrsCartesianOrientationAcceleration(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_ORIENTATION_ACCELERATION);
    }
    internal void SetRrsCartesianOrientationAcceleration(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_CARTESIAN_ORIENTATION_ACCELERATION, val);
    }
    /// <summary>
    /// The zone name is a plain string parameter: reading null means absent, and writing null
    /// removes it.
    /// </summary>
    internal string GetRrsZoneName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_RRS_ZONE_NAME);
    }
    internal void SetRrsZoneName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_RRS_ZONE_NAME, val);
    }
    /// <summary>
    /// Each flyby parameter lives under its own key, made by appending the number to the base name;
    /// for example, 2 gives RRS_FLYBY_PARAMETER2. The number is not range-checked.
    /// </summary>
    internal double GetRrsFlybyParameter(ITxRoboticOperation location, int parameterNumber)
    {
      string paramName = C_ATTR_RRS_FLYBY_PARAMETER + parameterNumber;
      return GetDoubleParameter(location, paramName);
    }
    /// <summary>
    /// Must be given the same number as the reader to address the same key. A negative number
    /// yields a key containing a minus sign, such as RRS_FLYBY_PARAMETER-1.
    /// </summary>
    internal void SetRrsFlybyParameter(ITxRoboticOperation location, int parameterNumber, double val)
    {
      string paramName = C_ATTR_RRS_FLYBY_PARAMETER + parameterNumber;
      SetDoubleParameter(location, paramName, val);
    }
    internal double GetRrsOverrideSpeed(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_SPEED);
    }
    internal void SetRrsOverrideSpeed(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_SPEED, val);
    }
    internal double GetRrsMotionTime(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_MOTION_TIME);
    }
    internal void SetRrsMotionTime(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_MOTION_TIME, val);
    }
    internal double GetRrsOverrideAcceleration(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_ACCELERATION);
    }
    internal void SetRrsOverrideAcceleration(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_ACCELERATION, val);
    }
    internal double GetRrsOverrideDeceleration(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_DECELERATION);
    }
    internal void SetRrsOverrideDeceleration(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_RRS_OVERRIDE_DECELERATION, val);
    }
    /// <summary>
    /// A missing value reads as UNDEFINED. Any other stored number is cast straight to the enum, so
    /// a number with no named member comes back as that number.
    /// </summary>
    internal EnumOlpUtilRrsOrientationInterpolationMode GetRrsOrientationInterpolationMode(ITxRoboticOperation location)
    {
      int val = GetIntParameter(location, C_ATTR_RRS_ORIENTATION_INTERPOLATION_MODE);
      if (val == C_UNDEFINED_INTEGER)
      {
        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
      }
      try
      {
        return (EnumOlpUtilRrsOrientationInterpolationMode)val;
      }
      catch
      {
      }
      return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
    }
    /// <summary>
    /// UNDEFINED becomes C_UNDEFINED_INTEGER, so SetIntParameter removes the parameter. Any other
    /// member is stored as its underlying int, which GetRrsOrientationInterpolationMode casts back.
    /// </summary>
    internal void SetRrsOrientationInterpolationMode(ITxRoboticOperation location, EnumOlpUtilRrsOrientationInterpolationMode mode)
    {
      int val = (int)mode;
      if (mode == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
      {
        val = C_UNDEFINED_INTEGER;
      }
      SetIntParameter(location, C_ATTR_RRS_ORIENTATION_INTERPOLATION_MODE, val);
    }
    /// <summary>
    /// The configuration string is stored verbatim as a string parameter and is not parsed here.
    /// </summary>
    internal string GetRrsConfigString(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_RRS_CONFIG_STRING);
    }
    internal void SetRrsConfigString(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_RRS_CONFIG_STRING, val);
    }
    /// <summary>
    /// The spot-weld timing values use the double helpers and their sentinel, like the motion
    /// values above.
    /// </summary>
    internal double GetSwTimeOnPt(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_SW_TIME_ON_PT);
    }
    internal void SetSwTimeOnPt(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_SW_TIME_ON_PT, val);
    }
    internal double GetSwWaitTime(ITxRoboticOperation location)
    {
      return GetDoubleParameter(location, C_ATTR_SW_WAIT_TIME);
    }
    internal void SetSwWaitTime(ITxRoboticOperation location, double val)
    {
      SetDoubleParameter(location, C_ATTR_SW_WAIT_TIME, val);
    }
    #endregion

    #region Handle operation parameters
    #region non-enum parameters
    /// <summary>
    /// Gun and payload numbers go through the int helpers, so C_UNDEFINED_INTEGER both marks a
    /// missing number and, when written, removes it.
    /// </summary>
    internal int GetGunNumber(ITxRoboticOperation location)
    {
      return GetIntParameter(location, C_ATTR_OLP_GUN_NUMBER);
    }
    internal void SetGunNumber(ITxRoboticOperation location, int val)
    {
      SetIntParameter(location, C_ATTR_OLP_GUN_NUMBER, val);
    }
    internal int GetSecondGunNumber(ITxRoboticOperation location)
    {
      return GetIntParameter(location, C_ATTR_OLP_GUN_NUMBER2);
    }
    internal void SetSecondGunNumber(ITxRoboticOperation location, int val)
    {
      SetIntParameter(location, C_ATTR_OLP_GUN_NUMBER2, val);
    }
    /// <summary>
    /// The accessors in this region store plain strings under their own keys; null marks a missing
    /// name on read and clears it on write.
    /// </summary>
    internal string GetGunProcess(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_GUN_PROCESS);
    }
    internal void SetGunProcess(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_GUN_PROCESS, val);
    }
    internal int GetPayloadNumber(ITxRoboticOperation location)
    {
      return GetIntParameter(location, C_ATTR_OLP_PAYLOAD_NUMBER);
    }
    internal void SetPayloadNumber(ITxRoboticOperation location, int val)
    {
      SetIntParameter(location, C_ATTR_OLP_PAYLOAD_NUMBER, val);
    }
    internal string GetSpotDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_SPOT_DATA_NAME);
    }
    internal void SetSpotDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_SPOT_DATA_NAME, val);
    }
    internal string GetStudDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_STUD_DATA_NAME);
    }
    internal void SetStudDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_STUD_DATA_NAME, val);
    }
    internal string GetSpeedDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_SPEED_DATA_NAME);
    }
    internal void SetSpeedDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_SPEED_DATA_NAME, val);
    }
    internal string GetBeadDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_BEAD_DATA_NAME);
    }
    internal void SetBeadDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_BEAD_DATA_NAME, val);
    }
    internal string GetTriggDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_TRIGG_DATA_NAME);
    }
    internal void SetTriggDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_TRIGG_DATA_NAME, val);
    }
    internal string GetCollisionDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_COLLISION_DATA_NAME);
    }
    internal void SetCollisionDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_COLLISION_DATA_NAME, val);
    }
    internal string GetOrientationDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_ORIENTATION_DATA_NAME);
    }
    internal void SetOrientationDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_ORIENTATION_DATA_NAME, val);
    }
    internal string GetLoadDataName(ITxRoboticOperation location)
    {
      return GetStringParameter(location, C_ATTR_OLP_LOAD_DATA);
    }
    internal void SetLoadDataName(ITxRoboticOperation location, string val)
    {
      SetStringParameter(location, C_ATTR_OLP_LOAD_DATA, val);
    }
    #endregion

    #region enum parameters
    /// <summary>
    /// Stored numbers 1 to 4 map to CLOSE, SEMI_OPEN, OPEN and NO_CHANGE. A missing parameter
    /// (C_UNDEFINED_INTEGER) or any other number yields UNDEFINED.
    /// </summary>
    internal EnumOlpUtilSwGunState GetSwGunState(ITxRoboticOperation location)
    {
      int paramVal = GetIntParameter(location, C_ATTR_SW_GUN_STATE);
      switch (paramVal)
      {
        case 1:
          return EnumOlpUtilSwGunState.CLOSE;
        case 2:
          return EnumOlpUtilSwGunState.SEMI_OPEN;
        case 3:
          return EnumOlpUtilSwGunState.OPEN;
        case 4:
          return EnumOlpUtilSwGunState.NO_CHANGE;
        default:
          break;
      }
      return EnumOlpUtilSwGunState.UNDEFINED;
    }
    /// <summary>
    /// Reverse mapping. UNDEFINED or an unlisted member leaves -1, which fails the
    /// greater-than-zero test and removes the parameter instead of writing it.
    /// </summary>
    internal void SetSwGunState(ITxRoboticOperation location, EnumOlpUtilSwGunState val)
    {
      int paramVal = -1;
      switch (val)
      {
        case EnumOlpUtilSwGunState.CLOSE:
          paramVal = 1;
          break;
        case EnumOlpUtilSwGunState.SEMI_OPEN:
          paramVal = 2;
          break;
        case EnumOlpUtilSwGunState.OPEN:
          paramVal = 3;
          break;
        case EnumOlpUtilSwGunState.NO_CHANGE:
          paramVal = 4;
          break;
        default:
          break;
      }

      if (paramVal > 0)
      {
        SetIntParameter(location, C_ATTR_SW_GUN_STATE, paramVal);
      }
      else
      {
        // Direct removal outside the generic helpers, so an exception here is not caught.
        location.RemoveParameter(C_ATTR_SW_GUN_STATE);
      }
    }
    /// <summary>
    /// Same 1 to 4 mapping as GetSwGunState, read from the arrival gun state key.
    /// </summary>
    internal EnumOlpUtilSwGunState GetSwArrivalGunState(ITxRoboticOperation location)
    {
      int paramVal = GetIntParameter(location, C_ATTR_SW_ARRIVAL_GUN_STATE);
      switch (paramVal)
      {
        case 1:
          return EnumOlpUtilSwGunState.CLOSE;
        case 2:
          return EnumOlpUtilSwGunState.SEMI_OPEN;
        case 3:
          return EnumOlpUtilSwGunState.OPEN;
        case 4:
          return EnumOlpUtilSwGunState.NO_CHANGE;
        default:
          break;
      }
      return EnumOlpUtilSwGunState.UNDEFINED;
    }
    /// <summary>
    /// The numbers here must match GetSwArrivalGunState; otherwise a written state reads back as a
    /// different state or as UNDEFINED.
    /// </summary>
    internal void SetSwArrivalGunState(ITxRoboticOperation location, EnumOlpUtilSwGunState val)
    {
      int paramVal = -1;
      switch (val)
      {
        case EnumOlpUtilSwGunState.CLOSE:
          paramVal = 1;
          break;
        case EnumOlpUtilSwGunState.SEMI_OPEN:
          paramVal = 2;
          break;
        case EnumOlpUtilSwGunState.OPEN:
          paramVal = 3;
          break;
        case EnumOlpUtilSwGunState.NO_CHANGE:
          paramVal = 4;
          break;
        default:
          break;
      }

      if (paramVal > 0)
      {
        SetIntParameter(location, C_ATTR_SW_ARRIVAL_GUN_STATE, paramVal);
      }
      else
      {
        location.RemoveParameter(C_ATTR_SW_ARRIVAL_GUN_STATE);
      }
    }
    /// <summary>
    /// State of the second gun, stored under SW_GUN2_STATE with the same 1 to 4 encoding.
    /// </summary>
    internal EnumOlpUtilSwGunState GetSecondSwGunState(ITxRoboticOperation location)
    {
      int paramVal = GetIntParameter(location, C_ATTR_SW_GUN_STATE2);
      switch (paramVal)
      {
        case 1:
          return EnumOlpUtilSwGunState.CLOSE;
        case 2:
          return EnumOlpUtilSwGunState.SEMI_OPEN;
        case 3:
          return EnumOlpUtilSwGunState.OPEN;
        case 4:
          return EnumOlpUtilSwGunState.NO_CHANGE;
        default:
          break;
      }
      return EnumOlpUtilSwGunState.UNDEFINED;
    }
    internal void SetSecondSwGunState(ITxRoboticOperation location, EnumOlpUtilSwGunState val)
    {
      int paramVal = -1;
      switch (val)
      {
        case EnumOlpUtilSwGunState.CLOSE:
          paramVal = 1;
          break;
        case EnumOlpUtilSwGunState.SEMI_OPEN:
          paramVal = 2;
          break;
        case EnumOlpUtilSwGunState.OPEN:
          paramVal = 3;
          break;
        case EnumOlpUtilSwGunState.NO_CHANGE:
          paramVal = 4;
          break;
        default:
          break;
      }

      if (paramVal > 0)
      {
        SetIntParameter(location, C_ATTR_SW_GUN_STATE2, paramVal);
      }
      else
      {
        location.RemoveParameter(C_ATTR_SW_GUN_STATE2);
      }
    }
    /// <summary>
    /// Three-valued through GetEnumOlpUtilBoolParameter: a bool parameter, or an int of exactly 1,
    /// gives a defined value; nothing stored gives UNDEFINED.
    /// </summary>
    internal EnumOlpUtilBool GetSwGunWait(ITxRoboticOperation location)
    {
      return GetEnumOlpUtilBoolParameter(location, C_ATTR_SW_GUN_WAIT);
    }
    internal void SetSwGunWait(ITxRoboticOperation location, EnumOlpUtilBool val)
    {
      SetEnumOlpUtilBoolParameter(location, C_ATTR_SW_GUN_WAIT, val);
    }
    /// <summary>
    /// Has the same effect as SetSwGunWait with UNDEFINED, but exceptions are not caught.
    /// </summary>
    internal void RemoveSwGunWait(ITxRoboticOperation location)
    {
      location.RemoveParameter(C_ATTR_SW_GUN_WAIT);
    }
    #endregion

    #region Handle pose parameters
    /// <summary>
    /// The gun position is a double, and C_UNDEFINED_DOUBLE means it is not set.
    /// </summary>
    internal double GetSwGunPosition(ITxRoboticOperation op)
    {
      double val = GetDoubleParameter(op, C_ATTR_OLP_GUN_POSITION);
      return val;
    }
    internal void SetSwGunPosition(ITxRoboticOperation op, double val)
    {
      SetDoubleParameter(op, C_ATTR_OLP_GUN_POSITION, val);
    }
    #endregion
    #endregion

    #region Handle program header parameters
    /// <summary>
    /// A null comment removes the parameter; any other string is stored verbatim.
    /// </summary>
    internal void SetComment(ITxRoboticOperation op, string comment_str)
    {
      SetStringParameter(op, C_ATTR_OLP_COMMENT, comment_str);
    }
    /// <summary>
    /// Returns C_UNDEFINED_INTEGER when no program number is stored.
    /// </summary>
    internal int GetProgramNumber(ITxRoboticOperation op)
    {
      int val = GetIntParameter(op, C_ATTR_OLP_PROGRAM_NUMBER);
      return val;
    }
    /// <summary>
    /// Writing C_UNDEFINED_INTEGER clears the program number instead of storing it.
    /// </summary>
    internal void SetProgramNumber(ITxRoboticOperation op, int val)
    {
      SetIntParameter(op, C_ATTR_OLP_PROGRAM_NUMBER, val);
    }
    #endregion
  }
}
