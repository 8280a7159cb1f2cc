/*
 * Holds small types used across simulation and program handling: a description attribute, a
 * number-with-text pair, callback containers with extra arguments, joint and axis pairs, seam
 * point data, procedure definitions, curve points, robot roles, simulation messages, signal values
 * and operation links. Most are plain holders filled by their constructors. The exceptions are the
 * text parser in the number-with-text pair, the procedure struct that supplies an empty argument
 * list, and constructors that store a newly built or duplicated object instead of the one passed
 * in.
 */
using System.Collections;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// No AttributeUsage is declared, so the attribute may be put on any target; readers get the
    /// text from the public Text field.
    /// </summary>
    public class COlpUtilDescription : System.Attribute
    {
        public string Text;
        public COlpUtilDescription(string text)
        {
            this.Text = text;
        }
    }

    public class COlpUtilIntAndString
    {
        /// <summary>
        /// Expects digits, a dash with optional spaces around it, then text starting with a
        /// non-space character; for example, "12 - Spot weld" gives 12 and "Spot weld".
        /// </summary>
        private readonly static System.Text.RegularExpressions.Regex C_REGEX_NUMBER_TEXT = new System.Text.RegularExpressions.Regex(@"^(\d+)\s*-\s*(\S+.*)");
        public int IntNumber;
        public string StrText;

        public COlpUtilIntAndString(int nb, string txt)
        {
            StrText = txt;
            IntNumber = nb;
        }

        public COlpUtilIntAndString(string sNumberWithText)
        {
            // The input is trimmed first, so outer spaces do not matter, and it must not be null.
            // When the pattern does not match, IntNumber stays 0 and StrText stays null.
            System.Text.RegularExpressions.Match oMatch = C_REGEX_NUMBER_TEXT.Match(sNumberWithText.Trim());
            if ((oMatch != null) && (oMatch.Success))
            {
                IntNumber = COlpUtilMisc.StringToInt(oMatch.Groups[1].Value);
                StrText = oMatch.Groups[2].Value;
            }
        }

        public override string ToString()
        {
            // Writes the same "N - text" form the parsing constructor reads, so a parsed value
            // round-trips: 12 and "Spot weld" give "12 - Spot weld".
            return string.Format("{0} - {1}", IntNumber, StrText);
        }
    }

    public class COlpUtilOnGlobalVariableChangedDelegateData
    {
        public COlpUtilSimVariable Var;
        public int Id;
        public COlpUtilMopSim MopSim;
        public COlpUtilOnGlobalVariableChangedDelegateData(COlpUtilSimVariable var, int id,COlpUtilMopSim mopSim)
        {
            this.Var = var;
            this.Id = id;
            this.MopSim = mopSim;
        }
    }

    /// <summary>
    /// Pairs a location with the callback to invoke for it and the extra arguments passed along;
    /// all fields are public and can be changed after construction.
    /// </summary>
    public class COlpUtilOnLocationReachedDelegateData
    {
        public COlpUtilLocation Location;
        public OlpUtilOnLocationReachedDelegate CallBack;
        public ArrayList AdditionalParams;
        public COlpUtilOnLocationReachedDelegateData(COlpUtilLocation location, OlpUtilOnLocationReachedDelegate callback, ArrayList additionalParams)
        {
            this.Location = location;
            this.CallBack = callback;
            this.AdditionalParams = additionalParams;
        }
    }

    /// <summary>
    /// Has the same fields and callback type as the location-reached data but is a separate type,
    /// so the two cannot be used in place of each other.
    /// </summary>
    public class COlpUtilOnEventReachedDelegateData
    {
        public COlpUtilLocation Location;
        public OlpUtilOnLocationReachedDelegate CallBack;
        public ArrayList AdditionalParams;
        public COlpUtilOnEventReachedDelegateData(COlpUtilLocation location, OlpUtilOnLocationReachedDelegate callback, ArrayList additionalParams)
        {
            this.Location = location;
            this.CallBack = callback;
            this.AdditionalParams = additionalParams;
        }
    }

    public class COlpUtilOnTuneEventDelegateData
    {
        public OlpUtilOnTuneEventDelegate CallBack;
        public ArrayList AdditionalParams;
        public COlpUtilOnTuneEventDelegateData(OlpUtilOnTuneEventDelegate callback, ArrayList additionalParams)
        {
            this.CallBack = callback;
            this.AdditionalParams = additionalParams;
        }
    }

    public class COlpUtilJointTypeAndValue
    {
        public TxJoint.TxJointType Type;
        public double Value;

        public COlpUtilJointTypeAndValue(TxJoint.TxJointType type, double val)
        {
            Type = type;
            Value = val;
        }
    }

    public struct tOlpUtilJointIdAndExtAxisIndex
    {
        public TxJoint JointId;
        public int ExtAxisIdx;
        public tOlpUtilJointIdAndExtAxisIndex(TxJoint joint, int index)
        {
            JointId = joint;
            ExtAxisIdx = index;
        }
    }

    #region Process
    public struct tOlpUtilSeamMfgFeaturePointData
    {
        public TxTransformation AbsoluteLocation;
        public TxRRSMotionType MotionType;
        public string LocationName;

        public tOlpUtilSeamMfgFeaturePointData(TxTransformation absoluteLocation, TxRRSMotionType motionType)
        {
            // A new TxTransformation is built from the argument instead of storing the caller's
            // reference; LocationName stays null with this overload.
            AbsoluteLocation = new TxTransformation(absoluteLocation);
            MotionType = motionType;
            LocationName = null;
        }

        public tOlpUtilSeamMfgFeaturePointData(string locName, TxTransformation absoluteLocation, TxRRSMotionType motionType)
        {
            // Same as the other constructor but also records the location name.
            AbsoluteLocation = new TxTransformation(absoluteLocation);
            MotionType = motionType;
            LocationName = locName;
        }
    }
    #endregion Process

    public struct tOlpUtilProcedureNameAndBody
    {
        private string m_sName;
        private string m_sBody;
        private EnumOlpUtilReturnType m_eReturnType;
        /// <summary>
        /// Never null when set by the constructor, but default(tOlpUtilProcedureNameAndBody) or the
        /// parameterless struct constructor leaves it null.
        /// </summary>
        private System.Collections.Generic.List<COlpUtilProcedureParameter> m_lArguments;

        public tOlpUtilProcedureNameAndBody(string sName, string sBody, EnumOlpUtilReturnType eReturnType = EnumOlpUtilReturnType.VOID, System.Collections.Generic.List<COlpUtilProcedureParameter> lArgs = null)
        {
            m_sName = sName;
            m_sBody = sBody;
            m_eReturnType = eReturnType;
            // A null lArgs becomes a new empty list. A given list is stored as is, so later
            // changes the caller makes to it show up in Arguments.
            if (lArgs == null)
            {
                m_lArguments = new System.Collections.Generic.List<COlpUtilProcedureParameter>();
            }
            else
            {
                m_lArguments = lArgs;
            }
        }

        /// <summary>
        /// Because this is a struct, setting Name or Body on a copy, such as an element read from a
        /// List indexer, does not change the stored original.
        /// </summary>
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }
        public string Body
        {
            get { return m_sBody; }
            set { m_sBody = value; }
        }
        public EnumOlpUtilReturnType ReturnType
        {
            get { return m_eReturnType; }
        }
        public System.Collections.Generic.List<COlpUtilProcedureParameter> Arguments
        {
            get { return m_lArguments; }
        }
        public override string ToString()
        {
            // Returns only the name, so lists that display these values show procedure names.
            return Name;
        }
    }

    public struct tOlpUtilEventAxisAndPosition
    {
        public EnumOlpUtilAxis Axis;
        public double Position;

        public tOlpUtilEventAxisAndPosition(EnumOlpUtilAxis axis, double position)
        {
            Axis = axis;
            Position = position;
        }
    }

    public struct tOlpUtilPointOnCurve
    {
        #region private fields
        private TxVector m_point;
        private TxVector m_tangent;
        #endregion

        #region constructors
        public tOlpUtilPointOnCurve(TxVector point, TxVector tangent)
        {
            m_point = point;
            m_tangent = tangent;
        }
        #endregion

        #region public properties
        public TxVector Point
        {
            get { return m_point; }
        }
        public TxVector Tangent
        {
            get { return m_tangent; }
        }
        #endregion
    }

    public struct tOlpUtilRobotAndRole
    {
        private COlpUtilRobot m_robot;
        private EnumOlpUtilRobotCooperationRole m_role;

        /// <summary>
        /// The constructor is internal, so code outside the assembly can only obtain the default
        /// value, which has a null robot.
        /// </summary>
        internal tOlpUtilRobotAndRole(COlpUtilRobot robot, EnumOlpUtilRobotCooperationRole role)
        {
            m_robot = robot;
            m_role = role;
        }
        public COlpUtilRobot Robot { get { return m_robot; } }
        public EnumOlpUtilRobotCooperationRole Role { get { return m_role; } }
    }

    #region simulation messages
    public struct tOlpUtilSimulationMessage
    {
        public EnumOlpUtilSimulationMessageSeverity Severity;
        public string Message;
        public tOlpUtilSimulationMessage(EnumOlpUtilSimulationMessageSeverity eSeverity, string sMsg)
        {
            Severity = eSeverity;
            Message = sMsg;
        }
    }
    #endregion simulation messages

    #region PATH OPERATION SIGNAL LINK structure
    public struct tOlpUtilSignalAndValue
    {
        #region private fields
        private string m_signalName;
        private bool m_isInput;
        private bool m_isOnActive;
        #endregion

        #region constructors
        /// <summary>
        /// The three values have getters only, so a signal value cannot change after construction.
        /// </summary>
        public tOlpUtilSignalAndValue(string signalName, bool isInput, bool isOnActive)
        {
            m_signalName = signalName;
            m_isInput = isInput;
            m_isOnActive = isOnActive;
        }

        public string Name { get { return m_signalName; } }
        public bool IsInput { get { return m_isInput; } }
        public bool IsOnActive { get { return m_isOnActive; } }
        #endregion
    }
    #endregion PATH OPERATION SIGNAL LINK structure
    internal struct tOlpUtilOperationLink
    {
        public string Name;
        public COlpUtilOperation Operation;
        public double TimeOffset;

        public tOlpUtilOperationLink(string name, COlpUtilOperation op, double timeOffset)
        {
            Name = name;
            // Stores the result of COlpUtilOperation.DuplicateOperation(op) rather than op itself.
            Operation = COlpUtilOperation.DuplicateOperation(op);
            TimeOffset = timeOffset;
        }
    }
}
