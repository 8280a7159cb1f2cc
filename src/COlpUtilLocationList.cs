/*
 * Lets a group of robot locations be read and edited as if it were one location. Setters push the
 * same value into every COlpUtilLocation in m_locList. Most getters ask every location and return
 * the shared value. They return a sentinel instead (UNDEFINED_INT, UNDEFINED_REAL, an UNDEFINED
 * enum member, null or an empty string) as soon as one location lacks the value or two locations
 * disagree. Typed properties route through protected helpers that take a per-location getter or
 * setter delegate, supplied by the private adapter methods at the end, so one aggregation loop
 * serves many parameters. The enumerator and the index lookups read m_locList by position, and the
 * lookups match locations by their TxLocation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// foreach over this class walks the locations in list order through
    /// COlpUtilLocationListEnumerator. That enumerator yields each item as object, so loops that
    /// declare a COlpUtilLocation variable cast each item.
    /// </summary>
    public class COlpUtilLocationList : IOlpUtilMotionParametrizableObjectWithCommands, IEnumerable
    {
        #region OlpUtil dyn cast / delegate classes / enum classes

        /// <summary>
        /// Getter and setter delegate pairs, one pair per parameter type. Each protected helper
        /// further down takes one of these, calls it on every location and combines the results. A
        /// new list property therefore needs only a pair of small adapter methods with the matching
        /// signature. A getter that returns the helper's sentinel for a real value makes the list
        /// report that parameter as undefined.
        /// </summary>
        protected delegate bool OlpUtilGetBoolParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetBoolParameterDelegate(COlpUtilLocation loc, bool val);

        protected delegate int OlpUtilGetIntParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetIntParameterDelegate(COlpUtilLocation loc, int val);

        protected delegate double OlpUtilGetDoubleParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetDoubleParameterDelegate(COlpUtilLocation loc, double val);

        protected delegate double[] OlpUtilGetDoubleListParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetDoubleListParameterDelegate(COlpUtilLocation loc, double[] val);

        protected delegate string OlpUtilGetStringParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetStringParameterDelegate(COlpUtilLocation loc, string val);

        protected delegate EnumOlpUtilOnOff OlpUtilGetEnumOlpUtilOnOffParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetEnumOlpUtilOnOffParameterDelegate(COlpUtilLocation loc, EnumOlpUtilOnOff val);

        protected delegate EnumOlpUtilBool OlpUtilGetEnumOlpUtilBoolParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetEnumOlpUtilBoolParameterDelegate(COlpUtilLocation loc, EnumOlpUtilBool val);

        protected delegate ITxObject OlpUtilGetObjParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetObjParameterDelegate(COlpUtilLocation loc, ITxObject val);

        protected delegate TxFrame OlpUtilGetFrameParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetFrameParameterDelegate(COlpUtilLocation loc, TxFrame val);

        protected delegate COlpUtilWorkToolOrFrame OlpUtilGetWorkToolOrFrameParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetWorkToolOrFrameParameterDelegate(COlpUtilLocation loc, COlpUtilWorkToolOrFrame val);

        protected delegate COlpUtilTxObject OlpUtilGetOlpUtilObjParameterDelegate(COlpUtilLocation loc);
        protected delegate void OlpUtilSetOlpUtilObjParameterDelegate(COlpUtilLocation loc, COlpUtilTxObject val);

        #endregion

        /// <summary>
        /// Builds the list without a robot by passing null to the three-argument constructor. What
        /// a null robot means is decided inside COlpUtilLocation.InitNewArray.
        /// </summary>
        public COlpUtilLocationList(TxObjectList locList, COlpUtilApplicationLayer app)
            : this(locList, null, app) { }

        private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();

        /// <summary>
        /// COlpUtilLocation.InitNewArray turns the entries of locList into location wrappers built
        /// with robot and app, and the result becomes m_locList. That list is the only store of
        /// locations for this object. m_app is kept as a protected field and is copied by the copy
        /// constructor.
        /// </summary>
        public COlpUtilLocationList(TxObjectList locList, COlpUtilRobotSystem robot, COlpUtilApplicationLayer app)
        {
            m_locList = COlpUtilLocation.InitNewArray(locList, robot, app);
            m_app = app;
        }

        /// <summary>
        /// Shares the source's List instance rather than copying it. Afterwards both objects hold
        /// the same m_locList, so Add, Remove, InsertAt or Clear through either one changes what
        /// the other sees. Property setters on either object also reach the same COlpUtilLocation
        /// objects.
        /// </summary>
        public COlpUtilLocationList(COlpUtilLocationList locList)
        {
            m_locList = locList.m_locList;
            m_app = locList.m_app;
        }

        /// <summary>
        /// Starts from an empty TxObjectList, so the list holds zero locations. Until locations are
        /// added with Add or InsertAt, getters return their neutral results: the boolean AND
        /// helpers give true, and the numeric and enum helpers give their UNDEFINED values.
        /// </summary>
        public COlpUtilLocationList(COlpUtilApplicationLayer app)
            : this(new TxObjectList(), app) { }

        /// <summary>
        /// Returns the robot only when every location reports one and all of them agree under !=. A
        /// location with a null Robot returns null at once, and so does the first mismatch.
        /// Example: robots R, R, R give R; R, S returns null at the second location; an empty list
        /// never enters the loop and gives null.
        /// </summary>
        public COlpUtilRobot GetRobot()
        {
            COlpUtilRobot retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                COlpUtilRobot rob = loc.Robot;

                if (rob == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = rob;
                }
                else if (retVal != rob)
                {
                    return null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Recomputes GetRobot on each read, walking the whole list each time. Keep the value in a
        /// local when it is used repeatedly inside a loop.
        /// </summary>
        internal COlpUtilRobot Robot { get { return GetRobot(); } }

        #region Properties

        /// <summary>
        /// Out-of-range indexes, including negative ones, and a null m_locList return null instead
        /// of throwing as List&lt;T&gt; would. With three locations, this[2] is the last one and
        /// this[3] is null.
        /// </summary>
        public COlpUtilLocation this[int idx]
        {
            get
            {
                if (idx < 0 || m_locList == null || idx >= m_locList.Count)
                    return null;
                return m_locList[idx];
            }
        }
        public ITxOperation TxOperation { get { return null; } }

        /// <summary>
        /// Both report the UNDEFINED_INT sentinel (-99999) whatever the locations hold. This is the
        /// same value the integer getters use when locations disagree.
        /// </summary>
        public int PositionNumber { get { return UNDEFINED_INT; } }
        public int WeldPositionNumber { get { return UNDEFINED_INT; } }

        /// <summary>
        /// These flags use the delegate-based boolean helper, which is a logical AND over the
        /// locations. The result is true only if every location answers true, and the helper stops
        /// at the first false. An empty list yields true. Example: weld, weld, via gives IsWeld
        /// false; three welds give true.
        /// </summary>
        public bool IsWeld { get { return GetBoolParameter(GetIsWeld); } }
        public bool IsSeam { get { return GetBoolParameter(GetIsSeam); } }

        /// <summary>
        /// The setter writes the value to every location. The getter uses DEFAULT_MIDDLE as its
        /// no-common-type result. A location reporting DEFAULT_MIDDLE returns it at once. Otherwise
        /// the first value is kept, and any later differing value returns DEFAULT_MIDDLE. Example:
        /// A, A gives A; A, B gives DEFAULT_MIDDLE; an empty list gives DEFAULT_MIDDLE.
        /// </summary>
        public virtual EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.ContinuousProcessLocType = value;
                }
            }
            get
            {
                EnumOlpUtilContinuousProcessLocType retVal = EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilContinuousProcessLocType val = loc.ContinuousProcessLocType;

                    if (val == EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE)
                    {
                        return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;
                    }
                    else if (retVal == EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;
                    }
                }
                return retVal;
            }
        }

        public bool IsSeamStart { get { return GetBoolParameter(GetIsSeamStart); } }
        public bool IsSeamEnd { get { return GetBoolParameter(GetIsSeamEnd); } }
        public bool IsSeamMiddle { get { return GetBoolParameter(GetIsSeamMiddle); } }
        public bool IsSeamSingle { get { return GetBoolParameter(GetIsSeamSingle); } }
        public bool IsHandling { get { return GetBoolParameter(GetIsHandling); } }
        public bool IsVia { get { return GetBoolParameter(GetIsVia); } }
        public bool IsCircularVia { get { return GetBoolParameter(GetIsCircularVia); } }
        public bool IsRtcp { get { return GetBoolParameter(GetIsRtcp); } }

        /// <summary>
        /// True when every location has a defined motion type and all locations share the same
        /// type; see HaveSameRrsMotionType. An empty list counts as defined.
        /// </summary>
        public bool IsRrsMotionTypeDefined { get { return HaveSameRrsMotionType; } }

        /// <summary>
        /// True only if every location is customized. One non-customized location makes it false,
        /// and an empty list gives true.
        /// </summary>
        public bool IsCustomized
        {
            get
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    if (!loc.IsCustomized)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The setter assigns the type to every location. The getter does not compare locations: it
        /// returns the first location's type, or SleepJoints when the list is empty. Check
        /// IsRrsMotionTypeDefined before relying on it for a mixed group.
        /// </summary>
        public TxRRSMotionType RrsMotionType
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.RrsMotionType = value;
                }
            }
            get
            {
                COlpUtilLocation locFirst = GetLocationAt(0);
                return (locFirst == null) ? TxRRSMotionType.SleepJoints : locFirst.RrsMotionType;
            }
        }

        /// <summary>
        /// The frame properties share one pattern. Setting writes the same TxFrame to each
        /// location. Reading returns the frame only if every location holds the very same frame
        /// object (reference identity, see GetFrameParameter), and null otherwise. A null frame on
        /// any location also yields null.
        /// </summary>
        public TxFrame RrsObjectFrame
        {
            set
            {
                SetFrameParameter(SetRrsObjectFrame, value);
            }
            get
            {
                return GetFrameParameter(GetRrsObjectFrame);
            }
        }

        public TxFrame RrsObjectOffsetFrame
        {
            set
            {
                SetFrameParameter(SetRrsObjectOffsetFrame, value);
            }
            get
            {
                return GetFrameParameter(GetRrsObjectOffsetFrame);
            }
        }

        public TxFrame RrsToolFrame
        {
            set
            {
                SetFrameParameter(SetRrsToolFrame, value);
            }
            get
            {
                return GetFrameParameter(GetRrsToolFrame);
            }
        }

        public TxFrame MountedWorkpieceFrame
        {
            set
            {
                SetFrameParameter(SetMountedWorkpieceFrame, value);
            }
            get
            {
                return GetFrameParameter(GetMountedWorkpieceFrame);
            }
        }

        /// <summary>
        /// Read-only. The per-location frames are gathered the same way, but the list offers no
        /// setter for this one.
        /// </summary>
        public TxFrame ExplicitMountedWorkpieceFrame { get { return GetFrameParameter(GetExplicitMountedWorkpieceFrame); } }

        /// <summary>
        /// The getter compares tools by their Guid values with !=, not by reference, so two tool
        /// objects with equal Guids count as the same tool. A null tool on any location gives null,
        /// and so does an empty list. Example: Guids g1, g1 return the first tool; g1, g2 return
        /// null.
        /// </summary>
        public TxRobotWorkTool WorkTool
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.WorkTool = value;
                }
            }
            get
            {
                TxRobotWorkTool retVal = null;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    TxRobotWorkTool currTool = loc.WorkTool;

                    if (currTool == null)
                    {
                        return null;
                    }
                    else if (retVal == null)
                    {
                        retVal = currTool;
                    }
                    else if (retVal.Guid != currTool.Guid)
                    {
                        return null;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Unlike the plain frame properties, these two compare with
        /// COlpUtilWorkToolOrFrame.Equals. Two distinct objects that are Equals therefore count as
        /// the same value; see GetWorkToolOrFrameParameter.
        /// </summary>
        public COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
        {
            set
            {
                SetWorkToolOrFrameParameter(SetWorkToolOrRrsToolFrame, value);
            }
            get
            {
                return GetWorkToolOrFrameParameter(GetWorkToolOrRrsToolFrame);
            }
        }

        public COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
        {
            set
            {
                SetWorkToolOrFrameParameter(SetWorkToolOrMountedWorkpieceFrame, value);
            }
            get
            {
                return GetWorkToolOrFrameParameter(GetWorkToolOrMountedWorkpieceFrame);
            }
        }

        /// <summary>
        /// The speed, acceleration, override and time properties below all follow this pattern. The
        /// setter writes the value into every location. The getter returns the common value only
        /// when all locations hold exactly equal doubles. A disagreement, or a location already
        /// reporting UNDEFINED_REAL, gives UNDEFINED_REAL. Example: 50.0, 50.0 gives 50.0; 50.0,
        /// 50.0000001 gives UNDEFINED_REAL, since no tolerance is applied.
        /// </summary>
        public double RrsJointSpeed
        {
            set
            {
                SetDoubleParameter(SetRrsJointSpeed, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsJointSpeed);
            }
        }

        public double RrsJointAcceleration
        {
            set
            {
                SetDoubleParameter(SetRrsJointAcceleration, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsJointAcceleration);
            }
        }

        public double RrsCartesianPositionSpeed
        {
            set
            {
                SetDoubleParameter(SetRrsCartesianPositionSpeed, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsCartesianPositionSpeed);
            }
        }

        public double RrsCartesianPositionAcceleration
        {
            set
            {
                SetDoubleParameter(SetRrsCartesianPositionAcceleration, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsCartesianPositionAcceleration);
            }
        }

        public double RrsCartesianOrientationSpeed
        {
            set
            {
                SetDoubleParameter(SetRrsCartesianOrientationSpeed, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsCartesianOrientationSpeed);
            }
        }

        public double RrsCartesianOrientationAcceleration
        {
            set
            {
                SetDoubleParameter(SetRrsCartesianOrientationAcceleration, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsCartesianOrientationAcceleration);
            }
        }

        /// <summary>
        /// Strings are compared with string !=, which compares contents, so equal text held in
        /// different string instances still matches. A null value on any location, a mismatch or an
        /// empty list gives null.
        /// </summary>
        public string RrsZoneName
        {
            set
            {
                SetStringParameter(SetRrsZoneName, value);
            }
            get
            {
                return GetStringParameter(GetRrsZoneName);
            }
        }

        public string CustomizedProcessType
        {
            set
            {
                SetStringParameter(SetCustomizedProcessType, value);
            }
            get
            {
                return GetStringParameter(GetCustomizedProcessType);
            }
        }

        /// <summary>
        /// Returns the process types available at every location. It starts from the first
        /// location's array and intersects it in turn with each other location's array. Null from
        /// the first location or from any intersection ends with null, and an empty list also gives
        /// null.
        /// </summary>
        public string[] AvailableCustomizedProcessTypes
        {
            get
            {
                COlpUtilLocation locFirst = GetLocationAt(0);

                if (locFirst == null)
                {
                    return null;
                }

                string[] retVal = locFirst.AvailableCustomizedProcessTypes;
                if (retVal == null)
                {
                    return null;
                }

                // Starts at index 1 because index 0 already seeded retVal. Whether an empty
                // intersection comes back as null or as an empty array is decided by
                // COlpUtilMisc.IntersectStringArrays; only null ends the loop early.
                for (int i = 1; i < Count; i++)
                {
                    COlpUtilLocation locCurr = GetLocationAt(i);
                    retVal = COlpUtilMisc.IntersectStringArrays(retVal, locCurr.AvailableCustomizedProcessTypes);
                    if (retVal == null)
                    {
                        return null;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Setting broadcasts the flag to every location. Reading is true only if all locations are
        /// via-paint, and an empty list gives true.
        /// </summary>
        public bool IsViaPaint
        {
            set
            {
                SetBoolParameter(SetIsViaPaint, value);
            }
            get
            {
                return GetBoolParameter(GetIsViaPaint);
            }
        }

        public double RrsOverrideSpeed
        {
            set
            {
                SetDoubleParameter(SetRrsOverrideSpeed, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsOverrideSpeed);
            }
        }

        public double RrsMotionTime
        {
            set
            {
                SetDoubleParameter(SetRrsMotionTime, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsMotionTime);
            }
        }

        public double RrsOverrideAcceleration
        {
            set
            {
                SetDoubleParameter(SetRrsOverrideAcceleration, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsOverrideAcceleration);
            }
        }

        public double RrsOverrideDeceleration
        {
            set
            {
                SetDoubleParameter(SetRrsOverrideDeceleration, value);
            }
            get
            {
                return GetDoubleParameter(GetRrsOverrideDeceleration);
            }
        }

        /// <summary>
        /// Follows the same rule as the other enum getters. UNDEFINED from any location, or two
        /// different modes, gives UNDEFINED, and an empty list also returns UNDEFINED.
        /// </summary>
        public EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.RrsOrientationInterpolationMode = value;
                }
            }
            get
            {
                EnumOlpUtilRrsOrientationInterpolationMode retVal = EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilRrsOrientationInterpolationMode val = loc.RrsOrientationInterpolationMode;

                    if (val == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                    {
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        public double SwTimeOnPt
        {
            set
            {
                SetDoubleParameter(SetSwTimeOnPt, value);
            }
            get
            {
                return GetDoubleParameter(GetSwTimeOnPt);
            }
        }

        /// <summary>
        /// Alias of SwTimeOnPt. Reading and writing go through the same per-location value, so the
        /// two can never differ.
        /// </summary>
        public double SwWeldTime
        {
            set
            {
                SwTimeOnPt = value;
            }
            get
            {
                return SwTimeOnPt;
            }
        }

        public double SwWaitTime
        {
            set
            {
                SetDoubleParameter(SetSwWaitTime, value);
            }
            get
            {
                return GetDoubleParameter(GetSwWaitTime);
            }
        }

        /// <summary>
        /// Alias of SwWaitTime, sharing its per-location value and its aggregation rule.
        /// </summary>
        public double SwCoolDownTime
        {
            set
            {
                SwWaitTime = value;
            }
            get
            {
                return SwWaitTime;
            }
        }

        /// <summary>
        /// Gun state is aggregated with UNDEFINED as the neutral result. A location with UNDEFINED
        /// state, or two different states, gives UNDEFINED. Example: OPEN, OPEN gives OPEN; an
        /// empty list gives UNDEFINED.
        /// </summary>
        public EnumOlpUtilSwGunState SwGunState
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.SwGunState = value;
                }
            }
            get
            {
                EnumOlpUtilSwGunState retVal = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilSwGunState val = loc.SwGunState;

                    if (val == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Applies the same rule to each location's second gun state. It is separate from
        /// SwGunState, and setting one leaves the other untouched.
        /// </summary>
        public EnumOlpUtilSwGunState SecondSwGunState
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.SecondSwGunState = value;
                }
            }
            get
            {
                EnumOlpUtilSwGunState retVal = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilSwGunState val = loc.SecondSwGunState;

                    if (val == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Goes through the EnumOlpUtilBool helper. The result is TRUE or FALSE only when every
        /// location agrees and none reports UNDEFINED.
        /// </summary>
        public EnumOlpUtilBool SwGunWait
        {
            set
            {
                SetEnumOlpUtilBoolParameter(SetSwGunWait, value);
            }
            get
            {
                return GetEnumOlpUtilBoolParameter(GetSwGunWait);
            }
        }

        public double SwGunPosition
        {
            set
            {
                SetDoubleParameter(SetSwGunPosition, value);
            }
            get
            {
                return GetDoubleParameter(GetSwGunPosition);
            }
        }

        public double RailValue
        {
            set
            {
                SetDoubleParameter(SetRailValue, value);
            }
            get
            {
                return GetDoubleParameter(GetRailValue);
            }
        }

        public double SwingArmValue
        {
            set
            {
                SetDoubleParameter(SetSwingArmValue, value);
            }
            get
            {
                return GetDoubleParameter(GetSwingArmValue);
            }
        }

        /// <summary>
        /// Gantry values are compared element by element with exact equality. Arrays of different
        /// length, or any differing element, give null. The setter hands the same array reference
        /// to every location; whether a location keeps or copies it is up to COlpUtilLocation.
        /// </summary>
        public double[] GantryValue
        {
            set
            {
                SetDoubleListParameter(SetGantryValue, value);
            }
            get
            {
                return GetDoubleListParameter(GetGantryValue);
            }
        }

        /// <summary>
        /// The gun, second gun and payload numbers use UNDEFINED_INT (-99999) as the
        /// missing-or-mixed marker. Example: guns 1, 1, 1 give 1; 1, 2 give -99999; an empty list
        /// gives -99999.
        /// </summary>
        public int GunNumber
        {
            set
            {
                SetIntParameter(SetGunNumber, value);
            }
            get
            {
                return GetIntParameter(GetGunNumber);
            }
        }

        public int SecondGunNumber
        {
            set
            {
                SetIntParameter(SetSecondGunNumber, value);
            }
            get
            {
                return GetIntParameter(GetSecondGunNumber);
            }
        }

        public int PayloadNumber
        {
            set
            {
                SetIntParameter(SetPayloadNumber, value);
            }
            get
            {
                return GetIntParameter(GetPayloadNumber);
            }
        }

        public bool IsViaLocationWithGunMotion { get { return GetBoolParameter(GetIsViaLocationWithGunMotion); } }

        /// <summary>
        /// The value passes through the COlpUtilTxObject-typed helper, and SetActiveGun casts it
        /// back to COlpUtilGun. Reading matches the locations' guns with Equals. The as cast then
        /// turns a common object that is not a COlpUtilGun into null.
        /// </summary>
        public COlpUtilGun ActiveGun
        {
            set
            {
                SetOlpUtilObjParameter(SetActiveGun, value);
            }
            get
            {
                return GetOlpUtilObjParameter(GetActiveGun) as COlpUtilGun;
            }
        }

        public COlpUtilGun SecondActiveGun
        {
            set
            {
                SetOlpUtilObjParameter(SetSecondActiveGun, value);
            }
            get
            {
                return GetOlpUtilObjParameter(GetSecondActiveGun) as COlpUtilGun;
            }
        }

        /// <summary>
        /// Read-only. The common object is found with Equals and then cast with as. A shared gun
        /// that is not a COlpUtilServoGun therefore comes back as null, just like a mixed or
        /// missing one.
        /// </summary>
        public COlpUtilServoGun ActiveServoGun { get { return GetOlpUtilObjParameter(GetActiveServoGun) as COlpUtilServoGun; } }

        public COlpUtilServoGun SecondActiveServoGun { get { return GetOlpUtilObjParameter(GetSecondActiveServoGun) as COlpUtilServoGun; } }

        /// <summary>
        /// Computed inline rather than through a helper. UNDEFINED from any location, or a
        /// mismatch, ends with UNDEFINED, and an empty list also gives UNDEFINED.
        /// </summary>
        public EnumOlpUtilGunType ActiveGunType
        {
            get
            {
                EnumOlpUtilGunType retVal = EnumOlpUtilGunType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilGunType val = loc.ActiveGunType;

                    if (val == EnumOlpUtilGunType.UNDEFINED)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilGunType.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        public EnumOlpUtilGunType SecondActiveGunType
        {
            get
            {
                EnumOlpUtilGunType retVal = EnumOlpUtilGunType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilGunType val = loc.SecondActiveGunType;

                    if (val == EnumOlpUtilGunType.UNDEFINED)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilGunType.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        public bool IsActiveGunAServoGun { get { return GetBoolParameter(GetIsActiveGunAServoGun); } }
        public bool IsSecondActiveGunAServoGun { get { return GetBoolParameter(GetIsSecondActiveGunAServoGun); } }

        /// <summary>
        /// The setter broadcasts and the getter follows the UNDEFINED-as-mixed rule.
        /// RemoveDownloadCoordType further down calls each location's own remove method instead of
        /// assigning a value.
        /// </summary>
        public EnumOlpUtilDownloadCoordType DownloadCoordType
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.DownloadCoordType = value;
                }
            }
            get
            {
                EnumOlpUtilDownloadCoordType retVal = EnumOlpUtilDownloadCoordType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilDownloadCoordType val = loc.DownloadCoordType;

                    if (val == EnumOlpUtilDownloadCoordType.UNDEFINED)
                    {
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilDownloadCoordType.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        #region Per pedestal per servo gun

        /// <summary>
        /// These per-pedestal values use each location's unindexed properties. The overloads
        /// further down take an int index and address one servo gun by position instead.
        /// </summary>
        public double ServoGunValue
        {
            set
            {
                SetDoubleParameter(SetServoGunValue, value);
            }
            get
            {
                return GetDoubleParameter(GetServoGunValue);
            }
        }

        public double SecondServoGunValue
        {
            set
            {
                SetDoubleParameter(SetSecondServoGunValue, value);
            }
            get
            {
                return GetDoubleParameter(GetSecondServoGunValue);
            }
        }

        public double ServoGunDepartureValue
        {
            set
            {
                SetDoubleParameter(SetServoGunDepartureValue, value);
            }
            get
            {
                return GetDoubleParameter(GetServoGunDepartureValue);
            }
        }

        public double SecondServoGunDepartureValue
        {
            set
            {
                SetDoubleParameter(SetSecondServoGunDepartureValue, value);
            }
            get
            {
                return GetDoubleParameter(GetSecondServoGunDepartureValue);
            }
        }

        #endregion Per pedestal per servo gun

        #region Externals

        /// <summary>
        /// The getter compares each location's array with the first one using
        /// COlpUtilMath.AreDoubleArraysEqual. Equality therefore follows that helper's rule, not
        /// the exact element test used by GetDoubleListParameter. A null array on any location
        /// gives null.
        /// </summary>
        public double[] Externals
        {
            set
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.Externals = value;
                }
            }
            get
            {
                double[] ret = null;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    double[] cur = loc.Externals;
                    if (cur == null)
                        return null;
                    if (ret == null)
                        ret = cur;
                    else if (!COlpUtilMath.AreDoubleArraysEqual(ret, cur))
                        return null;
                }

                return ret;
            }
        }

        #endregion Externals

        /// <summary>
        /// Write-only. The pose is assigned to each location and cannot be read back through the
        /// list; PoseTargetName reports the common target name instead.
        /// </summary>
        public TxPose PoseTarget { set { foreach (COlpUtilLocation loc in m_locList) { loc.PoseTarget = value; } } }

        public string PoseTargetName { get { return GetStringParameter(GetPoseTargetName); } }

        /// <summary>
        /// Read-only process aggregation. A missing or mixed process gives UNDEFINED, and so does
        /// an empty list.
        /// </summary>
        public EnumOlpUtilProcess Process
        {
            get
            {
                EnumOlpUtilProcess retVal = EnumOlpUtilProcess.UNDEFINED;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    EnumOlpUtilProcess val = loc.Process;

                    if (val == EnumOlpUtilProcess.UNDEFINED)
                    {
                        return EnumOlpUtilProcess.UNDEFINED;
                    }
                    else if (retVal == EnumOlpUtilProcess.UNDEFINED)
                    {
                        retVal = val;
                    }
                    else if (retVal != val)
                    {
                        return EnumOlpUtilProcess.UNDEFINED;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Fixed values that never consult the locations: a weld time of 1.0, a cool-down time and
        /// servo values of 0.0, an OPEN gun state, and a gun wait of FALSE.
        /// </summary>
        public double DefSwCoolDownTime { get { return 0.0; } }
        public EnumOlpUtilSwGunState DefSwGunState { get { return EnumOlpUtilSwGunState.OPEN; } }
        public EnumOlpUtilBool DefSwGunWait { get { return EnumOlpUtilBool.FALSE; } }
        public double DefServoGunValue { get { return 0.0; } }
        public double DefSwWeldTime { get { return 1.0; } }
        public double DefServoGunDepartureValue { get { return 0.0; } }

        /// <summary>
        /// Sets the servo gun at position idx on every location. The index is passed through as
        /// given, so its valid range is whatever COlpUtilLocation.SetServoGunValue accepts.
        /// </summary>
        public void SetServoGunValue(int idx, double val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetServoGunValue(idx, val);
            }
        }

        /// <summary>
        /// Returns the value for servo gun iServoGunIdx when every location reports the same
        /// defined double, and UNDEFINED_REAL otherwise. A location answering UNDEFINED_REAL stops
        /// the loop at once.
        /// </summary>
        public double GetServoGunValue(int iServoGunIdx)
        {
            double retVal = UNDEFINED_REAL;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double val = loc.GetServoGunValue(iServoGunIdx);

                if (val == UNDEFINED_REAL)
                {
                    return UNDEFINED_REAL;
                }
                if (retVal == UNDEFINED_REAL)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_REAL;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Departure counterpart of SetServoGunValue(int, double): the same index is written on
        /// every location.
        /// </summary>
        public void SetServoGunDepartureValue(int idx, double val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetServoGunDepartureValue(idx, val);
            }
        }

        /// <summary>
        /// Sets one joint of an external device to dVal on every location, passing device and joint
        /// through unchanged.
        /// </summary>
        public void SetExternal(ITxDevice device, TxJoint joint, double dVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetExternal(device, joint, dVal);
            }
        }

        public double GetServoGunDepartureValue(int iServoGunIdx)
        {
            double retVal = UNDEFINED_REAL;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double val = loc.GetServoGunDepartureValue(iServoGunIdx);

                if (val == UNDEFINED_REAL)
                {
                    return UNDEFINED_REAL;
                }
                if (retVal == UNDEFINED_REAL)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_REAL;
                }
            }

            return retVal;
        }

        public bool IsCircularStart
        {
            set
            {
                SetBoolParameter(SetIsCircularStart, value);
            }
            get
            {
                return GetBoolParameter(GetIsCircularStart);
            }
        }

        public TxObjectList AssignedParts { get { return null; } }

        /// <summary>
        /// Builds a fresh TxObjectList of each location's TxLocation, in list order. Changing the
        /// returned list does not change m_locList.
        /// </summary>
        private TxObjectList TxObjectList
        {
            get
            {
                TxObjectList retVal = new TxObjectList();
                foreach (COlpUtilLocation loc in m_locList)
                    retVal.Add(loc.TxLocation);

                return retVal;
            }
        }

        /// <summary>
        /// Checks that all locations have a defined motion type and that every type matches the
        /// first one. bInitialized records whether cur holds a location's value, because the
        /// SleepJoints start value could itself be a location's real type. An empty list returns
        /// true.
        /// </summary>
        private bool HaveSameRrsMotionType
        {
            get
            {
                TxRRSMotionType cur = TxRRSMotionType.SleepJoints;
                bool bInitialized = false;

                foreach (COlpUtilLocation loc in m_locList)
                {
                    if (!loc.IsRrsMotionTypeDefined)
                        return false;

                    if (bInitialized)
                    {
                        if (loc.RrsMotionType != cur)
                            return false;
                    }
                    else
                    {
                        cur = loc.RrsMotionType;
                        bInitialized = true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Same value as Count. The enumerator and the search loops read it on every step, so they
        /// follow additions and removals made while they run.
        /// </summary>
        private int LocationsCount { get { return (m_locList == null) ? 0 : m_locList.Count; } }

        #endregion Properties

        #region Get / Set Standard Txs Parameters

        /// <summary>
        /// Name-keyed string lookup. It asks every location for parameterName and returns the
        /// common non-null value. It returns null when a location lacks the value, when values
        /// differ, or when the list is empty. Comparison is by string content.
        /// </summary>
        public string GetStringParameter(string parameterName)
        {
            string retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                string val = loc.GetStringParameter(parameterName);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return null;
                }
            }
            return retVal;
        }

        public void SetStringParameter(string parameterName, string parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetStringParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Name-keyed double lookup with exact comparison. Example: a parameter reading 100, 100,
        /// 100 on three locations gives 100, but if the third reads 80 the loop returns
        /// UNDEFINED_REAL there. A real value equal to UNDEFINED_REAL cannot be told apart from a
        /// missing one.
        /// </summary>
        public double GetDoubleParameter(string parameterName)
        {
            double retVal = UNDEFINED_REAL;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double val = loc.GetDoubleParameter(parameterName);

                if (val == UNDEFINED_REAL)
                {
                    return UNDEFINED_REAL;
                }
                if (retVal == UNDEFINED_REAL)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_REAL;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The name-keyed setters in this region write the value to every location without
        /// comparing or validating it. On an empty list they do nothing.
        /// </summary>
        public void SetDoubleParameter(string parameterName, double parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetDoubleParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Integer form of the same rule, with UNDEFINED_INT (-99999) as the missing-or-mixed
        /// result. GetEnumOlpUtilOnOffParameter and GetEnumOlpUtilBoolParameter are built on this
        /// method.
        /// </summary>
        public int GetIntParameter(string parameterName)
        {
            int retVal = UNDEFINED_INT;

            foreach (COlpUtilLocation loc in m_locList)
            {
                int val = loc.GetIntParameter(parameterName);

                if (val == UNDEFINED_INT)
                {
                    return UNDEFINED_INT;
                }
                if (retVal == UNDEFINED_INT)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_INT;
                }
            }
            return retVal;
        }

        public void SetIntParameter(string parameterName, int parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetIntParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// An AND over all locations: the first false returns false, and an empty list returns
        /// true. How a location without the parameter counts depends on what
        /// COlpUtilLocation.GetBoolParameter answers for it.
        /// </summary>
        public bool GetBoolParameter(string parameterName)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                if (!loc.GetBoolParameter(parameterName))
                {
                    return false;
                }
            }
            return true;
        }

        public void SetBoolParameter(string parameterName, bool parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Reads the parameter as a shared integer first, so all locations must hold the very same
        /// number. Example: 1, 1 gives ON; 0, 0 gives OFF; 1, 2 gives UNDEFINED even though both
        /// values are positive. A common positive value maps to ON, and zero or a common negative
        /// value other than -99999 maps to OFF.
        /// </summary>
        public EnumOlpUtilOnOff GetEnumOlpUtilOnOffParameter(string parameterName)
        {
            int val = GetIntParameter(parameterName);

            if (val == UNDEFINED_INT)
            {
                return EnumOlpUtilOnOff.UNDEFINED;
            }
            else if (val > 0)
            {
                return EnumOlpUtilOnOff.ON;
            }
            else
            {
                return EnumOlpUtilOnOff.OFF;
            }
        }

        /// <summary>
        /// Writing is done by each location's own OnOff setter, so the stored form of ON and OFF is
        /// chosen there, not here.
        /// </summary>
        public void SetEnumOlpUtilOnOffParameter(string parameterName, EnumOlpUtilOnOff parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetEnumOlpUtilOnOffParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Also built on the shared integer. A common 0 is FALSE, and any other common value,
        /// negative ones included, is TRUE. -99999 or a mismatch gives UNDEFINED.
        /// </summary>
        public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
        {
            int val = GetIntParameter(parameterName);

            if (val == UNDEFINED_INT)
            {
                return EnumOlpUtilBool.UNDEFINED;
            }
            else if (val == 0)
            {
                return EnumOlpUtilBool.FALSE;
            }
            else
            {
                return EnumOlpUtilBool.TRUE;
            }
        }

        public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetEnumOlpUtilBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// The values are typed as the interface ITxObject, so != compares references. Two
        /// different objects standing for the same entity count as a mismatch and give null.
        /// </summary>
        public ITxObject GetObjParameter(string parameterName)
        {
            ITxObject retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                ITxObject val = loc.GetObjParameter(parameterName);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return null;
                }
            }
            return retVal;
        }

        public void SetObjParameter(string parameterName, ITxObject parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetObjParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Transformations are compared with TxTransformation's != operator, so what counts as
        /// equal is decided by that class. Null on any location, a mismatch or an empty list gives
        /// null.
        /// </summary>
        public TxTransformation GetTransformationParameter(string parameterName)
        {
            TxTransformation retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                TxTransformation val = loc.GetTransformationParameter(parameterName);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return null;
                }
            }
            return retVal;
        }

        public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetTransformationParameter(parameterName, parameterVal);
            }
        }

        public ArrayList Parameters { get { return null; } }

        #endregion Get / Set Standard Txs Parameters

        #region Get / Set Rrs Specific Parameters

        /// <summary>
        /// Fly-by parameters are looked up by number and aggregated like the double parameters.
        /// Exact agreement returns the value; anything else gives UNDEFINED_REAL.
        /// </summary>
        public double GetRrsFlybyParameter(int parameterNumber)
        {
            double retVal = UNDEFINED_REAL;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double val = loc.GetRrsFlybyParameter(parameterNumber);

                if (val == UNDEFINED_REAL)
                {
                    return UNDEFINED_REAL;
                }
                if (retVal == UNDEFINED_REAL)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_REAL;
                }
            }
            return retVal;
        }

        public void SetRrsFlybyParameter(int parameterNumber, double val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                loc.SetRrsFlybyParameter(parameterNumber, val);
            }
        }

        #endregion Get / Set Rrs Specific Parameters

        #region Commands

        /// <summary>
        /// Returns a new, empty TxObjectList on each read, whatever the locations contain.
        /// HasCommands is the member in this region that queries the locations.
        /// </summary>
        [Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.", false)]
        public TxObjectList Commands { get { return new TxObjectList(); } }

        public COlpUtilRoboticCommand[] RoboticCommands { get { return new COlpUtilRoboticCommand[0]; } }

        /// <summary>
        /// An OR over the locations, unlike the boolean parameters. It is true as soon as one
        /// location has commands, and false for an empty list.
        /// </summary>
        public bool HasCommands
        {
            get
            {
                foreach (COlpUtilLocation loc in m_locList)
                {
                    if (loc.HasCommands)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Calls ClearCommands on each location in list order.
        /// </summary>
        public void ClearCommands() { foreach (COlpUtilLocation loc in m_locList) { loc.ClearCommands(); } }

        /// <summary>
        /// The append and insert members in this region return null, and the remove and move
        /// members have empty bodies. None of them touches any location, so callers must handle a
        /// null result.
        /// </summary>
        public COlpUtilRoboticCommand AppendCommand(string strCommand)
        {
            return null;
        }

        public COlpUtilRoboticCommand AppendCommand(COlpUtilRoboticCommand command)
        {
            return null;
        }

        public COlpUtilRoboticCommand InsertCommandAt(int idx, string strCommand)
        {
            return null;
        }

        public COlpUtilRoboticCommand InsertCommandAt(int idx, COlpUtilRoboticCommand oRoboticCommand)
        {
            return null;
        }

        public COlpUtilRoboticCommand AppendCompositeCommand(params object[] args)
        {
            return null;
        }

        public COlpUtilRoboticCommand InsertCompositeCommandAt(int idx, params object[] args)
        {
            return null;
        }

        public void RemoveCommand(TxRoboticCommand command) { }

        public void RemoveCommandAt(int idx) { }

        public void MoveCommandUp(int idx) { }

        public COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return null;
        }

        public COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return null;
        }

        public void MoveCommandDown(int idx) { }

        /// <summary>
        /// Counts RoboticCommands, which is a new empty array on each read, so the result is 0
        /// whatever HasCommands reports.
        /// </summary>
        public int OlpCommandsCount { get { return RoboticCommands.Length; } }

        #endregion Commands

        #region Misc Methods

        /// <summary>
        /// Each of these members forwards one call to every location in list order; an empty list
        /// does nothing.
        /// </summary>
        public void RemoveRrsMotionType() { foreach (COlpUtilLocation loc in m_locList) { loc.RemoveRrsMotionType(); } }

        public void RemoveDownloadCoordType() { foreach (COlpUtilLocation loc in m_locList) { loc.RemoveDownloadCoordType(); } }

        public void RemoveSwGunWait() { foreach (COlpUtilLocation loc in m_locList) { loc.RemoveSwGunWait(); } }

        public void SetRobcadConfigAndTurn(string config, string turn) { foreach (COlpUtilLocation loc in m_locList) { loc.SetRobcadConfigAndTurn(config, turn); } }

        /// <summary>
        /// Attaches the locations to parentObj one at a time. If a call throws partway, the
        /// locations handled before it stay attached.
        /// </summary>
        public void AttachTo(ITxLocatableObject parentObj) { foreach (COlpUtilLocation loc in m_locList) { loc.AttachTo(parentObj); } }

        #endregion Misc Methods

        /// <summary>
        /// Returns a new enumerator on each call, so nested or repeated foreach loops keep separate
        /// positions.
        /// </summary>
        public IEnumerator GetEnumerator() { return new COlpUtilLocationListEnumerator(this); }

        #region Locations List Locations Enumerator Class

        /// <summary>
        /// Walks the owning list by index instead of using List&lt;T&gt;'s own enumerator. Each
        /// step reads LocationsCount and GetLocationAt again. Locations added or removed during
        /// enumeration are therefore picked up or skipped rather than raising
        /// InvalidOperationException.
        /// </summary>
        public class COlpUtilLocationListEnumerator : IEnumerator
        {
            private COlpUtilLocationList m_locList;
            /// <summary>
            /// -1 means before the first element, so MoveNext must run before Current returns a
            /// location.
            /// </summary>
            private int m_currIdx = -1;

            public COlpUtilLocationListEnumerator(COlpUtilLocationList locList)
            {
                m_locList = locList;
                m_currIdx = -1;
            }

            /// <summary>
            /// Returns null before the first MoveNext, after MoveNext has returned false, or when
            /// the index has fallen out of range because the list shrank.
            /// </summary>
            public object Current
            {
                get
                {
                    if (m_currIdx >= 0 && m_currIdx < m_locList.LocationsCount)
                    {
                        return m_locList.GetLocationAt(m_currIdx);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Advances first, then tests. With two locations, successive calls return true, true,
            /// false. Later calls keep incrementing past the end and keep returning false until
            /// Reset.
            /// </summary>
            public bool MoveNext()
            {
                m_currIdx++;
                if (m_currIdx < m_locList.LocationsCount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public void Reset()
            {
                m_currIdx = -1;
            }
        }

        #endregion Locations List Locations Enumerator Class

        #region Locations List Members

        /// <summary>
        /// Sentinels meaning missing, or not the same on all locations. A real value equal to one
        /// of them is reported as undefined. UNDEFINED_REAL is compared with exact == and !=
        /// throughout, so a caller must test against this exact constant.
        /// </summary>
        private const int UNDEFINED_INT = -99999;
        private const double UNDEFINED_REAL = -999999.270471;

        /// <summary>
        /// The locations, in order. Derived classes can reach the field directly, and the copy
        /// constructor shares this same instance between objects.
        /// </summary>
        protected List<COlpUtilLocation> m_locList;
        protected COlpUtilApplicationLayer m_app;

        #endregion Locations List Members

        #region Locations List Property Members

        /// <summary>
        /// Returns 0 when m_locList is null instead of throwing.
        /// </summary>
        public int Count { get { return (m_locList == null) ? 0 : m_locList.Count; } }

        /// <summary>
        /// Reads only the first location, through a fresh enumerator, and does not compare the
        /// other locations. For an empty list, MoveNext returns false, Current is null, and the
        /// result is 0.
        /// </summary>
        public int NumberOfActiveGuns
        {
            get
            {
                IEnumerator xEnum = GetEnumerator();
                xEnum.MoveNext();
                COlpUtilLocation loc = xEnum.Current as COlpUtilLocation;
                if (loc == null)
                    return 0;
                return loc.NumberOfActiveGuns;
            }
        }

        /// <summary>
        /// Same first-location rule for servo guns, giving 0 for an empty list.
        /// </summary>
        public int NumberOfActiveServoGuns
        {
            get
            {
                IEnumerator xEnum = GetEnumerator();
                xEnum.MoveNext();
                COlpUtilLocation loc = xEnum.Current as COlpUtilLocation;
                if (loc == null)
                    return 0;
                return loc.NumberOfActiveServoGuns;
            }
        }

        /// <summary>
        /// The getter returns the first location's comment when every comment equals it by string
        /// content, and string.Empty otherwise. An empty list also gives string.Empty, so an empty
        /// result does not distinguish mixed comments from blank ones.
        /// </summary>
        public virtual string Comment
        {
            get
            {
                string retVal = string.Empty;

                if ((m_locList != null) && (m_locList.Count > 0))
                {
                    retVal = m_locList[0].Comment;
                    foreach (COlpUtilLocation loc in m_locList)
                    {
                        if (retVal != loc.Comment)
                        {
                            return string.Empty;
                        }
                    }
                }

                return retVal;
            }
            set
            {
                // A null value is turned into string.Empty, so this setter never stores a null
                // comment on any location.
                string val = (value == null) ? string.Empty : value;
                foreach (COlpUtilLocation loc in m_locList)
                {
                    loc.Comment = val;
                }
            }
        }

        #endregion Locations List Property Members

        #region General Methods

        /// <summary>
        /// Returns early on an empty list. Otherwise each location is shifted, through this class's
        /// enumerator, with the given update method and the wrongTcp and correctTcp
        /// transformations.
        /// </summary>
        public void SelfShiftByTcpOffset(EnumOlpUtilShiftMethod update, TxTransformation wrongTcp, TxTransformation correctTcp)
        {
            if (Count == 0) { return; }

            foreach (COlpUtilLocation loc in this)
            {
                loc.SelfShiftByTcpOffset(update, wrongTcp, correctTcp);
            }
        }

        #endregion General Methods

        #region Internals

        /// <summary>
        /// Empties the List instance itself. Any COlpUtilLocationList built from this one with the
        /// copy constructor is emptied as well.
        /// </summary>
        internal void Clear()
        {
            m_locList.Clear();
        }

        /// <summary>
        /// Finds the nearest weld location before viaLoc. The start index comes from
        /// GetLocationIndex, which matches by TxLocation. When viaLoc is absent that index is
        /// -99999, and the method returns null. Example: with weld A, via B, via C and viaLoc C,
        /// the loop checks index 1 then 0 and returns A.
        /// </summary>
        internal COlpUtilLocation GetPreviousWeldLocation(COlpUtilLocation viaLoc)
        {
            int idx = GetLocationIndex(viaLoc);
            if (idx < 0)
            {
                return null;
            }

            for (int i = idx - 1; i >= 0; i--)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsWeld)
                {
                    return loc;
                }
            }

            return null;
        }

        /// <summary>
        /// Forward mirror of GetPreviousWeldLocation. With via A, weld B and viaLoc A it returns B;
        /// it returns null when no weld follows viaLoc.
        /// </summary>
        internal COlpUtilLocation GetNextWeldLocation(COlpUtilLocation viaLoc)
        {
            int idx = GetLocationIndex(viaLoc);
            if (idx < 0)
            {
                return null;
            }

            for (int i = idx + 1; i < LocationsCount; i++)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsWeld)
                {
                    return loc;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first location whose IsWeld is true, or null when none is.
        /// </summary>
        internal COlpUtilLocation GetFirstWeldLocation()
        {
            for (int i = 0; i < LocationsCount; i++)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsWeld)
                {
                    return loc;
                }
            }
            return null;
        }

        /// <summary>
        /// Seam versions of the weld searches: the same index lookup and scan directions, testing
        /// IsSeam instead of IsWeld.
        /// </summary>
        internal COlpUtilLocation GetPreviousSeamLocation(COlpUtilLocation viaLoc)
        {
            int idx = GetLocationIndex(viaLoc);
            if (idx < 0)
            {
                return null;
            }

            for (int i = idx - 1; i >= 0; i--)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsSeam)
                {
                    return loc;
                }
            }

            return null;
        }

        internal COlpUtilLocation GetNextSeamLocation(COlpUtilLocation viaLoc)
        {
            int idx = GetLocationIndex(viaLoc);
            if (idx < 0)
            {
                return null;
            }

            for (int i = idx + 1; i < LocationsCount; i++)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsSeam)
                {
                    return loc;
                }
            }

            return null;
        }

        internal COlpUtilLocation GetFirstSeamLocation()
        {
            for (int i = 0; i < LocationsCount; i++)
            {
                COlpUtilLocation loc = GetLocationAt(i);
                if (loc != null && loc.IsSeam)
                {
                    return loc;
                }
            }
            return null;
        }

        /// <summary>
        /// Steps iRelIdx positions from loc, for example -1 for the previous location and +1 for
        /// the next. Example: with loc at index 3 of 4, -1 returns index 2, while +1 reaches 4 and
        /// returns null. An absent loc gives -99999 plus the offset, which is negative for any
        /// offset below 99999, so the result is null.
        /// </summary>
        internal COlpUtilLocation GetPreviousOrNextLocation(COlpUtilLocation loc, int iRelIdx)
        {
            int retIndex = GetLocationIndex(loc) + iRelIdx;

            if (retIndex < 0 || retIndex >= LocationsCount)
            {
                return null;
            }

            return GetLocationAt(retIndex);
        }

        /// <summary>
        /// Counts the consecutive circular locations directly before loc, stopping at the first
        /// non-circular one or at the start of the list. It returns true when that count is even.
        /// Example: loc at 5 with 4 and 3 circular and 2 not gives 2, so true; only 4 circular
        /// gives 1, so false; loc at 0 gives 0, so true.
        /// </summary>
        internal bool CheckIsCircularVia(COlpUtilLocation loc)
        {
            int idx = GetLocationIndex(loc);
            int counter = 0;
            while (idx > 0)
            {
                idx--;
                COlpUtilLocation currLoc = GetLocationAt(idx);
                if (currLoc == null || !currLoc.IsCircular)
                {
                    break;
                }
                counter++;
            }
            if (counter % 2 == 0)
            {
                return true;
            }

            return false;
        }

        #endregion Internals

        #region Helper Methods For Get/Set Parameters

        /// <summary>
        /// Delegate form of the AND rule used by the Is properties: the getter runs on each
        /// location until one returns false. Passing a method group selects this overload rather
        /// than the public one keyed by a parameter name string.
        /// </summary>
        protected bool GetBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                if (!getter(loc))
                {
                    return false;
                }
            }
            return true;
        }

        protected void SetBoolParameter(OlpUtilSetBoolParameterDelegate setter, bool val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// True when every location gives the same bool as the first, whether true or false.
        /// bInitialized is needed because false is a legal value and cannot mark that nothing has
        /// been read yet. An empty list gives true. Example: false, false gives true here, while
        /// GetBoolParameter would give false.
        /// </summary>
        protected bool HaveSameBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            bool cur = false;
            bool bInitialized = false;

            foreach (COlpUtilLocation loc in m_locList)
            {
                if (bInitialized)
                {
                    if (getter(loc) != cur)
                        return false;
                }
                else
                {
                    cur = getter(loc);
                    bInitialized = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Delegate form of the integer rule. Because retVal starts at the sentinel, the first
        /// defined value seeds it, and the loop returns UNDEFINED_INT at the first undefined or
        /// differing value.
        /// </summary>
        protected int GetIntParameter(OlpUtilGetIntParameterDelegate getter)
        {
            int retVal = UNDEFINED_INT;

            foreach (COlpUtilLocation loc in m_locList)
            {
                int val = getter(loc);

                if (val == UNDEFINED_INT)
                {
                    return UNDEFINED_INT;
                }
                if (retVal == UNDEFINED_INT)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_INT;
                }
            }

            return retVal;
        }

        protected void SetIntParameter(OlpUtilSetIntParameterDelegate setter, int val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Delegate form of the double rule, using exact != comparison. Values that differ only by
        /// rounding make the result UNDEFINED_REAL.
        /// </summary>
        protected double GetDoubleParameter(OlpUtilGetDoubleParameterDelegate getter)
        {
            double retVal = UNDEFINED_REAL;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double val = getter(loc);

                if (val == UNDEFINED_REAL)
                {
                    return UNDEFINED_REAL;
                }
                if (retVal == UNDEFINED_REAL)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return UNDEFINED_REAL;
                }
            }

            return retVal;
        }

        protected void SetDoubleParameter(OlpUtilSetDoubleParameterDelegate setter, double val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Arrays match only when their lengths are equal and every element is exactly equal.
        /// Example: {1, 2} and {1, 2} return the first location's array; {1, 2} and {1, 2, 0} fail
        /// the length test and return null. An empty list gives null.
        /// </summary>
        protected double[] GetDoubleListParameter(OlpUtilGetDoubleListParameterDelegate getter)
        {
            double[] retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                double[] currVal = getter(loc);

                if (currVal == null)
                {
                    return null;
                }
                else if (retVal == null)
                {
                    retVal = currVal;
                }
                else if (retVal.Length != currVal.Length)
                {
                    return null;
                }
                else
                {
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        if (retVal[i] != currVal[i])
                        {
                            return null;
                        }
                    }
                }
            }
            return retVal;
        }

        protected void SetDoubleListParameter(OlpUtilSetDoubleListParameterDelegate setter, double[] val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Delegate form of the string rule. string != compares contents, so different instances
        /// with equal text agree.
        /// </summary>
        protected string GetStringParameter(OlpUtilGetStringParameterDelegate getter)
        {
            string retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                string val = getter(loc);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return null;
                }
            }

            return retVal;
        }

        protected void SetStringParameter(OlpUtilSetStringParameterDelegate setter, string val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// These enum helpers use UNDEFINED both for a value missing on a location and for
        /// locations that disagree. An empty list gives UNDEFINED.
        /// </summary>
        protected EnumOlpUtilOnOff GetEnumOlpUtilOnOffParameter(OlpUtilGetEnumOlpUtilOnOffParameterDelegate getter)
        {
            EnumOlpUtilOnOff retVal = EnumOlpUtilOnOff.UNDEFINED;

            foreach (COlpUtilLocation loc in m_locList)
            {
                EnumOlpUtilOnOff val = getter(loc);

                if (val == EnumOlpUtilOnOff.UNDEFINED)
                {
                    return EnumOlpUtilOnOff.UNDEFINED;
                }
                else if (retVal == EnumOlpUtilOnOff.UNDEFINED)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return EnumOlpUtilOnOff.UNDEFINED;
                }
            }

            return retVal;
        }

        protected void SetEnumOlpUtilOnOffParameter(OlpUtilSetEnumOlpUtilOnOffParameterDelegate setter, EnumOlpUtilOnOff val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        protected EnumOlpUtilBool GetEnumOlpUtilBoolParameter(OlpUtilGetEnumOlpUtilBoolParameterDelegate getter)
        {
            EnumOlpUtilBool retVal = EnumOlpUtilBool.UNDEFINED;

            foreach (COlpUtilLocation loc in m_locList)
            {
                EnumOlpUtilBool val = getter(loc);

                if (val == EnumOlpUtilBool.UNDEFINED)
                {
                    return EnumOlpUtilBool.UNDEFINED;
                }
                else if (retVal == EnumOlpUtilBool.UNDEFINED)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return EnumOlpUtilBool.UNDEFINED;
                }
            }

            return retVal;
        }

        protected void SetEnumOlpUtilBoolParameter(OlpUtilSetEnumOlpUtilBoolParameterDelegate setter, EnumOlpUtilBool val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// ITxObject is an interface type, so != here compares references.
        /// </summary>
        protected ITxObject GetObjParameter(OlpUtilGetObjParameterDelegate getter)
        {
            ITxObject retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                ITxObject val = getter(loc);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (retVal != val)
                {
                    return null;
                }
            }

            return retVal;
        }

        protected void SetObjParameter(OlpUtilSetObjParameterDelegate setter, ITxObject val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// A frame counts as common only when every location returns the very same frame object.
        /// </summary>
        protected TxFrame GetFrameParameter(OlpUtilGetFrameParameterDelegate getter)
        {
            TxFrame retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                TxFrame val = getter(loc);

                // Casting to ITxObject makes == and != compare references on the interface type,
                // so any equality operator declared on TxFrame is not used.
                if (val == (ITxObject)null)
                {
                    return null;
                }
                if (retVal == (ITxObject)null)
                {
                    retVal = val;
                }
                else if (retVal != (ITxObject)val)
                {
                    return null;
                }
            }

            return retVal;
        }

        protected void SetFrameParameter(OlpUtilSetFrameParameterDelegate setter, TxFrame val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Uses Equals rather than !=, so the comparison follows COlpUtilWorkToolOrFrame's own
        /// definition of equality.
        /// </summary>
        protected COlpUtilWorkToolOrFrame GetWorkToolOrFrameParameter(OlpUtilGetWorkToolOrFrameParameterDelegate getter)
        {
            COlpUtilWorkToolOrFrame retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                COlpUtilWorkToolOrFrame val = getter(loc);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (!retVal.Equals(val))
                {
                    return null;
                }
            }

            return retVal;
        }

        protected void SetWorkToolOrFrameParameter(OlpUtilSetWorkToolOrFrameParameterDelegate setter, COlpUtilWorkToolOrFrame val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Guns and other COlpUtilTxObject values are matched with Equals. Callers cast the result
        /// to the concrete gun type they expect.
        /// </summary>
        protected COlpUtilTxObject GetOlpUtilObjParameter(OlpUtilGetOlpUtilObjParameterDelegate getter)
        {
            COlpUtilTxObject retVal = null;

            foreach (COlpUtilLocation loc in m_locList)
            {
                COlpUtilTxObject val = getter(loc);

                if (val == null)
                {
                    return null;
                }
                if (retVal == null)
                {
                    retVal = val;
                }
                else if (!retVal.Equals(val))
                {
                    return null;
                }
            }

            return retVal;
        }

        protected void SetOlpUtilObjParameter(OlpUtilSetOlpUtilObjParameterDelegate setter, COlpUtilTxObject val)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                setter(loc, val);
            }
        }

        #endregion Helper Methods For Get/Set Parameters

        #region Locations List Methods

        /// <summary>
        /// Appends loc. When bSkipDoubloons is true it first calls Contains, which compares with
        /// Equals and walks the whole list, so each checked add costs time linear in the list
        /// length.
        /// </summary>
        public void Add(COlpUtilLocation loc, bool bSkipDoubloons)
        {
            if (bSkipDoubloons && Contains(loc))
            {
                return;
            }
            m_locList.Add(loc);
        }

        /// <summary>
        /// Appends each location of locList, read through its index-based enumerator. With
        /// bSkipDoubloons true, locations already present are skipped. Locations appended earlier
        /// in the same call count in later checks, so duplicates inside locList are dropped too.
        /// </summary>
        public void AddRange(COlpUtilLocationList locList, bool bSkipDoubloons)
        {
            foreach (COlpUtilLocation loc in locList)
            {
                if (!bSkipDoubloons || !Contains(loc))
                {
                    m_locList.Add(loc);
                }
            }
        }

        /// <summary>
        /// Removes one matching location. The first branch uses List&lt;T&gt;.Contains and Remove,
        /// which apply the default equality comparer and drop the earliest match. Otherwise the
        /// loop checks Equals from the end and removes the last match. A location found by neither
        /// leaves the list unchanged.
        /// </summary>
        public void Remove(COlpUtilLocation location)
        {
            if (m_locList.Contains(location))
            {
                m_locList.Remove(location);
            }
            else
            {
                for (int i = m_locList.Count - 1; i >= 0; i--)
                {
                    if (m_locList[i].Equals(location))
                    {
                        m_locList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes outside 0 to Count-1 are ignored silently rather than throwing.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index >= 0 && index < m_locList.Count)
            {
                m_locList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Accepts index == Count, which appends, and silently ignores anything outside 0 to Count.
        /// Example: with 3 locations, InsertAt(3, x) adds x at the end, while InsertAt(4, x) does
        /// nothing.
        /// </summary>
        public void InsertAt(int index, COlpUtilLocation location)
        {
            if (index >= 0 && index <= m_locList.Count)
            {
                m_locList.Insert(index, location);
            }
        }

        /// <summary>
        /// A linear search with COlpUtilLocation.Equals. This differs from GetLocationIndex, which
        /// matches locations by their TxLocation.
        /// </summary>
        public bool Contains(COlpUtilLocation location)
        {
            foreach (COlpUtilLocation loc in m_locList)
            {
                if (loc.Equals(location))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the position of locName among the distinct names in order of first appearance,
        /// not its index in the list. Example: with names A, B, A, C and locName C, the map becomes
        /// A→0, B→1, C→2 and the result is 2, although C sits at index 3. locName A returns 0. A
        /// name that never appears gives UNDEFINED_INT.
        /// </summary>
        public int GetIndexOfFirstLocationWithName(string locName)
        {
            Dictionary<string, int> baseNameIdx = new Dictionary<string, int>();
            int idx = 0;

            for (int i = 0; i < LocationsCount; i++)
            {
                if (!baseNameIdx.ContainsKey(m_locList[i].Name))
                {
                    baseNameIdx.Add(m_locList[i].Name, idx);
                    idx++;
                }

                if (m_locList[i].Name == locName)
                {
                    return baseNameIdx[locName];
                }
            }
            return UNDEFINED_INT;
        }

        /// <summary>
        /// Returns the 1-based rank of loc among the weld locations, counting only IsWeld entries
        /// and matching by TxLocation. Example: weld, via, weld with loc the third gives 2. A
        /// location that is not a weld, or is not in the list, gives UNDEFINED_INT.
        /// </summary>
        public int GetWeldLocationIndex(COlpUtilLocation loc)
        {
            int counter = 0;
            for (int i = 0; i < LocationsCount; i++)
            {
                if (m_locList[i].IsWeld)
                {
                    counter++;
                    if (m_locList[i].TxLocation == loc.TxLocation)
                    {
                        return counter;
                    }
                }
            }
            return UNDEFINED_INT;
        }

        /// <summary>
        /// Returns the zero-based index of the first location whose TxLocation equals loc's under
        /// ==, or UNDEFINED_INT (-99999) when none does. Callers test for a negative result, and
        /// the sentinel satisfies that test.
        /// </summary>
        public int GetLocationIndex(COlpUtilLocation loc)
        {
            for (int i = 0; i < LocationsCount; i++)
            {
                if (m_locList[i].TxLocation == loc.TxLocation)
                {
                    return i;
                }
            }
            return UNDEFINED_INT;
        }

        /// <summary>
        /// Bounds-checked access used by the enumerator and the searches. It returns null where
        /// List&lt;T&gt; would throw ArgumentOutOfRangeException.
        /// </summary>
        private COlpUtilLocation GetLocationAt(int idx)
        {
            if (m_locList == null || idx < 0 || idx >= m_locList.Count)
                return null;
            return m_locList[idx];
        }

        #region Interface Methods For Locations List Parameters

        #region UI Only Methods

        /// <summary>
        /// The private adapters from here on each read or write one property of a single location.
        /// Their signatures match the delegate types at the top of the class, so the public
        /// properties pass them as method groups to the generic helpers.
        /// </summary>
        private TxFrame GetRrsObjectFrame(COlpUtilLocation loc)
        {
            return loc.RrsObjectFrame;
        }

        private void SetRrsObjectFrame(COlpUtilLocation loc, TxFrame frame)
        {
            loc.RrsObjectFrame = frame;
        }

        private TxFrame GetRrsObjectOffsetFrame(COlpUtilLocation loc)
        {
            return loc.RrsObjectOffsetFrame;
        }

        private void SetRrsObjectOffsetFrame(COlpUtilLocation loc, TxFrame frame)
        {
            loc.RrsObjectOffsetFrame = frame;
        }

        private TxFrame GetRrsToolFrame(COlpUtilLocation loc)
        {
            return loc.RrsToolFrame;
        }

        private void SetRrsToolFrame(COlpUtilLocation loc, TxFrame frame)
        {
            loc.RrsToolFrame = frame;
        }

        private TxFrame GetMountedWorkpieceFrame(COlpUtilLocation loc)
        {
            return loc.MountedWorkpieceFrame;
        }

        private void SetMountedWorkpieceFrame(COlpUtilLocation loc, TxFrame frame)
        {
            loc.MountedWorkpieceFrame = frame;
        }

        private TxFrame GetExplicitMountedWorkpieceFrame(COlpUtilLocation loc)
        {
            return loc.ExplicitMountedWorkpieceFrame;
        }

        private COlpUtilWorkToolOrFrame GetWorkToolOrRrsToolFrame(COlpUtilLocation loc)
        {
            return loc.WorkToolOrRrsToolFrame;
        }

        private void SetWorkToolOrRrsToolFrame(COlpUtilLocation loc, COlpUtilWorkToolOrFrame val)
        {
            loc.WorkToolOrRrsToolFrame = val;
        }

        private COlpUtilWorkToolOrFrame GetWorkToolOrMountedWorkpieceFrame(COlpUtilLocation loc)
        {
            return loc.WorkToolOrMountedWorkpieceFrame;
        }

        private void SetWorkToolOrMountedWorkpieceFrame(COlpUtilLocation loc, COlpUtilWorkToolOrFrame val)
        {
            loc.WorkToolOrMountedWorkpieceFrame = val;
        }

        private double GetRrsJointSpeed(COlpUtilLocation loc)
        {
            return loc.RrsJointSpeed;
        }

        private void SetRrsJointSpeed(COlpUtilLocation loc, double val)
        {
            loc.RrsJointSpeed = val;
        }

        private double GetRrsJointAcceleration(COlpUtilLocation loc)
        {
            return loc.RrsJointAcceleration;
        }

        private void SetRrsJointAcceleration(COlpUtilLocation loc, double val)
        {
            loc.RrsJointAcceleration = val;
        }

        private double GetRrsCartesianPositionSpeed(COlpUtilLocation loc)
        {
            return loc.RrsCartesianPositionSpeed;
        }

        private void SetRrsCartesianPositionSpeed(COlpUtilLocation loc, double val)
        {
            loc.RrsCartesianPositionSpeed = val;
        }

        private double GetRrsCartesianPositionAcceleration(COlpUtilLocation loc)
        {
            return loc.RrsCartesianPositionAcceleration;
        }

        private void SetRrsCartesianPositionAcceleration(COlpUtilLocation loc, double val)
        {
            loc.RrsCartesianPositionAcceleration = val;
        }

        private double GetRrsCartesianOrientationSpeed(COlpUtilLocation loc)
        {
            return loc.RrsCartesianOrientationSpeed;
        }

        private void SetRrsCartesianOrientationSpeed(COlpUtilLocation loc, double val)
        {
            loc.RrsCartesianOrientationSpeed = val;
        }

        private double GetRrsCartesianOrientationAcceleration(COlpUtilLocation loc)
        {
            return loc.RrsCartesianOrientationAcceleration;
        }

        private void SetRrsCartesianOrientationAcceleration(COlpUtilLocation loc, double val)
        {
            loc.RrsCartesianOrientationAcceleration = val;
        }

        private string GetRrsZoneName(COlpUtilLocation loc)
        {
            return loc.RrsZoneName;
        }

        private void SetRrsZoneName(COlpUtilLocation loc, string val)
        {
            loc.RrsZoneName = val;
        }

        private string GetCustomizedProcessType(COlpUtilLocation loc)
        {
            return loc.CustomizedProcessType;
        }

        private void SetCustomizedProcessType(COlpUtilLocation loc, string val)
        {
            loc.CustomizedProcessType = val;
        }

        private double GetRrsOverrideSpeed(COlpUtilLocation loc)
        {
            return loc.RrsOverrideSpeed;
        }

        private void SetRrsOverrideSpeed(COlpUtilLocation loc, double val)
        {
            loc.RrsOverrideSpeed = val;
        }

        private double GetRrsMotionTime(COlpUtilLocation loc)
        {
            return loc.RrsMotionTime;
        }

        private void SetRrsMotionTime(COlpUtilLocation loc, double val)
        {
            loc.RrsMotionTime = val;
        }

        private double GetRrsOverrideAcceleration(COlpUtilLocation loc)
        {
            return loc.RrsOverrideAcceleration;
        }

        private void SetRrsOverrideAcceleration(COlpUtilLocation loc, double val)
        {
            loc.RrsOverrideAcceleration = val;
        }

        private double GetRrsOverrideDeceleration(COlpUtilLocation loc)
        {
            return loc.RrsOverrideDeceleration;
        }

        private void SetRrsOverrideDeceleration(COlpUtilLocation loc, double val)
        {
            loc.RrsOverrideDeceleration = val;
        }

        private double GetSwTimeOnPt(COlpUtilLocation loc)
        {
            return loc.SwTimeOnPt;
        }

        private void SetSwTimeOnPt(COlpUtilLocation loc, double val)
        {
            loc.SwTimeOnPt = val;
        }

        private double GetSwWaitTime(COlpUtilLocation loc)
        {
            return loc.SwWaitTime;
        }

        private void SetSwWaitTime(COlpUtilLocation loc, double val)
        {
            loc.SwWaitTime = val;
        }

        /// <summary>
        /// Adapter for the unindexed property. It shares its name with the public
        /// GetServoGunValue(int). When the ServoGunValue property passes GetServoGunValue, overload
        /// resolution picks this overload because only it matches
        /// OlpUtilGetDoubleParameterDelegate.
        /// </summary>
        private double GetServoGunValue(COlpUtilLocation loc)
        {
            return loc.ServoGunValue;
        }

        private void SetServoGunValue(COlpUtilLocation loc, double val)
        {
            loc.ServoGunValue = val;
        }

        private double GetSecondServoGunValue(COlpUtilLocation loc)
        {
            return loc.SecondServoGunValue;
        }

        private void SetSecondServoGunValue(COlpUtilLocation loc, double val)
        {
            loc.SecondServoGunValue = val;
        }

        private double GetServoGunDepartureValue(COlpUtilLocation loc)
        {
            return loc.ServoGunDepartureValue;
        }

        private void SetServoGunDepartureValue(COlpUtilLocation loc, double val)
        {
            loc.ServoGunDepartureValue = val;
        }

        private double GetSecondServoGunDepartureValue(COlpUtilLocation loc)
        {
            return loc.SecondServoGunDepartureValue;
        }

        private void SetSecondServoGunDepartureValue(COlpUtilLocation loc, double val)
        {
            loc.SecondServoGunDepartureValue = val;
        }

        private EnumOlpUtilBool GetSwGunWait(COlpUtilLocation loc)
        {
            return loc.SwGunWait;
        }

        private void SetSwGunWait(COlpUtilLocation loc, EnumOlpUtilBool val)
        {
            loc.SwGunWait = val;
        }

        private double GetSwGunPosition(COlpUtilLocation loc)
        {
            return loc.SwGunPosition;
        }

        private void SetSwGunPosition(COlpUtilLocation loc, double val)
        {
            loc.SwGunPosition = val;
        }

        private double GetRailValue(COlpUtilLocation loc)
        {
            return loc.RailValue;
        }

        private void SetRailValue(COlpUtilLocation loc, double val)
        {
            loc.RailValue = val;
        }

        private double GetSwingArmValue(COlpUtilLocation loc)
        {
            return loc.SwingArmValue;
        }

        private void SetSwingArmValue(COlpUtilLocation loc, double val)
        {
            loc.SwingArmValue = val;
        }

        private double[] GetGantryValue(COlpUtilLocation loc)
        {
            return loc.GantryValue;
        }

        private void SetGantryValue(COlpUtilLocation loc, double[] val)
        {
            loc.GantryValue = val;
        }

        private int GetGunNumber(COlpUtilLocation loc)
        {
            return loc.GunNumber;
        }

        private void SetGunNumber(COlpUtilLocation loc, int val)
        {
            loc.GunNumber = val;
        }

        private int GetSecondGunNumber(COlpUtilLocation loc)
        {
            return loc.SecondGunNumber;
        }

        private void SetSecondGunNumber(COlpUtilLocation loc, int val)
        {
            loc.SecondGunNumber = val;
        }

        private int GetPayloadNumber(COlpUtilLocation loc)
        {
            return loc.PayloadNumber;
        }

        private void SetPayloadNumber(COlpUtilLocation loc, int val)
        {
            loc.PayloadNumber = val;
        }

        private bool GetIsViaLocationWithGunMotion(COlpUtilLocation loc)
        {
            return loc.IsViaLocationWithGunMotion;
        }

        /// <summary>
        /// The location's gun is returned as COlpUtilTxObject so that it fits the shared object
        /// delegate type.
        /// </summary>
        private COlpUtilTxObject GetActiveGun(COlpUtilLocation loc)
        {
            return loc.ActiveGun;
        }

        /// <summary>
        /// The helper delivers a COlpUtilTxObject, and the as cast turns anything that is not a
        /// COlpUtilGun into null before it reaches the location. The ActiveGun setter passes only
        /// COlpUtilGun values, so a non-null gun arrives unchanged.
        /// </summary>
        private void SetActiveGun(COlpUtilLocation loc, COlpUtilTxObject gun)
        {
            loc.ActiveGun = gun as COlpUtilGun;
        }

        private COlpUtilTxObject GetSecondActiveGun(COlpUtilLocation loc)
        {
            return loc.SecondActiveGun;
        }

        private void SetSecondActiveGun(COlpUtilLocation loc, COlpUtilTxObject gun)
        {
            loc.SecondActiveGun = gun as COlpUtilGun;
        }

        /// <summary>
        /// The servo gun accessors are read-only; there are no setter adapters for them.
        /// </summary>
        private COlpUtilTxObject GetActiveServoGun(COlpUtilLocation loc)
        {
            return loc.ActiveServoGun;
        }

        private COlpUtilTxObject GetSecondActiveServoGun(COlpUtilLocation loc)
        {
            return loc.SecondActiveServoGun;
        }

        private bool GetIsActiveGunAServoGun(COlpUtilLocation loc)
        {
            return loc.IsActiveGunAServoGun;
        }

        private bool GetIsSecondActiveGunAServoGun(COlpUtilLocation loc)
        {
            return loc.IsSecondActiveGunAServoGun;
        }

        /// <summary>
        /// Flag adapters used by the Is properties through the AND helper.
        /// </summary>
        private bool GetIsWeld(COlpUtilLocation loc)
        {
            return loc.IsWeld;
        }

        private bool GetIsSeam(COlpUtilLocation loc)
        {
            return loc.IsSeam;
        }

        private bool GetIsSeamStart(COlpUtilLocation loc)
        {
            return loc.IsSeamStart;
        }

        private bool GetIsSeamEnd(COlpUtilLocation loc)
        {
            return loc.IsSeamEnd;
        }

        private bool GetIsSeamMiddle(COlpUtilLocation loc)
        {
            return loc.IsSeamMiddle;
        }

        private bool GetIsSeamSingle(COlpUtilLocation loc)
        {
            return loc.IsSeamSingle;
        }

        private bool GetIsHandling(COlpUtilLocation loc)
        {
            return loc.IsHandling;
        }

        private bool GetIsVia(COlpUtilLocation loc)
        {
            return loc.IsVia;
        }

        private bool GetIsCircularVia(COlpUtilLocation loc)
        {
            return loc.IsCircularVia;
        }

        private bool GetIsRtcp(COlpUtilLocation loc)
        {
            return loc.IsRtcp;
        }

        private string GetPoseTargetName(COlpUtilLocation loc)
        {
            return loc.PoseTargetName;
        }

        private bool GetIsViaPaint(COlpUtilLocation loc)
        {
            return loc.IsViaPaint;
        }

        private void SetIsViaPaint(COlpUtilLocation loc, bool bVal)
        {
            loc.IsViaPaint = bVal;
        }

        private bool GetIsCircularStart(COlpUtilLocation loc)
        {
            return loc.IsCircularStart;
        }

        private void SetIsCircularStart(COlpUtilLocation loc, bool bVal)
        {
            loc.IsCircularStart = bVal;
        }

        #endregion UI Only Methods

        #endregion Interface Methods For Locations List Parameters

        #endregion Locations List Methods
    }
}
