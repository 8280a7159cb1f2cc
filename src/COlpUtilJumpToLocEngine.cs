using System;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Jumps the robot of a location to that location: computes the robot pose of the location
    /// (taught pose or inverse kinematics, with the location's configuration), then sets the robot's
    /// TCP frame to the location's work tool, its external axes, conveyors, carrier robot, part holder robot
    /// and unsynchronized carrier joints to the values taught on the location, and the robot's joints to the pose.
    /// Also answers the inverse kinematic questions of the applications (check inverse, all inverse solutions).
    /// \endif
    public class COlpUtilJumpToLocEngine
    {
        private COlpUtilApplicationLayer m_app;
        private bool m_bRefreshDisplay;
        private TxRobotInverseData.TxInverseType m_inverseType = TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR;

        /// \if EnglishDoc
        /// \brief Creates the engine of an application; the display is refreshed after each jump.
        /// \param app the application layer that owns the engine (errors are reported through it)
        /// \endif
        public COlpUtilJumpToLocEngine(COlpUtilApplicationLayer app)
            : this(app, true)
        {
        }

        /// \if EnglishDoc
        /// \brief Creates the engine of an application.
        /// \param app the application layer that owns the engine (errors are reported through it)
        /// \param bRefreshDisplay true to refresh the display after each jump (false for applications
        /// that jump in the background, e.g. download, upload, simulation)
        /// \endif
        public COlpUtilJumpToLocEngine(COlpUtilApplicationLayer app, bool bRefreshDisplay)
        {
            m_app = app;
            m_bRefreshDisplay = bRefreshDisplay;
        }

        /// \if EnglishDoc
        /// \brief Kind of inverse solutions asked to the robot (see TxRobotInverseData).
        /// \endif
        public TxRobotInverseData.TxInverseType InverseType
        {
            get { return m_inverseType; }
            set { m_inverseType = value; }
        }

        /// \if EnglishDoc
        /// \brief Creates the jump data of a plain jump: taught pose and taught location used, work tool,
        /// system frames and external axes set, the location's configuration preferred but not forced.
        /// \endif
        public TxJumpToLocationData CreateDefaultJumpToLocationData()
        {
            TxJumpToLocationData data = new TxJumpToLocationData();
            data.UseTaughtPose = true;
            data.UseTaughtLocations = true;
            data.UseWorkToolAndSystemFrames = true;
            data.UseExternalAxes = true;
            data.ForceConfiguration = false;
            return data;
        }

        /// \if EnglishDoc
        /// \brief Jumps the robot to the location with the default jump data.
        /// \return true if the robot was moved to the location
        /// \endif
        public bool Jump(COlpUtilLocation loc)
        {
            TxJumpToLocationStatus status = Jump(loc, CreateDefaultJumpToLocationData());
            return status == TxJumpToLocationStatus.Success || status == TxJumpToLocationStatus.CouldNotReachConfiguration;
        }

        /// \if EnglishDoc
        /// \brief Jumps the robot to the location.
        /// \param loc the location
        /// \param data what the jump uses and sets (taught pose, work tool and frames, external axes, configuration)
        /// \return Success, CouldNotReachConfiguration if the robot reached the location in another configuration,
        /// Error if it can't reach it (the robot is not moved then)
        /// \endif
        public TxJumpToLocationStatus Jump(COlpUtilLocation loc, TxJumpToLocationData data)
        {
            if (loc == null)
            {
                return TxJumpToLocationStatus.Error;
            }
            if (data == null)
            {
                data = CreateDefaultJumpToLocationData();
            }

            COlpUtilRobot robot = loc.Robot;
            if (robot == null)
            {
                m_app.ReportError("LOCATION_NOT_ASSIGNED_TO_ANY_ROBOT", loc.Name);
                return TxJumpToLocationStatus.Error;
            }

            TxPoseData pose;
            TxJumpToLocationStatus status = CheckInverse(loc, data, out pose);
            if (pose == null)
            {
                return status;
            }

            if (data.UseWorkToolAndSystemFrames)
            {
                SetTCPF(loc, true);
            }
            if (data.UseExternalAxes)
            {
                SetExternalsAndConveyors(loc, true);
                SetCarrierRobotPosition(loc);
                SetPartHolderRobotPosition(loc);
            }
            SetUnsynchronizedCarrierJointsPosition(loc);

            robot.CurrentPose = pose;

            if (m_bRefreshDisplay)
            {
                TxApplication.RefreshDisplay();
            }
            return status;
        }

        /// \if EnglishDoc
        /// \brief Computes the robot pose of the location without moving the robot.
        /// \param loc the location
        /// \param data what the computation uses (see Jump)
        /// \param pose the pose reaching the location, null if there is none
        /// \return the status of the computation (see Jump)
        /// \endif
        public TxJumpToLocationStatus CheckInverse(COlpUtilLocation loc, TxJumpToLocationData data, out TxPoseData pose)
        {
            pose = null;
            if (loc == null || loc.Robot == null)
            {
                return TxJumpToLocationStatus.Error;
            }

            TxJumpToLocationStatus status;
            pose = loc.Robot.GetRobotPose(loc, loc.ConfigurationData, data, out status);
            if (pose == null && status == TxJumpToLocationStatus.Success)
            {
                status = TxJumpToLocationStatus.Error;
            }
            return status;
        }

        /// \if EnglishDoc
        /// \brief Returns all the inverse solutions (TxPoseData) of the location, inside and outside the joint limits,
        /// computed with the default jump data.
        /// \endif
        public ArrayList GetAllInverseSolutions(COlpUtilLocation loc)
        {
            return GetAllInverseSolutions(loc, CreateDefaultJumpToLocationData(), false);
        }

        /// \if EnglishDoc
        /// \brief Returns the inverse solutions (TxPoseData) of the location, in the order given by the robot
        /// for the current InverseType. The robot's position is left as it was.
        /// \param loc the location
        /// \param data what the computation uses (work tool and frames, external axes, taught location)
        /// \param bOnlyInsideLimits true to keep only the solutions inside the joint limits
        /// \return the solutions (empty when the location can't be reached)
        /// \endif
        public ArrayList GetAllInverseSolutions(COlpUtilLocation loc, TxJumpToLocationData data, bool bOnlyInsideLimits)
        {
            ArrayList solutions = new ArrayList();
            if (loc == null || loc.Robot == null)
            {
                return solutions;
            }
            if (data == null)
            {
                data = CreateDefaultJumpToLocationData();
            }

            COlpUtilRobot robot = loc.Robot;
            robot.StorePosition(false, true, true, true, loc.PartHolderRobot, true);
            try
            {
                if (data.UseExternalAxes)
                {
                    SetExternalsAndConveyors(loc, true);
                    SetCarrierRobotPosition(loc);
                    SetPartHolderRobotPosition(loc);
                }
                SetUnsynchronizedCarrierJointsPosition(loc);

                TxTransformation target = SetTCPFAndGetInverseTarget(loc, data);
                if (target == null)
                {
                    return solutions;
                }

                ArrayList allSolutions = robot.CalcInverseSolutions(new TxRobotInverseData(target, m_inverseType));
                if (allSolutions != null)
                {
                    foreach (TxPoseData solution in allSolutions)
                    {
                        if (!bOnlyInsideLimits || robot.IsPoseInsideLimits(solution))
                        {
                            solutions.Add(solution);
                        }
                    }
                }
            }
            catch (Exception)
            {
                solutions.Clear();
            }
            finally
            {
                robot.RestorePosition();
            }
            return solutions;
        }

        /// \if EnglishDoc
        /// \brief Computes the pose of the location from the robot's own inverse solutions, used when the
        /// controller's pose computation can't be used (no configuration, RTCP location, location not taught)
        /// or gives a pose outside the joint limits. The solution in the requested configuration and inside
        /// the joint limits is preferred, then one in the configuration, then one inside the limits.
        /// \param loc the location
        /// \param config the configuration to reach (null: any)
        /// \param data what the computation uses; with ForceConfiguration only the configuration is accepted
        /// \param status Success, CouldNotReachConfiguration or Error
        /// \return the pose, null if there is none
        /// \endif
        public TxPoseData GetInverseSolutionWorkaround(COlpUtilLocation loc, TxRobotConfigurationData config, TxJumpToLocationData data, out TxJumpToLocationStatus status)
        {
            status = TxJumpToLocationStatus.Error;
            ArrayList solutions = GetAllInverseSolutions(loc, data, false);
            if (solutions.Count == 0)
            {
                return null;
            }

            COlpUtilRobot robot = loc.Robot;
            TxPoseData bestPose = null;
            int nBestRank = int.MaxValue;
            foreach (TxPoseData solution in solutions)
            {
                bool bSameConfig = config == null || COlpUtilMisc.AreConfigDataEqual(config, robot.GetPoseConfiguration(solution));
                bool bInsideLimits = robot.IsPoseInsideLimits(solution);
                int nRank = (bSameConfig ? 0 : 2) + (bInsideLimits ? 0 : 1);
                if (nRank < nBestRank)
                {
                    nBestRank = nRank;
                    bestPose = solution;
                }
            }

            bool bBestSameConfig = nBestRank < 2;
            if (!bBestSameConfig && data != null && data.ForceConfiguration)
            {
                return null;
            }
            status = bBestSameConfig ? TxJumpToLocationStatus.Success : TxJumpToLocationStatus.CouldNotReachConfiguration;
            return bestPose;
        }

        /// \if EnglishDoc
        /// \brief Sets the robot's TCP frame on the TCP of the location's work tool (or RRS tool frame)
        /// when that tool is mounted on the robot flange. Nothing is done for RTCP locations or locations without tool.
        /// \param loc the location
        /// \param bSetTCPF false to leave the TCP frame where it is
        /// \endif
        public void SetTCPF(COlpUtilLocation loc, bool bSetTCPF)
        {
            if (!bSetTCPF || loc == null || loc.Robot == null || loc.IsRtcp)
            {
                return;
            }

            COlpUtilWorkToolOrFrame tool = loc.WorkToolOrRrsToolFrame;
            if (tool == null || !tool.IsAttachedToRobotFlange)
            {
                return;
            }

            TxTransformation tcp = tool.AbsoluteLocation;
            if (tcp != null)
            {
                loc.Robot.TCPF.AbsoluteLocation = tcp;
            }
        }

        /// \if EnglishDoc
        /// \brief Sets the conveyors of the robot to the positions taught on the location and,
        /// if asked, the robot's external axes to the location's external axes values.
        /// \param loc the location
        /// \param bSetExternals true to set the external axes too
        /// \return false if the location has no robot
        /// \endif
        public bool SetExternalsAndConveyors(COlpUtilLocation loc, bool bSetExternals)
        {
            if (loc == null || loc.Robot == null)
            {
                return false;
            }
            COlpUtilRobot robot = loc.Robot;

            if (bSetExternals)
            {
                TxRobotExternalAxisData[] externals = loc.TxLocation.RobotExternalAxesData;
                if (externals != null && externals.Length > 0)
                {
                    robot.ExternalAxesData = externals;
                }
            }

            if (robot.NumConveyors > 0)
            {
                foreach (COlpUtilConveyor conveyor in robot.Conveyors)
                {
                    double dPosition = loc.GetTeachedConveyorPosition(conveyor);
                    if (IsDefined(dPosition))
                    {
                        conveyor.CurrentPosition = dPosition;
                    }
                }
            }
            return true;
        }

        /// \if EnglishDoc
        /// \brief Sets the carrier robot of the location's robot to the pose and external axes taught on the location.
        /// \endif
        public void SetCarrierRobotPosition(COlpUtilLocation loc)
        {
            if (loc == null || loc.Robot == null || loc.Robot.CarrierRobot == null)
            {
                return;
            }
            COlpUtilRobot carrierRobot = loc.Robot.CarrierRobot;

            TxPoseData pose = loc.CarrierRobotTaughtPoseData;
            if (pose != null)
            {
                carrierRobot.CurrentPose = pose;
            }
            TxRobotExternalAxisData[] externals = loc.CarrierRobotTaughtExternalAxisData;
            if (externals != null)
            {
                carrierRobot.ExternalAxesData = externals;
            }
        }

        /// \if EnglishDoc
        /// \brief Sets the part holder robot of the location's operation to the pose and external axes taught on the location.
        /// \endif
        public void SetPartHolderRobotPosition(COlpUtilLocation loc)
        {
            if (loc == null)
            {
                return;
            }
            COlpUtilRobot partHolderRobot = loc.PartHolderRobot;
            if (partHolderRobot == null)
            {
                return;
            }

            TxPoseData pose = loc.PartHolderRobotTaughtPoseData;
            if (pose != null)
            {
                partHolderRobot.CurrentPose = pose;
            }
            TxRobotExternalAxisData[] externals = loc.PartHolderRobotTaughtExternalAxisData;
            if (externals != null)
            {
                partHolderRobot.ExternalAxesData = externals;
            }
        }

        /// \if EnglishDoc
        /// \brief Sets the carrier joints that are not synchronized with the robot to the values taught on the location.
        /// \endif
        public void SetUnsynchronizedCarrierJointsPosition(COlpUtilLocation loc)
        {
            if (loc == null || loc.Robot == null)
            {
                return;
            }
            List<TxJoint> joints = loc.Robot.UnsynchronisedCarrierJoints;
            if (joints == null || joints.Count == 0)
            {
                return;
            }

            List<double> values = loc.UnsynchronizedCarrierJointsTaugthValues;
            if (values != null && values.Count >= joints.Count)
            {
                loc.Robot.CurrentUnsynchronisedCarrierJointsValues = values;
            }
        }

        // Puts the robot's TCP frame where the inverse is computed from and returns the absolute target of that frame.
        // Absolute tool: the TCP frame is on the location's work tool and goes to the (taught) location.
        // RTCP: the location is carried by the robot; the TCP frame is put on it and goes to the remote tool.
        private TxTransformation SetTCPFAndGetInverseTarget(COlpUtilLocation loc, TxJumpToLocationData data)
        {
            COlpUtilRobot robot = loc.Robot;
            if (loc.IsRtcp)
            {
                COlpUtilWorkToolOrFrame remoteTool = loc.WorkToolOrMountedWorkpieceFrame;
                if (remoteTool == null || remoteTool.AbsoluteLocation == null)
                {
                    return null;
                }
                robot.TCPF.AbsoluteLocation = loc.AbsoluteLocation;
                return remoteTool.AbsoluteLocation;
            }

            if (data.UseWorkToolAndSystemFrames)
            {
                SetTCPF(loc, true);
            }
            return data.UseTaughtLocations ? loc.TeachedAbsoluteLocation : loc.AbsoluteLocation;
        }

        private static bool IsDefined(double dValue)
        {
            return dValue != COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
        }
    }
}
