using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Members of the command executor used by the other parts of the simulation: the state kept between
    /// commands (variables, loop and condition stack, call stack, opened files, current destination device),
    /// the default commands Destination, Drive, Connect, Disconnect, the wait time and the signals helpers.
    /// \endif
    public partial class COlpUtilDefaultCommandExecutor
    {
        #region State

        /// \if EnglishDoc
        /// \brief Forgets everything kept from the simulation that ended: variables, loop and condition blocks,
        /// call stack, opened files (closed), current destination device, modal values and caches.
        /// \endif
        public virtual void Clear()
        {
            CloseOpenFileHandles();
            m_simVariables.Clear();
            m_loopAndConditionStack.Clear();
            m_callStack.Clear();
            m_lastArrivalExternalAxisData = null;
            m_dStartLoopSimulationTime = 0;
            m_dicGotoSimulationTime.Clear();
            m_startMoveLocation = null;
            m_lastSimulatedlocation = null;
            m_InsertedLastCommandLocation = null;
            m_currDestination = null;
            m_dicGunClosePose.Clear();
            m_modalContProcSpeed = COlpUtilMisc.C_DOUBLE_UNDEFINED_VALUE;
            m_dicOpDescendants.Clear();
            m_undefinedMacrosAlreadyReported.Clear();
            m_emptyMacrosAlreadyReported.Clear();
            m_invalidRobotModulesAlreadyReported.Clear();
            m_emptyRobotModulesAlreadyReported.Clear();
            m_undefinedMacroFileAlreadyReported = false;
            m_invalidMacroFileAlreadyReported = false;
        }

        /// \if EnglishDoc
        /// \brief Closes the files that OpenFile commands left open.
        /// \endif
        public virtual void CloseOpenFileHandles()
        {
            foreach (DictionaryEntry entry in m_openedFilesContainer)
            {
                StreamWriter sw = entry.Value as StreamWriter;
                if (sw != null)
                {
                    try
                    {
                        sw.Close();
                    }
                    catch (Exception e)
                    {
                        m_sim.ReportInternalError("CloseOpenFileHandles: failed to close {0}: {1}", entry.Key, e.Message);
                    }
                }
            }
            m_openedFilesContainer.Clear();
        }

        /// \if EnglishDoc
        /// \brief Reads again the simulation options that drive the executor: robot logic ignored or not,
        /// robot signals ignored or not (Options > Simulation). Called at creation and when a paused
        /// simulation continues.
        /// \endif
        public virtual void RefreshMotionOptions()
        {
            m_bIgnoreLogic = m_sim.IgnoreLogic;
            m_eIgnoreSignalsMode = TxApplication.Options.Simulation.IgnoreSignals ? EnumOlpUtilSimulateIgnoreRobotSignals.ALL : EnumOlpUtilSimulateIgnoreRobotSignals.NONE;
        }

        /// \if EnglishDoc
        /// \brief The speed set by SetModalContinuousProcessSpeed (-999999.270471 when none is set).
        /// \endif
        public double ModalContinuousProcessSpeed
        {
            get
            {
                return m_modalContProcSpeed;
            }
        }

        /// \if EnglishDoc
        /// \brief The loop and condition blocks entered and not yet left, innermost on top.
        /// \endif
        internal Stack<COlpUtilLoopOrConditionInfo> LoopAndConditionStack
        {
            get
            {
                return m_loopAndConditionStack;
            }
        }

        /// \if EnglishDoc
        /// \brief The location reached by the last completed motion (null before the first one).
        /// \endif
        internal COlpUtilLocation PreviousSimulatedLocation
        {
            get
            {
                return m_lastSimulatedlocation;
            }
        }

        /// \if EnglishDoc
        /// \brief The simulation as an RRS simulation, null for a MOP simulation.
        /// \endif
        protected COlpUtilRrsSim RrsSim
        {
            get
            {
                return m_sim as COlpUtilRrsSim;
            }
        }

        /// \if EnglishDoc
        /// \brief The operation, procedure or macro being simulated (top of the call stack), null when none.
        /// \endif
        protected internal IOlpUtilSimulationCallStackElement GetCurrentCallStackTopElement()
        {
            if (m_callStack.Count == 0)
            {
                return null;
            }
            return m_callStack.Peek();
        }

        #endregion

        #region Controller language blocks

        /// \if EnglishDoc
        /// \brief Controller instructions that open a block, besides the default # For/If/Switch/While
        /// (used by Skip To so as not to leave or enter blocks). None by default.
        /// \endif
        public virtual Regex ControllerStartBlock
        {
            get
            {
                return null;
            }
        }

        /// \if EnglishDoc
        /// \brief Controller instructions that close a block opened by ControllerStartBlock. None by default.
        /// \endif
        public virtual Regex ControllerEndBlock
        {
            get
            {
                return null;
            }
        }

        /// \if EnglishDoc
        /// \brief Start block instructions written on one line (a single line If), which open no block.
        /// None by default.
        /// \endif
        public virtual Regex[] ControllerInlineBlocks
        {
            get
            {
                return null;
            }
        }

        /// \if EnglishDoc
        /// \brief Instructions that Skip To must never skip to. None by default.
        /// \endif
        public virtual Regex[] ControllerNoSkips
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Variables

        /// \if EnglishDoc
        /// \brief Looks a variable up: first among the variables local to the current commands, then among
        /// the simulation variables, then among the global variables shared by parallel tasks.
        /// A reference (OUT parameter) is followed to the variable it designates; \p varName and \p vars are
        /// then the name and table of that variable. With \p bSimplifyArrayName the indexes of an array
        /// element name are computed first. \p bIsGlobal tells that the variable is a shared global one
        /// (\p vars is then null). Returns null, and \p vars null, when the variable does not exist.
        /// \endif
        protected internal COlpUtilSimVariable GetSimVariable(ref string varName, bool bSimplifyArrayName, out Dictionary<string, COlpUtilSimVariable> vars, out bool bIsGlobal)
        {
            vars = null;
            bIsGlobal = false;
            if (varName == null)
            {
                return null;
            }
            if (bSimplifyArrayName)
            {
                SimplifyArrayVariable(ref varName);
            }

            COlpUtilSimVariable var = null;
            Dictionary<string, COlpUtilSimVariable> localVars = null;
            if (m_sim.CurrentLocationsAndCommandsTraverser != null)
            {
                localVars = m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables;
            }
            if (localVars != null && localVars.TryGetValue(varName, out var))
            {
                vars = localVars;
            }
            else if (m_simVariables.TryGetValue(varName, out var))
            {
                vars = m_simVariables;
            }
            else if (m_sim.GlobalVariablesHandler != null)
            {
                var = m_sim.GlobalVariablesHandler.GetGlobalVariable(varName);
                bIsGlobal = (var != null);
                return var;
            }
            else
            {
                return null;
            }

            COlpUtilSimRefVariable refVar = var as COlpUtilSimRefVariable;
            if (refVar != null)
            {
                Dictionary<string, COlpUtilSimVariable> parentVars;
                COlpUtilSimVariable parent = refVar.GetParentNonRefVariable(out parentVars);
                if (parent != null)
                {
                    var = parent;
                    vars = parentVars;
                    varName = parent.Name;
                }
            }
            return var;
        }

        /// \if EnglishDoc
        /// \brief Assigns an integer value to a variable, creating it if it does not exist.
        /// \endif
        protected internal EnumOlpUtilSimulationStatus SimulateIntVariableAssignation(string varName, int val)
        {
            Dictionary<string, COlpUtilSimVariable> varsTable;
            bool bIsGlobal;
            if (GetSimVariable(ref varName, false, out varsTable, out bIsGlobal) != null)
            {
                if (!bIsGlobal)
                {
                    varsTable.Remove(varName);
                }
            }
            else
            {
                varsTable = m_simVariables;
            }
            COlpUtilSimIntVariable intVar = new COlpUtilSimIntVariable(varName, val);
            if (!bIsGlobal)
            {
                varsTable.Add(varName, intVar);
                m_sim.NotifyVariableValueChanged(intVar);
            }
            else
            {
                m_sim.GlobalVariablesHandler.AddGlobalVariable(intVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// \if EnglishDoc
        /// \brief Finds a location named in a command: a location name, a variable holding it, or
        /// operation.location. It is searched in the named operation, else in the operation being simulated.
        /// Reports an error and returns null when it is not found.
        /// \endif
        protected internal COlpUtilLocation GetLocationByName(string sLocation, string sFullInstruction)
        {
            string sName = ReplaceVariables(sLocation.Trim()).Trim().Trim('"');
            COlpUtilLocation loc = null;

            Match theMatch = C_REGEX_PATH_AND_LOC.Match(sName);
            if (theMatch.Success)
            {
                COlpUtilRoboticOperation op = GetCalledOperationByNameInCell(theMatch.Groups[1].Value) as COlpUtilRoboticOperation;
                if (op != null)
                {
                    loc = op.GetLocationByName(theMatch.Groups[2].Value);
                }
            }
            if (loc == null)
            {
                COlpUtilRoboticOperation currentOp = m_sim.CurrentSimulatedOperation as COlpUtilRoboticOperation;
                if (currentOp != null)
                {
                    loc = currentOp.GetLocationByName(sName);
                }
            }
            if (loc == null)
            {
                m_sim.ReportError("NOT_FOUND_IN_CELL", sName);
                m_sim.ReportDebugNote("Location {0} of {1} not found", sName, sFullInstruction);
            }
            return loc;
        }

        /// \if EnglishDoc
        /// \brief Removes the backslashes that escape parentheses in an expression ("\(" and "\)"), for messages.
        /// \endif
        protected internal virtual string ReplaceEscapeParentheses(string sExpression)
        {
            if (sExpression == null)
            {
                return null;
            }
            return sExpression.Replace("\\(", "(").Replace("\\)", ")");
        }

        #endregion

        #region Signals

        /// \if EnglishDoc
        /// \brief Reads the signal name and the value of a Send, SetSignal, WaitSignal or Pulse command
        /// (# Send signal value; the value may be an expression). Returns false if the command has no
        /// signal or no value.
        /// \endif
        private bool GetSignalData(COlpUtilRoboticCommand command, EnumOlpUtilSimCommandName eCommandName, out string sSignalName, out decimal dValue)
        {
            sSignalName = null;
            dValue = COlpUtilMisc.C_DECIMAL_UNDEFINED_VALUE;
            string sValue = null;

            if (command.IsComposite)
            {
                ITxObject signalObj = command.GetObjectElement(1);
                sSignalName = (signalObj != null) ? signalObj.Name : command.GetStringElement(1);
                if (command.CompositeCommandElementsCount > 2)
                {
                    // the value is the last element ("# SetSignal ", signal, " = ", expression / "# WaitSignal ", signal, value)
                    int iValueElement = command.CompositeCommandElementsCount - 1;
                    sValue = command.GetStringElement(iValueElement);
                    if (sValue == null)
                    {
                        dValue = command.GetDecimalElement(iValueElement);
                    }
                }
            }
            else
            {
                string sText = command.Text;
                if (sText == null)
                {
                    return false;
                }
                string[] elements = Regex.Split(sText.Trim().TrimStart('#').Trim(), @"\s+");
                if (elements.Length >= 2)
                {
                    sSignalName = elements[1];
                }
                if (elements.Length >= 3)
                {
                    sValue = string.Join(" ", elements, 2, elements.Length - 2).TrimStart('=');
                }
            }

            if (string.IsNullOrEmpty(sSignalName))
            {
                return false;
            }
            sSignalName = sSignalName.Trim();
            if (sValue != null)
            {
                bool bSuccess;
                dValue = EvaluateArithmeticExpression(ReplaceVariables(sValue.Trim()), out bSuccess);
            }
            if (dValue == COlpUtilMisc.C_DECIMAL_UNDEFINED_VALUE)
            {
                m_sim.ReportDebugNote("{0}: no value for signal {1}", eCommandName, sSignalName);
                return false;
            }
            return true;
        }

        /// \if EnglishDoc
        /// \brief Tells whether a wait for a signals expression is skipped, according to the signals option:
        /// all waits (signals ignored), waits of non-default instructions, or waits on signals missing from
        /// the study. \p signals gets the signals the expression reads.
        /// \endif
        protected internal virtual bool ShouldWaitForSignalsBeIgnored(string sExpression, out StringCollection signals, bool bIsDefaultControllerInstruction = false)
        {
            signals = m_signalsExpressionEvaluator.GetSignalsFromExpression(sExpression);
            if (signals == null)
            {
                signals = new StringCollection();
            }

            bool bIgnore = false;
            switch (m_eIgnoreSignalsMode)
            {
                case EnumOlpUtilSimulateIgnoreRobotSignals.ALL:
                    bIgnore = true;
                    break;
                case EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_NON_DEFAULT:
                    bIgnore = !bIsDefaultControllerInstruction;
                    break;
                case EnumOlpUtilSimulateIgnoreRobotSignals.ONLY_MISSING_OR_IGNORED:
                    foreach (string sSignal in signals)
                    {
                        if (!RobotSystem.IsSignalName(sSignal))
                        {
                            bIgnore = true;
                            break;
                        }
                    }
                    break;
            }
            if (bIgnore)
            {
                m_sim.ReportDebugNote("Wait for {0} ignored", sExpression);
            }
            return bIgnore;
        }

        #endregion

        #region Devices

        /// \if EnglishDoc
        /// \brief Gun of the active gun of a location (or of the operation being simulated), null when none.
        /// \endif
        protected internal ITxGun GetActiveTxGun(COlpUtilLocation loc)
        {
            COlpUtilGun gun = null;
            try
            {
                gun = GetActiveGun(loc);
            }
            catch (COlpUtilWrongToolTypeException)
            {
                gun = null;
            }
            return (gun != null) ? gun.TxGun : null;
        }

        /// \if EnglishDoc
        /// \brief Active gripper of a location (or of the operation being simulated), null when none.
        /// \endif
        protected internal virtual TxGripper GetActiveGripper(COlpUtilLocation loc)
        {
            if (loc != null)
            {
                return loc.ActiveGripper;
            }
            return (m_sim.CurrentSimulatedOperation != null) ? m_sim.CurrentSimulatedOperation.ActiveGripper : null;
        }

        /// \if EnglishDoc
        /// \brief # Destination device: the device that the next Drive, JumpDevice and WaitDevice commands move.
        /// \endif
        protected virtual EnumOlpUtilSimulationStatus SimulateDestination(COlpUtilLocation loc, COlpUtilRoboticCommand command, string[] args)
        {
            ITxDevice device = command.GetObjectElement(1) as ITxDevice;
            if (device == null && args != null && args.Length >= 2)
            {
                device = GetDeviceByName(loc, ReplaceVariables(args[1]).Trim('"'));
            }
            if (device == null)
            {
                m_sim.ReportError("SIM_DRIVE_DEVICES_FAILED_DEVICE_NOT_FOUND", (args != null && args.Length >= 2) ? args[1] : command.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.ReportDebugNote("Simulate Destination {0}", device.Name);
            m_currDestination = device;
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// \if EnglishDoc
        /// \brief # Drive pose: drives the destination device to one of its poses, without waiting for it.
        /// \endif
        protected virtual EnumOlpUtilSimulationStatus SimulateDriveDevice(COlpUtilLocation loc, string sPoseName)
        {
            if (m_currDestination == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "Drive " + sPoseName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            TxPose pose = COlpUtilMisc.GetPoseByName(m_currDestination, sPoseName);
            if (pose == null)
            {
                m_sim.ReportError("SIM_DRIVE_DEVICES_FAILED_POSE_DEVICE_NOT_FOUND", m_currDestination.Name, sPoseName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ArrayList actionParams = new ArrayList();
            actionParams.Add(m_currDestination);
            actionParams.Add(pose);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateDriveDeviceStep2), actionParams);
        }

        private EnumOlpUtilSimulationStatus SimulateDriveDeviceStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateDriveDeviceStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ITxDevice device = actionParams[0] as ITxDevice;
            TxPose pose = actionParams[1] as TxPose;
            if (device == null || pose == null)
            {
                m_sim.ReportInternalError("SimulateDriveDeviceStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return SimulateDriveDevice(device, pose, false, null, null);
        }

        private EnumOlpUtilSimulationStatus SimulateDriveDeviceToPoseDataStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 5)
            {
                m_sim.ReportInternalError("SimulateDriveDeviceToPoseDataStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ITxDevice device = actionParams[0] as ITxDevice;
            TxPoseData poseData = actionParams[1] as TxPoseData;
            bool bWaitDevice = COlpUtilMisc.ObjectToBool(actionParams[2]);
            OlpUtilOnTuneEventDelegate callback = actionParams[3] as OlpUtilOnTuneEventDelegate;
            ArrayList callbackParams = actionParams[4] as ArrayList;
            if (device == null || poseData == null)
            {
                m_sim.ReportInternalError("SimulateDriveDeviceToPoseDataStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // a device cannot be waited for at a flyby location
            if (bWaitDevice && m_sim.IsInMotion)
            {
                m_sim.ReportWarning("SIM_WAIT_DEVICE_SIMULATED_AS_NO_WAIT_ON_FLYBY_LOCATION", device.Name);
                bWaitDevice = false;
            }
            m_sim.ReportSimulationViewMessage("Driving device {0} to {1}, wait = {2}", device.Name, COlpUtilMisc.PoseDataToString(poseData), bWaitDevice.ToString());
            m_sim.EngineServices.DriveDevice(device, poseData);
            if (bWaitDevice)
            {
                m_sim.RegisterToDeviceReachedPoseDataNotification(device, poseData, callback, callbackParams);
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// \if EnglishDoc
        /// \brief # Connect device joint index: the joint of the device becomes the robot external axis of
        /// that index (appended when no index is given).
        /// \endif
        protected virtual EnumOlpUtilSimulationStatus SimulateConnect(COlpUtilLocation loc, COlpUtilRoboticCommand command, string[] args)
        {
            ITxDevice device = command.GetObjectElement(1) as ITxDevice;
            TxJoint joint = command.GetObjectElement(2) as TxJoint;
            if (device == null || joint == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", command.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            int iIndex = command.GetIntElement(3);
            ArrayList actionParams = new ArrayList();
            actionParams.Add(device);
            actionParams.Add(joint);
            actionParams.Add(iIndex);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateConnectStep2), actionParams);
        }

        private EnumOlpUtilSimulationStatus SimulateConnectStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 3)
            {
                m_sim.ReportInternalError("SimulateConnectStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ITxDevice device = actionParams[0] as ITxDevice;
            TxJoint joint = actionParams[1] as TxJoint;
            if (device == null || joint == null || !(actionParams[2] is int))
            {
                m_sim.ReportInternalError("SimulateConnectStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            int iIndex = (int)actionParams[2];
            int iAxesCount = m_sim.RobotSystem.Robot.ExternalAxes.Count;
            if (iIndex < 0 || iIndex > iAxesCount)
            {
                iIndex = iAxesCount;
            }
            m_sim.ReportSimulationViewMessage("Connecting joint {0} of {1} to external axis {2}", joint.Name, device.Name, iIndex + 1);
            ArrayList jointsAndIndexes = new ArrayList();
            jointsAndIndexes.Add(new tOlpUtilJointIdAndExtAxisIndex(joint, iIndex));
            m_sim.AddRobotExternalJoints(jointsAndIndexes);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// \if EnglishDoc
        /// \brief # Disconnect device: the joints of the device are no longer robot external axes.
        /// \endif
        protected virtual EnumOlpUtilSimulationStatus SimulateDisconnect(COlpUtilLocation loc, COlpUtilRoboticCommand command, string[] args)
        {
            ITxDevice device = command.GetObjectElement(1) as ITxDevice;
            if (device == null && args != null && args.Length >= 2)
            {
                device = GetDeviceByName(loc, ReplaceVariables(args[1]).Trim('"'));
            }
            if (device == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", command.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ArrayList actionParams = new ArrayList();
            actionParams.Add(device);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateDisconnectStep2), actionParams);
        }

        private EnumOlpUtilSimulationStatus SimulateDisconnectStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            ITxDevice device = (actionParams.Count == 1) ? actionParams[0] as ITxDevice : null;
            if (device == null)
            {
                m_sim.ReportInternalError("SimulateDisconnectStep2 - wrong parameters");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.ReportSimulationViewMessage("Disconnecting {0} from the robot external axes", device.Name);
            m_sim.RemoveRobotExternalJoints(device);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// \if EnglishDoc
        /// \brief Sets the robot TCPF, as an offset from the robot tool frame, when \p loc is reached
        /// (RRS simulation: postponed until the previous location is reached).
        /// \endif
        protected internal EnumOlpUtilSimulationStatus SimulateSetTcpf(COlpUtilLocation loc, TxTransformation toolFrameOffset)
        {
            ArrayList actionParams = new ArrayList();
            actionParams.Add(toolFrameOffset);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateSetTcpfStep2), actionParams);
        }

        #endregion

        #region Wait time

        private EnumOlpUtilSimulationStatus SimulateWaitTimeStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 4 || !(actionParams[0] is double) || !(actionParams[1] is int))
            {
                m_sim.ReportInternalError("SimulateWaitTimeStep2 - wrong parameters");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            double dWaitTime = (double)actionParams[0];
            EnumOlpUtilWaitTimeType eWaitTimeType = (EnumOlpUtilWaitTimeType)(int)actionParams[1];
            OlpUtilOnTuneEventDelegate callback = actionParams[2] as OlpUtilOnTuneEventDelegate;
            ArrayList callbackParams = actionParams[3] as ArrayList;

            PerformActionsBeforeWaitTime(loc, eWaitTimeType, ref callback, ref callbackParams);
            if (eWaitTimeType == EnumOlpUtilWaitTimeType.STANDARD)
            {
                m_sim.ReportSimulationViewMessage("Waiting {0} s", COlpUtilMisc.DoubleToString(dWaitTime));
            }
            m_sim.RegisterToTimeReachedNotification(eWaitTimeType, dWaitTime, callback, callbackParams);

            // a wait parallel to the motion does not stop the simulation of the next steps
            if (eWaitTimeType == EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

        #endregion

        #region Call stack and interrupts

        /// \if EnglishDoc
        /// \brief The operation or program that a command calls (# CallPath operation, # CallProg program),
        /// null when the command calls none.
        /// \endif
        protected internal virtual COlpUtilTxObject IsCallRoboticOperationOrProgramCommand(COlpUtilRoboticCommand command)
        {
            string sText = command.Text;
            if (sText == null)
            {
                return null;
            }
            return IsCallRoboticOperationOrProgramCommand(sText.Trim());
        }

        /// \if EnglishDoc
        /// \brief Simulates the routine call of an interrupt that triggered: its call instruction is simulated
        /// next, in a commands traverser that belongs to the interrupt.
        /// \endif
        protected internal virtual void AddTrapRoutineCallToTraverser(COlpUtilSimInterrupt interrupt)
        {
            if (interrupt == null || string.IsNullOrEmpty(interrupt.RoutineCall))
            {
                return;
            }
            m_sim.ReportDebugNote("Interrupt {0} triggered: {1}", interrupt.Id, interrupt.RoutineCall);
            StringCollection commands = new StringCollection();
            commands.Add(interrupt.RoutineCall);
            m_sim.PushInterruptTrapRoutineTraverser(commands, interrupt, false);
        }

        /// \if EnglishDoc
        /// \brief # NotifySubOperationExecutionEnded operation: the called operation is left (call stack),
        /// and the simulation is told when \p loc is reached.
        /// \endif
        internal EnumOlpUtilSimulationStatus SimulateNotifySubOperationExecutionEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxOperation pOperation = command.GetObjectElement(1) as ITxOperation;
            if (pOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionEnded failed: cannot retrieve operation");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            COlpUtilOperation pOlpOperation = COlpUtilOperation.WrapOperation(pOperation, m_sim);

            if (m_callStack.Count > 0)
            {
                m_callStack.Pop();
            }

            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pOlpOperation);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifySubOperationExecutionEndedStep2), aCookedUserData);
        }

        #endregion
    }
}
