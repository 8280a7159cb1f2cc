/*
 * Presents the locations of several robots as one motion step behind the single-step interface
 * IOlpUtilSimulationStep. The constructor pairs each robot with its own location list and also
 * copies every location, robot by robot, into one flat list. Most getters scan that flat list and
 * return a value only when every location agrees on it. When a location has no value or the
 * locations disagree, they return a marker instead: BAD_DOUBLE_VAL, BAD_INT_VAL, null or an
 * UNDEFINED enum member. Setters write the same value to each location. Robotic-command edits go
 * only to the last location of the first robot, and typed helpers take small private adapter
 * methods as delegates so that each property is a one-line call.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Tecnomatix.Engineering;
using System.Diagnostics;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Abstract, so instances come from derived types through the two protected constructors. The
    /// robot list and each per-robot location list are kept by reference, while the flat list is
    /// built once in the constructor. A location that a caller later adds to a robot's list
    /// therefore shows up in GetRobotLocations and IsValid, but not in the agreement getters or the
    /// broadcasting setters, which use the flat list.
    /// </summary>
    public abstract class COlpUtilMultiRobotMotionStep : IOlpUtilSimulationStep
    {
        /// <summary>
        /// Pairs one robot with the ordered locations it visits in this step. Being a struct, it is
        /// copied whenever it is read out of m_lRobotToLocations, but every copy still refers to
        /// the same robot object and the same location list object, so edits to Locations are
        /// shared.
        /// </summary>
        struct tRobotAndLocations
        {
            public COlpUtilRobot Robot;
            public List<COlpUtilLocation> Locations;

            public tRobotAndLocations(COlpUtilRobot robot, List<COlpUtilLocation> locs)
            {
                this.Robot = robot;
                this.Locations = locs;
            }

            /// <summary>
            /// Last element of Locations. It throws ArgumentOutOfRangeException when the list is
            /// empty, so a robot read through this property needs at least one location.
            /// FirstRobotLocationWithCommands and SimNotifiedLocation both rely on it for robot 0.
            /// </summary>
            public COlpUtilLocation LastLocation
            {
                get
                {
                    return Locations[Locations.Count - 1];
                }
            }

        }

        /// <summary>
        /// Marker returned by the double getters when a location gives no value or the locations
        /// disagree. A location whose genuine value happens to equal this number is treated exactly
        /// like a missing value, because only exact equality with the constant is tested.
        /// </summary>
        private const double BAD_DOUBLE_VAL = -999999.270471;
        /// <summary>
        /// Integer counterpart of BAD_DOUBLE_VAL with the same meaning in the int getters.
        /// GetEnumOlpUtilOnOffParameter and GetEnumOlpUtilBoolParameter also test for it to detect
        /// the undefined case.
        /// </summary>
        private const int BAD_INT_VAL = -99999;

        /// <summary>
        /// One entry per robot, in the same order as m_lParticipantRobots. Entry 0 decides which
        /// location holds the step's commands.
        /// </summary>
        List<tRobotAndLocations> m_lRobotToLocations = new List<tRobotAndLocations>();
        List<COlpUtilRobot> m_lParticipantRobots;
        /// <summary>
        /// Every location of every robot in one list: robot 0's locations first, then robot 1's,
        /// and so on. It is the target of all agreement checks and broadcasting setters.
        /// </summary>
        COlpUtilLocationList m_lParticipantLocations;

        /// <summary>
        /// Throws COlpUtilInternalErrorException when the counts differ; for example, 2 robots and
        /// 3 location lists give the message "2 robots, 3 lists of locations". Equal counts are the
        /// only check made on the arguments.
        /// </summary>
        protected COlpUtilMultiRobotMotionStep(List<COlpUtilRobot> lParticipantRobots, List<List<COlpUtilLocation>> lLocList)
        {
            if (lLocList.Count != lParticipantRobots.Count)
            {
                throw (new COlpUtilInternalErrorException(string.Format("COlpUtilMultiRobotMotionStep constructor, wrong arguments : {0} robots, {1} lists of locations", lParticipantRobots.Count, lLocList.Count)));
            }

            m_lParticipantRobots = lParticipantRobots;
            m_lRobotToLocations.Clear();
            // The flat list is created from the first robot's App. With 0 robots and 0 lists the
            // count check passes, and this index then throws ArgumentOutOfRangeException, so at
            // least one robot is required.
            m_lParticipantLocations = new COlpUtilLocationList(lParticipantRobots[0].App);

            // Entry i pairs robot i with list i, so the flat list keeps robot order. For example,
            // robot A with locations a1 and a2 and robot B with b1 give the flat order a1, a2, b1.
            // GetLocationAt and AvailableCustomizedProcessTypes depend on this order.
            for (int i = 0; i < lParticipantRobots.Count; i++)
            {
                m_lRobotToLocations.Add(new tRobotAndLocations(lParticipantRobots[i], lLocList[i]));
                for (int j = 0; j < lLocList[i].Count; j++)
                {
                    m_lParticipantLocations.Add(lLocList[i][j], false);
                }
            }
        }

        /// <summary>
        /// Shares, not copies, the source step's three collections. Both steps then work on the
        /// same flat location list, robot list and pair list, so a change made through either step
        /// is visible through the other.
        /// </summary>
        protected COlpUtilMultiRobotMotionStep(COlpUtilMultiRobotMotionStep motionStep)
        {
            m_lParticipantRobots = motionStep.m_lParticipantRobots;
            m_lRobotToLocations = motionStep.m_lRobotToLocations;
            m_lParticipantLocations = motionStep.m_lParticipantLocations;
        }

        public COlpUtilLocationList ParticipantLocations
        {
            get
            {
                return m_lParticipantLocations;
            }
        }

        public List<COlpUtilRobot> ParticipantRobots
        {
            get
            {
                return m_lParticipantRobots;
            }
        }

        /// <summary>
        /// The command carrier of the whole step is the last location of the first robot.
        /// RoboticCommands, OlpCommandsCount and every command-editing method below go through it,
        /// so in this class only ClearCommands reaches other robots' locations.
        /// </summary>
        public COlpUtilLocation FirstRobotLocationWithCommands
        {
            get
            {
                // Fails with ArgumentOutOfRangeException when robot 0 has an empty location list,
                // because LastLocation indexes Count - 1.
                return m_lRobotToLocations[0].LastLocation;
            }
        }

        /// <summary>
        /// Linear search using Equals, where the first matching pair wins. When the robot is found,
        /// the result is that robot's own list object, not a copy. An unknown robot yields a new
        /// empty list rather than null, so callers can iterate the result without a null check.
        /// </summary>
        public List<COlpUtilLocation> GetRobotLocations(COlpUtilRobot robot)
        {
            foreach (tRobotAndLocations robotToLocations in m_lRobotToLocations)
            {
                if (robotToLocations.Robot.Equals(robot))
                    return robotToLocations.Locations;
            }

            return (new List<COlpUtilLocation>());
        }


        /// <summary>
        /// Index-based lookup by position in ParticipantRobots. An index outside 0..Count-1, such
        /// as -1 or 2 with two robots, returns null, unlike the robot overload, which returns an
        /// empty list. Inside the range it resolves the robot and reuses the search above.
        /// </summary>
        public List<COlpUtilLocation> GetRobotLocations(int robotIndexInOp)
        {
            if (robotIndexInOp < 0 || robotIndexInOp > ParticipantRobots.Count - 1)
            {
                return null;
            }
            COlpUtilRobot robot = ParticipantRobots[robotIndexInOp];
            return GetRobotLocations(robot);
        }


        /// <summary>
        /// True only when every location of every robot reports IsValid, and true when there are no
        /// locations at all. It walks the per-robot lists rather than the flat list, so locations
        /// added to a robot's list after construction are checked too.
        /// </summary>
        public bool IsValid()
        {
            foreach (tRobotAndLocations robotToLocations in m_lRobotToLocations)
            {
                foreach (COlpUtilLocation loc in robotToLocations.Locations)
                {
                    if (loc.IsValid() == false)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same location as FirstRobotLocationWithCommands, exposed only inside the assembly.
        /// </summary>
        internal COlpUtilLocation SimNotifiedLocation
        {
            get
            {
                return m_lRobotToLocations[0].LastLocation;
            }
        }

        /// <summary>
        /// Holds only the commands of the first robot's last location; commands stored on other
        /// robots' locations are not included.
        /// </summary>
        public COlpUtilRoboticCommand[] RoboticCommands
        {
            get
            {
                return FirstRobotLocationWithCommands.RoboticCommands;
            }
        }

        [Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.")]
        public TxObjectList Commands
        {
            get
            {
                return (new TxObjectList());
            }
        }

        /// <summary>
        /// Scans the flat list, so it is true when any location of any robot holds a command, even
        /// one that the command editors here never wrote to. An empty step gives false.
        /// </summary>
        public bool HasCommands
        {
            get
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    if(loc.HasCommands == true)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Clears commands on every location in the flat list, which is wider than the single
        /// location that the append and insert methods write to.
        /// </summary>
        public void ClearCommands()
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.ClearCommands();
            }
        }

        public COlpUtilRoboticCommand AppendCommand(string strCommand)
        {
            Debug.Assert(false);
            return null;
        }

        /// <summary>
        /// Forwarded unchanged to the first robot's last location; the returned command is whatever
        /// that location produces.
        /// </summary>
        public COlpUtilRoboticCommand AppendCommand(COlpUtilRoboticCommand command)
        {
            return FirstRobotLocationWithCommands.AppendCommand(command);
        }

        /// <summary>
        /// idx is a position in the command list of the first robot's last location. Bounds
        /// handling is left to that location, and the string overload's parsing is done there as
        /// well.
        /// </summary>
        public COlpUtilRoboticCommand InsertCommandAt(int idx, string strCommand)
        {
            return FirstRobotLocationWithCommands.InsertCommandAt(idx, strCommand);
        }

        public COlpUtilRoboticCommand InsertCommandAt(int idx, COlpUtilRoboticCommand oRoboticCommand)
        {
            return FirstRobotLocationWithCommands.InsertCommandAt(idx, oRoboticCommand);
        }

        /// <summary>
        /// The params arguments are passed through as one array to the same location's
        /// composite-command builder.
        /// </summary>
        public COlpUtilRoboticCommand AppendCompositeCommand(params Object[] args)
        {
            return FirstRobotLocationWithCommands.AppendCompositeCommand(args);
        }

        public COlpUtilRoboticCommand InsertCompositeCommandAt(int idx, params Object[] args)
        {
            return FirstRobotLocationWithCommands.InsertCompositeCommandAt(idx, args);
        }

        /// <summary>
        /// Takes the platform command type rather than the COlpUtilRoboticCommand wrapper, and
        /// passes it through to the first robot's last location.
        /// </summary>
        public void RemoveCommand(TxRoboticCommand command)
        {
            FirstRobotLocationWithCommands.RemoveCommand(command);
        }

        public void RemoveCommandAt(int idx)
        {
            FirstRobotLocationWithCommands.RemoveCommandAt(idx);
        }

        /// <summary>
        /// Moving a command up or down reorders commands only within that one location.
        /// </summary>
        public void MoveCommandUp(int idx)
        {
            FirstRobotLocationWithCommands.MoveCommandUp(idx);
        }



        /// <summary>
        /// The customized command name and its creation data go to the single command-carrying
        /// location, like the other command methods.
        /// </summary>
        public COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return FirstRobotLocationWithCommands.AppendCustomizedCommand(sCustomizedCommandName, oDataCommand);
        }

        public COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
        {
            return FirstRobotLocationWithCommands.InsertCustomizedCommandAt(idx, sCustomizedCommandName, oDataCommand);
        }

        public void MoveCommandDown(int idx)
        {
            FirstRobotLocationWithCommands.MoveCommandDown(idx);
        }

        /// <summary>
        /// The first participant robot stands for the whole step in single-robot callers. The
        /// constructor already fails for an empty robot list, so index 0 exists unless the shared
        /// list is emptied later.
        /// </summary>
        public COlpUtilRobot GetRobot()
        {
            return ParticipantRobots[0];
        }




        /// <summary>
        /// Agreement rule used by the double getters. The first value read becomes the candidate,
        /// and any location that returns the marker or a different value makes the whole result
        /// BAD_DOUBLE_VAL. For example, locations giving 20, 20, 20 return 20, while 20 then 25
        /// returns the marker at the second location. An empty list also returns the marker,
        /// because the candidate is never replaced. The comparison is exact, so 0.1 + 0.2 and 0.3
        /// do not agree.
        /// </summary>
        public double GetRrsFlybyParameter(int parameterNumber)
        {
            double doubleVal = BAD_DOUBLE_VAL;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double locDoubleVal = loc.GetRrsFlybyParameter(parameterNumber);
                if (locDoubleVal == BAD_DOUBLE_VAL)
                    return BAD_DOUBLE_VAL;

                if (doubleVal == BAD_DOUBLE_VAL)
                    doubleVal = locDoubleVal;
                else if (doubleVal != locDoubleVal)
                    return BAD_DOUBLE_VAL;

            }
            return doubleVal;
        }

        /// <summary>
        /// Writes val to each location in flat-list order. If one location throws, the locations
        /// before it already hold the new value and those after it keep the old one.
        /// </summary>
        public void SetRrsFlybyParameter(int parameterNumber, double val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetRrsFlybyParameter(parameterNumber, val);
            }
        }




        /// <summary>
        /// Removal is applied to every location of every robot, in the same order as the setters.
        /// </summary>
        public void RemoveRrsMotionType()
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.RemoveRrsMotionType();
            }
        }

        public void RemoveDownloadCoordType()
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.RemoveDownloadCoordType();
            }
        }

        public void RemoveSwGunWait()
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.RemoveSwGunWait();
            }
        }

        /// <summary>
        /// The same config and turn strings go to every location, whichever robot it belongs to.
        /// </summary>
        public void SetRobcadConfigAndTurn(string config, string turn)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetRobcadConfigAndTurn(config, turn);
            }
        }

        public int NumberOfActiveGuns
        {
            get
            {
                // Reads only the first location of robot 0 and does not check the other locations
                // for agreement. It throws ArgumentOutOfRangeException when that robot has no
                // locations, and NullReferenceException when there are no robots, because
                // GetRobotLocations(0) then returns null.
                return this.GetRobotLocations(0)[0].NumberOfActiveGuns;
            }
        }
        public int NumberOfActiveServoGuns
        {
            get
            {
                // Same source as NumberOfActiveGuns: robot 0's first location, whereas the
                // commands live on robot 0's last location.
                return this.GetRobotLocations(0)[0].NumberOfActiveServoGuns;
            }
        }
        public int PositionNumber
        {
            get
            {
                return BAD_INT_VAL;
            }
        }
        public int WeldPositionNumber
        {
            get
            {
                return BAD_INT_VAL;
            }
        }
        public int OlpCommandsCount
        {
            get
            {
                // Counts only the commands of the first robot's last location.
                return this.RoboticCommands.Length;
            }
        }
        public ITxOperation TxOperation
        {
            get
            {
                return null;
            }          
        }
        public bool IsWeld
        {
            get
            {
                // The plain bool getters use GetBoolParameter(delegate), a logical AND over all
                // locations. The result is true only if each location reports true, and true for
                // an empty list, so a step with one weld location and one non-weld location reads
                // false.
                return GetBoolParameter(GetIsWeld);
            }
           
        }
        public bool IsSeam
        {
            get
            {
                return GetBoolParameter(GetIsSeam);
            }
           
        }
        /// <summary>
        /// DEFAULT_MIDDLE means both "not yet seen" and "no agreement". The first value other than
        /// DEFAULT_MIDDLE is kept, and any DEFAULT_MIDDLE location or any differing value returns
        /// DEFAULT_MIDDLE. A step where every location really is DEFAULT_MIDDLE therefore reads the
        /// same as a mixed one. The property is virtual, so derived steps may replace both
        /// accessors.
        /// </summary>
        public virtual EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType
        {
            get
            {
                EnumOlpUtilContinuousProcessLocType val = EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilContinuousProcessLocType locVal = loc.ContinuousProcessLocType;
                    if (locVal == EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE)
                        return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;

                    if (val == EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE)
                        val = locVal;
                    else if (val != locVal)
                        return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;
                }
                return val;
            }
            set
            {
                // Writes the value to each location, DEFAULT_MIDDLE included.
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.ContinuousProcessLocType = value;
                }
            }
        }
        public bool IsSeamStart
        {
            get
            {
                return GetBoolParameter(GetIsSeamStart);
            }
           
        }
        public bool IsSeamEnd
        {
            get
            {
                return GetBoolParameter(GetIsSeamEnd);
            }
           
        }
        public bool IsSeamMiddle
        {
            get
            {
                return GetBoolParameter(GetIsSeamMiddle);
            }
           
        }
        public bool IsSeamSingle
        {
            get
            {
                return GetBoolParameter(GetIsSeamSingle);
            }
           
        }
        public bool IsHandling
        {
            get
            {
                return GetBoolParameter(GetIsHandling);
            }
           
        }
        public bool IsVia
        {
            get
            {
                return GetBoolParameter(GetIsVia);
            }
           
        }
        public bool IsCircularVia
        {
            get
            {
                return GetBoolParameter(GetIsCircularVia);
            }
           
        }
        public bool IsRtcp
        {
            get
            {
                return GetBoolParameter(GetIsRtcp);
            }
           
        }
        public bool IsRrsMotionTypeDefined
        {
            get
            {
                // True only when every location has a defined motion type and all of them share
                // it; see HaveSameRrsMotionType.
                return HaveSameRrsMotionType;
            }
        }
        public bool IsCustomized
        {
            get
            {
                // Same AND rule as the bool parameters: one non-customized location makes the step
                // read as not customized, and an empty list reads true.
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    if (loc.IsCustomized == false)
                        return false;
                }

                return true;
            }
        }
        public TxRRSMotionType RrsMotionType
        {
            get
            {
                // The getter is answered by the flat list object itself rather than by the
                // agreement loops of this class, while the setter writes the value to each
                // location one by one.
                return m_lParticipantLocations.RrsMotionType;
            }
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.RrsMotionType = value;
                }
            }
        }
        public TxFrame RrsObjectFrame
        {
            get
            {
                // Frames use GetFrameParameter, which returns null if any location has no frame or
                // if two frames differ under TxFrame's != operator.
                return (GetFrameParameter(GetRrsObjectFrame));
            }
            set
            {
                SetFrameParameter(SetRrsObjectFrame, value);
            }
        }
        public TxFrame RrsObjectOffsetFrame
        {
            get
            {
                return (GetFrameParameter(GetRrsObjectOffsetFrame));
            }
            set
            {
                SetFrameParameter(SetRrsObjectOffsetFrame, value);
            }
        }
        public TxFrame RrsToolFrame
        {
            get
            {
                return (GetFrameParameter(GetRrsToolFrame));
            }
            set
            {
                SetFrameParameter(SetRrsToolFrame, value);
            }
        }
        public TxFrame MountedWorkpieceFrame
        {
            get
            {
                return (GetFrameParameter(GetMountedWorkpieceFrame));
            }
            set
            {
                SetFrameParameter(SetMountedWorkpieceFrame, value);
            }
        }
        public TxFrame ExplicitMountedWorkpieceFrame
        {
            get
            {
                // Read-only, with only a getter adapter, and it uses the same null-on-disagreement
                // rule as the other frames.
                return (GetFrameParameter(GetExplicitMountedWorkpieceFrame));
            }
        }
        public TxRobotWorkTool WorkTool
        {
            get
            {
                // Agreement is decided by Guid, so two different TxRobotWorkTool instances with
                // equal Guid values count as the same tool, and the first location's instance is
                // returned. A null tool on any location, or an empty list, gives null.
                TxRobotWorkTool tool = null;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    TxRobotWorkTool locTool = loc.WorkTool;
                    if (locTool == null)
                        return null;

                    if (tool == null)
                        tool = locTool;
                    else if (tool.Guid != locTool.Guid)
                        return null;
                }
                return tool;
            }
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.WorkTool = value;
                }
            }
        }
        public COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
        {
            get
            {
                // Uses COlpUtilWorkToolOrFrame.Equals for agreement, unlike the frame properties,
                // which use !=.
                return GetWorkToolOrFrameParameter(GetWorkToolOrRrsToolFrame);
            }
            set
            {
                SetWorkToolOrFrameParameter(SetWorkToolOrRrsToolFrame, value);
            }
        }
        public COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
        {
            get
            {
                return GetWorkToolOrFrameParameter(GetWorkToolOrMountedWorkpieceFrame);
            }
            set
            {
                SetWorkToolOrFrameParameter(SetWorkToolOrMountedWorkpieceFrame, value);
            }
        }
        public double RrsJointSpeed
        {
            get
            {
                // The double properties go through GetDoubleParameter(delegate). A value is
                // returned only when every location gives the same number other than
                // BAD_DOUBLE_VAL; otherwise the result is that marker, as traced at
                // GetRrsFlybyParameter.
                return GetDoubleParameter(GetRrsJointSpeed);
            }
            set
            {
                SetDoubleParameter(SetRrsJointSpeed, value);
            }
        }
        public double RrsJointAcceleration
        {
            get
            {
                return GetDoubleParameter(GetRrsJointAcceleration);
            }
            set
            {
                SetDoubleParameter(SetRrsJointAcceleration, value);
            }
        }
        public double RrsCartesianPositionSpeed
        {
            get
            {
                return GetDoubleParameter(GetRrsCartesianPositionSpeed);
            }
            set
            {
                SetDoubleParameter(SetRrsCartesianPositionSpeed, value);
            }
        }
        public double RrsCartesianPositionAcceleration
        {
            get
            {
                return GetDoubleParameter(GetRrsCartesianPositionAcceleration);
            }
            set
            {
                SetDoubleParameter(SetRrsCartesianPositionAcceleration, value);
            }
        }
        public double RrsCartesianOrientationSpeed
        {
            get
            {
                return GetDoubleParameter(GetRrsCartesianOrientationSpeed);
            }
            set
            {
                SetDoubleParameter(SetRrsCartesianOrientationSpeed, value);
            }
        }
        public double RrsCartesianOrientationAcceleration
        {
            get
            {
                return GetDoubleParameter(GetRrsCartesianOrientationAcceleration);
            }
            set
            {
                SetDoubleParameter(SetRrsCartesianOrientationAcceleration, value);
            }
        }
        public string RrsZoneName
        {
            get
            {
                // String agreement uses C# string !=, which compares contents, so equal text held
                // in different instances still agrees. A null on any location, or an empty list,
                // gives null.
                return GetStringParameter(GetRrsZoneName);
            }
            set
            {
                SetStringParameter(SetRrsZoneName, value);
            }
        }
        public string CustomizedProcessType
        {
            get
            {
                return GetStringParameter(GetCustomizedProcessType);
            }
            set
            {
                SetStringParameter(SetCustomizedProcessType, value);
            }
        }
        public string[] AvailableCustomizedProcessTypes
        {
            get
            {
                // Starts from location 0 of the flat list; with no locations GetLocationAt returns
                // null, and so does the property.
                COlpUtilLocation loc = GetLocationAt(0);
                if (loc == null)
                    return null;

                string[] types = loc.AvailableCustomizedProcessTypes;
                if (types == null)
                    return null;

                // Folds each further location's list into the running result with
                // COlpUtilMisc.IntersectStringArrays, and stops with null as soon as a fold step
                // returns null.
                for (int i = 1; i < m_lParticipantLocations.Count; i++)
                {
                    loc = GetLocationAt(i);
                    types = COlpUtilMisc.IntersectStringArrays(types, loc.AvailableCustomizedProcessTypes);
                    if (types == null)
                        return null;
                }
                return types;
            }
        }
        public bool IsViaPaint
        {
            get
            {
                // The getter is an AND over the locations, and the setter writes the same bool to
                // each location through SetBoolParameter(delegate).
                return GetBoolParameter(GetIsViaPaint);
            }
            set
            {
                SetBoolParameter(SetIsViaPaint, value);
            }
        }
        public double RrsOverrideSpeed
        {
            get
            {
                return GetDoubleParameter(GetRrsOverrideSpeed);
            }
            set
            {
                SetDoubleParameter(SetRrsOverrideSpeed, value);
            }
        }
        public double RrsMotionTime
        {
            get
            {
                // Motion time follows the same exact-match rule as the other doubles, so locations
                // with 1.5 and 1.50001 give BAD_DOUBLE_VAL.
                return GetDoubleParameter(GetRrsMotionTime);
            }
            set
            {
                SetDoubleParameter(SetRrsMotionTime, value);
            }
        }
        public double RrsOverrideAcceleration
        {
            get
            {
                return GetDoubleParameter(GetRrsOverrideAcceleration);
            }
            set
            {
                SetDoubleParameter(SetRrsOverrideAcceleration, value);
            }
        }
        public double RrsOverrideDeceleration
        {
            get
            {
                return GetDoubleParameter(GetRrsOverrideDeceleration);
            }
            set
            {
                SetDoubleParameter(SetRrsOverrideDeceleration, value);
            }
        }
        public EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode
        {
            get
            {
                // Agreement pattern with UNDEFINED as both the start value and the disagreement
                // result. For example, LINEAR-like equal modes across all locations return that
                // mode, while any UNDEFINED location returns UNDEFINED at once.
                EnumOlpUtilRrsOrientationInterpolationMode mode = EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilRrsOrientationInterpolationMode locMode = loc.RrsOrientationInterpolationMode;
                    if (locMode == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;

                    if (mode == EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED)
                        mode = locMode;
                    else if (mode != locMode)
                        return EnumOlpUtilRrsOrientationInterpolationMode.UNDEFINED;
                }
                return mode;
            }
            set
            {
                // Any value, including UNDEFINED, is written unchanged to every location.
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.RrsOrientationInterpolationMode = value;
                }
            }
        }
        public double SwTimeOnPt
        {
            get
            {
                return GetDoubleParameter(GetSwTimeOnPt);
            }
            set
            {
                SetDoubleParameter(SetSwTimeOnPt, value);
            }
        }
        public double SwWeldTime
        {
            get
            {
                // Alias of SwTimeOnPt: reading or writing either property reads or writes the same
                // per-location value.
                return this.SwTimeOnPt;
            }
            set
            {
                this.SwTimeOnPt = value;
            }
        }
        public double SwWaitTime
        {
            get
            {
                return GetDoubleParameter(GetSwWaitTime);
            }
            set
            {
                SetDoubleParameter(SetSwWaitTime, value);
            }
        }
        public double SwCoolDownTime
        {
            get
            {
                // Alias of SwWaitTime, with the same agreement and broadcast behaviour.
                return this.SwWaitTime;
            }
            set
            {
                this.SwWaitTime = value;
            }
        }
        public EnumOlpUtilSwGunState SwGunState
        {
            get
            {
                // The first defined gun state becomes the candidate; an UNDEFINED location or a
                // second, different state returns UNDEFINED. For example, OPEN, OPEN gives OPEN,
                // while OPEN then another state gives UNDEFINED.
                EnumOlpUtilSwGunState state = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilSwGunState locState = loc.SwGunState;
                    if (locState == EnumOlpUtilSwGunState.UNDEFINED)
                        return EnumOlpUtilSwGunState.UNDEFINED;

                    if (state == EnumOlpUtilSwGunState.UNDEFINED)
                        state = locState;
                    else if (state != locState)
                        return EnumOlpUtilSwGunState.UNDEFINED;
                }
                return state;
            }
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.SwGunState = value;
                }
            }
        }
        public EnumOlpUtilSwGunState SecondSwGunState
        {
            get
            {
                // Second-gun counterpart of SwGunState, using the same rule on SecondSwGunState.
                EnumOlpUtilSwGunState state = EnumOlpUtilSwGunState.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilSwGunState locState = loc.SecondSwGunState;
                    if (locState == EnumOlpUtilSwGunState.UNDEFINED)
                        return EnumOlpUtilSwGunState.UNDEFINED;

                    if (state == EnumOlpUtilSwGunState.UNDEFINED)
                        state = locState;
                    else if (state != locState)
                        return EnumOlpUtilSwGunState.UNDEFINED;
                }
                return state;
            }
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.SecondSwGunState = value;
                }
            }
        }
        public EnumOlpUtilBool SwGunWait
        {
            get
            {
                // Resolves to the delegate overload of GetEnumOlpUtilBoolParameter, which compares
                // enum values directly; the string overload instead converts an agreed integer.
                return GetEnumOlpUtilBoolParameter(GetSwGunWait);
            }
            set
            {
                SetEnumOlpUtilBoolParameter(SetSwGunWait, value);
            }
        }
        public double SwGunPosition
        {
            get
            {
                return GetDoubleParameter(GetSwGunPosition);
            }
            set
            {
                SetDoubleParameter(SetSwGunPosition, value);
            }
        }
        public double RailValue
        {
            get
            {
                return GetDoubleParameter(GetRailValue);
            }
            set
            {
                SetDoubleParameter(SetRailValue, value);
            }
        }
        public double SwingArmValue
        {
            get
            {
                return GetDoubleParameter(GetSwingArmValue);
            }
            set
            {
                SetDoubleParameter(SetSwingArmValue, value);
            }
        }
        public double[] GantryValue
        {
            get
            {
                // Arrays agree through GetDoubleListParameter when they have the same length and
                // equal elements. The returned array is the object that the first location
                // returned.
                return GetDoubleListParameter(GetGantryValue);
            }
            set
            {
                SetDoubleListParameter(SetGantryValue, value);
            }
        }
        public int GunNumber
        {
            get
            {
                // The int properties go through GetIntParameter(delegate), with BAD_INT_VAL
                // marking a missing value or a disagreement; for example, gun numbers 1, 1 give 1,
                // while 1, 2 give BAD_INT_VAL.
                return GetIntParameter(GetGunNumber);
            }
            set
            {
                SetIntParameter(SetGunNumber, value);
            }
        }
        public int SecondGunNumber
        {
            get
            {
                return GetIntParameter(GetSecondGunNumber);
            }
            set
            {
                SetIntParameter(SetSecondGunNumber, value);
            }
        }
        public int PayloadNumber
        {
            get
            {
                return GetIntParameter(GetPayloadNumber);
            }
            set
            {
                SetIntParameter(SetPayloadNumber, value);
            }
        }
        public bool IsViaLocationWithGunMotion
        {
            get
            {
                return GetBoolParameter(GetIsViaLocationWithGunMotion);
            }
        }
        public COlpUtilGun ActiveGun
        {
            get
            {
                // Agreement uses COlpUtilTxObject.Equals. The 'as' cast turns an agreed object
                // that is not a COlpUtilGun into null, so null here can mean disagreement, absence
                // or a different type.
                return GetOlpUtilObjParameter(GetActiveGun) as COlpUtilGun;
            }
            set
            {
                // The adapter SetActiveGun casts back with 'as', so a value that is not a
                // COlpUtilGun reaches each location as null.
                SetOlpUtilObjParameter(SetActiveGun, value);
            }
        }
        public COlpUtilGun SecondActiveGun
        {
            get
            {
                return GetOlpUtilObjParameter(GetSecondActiveGun) as COlpUtilGun;
            }
            set
            {
                SetOlpUtilObjParameter(SetSecondActiveGun, value);
            }
        }
        public COlpUtilServoGun ActiveServoGun
        {
            get
            {
                // Read-only. The result is null when the locations disagree, when one has no servo
                // gun, or when the agreed object is not a COlpUtilServoGun.
                return GetOlpUtilObjParameter(GetActiveServoGun) as COlpUtilServoGun;
            }
        }
        public COlpUtilServoGun SecondActiveServoGun
        {
            get
            {
                return GetOlpUtilObjParameter(GetSecondActiveServoGun) as COlpUtilServoGun;
            }
        }
        public EnumOlpUtilGunType ActiveGunType
        {
            get
            {
                // Gun-type agreement with UNDEFINED as the marker; no setter is offered, so the
                // type follows from the guns assigned.
                EnumOlpUtilGunType type = EnumOlpUtilGunType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilGunType locType = loc.ActiveGunType;
                    if (locType == EnumOlpUtilGunType.UNDEFINED)
                        return EnumOlpUtilGunType.UNDEFINED;

                    if (type == EnumOlpUtilGunType.UNDEFINED)
                        type = locType;
                    else if (type != locType)
                        return EnumOlpUtilGunType.UNDEFINED;
                }
                return type;
            }
        }
        public EnumOlpUtilGunType SecondActiveGunType
        {
            get
            {
                EnumOlpUtilGunType type = EnumOlpUtilGunType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilGunType locType = loc.SecondActiveGunType;
                    if (locType == EnumOlpUtilGunType.UNDEFINED)
                        return EnumOlpUtilGunType.UNDEFINED;

                    if (type == EnumOlpUtilGunType.UNDEFINED)
                        type = locType;
                    else if (type != locType)
                        return EnumOlpUtilGunType.UNDEFINED;
                }
                return type;
            }
        }
        public bool IsActiveGunAServoGun
        {
            get
            {
                // AND over the locations: a single location whose active gun is not a servo gun
                // makes the step read false.
                return GetBoolParameter(GetIsActiveGunAServoGun);
            }
        }
        public bool IsSecondActiveGunAServoGun
        {
            get
            {
                return GetBoolParameter(GetIsSecondActiveGunAServoGun);
            }
        }

        public EnumOlpUtilDownloadCoordType DownloadCoordType
        {
            get
            {
                // Same UNDEFINED agreement pattern, applied to the download coordinate type.
                EnumOlpUtilDownloadCoordType coordType = EnumOlpUtilDownloadCoordType.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilDownloadCoordType locCoordType = loc.DownloadCoordType;
                    if (locCoordType == EnumOlpUtilDownloadCoordType.UNDEFINED)
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;

                    if (coordType == EnumOlpUtilDownloadCoordType.UNDEFINED)
                        coordType = locCoordType;
                    else if (coordType != locCoordType)
                        return EnumOlpUtilDownloadCoordType.UNDEFINED;
                }
                return coordType;
            }
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.DownloadCoordType = value;
                }
            }
        }
        public double ServoGunValue
        {
            get
            {
                // The servo gun values follow the double exact-match rule; DefServoGunValue and
                // DefServoGunDepartureValue below are fixed numbers, not readings from the
                // locations.
                return GetDoubleParameter(GetServoGunValue);
            }
            set
            {
                SetDoubleParameter(SetServoGunValue, value);
            }
        }
        public double SecondServoGunValue
        {
            get
            {
                return GetDoubleParameter(GetSecondServoGunValue);
            }
            set
            {
                SetDoubleParameter(SetSecondServoGunValue, value);
            }
        }
        public double ServoGunDepartureValue
        {
            get
            {
                return GetDoubleParameter(GetServoGunDepartureValue);
            }
            set
            {
                SetDoubleParameter(SetServoGunDepartureValue, value);
            }
        }
        public double SecondServoGunDepartureValue
        {
            get
            {
                return GetDoubleParameter(GetSecondServoGunDepartureValue);
            }
            set
            {
                SetDoubleParameter(SetSecondServoGunDepartureValue, value);
            }
        }

        public double[] Externals
        {
            get
            {
                // Arrays are compared with COlpUtilMath.AreDoubleArraysEqual, while GantryValue
                // compares element by element inline. A null on any location gives null, and the
                // array returned is the one the first location returned.
                double[] externals = null;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    double[] locExternals = loc.Externals;
                    if (locExternals == null)
                        return null;

                    if (externals == null)
                        externals = locExternals;
                    else if (! COlpUtilMath.AreDoubleArraysEqual(externals, locExternals))
                        return null;
                }

                return externals;
            }
            set
            {
                // The same array object is handed to every location.
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.Externals = value;
                }
            }
        }

        /// <summary>
        /// Write-only: the same TxPose object is assigned to each location, and there is no
        /// combined getter.
        /// </summary>
        public TxPose PoseTarget
        {
            set
            {
                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    loc.PoseTarget = value;
                }
            }
        }
        public string PoseTargetName
        {
            get
            {
                // Follows the same string agreement rule, so the step has a pose target name only
                // when every location reports the same non-null name.
                return GetStringParameter(GetPoseTargetName);
            }
        }
        public EnumOlpUtilProcess Process
        {
            get
            {
                // Process agreement with UNDEFINED as the marker. For example, two locations of
                // the same process return it, while one UNDEFINED location returns UNDEFINED.
                EnumOlpUtilProcess process = EnumOlpUtilProcess.UNDEFINED;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    EnumOlpUtilProcess locProcess = loc.Process;
                    if (locProcess == EnumOlpUtilProcess.UNDEFINED)
                        return EnumOlpUtilProcess.UNDEFINED;

                    if (process == EnumOlpUtilProcess.UNDEFINED)
                        process = locProcess;
                    else if (process != locProcess)
                        return EnumOlpUtilProcess.UNDEFINED;
                }
                return process;
            }
        }






        public double DefSwCoolDownTime
        {
            get
            {
                return (0d);
            }
        }
        public EnumOlpUtilSwGunState DefSwGunState
        {
            get
            {
                return (EnumOlpUtilSwGunState.OPEN);
            }
        }
        public EnumOlpUtilBool DefSwGunWait
        {
            get
            {
                return (EnumOlpUtilBool.FALSE);
            }
        }
        public double DefServoGunValue
        {
            get
            {
                return (0d);
            }
        }
        public double DefSwWeldTime
        {
            get
            {
                return (1d);
            }
        }
        public double DefServoGunDepartureValue
        {
            get
            {
                return (0d);
            }
        }

        /// <summary>
        /// The servo gun index is passed unchanged to each location, which decides how to handle an
        /// out-of-range idx.
        /// </summary>
        public void SetServoGunValue(int idx, double val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetServoGunValue(idx, val);
            }
        }

        /// <summary>
        /// Indexed form of the double agreement rule. For example, gun 0 reading 12.5 on every
        /// location returns 12.5, while 12.5 and 13 return BAD_DOUBLE_VAL.
        /// </summary>
        public double GetServoGunValue(int iServoGunIdx)
        {
            double servoGunVal = BAD_DOUBLE_VAL;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double locServoGunVal = loc.GetServoGunValue(iServoGunIdx);
                if (locServoGunVal == BAD_DOUBLE_VAL)
                    return BAD_DOUBLE_VAL;

                if (servoGunVal == BAD_DOUBLE_VAL)
                    servoGunVal = locServoGunVal;
                else if (servoGunVal != locServoGunVal)
                    return BAD_DOUBLE_VAL;

            }
            return servoGunVal;
        }

        public void SetServoGunDepartureValue(int idx, double val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetServoGunDepartureValue(idx, val);
            }
        }
        /// <summary>
        /// Each location receives the same device, joint and value, regardless of which robot it
        /// belongs to.
        /// </summary>
        public void SetExternal(ITxDevice device, TxJoint joint, double dVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetExternal(device, joint, dVal);
            }
        }

        /// <summary>
        /// Same indexed agreement rule, applied to departure values.
        /// </summary>
        public double GetServoGunDepartureValue(int iServoGunIdx)
        {
            double servoGunVal = BAD_DOUBLE_VAL;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double locServoGunVal = loc.GetServoGunDepartureValue(iServoGunIdx);
                if (locServoGunVal == BAD_DOUBLE_VAL)
                    return BAD_DOUBLE_VAL;

                if (servoGunVal == BAD_DOUBLE_VAL)
                    servoGunVal = locServoGunVal;
                else if (servoGunVal != locServoGunVal)
                    return BAD_DOUBLE_VAL;

            }
            return servoGunVal;
        }

        public bool IsCircularStart
        {
            get
            {
                // AND getter and broadcasting setter, like IsViaPaint.
                return GetBoolParameter(GetIsCircularStart);
            }
            set
            {
                SetBoolParameter(SetIsCircularStart, value);
            }

        }

        public TxObjectList AssignedParts
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// Name-based overloads ask each location for a parameter by its name and apply the same
        /// agreement rules as the delegate overloads below. Here a location answering null, an
        /// empty list or two different strings all give null.
        /// </summary>
        public string GetStringParameter(string parameterName)
        {
            string paramValue = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                string locParamValue = loc.GetStringParameter(parameterName);
                if (locParamValue == null)
                    return null;

                if (paramValue == null)
                    paramValue = locParamValue;
                else if (paramValue != locParamValue)
                    return null;

            }
            return paramValue;
        }

        public void SetStringParameter(string parameterName, string parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetStringParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Name-based double lookup. For example, "speed" reading 100, 100, 100 returns 100, while
        /// a location returning BAD_DOUBLE_VAL makes the whole result BAD_DOUBLE_VAL.
        /// </summary>
        public double GetDoubleParameter(string parameterName)
        {
            double paramValue = BAD_DOUBLE_VAL;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double locParamVal = loc.GetDoubleParameter(parameterName);
                if (locParamVal == BAD_DOUBLE_VAL)
                    return BAD_DOUBLE_VAL;

                if (paramValue == BAD_DOUBLE_VAL)
                    paramValue = locParamVal;
                else if (paramValue != locParamVal)
                    return BAD_DOUBLE_VAL;

            }
            return paramValue;
        }

        public void SetDoubleParameter(string parameterName, double parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetDoubleParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Name-based int lookup with BAD_INT_VAL as the marker; the On/Off and Bool enum readers
        /// below build on it.
        /// </summary>
        public int GetIntParameter(string parameterName)
        {
            int paramValue = BAD_INT_VAL;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                int locParamVal = loc.GetIntParameter(parameterName);
                if (locParamVal == BAD_INT_VAL)
                    return BAD_INT_VAL;

                if (paramValue == BAD_INT_VAL)
                    paramValue = locParamVal;
                else if (paramValue != locParamVal)
                    return BAD_INT_VAL;

            }
            return paramValue;
        }

        public void SetIntParameter(string parameterName, int parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetIntParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Logical AND over the locations: one location answering false returns false at once, and
        /// an empty list returns true.
        /// </summary>
        public bool GetBoolParameter(string parameterName)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                if (loc.GetBoolParameter(parameterName) == false)
                    return false;

            }
            return true;
        }

        public void SetBoolParameter(string parameterName, bool parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Built on GetIntParameter: the marker maps to UNDEFINED, a positive agreed value to ON,
        /// and zero or a negative one to OFF. For example, all locations 1 gives ON, all 0 gives
        /// OFF, and 1 with 0 disagree, so the result is UNDEFINED.
        /// </summary>
        public EnumOlpUtilOnOff GetEnumOlpUtilOnOffParameter(string parameterName)
        {
            int intVal = GetIntParameter(parameterName);
            if (intVal == BAD_INT_VAL)
                return EnumOlpUtilOnOff.UNDEFINED;

            if (intVal > 0)
                return EnumOlpUtilOnOff.ON;
            return EnumOlpUtilOnOff.OFF;
        }

        /// <summary>
        /// Conversion of the enum to each location's storage is left to the location.
        /// </summary>
        public void SetEnumOlpUtilOnOffParameter(string parameterName, EnumOlpUtilOnOff parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetEnumOlpUtilOnOffParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Zero maps to FALSE, and any other agreed integer, including negatives such as -1, maps
        /// to TRUE; the marker maps to UNDEFINED.
        /// </summary>
        public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
        {
            int intVal = GetIntParameter(parameterName);
            if (intVal == BAD_INT_VAL)
                return EnumOlpUtilBool.UNDEFINED;

            if (intVal == 0)
                return EnumOlpUtilBool.FALSE;
            return EnumOlpUtilBool.TRUE;
        }

        public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetEnumOlpUtilBoolParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Agreement uses != on the interface type ITxObject, which is a reference comparison, so
        /// only the same object instance agrees.
        /// </summary>
        public ITxObject GetObjParameter(string parameterName)
        {
            ITxObject paramValue = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                ITxObject locParamVal = loc.GetObjParameter(parameterName);
                if (locParamVal == null)
                    return null;

                if (paramValue == null)
                    paramValue = locParamVal;
                else if (paramValue != locParamVal)
                    return null;

            }
            return paramValue;
        }

        public void SetObjParameter(string parameterName, ITxObject parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetObjParameter(parameterName, parameterVal);
            }
        }

        /// <summary>
        /// Agreement uses TxTransformation's != operator; a null from any location, or an empty
        /// list, gives null.
        /// </summary>
        public TxTransformation GetTransformationParameter(string parameterName)
        {
            TxTransformation paramValue = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                TxTransformation locParamVal = loc.GetTransformationParameter(parameterName);
                if (locParamVal == null)
                    return null;

                if (paramValue == null)
                    paramValue = locParamVal;
                else if (paramValue != locParamVal)
                    return null;

            }
            return paramValue;
        }

        public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                loc.SetTransformationParameter(parameterName, parameterVal);
            }
        }

        public ArrayList Parameters
        {
            get
            {
                return (null);
            }
        }

        /// <summary>
        /// Internal alias of GetRobot, that is, the first participant robot.
        /// </summary>
        internal COlpUtilRobot Robot
        {
            get
            {
                return (GetRobot());
            }
        }





        /// <summary>
        /// Delegate-based AND. The private adapter methods near the end of the class are passed as
        /// the getter, which picks the location property to read.
        /// </summary>
        protected delegate bool OlpUtilGetBoolParameterDelegate(COlpUtilLocation loc);
        protected bool GetBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                if (getter(loc) == false)
                    return false;
            }

            return true;
        }

        protected delegate void OlpUtilSetBoolParameterDelegate(COlpUtilLocation loc, bool val);
        protected void SetBoolParameter(OlpUtilSetBoolParameterDelegate setter, bool val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Tells whether all locations hold the same bool, whatever its value: true, true gives
        /// true; false, false gives true; true, false gives false; and an empty list gives true.
        /// bHasVal marks that the first value has been taken, since bool has no spare value to act
        /// as a marker.
        /// </summary>
        protected bool HaveSameBoolParameter(OlpUtilGetBoolParameterDelegate getter)
        {
            bool bVal = false;
            bool bHasVal = false;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                if (bHasVal == false)
                {
                    bVal = getter(loc);
                    bHasVal = true;
                }
                else
                {
                    if (getter(loc) != bVal)
                        return false;
                }
            }
            return true;
        }

        protected delegate int OlpUtilGetIntParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Delegate form of the int rule: the first value other than BAD_INT_VAL is the candidate,
        /// and the marker or any different value ends the loop with BAD_INT_VAL.
        /// </summary>
        protected int GetIntParameter(OlpUtilGetIntParameterDelegate getter)
        {
            int iVal = BAD_INT_VAL;
            
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                int iLocVal = getter(loc);
                if (iLocVal == BAD_INT_VAL)
                    return BAD_INT_VAL;

                if (iVal == BAD_INT_VAL)
                    iVal = iLocVal;
                else if (iVal != iLocVal)
                    return BAD_INT_VAL;
            }
            return iVal;
        }

        protected delegate void OlpUtilSetIntParameterDelegate(COlpUtilLocation loc, int val);
        /// <summary>
        /// Broadcasts through the setter delegate in flat-list order.
        /// </summary>
        protected void SetIntParameter(OlpUtilSetIntParameterDelegate setter, int val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate double OlpUtilGetDoubleParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Delegate form of the double rule traced at GetRrsFlybyParameter.
        /// </summary>
        protected double GetDoubleParameter(OlpUtilGetDoubleParameterDelegate getter)
        {
            double val = BAD_DOUBLE_VAL;
            
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double locVal = getter(loc);
                if (locVal == BAD_DOUBLE_VAL)
                    return BAD_DOUBLE_VAL;

                if (val == BAD_DOUBLE_VAL)
                    val = locVal;
                else if (val != locVal)
                    return BAD_DOUBLE_VAL;
            }
            return val;
        }

        protected delegate void OlpUtilSetDoubleParameterDelegate(COlpUtilLocation loc, double val);
        protected void SetDoubleParameter(OlpUtilSetDoubleParameterDelegate setter, double val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }


        /// <summary>
        /// Retrieve a double array parameter.
        /// Parameter null => array null.
        /// </summary>
        protected delegate double[] OlpUtilGetDoubleListParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Arrays agree when they have the same length and each element compares equal with ==. For
        /// example, {1,2} and {1,2} agree, while {1,2} and {1,2,3} give null. Since NaN != NaN,
        /// arrays containing NaN never agree with each other.
        /// </summary>
        protected double[] GetDoubleListParameter(OlpUtilGetDoubleListParameterDelegate getter)
        {
            double[] dbl = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                double[] locDbl = getter(loc);
                if (locDbl == null)
                    return null;

                if (dbl == null)
                    dbl = locDbl;
                else
                {
                    if (dbl.Length != locDbl.Length)
                        return null;

                    for (int i = 0; i < dbl.Length; i++)
                    {
                        if (dbl[i] != locDbl[i])
                            return null;
                    }
                }
            }
            return dbl;
        }

        protected delegate void OlpUtilSetDoubleListParameterDelegate(COlpUtilLocation loc, double[] val);
        protected void SetDoubleListParameter(OlpUtilSetDoubleListParameterDelegate setter, double[] val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }


        protected delegate string OlpUtilGetStringParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// The delegate string rule matches the name-based one: string != compares contents, and
        /// null or disagreement gives null.
        /// </summary>
        protected string GetStringParameter(OlpUtilGetStringParameterDelegate getter)
        {
            string sVal = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                string sLocVal = getter(loc);
                if (sLocVal == null)
                    return null;

                if (sVal == null)
                    sVal = sLocVal;
                else if (sVal != sLocVal)
                    return null;
            }
            return sVal;
        }

        protected delegate void OlpUtilSetStringParameterDelegate(COlpUtilLocation loc, string val);
        protected void SetStringParameter(OlpUtilSetStringParameterDelegate setter, string val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate EnumOlpUtilOnOff OlpUtilGetEnumOlpUtilOnOffParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Compares the enum values directly, with UNDEFINED as the marker, unlike the name-based
        /// overload, which derives ON and OFF from an integer.
        /// </summary>
        protected EnumOlpUtilOnOff GetEnumOlpUtilOnOffParameter(OlpUtilGetEnumOlpUtilOnOffParameterDelegate getter)
        {
            EnumOlpUtilOnOff val = EnumOlpUtilOnOff.UNDEFINED;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                EnumOlpUtilOnOff locVal = getter(loc);
                if (locVal == EnumOlpUtilOnOff.UNDEFINED)
                    return EnumOlpUtilOnOff.UNDEFINED;

                if (val == EnumOlpUtilOnOff.UNDEFINED)
                    val = locVal;
                else if (val != locVal)
                    return EnumOlpUtilOnOff.UNDEFINED;
            }
            return val;
        }

        protected delegate void OlpUtilSetEnumOlpUtilOnOffParameterDelegate(COlpUtilLocation loc, EnumOlpUtilOnOff val);
        protected void SetEnumOlpUtilOnOffParameter(OlpUtilSetEnumOlpUtilOnOffParameterDelegate setter, EnumOlpUtilOnOff val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate EnumOlpUtilBool OlpUtilGetEnumOlpUtilBoolParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Same direct enum agreement for EnumOlpUtilBool, as used by SwGunWait.
        /// </summary>
        protected EnumOlpUtilBool GetEnumOlpUtilBoolParameter(OlpUtilGetEnumOlpUtilBoolParameterDelegate getter)
        {
            EnumOlpUtilBool val = EnumOlpUtilBool.UNDEFINED;
            
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                EnumOlpUtilBool locVal = getter(loc);
                if (locVal == EnumOlpUtilBool.UNDEFINED)
                    return EnumOlpUtilBool.UNDEFINED;

                if (val == EnumOlpUtilBool.UNDEFINED)
                    val = locVal;
                else if (val != locVal)
                    return EnumOlpUtilBool.UNDEFINED;
            }
            return val;
        }

        protected delegate void OlpUtilSetEnumOlpUtilBoolParameterDelegate(COlpUtilLocation loc, EnumOlpUtilBool val);
        protected void SetEnumOlpUtilBoolParameter(OlpUtilSetEnumOlpUtilBoolParameterDelegate setter, EnumOlpUtilBool val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate ITxObject OlpUtilGetObjParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Reference comparison through the interface type, like the name-based overload.
        /// </summary>
        protected ITxObject GetObjParameter(OlpUtilGetObjParameterDelegate getter)
        {
            ITxObject obj = null;
            
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                ITxObject locObj = getter(loc);
                if (locObj == null)
                    return null;

                if (obj == null)
                    obj = locObj;
                else if (obj != locObj)
                    return null;
            }
            return obj;
        }

        protected delegate void OlpUtilSetObjParameterDelegate(COlpUtilLocation loc, ITxObject val);
        protected void SetObjParameter(OlpUtilSetObjParameterDelegate setter, ITxObject val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate TxFrame OlpUtilGetFrameParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// A null frame on any location returns null immediately; otherwise frames must agree under
        /// TxFrame's != operator.
        /// </summary>
        protected TxFrame GetFrameParameter(OlpUtilGetFrameParameterDelegate getter)
        {
            TxFrame frame = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                TxFrame locFrame = getter(loc);
                if (locFrame == null)
                    return null;

                if (frame == null)
                    frame = locFrame;
                else if (frame != locFrame)
                    return null;
            }
            return frame;
        }

        protected delegate void OlpUtilSetFrameParameterDelegate(COlpUtilLocation loc, TxFrame val);
        protected void SetFrameParameter(OlpUtilSetFrameParameterDelegate setter, TxFrame val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate COlpUtilWorkToolOrFrame OlpUtilGetWorkToolOrFrameParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Agreement uses the Equals of COlpUtilWorkToolOrFrame, so the meaning of "same" is
        /// defined by that type.
        /// </summary>
        protected COlpUtilWorkToolOrFrame GetWorkToolOrFrameParameter(OlpUtilGetWorkToolOrFrameParameterDelegate getter)
        {
            COlpUtilWorkToolOrFrame tF = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                COlpUtilWorkToolOrFrame locTF = getter(loc);
                if (locTF == null)
                    return null;

                if (tF == null)
                    tF = locTF;
                else
                {
                    if (!tF.Equals(locTF))
                        return null;
                }

            }
            return tF;
        }

        protected delegate void OlpUtilSetWorkToolOrFrameParameterDelegate(COlpUtilLocation loc, COlpUtilWorkToolOrFrame val);
        protected void SetWorkToolOrFrameParameter(OlpUtilSetWorkToolOrFrameParameterDelegate setter, COlpUtilWorkToolOrFrame val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        protected delegate COlpUtilTxObject OlpUtilGetOlpUtilObjParameterDelegate(COlpUtilLocation loc);
        /// <summary>
        /// Uses COlpUtilTxObject.Equals; the typed public getters then narrow the result with 'as'.
        /// </summary>
        protected COlpUtilTxObject GetOlpUtilObjParameter(OlpUtilGetOlpUtilObjParameterDelegate getter)
        {
            COlpUtilTxObject obj = null;

            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                COlpUtilTxObject locObj = getter(loc);
                if (locObj == null)
                    return null;

                if (obj == null)
                    obj = locObj;
                else if (!obj.Equals(locObj))
                    return null;

            }
            return obj;
        }

        protected delegate void OlpUtilSetOlpUtilObjParameterDelegate(COlpUtilLocation loc, COlpUtilTxObject val);
        protected void SetOlpUtilObjParameter(OlpUtilSetOlpUtilObjParameterDelegate setter, COlpUtilTxObject val)
        {
            foreach (COlpUtilLocation loc in m_lParticipantLocations)
            {
                setter(loc, val);
            }
        }

        /// <summary>
        /// Private adapters that each read or write one location property. Their method groups
        /// convert to the protected delegate types above, which is how each public property tells
        /// the shared loop which field to use.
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

        private COlpUtilTxObject GetActiveGun(COlpUtilLocation loc)
        {
            return loc.ActiveGun;
        }
        /// <summary>
        /// Values that are not a COlpUtilGun reach the location as null because of the 'as' cast.
        /// </summary>
        private void SetActiveGun(COlpUtilLocation loc, COlpUtilTxObject gun)
        {
            loc.ActiveGun = gun as COlpUtilGun;
        }

        private COlpUtilTxObject GetSecondActiveGun(COlpUtilLocation loc)
        {
            return loc.SecondActiveGun;
        }
        /// <summary>
        /// Same 'as' narrowing for the second gun.
        /// </summary>
        private void SetSecondActiveGun(COlpUtilLocation loc, COlpUtilTxObject gun)
        {
            loc.SecondActiveGun = gun as COlpUtilGun;
        }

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
       


        /// <summary>
        /// TxRRSMotionType gets no marker value here, so bHasMotionType records whether motionType
        /// holds a real reading. MotionCart is only the initial value and is replaced before any
        /// comparison. A location without a defined type returns false, a later different type
        /// returns false, and an empty list returns true.
        /// </summary>
        private bool HaveSameRrsMotionType
        {
            get
            {
                TxRRSMotionType motionType = TxRRSMotionType.MotionCart;
                bool bHasMotionType = false;

                foreach (COlpUtilLocation loc in m_lParticipantLocations)
                {
                    if (loc.IsRrsMotionTypeDefined == false)
                        return false;

                    if (bHasMotionType == false)
                    {
                        motionType = loc.RrsMotionType;
                        bHasMotionType = true;
                    }
                    else
                    {
                        if (loc.RrsMotionType != motionType)
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Bounds-checked access to the flat list. A null list, a negative index or idx &gt;= Count
        /// returns null instead of throwing; for example, with 3 locations idx 3 gives null.
        /// </summary>
        private COlpUtilLocation GetLocationAt(int idx)
        {
            if (m_lParticipantLocations == null || (idx < 0) || (idx >= m_lParticipantLocations.Count))
            {
                return null;
            }
            return (m_lParticipantLocations[idx]);
        }
    }
}
