/*
 * Runtime services for one robot's controller simulation. It tracks pending controller messages
 * and closes, clears or re-texts them through their registered callbacks. It queries conveyor
 * speed and signals and freezes motion through the engine services provider that Init stores. It
 * searches for instructions across the stack of location-and-command traversers, whose top is the
 * current traverser, and hands out a rotating pool of hidden dummy relative-move locations. It
 * also picks the instruction or location to highlight as active. Init must run first: on its first
 * call it builds the robot system, and on every call it pushes the root traverser for the chosen
 * procedure. PushLocationsAndCommandsTraverser later stacks nested traversers on top of that root.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using Tecnomatix.Engineering.ViewModelObjects.PathEditorViewer;
using Tecnomatix.Engineering.ViewModelObjects.OlpSimulation;
using EngineeringInternalExtension.OLP;
using EngineeringInternalExtension.Ui.Olp.Base;
using EngineeringInternalExtension.Ui.Olp.TGunMops;
using TxEuEngineeringExtensions;

using System.Collections.Specialized;


namespace TxEuOlpUtil
{
    public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
    {
        #region pending messages list handling
        /// <summary>
        /// Looks the message up by id and does nothing if it is unknown. The entry is kept in the
        /// pending list; ClearPendingMessage is the method that also removes it.
        /// </summary>
        internal void ClosePendingMessage(int msgId, EnumControllerMessageCloseType closeType)
        {
            ITxControllerMessageBase txPendingMessageHandler = GetPendingMessage(msgId);
            if (txPendingMessageHandler != null)
            {
                // Signal observations and timers of the default group are aborted even when the
                // message is already closed, so the abort does not depend on the IsClosed check
                // below.
                txPendingMessageHandler.AbortAllSignalObservationsOfGroup("ControllerDefaultGroup");
                txPendingMessageHandler.AbortAllTimersOfGroup("ControllerDefaultGroup");
            }
            if (txPendingMessageHandler != null && !txPendingMessageHandler.IsClosed)
                txPendingMessageHandler.Close(closeType);
        }

        /// <summary>
        /// Closes every pending message with the Ok close type but leaves all of them in the
        /// pending list. Nothing happens when the list is empty.
        /// </summary>
        internal void CloseAllPendingMessages()
        {
            if (m_pendingMessagesList.Count > 0)
            {
                // The ids are copied into a separate list first, so the loop does not iterate the
                // pending list itself.
                List<int> ids = new List<Int32>();

                m_pendingMessagesList.GetIdsOfPendingMessages(ids);
                foreach (int msgId in ids)
                    ClosePendingMessage(msgId, EnumControllerMessageCloseType.Ok);
            }
        }

        /// <summary>
        /// Closes the message with the Close type and then drops it from the pending list. An id
        /// with no handler is ignored, and nothing is removed for it.
        /// </summary>
        internal void ClearPendingMessage(int msgId)
        {
            if (GetPendingMessage(msgId) != null)
            {
                ClosePendingMessage(msgId, EnumControllerMessageCloseType.Close);
                m_pendingMessagesList.Remove(msgId);
            }
        }

        /// <summary>
        /// Removes every pending message and tolerates a null list. The loop works on a copied id
        /// list because each ClearPendingMessage call removes an entry from m_pendingMessagesList
        /// while the loop runs.
        /// </summary>
        internal void ClearAllPendingMessages()
        {
            if (m_pendingMessagesList != null && m_pendingMessagesList.Count > 0)
            {
                List<int> ids = new List<Int32>();

                m_pendingMessagesList.GetIdsOfPendingMessages(ids);
                foreach (int msgId in ids)
                    ClearPendingMessage(msgId);
            }
        }

        /// <summary>
        /// Refreshes the text of an open message only when it has an update callback. The callback
        /// receives the message number and returns the new text, which is pushed to the handler.
        /// Closed or unknown messages, and messages without a callback, are left unchanged.
        /// </summary>
        internal void UpdateMessageText(int msgId)
        {
            ITxControllerMessageBase txPendingMessageHandler = GetPendingMessage(msgId);

            if (txPendingMessageHandler != null && !txPendingMessageHandler.IsClosed && m_pendingMessagesList.GetUpdateCallback(msgId) != null)
            {
                OlpUtilStatusMessageUpdateDelegate d = m_pendingMessagesList.GetUpdateCallback(msgId);

                // Logs which callback method produces the new text, for debug tracing.
                ReportDebugNote("Call Delegate " + d.Method.Name);
                string sUpdatedMsg = d(txPendingMessageHandler.MessageNum);

                // update the message that appears in brackets at the left indow display status bar
                txPendingMessageHandler.Update(new TxControllerMessageBaseUpdateData(sUpdatedMsg));
            }
        }

        /// <summary>
        /// Returns the handler registered under msgId. Callers in this class treat a null result as
        /// an unknown id.
        /// </summary>
        internal ITxControllerMessageBase GetPendingMessage(int msgId)
        {
            return m_pendingMessagesList.GetPSMessageHandler(msgId);
        }

        /// <summary>
        /// Returns the name of the result variable stored with the pending message, as kept by the
        /// pending list.
        /// </summary>
        internal string GetPendingMessageResultVarName(int msgId)
        {
            return m_pendingMessagesList.GetResultVarName(msgId);
        }

        /// <summary>
        /// Returns the name of the break-flag variable stored with the pending message, as kept by
        /// the pending list.
        /// </summary>
        internal string GetPendingMessageBreakFlagVarName(int msgId)
        {
            return m_pendingMessagesList.GetBreakFlagVarName(msgId);
        }
        #endregion


        /// <summary>
        /// Inserts each joint into the simulated robot's external axes at its requested index. When
        /// the index equals the current axis count, the joint is simply added. Otherwise every axis
        /// from that index on is removed, the joint is added, and the removed axes are added back,
        /// so the joint ends up ahead of them. For example, with three axes and index 1, axes 1 and
        /// 2 are removed, the joint is added, then axes 1 and 2 are re-added.
        /// </summary>
        public void AddRobotExternalJoints(ArrayList deviceJointIdAndExternalAxisIndex)
        {
            TxObjectList addedExternalAxis = new TxObjectList();
            TxObjectList removedAxis = new TxObjectList();

            // for each joint-device
            foreach (tOlpUtilJointIdAndExtAxisIndex jointIdAndExternalAxisIndex in deviceJointIdAndExternalAxisIndex)
            {
                // Both lists are reused for each entry, so they are cleared before they are filled
                // again.
                removedAxis.Clear();
                addedExternalAxis.Clear();
                addedExternalAxis.Add(jointIdAndExternalAxisIndex.JointId);

                // if the external axis is the last one we can simply add it, if not we need to take the joints added after
                // the joint and deteched it and than attached it
                if (jointIdAndExternalAxisIndex.ExtAxisIdx == RobotSystem.Robot.ExternalAxes.Count)
                {
                    m_engineServices.AddExternalAxesToSimulatedRobot(addedExternalAxis);
                }
                else
                {
                    // getting the attached joints indexes starting from the joints index that we need to attach to the robot
                    for (int i = jointIdAndExternalAxisIndex.ExtAxisIdx; i < RobotSystem.Robot.ExternalAxes.Count; ++i)
                    {
                        removedAxis.Add(RobotSystem.Robot.ExternalAxes[i]);
                    }

                    // first detach the external axis that are attached to the robot because if we attach the device is not attached to the end
                    // of this collection
                    m_engineServices.RemoveExternalAxesFromSimulatedRobot(removedAxis);
                    m_engineServices.AddExternalAxesToSimulatedRobot(addedExternalAxis);
                    m_engineServices.AddExternalAxesToSimulatedRobot(removedAxis);
                }
            }
        }

        /// <summary>
        /// A conveyor number of 65535 returns the fixed value -999999.270471 without querying the
        /// engine. Any other number returns the engine's current speed for that conveyor.
        /// </summary>
        public double GetCurrentConveyorSpeed(COlpUtilConveyor conveyor)
        {
            ushort conveyorNumber = conveyor.RobotConveyorNumber;

            if (conveyorNumber == 65535)
                return -999999.270471;

            return m_engineServices.GetConveyorCurrentSpeedByConveyorNumber(conveyorNumber);
        }

        /// <summary>
        /// Returns the real value of the conveyor position signal. The fixed value -999999.270471
        /// is returned in three cases: conveyor number 65535, an exception from the engine, or a
        /// null signal value.
        /// </summary>
        internal double GetConveyorPositionSignalValue(COlpUtilConveyor conveyor)
        {
            ushort conveyorNumber = conveyor.RobotConveyorNumber;

            if (conveyorNumber == 65535)
                return -999999.270471;

            TxPlcValue txPlcPositionRealValue = null;

            // Any exception from the engine is swallowed and turned into null, so callers get the
            // fixed value instead of an exception.
            try
            {
                txPlcPositionRealValue = m_engineServices.GetConveyorPositionSignalValue(conveyorNumber);
            }
            catch
            {
                txPlcPositionRealValue = null;
            }

            if (txPlcPositionRealValue == null)
                return -999999.270471;
            
            return txPlcPositionRealValue.RealValue;
        }

        /// <summary>
        /// Returns null for conveyor number 65535. Otherwise asks the robot for its position signal
        /// for that conveyor.
        /// </summary>
        internal TxPlcToRobotSignal GetConveyorPositionSignal(COlpUtilConveyor conveyor)
        {
            ushort conveyorNumber = conveyor.RobotConveyorNumber;

            if (conveyorNumber == 65535)
                return null;

            return RobotSystem.TxRobot.GetConveyorPositionSignal(conveyorNumber);
        }

        /// <summary>
        /// Returns false for conveyor number 65535, for any exception from the engine and for a
        /// null value. A false result therefore does not tell these cases apart from a signal that
        /// is really off.
        /// </summary>
        public bool GetConveyorTriggerSignalValue(COlpUtilConveyor conveyor)
        {
            ushort conveyorNumber = conveyor.RobotConveyorNumber;

            if (conveyorNumber == 65535)
                return false;

            TxPlcValue txPlcValue = null;

            try
            {
                txPlcValue = m_engineServices.GetConveyorTriggerSignalValue(conveyorNumber);
            }
            catch
            {
                txPlcValue = null;
            }

            if (txPlcValue == null)
                return false;
            
            return txPlcValue.BooleanValue;
        }

        /// <summary>
        /// Convenience overload that discards the matching command.
        /// </summary>
        public bool DoesInstructionAppearBeforeNextLocation(Regex rInstruction)
        {
            COlpUtilRoboticCommand oInstr;
            return DoesInstructionAppearBeforeNextLocation(rInstruction, out oInstr);
        }

        /// <summary>
        /// Starts at the current (top) traverser and asks it whether the instruction appears before
        /// its next location. If the traverser still has a next location, the search stops there.
        /// Otherwise it continues in the traverser returned by
        /// GetParentLocationsAndCommandsTraverser, until a match is found or no parent remains. On
        /// a match, oInstr carries the found command.
        /// </summary>
        public bool DoesInstructionAppearBeforeNextLocation(Regex rInstruction, out COlpUtilRoboticCommand oInstr)
        {
            oInstr = null;

            COlpUtilLocationsAndCommandsTraverser travToCheck = CurrentLocationsAndCommandsTraverser;

            while (travToCheck != null)
            {
                if (travToCheck.DoesInstructionAppearBeforeNextLocation(rInstruction, out oInstr))
                    return true;

                if (travToCheck.ExistNextLocation)
                    break;

                travToCheck = GetParentLocationsAndCommandsTraverser(travToCheck);
            }

            return false;
        }

        /// <summary>
        /// Climbs from the current traverser through its parents. At each level, a match before the
        /// current item returns true, and a match after the current item returns false at once
        /// without checking outer levels. When no level matches, or there is no traverser, the
        /// result is false.
        /// </summary>
        public bool DoesInstructionAppearBefore(Regex rInstruction)
        {
            COlpUtilLocationsAndCommandsTraverser travToCheck = CurrentLocationsAndCommandsTraverser;

            while (travToCheck != null)
            {
                if (travToCheck.DoesInstructionAppearBeforeCurrentItem(rInstruction))
                    return true;
                else if (travToCheck.DoesInstructionAppearAfterCurrentItem(rInstruction))
                    return false;

                travToCheck = GetParentLocationsAndCommandsTraverser(travToCheck);
            }

            return false;
        }

        /// <summary>
        /// Linear search of the dummy pool using Equals. Null returns false.
        /// </summary>
        public bool IsDummyRelMoveLocation(COlpUtilLocation loc)
        {
            if (loc == null)
                return false;

            foreach (COlpUtilLocation locDummyRelMove in m_dummyRelMoveLocations)
            {
                if (loc.Equals(locDummyRelMove))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Substitutes variables in the text through the command executor, then converts the
        /// resulting string to a double.
        /// </summary>
        public double GetDoubleVariableValue(string varName)
        {
            return COlpUtilMisc.StringToDouble(CommandExecutor.ReplaceVariables(varName));
        }

        /// <summary>
        /// Passes the simulated robot to the engine and returns the engine's result. UnFreezeMotion
        /// below works the same way.
        /// </summary>
        public bool FreezeMotion()
        {
            return m_engineServices.FreezeMotion(RobotSystem.TxRobot);
        }

        public bool UnFreezeMotion()
        {
            return m_engineServices.UnFreezeMotion(RobotSystem.TxRobot);
        }

        #region green properties

        public COlpUtilSimInterruptsHandler InterruptsHandler
        {
            get { return m_interruptsHandler; }
        }

        public COlpUtilSimGlobalVariableHandler GlobalVariablesHandler
        {
            get { return m_globVariablesHandler; }
        }

        internal COlpUtilSimParallelTaskOperandsHandler ParallelTaskOperandsHandler
        {
            get { return m_parallelTaskOperandsHandler; }
        }

        /// <summary>
        /// Init resets this flag to false.
        /// </summary>
        internal bool ParallelTaskRegisteredOperandsHaveChanged
        {
            get { return m_bParallelTaskRegisteredOperandsHaveChanged; }
            set { m_bParallelTaskRegisteredOperandsHaveChanged = value; }
        }

        /// <summary>
        /// Init resets this flag to false.
        /// </summary>
        internal bool ParallelTaskIsWaitingForActivation
        {
            get { return m_bParallelTaskIsWaitingForActivation; }
            set { m_bParallelTaskIsWaitingForActivation = value; }
        }

        public bool HasParallelTasks
        {
            get { return m_hasParallelTasks; }
        }

        /// <summary>
        /// Init always assigns a new parallel task object, so this property is true after any call
        /// to Init.
        /// </summary>
        public bool IsParallelTask
        {
            get { return m_parallelTask != null; }
        }
        #endregion


        #region additional properties

        /// <summary>
        /// Top of the traverser stack, which is the innermost traverser pushed by Init or
        /// PushLocationsAndCommandsTraverser. Returns null when the stack is empty.
        /// </summary>
        public COlpUtilLocationsAndCommandsTraverser CurrentLocationsAndCommandsTraverser
        {
            get
            {
                if (m_stkLocationsAndCommandsTraversers.Count == 0)
                    return null;

                return m_stkLocationsAndCommandsTraversers.Peek();
            }
        }

        /// <summary>
        /// Exposes the stack object itself, so callers can push and pop on it directly.
        /// </summary>
        internal Stack<COlpUtilLocationsAndCommandsTraverser> LocationsAndCommandsTraverserStack
        {
            get { return m_stkLocationsAndCommandsTraversers; }
        }

        public TxRobotSimulationEngineServicesProvider EngineServices
        {
            get { return m_engineServices; }
        }

        /// <summary>
        /// Signals are honored only in line simulation, or in a sequence-editor simulation when
        /// to-robot signals are supported. The global simulation option can still force them to be
        /// ignored. For example, a sequence-editor run with support enabled and the option off
        /// gives false.
        /// </summary>
        public bool IgnoreSignals
        {
            get { return !(IsLineSimulation || (ShouldToRobotSignalsBeSupported && IsSimulationFromSequenceEditor)) ||
                    TxApplication.Options.Simulation.IgnoreSignals; }
        }

        public bool IsInMotion
        {
            get { return m_bInMotion; }
        }

        /// <summary>
        /// The robot counts as waiting whenever a waiting expression is set. Init clears it.
        /// </summary>
        public bool IsWaitingForSignals
        {
            get { return m_currentWaitingExpression != null; }
        }

        /// <summary>
        /// Returns false if any stacked traverser still has a next location. Otherwise it finds the
        /// operation being simulated: the sequence editor's current operation, or else the first
        /// operation in the path editor. If that operation contains an operation linked after the
        /// current simulated operation, and that operation is run by the same robot system, there
        /// is more to move and the result is false. In every other case, including when no
        /// containing operation is found, the result is true.
        /// </summary>
        public bool IsLastLocation
        {
            get
            {
                foreach (COlpUtilLocationsAndCommandsTraverser loc in m_stkLocationsAndCommandsTraversers)
                {
                    if (loc.ExistNextLocation)
                        return false;
                }

                // Last location in operation is same as simulated.
                // Skip "factory loop"
                COlpUtilOperation currOp = null;
                if (IsSimulationFromSequenceEditor)
                    currOp = COlpUtilOperation.WrapOperation(TxApplication.ActiveDocument.CurrentOperation, this);
                else if (TxApplication.ViewersManager.PathEditorViewer != null)
                {
                    ITxPathEditorViewableOperations pathEdOps = TxApplication.ViewersManager.PathEditorViewer.Items as ITxPathEditorViewableOperations;
                    if (pathEdOps != null && pathEdOps.Operations.Count > 0)
                        currOp = COlpUtilOperation.WrapOperation(pathEdOps.Operations[0], this);
                }

                if (currOp != null && CurrentSimulatedOperation != null)
                {
                    tOlpUtilOperationLink[] nextOperations = CurrentSimulatedOperation.OutgoingLinks;

                    if (nextOperations.Length > 0)
                    {
                        for (int nIndex = 0; nIndex < nextOperations.Length; ++nIndex)
                        {
                            COlpUtilRoboticOperation nextOp = nextOperations[nIndex].Operation as COlpUtilRoboticOperation;

                            if (nextOp != null && currOp.Contains(nextOp)
                                && RobotSystem.Equals(nextOp.GetOperatingTxRobot()))
                                return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Throws when the RRS engine is active. Otherwise returns the engine services cast with
        /// 'as', which gives null if the provider is not a MOP provider.
        /// </summary>
        public TxRobotSimulationMOPServicesProvider MopEngineServices
        {
            get
            {
                if (SimulationEngine == EnumOlpUtilSimulationEngine.RRS)
                    throw new COlpUtilMopInvokationInRrsContextException();

                return m_engineServices as TxRobotSimulationMOPServicesProvider;
            }
        }

        /// <summary>
        /// Throws when the RRS engine is active. In NONE mode the single-robot handler is returned.
        /// In SYNC, COOP and any other mode, the handler is looked up in the dictionary under the
        /// first participant robot.
        /// </summary>
        public COlpUtilMopMotionParamsHandler MopMotionParamsHandler
        {
            get
            {
                if (SimulationEngine == EnumOlpUtilSimulationEngine.RRS)
                    throw new COlpUtilMopInvokationInRrsContextException();

                EnumOlpUtilRobotCooperationMode eCooperationMode = m_cooperationMode;

                switch (eCooperationMode)
                {
                    case EnumOlpUtilRobotCooperationMode.NONE:
                        return m_mopMotionParamsHandler; // single robot
                    case EnumOlpUtilRobotCooperationMode.SYNC:
                    case EnumOlpUtilRobotCooperationMode.COOP:
                    default:
                        return m_dicMopMotionParamsHandler[m_participantRobotsAndRoles[0].Robot]; // first participant robot
                }
            }
        }

        /// <summary>
        /// Auto-teach requires the simulation player's setting to be on. In addition, either the
        /// robot system has auto-teach on, or the simulation was not started from the sequence
        /// editor.
        /// </summary>
        public bool AutoTeach
        {
            get
            {
                if (TxApplication.ActiveDocument.SimulationPlayer.AutoTeach && RobotSystem.AutoTeach)
                    return true;

                if (TxApplication.ActiveDocument.SimulationPlayer.AutoTeach && !IsSimulationFromSequenceEditor)
                    return true;

                return false;
            }
        }

        internal bool IsOlpDebuggerActive
        {
            get { return RobotSystem.IsOlpDebuggerActive; }
        }

        internal bool IsInAutoTestMode
        {
            get { return RobotSystem.IsInAutoTestMode; }
        }

        internal IOlpUtilMotionParametrizableObjectWithCommands CurrentSimulatedObject
        {
            get { return m_currentSimulatedObject; }
            set { m_currentSimulatedObject = value; }
        }

        /// <summary>
        /// Inside a call, returns the top of the called-operations stack. Otherwise the operation
        /// is derived from the simulation root: a compound or concurrent operation is wrapped
        /// directly, a program yields its first robotic operation, and a location yields its parent
        /// operation. Any other root type returns null. A new program or location wrapper is built
        /// on each read.
        /// </summary>
        public COlpUtilRobotSystemRoboticOperation CurrentSimulatedOperation
        {
            get
            {
                COlpUtilRobotSystemRoboticOperation op = PeekCalledOperationsStack();

                if (op == null) // not in call()
                {
                    if (m_simulationRoot is ITxOrderedCompoundOperation || m_simulationRoot is ITxConcurrentRoboticOperation)
                    {
                        return COlpUtilOperation.WrapOperation(m_simulationRoot as ITxRoboticOperation, this) as COlpUtilRobotSystemRoboticOperation;
                    }
                    else if (m_simulationRoot is ITxRoboticProgram)
                    {
                        COlpUtilRoboticProgram program = new COlpUtilRoboticProgram(m_simulationRoot as ITxRoboticProgram, this);
                        return program.FirstRoboticOperation;
                    }
                    else if (m_simulationRoot is ITxRoboticLocationOperation)
                    {
                        COlpUtilLocation location = new COlpUtilLocation(m_simulationRoot as ITxRoboticLocationOperation, this);
                        return (location.ParentOperation);
                    }
                }

                return op;
            }
        }
        #endregion


        /// <summary>
        /// Hands out dummy relative-move locations from a pool, round robin. The pool is rebuilt
        /// under a new dummy weld operation when it is empty or any entry is null or invalid. A
        /// rebuild leaves the index at Count-1, so the next increment wraps to 0. With three
        /// locations, successive calls return index 0, 1, 2, then 0 again. Null is returned when
        /// the weld operation or any location cannot be created.
        /// </summary>
        public COlpUtilLocation GetCreateDummyRelMoveLocation(IOlpUtilSimulationStep step)
        {
            bool bCreateNewDummyLocations = true;

            if (m_dummyRelMoveLocations.Count > 0)
            {
                bCreateNewDummyLocations = false;

                foreach (COlpUtilLocation loc in m_dummyRelMoveLocations)
                {
                    if (loc == null || !loc.IsValid())
                    {
                        bCreateNewDummyLocations = true;
                        break;
                    }
                }
            }

            if (bCreateNewDummyLocations)
            {
                COlpUtilRoboticOperation dummyWeldOp = CreateDummyWeldOperation(C_STR_DUMMY_REL_MOVE);

                if (dummyWeldOp == null)
                    return null;

                // The compound parent is kept so it can be hidden below.
                m_dummyRelMoveCompoundOperation = dummyWeldOp.ParentCompoundOperation;

                m_dummyRelMoveLocations.Clear();

                for (int i = 0; i < NumRelMoveDummyLocations; ++i)
                {
                    COlpUtilLocation dummyLocation;

                    // Every dummy via location is created at the absolute location of the robot
                    // system's RRS world frame.
                    dummyLocation = dummyWeldOp.CreateAndAppendViaLocation(C_STR_DUMMY_REL_MOVE, RobotSystem.RrsWorldFrame.AbsoluteLocation, null);
                    if (dummyLocation == null)
                    {
                        ReportError("FAILED_TO_CREATE_VIA_LOCATION", C_STR_DUMMY_REL_MOVE, C_STR_DUMMY_REL_MOVE);
                        return null;
                    }

                    RobotSystem.WrapLocation(ref dummyLocation);
                    m_dummyRelMoveLocations.Add(dummyLocation);
                }

                (m_dummyRelMoveCompoundOperation.TxOperation as ITxDisplayableObject).Blank();
                m_iDummyRelMoveLocationIndex = m_dummyRelMoveLocations.Count - 1;
            }

            ++m_iDummyRelMoveLocationIndex;

            if (m_iDummyRelMoveLocationIndex >= m_dummyRelMoveLocations.Count)
                m_iDummyRelMoveLocationIndex = 0;

            COlpUtilLocation dummyRelMoveLocation = m_dummyRelMoveLocations[m_iDummyRelMoveLocationIndex];

            COlpUtilLocation currStepAsLocation = step as COlpUtilLocation;

            // When the step is itself a dummy location, its stored instruction is copied. This
            // keeps the highlighted instruction on the step that started the first relative move,
            // not on an intermediate dummy.
            if (currStepAsLocation != null && IsDummyRelMoveLocation(currStepAsLocation))
            {
                // in case of nested relative moves we keep the original dummy move active instruction
                dummyRelMoveLocation.DummyMoveActiveInstruction = currStepAsLocation.DummyMoveActiveInstruction;
            }
            else
                dummyRelMoveLocation.DummyMoveActiveInstruction = step;

            return dummyRelMoveLocation;
        }

        /// <summary>
        /// The player's line-simulation state is read on first access and cached in a tri-state
        /// field, so later reads do not query the player again.
        /// </summary>
        public bool IsLineSimulation
        {
            get
            {
                if (m_bIsLineSimulation == EnumOlpUtilBool.UNDEFINED)
                    m_bIsLineSimulation = TxApplication.ActiveDocument.SimulationPlayer.IsLineSimulation
                        ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.FALSE;

                return m_bIsLineSimulation == EnumOlpUtilBool.TRUE;
            }
        }

        /// <summary>
        /// True only when the simulation root is a single location operation.
        /// </summary>
        public bool IsMotionToSingleLocation
        {
            get { return m_simulationRoot is ITxLocationOperation; }
        }

        public EnumOlpUtilRobotCooperationMode CooperationMode
        {
            get { return m_cooperationMode; }
        }

        public List<tOlpUtilRobotAndRole> ParticipantRobotsAndRoles
        {
            get { return m_participantRobotsAndRoles; }
        }

        internal string CurrentWaitingExpression
        {
            get { return m_currentWaitingExpression; }
            set { m_currentWaitingExpression = value; }
        }


        internal COlpUtilSignalChangedNotificationList CurrentSignalChangedNotificationList
        {
            get { return m_currentSignalChangedNotificationList; }
        }


        internal COlpUtilGlobalVariableChangedNotificationList CurrentGlobVarChangedNotificationList
        {
            get { return m_currentGlobVarChangedNotificationList; }
        }

        /// <summary>
        /// Maps a location to the instruction to highlight. For a dummy relative-move location, the
        /// instruction that created it is used instead. A command with a real TxCommand maps to
        /// that command. A command inside a customized command maps to its simulation-layer line,
        /// and a command under a customized location maps to that location's layer line; otherwise
        /// the result is null. A creating location replaces loc.
        /// </summary>
        ITxActiveInstruction GetActiveInstructionLocation(COlpUtilLocation loc)
        {
            if (loc == null)
                return null;

            COlpUtilLocation dummyInstr = null;

            if (IsDummyRelMoveLocation(loc))
            {
                COlpUtilRoboticCommand dummyMoveCommand = loc.DummyMoveActiveInstruction as COlpUtilRoboticCommand;

                if (dummyMoveCommand != null)
                {
                    if (dummyMoveCommand.TxCommand != null)
                    {
                        return new TxRoboticCommandActiveInstruction()
                        {
                            Command = dummyMoveCommand.TxCommand,
                            ParentOperationOrLocation = dummyMoveCommand.ParentOperation.TxOperation as ITxRoboticOperation
                        };
                    }
                    else
                    {
                        COlpUtilRoboticCommand customizedCmd = dummyMoveCommand.ParentCustomizedCommand;

                        if (customizedCmd != null && customizedCmd.IsCustomizedCommand)
                        {
                            TxCustomizedCommandSimulationLayerActiveInstruction instr = new TxCustomizedCommandSimulationLayerActiveInstruction();

                            instr.ParentCustomizedCmd = customizedCmd.TxCommand;
                            instr.ParentOperationOrLocation = customizedCmd.ParentOperation.TxOperation as ITxRoboticOperation;
                            instr.SimulationLayerLineIndex = dummyMoveCommand.CustomizedSimulationLayerLineIndex;

                            return instr;
                        }
                        else
                        {
                            COlpUtilLocation parentLocation = dummyMoveCommand.ParentCustomizedLocation;

                            if (parentLocation != null)
                            {
                                TxCustomizedLocationSimulationLayerActiveInstruction instr = new TxCustomizedLocationSimulationLayerActiveInstruction();

                                instr.ParentLocation = parentLocation.TxLocation;
                                instr.SimulationLayerLineIndex = dummyMoveCommand.CustomizedSimulationLayerLineIndex;

                                return instr;
                            }
                        }
                    }

                    return null;
                }

                dummyInstr = loc.DummyMoveActiveInstruction as COlpUtilLocation;

                if (dummyInstr != null)
                    loc = dummyInstr;
            }

            // The dummyInstr != loc test sends a location substituted from a dummy straight to a
            // plain location instruction, even when that location is customized.
            if (loc.IsCustomized && dummyInstr != loc)
            {
                TxCustomizedLocationSimulationLayerActiveInstruction customizedLocInstr = new TxCustomizedLocationSimulationLayerActiveInstruction();

                customizedLocInstr.ParentLocation = loc.TxLocation;

                int index = CurrentLocationsAndCommandsTraverser.CurrentItemIndex - 1;

                // if index == 0, we're at sim current location, highlight the 1st sim layer line
                if (index < 0)
                    index = 0;

                customizedLocInstr.SimulationLayerLineIndex = index;

                return customizedLocInstr;
            }

            return new TxLocationActiveInstruction()
            {
                Location = loc.TxLocation
            };
        }

        /// <summary>
        /// Chooses what the viewer highlights as active. Without engine services or a traverser, it
        /// returns the end-of-operation instruction. While the robot is in motion, it returns the
        /// target location. Otherwise it scans the current step and up to
        /// C_INT_INVALID_INSTRUCTION_NUMBER_MAX-1 following steps. Locations map through
        /// GetActiveInstructionLocation, real commands map to command instructions, and commands
        /// built only for simulation fall back to the previous real command. If nothing is found,
        /// the end-of-operation instruction of the current operation is returned.
        /// </summary>
        public ITxActiveInstruction GetActiveInstruction()
        {
            if (m_engineServices == null || CurrentLocationsAndCommandsTraverser == null)
                return GetActiveInstructionOp(null);

            COlpUtilLocation loc = null;
            bool bIsCustomized = false;

            // if we are in motion, skip all our movements and commands. return the target
            // the reason we check isInMotion is because the traverser item is not presise (due to engine calling MC_ProcessMotion twice,
            // so the active instruction might be wrong when we're in regular movement
            if (IsInMotion)
            {
                loc = GetCurrentTargetLocation();

                if (loc != null)
                    return GetActiveInstructionLocation(loc);
            }

            IOlpUtilSimulationStep step = null;

            // search the current and the following items, looking for an active instruction
            for (int i = 0; i < C_INT_INVALID_INSTRUCTION_NUMBER_MAX; ++i)
            {
                // The first pass uses the traverser's current item. Later passes peek ahead by
                // offset with GetNextSimulatedStep.
                if (i == 0)
                {
                    step = CurrentLocationsAndCommandsTraverser.CurrentItem;

                    if (step == null)
                        break;
                }
                else
                {
                    step = GetNextSimulatedStep(i);

                    if (step is COlpUtilLocation)
                        return GetActiveInstructionLocation(step as COlpUtilLocation);

                    if (step == null) // end of operation, nothing to do here
                        break;
                }

                COlpUtilRoboticCommand command = step as COlpUtilRoboticCommand;
                if (command == null)
                {
                    // step is location
                    loc = step as COlpUtilLocation;

                    if (loc != null)
                        return GetActiveInstructionLocation(loc);

                    return GetActiveInstructionOp(null);
                }

                COlpUtilRoboticCommand customizedCmd = command.ParentCustomizedCommand;

                // op step const
                if (command.TxCommand == null && !(customizedCmd != null && customizedCmd.IsCustomizedCommand))
                {
                    // The previous real command is looked up again for notify commands and when
                    // the cache is empty or has no TxCommand. Otherwise the cached
                    // m_prevSimulatedCommand is reused as it stands.
                    if (command.IsNotifySimulationCommandFromDefaultController ||
                        m_prevSimulatedCommand == null || m_prevSimulatedCommand.TxCommand == null)
                    {
                        if (command.IsNotifySimulationCommandFromDefaultController)
                        {
                            string sCmdText = command.Text;

                            // if we are in auto mode - credibility on the simulation just reached the op signal wait,
                            // but we actually already notified to tnw end of the operation, so we skip all the
                            // notify commands, and get the first "real" one
                            if (sCmdText.StartsWith("# NotifyProcessingOperationCommandsEnded"))
                                continue;

                            // if after the notify op end, we are at sub operation start, get the operation and show it
                            if (sCmdText.StartsWith("# NotifySubOperationExecutionEnded"))
                                return GetActiveInstructionOp(command.GetObjectElement(1) as ITxRoboticOperation);

                            // we don't relly know what's going on after we notified that movement has ended
                            // (or we request to show target for 2 syncing), and before we start stock the next command.
                            // we have nothing to do but wait for the next command to start
                            if (sCmdText.StartsWith("# NotifyMovingToTargetEnded") || sCmdText.StartsWith("# NotifyProcessingTargetEnded"))
                                continue;
                        }

                        command = GetPreviousTxOrCustomizedCommand(out bIsCustomized);

                        if (command == null) // no previous command to highlight, show a location
                        {
                            loc = step as COlpUtilLocation;

                            if (loc == null) // no location to show, nothing to return
                                return GetActiveInstructionOp(null);

                            if (!loc.IsCustomized && IsDummyRelMoveLocation(loc))
                            {
                                if (command.ParentCustomizedLocation != null)
                                {
                                    TxCustomizedLocationSimulationLayerActiveInstruction customizedLocInstr = new TxCustomizedLocationSimulationLayerActiveInstruction();

                                    customizedLocInstr.ParentLocation = command.ParentCustomizedLocation.TxLocation;
                                    customizedLocInstr.SimulationLayerLineIndex = command.CustomizedSimulationLayerLineIndex;

                                    return customizedLocInstr;
                                }

                                TxLocationActiveInstruction instr = new TxLocationActiveInstruction();

                                if (loc.DummyMoveActiveInstruction is COlpUtilLocation)
                                    instr.Location = (loc.DummyMoveActiveInstruction as COlpUtilLocation).TxLocation;
                                else
                                    instr.Location = loc.TxLocation;

                                return instr;
                            }

                            return GetActiveInstructionLocation(loc);
                        }

                        // The found command is cached, so later calls for simulation-only steps
                        // can reuse it without searching again.
                        m_prevSimulatedCommand = command;
                    }

                    command = m_prevSimulatedCommand;

                    customizedCmd = command.ParentCustomizedCommand;
                }

                // A command inside a customized command is shown as a line of that command's
                // simulation layer.
                if (customizedCmd != null && customizedCmd.IsCustomizedCommand)
                {
                    if (!customizedCmd.TxCommand.IsValid()) // deleted command
                    {
                        command = GetPreviousTxOrCustomizedCommand(out bIsCustomized);

                        // When the previous lookup reports a customized command, the location is
                        // shown instead: the step itself if it is a location, otherwise
                        // m_currentSimulatedLoc.
                        if (bIsCustomized) // no previous command to highlight, show location
                        {
                            loc = step as COlpUtilLocation;

                            if (loc != null)
                                return GetActiveInstructionLocation(loc);

                            return GetActiveInstructionLocation(m_currentSimulatedLoc);
                        }
                        else if (command == null)
                            continue;

                        // The command found by the lookup keeps a customized parent only when it
                        // is itself a customized command. Otherwise it falls through to the plain
                        // command check below.
                        customizedCmd = command.IsCustomizedCommand ? command.ParentCustomizedCommand : null;
                    }

                    if (customizedCmd != null)
                    {
                        TxCustomizedCommandSimulationLayerActiveInstruction instr = new TxCustomizedCommandSimulationLayerActiveInstruction();

                        instr.ParentCustomizedCmd = customizedCmd.TxCommand;
                        instr.ParentOperationOrLocation = customizedCmd.ParentOperation.TxOperation as ITxRoboticOperation;
                        instr.SimulationLayerLineIndex = command.CustomizedSimulationLayerLineIndex;

                        return instr;
                    }
                }

                // A command whose TxCommand has been deleted returns nothing here, and the loop
                // moves on to the next step.
                if (command.TxCommand.IsValid()) // not deleted
                {
                    TxRoboticCommandActiveInstruction instr = new TxRoboticCommandActiveInstruction();

                    instr.Command = command.TxCommand;
                    instr.ParentOperationOrLocation = command.ParentOperation.TxOperation as ITxRoboticOperation;

                    return instr;
                }
            }

            return GetActiveInstructionOp(null);
        }

        /// <summary>
        /// Builds an end-of-operation instruction for the given operation, or for the current
        /// simulated operation when op is null. Returns null when neither exists.
        /// </summary>
        private ITxActiveInstruction GetActiveInstructionOp(ITxRoboticOperation op)
        {
            TxEndOfRoboticOperationActiveInstruction rv = new TxEndOfRoboticOperationActiveInstruction();

            if (op != null)
                rv.Operation = op;
            else if (CurrentSimulatedOperation != null)
                rv.Operation = CurrentSimulatedOperation.TxOperation as ITxRoboticOperation;
            else
                rv = null;

            return rv;
        }

        /// <summary>
        /// Prepares a simulation run of a module procedure. Flags and the parallel task are reset
        /// on every call. The robot system, command executor and breakpoint state are built only
        /// when there is no robot system yet. The traverser stack is then cleared and the root
        /// traverser is pushed with the procedure body. A missing module or procedure, an empty
        /// module, or a failed license check reports an error, calls SimulationProcessFailed and
        /// returns early.
        /// </summary>
        internal void Init(string sModule, string sProc, TxRobotSimulationEngineServicesProvider engineServices, ITxRobot robot)
        {
            // initialize the simulation process failed flag
            m_bSimulationProcessFailed = false;

            // An empty procedure name is treated like null, so both select the module's first
            // procedure without parameters.
            if (sProc == string.Empty)
                sProc = null;

            // set engine (RobCAD) Service provider
            m_engineServices = engineServices;

            // set current parallel task
            m_parallelTask = new COlpUtilParallelTask(sModule, sProc);

            m_bParallelTaskRegisteredOperandsHaveChanged = false;
            m_bParallelTaskIsWaitingForActivation = false;

            // define if simulation was reset since last start - the result will be needed when we get the command err/res vars
            // second time
            if (m_robotSystem == null)
            {
                // Cached operation wrappers and the last customized-command parent are discarded
                // only on the first Init, which is also the only call that marks the simulation as
                // reset.
                m_bSimulationHasBeenResetSinceLastStart = true;
                COlpUtilOperation.ResetCachedOperations();
                m_CustomizedCommandLastParent = null;
            }
            else
                m_bSimulationHasBeenResetSinceLastStart = false;

            InitControllerSpecificMessages();

            // build the roobt system - only at line start, or robot changed (cooperation/other file to run in robot)
            if (m_robotSystem == null)
            {
                m_robotSystem = new COlpUtilRobot(robot as TxRobot, this);

                // raise build robot system complete event
                // this was added to allow user's abilty to hook-up later to the built robot and
                // set there some global robot system attribute, like the default orientation
                WrapRobotSystem(ref m_robotSystem);

                m_sRobotName = RobotSystem.Name;

                // init robot system members
                m_robotSystem.Init();

                RobotSystem.TraverserCallbacksEnabled = true;

                // CPU time display is enabled only when the registry simulation option CPUTime
                // equals 1, and the performance timer starts at once.
                if (COlpUtilMisc.GetTecnomatixIntSimulationOptionFromRegistry("CPUTime") == 1)
                {
                    m_bDisplayCpuTime = true;
                    m_perfo.Start();
                }
                else
                    m_bDisplayCpuTime = false;

                m_reportDebug = m_robotSystem.SimulationTraceMode;

                if (sProc == null)
                    ReportDebugNote("Init {0}", sModule);
                else
                    ReportDebugNote("Init {0}:{1}", sModule, sProc);

                m_commandExecutor = CreateCommandExecutor();

                m_calledOperationsStack.Clear();

                m_bIsStatusBarEnabled = !TxApplication.Options.Simulation.DisableStatusBarMessages;

                m_breakPointsService = TxDebugServicesManager.Instance.GetBreakPointsService(m_robotSystem.TxRobot);

                m_currentBreakPoint = null;
                m_currentBreakPointSimulationStep = null;
                m_bSkipToOccured = false;
                m_currentBreakPointRrsEventId = -99999;
            }

            // Any traverser left from a previous run is dropped before the new root is pushed.
            ClearCurrentLocationsAndCommandsTraverser();

            COlpUtilRobotModuleProcedure simulatedProc = null;
            COlpUtilRobotModule module = RobotSystem.RobotModulesHandler.GetParallelTaskModuleByName(sModule);
            // Only a null list of loaded parallel-task module names counts as having no parallel
            // tasks, so an empty list still sets the flag.
            m_hasParallelTasks = RobotSystem.RobotModulesHandler.GetLoadedParallelTaskModuleNames(m_robotSystem.Robot) != null;

            if (module == null)
            {
                ReportError("ROBOT_MODULE_FILE_NOT_FOUND", sModule);
                SimulationProcessFailed();
                return;
            }

            if (module.ProceduresCount == 0)
            {
                ReportError("ROBOT_MODULE_EMPTY", sModule);
                SimulationProcessFailed();
                return;
            }

            if (sProc != null)
            {
                simulatedProc = module.GetProcedureByName(sProc);

                if (simulatedProc == null)
                {
                    ReportError("PROC_NOT_FOUND_IN_ROBOT_MODULE_FILE", sProc, sModule);
                    SimulationProcessFailed();
                    return;
                }
            }
            else
            {
                simulatedProc = module.FirstProcedureWithoutParameter;

                if (simulatedProc == null)
                {
                    ReportError("ROBOT_MODULE_EMPTY", sModule);
                    SimulationProcessFailed();
                    return;
                }
            }

            StringCollection body = simulatedProc.GetBody(this, null);

            PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, body, true));

            // For cyclic parallel tasks, the body is bracketed by a start command inserted at
            // index 0 and an end command appended after the last item. Neither command has a
            // program view.
            if (RobotSystem.AreParallelTasksCyclic)
            {
                COlpUtilRoboticCommand startParallelTaskCommand = new COlpUtilRoboticCommand("# StartParallelTask", this);
                startParallelTaskCommand.SimProgramView = null;
                CurrentLocationsAndCommandsTraverser.InsertCommand(0, startParallelTaskCommand);

                COlpUtilRoboticCommand endParallelTaskCommand = new COlpUtilRoboticCommand("# EndParallelTask", this);
                endParallelTaskCommand.SimProgramView = null;
                CurrentLocationsAndCommandsTraverser.AppendCommand(endParallelTaskCommand);
            }

            string sLicenseKey = LicenseKey;

            // The license key is passed by reference, so the error reports whatever value the
            // check leaves in it. The root traverser has already been pushed when this check
            // fails.
            if (!COlpUtilMisc.CheckOutControllerLicense(ref sLicenseKey, RobotExpertLicenseKeyPrefix))
            {
                ReportError("CHECK_LICENSE_FAILED", sLicenseKey);
                SimulationProcessFailed();
                return;
            }

            m_currentWaitingExpression = null;
            m_currentSimulatedLocForcedToFullArrival = false;
        }

        /// <summary>
        /// Builds a traverser over the operation, marks whether it is a switch-case dummy, and
        /// pushes it. It then serves as CurrentLocationsAndCommandsTraverser until it is popped.
        /// </summary>
        internal void PushLocationsAndCommandsTraverser(COlpUtilRoboticOperation op, bool bIsSwitchCaseDummyOperation)
        {
            COlpUtilLocationsAndCommandsTraverser newTraverser = new COlpUtilLocationsAndCommandsTraverser(this, op);

            newTraverser.IsSwitchCaseDummyOperation = bIsSwitchCaseDummyOperation;

            PushCurrentLocationsAndCommandsTraverser(newTraverser);
        }
    }
}
