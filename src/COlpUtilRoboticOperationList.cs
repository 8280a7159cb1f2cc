namespace TxEuOlpUtil
{
    using System.Collections;
    using Tecnomatix.Engineering;

    /// <summary>
    /// Aggregate over an array of COlpUtilRoboticOperation: reads follow an all-must-agree rule,
    /// apart from the OR and AND bool reads, and writes are broadcast. With an empty array the
    /// value reads return their marker (null, UNDEFINED, -99999 or -999999.270471), the name-keyed
    /// bool read and IsCustomized return true, and the delegate-based bool reads return false.
    /// </summary>
    public class COlpUtilRoboticOperationList : IOlpUtilMotionParametrizableObjectWithCommands
    {
        /// <summary>
        /// Wrapped operations in the order produced by InitNewArray. Every aggregate read and
        /// broadcast write iterates this array front to back, and the RrsMotionType getter reads
        /// only element 0.
        /// </summary>
        protected COlpUtilRoboticOperation[] m_opList;
        /// <summary>
        /// Application layer passed to InitNewArray; the copy constructor hands it on, so a copy is
        /// built against the same layer.
        /// </summary>
        protected COlpUtilApplicationLayer m_app;

        private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();

        public COlpUtilRoboticOperationList(TxObjectList opList, COlpUtilApplicationLayer app)
        {
            // The array's contents and order are decided entirely by InitNewArray; the field is
            // set before m_app, which this constructor does not need for the call.
            m_opList = COlpUtilRoboticOperation.InitNewArray(opList, app);
            m_app = app;
        }

        /// <summary>
        /// Copy constructor: collects the source's operations as TxOperationAsOrderedCompound
        /// objects through the private TxObjectList property. It then runs them, with the source's
        /// app, back through the main constructor, so the copy gets its own array from InitNewArray
        /// rather than sharing the source's array.
        /// </summary>
        public COlpUtilRoboticOperationList(COlpUtilRoboticOperationList opList) :
            this(opList.TxObjectList, opList.m_app)
        {
        }

        /// <summary>
        /// Builds a fresh TxObjectList on each access, one entry per wrapped operation in array
        /// order. Adding to or removing from the returned list leaves m_opList unchanged.
        /// </summary>
        private TxObjectList TxObjectList
        {
            get
            {
                TxObjectList result = new TxObjectList();
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    result.Add(op.TxOperationAsOrderedCompound);
                }

                return result;
            }
        }

        /// <summary>
        /// True when every operation has a defined RRS motion type and all of those types are
        /// equal. Example: types A, A give true; A, B give false; A followed by an operation with
        /// no defined type gives false; an empty array gives true.
        /// </summary>
        private bool HaveSameRrsMotionType
        {
            get
            {
                // The joint value is only a placeholder and is overwritten by the first operation
                // before any comparison reads it.
                TxRRSMotionType rrsMotionType = TxRRSMotionType.joint;
                // A flag marks the first operation instead of a sentinel value, because any
                // TxRRSMotionType value, joint included, can be a legitimate shared result.
                bool first = false;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    // Checked before comparing, so the RrsMotionType of an operation without a
                    // defined type is never read.
                    if (!op.IsRrsMotionTypeDefined)
                    {
                        return false;
                    }

                    if (first)
                    {
                        if (op.RrsMotionType != rrsMotionType)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        rrsMotionType = op.RrsMotionType;
                        first = true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns a nested enumerator bound to this list, so foreach over the aggregate yields the
        /// wrapped COlpUtilRoboticOperation objects typed as object.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new COlpUtilRoboticOperationListEnumerator(this);
        }

        /// <summary>
        /// Read through the int helper: the common gun number, or -99999 if the operations differ
        /// or any of them reports -99999. A write sets the number on every operation.
        /// </summary>
        public virtual int GunNumber
        {
            get { return GetIntParameter(GetGunNumber); }
            set { SetIntParameter(SetGunNumber, value); }
        }

        /// <summary>
        /// Same rules as GunNumber, applied to each operation's SecondGunNumber through its own
        /// adapter pair.
        /// </summary>
        public virtual int SecondGunNumber
        {
            get { return GetIntParameter(GetSecondGunNumber); }
            set { SetIntParameter(SetSecondGunNumber, value); }
        }

        /// <summary>
        /// Name-keyed string read: returns null as soon as an operation yields null or a string
        /// different from the first one. The C# string != operator compares contents, so equal text
        /// held in separate instances still counts as shared. Example: "a","a" gives "a"; "a","b"
        /// gives null; an empty array gives null.
        /// </summary>
        public string GetStringParameter(string parameterName)
        {
            string result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                string curr = op.GetStringParameter(parameterName);
                if (curr == null)
                {
                    return null;
                }

                // The first non-null value becomes the reference value that every later operation
                // must match.
                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Broadcasts the named value to every operation in array order with no comparison, so a
        /// write after a mixed read replaces all the differing values with one.
        /// </summary>
        public void SetStringParameter(string parameterName, string parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetStringParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Same agreement rule for doubles, with -999999.270471 as the marker for no shared value.
        /// The comparison is exact, so 0.5 and 0.5000001 count as different and yield the marker.
        /// </summary>
        public double GetDoubleParameter(string parameterName)
        {
            double result = -999999.270471;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                double curr = op.GetDoubleParameter(parameterName);
                // An operation reporting the marker ends the loop at once; later operations are
                // not read.
                if (curr == -999999.270471)
                {
                    return -999999.270471;
                }

                if (result == -999999.270471)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return -999999.270471;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes parameterVal to each operation in order; nothing is read back or compared here.
        /// </summary>
        public void SetDoubleParameter(string parameterName, double parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetDoubleParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Integer agreement read with -99999 as the marker. Example: 3,3,3 gives 3; 3,4 returns
        /// -99999 at the second operation; an operation returning -99999 ends the loop immediately.
        /// </summary>
        public int GetIntParameter(string parameterName)
        {
            int result = -99999;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                int curr = op.GetIntParameter(parameterName);
                if (curr == -99999)
                {
                    return -99999;
                }

                // Because the marker doubles as the not-yet-set state, the first operation's value
                // is taken here and each later value is compared against it.
                if (result == -99999)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return -99999;
                }
            }

            return result;
        }

        public void SetIntParameter(string parameterName, int parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetIntParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Name-keyed bool read is a logical AND: it returns false at the first operation returning
        /// false, and true otherwise, including for an empty array. The delegate-based overload
        /// further down is an OR instead, and IsWeld, IsSeam and the other flag properties use that
        /// one.
        /// </summary>
        public bool GetBoolParameter(string parameterName)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                if (!op.GetBoolParameter(parameterName))
                {
                    return false;
                }
            }

            return true;
        }

        public void SetBoolParameter(string parameterName, bool parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Derives a three-state value from the named int parameter. -99999 (missing or mixed) maps
        /// to UNDEFINED, 0 maps to FALSE, and any other value, for example 1 or 2, maps to TRUE.
        /// </summary>
        public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
        {
            int val = GetIntParameter(parameterName);
            if (val == -99999)
            {
                return EnumOlpUtilBool.UNDEFINED;
            }

            if (val == 0)
            {
                return EnumOlpUtilBool.FALSE;
            }

            return EnumOlpUtilBool.TRUE;
        }

        /// <summary>
        /// Broadcast write of the three-state value, passed unchanged to each operation's own
        /// setter.
        /// </summary>
        public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetEnumOlpUtilBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Object read: null when any operation returns null, or when a later result differs from
        /// the first by the != operator. Because the variables are typed as the ITxObject
        /// interface, that operator compares references, so only the very same instance counts as
        /// shared.
        /// </summary>
        public ITxObject GetObjParameter(string parameterName)
        {
            ITxObject result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                ITxObject curr = op.GetObjParameter(parameterName);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        public void SetObjParameter(string parameterName, ITxObject parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetObjParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Same agreement rule for transformations, using TxTransformation's != operator between
        /// the first result and each later one; null means missing or not shared.
        /// </summary>
        public TxTransformation GetTransformationParameter(string parameterName)
        {
            TxTransformation result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                TxTransformation curr = op.GetTransformationParameter(parameterName);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetTransformationParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// The aggregate exposes no parameter list, so this getter returns null.
        /// </summary>
        public ArrayList Parameters
        {
            get { return null; }
        }

        /// <summary>
        /// Command members from here to MoveCommandDown hold no commands for the aggregate. The
        /// getters return null or false, the append and insert methods return null without adding
        /// anything, and the remove, move and clear methods change nothing.
        /// </summary>
        [System.Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.")]
        public TxObjectList Commands
        {
            get { return null; }
        }

        public COlpUtilRoboticCommand[] RoboticCommands
        {
            get { return null; }
        }

        public bool HasCommands
        {
            get { return false; }
        }

        public void ClearCommands()
        {
        }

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

        public COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return null;
        }

        public COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return null;
        }

        public void RemoveCommand(TxRoboticCommand command)
        {
        }

        public void RemoveCommandAt(int idx)
        {
        }

        public void MoveCommandUp(int idx)
        {
        }

        public void MoveCommandDown(int idx)
        {
        }

        /// <summary>
        /// Common robot: null if any operation has no robot, or if two operations report robots
        /// that differ by COlpUtilRobot's != operator. The internal Robot property forwards here.
        /// </summary>
        public COlpUtilRobot GetRobot()
        {
            COlpUtilRobot result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                COlpUtilRobot curr = op.Robot;
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null; individual operations and their Tx operations are reached through the
        /// enumerator.
        /// </summary>
        public ITxOperation TxOperation
        {
            get { return null; }
        }

        /// <summary>
        /// OR over operations through the delegate overload: true when at least one operation is a
        /// weld, and false for an empty array.
        /// </summary>
        public bool IsWeld
        {
            get { return GetBoolParameter(GetIsWeld); }
        }

        /// <summary>
        /// Fixed at DEFAULT_MIDDLE; assignments are discarded.
        /// </summary>
        public EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType
        {
            get { return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE; }
            set { }
        }

        /// <summary>
        /// Like IsWeld, true if any operation is a seam. IsSeamStart, IsSeamEnd and IsSeamMiddle
        /// below follow the same any-operation rule with their own adapters.
        /// </summary>
        public bool IsSeam
        {
            get { return GetBoolParameter(GetIsSeam); }
        }

        public bool IsSeamStart
        {
            get { return GetBoolParameter(GetIsSeamStart); }
        }

        public bool IsSeamEnd
        {
            get { return GetBoolParameter(GetIsSeamEnd); }
        }

        public bool IsSeamMiddle
        {
            get { return GetBoolParameter(GetIsSeamMiddle); }
        }

        /// <summary>
        /// Fixed false whatever the operations hold; IsCircularVia below is likewise fixed.
        /// </summary>
        public bool IsSeamSingle
        {
            get { return false; }
        }

        public bool IsHandling
        {
            get { return GetBoolParameter(GetIsHandling); }
        }

        public bool IsVia
        {
            get { return GetBoolParameter(GetIsVia); }
        }

        public bool IsCircularVia
        {
            get { return false; }
        }

        /// <summary>
        /// Reads each operation's IsRtcp through the adapter GetIsMountedWorkpieceOperation, so the
        /// result is true when any operation reports it.
        /// </summary>
        public bool IsRtcp
        {
            get { return GetBoolParameter(GetIsMountedWorkpieceOperation); }
        }

        /// <summary>
        /// True only when all operations define the same motion type, as worked out by
        /// HaveSameRrsMotionType; check it before relying on RrsMotionType.
        /// </summary>
        public bool IsRrsMotionTypeDefined
        {
            get { return HaveSameRrsMotionType; }
        }

        /// <summary>
        /// AND over operations: false at the first operation that is not customized, and true for
        /// an empty array.
        /// </summary>
        public bool IsCustomized
        {
            get
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    if (!op.IsCustomized)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// The getter reports only the first operation's type, or SleepJoints when the array is
        /// null or empty, so it describes the whole set only when IsRrsMotionTypeDefined is true.
        /// Example: operations with joint and SleepJoints return joint. The setter writes every
        /// operation.
        /// </summary>
        public TxRRSMotionType RrsMotionType
        {
            get { return (m_opList == null || m_opList.Length == 0) ? TxRRSMotionType.SleepJoints : m_opList[0].RrsMotionType; }
            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.RrsMotionType = value;
                }
            }
        }

        /// <summary>
        /// Position-style numbers return the int marker -99999 for the aggregate;
        /// WeldPositionNumber and OlpCommandsCount below do the same.
        /// </summary>
        public int PositionNumber
        {
            get { return -99999; }
        }

        public int WeldPositionNumber
        {
            get { return -99999; }
        }

        public int OlpCommandsCount
        {
            get { return -99999; }
        }

        /// <summary>
        /// Shared download coordinate type with UNDEFINED as the marker: an UNDEFINED operation, or
        /// a second distinct value, returns UNDEFINED. The setter assigns every operation, even
        /// when the value passed is UNDEFINED.
        /// </summary>
        public EnumOlpUtilDownloadCoordType DownloadCoordType
        {
            get
            {
                EnumOlpUtilDownloadCoordType result = EnumOlpUtilDownloadCoordType.UNDEFINED;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilDownloadCoordType curr = op.DownloadCoordType;
                    if (curr == EnumOlpUtilDownloadCoordType.UNDEFINED)
                    {
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;
                    }

                    if (result == EnumOlpUtilDownloadCoordType.UNDEFINED)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;
                    }
                }

                return result;
            }

            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.DownloadCoordType = value;
                }
            }
        }

        /// <summary>
        /// Frame properties call GetFrameParameter and SetFrameParameter with the matching adapter
        /// pair below. A null read means some operation has no frame or the frames differ.
        /// </summary>
        public TxFrame RrsObjectFrame
        {
            get { return GetFrameParameter(GetRrsObjectFrame); }
            set { SetFrameParameter(SetRrsObjectFrame, value); }
        }

        public TxFrame RrsObjectOffsetFrame
        {
            get { return GetFrameParameter(GetRrsObjectOffsetFrame); }
            set { SetFrameParameter(SetRrsObjectOffsetFrame, value); }
        }

        public TxFrame RrsToolFrame
        {
            get { return GetFrameParameter(GetRrsToolFrame); }
            set { SetFrameParameter(SetRrsToolFrame, value); }
        }

        public TxFrame MountedWorkpieceFrame
        {
            get { return GetFrameParameter(GetMountedWorkpieceFrame); }
            set { SetFrameParameter(SetMountedWorkpieceFrame, value); }
        }

        /// <summary>
        /// Read-only: only a getter adapter exists for the explicit frame.
        /// </summary>
        public TxFrame ExplicitMountedWorkpieceFrame
        {
            get { return GetFrameParameter(GetExplicitMountedWorkpieceFrame); }
        }

        /// <summary>
        /// Common work tool, compared with TxRobotWorkTool's != operator; null when any operation
        /// has none or the tools differ. A null assignment is broadcast like any other value.
        /// </summary>
        public TxRobotWorkTool WorkTool
        {
            get
            {
                TxRobotWorkTool result = null;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    TxRobotWorkTool curr = op.WorkTool;
                    if (curr == null)
                    {
                        return null;
                    }

                    if (result == null)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return null;
                    }
                }

                return result;
            }

            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.WorkTool = value;
                }
            }
        }

        /// <summary>
        /// Reads through GetWorkToolOrFrameParameter, which compares with Equals rather than !=.
        /// Two distinct instances can therefore still count as shared when
        /// COlpUtilWorkToolOrFrame's Equals treats them as equal.
        /// </summary>
        public COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
        {
            get { return GetWorkToolOrFrameParameter(GetWorkToolOrRrsToolFrame); }
            set { SetWorkToolOrFrameParameter(SetWorkToolOrRrsToolFrame, value); }
        }

        public COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
        {
            get { return GetWorkToolOrFrameParameter(GetWorkToolOrMountedWorkpieceFrame); }
            set { SetWorkToolOrFrameParameter(SetWorkToolOrMountedWorkpieceFrame, value); }
        }

        /// <summary>
        /// Speed, acceleration, override and time values below use the double helper, so
        /// -999999.270471 signals a missing or mixed value, and a write sets all operations.
        /// </summary>
        public double RrsJointSpeed
        {
            get { return GetDoubleParameter(GetRrsJointSpeed); }
            set { SetDoubleParameter(SetRrsJointSpeed, value); }
        }

        public double RrsJointAcceleration
        {
            get { return GetDoubleParameter(GetRrsJointAcceleration); }
            set { SetDoubleParameter(SetRrsJointAcceleration, value); }
        }

        public double RrsCartesianPositionSpeed
        {
            get { return GetDoubleParameter(GetRrsCartesianPositionSpeed); }
            set { SetDoubleParameter(SetRrsCartesianPositionSpeed, value); }
        }

        public double RrsCartesianPositionAcceleration
        {
            get { return GetDoubleParameter(GetRrsCartesianPositionAcceleration); }
            set { SetDoubleParameter(SetRrsCartesianPositionAcceleration, value); }
        }

        public double RrsCartesianOrientationSpeed
        {
            get { return GetDoubleParameter(GetRrsCartesianOrientationSpeed); }
            set { SetDoubleParameter(SetRrsCartesianOrientationSpeed, value); }
        }

        public double RrsCartesianOrientationAcceleration
        {
            get { return GetDoubleParameter(GetRrsCartesianOrientationAcceleration); }
            set { SetDoubleParameter(SetRrsCartesianOrientationAcceleration, value); }
        }

        /// <summary>
        /// Uses the string helper, so null means some operation has no zone name or the names
        /// differ by content.
        /// </summary>
        public string RrsZoneName
        {
            get { return GetStringParameter(GetRrsZoneName); }
            set { SetStringParameter(SetRrsZoneName, value); }
        }

        public double RrsOverrideSpeed
        {
            get { return GetDoubleParameter(GetRrsOverrideSpeed); }
            set { SetDoubleParameter(SetRrsOverrideSpeed, value); }
        }

        public double RrsMotionTime
        {
            get { return GetDoubleParameter(GetRrsMotionTime); }
            set { SetDoubleParameter(SetRrsMotionTime, value); }
        }

        public double RrsOverrideAcceleration
        {
            get { return GetDoubleParameter(GetRrsOverrideAcceleration); }
            set { SetDoubleParameter(SetRrsOverrideAcceleration, value); }
        }

        public double RrsOverrideDeceleration
        {
            get { return GetDoubleParameter(GetRrsOverrideDeceleration); }
            set { SetDoubleParameter(SetRrsOverrideDeceleration, value); }
        }

        /// <summary>
        /// Enum agreement with UNDEFINED as the marker, using the same early-exit loop as
        /// DownloadCoordType; the setter writes every operation.
        /// </summary>
        public EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode
        {
            get
            {
                EnumOlpUtilRrsOrientationInterpolationMode result = EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilRrsOrientationInterpolationMode curr = op.RrsOrientationInterpolationMode;
                    if (curr == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                    {
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
                    }

                    if (result == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
                    }
                }

                return result;
            }

            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.RrsOrientationInterpolationMode = value;
                }
            }
        }

        public double SwTimeOnPt
        {
            get { return GetDoubleParameter(GetSwTimeOnPt); }
            set { SetDoubleParameter(SetSwTimeOnPt, value); }
        }

        /// <summary>
        /// Alias of SwTimeOnPt in both directions, so reading or writing either name goes through
        /// the same per-operation value.
        /// </summary>
        public double SwWeldTime
        {
            get { return SwTimeOnPt; }
            set { SwTimeOnPt = value; }
        }

        public double SwWaitTime
        {
            get { return GetDoubleParameter(GetSwWaitTime); }
            set { SetDoubleParameter(SetSwWaitTime, value); }
        }

        /// <summary>
        /// Alias of SwWaitTime for both reading and writing.
        /// </summary>
        public double SwCoolDownTime
        {
            get { return SwWaitTime; }
            set { SwWaitTime = value; }
        }

        /// <summary>
        /// Shared gun state with UNDEFINED as the marker: an operation in the UNDEFINED state, or
        /// one whose state differs from the first, ends the loop with UNDEFINED.
        /// </summary>
        public EnumOlpUtilSwGunState SwGunState
        {
            get
            {
                EnumOlpUtilSwGunState result = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilSwGunState curr = op.SwGunState;
                    if (curr == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }

                    if (result == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }

                return result;
            }

            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.SwGunState = value;
                }
            }
        }

        /// <summary>
        /// Same rule as SwGunState, applied to each operation's SecondSwGunState.
        /// </summary>
        public EnumOlpUtilSwGunState SecondSwGunState
        {
            get
            {
                EnumOlpUtilSwGunState result = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilSwGunState curr = op.SecondSwGunState;
                    if (curr == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }

                    if (result == EnumOlpUtilSwGunState.UNDEFINED)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }

                return result;
            }

            set
            {
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    op.SecondSwGunState = value;
                }
            }
        }

        /// <summary>
        /// Uses the delegate-based three-state helper, which compares EnumOlpUtilBool values
        /// directly, unlike the name-keyed overload that maps an int.
        /// </summary>
        public EnumOlpUtilBool SwGunWait
        {
            get { return GetEnumOlpUtilBoolParameter(GetSwGunWait); }
            set { SetEnumOlpUtilBoolParameter(SetSwGunWait, value); }
        }

        public double SwGunPosition
        {
            get { return GetDoubleParameter(GetSwGunPosition); }
            set { SetDoubleParameter(SetSwGunPosition, value); }
        }

        /// <summary>
        /// For the aggregate, rail, swing-arm and servo values are fixed at the double marker
        /// -999999.270471, GantryValue and Externals at null, and all their setters discard input.
        /// </summary>
        public double RailValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double SwingArmValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double[] GantryValue
        {
            get { return null; }
            set { }
        }

        public double ServoGunValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double SecondServoGunValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double ServoGunDepartureValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double SecondServoGunDepartureValue
        {
            get { return -999999.270471; }
            set { }
        }

        public double[] Externals
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Write-only, and the assigned pose is ignored; PoseTargetName below returns null.
        /// </summary>
        public TxPose PoseTarget
        {
            set { }
        }

        public string PoseTargetName
        {
            get { return null; }
        }

        /// <summary>
        /// Shared process with UNDEFINED as the marker; read-only on the aggregate.
        /// </summary>
        public EnumOlpUtilProcess Process
        {
            get
            {
                EnumOlpUtilProcess result = EnumOlpUtilProcess.UNDEFINED;

                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilProcess curr = op.Process;
                    if (curr == EnumOlpUtilProcess.UNDEFINED)
                    {
                        return EnumOlpUtilProcess.UNDEFINED;
                    }

                    if (result == EnumOlpUtilProcess.UNDEFINED)
                    {
                        result = curr;
                    }
                    else if (result != curr)
                    {
                        return EnumOlpUtilProcess.UNDEFINED;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Flyby parameter by number, using the same double agreement rule as GetDoubleParameter.
        /// Example: 10.0 and 10.0 give 10.0; 10.0 and 20.0 give -999999.270471.
        /// </summary>
        public double GetRrsFlybyParameter(int parameterNumber)
        {
            double result = -999999.270471;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                double curr = op.GetRrsFlybyParameter(parameterNumber);
                if (curr == -999999.270471)
                {
                    return -999999.270471;
                }

                if (result == -999999.270471)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return -999999.270471;
                }
            }

            return result;
        }

        /// <summary>
        /// Broadcasts val for parameterNumber to each operation in order.
        /// </summary>
        public void SetRrsFlybyParameter(int parameterNumber, double val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.SetRrsFlybyParameter(parameterNumber, val);
            }
        }

        /// <summary>
        /// Forwards the removal to each operation in array order; RemoveDownloadCoordType and
        /// RemoveSwGunWait below do the same for their values.
        /// </summary>
        public void RemoveRrsMotionType()
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.RemoveRrsMotionType();
            }
        }

        public void RemoveDownloadCoordType()
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.RemoveDownloadCoordType();
            }
        }

        public void RemoveSwGunWait()
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                op.RemoveSwGunWait();
            }
        }

        /// <summary>
        /// Reads the shared COlpUtilTxObject and casts it with as, so a shared object that is not a
        /// COlpUtilGun yields null. Writes go through SetActiveGun, which casts again before
        /// assigning.
        /// </summary>
        public virtual COlpUtilGun ActiveGun
        {
            get { return GetOlpUtilObjParameter(GetActiveGun) as COlpUtilGun; }
            set { SetOlpUtilObjParameter(SetActiveGun, value); }
        }

        public virtual COlpUtilGun SecondActiveGun
        {
            get { return GetOlpUtilObjParameter(GetSecondActiveGun) as COlpUtilGun; }
            set { SetOlpUtilObjParameter(SetSecondActiveGun, value); }
        }

        /// <summary>
        /// Read-only; null when the operations disagree, when one lacks a servo gun, or when the
        /// shared object is not a COlpUtilServoGun.
        /// </summary>
        public COlpUtilServoGun ActiveServoGun
        {
            get { return GetOlpUtilObjParameter(GetActiveServoGun) as COlpUtilServoGun; }
        }

        public COlpUtilServoGun SecondActiveServoGun
        {
            get { return GetOlpUtilObjParameter(GetSecondActiveServoGun) as COlpUtilServoGun; }
        }

        /// <summary>
        /// Shared active gun type, computed with an inline loop instead of a helper; UNDEFINED when
        /// any operation reports UNDEFINED or the types differ.
        /// </summary>
        public EnumOlpUtilGunType ActiveGunType
        {
            get
            {
                EnumOlpUtilGunType global = EnumOlpUtilGunType.UNDEFINED;
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilGunType curr = op.ActiveGunType;
                    if (curr == EnumOlpUtilGunType.UNDEFINED)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }

                    // The first defined type becomes the reference value; for example SPOT, SPOT
                    // gives SPOT only if both operations report that same enum member.
                    if (global == EnumOlpUtilGunType.UNDEFINED)
                    {
                        global = curr;
                    }
                    else if (global != curr)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                }

                return global;
            }
        }

        /// <summary>
        /// Same loop as ActiveGunType, applied to each operation's SecondActiveGunType.
        /// </summary>
        public EnumOlpUtilGunType SecondActiveGunType
        {
            get
            {
                EnumOlpUtilGunType global = EnumOlpUtilGunType.UNDEFINED;
                foreach (COlpUtilRoboticOperation op in m_opList)
                {
                    EnumOlpUtilGunType curr = op.SecondActiveGunType;
                    if (curr == EnumOlpUtilGunType.UNDEFINED)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }

                    if (global == EnumOlpUtilGunType.UNDEFINED)
                    {
                        global = curr;
                    }
                    else if (global != curr)
                    {
                        return EnumOlpUtilGunType.UNDEFINED;
                    }
                }

                return global;
            }
        }

        /// <summary>
        /// OR over operations: true if any operation's active gun is a servo gun, even when the
        /// others are not.
        /// </summary>
        public bool IsActiveGunAServoGun
        {
            get { return GetBoolParameter(GetIsActiveGunAServoGun); }
        }

        public bool IsSecondActiveGunAServoGun
        {
            get { return GetBoolParameter(GetIsSecondActiveGunAServoGun); }
        }

        /// <summary>
        /// Fixed at -99999; assignments are discarded.
        /// </summary>
        public int PayloadNumber
        {
            get { return -99999; }
            set { }
        }

        /// <summary>
        /// Defaults are constants that do not depend on the operations: cool-down 0.0, gun state
        /// OPEN, gun wait FALSE, servo and departure values 0.0, weld time 1.0.
        /// </summary>
        public double DefSwCoolDownTime
        {
            get { return 0.0; }
        }

        public EnumOlpUtilSwGunState DefSwGunState
        {
            get { return EnumOlpUtilSwGunState.OPEN; }
        }

        public EnumOlpUtilBool DefSwGunWait
        {
            get { return EnumOlpUtilBool.FALSE; }
        }

        public double DefServoGunValue
        {
            get { return 0.0; }
        }

        public double DefSwWeldTime
        {
            get { return 1.0; }
        }

        public double DefServoGunDepartureValue
        {
            get { return 0.0; }
        }

        /// <summary>
        /// The configuration, per-index servo and external-axis calls do nothing on the aggregate,
        /// and the servo getters return the double marker.
        /// </summary>
        public void SetRobcadConfigAndTurn(string config, string turn)
        {
        }

        public void SetServoGunValue(int idx, double val)
        {
        }

        public double GetServoGunValue(int iServoGunIdx)
        {
            return -999999.270471;
        }

        public double GetServoGunDepartureValue(int iServoGunIdx)
        {
            return -999999.270471;
        }

        public void SetServoGunDepartureValue(int idx, double val)
        {
        }

        public void SetExternal(ITxDevice device, TxJoint joint, double dVal)
        {
        }

        public bool IsViaLocationWithGunMotion
        {
            get { return false; }
        }

        /// <summary>
        /// Reads return null and writes are discarded; AvailableCustomizedProcessTypes below is
        /// null as well.
        /// </summary>
        public string CustomizedProcessType
        {
            get { return null; }
            set {}
        }

        public string[] AvailableCustomizedProcessTypes
        {
            get { return null; }
        }

        public bool IsViaPaint
        {
            get { return false; }
            set {}
        }

        public bool IsCircularStart
        {
            get { return false; }
            set {}
        }

        /// <summary>
        /// Returns null for the aggregate.
        /// </summary>
        public TxObjectList AssignedParts
        {
            get { return null; }
        }

        #region Getters and setters

        /// <summary>
        /// Internal alias of GetRobot, so it follows the same null-on-mismatch rule.
        /// </summary>
        internal COlpUtilRobot Robot
        {
            get { return GetRobot(); }
        }

        /// <summary>
        /// Delegate-based bool read is an OR: it returns true at the first operation whose getter
        /// returns true, and false otherwise, including for an empty array. Example: false, true,
        /// false stops at the second operation and returns true.
        /// </summary>
        protected bool GetBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                if (getter(op))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Calls setter once per operation with the same val.
        /// </summary>
        protected void SetBoolParameter(OlpUtilSetBoolParameterDelegate setter, bool val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// True when getter gives the same bool for every operation, whichever value that is.
        /// Example: true, true and false, false both give true; true, false gives false; an empty
        /// array gives true.
        /// </summary>
        protected bool HaveSameBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            bool result = false;
            bool first = false;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                if (first)
                {
                    if (getter(op) != result)
                    {
                        return false;
                    }
                }
                else
                {
                    // The first operation's result is stored once and every later result is
                    // compared to it; a flag is used because both false and true are valid shared
                    // values.
                    result = getter(op);
                    first = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Delegate version of the int agreement loop, used by GunNumber and SecondGunNumber, with
        /// -99999 as the marker for a missing value or a disagreement.
        /// </summary>
        protected int GetIntParameter(OlpUtilGetIntParameterDelegate getter)
        {
            int result = -99999;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                int curr = getter(op);
                if (curr == -99999)
                {
                    return -99999;
                }

                if (result == -99999)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return -99999;
                }
            }

            return result;
        }

        /// <summary>
        /// Applies setter to each operation with val, in array order.
        /// </summary>
        protected void SetIntParameter(OlpUtilSetIntParameterDelegate setter, int val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Double agreement loop with -999999.270471 as the marker and exact == comparison.
        /// Example: if the first operation returns NaN and a second one also returns NaN, NaN !=
        /// NaN is true, so the marker is returned; a single NaN operation returns NaN.
        /// </summary>
        protected double GetDoubleParameter(OlpUtilGetDoubleParameterDelegate getter)
        {
            double result = -999999.270471;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                double curr = getter(op);
                if (curr == -999999.270471)
                {
                    return -999999.270471;
                }

                if (result == -999999.270471)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return -999999.270471;
                }
            }

            return result;
        }

        protected void SetDoubleParameter(OlpUtilSetDoubleParameterDelegate setter, double val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// String agreement loop through a delegate, with content comparison and null as the
        /// marker.
        /// </summary>
        protected string GetStringParameter(OlpUtilGetStringParameterDelegate getter)
        {
            string result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                string curr = getter(op);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        protected void SetStringParameter(OlpUtilSetStringParameterDelegate setter, string val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Three-state agreement loop: TRUE, TRUE gives TRUE; TRUE, FALSE gives UNDEFINED; any
        /// UNDEFINED result returns UNDEFINED immediately.
        /// </summary>
        protected EnumOlpUtilBool GetEnumOlpUtilBoolParameter(OlpUtilGetEnumOlpUtilBoolParameterDelegate getter)
        {
            EnumOlpUtilBool result = EnumOlpUtilBool.UNDEFINED;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                EnumOlpUtilBool curr = getter(op);
                if (curr == EnumOlpUtilBool.UNDEFINED)
                {
                    return EnumOlpUtilBool.UNDEFINED;
                }

                if (result == EnumOlpUtilBool.UNDEFINED)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return EnumOlpUtilBool.UNDEFINED;
                }
            }

            return result;
        }

        protected void SetEnumOlpUtilBoolParameter(OlpUtilSetEnumOlpUtilBoolParameterDelegate setter, EnumOlpUtilBool val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Object agreement loop over ITxObject results, comparing references, with null as the
        /// marker.
        /// </summary>
        protected ITxObject GetObjParameter(OlpUtilGetObjParameterDelegate getter)
        {
            ITxObject result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                ITxObject curr = getter(op);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        protected void SetObjParameter(OlpUtilSetObjParameterDelegate setter, ITxObject val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Frame agreement loop, comparing with TxFrame's != operator, with null as the marker.
        /// </summary>
        protected TxFrame GetFrameParameter(OlpUtilGetFrameParameterDelegate getter)
        {
            TxFrame result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                TxFrame curr = getter(op);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (result != curr)
                {
                    return null;
                }
            }

            return result;
        }

        protected void SetFrameParameter(OlpUtilSetFrameParameterDelegate setter, TxFrame val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Compares with Equals on the first result, so the check follows COlpUtilWorkToolOrFrame's
        /// own equality. result cannot be null in the else branch, because null results return
        /// earlier.
        /// </summary>
        protected COlpUtilWorkToolOrFrame GetWorkToolOrFrameParameter(OlpUtilGetWorkToolOrFrameParameterDelegate getter)
        {
            COlpUtilWorkToolOrFrame result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                COlpUtilWorkToolOrFrame curr = getter(op);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (!result.Equals(curr))
                {
                    return null;
                }
            }

            return result;
        }

        protected void SetWorkToolOrFrameParameter(OlpUtilSetWorkToolOrFrameParameterDelegate setter, COlpUtilWorkToolOrFrame val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Same Equals-based loop for COlpUtilTxObject; it backs ActiveGun, SecondActiveGun and the
        /// servo-gun properties.
        /// </summary>
        protected COlpUtilTxObject GetOlpUtilObjParameter(OlpUtilGetOlpUtilObjParameterDelegate getter)
        {
            COlpUtilTxObject result = null;

            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                COlpUtilTxObject curr = getter(op);
                if (curr == null)
                {
                    return null;
                }

                if (result == null)
                {
                    result = curr;
                }
                else if (!result.Equals(curr))
                {
                    return null;
                }
            }

            return result;
        }

        protected void SetOlpUtilObjParameter(OlpUtilSetOlpUtilObjParameterDelegate setter, COlpUtilTxObject val)
        {
            foreach (COlpUtilRoboticOperation op in m_opList)
            {
                setter(op, val);
            }
        }

        /// <summary>
        /// Adapters: each private method reads or writes one property of a single operation and is
        /// passed as a delegate to the helpers above.
        /// </summary>
        private int GetGunNumber(COlpUtilRoboticOperation op)
        {
            return op.GunNumber;
        }

        private void SetGunNumber(COlpUtilRoboticOperation op, int val)
        {
            op.GunNumber = val;
        }

        private int GetSecondGunNumber(COlpUtilRoboticOperation op)
        {
            return op.SecondGunNumber;
        }

        private void SetSecondGunNumber(COlpUtilRoboticOperation op, int val)
        {
            op.SecondGunNumber = val;
        }

        // Bool
        private bool GetIsWeld(COlpUtilRoboticOperation op)
        {
            return op.IsWeld;
        }

        private bool GetIsSeam(COlpUtilRoboticOperation op)
        {
            return op.IsSeam;
        }
        private bool GetIsSeamStart(COlpUtilRoboticOperation op)
        {
            return op.IsSeamStart;
        }
        private bool GetIsSeamEnd(COlpUtilRoboticOperation op)
        {
            return op.IsSeamEnd;
        }
        private bool GetIsSeamMiddle(COlpUtilRoboticOperation op)
        {
            return op.IsSeamMiddle;
        }

        private bool GetIsHandling(COlpUtilRoboticOperation op)
        {
            return op.IsHandling;
        }

        private bool GetIsVia(COlpUtilRoboticOperation op)
        {
            return op.IsVia;
        }

        /// <summary>
        /// Returns op.IsRtcp; the aggregate IsRtcp property reads through this adapter.
        /// </summary>
        private bool GetIsMountedWorkpieceOperation(COlpUtilRoboticOperation op)
        {
            return op.IsRtcp;
        }

        private bool GetIsMotionTypeDefined(COlpUtilRoboticOperation op)
        {
            return op.IsRrsMotionTypeDefined;
        }

        // TxFrame
        private TxFrame GetRrsObjectFrame(COlpUtilRoboticOperation op)
        {
            return op.RrsObjectFrame;
        }

        private void SetRrsObjectFrame(COlpUtilRoboticOperation op, TxFrame val)
        {
            op.RrsObjectFrame = val;
        }

        private TxFrame GetRrsObjectOffsetFrame(COlpUtilRoboticOperation op)
        {
            return op.RrsObjectOffsetFrame;
        }

        private void SetRrsObjectOffsetFrame(COlpUtilRoboticOperation op, TxFrame val)
        {
            op.RrsObjectOffsetFrame = val;
        }

        private TxFrame GetRrsToolFrame(COlpUtilRoboticOperation op)
        {
            return op.RrsToolFrame;
        }

        private void SetRrsToolFrame(COlpUtilRoboticOperation op, TxFrame val)
        {
            op.RrsToolFrame = val;
        }

        private TxFrame GetMountedWorkpieceFrame(COlpUtilRoboticOperation op)
        {
            return op.MountedWorkpieceFrame;
        }

        private void SetMountedWorkpieceFrame(COlpUtilRoboticOperation op, TxFrame val)
        {
            op.MountedWorkpieceFrame = val;
        }

        /// <summary>
        /// Getter only, matching the read-only ExplicitMountedWorkpieceFrame property.
        /// </summary>
        private TxFrame GetExplicitMountedWorkpieceFrame(COlpUtilRoboticOperation op)
        {
            return op.ExplicitMountedWorkpieceFrame;
        }

        // COlpUtilWorkToolOrFrame
        private COlpUtilWorkToolOrFrame GetWorkToolOrRrsToolFrame(COlpUtilRoboticOperation op)
        {
            return op.WorkToolOrRrsToolFrame;
        }

        private void SetWorkToolOrRrsToolFrame(COlpUtilRoboticOperation op, COlpUtilWorkToolOrFrame val)
        {
            op.WorkToolOrRrsToolFrame = val;
        }

        private COlpUtilWorkToolOrFrame GetWorkToolOrMountedWorkpieceFrame(COlpUtilRoboticOperation op)
        {
            return op.WorkToolOrMountedWorkpieceFrame;
        }

        private void SetWorkToolOrMountedWorkpieceFrame(COlpUtilRoboticOperation op, COlpUtilWorkToolOrFrame val)
        {
            op.WorkToolOrMountedWorkpieceFrame = val;
        }

        // double
        private double GetRrsJointSpeed(COlpUtilRoboticOperation op)
        {
            return op.RrsJointSpeed;
        }

        private void SetRrsJointSpeed(COlpUtilRoboticOperation op, double val)
        {
            op.RrsJointSpeed = val;
        }

        private double GetRrsJointAcceleration(COlpUtilRoboticOperation op)
        {
            return op.RrsJointAcceleration;
        }

        private void SetRrsJointAcceleration(COlpUtilRoboticOperation op, double val)
        {
            op.RrsJointAcceleration = val;
        }

        private double GetRrsCartesianPositionSpeed(COlpUtilRoboticOperation op)
        {
            return op.RrsCartesianPositionSpeed;
        }

        private void SetRrsCartesianPositionSpeed(COlpUtilRoboticOperation op, double val)
        {
            op.RrsCartesianPositionSpeed = val;
        }

        private double GetRrsCartesianPositionAcceleration(COlpUtilRoboticOperation op)
        {
            return op.RrsCartesianPositionAcceleration;
        }

        private void SetRrsCartesianPositionAcceleration(COlpUtilRoboticOperation op, double val)
        {
            op.RrsCartesianPositionAcceleration = val;
        }

        private double GetRrsCartesianOrientationSpeed(COlpUtilRoboticOperation op)
        {
            return op.RrsCartesianOrientationSpeed;
        }

        private void SetRrsCartesianOrientationSpeed(COlpUtilRoboticOperation op, double val)
        {
            op.RrsCartesianOrientationSpeed = val;
        }

        private double GetRrsCartesianOrientationAcceleration(COlpUtilRoboticOperation op)
        {
            return op.RrsCartesianOrientationAcceleration;
        }

        private void SetRrsCartesianOrientationAcceleration(COlpUtilRoboticOperation op, double val)
        {
            op.RrsCartesianOrientationAcceleration = val;
        }

        private string GetRrsZoneName(COlpUtilRoboticOperation op)
        {
            return op.RrsZoneName;
        }

        private void SetRrsZoneName(COlpUtilRoboticOperation op, string val)
        {
            op.RrsZoneName = val;
        }

        private double GetRrsOverrideSpeed(COlpUtilRoboticOperation op)
        {
            return op.RrsOverrideSpeed;
        }

        private void SetRrsOverrideSpeed(COlpUtilRoboticOperation op, double val)
        {
            op.RrsOverrideSpeed = val;
        }

        private double GetRrsMotionTime(COlpUtilRoboticOperation op)
        {
            return op.RrsMotionTime;
        }

        private void SetRrsMotionTime(COlpUtilRoboticOperation op, double val)
        {
            op.RrsMotionTime = val;
        }

        private double GetRrsOverrideAcceleration(COlpUtilRoboticOperation op)
        {
            return op.RrsOverrideAcceleration;
        }

        private void SetRrsOverrideAcceleration(COlpUtilRoboticOperation op, double val)
        {
            op.RrsOverrideAcceleration = val;
        }

        private double GetRrsOverrideDeceleration(COlpUtilRoboticOperation op)
        {
            return op.RrsOverrideDeceleration;
        }

        private void SetRrsOverrideDeceleration(COlpUtilRoboticOperation op, double val)
        {
            op.RrsOverrideDeceleration = val;
        }

        // string
        private string GetRrsConfigString(COlpUtilRoboticOperation op)
        {
            return op.RrsConfigString;
        }

        private void SetRrsConfigString(COlpUtilRoboticOperation op, string val)
        {
            op.RrsConfigString = val;
        }

        private double GetSwTimeOnPt(COlpUtilRoboticOperation op)
        {
            return op.SwTimeOnPt;
        }

        private void SetSwTimeOnPt(COlpUtilRoboticOperation op, double val)
        {
            op.SwTimeOnPt = val;
        }

        private double GetSwWaitTime(COlpUtilRoboticOperation op)
        {
            return op.SwWaitTime;
        }

        private void SetSwWaitTime(COlpUtilRoboticOperation op, double val)
        {
            op.SwWaitTime = val;
        }

        // EnumOlpUtilBool
        private EnumOlpUtilBool GetSwGunWait(COlpUtilRoboticOperation op)
        {
            return op.SwGunWait;
        }

        private void SetSwGunWait(COlpUtilRoboticOperation op, EnumOlpUtilBool val)
        {
            op.SwGunWait = val;
        }

        private double GetSwGunPosition(COlpUtilRoboticOperation op)
        {
            return op.SwGunPosition;
        }

        private void SetSwGunPosition(COlpUtilRoboticOperation op, double val)
        {
            op.SwGunPosition = val;
        }

        // COlpUtilTxObject
        private COlpUtilTxObject GetActiveGun(COlpUtilRoboticOperation op)
        {
            return op.ActiveGun;
        }

        /// <summary>
        /// Casts with as, so a value that is not a COlpUtilGun is assigned to the operation as
        /// null.
        /// </summary>
        private void SetActiveGun(COlpUtilRoboticOperation op, COlpUtilTxObject gun)
        {
            op.ActiveGun = gun as COlpUtilGun;
        }

        private COlpUtilTxObject GetSecondActiveGun(COlpUtilRoboticOperation op)
        {
            return op.SecondActiveGun;
        }

        /// <summary>
        /// Same cast as SetActiveGun, applied to SecondActiveGun.
        /// </summary>
        private void SetSecondActiveGun(COlpUtilRoboticOperation op, COlpUtilTxObject gun)
        {
            op.SecondActiveGun = gun as COlpUtilGun;
        }

        private COlpUtilTxObject GetActiveServoGun(COlpUtilRoboticOperation op)
        {
            return op.ActiveServoGun;
        }

        private COlpUtilTxObject GetSecondActiveServoGun(COlpUtilRoboticOperation op)
        {
            return op.SecondActiveServoGun;
        }

        private bool GetIsActiveGunAServoGun(COlpUtilRoboticOperation op)
        {
            return op.IsActiveGunAServoGun;
        }

        private bool GetIsSecondActiveGunAServoGun(COlpUtilRoboticOperation op)
        {
            return op.IsSecondActiveGunAServoGun;
        }

        #endregion

        #region TxObjectList

        /// <summary>
        /// Gun counts are fixed at the int marker -99999 for the aggregate.
        /// </summary>
        public int NumberOfActiveGuns
        {
            get { return -99999; }
        }

        public int NumberOfActiveServoGuns
        {
            get { return -99999; }
        }

        /// <summary>
        /// Count used by the enumerator, returning 0 instead of throwing when the array is null.
        /// </summary>
        private int OperationsCount
        {
            get
            {
                if (m_opList == null)
                {
                    return 0;
                }

                return m_opList.Length;
            }
        }

        /// <summary>
        /// Bounds-checked access: returns null for a null array or an index outside 0..Length-1,
        /// for example -1 or Length.
        /// </summary>
        private COlpUtilRoboticOperation GetOperationAt(int idx)
        {
            if (m_opList == null || idx < 0 || idx >= m_opList.Length)
            {
                return null;
            }

            return m_opList[idx];
        }
        #endregion

        /// <summary>
        /// Index-based enumerator over the owning list. It reads OperationsCount and GetOperationAt
        /// at each step, so it always sees the owner's current array.
        /// </summary>
        public class COlpUtilRoboticOperationListEnumerator : IEnumerator
        {

            private COlpUtilRoboticOperationList m_opList;
            /// <summary>
            /// -1 is the position before the first element; MoveNext must be called once before
            /// Current yields an operation.
            /// </summary>
            private int m_currIdx = -1;

            public COlpUtilRoboticOperationListEnumerator(COlpUtilRoboticOperationList opList)
            {
                m_opList = opList;
                m_currIdx = -1;
            }

            /// <summary>
            /// Returns null instead of throwing, both before the first MoveNext and after the end.
            /// </summary>
            public object Current
            {
                get
                {
                    if (m_currIdx >= 0 && m_currIdx < m_opList.OperationsCount)
                    {
                        return m_opList.GetOperationAt(m_currIdx);
                    }

                    return null;
                }
            }

            /// <summary>
            /// Advances the index unconditionally, so repeated calls after the end keep increasing
            /// it and keep returning false. Example with 2 operations: indices 0 and 1 return true,
            /// and index 2 returns false.
            /// </summary>
            public bool MoveNext()
            {
                ++m_currIdx;
                if (m_currIdx < m_opList.OperationsCount)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Returns to the before-first position so the same instance can enumerate again.
            /// </summary>
            public void Reset()
            {
                m_currIdx = -1;
            }
        }

        /// <summary>
        /// Getter delegate signatures: one operation in, one value out, matching the private
        /// adapter methods passed to the protected helpers.
        /// </summary>
        protected delegate bool OlpUtilGetBoolParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate double OlpUtilGetDoubleParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate EnumOlpUtilBool OlpUtilGetEnumOlpUtilBoolParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate TxFrame OlpUtilGetFrameParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate int OlpUtilGetIntParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate ITxObject OlpUtilGetObjParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate COlpUtilTxObject OlpUtilGetOlpUtilObjParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate string OlpUtilGetStringParameterDelegate(COlpUtilRoboticOperation op);
        protected delegate COlpUtilWorkToolOrFrame OlpUtilGetWorkToolOrFrameParameterDelegate(COlpUtilRoboticOperation op);

        /// <summary>
        /// Setter delegate signatures: an operation and the value to store on it, matching the
        /// private Set* adapters.
        /// </summary>
        protected delegate void OlpUtilSetBoolParameterDelegate(COlpUtilRoboticOperation op, bool val);
        protected delegate void OlpUtilSetDoubleParameterDelegate(COlpUtilRoboticOperation op, double val);
        protected delegate void OlpUtilSetEnumOlpUtilBoolParameterDelegate(COlpUtilRoboticOperation op, EnumOlpUtilBool val);
        protected delegate void OlpUtilSetFrameParameterDelegate(COlpUtilRoboticOperation op, TxFrame val);
        protected delegate void OlpUtilSetIntParameterDelegate(COlpUtilRoboticOperation op, int val);
        protected delegate void OlpUtilSetObjParameterDelegate(COlpUtilRoboticOperation op, ITxObject val);
        protected delegate void OlpUtilSetOlpUtilObjParameterDelegate(COlpUtilRoboticOperation op, COlpUtilTxObject val);
        protected delegate void OlpUtilSetStringParameterDelegate(COlpUtilRoboticOperation op, string val);
        protected delegate void OlpUtilSetWorkToolOrFrameParameterDelegate(COlpUtilRoboticOperation op, COlpUtilWorkToolOrFrame val);
    }
}
