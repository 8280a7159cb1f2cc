using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#region Using directives

using Tecnomatix.Engineering;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO.Compression;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Utilities;
using System.Resources;
using System.ComponentModel;

#endregion

namespace TxEuOlpUtil
{
    public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
    {
        #region Properties

        #endregion
        #region Public Methods

        #endregion
        #region Protected Methods
        /// <summary>
        /// Executes a robotic command
        /// </summary>
        /// <returns>The status of the command simulation</returns>
        protected virtual EnumOlpUtilSimulationStatus SimulateCommand()
        {
            string strDbgNote = m_currentSimulatedCommand.Text;
            bool m_bReportingPerformed = false;
            string strSimProgramView = m_currentSimulatedCommand.SimProgramView;

            List<tOlpUtilMessageOutput> lstMessageOutput = new List<tOlpUtilMessageOutput>();

            if (strSimProgramView != null) // A message can be reported only if the simulation view is set.
            {
                if (m_currentSimulatedCommand.ForceDebugNote)
                {
                    // The simProgramView was overridden to generate the Program View file without [INVALID]
                    // prefix. It should be treated as debug note, hence there is no need to report the
                    // this message but it is necessary to keep the simProgramView for the program.tec file.
                    if (!m_currentSimulatedCommand.IsNotifySimulationCommandFromDefaultController)
                    {
                        lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.DEBUG, strSimProgramView));
                    }
                    // else avoid reporting a program view message which is already shown by the default controller.
                }
                else if (m_currentSimulatedCommand.ForceSimProgramView)
                {
                    // The simProgramView was overridden to a special simulation command to insert into the simulation
                    // view, e.g., "# FINE", "# eaP", etc.
                    lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.SIMULATION, strSimProgramView));
                }
                else if (m_currentSimulatedCommand.ParentCustomizedCommand != null)
                {
                    if (m_currentSimulatedCommand.CustomizedSimulationLayerLineIndex == 0)
                    {
                        string strParentSimProgramView = m_currentSimulatedCommand.ParentCustomizedCommand.SimProgramView;
                        if (strParentSimProgramView != null)
                        {
                            lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.PROGRAM, strParentSimProgramView));
                        }
                    }

                    lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.SIMULATION, strSimProgramView));
                }
                else
                {
                    lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.PROGRAM, strSimProgramView));
                }
            }
            else if (m_currentSimulatedCommand.ParentCustomizedCommand != null || m_currentSimulatedCommand.ParentCustomizedLocation != null)
            {
                // The command is part of a customized simulation representation, thus the command should
                // break when it is reached.

                if (strDbgNote != null)
                {
                    lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.SIMULATION, strDbgNote));
                }
                else if (m_currentSimulatedCommand.ParentCustomizedCommand != null)
                {
                    string strParentSimProgramView = m_currentSimulatedCommand.ParentCustomizedCommand.SimProgramView;
                    if (strParentSimProgramView != null)
                    {
                        lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.PROGRAM, strParentSimProgramView));
                    }
                }
                m_bReportingPerformed = true;

            }
            else
            {
                if (strDbgNote != null && strDbgNote != "")
                {
                    lstMessageOutput.Add(new tOlpUtilMessageOutput(EnumOlpUtilMessageOutput.DEBUG, strDbgNote));
                }
            }

            if (strDbgNote == null)
            {
                // This is not an Olputil Command, so it does not create a motion. Simulating this command
                // may change the simulation location variables ("Must" and "Via").
                // Hence, don't move the robot to the MOP, rather just simulate the command and continue to 
                // simulate the next command.
                ReportAllMessages(lstMessageOutput);
                ArrayList cmdsAndCallbacks = new ArrayList();
                cmdsAndCallbacks.Add(m_currentSimulatedCommand);
                EnumOlpUtilSimulationStatus st = PerformActionAtLocation(m_currentSimulatedLoc, NotifyRoboticCommandExecutionStarted, cmdsAndCallbacks);

                if (m_currentBreakPoint != null)
                {
                    // No need to get the debug data since the command is on it's own.
                    m_currentBreakPointSimulationStep = m_currentSimulatedCommand;
                }

                if (!m_bReportingPerformed)
                {
                    // Report an error message for invalid commands with parameters for 4.13, Since for 
                    // 4.14 this invalid command in original format is being reported by the controller.
                    string strError = "";
                    if (strSimProgramView != null)
                    {
                        strError = strSimProgramView.Substring("[Invalid] ".Length);
                    }
                    ReportError("INVALID_ROBOTIC_COMMAND_PARAM", new object[] { strError });
                }
                return st;

            }
            if (strDbgNote.Contains("${ActiveGun}"))
            {
                m_currentSimulatedCommand.SetSimKeyword("${ActiveGun}", (COlpUtilTxObject)m_commandExecutor.GetActiveGun(m_currentSimulatedLoc));
            }
            if (strDbgNote.Contains("${Robot}"))
            {
                m_currentSimulatedCommand.SetSimKeyword("${Robot}", (COlpUtilTxObject)RobotSystem.Robot);
            }

            if (strDbgNote.Contains("${ActiveGunMainJoint}"))
            {
                COlpUtilKinematicGunWithMainJoint kinGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null)
                {
                    m_currentSimulatedCommand.SetSimKeyword("${ActiveGunMainJoint}", kinGun.MainJoint);
                }
                else
                {
                    COlpUtilPaintGun paintGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilPaintGun;

                    if (paintGun != null && paintGun.MainJoint != null)
                    {
                        m_currentSimulatedCommand.SetSimKeyword("${ActiveGunMainJoint}", paintGun.MainJoint);
                    }
                    else
                    {
                        m_currentSimulatedCommand.SetSimKeyword("${ActiveGunMainJoint}", String.Empty);
                    }
                }
            }
            if (strDbgNote.Contains("${ActiveGunBalancingJoint}"))
            {
                COlpUtilKinematicGunWithMainJoint kinGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null)
                {
                    m_currentSimulatedCommand.SetSimKeyword("${ActiveGunBalancingJoint}", kinGun.FirstBalancingJoint);
                }
                else
                {
                    m_currentSimulatedCommand.SetSimKeyword("${ActiveGunBalancingJoint}", String.Empty);
                }
            }

            if (strDbgNote.Contains("${ActiveGripper}"))
            {
                m_currentSimulatedCommand.SetSimKeyword("${ActiveGripper}", m_commandExecutor.GetActiveGripper(m_currentSimulatedLoc));
            }

            Match match = (COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_GUN_BY_NUM).Match(strDbgNote);
            
            if (match != null && match.Success)
            {
                int nAppParam = COlpUtilMisc.StringToInt(match.Groups[1].Value);
                m_currentSimulatedCommand.SetSimKeyword(match.Value, (COlpUtilTxObject)RobotSystem.Robot.GetGunFromNumber(nAppParam));
            }

            match = COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_GUN_MAIN_JOINT_BY_NUM.Match(strDbgNote);
            if (match != null && match.Success)
            {
                int nAppParam = COlpUtilMisc.StringToInt(match.Groups[1].Value);
                COlpUtilKinematicGunWithMainJoint kinGun = RobotSystem.Robot.GetGunFromNumber(nAppParam) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null)
                {
                    m_currentSimulatedCommand.SetSimKeyword(match.Value, kinGun.MainJoint);
                }
                else
                {
                    COlpUtilPaintGun paintGun = RobotSystem.Robot.GetGunFromNumber(nAppParam) as COlpUtilPaintGun;

                    if (paintGun != null && paintGun.MainJoint != null)
                    {
                        m_currentSimulatedCommand.SetSimKeyword(match.Value, paintGun.MainJoint);
                    }
                    else
                    {
                        m_currentSimulatedCommand.SetSimKeyword(match.Value, String.Empty);
                    }
                }
            }

            match = (COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_GUN_BY_NUM_AND_PROC).Match(strDbgNote);
            if (match != null && match.Success)
            {
                int nAppParam = COlpUtilMisc.StringToInt(match.Groups[2].Value);
                String processType = match.Groups[1].Value;
                m_currentSimulatedCommand.SetSimKeyword(match.Value, (COlpUtilTxObject)RobotSystem.Robot.GetGunFromNumberAndProcess(processType, nAppParam));
            }

            match = COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_GUN_MAIN_JOINT_BY_NUM_AND_PROC.Match(strDbgNote);
            if (match != null && match.Success)
            {
                int nAppParam = COlpUtilMisc.StringToInt(match.Groups[2].Value);
                String processType = match.Groups[1].Value;

                COlpUtilKinematicGunWithMainJoint kinGun = RobotSystem.Robot.GetGunFromNumberAndProcess(processType, nAppParam) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null)
                {
                    m_currentSimulatedCommand.SetSimKeyword(match.Value, kinGun.MainJoint);
                }
                else
                {
                    COlpUtilPaintGun paintGun =
                        RobotSystem.Robot.GetGunFromNumberAndProcess(processType, nAppParam) as COlpUtilPaintGun;

                    if (paintGun != null && paintGun.MainJoint != null)
                    {
                        m_currentSimulatedCommand.SetSimKeyword(match.Value, paintGun.MainJoint);
                    }
                    else
                    {
                        m_currentSimulatedCommand.SetSimKeyword(match.Value, String.Empty);
                    }
                }
            }

            match = (COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_ACTIVE_GUN_MAIN_JOINT_VALUE).Match(strDbgNote);
            if (match != null && match.Success)
            {
                double dValue = -999999.270471;//return value indicates there is no active gun for virtual robot
                COlpUtilKinematicGunWithMainJoint kinGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null && kinGun.MainJoint != null)
                {
                    string strMainJointType = match.Groups[1].Value;
                    dValue = kinGun.GetMainJointValue(strMainJointType);
                    if (kinGun.MainJoint.Type == TxJoint.TxJointType.Rotational)
                    {
                        dValue = COlpUtilMath.RadToDeg(dValue);
                    }
                }
                m_currentSimulatedCommand.SetSimKeyword(match.Value, dValue);
            }

            match = (COlpUtilRoboticCommand.C_REGEX_SIM_KEYWORD_ACTIVE_GUN_BALANCING_JOINT_VALUE).Match(strDbgNote);
            if (match != null && match.Success)
            {
                double dValue = -999999.270471;//return value indicates there is no balancing joint for active gun
                COlpUtilKinematicGunWithMainJoint kinGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null && kinGun.FirstBalancingJoint != null)
                {
                    string strMainJointType = match.Groups[1].Value;
                    dValue = kinGun.GetFirstBalancingJointValue(strMainJointType);
                    if (kinGun.FirstBalancingJoint.Type == TxJoint.TxJointType.Rotational)
                    {
                        dValue = COlpUtilMath.RadToDeg(dValue);
                    }
                }
                m_currentSimulatedCommand.SetSimKeyword(match.Value, dValue);
            }

            // Robot TCPF. Assuming robot is not a station reference.
            if (strDbgNote.Contains("${Robot.Tcpf.X}") ||
                strDbgNote.Contains("${Robot.Tcpf.Y}") ||
                strDbgNote.Contains("${Robot.Tcpf.Z}") ||
                strDbgNote.Contains("${Robot.Tcpf.RPY_RX}") ||
                strDbgNote.Contains("${Robot.Tcpf.RPY_RY}") ||
                strDbgNote.Contains("${Robot.Tcpf.RPY_RZ}"))
            {
                TxTransformation tfTcpf = RobotSystem.TCPF.AbsoluteLocation;
                // The reframing location may be empty thus m_currentSimulatedLoc may be null!
                COlpUtilWorkToolOrFrame workSys = new COlpUtilWorkToolOrFrame(RobotSystem.Robot, RobotSystem.RrsWorldFrame);
                if (m_currentSimulatedLoc != null)
                {
                    workSys = m_currentSimulatedLoc.ReframeForCoords;
                }
                TxTransformation tfCurrent = COlpUtilMath.GetRelativeTransformation(workSys.AbsoluteLocation, tfTcpf);
                TxVector tCurrent = tfCurrent.Translation;
                TxVector vCurrent = COlpUtilMath.RadToDeg(tfCurrent.RotationRPY_XYZ);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.X}", tCurrent.X);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.Y}", tCurrent.Y);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.Z}", tCurrent.Z);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.RPY_RX}", vCurrent.X);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.RPY_RY}", vCurrent.Y);
                m_currentSimulatedCommand.SetSimKeyword("${Robot.Tcpf.RPY_RZ}", vCurrent.Z);
            }

            if (RobotSystem.Robot != null && strDbgNote.Contains("${Robot.Ext"))
            {
                TxObjectList extAxes = RobotSystem.Robot.ExternalAxes;
                TxJoint.TxJointType[] extJointTypes = RobotSystem.Robot.ExternalAxesJointTypes;

                for (int i = 1; i <= RobotSystem.Robot.NumExtAxes; i++)
                {
                    string simKeyword = string.Format("${{Robot.Ext{0}}}", i);
                    if (strDbgNote.Contains(simKeyword))
                    {
                        if (extAxes != null && extAxes.Count >= i && extAxes[i - 1] is TxJoint)
                        {
                            double value = (extAxes[i - 1] as TxJoint).CurrentValue;
                            if (extJointTypes[i - 1] == TxJoint.TxJointType.Rotational)
                            {
                                value = COlpUtilMath.RadToDeg(value);
                            }
                            m_currentSimulatedCommand.SetSimKeyword(simKeyword, value);
                        }
                    }
                }
            }

            if (RobotSystem.Robot != null && strDbgNote.Contains("${Robot.J"))
            {
                List<TxJoint.TxJointType> lJointTypes = RobotSystem.RobotJointTypes;
                TxPoseData robotJoints = RobotSystem.CurrentPose;

                for (int i = 1; i <= RobotSystem.Robot.NumAxes; i++)
                {
                    string simKeyword = string.Format("${{Robot.J{0}}}", i);
                    if (strDbgNote.Contains(simKeyword))
                    {
                        if (robotJoints != null && robotJoints.JointValues != null && robotJoints.JointValues.Count >= i)
                        {
                            double value = (double)robotJoints.JointValues[i - 1];
                            if (lJointTypes[i - 1] == TxJoint.TxJointType.Rotational)
                            {
                                value = COlpUtilMath.RadToDeg(value);
                            }
                            m_currentSimulatedCommand.SetSimKeyword(simKeyword, value);
                        }
                    }
                }
            }

            if (strDbgNote.Contains("${ConveyorPositionSignal}"))
            {
                string strPrivateName = null;
                COlpUtilConveyor conv = RobotSystem.Robot.FirstConveyor;
                if (conv != null)
                {
                    TxPlcToRobotSignal sig = RobotSystem.Robot.GetConveyorPositionSignal(conv);
                    if (sig != null)
                    {
                        strPrivateName = COlpUtilMisc.GetSignalPrivateName(sig);
                    }
                }

                m_currentSimulatedCommand.SetSimKeyword("${ConveyorPositionSignal}", strPrivateName);
            }

            if (strDbgNote.Contains("${IsActiveGunTypeX}"))
            {
                COlpUtilKinematicGunWithMainJoint kinGun = m_commandExecutor.GetActiveGun(m_currentSimulatedLoc) as COlpUtilKinematicGunWithMainJoint;
                if (kinGun != null)
                {
                    m_currentSimulatedCommand.SetSimKeyword("${IsActiveGunTypeX}", kinGun.IsXGun);
                }
                else
                {
                    m_currentSimulatedCommand.SetSimKeyword("${IsActiveGunTypeX}", String.Empty);
                }

            }

            if (IsOlpDebuggerActive)
            {
                EnumOlpUtilSimulationStatus stDebugStatus = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                ArrayList cmdsAndCallbacks = new ArrayList();
                cmdsAndCallbacks.Add(m_currentSimulatedCommand);

                switch (CommandExecutor.GetCommandSimulationMode(m_currentSimulatedCommand))
                {
                    case EnumOlpUtilCommandSimulationMode.DURING_PRECALCULATION:
                        stDebugStatus = NotifyRoboticCommandExecutionStarted(m_currentSimulatedLoc, cmdsAndCallbacks);
                        break;
                    case EnumOlpUtilCommandSimulationMode.AT_LOCATION:
                        stDebugStatus = PerformActionAtLocation(m_currentSimulatedLoc,
                            NotifyRoboticCommandExecutionStarted, cmdsAndCallbacks);
                        break;
                    case EnumOlpUtilCommandSimulationMode.AFTER_FULL_ARRIVAL:
                        stDebugStatus = PerformActionAfterFullArrival(m_currentSimulatedLoc,
                            NotifyRoboticCommandExecutionStarted, cmdsAndCallbacks);

                        if (m_currentBreakPoint == null &&
                            stDebugStatus == EnumOlpUtilSimulationStatus.WAIT_CALLBACK)
                        {
                            //The robotic command self steps
                            CurrentLocationsAndCommandsTraverser.Rewind(1);
                        }
                        break;
                }

                if (m_currentBreakPoint != null)
                {
                    m_currentBreakPointSimulationStep = m_currentSimulatedCommand;
                }

                //the debugger will notify the completion of the command
                if (m_currentBreakPoint != null || stDebugStatus == EnumOlpUtilSimulationStatus.WAIT_CALLBACK)
                {
                    ReportAllMessages(lstMessageOutput);
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
            }

            ReportAllMessages(lstMessageOutput);

            //Execute the command, return command status indicating whether the command completed or scheduled to a later point
            return m_commandExecutor.Simulate(m_currentSimulatedLoc, m_currentSimulatedCommand);
        }

        protected virtual void OnOpenPaintTriggerReached(COlpUtilPaintTrigger trigger, COlpUtilLocation loc, COlpUtilPaintGun paintGun)
        {
            m_commandExecutor.OpenPaintGun(paintGun, loc.IsRtcp);
        }
        protected virtual void OnClosePaintTriggerReached(COlpUtilPaintTrigger trigger, COlpUtilLocation loc, COlpUtilPaintGun paintGun)
        {
            m_commandExecutor.ClosePaintGun(paintGun, loc.IsRtcp);
        }

        protected virtual void OnChangeBrushTriggerReached(COlpUtilPaintTrigger trigger, COlpUtilLocation loc, COlpUtilPaintGun paintGun)
        {
            m_commandExecutor.ChangePaintBrush(paintGun, trigger.BrushName, loc.IsRtcp);
        }

        protected virtual void InitControllerSpecificMessages()
        {

        }

        /// <summary>
        /// Returns concrete implementation of the command executor used when traversing the locations.
        /// </summary>
        /// <returns>the command executor to be used</returns>
        protected virtual COlpUtilDefaultCommandExecutor CreateCommandExecutor()
        {
            return new COlpUtilDefaultCommandExecutor(this);
        }

        /// <summary>
        /// Simulate a location, starting from start of details
        /// anything that has to do with motion apart from wait motion end
        /// Simulative means in case that the macro actually creates the end file
        /// there is nothing to worry about
        /// </summary>
        /// <param name="bWaitReached">Indications whether to wait until the location reached notification or not.</param>
        /// <returns>Status indicating whether the location was simulated or not</returns>
        public virtual EnumOlpUtilSimulationStatus SimulateLocation(EnumOlpUtilBool bWaitReached)
        {

            EnumOlpUtilSimulationStatus stLocSimulation = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            if (m_robotSystem.ParentMultiRobotSystem != null && m_currentSimulatedLoc.IsMultiRobotSynchronized)
            {
                stLocSimulation = CommandExecutor.SimulateRobotSynchronization(m_currentSimulatedLoc);
            }


            try
            {
                // Since MOP is not part of sim keywords we should initialize the MOP motion params handler at this point
                MopMotionParamsHandler.Init(m_currentSimulatedLoc);

                // Set frames
                MopMotionParamsHandler.SetFrames();

                // Get MOP motion parameters based on location parameters.
                TxRoboticLocationOperationMotionParameters motionParams = MopMotionParamsHandler.GetMotionParams(false);

                if (m_currentCircViaLoc != null)
                {
                    motionParams.SetCircularViaLocation(m_currentCircViaLoc.TxLocation);
                }

                // Set flag of current sim location being forced to full arrival, to false.
                m_currentSimulatedLocForcedToFullArrival = false;

                // Start MOP simulation of motion.
                MopEngineServices.StartMotionToTarget(motionParams);

                if (bWaitReached == EnumOlpUtilBool.TRUE)
                {
                    TxRobotTargetReachAccuracy accuracy = TxRobotTargetReachAccuracy.WithFullArrival;

                    if (m_mopMotionParamsHandler.CurrFlyByMode)
                    {
                        accuracy = TxRobotTargetReachAccuracy.WithFlyBy;
                    }
                    RegisterToLocationReachedNotification(accuracy, null,   //No extra data
                        null); //No callback
                    stLocSimulation = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
            }
            catch (Exception exception)
            {
                Exception defExc = exception as TxUnknownErrorException;
                if (defExc != null)
                {
                    ReportError("FAILED_TO_START_MOTION_WITHOUT_EXCEPTION_MESSAGE");
                }
                else
                {
                    ReportError("FAILED_TO_START_MOTION", exception.Message);
                }
                stLocSimulation = EnumOlpUtilSimulationStatus.FAILURE;
            }
            return stLocSimulation;
        }

        /// <summary>
        /// Simulates a multi-robot synchronized motion step.
        /// </summary>
        /// <param name="step">The operation step representing the multi-robot motion.</param>
        /// <returns>Status indicating whether the location was simulated or not</returns>
        public virtual EnumOlpUtilSimulationStatus SimulateMultiRobotSyncMotionStep(COlpUtilMultiRobotSyncMotionStep step)
        {
            EnumOlpUtilSimulationStatus stLocSimulation = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            try
            {
                List<TxRoboticLocationOperationSynchronizedMotionParameters> lParams = new List<TxRoboticLocationOperationSynchronizedMotionParameters>();
                List<COlpUtilLocation> lRobotLocations;
                String strLastRRSCommand = "";
                char[] cToTrim = { ' ', '+' };
                

                foreach (tOlpUtilRobotAndRole robotAndRole in m_participantRobotsAndRoles)
                {
                    COlpUtilMopMotionParamsHandler mopHandler = m_dicMopMotionParamsHandler[robotAndRole.Robot];
                    lRobotLocations = step.GetRobotLocations(robotAndRole.Robot);

                    mopHandler.Init(lRobotLocations);

                    if (lRobotLocations.Count > 0)
                    {
                        strLastRRSCommand = strLastRRSCommand + lRobotLocations[lRobotLocations.Count - 1].SimProgramView + " + ";
                    }

                    // Get MOP motion parameters based on this operation
                    lParams.Add(mopHandler.GetSynchronizedMotionParams());
                }

                ReportProgramViewMessage(strLastRRSCommand.TrimEnd(cToTrim));

                // Set flag of current sim location being forced to full arrival, to false.
                m_currentSimulatedLocForcedToFullArrival = false;

                // Start MOP simulation of motion.
                StartMotionToMultiTargets(lParams);

                TxRobotTargetReachAccuracy accuracy = TxRobotTargetReachAccuracy.WithFlyBy;
                foreach (tOlpUtilRobotAndRole robotAndRole in m_participantRobotsAndRoles)
                {
                    if (!m_dicMopMotionParamsHandler[robotAndRole.Robot].CurrFlyByMode)
                    {
                        accuracy = TxRobotTargetReachAccuracy.WithFullArrival;
                        break;
                    }
                }

                RegisterToLocationReachedNotification(accuracy, null,   //No extra data
                    null); //No callback
                stLocSimulation = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;

            }
            catch (Exception exception)
            {
                Exception defExc = exception as TxUnknownErrorException;
                if (defExc != null)
                {
                    ReportError("FAILED_TO_START_MOTION_WITHOUT_EXCEPTION_MESSAGE");
                }
                else
                {
                    ReportError("FAILED_TO_START_MOTION", exception.Message);
                }
                stLocSimulation = EnumOlpUtilSimulationStatus.FAILURE;
            }
            return stLocSimulation;
        }

        /// <summary>
        /// Instructs the MOP simulation to simulate a multi-robot cooperative motion step.
        /// </summary>
        /// <param name="step">The operation step representing the multi-robot motion.</param>
        /// <returns>Status indicating whether the location was simulated or not</returns>
        public virtual EnumOlpUtilSimulationStatus SimulateMultiRobotCoopMotionStep(COlpUtilMultiRobotSyncMotionStep step)
        {
            EnumOlpUtilSimulationStatus stLocSimulation = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            try
            {
                List<TxRoboticLocationOperationCooperativeMotionParameters> lParams = new List<TxRoboticLocationOperationCooperativeMotionParameters>();

                foreach (tOlpUtilRobotAndRole robotAndRole in m_participantRobotsAndRoles)
                {
                    COlpUtilMopMotionParamsHandler mopHandler = m_dicMopMotionParamsHandler[robotAndRole.Robot];
                    mopHandler.Init(step.GetRobotLocations(robotAndRole.Robot));

                    // Get MOP motion parameters based on this operation
                    lParams.Add(mopHandler.GetCooperativeMotionParams());
                }

                // Set flag of current sim location being forced to full arrival, to false.
                m_currentSimulatedLocForcedToFullArrival = false;

                // Start MOP simulation of motion.
                StartMotionToMultiTargets(lParams);

                TxRobotTargetReachAccuracy accuracy = TxRobotTargetReachAccuracy.WithFlyBy;
                foreach (tOlpUtilRobotAndRole robotAndRole in m_participantRobotsAndRoles)
                {
                    if (robotAndRole.Role != EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER)
                    {
                        if (!m_dicMopMotionParamsHandler[robotAndRole.Robot].CurrFlyByMode)
                        {
                            accuracy = TxRobotTargetReachAccuracy.WithFullArrival;
                            break;
                        }
                    }
                }

                RegisterToLocationReachedNotification(accuracy, null,   //No extra data
                    null); //No callback
                stLocSimulation = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;

            }
            catch (Exception exception)
            {
                Exception defExc = exception as TxUnknownErrorException;
                if (defExc != null)
                {
                    ReportError("FAILED_TO_START_MOTION_WITHOUT_EXCEPTION_MESSAGE");
                }
                else
                {
                    ReportError("FAILED_TO_START_MOTION", exception.Message);
                }
                stLocSimulation = EnumOlpUtilSimulationStatus.FAILURE;
            }
            return stLocSimulation;
        }

        /// <summary>
        /// Marks a variable to be reported with an enum representation instead
        /// of its numerical value.
        /// </summary>
        /// <param name="varName">The variable name.</param>
        public void MarkVariableAsEnum(String varName)
        {
            COlpUtilSimVariable sumVar = null;
            // Verify that it's indeed a simulation variable.
            if (GlobalVariablesHandler != null)
            {
                sumVar = GlobalVariablesHandler.GetGlobalVariable(varName);
                if (sumVar != null)
                {
                    GlobalVariablesHandler.MarkGlobalVariableAsEnum(varName);
                }
            }

            if (sumVar == null)
            {
                if (!m_variblesWithEnumRepresentation.Contains(varName))
                {
                    m_variblesWithEnumRepresentation.Add(varName);
                }
            }
        }

        /// <summary>
        /// Attempts to report a message in the RRS and EOP editor based on
        /// the message format and parameters given. If the debugger is not present
        /// the method writes to the simulation view, otherwise to the debug notes.
        /// In RRS and EOP editor the message is reported by the base class to avoid duplication
        /// (since it derives by both the Robot Editor & EOP SIMtification).
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="args">The parameters.</param>
        internal void DisplayMessage(bool bReportSimulationViewMessage, string messageFormat, params object[] args)
        {
            if (!TxApplication.ActiveDocument.SimulationPlayer.RefreshMode)
            {
                return;
            }
            if (ShouldReportError)
            {
                string strMessage = BuildMessage(messageFormat, args);
                if (m_bIsStatusBarEnabled)
                {
                    TxApplication.StatusBarMessage = RobotMessagePrefixForStatusBar + " " + strMessage;
                }

                if (bReportSimulationViewMessage)
                {
                    ReportSimulationViewMessage(strMessage);
                }
                else
                {
                    ReportDebugNote(strMessage);
                }
            }
        }

        protected internal void SimulateNextStep()
        {
            EnumOlpUtilSimulationStatus stStatus;
            do
            {
                if (!SimulateOneStep(out stStatus))
                {
                    return;
                }
            } while (stStatus == EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP
                     || stStatus == EnumOlpUtilSimulationStatus.NOT_SIMULATED);    // Last loc in a sub task


        }

        /// <summary>
        /// Performs motion simulation within the customized string
        /// along with the command simulations that are related to it.
        /// </summary>
        /// <returns>The status of the simulation.</returns>
        private EnumOlpUtilSimulationStatus SimulateCustomizedMotionLocation()
        {
            try
            {
                if (!m_currentSimulatedLoc.IsCustomized)
                {
                    return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
                }

                string[] customizedLines = m_currentSimulatedLoc.CustomizedSimulationRepresentation;
                if (customizedLines == null)
                {
                    customizedLines = new string[] { };
                }
                if (!m_commandExecutor.ContainsMoveCommand(customizedLines))
                {
                    if (m_currentSimulatedLoc.IsCircular && (m_currentCircViaLoc == null || IsDummyRelMoveLocation(m_currentCircViaLoc)))
                    {
                        COlpUtilMisc.InsertStringInArray("# MoveC", 0, ref customizedLines);
                    }
                    else
                    {
                        COlpUtilMisc.InsertStringInArray("# Move", 0, ref customizedLines);
                    }
                }

                COlpUtilRoboticCommand[] subCommandsForSimulation = new COlpUtilRoboticCommand[customizedLines.Length];

                // This is needed for the customized location to be reported.
                ReportProgramViewMessage(m_currentSimulatedLoc.SimProgramView);

                for (int nCustomizedLoc = 0; nCustomizedLoc < customizedLines.Length; nCustomizedLoc++)
                {
                    // Create a command for each sub-string/command
                    COlpUtilRoboticCommand command = new COlpUtilRoboticCommand(customizedLines[nCustomizedLoc], this);

                    // Set the command's customized location
                    command.ParentCustomizedLocation = m_currentSimulatedLoc;

                    // Keep track of to command order.
                    command.CustomizedSimulationLayerLineIndex = nCustomizedLoc;

                    // Set command simulation string to null - since in the real semantic of the program, it is no longer
                    // error. The simProgramView field is used to hold the resource from which the code was derived,
                    // so it won't be reproduced to pogram.txt.
                    command.SimProgramView = null;

                    // Store the command in an array.
                    subCommandsForSimulation[nCustomizedLoc] = command;
                }


                // Initialize command traverser with newly created commands.
                PushCommandsTraverser(subCommandsForSimulation);
            }
            catch { }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Does the reporting of robotic command execution.
        /// </summary>
        /// <param name="lstMessageOutput">The list that contains the messages.</param>
        private void ReportAllMessages(List<tOlpUtilMessageOutput> lstMessageOutput)
        {
            foreach (tOlpUtilMessageOutput messageOutput in lstMessageOutput)
            {
                switch (messageOutput.Output)
                {
                    case EnumOlpUtilMessageOutput.DEBUG:
                        ReportDebugNote(messageOutput.Message);
                        break;
                    case EnumOlpUtilMessageOutput.PROGRAM:
                        ReportProgramViewMessage(messageOutput.Message);
                        break;
                    case EnumOlpUtilMessageOutput.SIMULATION:
                        ReportSimulationViewMessage(messageOutput.Message);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the enum string representation of a currently simulated variable value.
        /// </summary>
        /// <param name="simVar">The simulation variable.</param>
        /// <returns>The enum string representation.</returns>
        private string GetSimulationVariableEnumRepresentation(COlpUtilSimVariable simVar)
        {
            COlpUtilSimDecimalVariable decSimVar = simVar as COlpUtilSimDecimalVariable;
            if (decSimVar != null)
            {
                if ((GlobalVariablesHandler != null && GlobalVariablesHandler.IsGlobalVariableMarkedAsEnum(decSimVar.Name))
                    || m_variblesWithEnumRepresentation.Contains(decSimVar.Name))
                {
                    string enumRepresentation = m_commandExecutor.GetEnumRepresentation(decSimVar.Name, decSimVar.Value);
                    if (enumRepresentation != null && enumRepresentation != string.Empty)
                    {
                        return enumRepresentation;
                    }
                }
            }

            return null;
        }

        protected internal virtual COlpUtilOnLocationReachedDelegateData HandleAndExtractOnLocationReachedDelegate()
        {
            COlpUtilOnLocationReachedDelegateData delData = null;
            if (m_onLocationReachedDelegateData != null)
            {
                delData = m_onLocationReachedDelegateData;
                m_onLocationReachedDelegateData = null;
            }

            return delData;
        }

        protected internal virtual void HandleMultiRobotOperationStart(COlpUtilMultiRobotSyncRoboticOperation op)
        {
            if (op is COlpUtilMultiRobotCoopRoboticOperation)
            {
                m_cooperationMode = EnumOlpUtilRobotCooperationMode.COOP;
            }
            else if (op != null)
            {
                m_cooperationMode = EnumOlpUtilRobotCooperationMode.SYNC;
            }
            else
            {
                m_cooperationMode = EnumOlpUtilRobotCooperationMode.NONE;
                return;
            }

            m_participantRobotsAndRoles = op.ParticipantRobotsAndRoles;

            if (SimulationEngine == EnumOlpUtilSimulationEngine.MOP)
            {
                m_dicMopMotionParamsHandler = new Dictionary<COlpUtilRobot, COlpUtilMopMotionParamsHandler>();

                foreach (tOlpUtilRobotAndRole robotAndRole in m_participantRobotsAndRoles)
                {
                    COlpUtilMopMotionParamsHandler mopHandler = new COlpUtilMopMotionParamsHandler(this, robotAndRole.Robot, robotAndRole.Role);
                    WrapMopMotionParamsHandler(ref mopHandler);
                    m_dicMopMotionParamsHandler.Add(robotAndRole.Robot, mopHandler);
                }
            }
        }

        protected internal virtual void HandleRoboticOperationStart(COlpUtilRoboticOperation op)
        {
        }

        protected internal virtual void NotifyRobotSystemFrameRelocation(COlpUtilWorkToolOrFrame systemFrame)
        {
        }

        protected internal virtual EnumOlpUtilCircularSimulationMode CircularSimulationMode
        {
            get { return EnumOlpUtilCircularSimulationMode.WITH_TWO_TARGETS; }
        }

        protected internal virtual bool IsMovingToTargetNotificationControllerSpecific
        {
            get { return false; }
        }
        /// <summary>
        /// For each RelMove instruction inserted, the representation will contain dummy locations.
        /// The number of dummy locations will depend on the RelMove type (absolute, local, registered).
        /// </summary>
        protected virtual int NumRelMoveDummyLocations
        {
            get { return 2; }
        }
        #endregion
    }
}
