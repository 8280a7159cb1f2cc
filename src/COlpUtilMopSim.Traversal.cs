/*
 * Drives robot program simulation through a stack of traversers that walk locations and commands.
 * It also reports operation, motion and device events to the simulation engine. Every push method
 * wraps a source (an operation, a program, a command list or text lines) in a traverser and stacks
 * it through PushCurrentLocationsAndCommandsTraverser, which registers that traverser's operation
 * locations; PopCurrentLocationsAndCommandsTraverser undoes this. The jump methods act on the
 * current traverser and pop outward to enclosing traversers when a level is used up or cannot
 * satisfy the jump. Sub-operation start and end keep a called-operations stack, and they carry an
 * exit way point in m_pendingExitWayPoint from one operation's end to the next one's start. The
 * registration methods store engine registration ids in notification lists, and
 * IsCurrentCommandWait reads those lists.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Collections;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using Tecnomatix.Engineering.Ui;
using System.Windows.Forms;

using EMPUSERMGMTLib;
using UiInternalControls;
using TxEuEngineeringExtensions;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
    public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
    {
        /// <summary>
        /// Each push overload follows one pattern: it builds a traverser over the given source,
        /// with a back-reference to this simulator, and pushes it so that it becomes the current
        /// traverser.
        /// </summary>
        internal void PushLocationsAndCommandsTraverser(COlpUtilMultiRobotSyncRoboticOperation op)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, op);
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        internal void PushLocationsAndCommandsTraverser(COlpUtilRoboticProgram prog)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, prog);
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        internal void PushLocationsAndCommandsTraverser(COlpUtilCompoundOperation op)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, op);
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        internal void PushCommandsTraverser(COlpUtilRoboticCommand command)
        {
            // The single command is wrapped in a one-element array so that the array-based
            // traverser constructor can be reused.
            COlpUtilRoboticCommand[] aRoboticCommand = new COlpUtilRoboticCommand[1] { command };
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, aRoboticCommand);
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        /// <summary>
        /// Builds the same one-command traverser as PushCommandsTraverser, then marks it as running
        /// an interrupt's trap routine. It copies the interrupt's MotionStopped state into the
        /// traverser before pushing.
        /// </summary>
        public void PushInterruptTrapRoutineTraverser(COlpUtilRoboticCommand command, COlpUtilSimInterrupt interrupt)
        {
            COlpUtilRoboticCommand[] aRoboticCommand = new COlpUtilRoboticCommand[1] { command };
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, aRoboticCommand);
            op_locs_and_coms_traverser.CurrentInterrupt = interrupt;
            op_locs_and_coms_traverser.IsInterruptMotionStopped = interrupt.MotionStopped;

            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        internal void PushCommandsTraverser(TxRoboticCommandData[] commands)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, commands);
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        /// <summary>
        /// bProgramView is passed through to the traverser. A null localSimVariables leaves the
        /// traverser's own variable set untouched instead of overwriting it with null.
        /// </summary>
        internal void PushCommandsTraverser(StringCollection commands, bool bProgramView, System.Collections.Generic.Dictionary<string, COlpUtilSimVariable> localSimVariables)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, commands, bProgramView);
            if (localSimVariables != null)
            {
                op_locs_and_coms_traverser.LocalSimVariables = localSimVariables;
            }
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        /// <summary>
        /// This is the text-line variant of the trap-routine push. The interrupt and its
        /// motion-stopped state are set before the push, as in the command variant.
        /// </summary>
        internal void PushInterruptTrapRoutineTraverser(StringCollection commands, COlpUtilSimInterrupt interrupt, bool bProgramView)
        {
            COlpUtilLocationsAndCommandsTraverser op_locs_and_coms_traverser = new COlpUtilLocationsAndCommandsTraverser(this, commands, bProgramView);
            op_locs_and_coms_traverser.CurrentInterrupt = interrupt;
            op_locs_and_coms_traverser.IsInterruptMotionStopped = interrupt.MotionStopped;
            PushCurrentLocationsAndCommandsTraverser(op_locs_and_coms_traverser);
        }

        internal void NotifySubOperationExecutionStarted(COlpUtilRobotSystemRoboticOperation calledOp)
        {
            // The caller is peeked before the callee is pushed, so it is the operation that was
            // running when this call began. At top level there is no caller and the result is
            // null.
            COlpUtilRobotSystemRoboticOperation nativeCallingOp = PeekCalledOperationsStack();

            m_bAtOperationLevel = true;

            if (nativeCallingOp != null)
            {
                // The engine hears of a sub-operation start only when a calling operation exists.
                // The ENG_OPERATION started event below is sent in both cases.
                ReportDebugNote("Notify SubOperation Execution Started {0} from {1}", calledOp.Name, nativeCallingOp.Name);
                // Send notification of the start of the operation to the simulation related engine.
                m_engineServices.SubOperationExecutionStarted(calledOp.TxOperation, nativeCallingOp.TxOperation);
            }

            NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ENG_OPERATION, TxOlpCTREventStatus.E_STARTED, calledOp.TxOperation, RobotSystem.Robot.TxRobot, null));

            // Pushing the callee here lets the next nested start peek it as its caller, and lets
            // NotifySubOperationExecutionEnded pop it.
            PushCalledOperationsStack(calledOp);

            // add entry way point motion
            if ((calledOp as COlpUtilRoboticOperation) != null)
            {
                COlpUtilLocation op_entry_way_point = (calledOp as COlpUtilRoboticOperation).EntryWayPoint;
                // A connection path is built when the new operation has an entry way point, when
                // the previous operation left a pending exit way point, or both. Either end may be
                // null.
                if ((op_entry_way_point != null) || (m_pendingExitWayPoint != null))
                {
                    List<COlpUtilRoboticCommand> way_point_connection_commands = CreateWayPointConnectionPath(m_pendingExitWayPoint, op_entry_way_point);
                    if ((way_point_connection_commands != null) && (way_point_connection_commands.Count > 0))
                    {
                        // The path traverser is pushed on top, so its connecting motions run
                        // before anything below it in the stack.
                        PushCommandsTraverser(way_point_connection_commands);
                    }
                }
            }
            // The pending exit way point is cleared even when no path was built, so it is used for
            // at most one following operation start.
            m_pendingExitWayPoint = null;
        }

        internal bool ProgramExit(Stack<COlpUtilLoopOrConditionInfo> loopAndConditionStack, Regex rStartBlock, Regex rEndBlock)
        {
            // Unwinds for a program exit. The current traverser jumps to its end; then, while
            // jumps succeed and more than one traverser remains, the top is popped and the next
            // one also jumps to its end. With a stack of program, called operation and trap
            // routine, all three jump, two are popped, and the bottom traverser stays at its end.
            // The first failed jump stops the unwinding and is returned.
            bool succeeded = CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, rStartBlock, rEndBlock);
            while ((succeeded == true) && (m_stkLocationsAndCommandsTraversers.Count > 1))
            {
                PopCurrentLocationsAndCommandsTraverser();
                succeeded = CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, rStartBlock, rEndBlock);
            }

            return succeeded;
        }

        internal void NotifySubOperationExecutionEnded(COlpUtilRobotSystemRoboticOperation calledOp)
        {
            // A null result means the called-operations stack had nothing to pop for this
            // operation. The method then reports an internal error and stops before sending any
            // notification.
            COlpUtilRobotSystemRoboticOperation popedOp = PopCalledOperationsStack(calledOp);
            if (popedOp == null)
            {
                ReportInternalError("NotifySubOperationExecutionEnded failed: no called operation in stack");
                return;
            }

            // Locations whose processing was started and that belong to the ending robotic
            // operation get a processing-ended notification.
            if ((m_processingStartedLocations.Count > 0) && ((calledOp as COlpUtilRoboticOperation) != null))
            {
                COlpUtilLocationList toRemove = new COlpUtilLocationList(this);
                foreach (COlpUtilLocation loc in m_processingStartedLocations)
                {
                    if ((calledOp as COlpUtilRoboticOperation).LocationList.Contains(loc) == true)
                    {
                        NotifyProcessingTargetEnded(loc);
                        toRemove.Add(loc, false);
                    }
                }

                // Matches are collected first and removed after the scan, so
                // m_processingStartedLocations is not changed while it is being enumerated.
                foreach (COlpUtilLocation loc in toRemove)
                {
                    m_processingStartedLocations.Remove(loc);
                }
            }

            // Do not notify if the $OP_fname is a command
            if (m_calledOperationsStack.Count > 0)
            {
                ReportDebugNote("Ending Operation  " + popedOp.Name);
                // Send notification of the end of the operation to the simulation related engine.
                m_engineServices.SubOperationExecutionEnded(popedOp.TxOperation);
            }

            NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ENG_OPERATION, TxOlpCTREventStatus.E_ENDED, popedOp.TxOperation, RobotSystem.Robot.TxRobot, null));

            // How an exit way point is handled depends on what follows. If IsLastLocation is true,
            // a path from the exit way point with no target is pushed right away. Otherwise the
            // point is kept as pending, and the next NotifySubOperationExecutionStarted connects
            // it to that operation's entry way point.
            if ((popedOp as COlpUtilRoboticOperation) != null)
            {
                COlpUtilLocation op_exit_way_point = (popedOp as COlpUtilRoboticOperation).ExitWayPoint;
                if (op_exit_way_point != null)
                {
                    if(IsLastLocation == true)
                    {
                        List<COlpUtilRoboticCommand> way_point_connection_commands = CreateWayPointConnectionPath(op_exit_way_point, null);
                        if ((way_point_connection_commands != null) && (way_point_connection_commands.Count > 0))
                        {
                            PushCommandsTraverser(way_point_connection_commands);
                            return;
                        }
                    }
                    else
                    {
                        m_pendingExitWayPoint = op_exit_way_point;
                    }
                }
            }
        }

        internal void NotifySimulationEvent(TxOlpCTREventInfo eventNode)
        {
            // The event's robot is always overwritten with this robot system's robot, whatever the
            // caller set.
            eventNode.Robot = RobotSystem.Robot.TxRobot;

            // Only the debug text depends on the event kind; every event is forwarded below. The
            // two named event kinds are tested before the type tests, because their EventObject1
            // is used as a TxRoboticCommand. For ON_SIGNALS_CHANGED, EventObject2 is printed as
            // the line.
            if (eventNode.EventName == TxOlpCTRInternalEvent.ON_SIGNALS_CHANGED.ToString())
            {
                ReportDebugNote("Notify Simulation Event {0} \"{1}\", line {2}: {3}", eventNode.EventName.ToString(), (eventNode.EventObject1 as TxRoboticCommand).Name, eventNode.EventObject2.ToString(), eventNode.Status.ToString());
            }
            else if (eventNode.EventName == TxOlpCTRInternalEvent.ENG_OLP_COMMAND.ToString())
            {
                ReportDebugNote("Notify Simulation Event {0} \"{1}\": {2}", eventNode.EventName.ToString(), (eventNode.EventObject1 as TxRoboticCommand).Text, eventNode.Status.ToString());
            }
            else if (eventNode.EventObject1 is ITxObject)
            {
                ReportDebugNote("Notify Simulation Event {0} {1}: {2}", eventNode.EventName.ToString(), (eventNode.EventObject1 as ITxObject).Name, eventNode.Status.ToString());
            }
            else if (eventNode.EventObject1 is TxBreakPoint)
            {
                ReportDebugNote("Notify Simulation Event {0} {1}: {2}", eventNode.EventName.ToString(), (eventNode.EventObject1 as TxBreakPoint).ObjectId, eventNode.Status.ToString());
            }
            else if (eventNode.EventObject1 != null)
            {
                ReportDebugNote("Notify Simulation Event {0} {1}: {2}", eventNode.EventName.ToString(), eventNode.EventObject1.ToString(), eventNode.Status.ToString());
            }
            else
            {
                ReportDebugNote("Notify Simulation Event {0}: {1}", eventNode.EventName.ToString(), eventNode.Status.ToString());
            }

            // Forwards the event to the robotic simulation events broadcaster after logging.
            TxOlpRoboticSimulationEvents.NotifySimulationEvent(eventNode);
        }

        public bool JumpBeforeNextConditionalBranch(Regex rConditionalBranch, Regex rStartBlock, Regex rEndBlock)
        {
            int dimOfStartBlock = 0;
            // This is the reverse of ProgramExit: popping continues while the jump fails. When the
            // current level has no next conditional branch, its traverser is dropped and the
            // enclosing one is tried. The same dimOfStartBlock variable is passed by reference to
            // every attempt, so an outer traverser starts from whatever value the inner one left.
            // If even the bottom traverser fails, false is returned with one traverser left.
            bool succeeded = CurrentLocationsAndCommandsTraverser.JumpBeforeNextConditionalBranch(rConditionalBranch, rStartBlock, rEndBlock, ref dimOfStartBlock);
            while ((succeeded == false) && (m_stkLocationsAndCommandsTraversers.Count > 1))
            {
                PopCurrentLocationsAndCommandsTraverser();
                succeeded = CurrentLocationsAndCommandsTraverser.JumpBeforeNextConditionalBranch(rConditionalBranch, rStartBlock, rEndBlock, ref dimOfStartBlock);
            }

            return succeeded;
        }

        public bool JumpToPreviousStartBlock(Regex rStartBlock, Regex rEndBlock)
        {
            int dimOfStartBlock = 0;
            // Uses the same pop-on-failure scheme to find a previous start block, with the
            // block-depth counter shared across levels.
            bool succeeded = CurrentLocationsAndCommandsTraverser.JumpToStartBlock(rStartBlock, rEndBlock, ref dimOfStartBlock);
            while ((succeeded == false) && (m_stkLocationsAndCommandsTraversers.Count > 1))
            {
                PopCurrentLocationsAndCommandsTraverser();
                succeeded = CurrentLocationsAndCommandsTraverser.JumpToStartBlock(rStartBlock, rEndBlock, ref dimOfStartBlock);
            }

            return succeeded;
        }

        public bool JumpToPreviousEndBlock(Regex rStartBlock, Regex rEndBlock)
        {
            int dimOfStartBlock = 0;
            // Uses the same pop-on-failure scheme for a previous end block. The counter is shared
            // across every traverser that is tried.
            bool succeeded = CurrentLocationsAndCommandsTraverser.JumpToEndBlock(rStartBlock, rEndBlock, rStartBlock, 0, ref dimOfStartBlock);
            while ((succeeded == false) && (m_stkLocationsAndCommandsTraversers.Count > 1))
            {
                PopCurrentLocationsAndCommandsTraverser();
                succeeded = CurrentLocationsAndCommandsTraverser.JumpToEndBlock(rStartBlock, rEndBlock, rStartBlock, 0, ref dimOfStartBlock);
            }

            return succeeded;
        }

        public bool JumpToInterruptDeclarationLevel(Stack<COlpUtilLoopOrConditionInfo> loopAndConditionStack, Regex regStartBlock, Regex regEndBlock)
        {
            // When the current traverser is the one where the interrupt was declared, it is only
            // moved to its end, nothing is popped, and false is returned.
            if (CurrentLocationsAndCommandsTraverser.IsInterruptDeclaration)
            {
                CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, regStartBlock, regEndBlock);
                return false;
            }
            else
            {
                bool succeeded = true;
                // Each pass jumps the top traverser to its end and pops it, even if the jump
                // failed. The loop stops on a failed jump, on reaching the declaring traverser, or
                // when one traverser is left. With a stack of program (declaring), called
                // operation and trap routine, the trap routine and the called operation are
                // popped. The program becomes current without being jumped.
                do
                {
                    succeeded = CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, regStartBlock, regEndBlock);
                    PopCurrentLocationsAndCommandsTraverser();
                }
                while (succeeded == true && CurrentLocationsAndCommandsTraverser.IsInterruptDeclaration == false && m_stkLocationsAndCommandsTraversers.Count > 1);

                return succeeded;
            }
        }

        internal bool JumpToNominalProgramCalledTrapRoutine(Stack<COlpUtilLoopOrConditionInfo> loopAndConditionStack, Regex regStartBlock, Regex regEndBlock)
        {
            //// if the current traverser is not the trap routine traverser
            if (CurrentLocationsAndCommandsTraverser.IsInterrupt == false)
            {
                // Outside a trap routine, only the current traverser is moved to its end and
                // nothing is popped.
                return CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, regStartBlock, regEndBlock);
            }

            // current traverser is trap routine traverser, so exit it
            bool succeeded = true;
            // Pops every interrupt traverser stacked consecutively on top. Each one is jumped to
            // its end first, so the first non-interrupt traverser below them becomes current. A
            // failed jump stops the loop after that traverser has been popped.
            do
            {
                succeeded = CurrentLocationsAndCommandsTraverser.JumpToEnd(loopAndConditionStack, regStartBlock, regEndBlock);
                PopCurrentLocationsAndCommandsTraverser();
            }
            while (succeeded == true && CurrentLocationsAndCommandsTraverser.IsInterrupt == true && m_stkLocationsAndCommandsTraversers.Count > 1);

            return succeeded;
        }

        internal void SetAllInterruptInsertedTraversersAsMotionStopped()
        {
            // Every stacked traverser is visited, and only those running an interrupt routine are
            // changed.
            foreach (COlpUtilLocationsAndCommandsTraverser traverser in m_stkLocationsAndCommandsTraversers)
            {
                if (traverser.IsInterrupt)
                {
                    traverser.IsInterruptMotionStopped = true;
                }
            }
        }

        internal void ClearCurrentLocationsAndCommandsTraverser()
        {
            // Pops one at a time through PopCurrentLocationsAndCommandsTraverser, so that every
            // traverser has its locations unregistered and is cleared.
            while (m_stkLocationsAndCommandsTraversers.Count > 0)
            {
                PopCurrentLocationsAndCommandsTraverser();
            }
        }

        internal void PopCurrentLocationsAndCommandsTraverser()
        {
            // After removal, RegisterOpLocs(false) undoes the registration done at push time, and
            // Clear releases the traverser's contents.
            COlpUtilLocationsAndCommandsTraverser oCurrent = m_stkLocationsAndCommandsTraversers.Pop();
            oCurrent.RegisterOpLocs(false);
            oCurrent.Clear();
        }

        internal void PushCurrentLocationsAndCommandsTraverser(COlpUtilLocationsAndCommandsTraverser traverser)
        {
            // The traverser is pushed before it registers its operation locations, so it is
            // already the current traverser while registration runs.
            m_stkLocationsAndCommandsTraversers.Push(traverser);

            traverser.RegisterOpLocs(true);
        }

        internal void RegisterToDeviceReachedPoseNotification(ITxDevice device, TxPose pose, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            // The engine registration and the started event both happen before the duplicate
            // check. A duplicate device and pose pair only raises a warning and adds no entry, so
            // the list keeps one entry per pair.
            int lRegistrationId = m_engineServices.RegisterToDeviceReachedPoseNotification(device, pose);
            TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.E_DEVICE_REACHED_POSE, TxOlpCTREventStatus.E_STARTED, device, RobotSystem.Robot.TxRobot, pose);
            NotifySimulationEvent(eventInfo);

            if (m_currentDeviceReachedPoseNotificationList.Contains(device, pose) == true)
            {
                ReportWarning("ON_DEVICE_REACHED_POSE_ALREADY_REGISTERED", new object[] { device.Name, pose.Name });
                return;
            }

            m_currentDeviceReachedPoseNotificationList.Add(device, lRegistrationId, pose, true, callback, actionParams);
        }

        internal void RegisterToDeviceReachedPoseDataNotification(ITxDevice device, TxPoseData poseData, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            // This is the pose-data counterpart. The warning text prints the pose data through
            // COlpUtilMisc.PoseDataToString because pose data has no name.
            int lRegistrationId = m_engineServices.RegisterToDeviceReachedPoseNotification(device, poseData);
            TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.E_DEVICE_REACHED_POSE, TxOlpCTREventStatus.E_STARTED, device, RobotSystem.Robot.TxRobot, poseData);
            NotifySimulationEvent(eventInfo);

            if (m_currentDeviceReachedPoseNotificationList.Contains(device, poseData) == true)
            {
                ReportWarning("ON_DEVICE_REACHED_POSE_ALREADY_REGISTERED", new object[] { device.Name, COlpUtilMisc.PoseDataToString(poseData) });
                return;
            }

            m_currentDeviceReachedPoseNotificationList.Add(device, lRegistrationId, poseData, true, callback, actionParams);
        }

        internal void RegisterToDevicesReachedPosesNotification(List<ITxDevice> devices, List<TxPose> poses, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            // Every device must have a matching pose at the same index, and a count mismatch
            // registers nothing.
            if (devices.Count != poses.Count)
            {
                ReportInternalError("COlpUtilMopSim.RegisterToDevicesReachedPosesNotification: number of devices is different from number of poses");
                return;
            }

            // All pairs are checked for duplicates before any is registered with the engine. One
            // duplicate reports an error and drops the whole request, so no partial registration
            // is made.
            for (int i = 0; i < devices.Count; ++i)
            {
                if (m_currentDeviceReachedPoseNotificationList.Contains(devices[i], poses[i]) == true)
                {
                    ReportError("ON_DEVICE_REACHED_POSE_ALREADY_REGISTERED", new object[] { devices[i].Name, poses[i].Name });
                    return;
                }
            }

            // Ids are collected in device order and stored together as one list entry. For two
            // devices and two poses this means two engine registrations, two started events and a
            // single entry holding both ids.
            List<int> listRegistrationIds = new List<int>();
            for (int i = 0; i < devices.Count; ++i)
            {
                listRegistrationIds.Add(m_engineServices.RegisterToDeviceReachedPoseNotification(devices[i], poses[i]));
                TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.E_DEVICE_REACHED_POSE, TxOlpCTREventStatus.E_STARTED, devices[i], RobotSystem.Robot.TxRobot, poses[i]);
                NotifySimulationEvent(eventInfo);
            }

            m_currentDeviceReachedPoseNotificationList.Add(devices, listRegistrationIds, poses, true, callback, actionParams);
        }

        internal void RegisterToDevicesReachedPosesNotification(List<ITxDevice> devices, List<TxPoseData> poses, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            // This is the pose-data overload, with the same count check, duplicate check first and
            // grouped entry.
            if (devices.Count != poses.Count)
            {
                ReportInternalError("COlpUtilMopSim.RegisterToDevicesReachedPosesNotification: number of devices is different from number of pose data");
                return;
            }

            for (int i = 0; i < devices.Count; ++i)
            {
                if (m_currentDeviceReachedPoseNotificationList.Contains(devices[i], poses[i]) == true)
                {
                    ReportError("ON_DEVICE_REACHED_POSE_ALREADY_REGISTERED", new object[] { devices[i].Name, COlpUtilMisc.PoseDataToString(poses[i]) });
                    return;
                }
            }

            List<int> listRegistrationIds = new List<int>();
            for (int i = 0; i < devices.Count; ++i)
            {
                listRegistrationIds.Add(m_engineServices.RegisterToDeviceReachedPoseNotification(devices[i], poses[i]));
                TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.E_DEVICE_REACHED_POSE, TxOlpCTREventStatus.E_STARTED, devices[i], RobotSystem.Robot.TxRobot, poses[i]);
                NotifySimulationEvent(eventInfo);
            }

            m_currentDeviceReachedPoseNotificationList.Add(devices, listRegistrationIds, poses, true, callback, actionParams);
        }

        private void UnregisterNotTriggeredGlobalInterrupts()
        {
            // Without an interrupts handler or a declared-interrupt collection, there is nothing
            // to unregister.
            if ((InterruptsHandler == null) || (InterruptsHandler.AllDeclaredInterrupts == null))
            {
                return;
            }

            foreach (var itemKeyVal in InterruptsHandler.AllDeclaredInterrupts)
            {
                COlpUtilSimInterrupt oCurrInt = itemKeyVal.Value;
                // For each declared interrupt flagged global, every trigger signal and global
                // variable is unregistered and removed by name.
                if (oCurrInt.IsGlobal == true)
                {
                    //// unregister from signal notification
                    foreach (var sSignalName in oCurrInt.TriggConditionSignals)
                    {
                        CurrentSignalChangedNotificationList.UnregisterAndRemoveSignalByName(sSignalName);
                    }
                    //// unregister from glob var change notification
                    foreach (var sGlobalVar in oCurrInt.TriggConditionGlobalVars)
                    {
                        CurrentGlobVarChangedNotificationList.UnregisterAndRemoveGlobalVarByName(sGlobalVar);
                    }
                }
            }
        }

        private void RegisterNotTriggeredGlobalInterrupts()
        {
            // This mirrors UnregisterNotTriggeredGlobalInterrupts. Global interrupts get their
            // trigger signals and global variables registered again through the two registration
            // methods below.
            if ((InterruptsHandler == null) || (InterruptsHandler.AllDeclaredInterrupts == null))
            {
                return;
            }

            foreach (var itemKeyVal in InterruptsHandler.AllDeclaredInterrupts)
            {
                COlpUtilSimInterrupt oCurrInt = itemKeyVal.Value;
                if (oCurrInt.IsGlobal == true)
                {
                    //// register from signal notification
                    RegisterToSignalsChangedNotification(oCurrInt.TriggConditionSignals);
                    //// register from glob var change notification
                    RegisterToGlobalVariablesChangedNotification(oCurrInt.TriggConditionGlobalVars);
                }
            }
        }

        internal void RegisterToSignalsChangedNotification(StringCollection signals)
        {
            // Each signal name is registered with the engine one at a time, and its id is recorded
            // under that name. An empty collection registers nothing.
            foreach (string sSignalName in signals)
            {
                int lRegistrationId = m_engineServices.RegisterToSignalChangedNotification(sSignalName);
                m_currentSignalChangedNotificationList.Add(sSignalName, lRegistrationId);
            }
        }

        internal void RegisterToGlobalVariablesChangedNotification(StringCollection globalVariables)
        {
            foreach (string sVarName in globalVariables)
            {
                // Global variables are registered with GlobalVariablesHandler, not the engine, and
                // this simulator is passed as the listener for changes.
                int lRegistrationId = GlobalVariablesHandler.RegisterGlobalVariableToChangedNotification(sVarName, this);
                m_currentGlobVarChangedNotificationList.Add(sVarName, lRegistrationId);
            }
        }

        internal void HandleTimeOutOption(double timeout, string sTimeOutFlag, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            // The flag name is stored before any timer exists, so it is set even when no timeout
            // is registered.
            m_sCurrentTimeOutFlag = sTimeOutFlag;

            // set the callback, it will be called on Save, Change Tracking and Signal Changed
            if (callback != null)
            {
                m_onSignalsChangedDelegateData = new COlpUtilOnTuneEventDelegateData(callback, actionParams);
            }

            // Only a positive timeout starts a timer. With 0.0 just the flag and callback are
            // stored; with 2.5 a time notification running parallel to motion is registered and
            // its id is kept.
            if (timeout > 0.0)
            {
                // register to wait signal TIMEOUT event - the time out will
                // do nothing. This notification can be terminated if some other
                // event occurs (SAVE for example)
                int lRegistrationId = RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION, timeout, callback, actionParams);

                // store the registration id - on the SAVE event we need to delete the time notification.
                m_currentWaitSignalTimeOutNotificationId = lRegistrationId;
            }
        }

        internal void NotifyProcessingTargetEnded(COlpUtilLocation loc)
        {
            ReportDebugNote("Processing Target Ended " + loc.Name);
            m_engineServices.ProcessingTargetEnded(loc.TxLocation);
        }

        internal bool CheckMotionForbidden()
        {
            // Motion is refused only when the parallel-robot-tasks feature is on and a parallel
            // task is active. In every other case this returns false without a message.
            if (COlpUtilMisc.IsParallelRobotTasksFeatureToggledOn == false || m_parallelTask == null)
            {
                return false;
            }

            ReportError("SIM_TASKS_LOCATION_NOT_SUPPORTED");
            return true;
        }

        public virtual void NotifyMovingToTargetEnded(COlpUtilLocation loc)
        {
            // Relative locations are actually dummy locations. We create a TxExpectedLocation for them
            // with names of the form "(bla1,bla2,relative_move)". We identify the relative locations
            // by the C_STR_CRT_DUMMY_LOCATION flag.
            bool isDummyLocation = IsDummyRelMoveLocation(loc);
            // Relative-move dummy locations carry the C_STR_CRT_DUMMY_LOCATION marker in the
            // event. The command executor supplies the gun active at the location.
            string extra = null;
            if (isDummyLocation)
            {
                extra = C_STR_CRT_DUMMY_LOCATION;
            }

            ReportSimulationViewMessage("Reached location {0}", loc.Name);
            TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ENG_MOVING_TO_LOCATION, TxOlpCTREventStatus.E_ENDED, loc.TxLocation, RobotSystem.Robot.TxRobot, extra, this.CommandExecutor.GetActiveTxGun(loc));
            NotifySimulationEvent(eventInfo);
        }

        public virtual void NotifyMovingToTargetStarted(COlpUtilLocation loc)
        {
            // Relative locations are actually dummy locations. We create a TxExpectedLocation for them
            // with names of the form "(bla1,bla2,relative_move)". We identify the relative locations
            // by the C_STR_CRT_DUMMY_LOCATION flag.
            string extra = null;
            if (IsDummyRelMoveLocation(loc))
            {
                extra = C_STR_CRT_DUMMY_LOCATION;
            }

            ReportSimulationViewMessage("Moving toward location {0}", loc.Name);
            TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ENG_MOVING_TO_LOCATION, TxOlpCTREventStatus.E_STARTED, loc.TxLocation, RobotSystem.Robot.TxRobot, extra, this.CommandExecutor.GetActiveTxGun(loc));
            NotifySimulationEvent(eventInfo);

            // When blank-gun display is on and the location's gun differs from the one shown last,
            // gun numbers 1 to MaxGunNumber inclusive are scanned. The matching gun is displayed
            // and every other existing gun is blanked. For a maximum of 3 with gun 2 active, gun 2
            // is displayed and guns 1 and 3 are blanked. Remembering m_activeGun means later moves
            // with the same gun skip the scan.
            if (RobotSystem.Robot.SimOptionDisplayBlankGuns == true)
            {
                int nMaxGunNumber = RobotSystem.Robot.MaxGunNumber;

                if (loc != null)
                {
                    COlpUtilGun gunAt = loc.ActiveGun;
                    if ((gunAt != null) && (m_activeGun != gunAt))
                    {
                        m_activeGun = gunAt;

                        for (int i = 1; i <= nMaxGunNumber; i++)
                        {
                            gunAt = RobotSystem.Robot.GetGunFromNumber(i);
                            if (gunAt != null)
                            {
                                if (m_activeGun.Equals(gunAt))
                                {
                                    EngineServices.Display(gunAt.TxGun as ITxDisplayableObject);
                                }
                                else
                                {
                                    EngineServices.Blank(gunAt.TxGun as ITxDisplayableObject);
                                }
                            }
                        }
                    }
                }
            }

            // A gun pose is applied on arrival only for a real state change, not for NO_CHANGE or
            // UNDEFINED.
            if (loc.SwArrivalGunState != EnumOlpUtilSwGunState.NO_CHANGE && loc.SwArrivalGunState != EnumOlpUtilSwGunState.UNDEFINED)
            {
                COlpUtilKinematicGun pKinGun = null;
                try
                {
                    COlpUtilGun pGun = loc.ActiveGun;
                    if (pGun == null)
                    {
                        ReportError("SIM_GUNSTATE_FAILED_NO_GUN");
                    }
                    else
                    {
                        pKinGun = pGun as COlpUtilKinematicGun;
                        if (pKinGun == null)
                        {
                            ReportError("SIM_GUNSTATE_FAILED_NO_GUN_KINEMATIC", pGun.Name);
                        }
                    }
                }
                catch (COlpUtilWrongToolTypeException)
                {
                    ReportError("SIM_GUNSTATE_FAILED_WRONG_TOOL_TYPE");
                }

                // Only pneumatic kinematic guns are driven to the pose for the arrival state.
                // Other gun types are skipped with no message.
                if ((pKinGun != null) && (pKinGun.Type == EnumOlpUtilGunType.PNEUM_GUN))
                {
                    TxPose pose = pKinGun.GetPose(loc.SwArrivalGunState);
                    m_commandExecutor.SimulateDriveDevice(pKinGun.Device, pose, false, null, null);
                }
            }
        }

        internal bool IsCurrentCommandWait
        {
            get
            {
                // While the robot is moving, the current command never counts as a wait, whatever
                // notifications are pending.
                if (m_bInMotion == true)
                {
                    return false;
                }
                // Any pending wait source makes this true: a waiting expression, a time callback,
                // a signal-crossing notification or a device-reached-pose notification.
                // Signal-changed and global-variable lists are not checked here.
                if (m_currentWaitingExpression != null)// DATD - Dynamic Sync
                {
                    return true;
                }
                if ((m_onTimeReachedDelegates != null) && (m_onTimeReachedDelegates.Count > 0))
                {
                    return true;
                }
                if ((m_currentSignalCrossedValueNotificationList != null) && (m_currentSignalCrossedValueNotificationList.Count > 0))
                {
                    return true;
                }
                if ((m_currentDeviceReachedPoseNotificationList != null) && (m_currentDeviceReachedPoseNotificationList.Count > 0))
                {
                    return true;
                }
                return false;
            }
        }

        internal COlpUtilLocationsAndCommandsTraverser GetParentLocationsAndCommandsTraverser(COlpUtilLocationsAndCommandsTraverser traverser)
        {
            COlpUtilLocationsAndCommandsTraverser traverserParent = null;
            bool bIsNextTraverserParent = false;
            // The parent is the traverser that follows the given one in the stack's enumeration
            // order. Null is returned when the given traverser is last or is not on the stack.
            foreach (COlpUtilLocationsAndCommandsTraverser traverserCurr in m_stkLocationsAndCommandsTraversers)
            {
                if (bIsNextTraverserParent == true)
                {
                    traverserParent = traverserCurr;
                    break;
                }
                if (traverserCurr == traverser)
                {
                    bIsNextTraverserParent = true;
                }
            }
            return traverserParent;
        }

        internal EnumOlpUtilSimulationStatus MoveTo(COlpUtilLocation loc, EnumOlpUtilBool bWaitReached)
        {
            CurrentSimulatedLocation = loc;

            // Handles a circle given by two targets. A plain circular motion, or a reference
            // circular motion to a circular location, first stores its location as the via point
            // and returns PROCESS_NEXT_STEP without moving. The next location then performs the
            // move. For CIRC with P1 then P2, P1 is stored and P2 is simulated.
            if (((CurrentMotionType == TxRRSMotionType.MOTION_CIRC) || ((CurrentMotionType == TxRRSMotionType.MOTION_CIRC_REF) && (loc.IsCircular == true)))
                && (CircularSimulationMode == EnumOlpUtilCircularSimulationMode.WITH_TWO_TARGETS))
            {
                if (m_currentCircViaLoc == null)
                {
                    m_currentCircViaLoc = loc;

                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }
            else
            {
                // A stored via point followed by a non-circular motion is reported and discarded,
                // so it cannot leak into a later circle.
                if (m_currentCircViaLoc != null)
                {
                    ReportError("CIRCULAR_MOTIONS_MUST_CONSIST_OF_TWO_LOCATIONS");
                    m_currentCircViaLoc = null;
                }
            }

            // Relative-move dummy locations go to the simulation view, and real locations go to
            // the program view.
            if (IsDummyRelMoveLocation(loc))
            {
                ReportSimulationViewMessage(loc.SimProgramView);
            }
            else
            {
                ReportProgramViewMessage(loc.SimProgramView);
            }

            if (CurrentSimulatedOperation != null)
            {
                DisplayMessage("MOVE_TO_OP_LOC", m_currentSimulatedLoc.Name, CurrentSimulatedOperation.Name);
            }
            else
            {
                DisplayMessage("MOVE_TO_LOC", m_currentSimulatedLoc.Name);
            }

            // Actually simulate the location
            EnumOlpUtilSimulationStatus status = SimulateLocation(bWaitReached);

            // The via point is cleared after simulating, whatever status came back, so every
            // circle needs its two locations again.
            m_currentCircViaLoc = null;

            return status;
        }

        internal EnumOlpUtilSimulationStatus StartMultiRobotAsyncOperationAndWaitForCompletion(COlpUtilMultiRobotAsyncRoboticOperation oAsyncOp)
        {
            ReportDebugNote("StartMultiRobotAsyncOperationAndWaitForCompletion {0}", oAsyncOp.Name);

            // The operation is started before its completion callback is registered. WAIT_CALLBACK
            // tells the caller to pause until the engine reports that the operation has finished.
            m_engineServices.CallAsyncOperation(oAsyncOp.TxOperationAsRobotic);
            m_engineServices.RegisterToCalledAsyncOperationFinished(oAsyncOp.TxOperationAsRobotic);

            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

        internal EnumOlpUtilSimulationStatus StartRPSOperationAndWaitForCompletion(ITxRoboticOperation rpsOp)
        {
            ReportDebugNote("StartRPSOperationAndWaitForCompletion {0}", rpsOp.Name);
            // This follows the same start-then-register sequence for an RPS robotic operation and
            // also returns WAIT_CALLBACK.
            m_engineServices.CallAsyncOperation(rpsOp);
            m_engineServices.RegisterToCalledAsyncOperationFinished(rpsOp);

            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

    }
}
