/*
 * Maps grid column headers to values of one motion object: a location, a location list or a
 * robotic operation. GetComplexRepresentation turns a header into display text, and the range and
 * combo methods supply edit limits and choices. OnComplexValueChanged and OnValueChanged write
 * edits back, and EditComplex opens dialogs. The caller assigns MotionObj first, and a joint-value
 * cache tied to it is dropped when the setter receives a different object. LayerRepresentation
 * chooses ids and unit suffixes for Xml, or names and bare numbers otherwise. An edit that sets a
 * tool frame, remote TCP frame or work tool clears the other two.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Collections;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using C1.Win.C1FlexGrid;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace TxEuOlpUtil
{
    /// <summary>
    /// Each call receives a column header, matches it against the constants below and reads or
    /// writes the current MotionObj. The caller assigns MotionObj before asking for any column;
    /// with no object, columns return the blank placeholder or null.
    /// </summary>
    public class COlpUtilMotionParametersEditor
    {
        /// <summary>
        /// Column header texts. GetComplexRepresentation, OnComplexValueChanged and the combo and
        /// edit methods switch on these exact strings, so a header that differs in spelling or case
        /// falls through to the default branch.
        /// </summary>
        public const string C_STR_LOC_ID_PARAM = "Loc Id";
        public const string C_STR_ROBOT_CONFIG_PARAM = "Config";
        public const string C_STR_POSE_TARGET_PARAM = "Pose Target";
        public const string C_STR_LOC_NAME_PARAM = "Loc Name";
        public const string C_STR_DISPLAY_NAME_PARAM = "Display Name";
        public const string C_STR_STORAGE_TYPE = "Storage Type";

        /// <summary>
        /// Each frame column has two constants. The header constant is used by the grid switches,
        /// and the attribute name constant is matched by OnValueChanged when the object's attribute
        /// changes. Both routes end in the same change handler.
        /// </summary>
        public const string C_STR_TOOL_FRAME_PARAM = "Tool Frame";
        public const string C_ATTR_RRS_TOOL_FRAME = "RRS_TOOL_FRAME";
        public const string C_STR_REMOTE_TCP_FRAME_PARAM = "Remote Tcp";
        public const string C_ATTR_RRS_REMOTE_TCP_FRAME = "MOUNTED_WORKPIECE_FRAME_NAME";
        public const string C_STR_OBJECT_FRAME_PARAM = "Object Frame";
        public const string C_ATTR_RRS_OBJECT_FRAME = "RRS_OBJECT_FRAME";
        public const string C_STR_WORK_TOOL_PARAM = "Work Tool";

        /// <summary>
        /// Shown in the configuration column when the robot returns null while converting the
        /// location's configuration data to text.
        /// </summary>
        protected const string C_STR_INVALID_CONFIG = "[Invalid]";

        /// <summary>
        /// Blank text of spaces, returned for columns that do not apply to the current object.
        /// Several methods instead return null when the column applies but has no value.
        /// </summary>
        private const string C_STR_PLACE_HOLDER = "             ";

        /// <summary>
        /// Header for the name of the location that precedes the current one in its parent non-seam
        /// operation.
        /// </summary>
        internal const string C_STR_VIALOC_NAME_PARAM = "ViaLoc Name";

        /// <summary>
        /// Numeric property headers. Position and weld position numbers are shown only for
        /// locations, while the commands count is shown for any motion object.
        /// </summary>
        protected internal const string C_STR_POSITION_NUMBER_PARAM_NAME = "Position Number";
        internal const string C_STR_WELD_POSITION_NUMBER_PARAM_NAME = "Weld Position Number";
        internal const string C_STR_OLP_COMMANDS_COUNT_PARAM_NAME = "Olp Commands Count";

        /// <summary>
        /// Rail column header. Its limits come from the rail joint's soft limits when the robot is
        /// on a rail, and otherwise from the default constants below.
        /// </summary>
        internal const string C_STR_RAIL_VALUE_PARAM = "Rail Value";
        internal const string C_STR_JOINT_VALUE_UNIT_MM = "mm";
        internal const string C_STR_JOINT_VALUE_UNIT_DEG = "deg";

        internal const int C_RAIL_VALUE_PRECISION = 2;

        /// <summary>
        /// Private header for the circular-via flag, shown as upper-case TRUE or FALSE.
        /// </summary>
        private const string C_STR_IS_CIRCULAR_VIA_PARAM = "IsCircularVia";

        /// <summary>
        /// Private header for the RTCP flag, shown with bool's default casing True or False, unlike
        /// the circular-via column.
        /// </summary>
        private const string C_STR_IS_RTCP_PARAM = "IsRtcp";

        /// <summary>
        /// X, Y and Z show the location's relative translation with distance precision. RX, RY and
        /// RZ show its roll-pitch-yaw XYZ rotation, converted from radians to degrees.
        /// </summary>
        private const string C_STR_X_PARAM = "X";
        private const string C_STR_Y_PARAM = "Y";
        private const string C_STR_Z_PARAM = "Z";
        private const string C_STR_RX_PARAM = "RX";
        private const string C_STR_RY_PARAM = "RY";
        private const string C_STR_RZ_PARAM = "RZ";
        /// <summary>
        /// These are internal keys, not headers. A header matched by one of the regular expressions
        /// below is replaced by one of these keys, so the switch handles every numbered joint
        /// column in one case.
        /// </summary>
        private const string C_STR_JOINT_PARAM = "JOINT";
        private const string C_STR_EXT_JOINT_PARAM = "EXT_JOINT";
        private const string C_STR_ATTACHMENT_PARAM = "Attachment";

        /// <summary>
        /// The pattern is unanchored and case-sensitive, so the first J followed by digits anywhere
        /// in the header matches. For example, "J3" gives joint 3. The digits are parsed by
        /// StringToInt and used as a 1-based index.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex C_REGEX_JOINT_PARAM_NAME = new Regex(@"J(\d+)");
        /// <summary>
        /// Same for external axes: "Ext2" gives external axis 2, which the code reads at index 1 of
        /// the robot's external axes.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex C_REGEX_EXT_JOINT_PARAM_NAME = new Regex(@"Ext(\d+)");

        /// <summary>
        /// Attribute name matched by OnValueChanged, which forwards it to the
        /// OnRrsMotionTypeValueChanged hook.
        /// </summary>
        private const string C_ATTR_RRS_MOTION_TYPE = "RRS_MOTION_TYPE";

        /// <summary>
        /// Fallback rail range, returned by GetComplexMinRange and GetComplexMaxRange when there is
        /// no robot system or its robot is not on a rail.
        /// </summary>
        private const double C_DBL_RAIL_VALUE_DEFAULT_MIN = -9999.9;
        private const double C_DBL_RAIL_VALUE_DEFAULT_MAX = 9999.9;
        
        /// <summary>
        /// When this is Xml, frame columns show ids, and joint and rail values get a " deg" or "
        /// mm" suffix. Any other value shows names and bare numbers.
        /// </summary>
        private TxOlpCommandLayerRepresentation m_eLayerRepresentation;
        /// <summary>
        /// Static, so all editor instances share one tracked OLP commands form.
        /// OlpCommandsCountEditComplex closes the tracked form before opening another.
        /// </summary>
        private static Form                     m_dlgOlpEditor = null;
        /// <summary>
        /// Joint coordinates are read once for the current MotionObj and reused for every J column.
        /// The separate flag lets a null result be cached too, so a missing value is not read again
        /// for each joint.
        /// </summary>
        private bool                            m_bCachedJointCoordinatesIsSet;
        private TxPoseData                      m_cachedJointCoordinates;

        /// <summary>
        /// Owning editor, which supplies the robot system, busy-cursor control, error reporting and
        /// the jump-to-location settings.
        /// </summary>
        protected COlpUtilOperationEditor m_app;
        protected IOlpUtilMotionParametrizableObjectWithCommands m_motionObj;

        public COlpUtilMotionParametersEditor(COlpUtilOperationEditor app)
        {
            m_app = app;
        }

        public TxOlpCommandLayerRepresentation LayerRepresentation
        {
            get { return m_eLayerRepresentation; }
            set { m_eLayerRepresentation = value; }
        }

        #region Baseclass virtuals
        /// <summary>
        /// The setter keeps the joint cache only when an object equal to the current one is
        /// assigned. Any other assignment, including the first one while the field is null, clears
        /// the cache so joints are read afresh for the new object.
        /// </summary>
        internal IOlpUtilMotionParametrizableObjectWithCommands MotionObj
        {
            get { return m_motionObj; }
            set 
            {
                if (m_motionObj == null || (!m_motionObj.Equals(value)))
                {
                    m_bCachedJointCoordinatesIsSet = false;
                    m_cachedJointCoordinates = null;
                }
            
                m_motionObj = value; 
            }
        }

        /// <summary>
        /// Returns the blank placeholder when nothing is selected or the object is a robotic
        /// operation. Returns null for any other non-location or for a location without
        /// configuration data. Returns "[Invalid]" when the robot cannot convert the data, and
        /// otherwise the robot's configuration string.
        /// </summary>
        public virtual string GetRobotConfigRepresentation()
        {
            if (MotionObj == null)
            {
                return C_STR_PLACE_HOLDER;
            }
            
            if (MotionObj is COlpUtilRoboticOperation)
            {
                return C_STR_PLACE_HOLDER;
            }

            COlpUtilLocation loc = MotionObj as COlpUtilLocation;
            if (loc == null)
            {
                return null;
            }

            if (loc.ConfigurationData == null)
            {
                return null;
            }

            string sConfig = loc.Robot.ConfigDataToConfigString(loc, loc.ConfigurationData, null);
            if (sConfig == null)
            {
                return C_STR_INVALID_CONFIG;
            }
            
            return sConfig;
        }

        /// <summary>
        /// Builds the user frame text for the current location. Frame number 0 gives "0 -
        /// (WorldFrame)" and -99999 gives an empty string. Any other number is looked up among the
        /// robot's available user frames by the trailing number of each frame name.
        /// </summary>
        public virtual string GetUserFrameUiRepresentationByNumber(int iUserFrameNumber)
        {
            COlpUtilLocation loc = MotionObj as COlpUtilLocation;
            if (loc == null)
            {
                return C_STR_PLACE_HOLDER;
            }

            if (iUserFrameNumber == -99999)
            {
                return "";
            }

            if (iUserFrameNumber == 0)
            {
                return string.Format("{0} - ({1})", 0, "WorldFrame");
            }

            SortedList ufList = loc.Robot.GetAllAvailableUserFrames();
            // Keys are visited in the sorted list's order, and the first name whose trailing
            // number equals the requested one wins. If none matches, an empty string is returned.
            foreach (string sFrameName in ufList.Keys)
            {
                if (COlpUtilMisc.GetTrailingNumber(sFrameName) == iUserFrameNumber)
                {
                    // The matched entry is cast to COlpUtilWorkToolOrFrame, and its ToString text
                    // becomes the cell value.
                    return (ufList[sFrameName] as COlpUtilWorkToolOrFrame).ToString();
                }
            }
            
            return "";
        }

        /// <summary>
        /// Only the configuration and OLP commands count columns open an editor here. Both helpers
        /// work through dialogs and return null, so in this class every header yields null.
        /// </summary>
        public virtual string EditComplex(string columnHeader)
        {
            string sColName = columnHeader;

            switch (sColName)
            {
                case COlpUtilMotionParametersEditor.C_STR_ROBOT_CONFIG_PARAM:
                {
                    return RobotConfigEditComplex();
                }
                case COlpUtilMotionParametersEditor.C_STR_OLP_COMMANDS_COUNT_PARAM_NAME:
                {
                    return OlpCommandsCountEditComplex();
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the drop-down list for the pose target and work tool columns of a location. Other
        /// headers or objects leave the collection empty, which yields null.
        /// </summary>
        public virtual string[] GetComplexComboItems(string columnHeader)
        {
            if (MotionObj == null)
            {
                return null;
            }

            StringCollection comboStrings = new StringCollection();
            
            try
            {
                COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;

                switch (columnHeader)
                {
                    case COlpUtilMotionParametersEditor.C_STR_POSE_TARGET_PARAM:
                        {
                            if (motionLoc == null)
                            {
                                break;
                            }

                            // Adds one entry per pose of the location's robot, in pose list order.
                            // OnComplexValueChanged later looks the chosen name up with
                            // GetPoseByName.
                            foreach (TxPose pose in motionLoc.Robot.PoseList)
                            {
                                string sPoseName = pose.Name;
                                comboStrings.Add(sPoseName);
                            }

                            break;
                        }
                    
                    case COlpUtilMotionParametersEditor.C_STR_WORK_TOOL_PARAM:
                        {
                            if (motionLoc != null)
                            {
                                foreach (string sName in motionLoc.Robot.AvailableWorkToolNames)
                                {
                                    comboStrings.Add(sName);
                                }

                                // The empty first entry lets the user clear the work tool, because
                                // WorkToolChanged treats the empty string as setting WorkTool to
                                // null.
                                comboStrings.Insert(0, string.Empty);
                            }

                            break;
                        }
                }
            }
            catch (TxOlpXMLException ex)
            {
                // XML errors are reported through the owning editor under a key chosen by which
                // detail is present. The XML source is preferred, then the path info; if both are
                // empty, nothing is reported.
                string strErrorMessage = ex.Message + "\n";
                if (!ex.XMLSource.Equals(""))
                {
                    strErrorMessage = strErrorMessage + "XML Source: " + ex.XMLSource + "\n" + ex.GetType().ToString();
                    
                    m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", strErrorMessage);
                }
                else if (!ex.PathInfo.Equals(""))
                {
                    strErrorMessage = strErrorMessage + "PathInfo: " + ex.PathInfo + "\n" + ex.GetType().ToString();
                    
                    m_app.ReportError("XML_FILE_PATH_NOT_FOUND", strErrorMessage);
                }
            }
            catch
            {
            }
            // Any other exception is swallowed. Entries added before a failure are still returned,
            // and an empty collection becomes null rather than an empty array.
            if (comboStrings.Count > 0)
            {
                string[] pArrComboItems = new string[comboStrings.Count];
                comboStrings.CopyTo(pArrComboItems, 0);
               
                return pArrComboItems;
            }

            return null;
        }

        /// <summary>
        /// Lower limit for the rail and numbered external axis columns. Only the Ext pattern is
        /// checked, so internal J columns and all other headers get the fixed value -999999.270471.
        /// </summary>
        public virtual double GetComplexMinRange(string columnHeader)
        {
            string sColName = columnHeader;
            int iJointNumber = -99999;

            Match regMatch = C_REGEX_EXT_JOINT_PARAM_NAME.Match(columnHeader);
            if (regMatch != null && regMatch.Success)
            {
                sColName = C_STR_EXT_JOINT_PARAM;
                iJointNumber = COlpUtilMisc.StringToInt(regMatch.Groups[1].Value);
            }

            switch (sColName)
            {
                case COlpUtilMotionParametersEditor.C_STR_RAIL_VALUE_PARAM:
                    {
                        // Without a robot system, or with a robot that is not on a rail, the
                        // default -9999.9 is returned; otherwise the rail joint's lower soft limit
                        // is used.
                        if (m_app.RobotSystem == null || (!m_app.RobotSystem.Robot.IsOnRail))
                        {
                            return C_DBL_RAIL_VALUE_DEFAULT_MIN;
                        }

                        return m_app.RobotSystem.Robot.RailJoint.LowerSoftLimit;
                    }
                    
                case COlpUtilMotionParametersEditor.C_STR_EXT_JOINT_PARAM:
                    {
                        // Only axis numbers up to the robot's external axis count are looked up,
                        // at index number minus one. For example, "Ext2" with three external axes
                        // reads ExternalAxes[1]. Larger numbers break out of the switch and get
                        // the fixed value.
                        if (iJointNumber <= m_app.RobotSystem.Robot.NumExtAxes)
                        {
                            TxJoint extAxis = m_app.RobotSystem.Robot.ExternalAxes[iJointNumber - 1] as TxJoint;
                            double dValue = extAxis.LowerSoftLimit;

                            // Rotational axis limits are converted from radians to degrees to
                            // match the degree values shown by GetExternalJointRepresentation.
                            // Other axis types keep their raw value.
                            if (extAxis.Type == TxJoint.TxJointType.Rotational)
                            {
                                dValue = COlpUtilMath.RadToDeg(dValue);
                            }

                            return dValue;
                        }
                    
                        break;
                    }
            }

            return -999999.270471;
        }

        /// <summary>
        /// Mirror of GetComplexMinRange that uses upper soft limits and the default 9999.9, so each
        /// column's minimum and maximum come from the same source.
        /// </summary>
        public virtual double GetComplexMaxRange(string columnHeader)
        {
            string sColName = columnHeader;
            int iJointNumber = -99999;

            Match regMatch = C_REGEX_EXT_JOINT_PARAM_NAME.Match(columnHeader);
            if (regMatch != null && regMatch.Success)
            {
                sColName = C_STR_EXT_JOINT_PARAM;
                iJointNumber = COlpUtilMisc.StringToInt(regMatch.Groups[1].Value);
            }

            switch (sColName)
            {
                case COlpUtilMotionParametersEditor.C_STR_RAIL_VALUE_PARAM:
                    {
                        if (m_app.RobotSystem == null || (!m_app.RobotSystem.Robot.IsOnRail))
                        {
                            return C_DBL_RAIL_VALUE_DEFAULT_MAX;
                        }

                       return m_app.RobotSystem.Robot.RailJoint.UpperSoftLimit;
                    }
                    
                case COlpUtilMotionParametersEditor.C_STR_EXT_JOINT_PARAM:
                    {
                        if (iJointNumber <= m_app.RobotSystem.Robot.NumExtAxes)
                        {
                            TxJoint extAxis = m_app.RobotSystem.Robot.ExternalAxes[iJointNumber - 1] as TxJoint;
                            double dValue = extAxis.UpperSoftLimit;

                            if (extAxis.Type == TxJoint.TxJointType.Rotational)
                            {
                                dValue = COlpUtilMath.RadToDeg(dValue);
                            }

                            return dValue;
                        }
                    
                        break;
                    }
            }

            return -999999.270471;
        }

        /// <summary>
        /// Central dispatcher from column header to display text. J headers are tried before Ext
        /// headers, and the matched digits become the joint number. Headers that match no case fall
        /// through to the blank placeholder at the end.
        /// </summary>
        public virtual string GetComplexRepresentation(string columnHeader)
        {
            COlpUtilLocation loc = MotionObj as COlpUtilLocation;

            string sColName = columnHeader;
            int iJointNumber = -99999;

            // "Ext2" contains no J, so it falls through to the second pattern, while a header such
            // as "J4" never reaches the second pattern.
            Match regMatch = C_REGEX_JOINT_PARAM_NAME.Match(columnHeader);
            if (regMatch != null && regMatch.Success)
            {
                sColName = C_STR_JOINT_PARAM;
                iJointNumber = COlpUtilMisc.StringToInt(regMatch.Groups[1].Value);
            }
            else
            {
                regMatch = C_REGEX_EXT_JOINT_PARAM_NAME.Match(columnHeader);
                if (regMatch != null && regMatch.Success)
                {
                    sColName = C_STR_EXT_JOINT_PARAM;
                    iJointNumber = COlpUtilMisc.StringToInt(regMatch.Groups[1].Value);
                }
            }

            switch (sColName)
            {
                case COlpUtilMotionParametersEditor.C_STR_ROBOT_CONFIG_PARAM:
                    {
                        return GetRobotConfigRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_LOC_ID_PARAM:
                    {
                        return GetLocIdRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_DISPLAY_NAME_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetDisplayNameRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_LOC_NAME_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetLocNameRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_VIALOC_NAME_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }

                        // The via location is the one before the current location in its parent
                        // non-seam operation. When there is none, the column shows the
                        // placeholder.
                        COlpUtilLocation viaLocation = loc.ParentNonSeamOperation.GetPreviousLocation(loc);
                        if (viaLocation == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }

                        // The previous location is passed by ref to the robot system, so the
                        // wrapper may replace the variable before it is used as the motion object.
                        m_app.RobotSystem.WrapLocation(ref viaLocation);
                        // The field is swapped directly rather than through MotionObj, so the
                        // setter does not clear the current object's joint cache. The finally
                        // block restores the field even if the name lookup throws.
                        IOlpUtilMotionParametrizableObjectWithCommands savedMotionObj = m_motionObj;
                        m_motionObj = viaLocation;
                        try
                        {
                            return GetLocNameRepresentation();
                        }
                        finally
                        {
                            m_motionObj = savedMotionObj;
                        }
                    }
                case COlpUtilMotionParametersEditor.C_STR_IS_CIRCULAR_VIA_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        // Upper-cased so the column shows TRUE or FALSE.
                        return loc.IsCircularVia.ToString().ToUpperInvariant();
                    }
                case COlpUtilMotionParametersEditor.C_STR_IS_RTCP_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return loc.IsRtcp.ToString();
                    }
                case COlpUtilMotionParametersEditor.C_STR_POSE_TARGET_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetPoseTargetRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_POSITION_NUMBER_PARAM_NAME:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetPositionNumberRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_WELD_POSITION_NUMBER_PARAM_NAME:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetWeldPositionNumberRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_OLP_COMMANDS_COUNT_PARAM_NAME:
                    {
                        if (MotionObj == null)
                        {
                            return C_STR_PLACE_HOLDER;
                        }
                        return GetOlpCommandsCountRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_RAIL_VALUE_PARAM:
                    {
                        return GetRailValueRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_X_PARAM:
                    {
                        if (loc != null)
                        {
                            // Translation is formatted with distance precision. A null location
                            // breaks out of the switch and gets the placeholder at the end.
                            return COlpUtilMisc.DoubleToString(
                                    loc.RelativeCoordinates.Translation.X, COlpUtilConst.DistanceDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_Y_PARAM:
                    {
                        if (loc != null)
                        {
                            return COlpUtilMisc.DoubleToString(
                                    loc.RelativeCoordinates.Translation.Y, COlpUtilConst.DistanceDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_Z_PARAM:
                    {
                        if (loc != null)
                        {
                            return COlpUtilMisc.DoubleToString(
                                    loc.RelativeCoordinates.Translation.Z, COlpUtilConst.DistanceDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_RX_PARAM:
                    {
                        if (loc != null)
                        {
                            // Rotation is read as roll-pitch-yaw XYZ in radians and shown in
                            // degrees with angle precision.
                            return COlpUtilMisc.DoubleToString(
                                    COlpUtilMath.RadToDeg(loc.RelativeCoordinates.RotationRPY_XYZ.X),
                                    COlpUtilConst.AngleDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_RY_PARAM:
                    {
                        if (loc != null)
                        {
                            return COlpUtilMisc.DoubleToString(
                                    COlpUtilMath.RadToDeg(loc.RelativeCoordinates.RotationRPY_XYZ.Y),
                                    COlpUtilConst.AngleDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_RZ_PARAM:
                    {
                        if (loc != null)
                        {
                            return COlpUtilMisc.DoubleToString(
                                    COlpUtilMath.RadToDeg(loc.RelativeCoordinates.RotationRPY_XYZ.Z),
                                    COlpUtilConst.AngleDoublePrecision);
                        }
                        break;
                    }
                case COlpUtilMotionParametersEditor.C_STR_JOINT_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        // Uses the cached joint coordinates of the current object; see
                        // GetInternalJointRepresentation.
                        return GetInternalJointRepresentation(loc, iJointNumber);
                    }
                case COlpUtilMotionParametersEditor.C_STR_EXT_JOINT_PARAM:
                    {
                        if (loc == null)
                        {
                            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
                        }
                        return GetExternalJointRepresentation(loc, iJointNumber);
                    }
                // Frame and work tool columns delegate to public getters, which return null rather
                // than the placeholder when no motion object is set.
                case COlpUtilMotionParametersEditor.C_STR_TOOL_FRAME_PARAM:
                    {
                        return GetToolFrameRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_REMOTE_TCP_FRAME_PARAM:
                    {
                        return GetRemoteTCPFrameRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_WORK_TOOL_PARAM:
                    {
                        return GetWorkToolRepresentation();
                    }
                case COlpUtilMotionParametersEditor.C_STR_OBJECT_FRAME_PARAM:
                    {
                        return GetObjectFrameRepresentation();
                    }
            }

            // Reached for unknown headers and for coordinate columns of non-locations.
            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
        }
                
        /// <summary>
        /// Writes an edited cell back into the motion object. Returns true when the header is
        /// handled here, even if the value was ignored. Unknown headers return false, including
        /// internal J joint columns, because only the Ext pattern is checked.
        /// </summary>
        public virtual bool OnComplexValueChanged(string columnHeader, string sNewValue)
        {
            string sColName = columnHeader;
            int iJointNumber = -99999;
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;

            Match regMatch = C_REGEX_EXT_JOINT_PARAM_NAME.Match(columnHeader);
            if (regMatch != null && regMatch.Success)
            {
                sColName = C_STR_EXT_JOINT_PARAM;
                iJointNumber = COlpUtilMisc.StringToInt(regMatch.Groups[1].Value);
            }

            switch (sColName)
            {
                case COlpUtilMotionParametersEditor.C_STR_ROBOT_CONFIG_PARAM:
                    {
                        // Only a null value clears configuration data, either on a single location
                        // or on every location of a list. A non-null value changes nothing here.
                        if (sNewValue == null)
                        {
                            COlpUtilLocationList list = MotionObj as COlpUtilLocationList;
                            if (motionLoc != null)
                            {
                                motionLoc.ConfigurationData = null;
                            }
                            if (list != null)
                            {
                                foreach (COlpUtilLocation loc in list)
                                {
                                    loc.ConfigurationData = null;
                                }
                            }
                        }
                        return true;
                    }
                    
                case COlpUtilMotionParametersEditor.C_STR_POSE_TARGET_PARAM:
                    {
                        if (sNewValue != null && motionLoc != null)
                        {
                            // A name not found on the robot leaves the pose target unchanged.
                            TxPose pose = motionLoc.Robot.GetPoseByName(sNewValue);
                            if (pose != null)
                            {
                                MotionObj.PoseTarget = pose;
                            }
                        }
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_RAIL_VALUE_PARAM:
                    {
                        // The text is parsed with StringToDouble and applied through
                        // RailValueChanged, which may also jump the robot to the location.
                        RailValueChanged(COlpUtilMisc.StringToDouble(sNewValue));
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_EXT_JOINT_PARAM:
                    {
                        // Axis numbers above the robot's external axis count are ignored but still
                        // report true. The joint's owning device is resolved first, because
                        // SetExternal takes both the device and the joint.
                        if (iJointNumber <= m_app.RobotSystem.Robot.NumExtAxes)
                        {
                            TxJoint axis = m_app.RobotSystem.Robot.ExternalAxes[iJointNumber - 1] as TxJoint;

                            ITxDevice axisDevice = COlpUtilMisc.GetDeviceFromJoint(axis);

                            double dNewValue = COlpUtilMisc.StringToDouble(sNewValue);

                            m_motionObj.SetExternal(axisDevice, axis, dNewValue);
                        }
                        return true;
                    }
                    
                case COlpUtilMotionParametersEditor.C_STR_TOOL_FRAME_PARAM:
                    {
                        ToolFrameChanged(sNewValue);
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_REMOTE_TCP_FRAME_PARAM:
                    {
                        RemoteTcpFrameChanged(sNewValue);
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_OBJECT_FRAME_PARAM:
                    {
                        ObjectFrameChanged(sNewValue);
                        return true;
                    }
                
                case COlpUtilMotionParametersEditor.C_STR_WORK_TOOL_PARAM:
                    {
                        WorkToolChanged(sNewValue);
                        return true;
                    }
                
                case COlpUtilMotionParametersEditor.C_STR_LOC_NAME_PARAM:
                    {
                        if (motionLoc != null && sNewValue != null)
                        {
                            motionLoc.Name = sNewValue;
                        }
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_DISPLAY_NAME_PARAM:
                    {
                        //Do not change name this is set by the loc representation
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_VIALOC_NAME_PARAM:
                    {
                        if (motionLoc != null && sNewValue != null)
                        {
                            // Renames the previous location in the parent non-seam operation, the
                            // same location that GetComplexRepresentation shows for this column.
                            COlpUtilLocation viaLocation = motionLoc.ParentNonSeamOperation.GetPreviousLocation(motionLoc);
                            if (viaLocation != null)
                            {
                                viaLocation.Name = sNewValue;
                            }
                        }
                        return true;
                    }
                case COlpUtilMotionParametersEditor.C_STR_ATTACHMENT_PARAM:
                    {
                        if (motionLoc != null)
                        {
                            // A null value detaches the location. Otherwise the text is used as an
                            // id to find an object in the cell. The location is attached only when
                            // such an object exists and CanAttachTo allows it; otherwise the
                            // attachment is left unchanged.
                            if (sNewValue == null)
                            {
                                motionLoc.Detach();
                            }
                            else
                            {
                                ITxLocatableObject attachParent = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sNewValue);
                                if (attachParent != null)
                                {
                                    if ((motionLoc.TxLocation as ITxLocatableObject).CanAttachTo(attachParent))
                                    {
                                        motionLoc.AttachTo(attachParent);
                                    }
                                }
                            }
                        }
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless the motion object is a single location.
        /// </summary>
        public void RemoveRrsMotionType()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;

            if (motionLoc != null)
            {
                motionLoc.RemoveRrsMotionType();
            }
        }

        /// <remarks>
        /// <para>This method is not intended to be used outside this class.</para>
        /// <para>The params part of the description can be found in the help by the method OnValueChanged</para> 
        /// </remarks>
        /// <summary>
        /// This is an internal method, and is should not be used programatically.
        /// It updates the object internals from the headers, and leaves the headers untouched
        /// </summary>
        protected internal virtual bool OnValueChanged(string attrName)
        {
            // Keys are attribute names, not column headers. Each frame case re-applies the frame
            // stored on the object through the handler the grid uses. For example, a present tool
            // frame is looked up by id, set again, and WorkTool and MountedWorkpieceFrame are
            // cleared. These cases read MotionObj without a null check, so MotionObj must be set
            // first.
            switch (attrName)
            {
                case COlpUtilMotionParametersEditor.C_ATTR_RRS_MOTION_TYPE:
                {
                    if (MotionObj != null)
                    {
                        string sValue = MotionObj.RrsMotionType.ToString();
                        // Delegates to the virtual hook, which returns true in this class. With no
                        // motion object, the case breaks and the method returns false.
                        return OnRrsMotionTypeValueChanged();
                    }
                    break;
                }

                case COlpUtilMotionParametersEditor.C_ATTR_RRS_TOOL_FRAME:
                {
                    // When no tool frame is set, nothing changes, but the case still reports true.
                    if (MotionObj.RrsToolFrame != null)
                    {
                        ToolFrameChanged(MotionObj.RrsToolFrame.Id);
                    }
                    return true;
                }
                case COlpUtilMotionParametersEditor.C_ATTR_RRS_REMOTE_TCP_FRAME:
                {
                    // When an explicit mounted workpiece frame is present, its id is resolved and
                    // applied through RemoteTcpFrameChanged, which clears the work tool and tool
                    // frame.
                    if (MotionObj.ExplicitMountedWorkpieceFrame != null)
                    {
                        RemoteTcpFrameChanged(MotionObj.ExplicitMountedWorkpieceFrame.Id);
                    }
                    return true;
                }
                case COlpUtilMotionParametersEditor.C_ATTR_RRS_OBJECT_FRAME:
                {
                    if (MotionObj.RrsObjectFrame != null)
                    {
                        ObjectFrameChanged(MotionObj.RrsObjectFrame.Id);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Closes the shared form only if one is tracked and not yet disposed. The reference stays
        /// in the field, and once the form is disposed, further calls do nothing.
        /// </summary>
        internal static void CloseOlpCommandsEditor()
        {
            if (m_dlgOlpEditor != null && !m_dlgOlpEditor.IsDisposed)
            {
                m_dlgOlpEditor.Close();
            }
        }
        
        /// <summary>
        /// Replaces the tracked form without closing the previous one.
        /// </summary>
        internal static void SetCurrentOlpCommandsEditor(Form dlg)
        {
            m_dlgOlpEditor = dlg;
        }

        #endregion

        #region Representation
        /// <summary>
        /// Extracts the rightmost run of digits from the location name and strips its leading
        /// zeros, keeping at least one digit. For example, "weld_0012" gives "12", "a12b3" gives
        /// "3", "p000" gives "0", and a name without digits gives an empty string.
        /// </summary>
        protected virtual string GetLocIdRepresentation()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;
            if (motionLoc == null)
            {
                return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
            }
            
            string sLocName = motionLoc.Name;

            //shrink sLocName with right most digits
            string sLocId = string.Empty;

            // Scans from the end. Non-digits seen before any digit are skipped, so "12x" still
            // gives "12", and the first non-digit after a digit ends the run.
            for (int index = (sLocName.Length - 1); index >= 0; index--)
            {
                Char c = sLocName[index];
                if (Char.IsDigit(c))
                {
                    sLocId = c.ToString() + sLocId;
                }
                else
                {
                    if (!string.Empty.Equals(sLocId))
                        break;
                }
            }

            // The length check keeps a single 0 when all the digits are zeros.
            while (sLocId.Length > 1 && sLocId.StartsWith("0"))
            {
                sLocId = sLocId.Remove(0, 1);
            }

            return sLocId;
        }

        protected virtual string GetDisplayNameRepresentation()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;
            if (motionLoc == null)
            {
                return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
            }

            return motionLoc.Name;
        }

        /// <summary>
        /// Returns the position number as text, or null when it equals -99999. The placeholder is
        /// used only when the object is not a location.
        /// </summary>
        protected virtual string GetPositionNumberRepresentation()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;
            if (motionLoc == null)
            {
                return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
            }
            
            if (motionLoc.PositionNumber != -99999)
            {
                return motionLoc.PositionNumber.ToString();
            }

            return null;
        }

        /// <summary>
        /// Non-weld locations get the placeholder. For weld locations, -99999 gives null instead of
        /// a number.
        /// </summary>
        protected virtual string GetWeldPositionNumberRepresentation()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;
            if (motionLoc == null)
            {
                return C_STR_PLACE_HOLDER;
            }

            if (!motionLoc.IsWeld)
            {
                return C_STR_PLACE_HOLDER;
            }

            if (motionLoc.WeldPositionNumber != -99999)
            {
                return motionLoc.WeldPositionNumber.ToString();
            }

            return null;
        }

        /// <summary>
        /// Both -99999 and 0 give null, so the column is empty rather than showing 0.
        /// </summary>
        protected virtual string GetOlpCommandsCountRepresentation()
        {
            if (MotionObj == null)
            {
                return C_STR_PLACE_HOLDER;
            }
            if (MotionObj.OlpCommandsCount != -99999 && MotionObj.OlpCommandsCount != 0)
            {
                return MotionObj.OlpCommandsCount.ToString();
            }

            return null;
        }

        protected virtual string GetLocNameRepresentation()
        {
            COlpUtilLocation loc = MotionObj as COlpUtilLocation;
            if (loc == null)
            {
                return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
            }

            return loc.Name;
        }

        protected virtual string GetPoseTargetRepresentation()
        {
            COlpUtilLocation loc = MotionObj as COlpUtilLocation;
            if (loc == null)
            {
                return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
            }

            return loc.PoseTargetName;
        }

        /// <summary>
        /// Starts from the placeholder and switches to null when the robot has at least this many
        /// external axes. An existing axis without a formatted value therefore shows empty rather
        /// than blank spaces.
        /// </summary>
        protected virtual string GetExternalJointRepresentation(COlpUtilLocation loc, int jointNumber)
        {
            string sVal = COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;

            if (loc != null && jointNumber != -99999)
            {
                if (loc.Robot != null && loc.Robot.NumExtAxes >= jointNumber)
                {
                    sVal = null;
                }

                if (loc.Externals != null)
                {
                    double axisVal = -999999.270471;
                    string strPrecision;
                    TxRobotExternalAxisData[] robotExtAxesData = loc.Robot.ExternalAxesData;

                    // The 1-based number must lie within the robot's external axes data. The same
                    // index then reads the location's Externals, so both follow the same axis
                    // order.
                    if (jointNumber > 0 && jointNumber <= robotExtAxesData.Length)
                    {
                        TxJoint joint = robotExtAxesData[jointNumber - 1].Joint;
                        switch (joint.Type)
                        {
                            case TxJoint.TxJointType.Rotational:
                                {
                                    // Rotational values are converted from radians to degrees with
                                    // angle precision, so a stored value near 1.5708 shows about
                                    // 90. Other joint types use distance precision.
                                    axisVal = COlpUtilMath.RadToDeg(loc.Externals[jointNumber - 1]);
                                    strPrecision = COlpUtilConst.AngleDoublePrecision;
                                    break;
                                }
                            default:
                                {
                                    axisVal = loc.Externals[jointNumber - 1];
                                    strPrecision = COlpUtilConst.DistanceDoublePrecision;
                                    break;
                                }
                        }

                        sVal = COlpUtilMisc.DoubleToString(axisVal, strPrecision);

                        // Xml layers append the unit chosen from the same joint type, " deg" for
                        // rotational axes and " mm" for all others.
                        if (sVal != null && LayerRepresentation == TxOlpCommandLayerRepresentation.Xml)
                        {
                            switch (joint.Type)
                            {
                                case TxJoint.TxJointType.Rotational:
                                    {
                                        sVal = sVal + " deg";
                                        break;
                                    }
                                default:
                                    {
                                        sVal = sVal + " mm";
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            return sVal;
        }

        /// <summary>
        /// Hook called by OnValueChanged for RRS_MOTION_TYPE. The base version changes nothing and
        /// reports the change as handled.
        /// </summary>
        protected virtual bool OnRrsMotionTypeValueChanged()
        {
            return true;
        }

        /// <summary>
        /// Xml layers show the tool frame id, which GetFrameByIdOrName tries first when the value
        /// comes back; other layers show the name, which it tries later. Returns an empty string
        /// when no tool frame is set, and null without a motion object.
        /// </summary>
        public virtual string GetToolFrameRepresentation()
        {
            if (MotionObj == null)
            {
                return null;
            }

            string sToolFrame = string.Empty;

            if (MotionObj.RrsToolFrame != null)
            {
                if (LayerRepresentation == TxOlpCommandLayerRepresentation.Xml)
                {
                    sToolFrame = MotionObj.RrsToolFrame.Id;
                }
                else
                {
                    sToolFrame = MotionObj.RrsToolFrame.Name;
                }
            }

            return sToolFrame;
        }

        /// <summary>
        /// Same id-or-name pattern for the mounted workpiece frame shown in the remote TCP column.
        /// </summary>
        public virtual string GetRemoteTCPFrameRepresentation()
        {
            if (MotionObj == null)
            {
                return null;
            }

            string sTcpFrame = string.Empty;
            if (MotionObj.MountedWorkpieceFrame != null)
            {
                if (LayerRepresentation == TxOlpCommandLayerRepresentation.Xml)
                {
                    sTcpFrame = MotionObj.MountedWorkpieceFrame.Id;
                }
                else
                {
                    sTcpFrame = MotionObj.MountedWorkpieceFrame.Name;
                }
            }

            return sTcpFrame;
        }

        /// <summary>
        /// Shows the work tool name in every layer, matching the names offered by
        /// GetComplexComboItems and looked up by GetWorkToolByName.
        /// </summary>
        public virtual string GetWorkToolRepresentation()
        {
            if (MotionObj == null)
            {
                return null;
            }

            string sWorktool = string.Empty;
            if (MotionObj.WorkTool != null)
            {
                sWorktool = MotionObj.WorkTool.Name;
            }

            return sWorktool;
        }

        /// <summary>
        /// Same id-or-name pattern as the tool frame, applied to the object frame.
        /// </summary>
        public virtual string GetObjectFrameRepresentation()
        {
            if (MotionObj == null)
            {
                return null;
            }

            string sZCamType = string.Empty;
            if (MotionObj.RrsObjectFrame != null)
            {
                if (LayerRepresentation == TxOlpCommandLayerRepresentation.Xml)
                {
                    sZCamType = MotionObj.RrsObjectFrame.Id;
                }
                else
                {
                    sZCamType = MotionObj.RrsObjectFrame.Name;
                }
            }

            return sZCamType;
        }

        #endregion

        #region Editing
        /// <summary>
        /// The configuration dialog receives the location itself. A busy cursor is shown around the
        /// dialog call and restored after it returns, and the method returns null.
        /// </summary>
        private string RobotConfigEditComplex()
        {
            COlpUtilLocation motionLoc = MotionObj as COlpUtilLocation;
            if (motionLoc == null)
            {
                return null;
            }

            m_app.SetBusyCursor();
            COlpUtilMisc.OpenRobotConfigurationDialog(motionLoc);
            m_app.RestoreCursor();

            return null;
        }

        /// <summary>
        /// Opens the OLP commands editor only when all of these hold: the object's TxOperation is a
        /// robotic operation, the robot system offers an editor interface, and the owning editor is
        /// a COlpUtilOlpEditor.
        /// </summary>
        private string OlpCommandsCountEditComplex()
        {
            if (MotionObj == null || !(MotionObj.TxOperation is ITxRoboticOperation))
            {
                return null;
            }

            m_app.SetBusyCursor();

            ITxOLPEditor olpEditor = m_app.RobotSystem.OlpEditorInterface;
            if (olpEditor != null && m_app is COlpUtilOlpEditor)
            {
                // Any previously tracked form is closed first, so the static field tracks one
                // editor. Show opens the new form modelessly, so this method returns while the
                // form stays open.
                CloseOlpCommandsEditor();

                m_dlgOlpEditor = olpEditor.GetOLPCommandsEditor(MotionObj.TxOperation as ITxRoboticOperation);
                if (m_dlgOlpEditor != null)
                {
                    m_dlgOlpEditor.Show();
                }
            }

            // The cursor is restored on every path that set it, including when no editor was
            // opened.
            m_app.RestoreCursor();
            
            return null;
        }
        #endregion

        #region RailValue
        /// <summary>
        /// Stores the new rail value on the motion object under a busy cursor. For a single
        /// location with jump-to-location enabled, the jump engine then moves the robot to that
        /// location.
        /// </summary>
        private void RailValueChanged(double dNewValue)
        {
            if (MotionObj == null)
            {
                return;
            }

            m_app.SetBusyCursor();

            MotionObj.RailValue = dNewValue;

            COlpUtilLocation loc = MotionObj as COlpUtilLocation;
            
            if (loc != null && m_app.JumpToLocChecked)
            {
                m_app.JumpToLocEngine.Jump(loc);
            }

            m_app.RestoreCursor();
        }

        /// <summary>
        /// Returns the placeholder for no object, for robotic operations and for robots not on a
        /// rail. Otherwise returns the rail value, with precision and Xml unit suffix chosen by the
        /// rail joint type.
        /// </summary>
        private string GetRailValueRepresentation()
        {
            if (MotionObj == null)
            {
                return C_STR_PLACE_HOLDER;
            }

            if (MotionObj is COlpUtilRoboticOperation)
            {
                return C_STR_PLACE_HOLDER;
            }

            if (!m_app.RobotSystem.Robot.IsOnRail)
            {
                return C_STR_PLACE_HOLDER;
            }

            string precision = COlpUtilConst.DistanceDoublePrecision;
            if (m_app.RobotSystem.Robot.RailJoint.Type == TxJoint.TxJointType.Rotational)
            {
                precision = COlpUtilConst.AngleDoublePrecision; // applies to seventh axis
            }

            string sVal = COlpUtilMisc.DoubleToString(MotionObj.RailValue, precision);

            if (sVal != null && LayerRepresentation == TxOlpCommandLayerRepresentation.Xml)
            {
                if (m_app.RobotSystem.Robot.RailJoint.Type == TxJoint.TxJointType.Rotational)
                {
                    sVal = sVal + " deg";
                }
                else
                {
                    sVal = sVal + " mm";
                }
            }

            return sVal;
        }
        #endregion

        #region Internal joints
        /// <summary>
        /// Reads joint coordinates from the location once per motion object and serves every J
        /// column from the cache. For columns J1 to J6, only the first call reads
        /// loc.JointCoordinates. The MotionObj setter resets the cache when the object changes.
        /// </summary>
        private string GetInternalJointRepresentation(COlpUtilLocation loc, int jointNumber)
        {
            if (!m_bCachedJointCoordinatesIsSet)
            {
                m_cachedJointCoordinates = loc.JointCoordinates;
                m_bCachedJointCoordinatesIsSet = true;
            }

            // The 1-based joint number must lie within the cached joint values. The same index
            // picks the robot's driving joint, which decides the units.
            if (loc != null && m_cachedJointCoordinates != null && jointNumber != -99999 && jointNumber > 0 && jointNumber <= m_cachedJointCoordinates.JointValues.Count)
            {
                double axisVal = COlpUtilMisc.ObjectToDouble(m_cachedJointCoordinates.JointValues[jointNumber - 1]);
                string strPrecision = COlpUtilConst.DistanceDoublePrecision;

                TxJoint joint = loc.Robot.DrivingJoints[jointNumber - 1] as TxJoint;
                if (joint != null)
                {
                    // Rotational joints are converted from radians to degrees with angle
                    // precision. Other types, and entries that are not TxJoint, keep the raw value
                    // with distance precision.
                    if (joint.Type == TxJoint.TxJointType.Rotational)
                    {
                        axisVal = COlpUtilMath.RadToDeg(axisVal);
                        strPrecision = COlpUtilConst.AngleDoublePrecision;
                    }
                }

                return COlpUtilMisc.DoubleToString(axisVal, strPrecision);
            }

            return COlpUtilMotionParametersEditor.C_STR_PLACE_HOLDER;
        }
        #endregion

        #region ToolFrame
        /// <summary>
        /// Resolves the id or name. On a match, the frame becomes the tool frame and the work tool
        /// and mounted workpiece frame are cleared. An empty or unknown value clears only the tool
        /// frame.
        /// </summary>
        private void ToolFrameChanged(string sNewFrameId)
        {
            if (MotionObj == null)
            {
                return;
            }

            TxFrame newToolFrame = GetFrameByIdOrName(sNewFrameId);
            if (newToolFrame != null)
            {
                MotionObj.RrsToolFrame = newToolFrame;

                MotionObj.WorkTool = null;
                MotionObj.MountedWorkpieceFrame = null;
            }
            else
            {
                MotionObj.RrsToolFrame = null;
            }
        }
        #endregion

        #region RemoteTcp
        /// <summary>
        /// Mirror of ToolFrameChanged for the mounted workpiece frame. A match clears the work tool
        /// and tool frame, and no match clears only the mounted workpiece frame.
        /// </summary>
        private void RemoteTcpFrameChanged(string sNewFrameId)
        {
            if (MotionObj == null)
            {
                return;
            }

            TxFrame newTcpFrame = GetFrameByIdOrName(sNewFrameId);
            if (newTcpFrame != null)
            {
                MotionObj.MountedWorkpieceFrame = newTcpFrame;

                MotionObj.WorkTool = null;
                MotionObj.RrsToolFrame = null;
            }
            else
            {
                MotionObj.MountedWorkpieceFrame = null;
            }
        }
        #endregion

        #region WorkTool
        /// <summary>
        /// A non-empty name sets whatever GetWorkToolByName returns and clears both frames. Null or
        /// the empty combo entry clears only the work tool.
        /// </summary>
        private void WorkToolChanged(string sNewValue)
        {
            if (MotionObj == null)
            {
                return;
            }

            if (sNewValue != null && sNewValue != string.Empty)
            {
                MotionObj.WorkTool = m_app.RobotSystem.Robot.GetWorkToolByName(sNewValue);

                MotionObj.RrsToolFrame = null;
                MotionObj.MountedWorkpieceFrame = null;
            }
            else
            {
                MotionObj.WorkTool = null;
            }
        }
        #endregion

        #region ObjectFrame
        /// <summary>
        /// Sets or clears only the object frame; unlike the tool settings, it leaves every other
        /// assignment as it is.
        /// </summary>
        private void ObjectFrameChanged(string sNewFrameId)
        {
            if (MotionObj == null)
            {
                return;
            }

            TxFrame newObjFrame = GetFrameByIdOrName(sNewFrameId);
            if (newObjFrame != null)
            {
                MotionObj.RrsObjectFrame = newObjFrame;
            }
            else
            {
                MotionObj.RrsObjectFrame = null;
            }
        }
        #endregion

        /// <summary>
        /// Lookup order decides the result. An id anywhere in the cell wins, then a robot system
        /// frame, then a frame directly under one of the mounted tools with an equal name, then any
        /// frame in the cell by name. Null or empty text returns null.
        /// </summary>
        private TxFrame GetFrameByIdOrName(string sFrameIdOrName)
        {

            if (string.IsNullOrEmpty(sFrameIdOrName))
            {
                return null;
            }

            TxFrame foundFrame = COlpUtilMisc.GetFrameByIdInCell(sFrameIdOrName);
            if (foundFrame != null)
            {
                return foundFrame;
            }

            foundFrame = m_app.RobotSystem.GetSystemFrame(sFrameIdOrName);
            if (foundFrame != null)
            {
                return foundFrame;
            }

            foreach (ITxObject mtdFrames in m_app.RobotSystem.MountedTools)
            {
                // Only direct children of each mounted tool are searched, and the name comparison
                // is exact and case-sensitive.
                foreach (TxFrame frame in (mtdFrames as ITxObjectCollection).GetDirectDescendants(new TxTypeFilter(typeof(TxFrame))))
                {
                    if (frame.Name == sFrameIdOrName)
                    {
                        return frame;
                    }
                }
            }

            return COlpUtilMisc.GetFrameByNameInCell(sFrameIdOrName);
        }
    }
}
