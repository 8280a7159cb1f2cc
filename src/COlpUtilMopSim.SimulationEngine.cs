/*
 * Drives the step-by-step robot program simulation from engine callbacks. Time, signal-crossing,
 * continue, emergency-stop and pause events each run a stored callback or call SimulateNextStep,
 * and a callback's returned status decides whether to advance, wait for another callback or fail.
 * Each wait is recorded as a registration that pairs an engine notification id with callback data,
 * kept in m_onTimeReachedDelegates, the signal, variable and device notification lists, or single
 * delegate slots. DeleteWaitEvents tears these down and rewinds the traverser one step so the
 * interrupted step is replayed. Full-arrival actions, interrupt ends and conveyor waits reuse the
 * same register-then-callback pattern, and the report methods return at once when m_engineServices
 * is null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using EngineeringInternalExtension.OLP;
using UiInternalControls;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace TxEuOlpUtil
{
    public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
    {
        #region IOlpUtilSimulationEngine Members
        /// <summary>
        /// Handles a time-reached notification. It finds the registration for this time, first
        /// closes any wait-signal-with-timeout tied to it, then runs every callback stored under
        /// the key and lets the resulting status decide the next move. Example: two waits
        /// registered for 14.5 s share one key, so both are reported and both callbacks run on a
        /// single notification.
        /// </summary>
        public virtual void OnTimeReached(double time)
        {
            COlpUtilTimeReachedEventKey foundKey = FindTimeReachedEventKeyByTime(time);
            ReportDebugNote("OnTimeReached : " + time);

            // Case we have wait signal with time out
            if ((foundKey != null) && (foundKey.NotificationId == m_currentWaitSignalTimeOutNotificationId))
            {
                // Unregister all signal change
                m_currentSignalChangedNotificationList.UnregisterAll();
                m_currentSignalChangedNotificationList.Clear();

                // Unregister all variable change
                m_currentGlobVarChangedNotificationList.UnregisterAll();
                m_currentGlobVarChangedNotificationList.Clear();

                // We are in wait signal with time out
                double currentWaitTimeDuration = -999999.270471;

                // The duration shown in the timeout report comes from the first delegate
                // registered at this time; if the list is empty, the preset value above is
                // reported instead.
                List<COlpUtilOnTimeReachedEventDelegateData> delegateDataList1 = m_onTimeReachedDelegates[foundKey];
                if (delegateDataList1.Count > 0)
                {
                    currentWaitTimeDuration = delegateDataList1[0].WaitTimeDuration;
                }

                // Display error !
                string simulationEventMessage = this.BuildWaitSignalsWithTimeOutReportMessageForCTR(this.m_commandExecutor.ReplaceEscapeParentheses(m_currentWaitingExpression), currentWaitTimeDuration);
                // WSTA reports that the wait-with-timeout expired, carrying the waited expression
                // with its escaped parentheses restored.
                TxOlpCTREventInfo txevent = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.WSTA, TxOlpCTREventStatus.NONE, simulationEventMessage, RobotSystem.Robot.TxRobot);
                NotifySimulationEvent(txevent);
                // Clearing the expression and the signal delegate ends the wait, so OnContinued
                // and DeleteWaitEvents no longer treat it as pending.
                m_currentWaitingExpression = null;
                m_onSignalsChangedDelegateData = null;

                // Timeout flag is set to true in this case
                if (m_sCurrentTimeOutFlag != null)
                {
                    // Setting the timeout flag variable to true lets the program test afterwards
                    // that the wait ended by timeout rather than by its condition;
                    // DeleteWaitEvents sets the same flag when it removes a wait.
                    m_commandExecutor.SimulateBoolVariableAssignation(m_sCurrentTimeOutFlag, true);
                    m_sCurrentTimeOutFlag = null; // Clear flag
                }
                // -99999 is the no-notification value that DeleteWaitEvents tests before
                // unregistering, so resetting it keeps this already-fired notification from being
                // unregistered later.
                m_currentWaitSignalTimeOutNotificationId = -99999;
            }

            // Get and proceed the delegate(callback that handle actions and proceed to next step)
            if (foundKey != null)
            {
                // The key is removed before the callbacks run, so this list is no longer reachable
                // through m_onTimeReachedDelegates while it is iterated, and a wait registered by
                // a callback gets its own entry.
                List<COlpUtilOnTimeReachedEventDelegateData> delegateDataList = m_onTimeReachedDelegates[foundKey];
                
                // Remove the action and then proceed our callback
                m_onTimeReachedDelegates.Remove(foundKey);
                
                // Stays PROCESS_NEXT_STEP when no delegate has a callback; otherwise each callback
                // overwrites it, so only the last callback's status counts.
                EnumOlpUtilSimulationStatus simulationStatusFromDelegate = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                foreach (COlpUtilOnTimeReachedEventDelegateData delegateData in delegateDataList)
                {
                    // STANDARD and WELDING waits report their end to the UI as TW or WD events
                    // carrying the duration, while DUMMY and PARALLEL_TO_MOTION waits report
                    // nothing.
                    switch (delegateData.WaitTimeType)
                    {
                        case EnumOlpUtilWaitTimeType.STANDARD:
                            // Notify wait time
                            NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TW, TxOlpCTREventStatus.NONE, delegateData.WaitTimeDuration, RobotSystem.Robot.TxRobot));
                            break;
                        case EnumOlpUtilWaitTimeType.WELDING:
                            // Notify Weld
                            NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.WD, TxOlpCTREventStatus.NONE, delegateData.WaitTimeDuration, RobotSystem.Robot.TxRobot));
                            break;
                        case EnumOlpUtilWaitTimeType.DUMMY:
                            // Do nothing
                            break;
                        case EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION:
                            // Do nothing
                            break;
                        default:
                            break;
                    }

                    // Call implemented simulation engine method
                    if (delegateData.CallBack != null)
                    {
                        ReportDebugNote("Call Delegate " + delegateData.CallBack.Method.Name);

                        // AdditionalParams is the ArrayList that was passed to
                        // RegisterToTimeReachedNotification for this wait.
                        simulationStatusFromDelegate = delegateData.CallBack(delegateData.AdditionalParams);
                    }
                }

                // if a device waits for a working pose, do not simulate the next step.
                // simulation will progress due to the call to OnContinued
                if (m_currentDeviceReachedPoseNotificationList.ContainsWaitDevice())
                {
                    simulationStatusFromDelegate = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }

                // WAIT_CALLBACK and any other status fall through without action, leaving the
                // simulation paused until another notification arrives.
                switch (simulationStatusFromDelegate)
                {
                    case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
                    case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
                    {
                        SimulateNextStep();
                        break;
                    }
                    case EnumOlpUtilSimulationStatus.FAILURE:
                    {
                        SimulationProcessFailed();
                        break;
                    }
                }
            }
            else
            {
                // With no matching registration, the raw time is reported as a wait and the
                // program simply advances.
                NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TW, TxOlpCTREventStatus.NONE, time, RobotSystem.Robot.TxRobot));

                // No registered callback, so simulate next step
                SimulateNextStep();
            }
        }

        /// <summary>
        /// Returns the location recorded as currently simulated;
        /// RegisterToLocationReachedNotification captures the same field and ForceFullArrival uses
        /// it.
        /// </summary>
        public virtual COlpUtilLocation GetCurrentTargetLocation()
        {
            return m_currentSimulatedLoc;
        }


        /// <summary>
        /// Resumes the program at the next step once an asynchronously run called operation
        /// finishes.
        /// </summary>
        internal void OnCalledAsyncOperationFinished(ITxRoboticOperation operation)
        {
            ReportDebugNote("OnCalledAsyncOperationFinished {0}", operation.Name);

            SimulateNextStep();
        }

        /// <summary>
        /// Resumes after a pause or stop. It reloads motion options and the status-bar setting and
        /// releases any pending signal wait. It then chooses how to restart (breakpoint, program
        /// pause, conveyor wait deletion or jump-to) and finally clears all stop flags, whichever
        /// branch ran.
        /// </summary>
        protected internal virtual void OnContinued()
        {
            ReportNote("SIM_SIMULATION_CONTINUED");

            CommandExecutor.RefreshMotionOptions();

            // Get the status bar value.
            m_bIsStatusBarEnabled = false == TxApplication.Options.Simulation.DisableStatusBarMessages;

            // Case we have stopped motion because of wait signals, we need to disable all wait signals
            // To allow motion to continue.
            if (m_currentWaitingExpression != null)
            {
                // Disable individual signals
                OnSignalChanged(null);

                // Disable global variables
                OnGlobalVariableChanged(null, -99999);
            }

            // A pending breakpoint is sent to the UI and then cleared, so it is reported only
            // once.
            if (m_currentBreakPoint != null)
            {
                // Send break point event to UI
                NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.OLP_SIM_BREAK_STOP, TxOlpCTREventStatus.NONE, m_currentBreakPoint,RobotSystem.Robot.TxRobot));
                
                // Reset breakpoint  variable.
                m_currentBreakPoint = null;
                
                // A positive RRS event id means the breakpoint came from the RRS model; the id is
                // reset to -99999 first, so OnEventReached replays the event with the breakpoint
                // already consumed.
                if (this.m_currentBreakPointRrsEventId > 0)
                {
                    // Case break point is issued by RRS model, simulate that current event was reached
                    int bpEventId = this.m_currentBreakPointRrsEventId;
                    this.m_currentBreakPointRrsEventId = -99999;
                    (this as COlpUtilRrsSim).OnEventReached(bpEventId);
                }
                else if ((m_currentBreakPointSimulationStep != null) || m_bSkipToOccured)
                {
                    // Case break is reaching specified breakpoint, or jump to is occuring
                    // Rewind to the first location\command within the traverser
                    // Without that, the robot will not stop at the specified target.
                    this.CurrentLocationsAndCommandsTraverser.Rewind(1);
                }

                // Runs after every breakpoint branch, including the RRS event replay.
                SimulateNextStep();
            }
            else if (m_bStopped)
            {
                // Case if partial commands were cancelled due to program instruction
                // (specifically because of a pause command), just proceed to next step.
                if (m_bStoppedByProgramInstruction)
                {
                    // A stop caused by a program pause instruction continues straight on, with no
                    // rewind.
                    SimulateNextStep();
                }
                else
                {
                    // Check if we got this call by Wait ConveyorEvent
                    if (m_bDeleteWaitOnStop)
                    {
                        // A deleted conveyor wait left its step unfinished, and rewinding one step
                        // lets SimulateNextStep replay it. DeleteWaitEvents skips its own rewind
                        // when m_bDeleteWaitOnStop is set and leaves it to this branch.
                        CurrentLocationsAndCommandsTraverser.Rewind(1);
                        SimulateNextStep();
                    }

                    // Check if we got his call by Jump To function
                    if (m_bSkipToOccured)
                    {
                        CurrentLocationsAndCommandsTraverser.Rewind(1);
                        SimulateNextStep();
                    }
                }
            }

            // Restore pseudo MOP info
            m_bSkipToOccured = false;
            m_bDeleteWaitOnStop = false;
            m_bStopped = false;
            m_bStoppedByProgramInstruction = false;
        }

        /// <summary>
        /// Pauses motion while the robot's emergency stop signal is on: the current m_bInMotion is
        /// saved and cleared, and on release it is restored unless a program pause is still active.
        /// Example: while moving, switching the e-stop on saves true and sets m_bInMotion false;
        /// switching it off with no pause sets m_bInMotion true again.
        /// </summary>
        private void OnEmergencyStopSignalValueChanged(object sender, TxPlcSignal_ValueChangedEventArgs e)
        {
            TxPlcValue emergStopValue = RobotSystem.TxRobot.EmergencyStopSignal.Value;
            if (emergStopValue.BooleanValue) //emergency signal turned On
            {
                m_bMotionPausedByEmergencyStopSignal = m_bInMotion;
                m_bInMotion = false;
            }
            else
            {
                // While the program pause signal holds the robot, motion stays stopped here and is
                // restored by the pause handler on its own release.
                if (false == m_bMotionPausedByProgramPauseSignal)
                {
                    m_bInMotion = m_bMotionPausedByEmergencyStopSignal;
                }
                m_bMotionPausedByEmergencyStopSignal = false;
            }

            ReportNote("SIM_EMERGENCY_STOP_SIGNAL", emergStopValue.BooleanValue.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Mirrors the emergency-stop handler for the program pause signal, except that on release
        /// the motion state saved at pause time is restored without checking the emergency stop.
        /// </summary>
        private void OnProgramPauseSignalValueChanged(object sender, TxPlcSignal_ValueChangedEventArgs e)
        {
            TxPlcValue pauseValue = RobotSystem.TxRobot.ProgramPauseSignal.Value;
            if (pauseValue.BooleanValue)
            {
                m_bMotionPausedByProgramPauseSignal = m_bInMotion;
                m_bInMotion = false;
            }
            else
            {
                m_bInMotion = m_bMotionPausedByProgramPauseSignal;
                m_bMotionPausedByProgramPauseSignal = false;
            }

            ReportNote("SIM_PROGRAM_PAUSE_SIGNAL", pauseValue.BooleanValue.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Handles a signal crossing its registered value. The signal is dropped from the pending
        /// list, and the single stored crossing callback, if any, decides whether to advance or
        /// fail; without a callback the program simply advances.
        /// </summary>
        internal void OnSignalCrossedValue(string signalName, object value)
        {
            ReportDebugNote("OnSignalCrossedValue: " + signalName + ", " + value.ToString());

            if (null != signalName)
            {
                m_currentSignalCrossedValueNotificationList.Remove(signalName);
            }

            if (m_onSignalCrossedValueDelegateData != null)
            {
                OlpUtilOnTuneEventDelegate callback = m_onSignalCrossedValueDelegateData.CallBack;
                ArrayList actionParams = m_onSignalCrossedValueDelegateData.AdditionalParams;

                // The slot is cleared before the callback runs, so a callback that registers a new
                // crossing wait keeps its new data.
                m_onSignalCrossedValueDelegateData = null;

                // As in OnTimeReached, WAIT_CALLBACK and other statuses leave the simulation
                // waiting.
                switch (callback(actionParams))
                {
                    case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
                    case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
                    {
                        SimulateNextStep();
                        break;
                    }
                    case EnumOlpUtilSimulationStatus.FAILURE:
                    {
                        SimulationProcessFailed();
                        break;
                    }
                }
            }
            else
            {
                SimulateNextStep();
            }
        }

        public void StopSimulation()
        {
            StopSimulation(null);
        }

        /// <summary>
        /// Shows the optional formatted error in a message box before stopping the active
        /// document's simulation player; a null format stops without a message.
        /// </summary>
        public void StopSimulation(string sErrorMessageFormat, params object[] sErrorMessageArgs)
        {
            if (sErrorMessageFormat != null)
            {
                ReportErrorInMessageBox(sErrorMessageFormat, sErrorMessageArgs);
            }

            TxApplication.ActiveDocument.SimulationPlayer.Stop();
        }

        /// <summary>
        /// CanSkipTo and SkipTo share SkipToParse and differ only in the flag passed: false here,
        /// true in SkipTo.
        /// </summary>
        internal bool CanSkipTo(ITxObject obj)
        {
            return SkipToParse(obj, false);
        }

        internal void SkipTo(ITxObject obj)
        {
            SkipToParse(obj, true);
        }

        /// <summary>
        /// Every variable is writable by default; SetSimulationVariableValueAsString checks this
        /// before it looks the variable up.
        /// </summary>
        protected internal virtual bool IsSimulationVariableWritable(string sVarName)
        {
            return true;
        }

        /// <summary>
        /// Returns the variable's value as text, preferring its enum representation when one
        /// exists. A variable counts as missing when the lookup gives null, its value is null, or
        /// its value equals its own name; for example, a variable X whose value string is X throws.
        /// Returns null when there is no command executor.
        /// </summary>
        internal string GetSimulationVariableValueAsString(string sVarName)
        {
            if (m_commandExecutor != null)
            {
                COlpUtilSimVariable simVariable = m_commandExecutor.GetSimVariable(sVarName);
                if ((simVariable == null) || (simVariable.ValueAsString == sVarName) ||
                    (simVariable.ValueAsString == null))
                {
                    throw new TxControllerVariableDoesNotExistException();
                }

                string enumValue = GetSimulationVariableEnumRepresentation(simVariable);
                if (enumValue != null)
                {
                    return enumValue;
                }
                else
                {
                    return simVariable.ValueAsString;
                }
            }

            return null;
        }

        /// <summary>
        /// Writability is checked before the executor, so a read-only variable throws even with no
        /// executor; with no executor, a writable variable is left unchanged without error.
        /// </summary>
        internal void SetSimulationVariableValueAsString(string sVarName, string sVarValue)
        {
            if (false == IsSimulationVariableWritable(sVarName))
            {
                throw new TxControllerVariableIsReadOnlyException();
            }

            if (m_commandExecutor != null)
            {
                COlpUtilSimVariable simVariable = m_commandExecutor.GetSimVariable(sVarName);
                // Uses the same missing-variable rule as GetSimulationVariableValueAsString.
                if ((simVariable == null) || (simVariable.ValueAsString == sVarName) ||
                    (simVariable.ValueAsString == null))
                {
                    throw new TxControllerVariableDoesNotExistException();
                } 
                
                m_commandExecutor.SimulateControllerSpecificVariableAssignment(sVarName, sVarValue);
            }
        }

        /// <summary>
        /// Every report method sends its text through m_engineServices.ReportError with a level tag
        /// added by BuildReportMessage and swallows any exception from that call; errors, warnings
        /// and notes are also gated by ShouldReportError.
        /// </summary>
        public override void ReportError(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (ShouldReportError)
            {
                // handle non-english error report
                string sMsg = BuildMessage(messageFormat, args);
                string reportMessage = BuildReportMessage("Error", sMsg);
                try
                {
                    m_engineServices.ReportError(reportMessage);
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Unlike ReportError, internal errors are not gated by ShouldReportError and are reported
        /// whenever engine services exist.
        /// </summary>
        public override void ReportInternalError(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            // handle non-english error report
            string sMsg = BuildMessage(messageFormat, args);
            string reportMessage = BuildReportMessage("Internal Error", sMsg);
            try
            {
                m_engineServices.ReportError(reportMessage);
            }
            catch // error reporting cannot fail
            {
            }
        }

        /// <summary>
        /// Warnings share the engine's error channel and differ from errors only by the Warning
        /// tag.
        /// </summary>
        public override void ReportWarning(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (ShouldReportError)
            {
                // handle non-english error report
                string sMsg = BuildMessage(messageFormat, args);
                string reportMessage = BuildReportMessage("Warning", sMsg);
                try
                {
                    m_engineServices.ReportError(reportMessage);
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Note keys such as SIM_SIMULATION_CONTINUED go through BuildMessage in the same way as
        /// errors and warnings.
        /// </summary>
        public override void ReportNote(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (ShouldReportError)
            {
                // handle non-english error report
                string sMsg = BuildMessage(messageFormat, args);
                string reportMessage = BuildReportMessage("Note", sMsg);
                try
                {
                    m_engineServices.ReportError(reportMessage);
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Debug notes are sent only when m_reportDebug is set, and they format the raw text
        /// directly with string.Format instead of BuildMessage.
        /// </summary>
        public override void ReportDebugNote(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (m_reportDebug == false)
                return;

            if (ShouldReportError)
            {
                // localization of messages is not supported
                if (args.Length != 0)
                {
                    try
                    {
                        // A format failure is swallowed and the unformatted text is reported; for
                        // example, "a {x}" with one argument fails to format and is reported as
                        // written.
                        messageFormat = string.Format(messageFormat, args);
                    }
                    catch
                    {
                    }
                }

                string reportMessage = BuildReportMessage("DBG", messageFormat);
                try
                {
                    m_engineServices.ReportError(reportMessage);
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Sends each line of the message as its own UI-tagged report, after the same optional
        /// formatting as debug notes.
        /// </summary>
        public void ReportProgramViewMessage(string sMessageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (ShouldReportError)
            {
                // localization of messages is not supported
                if (args.Length != 0)
                {
                    try
                    {
                        sMessageFormat = string.Format(sMessageFormat, args);
                    }
                    catch
                    {
                    }
                }

                try
                {
                  
                    // TrimEnd with an empty character array trims trailing white space, so a
                    // message ending in a newline gives no empty last line. Example: "A\nB\n" is
                    // reported as two lines, A and B.
                    char[] separatorArray = new char[0];

                    string[] sMessageFormatArray = sMessageFormat.TrimEnd(separatorArray).Split(new char[] { '\n' });

                    foreach (string sMessageFormatPart in sMessageFormatArray)
                    {
                        string reportMessage = BuildReportMessage("UI", sMessageFormatPart);
                        m_engineServices.ReportError(reportMessage);
                    }
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Simulation view messages are tagged SIM; one example is the full-arrival motion notice
        /// from PerformActionAfterFullArrival.
        /// </summary>
        public void ReportSimulationViewMessage(string messageFormat, params object[] args)
        {
            if (m_engineServices == null)
            {
                return;
            }

            if (ShouldReportError)
            {
                // localization of messages is not supported
                if (args.Length != 0)
                {
                    try
                    {
                        messageFormat = string.Format(messageFormat, args);
                    }
                    catch
                    {
                    }
                }

                string reportMessage = BuildReportMessage("SIM", messageFormat);
                try
                {
                    m_engineServices.ReportError(reportMessage);
                }
                catch // error reporting cannot fail
                {
                }
            }
        }

        /// <summary>
        /// Passes false as the first argument of the three-argument overload.
        /// </summary>
        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            DisplayMessage(false, messageFormat, args);
        }

        public override void ClearMessage()
        {
            TxApplication.StatusBarMessage = "";
        }

        public override void SetBusyCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public override Cursor RestoreCursor()
        {
            return Cursor.Current;
        }

        /// <summary>
        /// Identifies this engine as the MOP simulation engine.
        /// </summary>
        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get
            {
                return EnumOlpUtilSimulationEngine.MOP;
            }
        }

        public override bool JumpToLocChecked
        {
            get
            {
                return false;
            }
        }


        public override COlpUtilRobotSystemRoboticOperation CurrOperation
        {
            get
            {
                return CurrentSimulatedOperation;
            }
        }

        /// <summary>
        /// When fly-by zoning is active, the location is not already forced and no interrupt is
        /// running, the robot is first driven to the location with full-arrival parameters and the
        /// action is deferred to PerformActionAfterFullArrivalStep2. Otherwise the callback runs at
        /// once, or the program advances when there is no callback.
        /// </summary>
        public virtual EnumOlpUtilSimulationStatus PerformActionAfterFullArrival(COlpUtilLocation loc,
                                                                                 OlpUtilOnLocationReachedDelegate callback,
                                                                                 ArrayList actionParams)
        {
            if (MopMotionParamsHandler != null && MopMotionParamsHandler.CurrFlyByMode && !m_currentSimulatedLocForcedToFullArrival && CurrentLocationsAndCommandsTraverser.IsInterrupt == false)
            {

                if (!(m_simulationRoot is ITxLocationOperation))
                {
                    ReportNote("ZONE_FORCED_TO_FINE_FOR_ACTION");
                }
                TxRoboticLocationOperationMotionParameters motionParams = MopMotionParamsHandler.GetMotionParams(true);

                ReportSimulationViewMessage("Moving toward location {0} (full arrival)", loc.Name);

                // The CTR event marks the effective start of the forced full-arrival move and
                // carries the gun active at this location.
                TxOlpCTREventInfo simulationEvent = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TC, TxOlpCTREventStatus.START_EFFECTIVE, loc.TxLocation, RobotSystem.Robot.TxRobot, C_STR_CRT_FULL_ARRIVAL, this.CommandExecutor.GetActiveTxGun(loc));
                NotifySimulationEvent(simulationEvent);

                // send command to CTR to start motion
                MopEngineServices.StartMotionToTarget(motionParams);

                // create array with above params 
                ArrayList displayActionParams = new ArrayList();
                // Step2 receives the original callback at index 0 and its parameters at index 1.
                displayActionParams.Add(callback);
                displayActionParams.Add(actionParams);

                // register to notification when full arrival is reached
                RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.FULL_ARRIVAL, PerformActionAfterFullArrivalStep2, displayActionParams);

                // set the targets as forced to full arrival
                m_currentSimulatedLocForcedToFullArrival = true;

                // do not simulate next step, let motion complete
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            else
            {
                // A null callback, as passed by ForceFullArrival, means there is nothing to do at
                // the location.
                if (callback != null)
                {
                    return callback(loc, actionParams);
                }
                else
                {
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }
        }

        /// <summary>
        /// Cancels every pending wait and notes whether one existed: signal and variable watches,
        /// the wait expression and its delegate, the timeout flag and notification, timed waits and
        /// device pose waits. When a counted wait was removed, the traverser rewinds one step and
        /// the step is simulated again, unless the deletion comes from a stop that OnContinued will
        /// restart.
        /// </summary>
        internal void DeleteWaitEvents()
        {
            ReportDebugNote("Delete wait events");
            bool waitEventExists = false;

            if ((m_currentSignalChangedNotificationList.Count > 0) || (m_currentGlobVarChangedNotificationList.Count > 0))
            {
                waitEventExists = true;

                m_currentSignalChangedNotificationList.UnregisterAll();
                m_currentSignalChangedNotificationList.Clear();

                m_currentGlobVarChangedNotificationList.UnregisterAll();
                m_currentGlobVarChangedNotificationList.Clear();
            }

            // The expression and its delegate count as a wait even when no signal or variable
            // watch was registered.
            waitEventExists |= (null != this.m_currentWaitingExpression);
            m_currentWaitingExpression = null;
            waitEventExists |= (null != this.m_onSignalsChangedDelegateData);
            m_onSignalsChangedDelegateData = null;

            if (this.m_sCurrentTimeOutFlag != null)
            {
                waitEventExists = true;
                // The timeout flag is set true, just as when the wait actually times out in
                // OnTimeReached.
                m_commandExecutor.SimulateBoolVariableAssignation(this.m_sCurrentTimeOutFlag, true);
                this.m_sCurrentTimeOutFlag = null; // Clear flag
            }

            if (this.m_currentWaitSignalTimeOutNotificationId != -99999)
            {
                waitEventExists = true;
                m_engineServices.UnRegisterNotification(this.m_currentWaitSignalTimeOutNotificationId);
                this.m_currentWaitSignalTimeOutNotificationId = -99999;
            }

            if (m_onTimeReachedDelegates.Count > 0)
            {
                // Only STANDARD, WELDING or other non-dummy types count as waits here; DUMMY and
                // PARALLEL_TO_MOTION entries are unregistered without forcing a rewind. Clearing
                // each value list leaves the dictionary itself unchanged, so the loop stays valid
                // until the dictionary is cleared afterwards.
                foreach (KeyValuePair<COlpUtilTimeReachedEventKey, List<COlpUtilOnTimeReachedEventDelegateData>> keyValue in m_onTimeReachedDelegates)
                {
                    foreach (var item in keyValue.Value)
                    {
                        if (item.WaitTimeType != EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION &&
                            item.WaitTimeType != EnumOlpUtilWaitTimeType.DUMMY)
                        {
                            waitEventExists = true;
                        }
                    }

                    m_engineServices.UnRegisterNotification(keyValue.Key.NotificationId);
                    keyValue.Value.Clear();
                }

                m_onTimeReachedDelegates.Clear();
            }

            if (m_currentDeviceReachedPoseNotificationList.Count > 0)
            {
                waitEventExists = true;

                m_currentDeviceReachedPoseNotificationList.ClearDeviceNotifications();
                m_currentDeviceReachedPoseNotificationList.Clear();
            }

            // in this cases we should rewind one step
            // in case it has a command and not in event stop
            if (waitEventExists && (!m_bDeleteWaitOnStop))
            {
                // The jump-to flag is saved around the replay and put back afterwards, so
                // OnContinued still sees the value it had before the replay.
                bool skipToOccured = this.m_bSkipToOccured;
                CurrentLocationsAndCommandsTraverser.Rewind(1);
                SimulateNextStep();
                this.m_bSkipToOccured = skipToOccured;
            }
        }

        /// <summary>
        /// Forces the current location to full arrival with no follow-up action; returns
        /// PROCESS_NEXT_STEP when no forcing is needed.
        /// </summary>
        public virtual EnumOlpUtilSimulationStatus ForceFullArrival()
        {
            return PerformActionAfterFullArrival(m_currentSimulatedLoc, null, null);
        }

        /// <summary>
        /// At-location actions run immediately with no motion change; callback must not be null
        /// here.
        /// </summary>
        public virtual EnumOlpUtilSimulationStatus PerformActionAtLocation(COlpUtilLocation loc, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
        {
            return callback(loc, actionParams);
        }

        /// <summary>
        /// Finishes an interrupt routine. If the interrupt stopped motion or motion may continue,
        /// control returns to where the nominal program called the trap routine; otherwise it
        /// returns to the level where the interrupt was declared. A failed jump reports an error
        /// and returns FAILURE; on success, the result depends on pending per-priority interrupts.
        /// </summary>
        public virtual EnumOlpUtilSimulationStatus PerformActionsAtInterruptionEnd(COlpUtilLocation loc, StringCollection additionalCmds,
            Stack<COlpUtilLoopOrConditionInfo> loopAndConditionStack, Regex regStartBlock, Regex regEndBlock, bool canMotionContinue)
        {
            // Read before the jumps so that they describe the interrupt being ended.
            bool wasInterruptStopped = CurrentLocationsAndCommandsTraverser.IsInterruptMotionStopped;
            COlpUtilSimInterrupt interrupt = CurrentLocationsAndCommandsTraverser.CurrentInterrupt;

            if (wasInterruptStopped || canMotionContinue)
            {
                if (!JumpToNominalProgramCalledTrapRoutine(loopAndConditionStack, regStartBlock, regEndBlock))
                {
                    ReportError("SIM_FAILED_TO_EXECUTE", " Interruption End");
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }

                // Only the RRS engine acts on the motion here: it either unfreezes it, or replays
                // the additional commands through a trap-routine traverser and advances.
                if (this as COlpUtilRrsSim != null)
                {
                    if (canMotionContinue)
                    {
                        ReportDebugNote("Simulate Interrupt UnFreeze Motion");
                        UnFreezeMotion();
                    }
                    else if (additionalCmds != null)
                    {
                        PushInterruptTrapRoutineTraverser(additionalCmds, interrupt, true);
                        SimulateNextStep();
                    }
                }
                else
                {
                    if (canMotionContinue)
                    {
                        ReportDebugNote("Simulate Interrupt ContinueMotion [NOT IMPLEMENTED]");
                    }
                    else
                    {
                        ReportDebugNote("Simulate Interrupt CancelMotion [NOT IMPLEMENTED]");
                    }
                }
            }
            else
            {
                if (!JumpToInterruptDeclarationLevel(loopAndConditionStack, regStartBlock, regEndBlock))
                {
                    ReportError("SIM_FAILED_TO_EXECUTE", " Interruption End");
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }

            // Advances when SimulatePendingPerPrioInterrupts returns true; otherwise waits for a
            // callback.
            if (m_commandExecutor.SimulatePendingPerPrioInterrupts())
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            else
            {
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
        }

        /// <summary>
        /// Asks the engine for a location-reached notification at the given accuracy and keeps one
        /// callback slot bound to the current location; a new registration replaces the previous
        /// one. Setting m_bInMotion is what the emergency-stop and pause handlers later save and
        /// clear.
        /// </summary>
        public virtual void RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy accuracy, OlpUtilOnLocationReachedDelegate callback,
            ArrayList actionParams)
        {
            ReportDebugNote("RegisterToLocationReachedNotification {0}", accuracy);

            m_engineServices.RegisterToLocationReachedNotification(accuracy);

            if (callback != null)
            {
                m_onLocationReachedDelegateData = new COlpUtilOnLocationReachedDelegateData(m_currentSimulatedLoc, callback, actionParams);
            }
            else
            {
                m_onLocationReachedDelegateData = null;
            }

            m_bInMotion = true;
        }

        /// <summary>
        /// Always reports success after asking the engine to stop.
        /// </summary>
        public virtual bool StopMotion()
        {
            m_engineServices.StopMotion();
            return true;
        }

        /// <summary>
        /// Tells the engine the run failed, records the failure, then discards the traverser and
        /// dummy objects and closes files opened through the executor.
        /// </summary>
        public void SimulationProcessFailed()
        {
            m_engineServices.SimulationProcessFailed();
            m_bSimulationProcessFailed = true;
            ClearCurrentLocationsAndCommandsTraverser();
            DeleteDummySimulationObjects();

            if (m_commandExecutor != null)
            {
                m_commandExecutor.CloseOpenFileHandles();
            }
        }

        /// <summary>
        /// Registers a wait that ends waitTime after the current simulation time and returns its
        /// notification id. Waits ending at the same time share one key and one engine
        /// notification. Example: at 12.5 s, two waits of 2.0 both target 14.5 s; the second is
        /// appended to the first's list and gets the same id, so OnTimeReached runs both.
        /// </summary>
        public int RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType waitType, double waitTime, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            int nNotificationId;

            double simTime = m_engineServices.CurrentSimulationTime + waitTime;

            switch (waitType)
            {
                // The start of STANDARD and WELDING waits is reported here; OnTimeReached reports
                // their end.
                case EnumOlpUtilWaitTimeType.STANDARD:
                    // Notify wait time
                    NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TW, TxOlpCTREventStatus.START_EFFECTIVE, waitTime, RobotSystem.Robot.TxRobot));
                    break;
                case EnumOlpUtilWaitTimeType.WELDING:
                    // Notify Weld
                    NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.WD, TxOlpCTREventStatus.START_EFFECTIVE, waitTime, RobotSystem.Robot.TxRobot));
                    break;
                case EnumOlpUtilWaitTimeType.DUMMY:
                    // Do nothing
                    break;
                case EnumOlpUtilWaitTimeType.PARALLEL_TO_MOTION:
                    // Do nothing
                    break;
                default:
                    break;
            }

            COlpUtilTimeReachedEventKey foundKey = FindTimeReachedEventKeyByTime(simTime);
            if (foundKey != null)
            {
                List<COlpUtilOnTimeReachedEventDelegateData> delegateDataList = m_onTimeReachedDelegates[foundKey];

                // Add new delegate
                delegateDataList.Add(new COlpUtilOnTimeReachedEventDelegateData(waitType, waitTime, callback, actionParams));

                // We must override the old data , because dictionary does not allow to modify what stored in it
                m_onTimeReachedDelegates.Remove(foundKey);
                m_onTimeReachedDelegates.Add(foundKey, delegateDataList);

                nNotificationId = foundKey.NotificationId;
            }
            else
            {
                // Register to CTR internal clock notification
                nNotificationId = m_engineServices.RegisterToTimeReachedNotification(simTime);

                // Create new List and add my delegate
                List<COlpUtilOnTimeReachedEventDelegateData> lstDelegateData = new List<COlpUtilOnTimeReachedEventDelegateData>();
                lstDelegateData.Add(new COlpUtilOnTimeReachedEventDelegateData(waitType, waitTime, callback, actionParams));

                // Save Key and added list to dictionary 
                foundKey = new COlpUtilTimeReachedEventKey(nNotificationId, simTime);
                // The key pairs the engine's notification id with the absolute target time.
                m_onTimeReachedDelegates.Add(foundKey, lstDelegateData);
            }

            return nNotificationId;
        }

        /// <summary>
        /// Registers the crossing with the engine and records the id under the signal's name. Only
        /// one crossing callback is kept, so a second registration replaces the first one's
        /// callback data.
        /// </summary>
        public int RegisterToSignalCrossedValueNotification(string sSignalName, object oValue,
            OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            int nNotificationId = -99999;

            nNotificationId = m_engineServices.RegisterToSignalCrossedValueNotification(sSignalName, oValue);
            m_currentSignalCrossedValueNotificationList.Add(sSignalName, nNotificationId);

            if (callback != null)
            {
                m_onSignalCrossedValueDelegateData = new COlpUtilOnTuneEventDelegateData(callback, actionParams);
            }
            else
            {
                m_onSignalCrossedValueDelegateData = null;
            }

            return nNotificationId;
        }

        /// <summary>
        /// Turns a conveyor target into a signal-crossing wait on the conveyor position signal.
        /// Returns -99999 without registering when the conveyor is stopped, the target is already
        /// passed or the signal is missing.
        /// </summary>
        public int RegisterToConveyorReachedValueNotification(COlpUtilConveyor conveyor, double dConveyorValue, OlpUtilOnTuneEventDelegate callback, ArrayList actionParams)
        {
            double dConveyorPosition = conveyor.CurrentPosition;
            double dConveyorVelocity = GetCurrentConveyorSpeed(conveyor);

            // dDist times speed is positive only when the conveyor moves toward the target.
            // Example: at position 100 with target 150, speed 5 gives 250 and registers; speed -5
            // gives -250, and a target equal to the position gives 0, both reported as already
            // reached.
            double dDist = dConveyorValue - dConveyorPosition;
            // Speeds below 0.01 in magnitude count as stopped, because the target would never be
            // reached.
            if (Math.Abs(dConveyorVelocity) < 0.01)
            {
                ReportError("SIM_WAIT_CONVEYOR_SIMULATION_FAILED_NULL_CONVEYOR_SPEED");
                return (-99999);
            }

            // Check if supplied conveyor value is already outside range
            if ((dDist * dConveyorVelocity) <= 0)
            {
                ReportNote("SIM_WAIT_CONVEYOR_ALREADY_REACHED");
                return (-99999);
            }

            // Get conveyor signal
            TxPlcToRobotSignal conveyorPositionSignalPrivate = this.GetConveyorPositionSignal(conveyor);
            if (conveyorPositionSignalPrivate == null)
            {
                ReportInternalError("COlpUtilMopSim.SimulateWaitConveyorStatic: conveyor position signal not found");
                return (-99999);
            }

            // The position signal's private name identifies the signal, and the conveyor target
            // becomes the crossing value.
            return (this.RegisterToSignalCrossedValueNotification(conveyorPositionSignalPrivate.PrivateName, dConveyorValue, callback, actionParams));
        }

        /// <summary>
        /// Each Push method wraps its steps or commands in a new traverser bound to this simulation
        /// and pushes it as the current one.
        /// </summary>
        public void PushTraverser(List<IOlpUtilSimulationStep> lstSteps)
        {
            COlpUtilLocationsAndCommandsTraverser locationsAndCommandsTraverser = new COlpUtilLocationsAndCommandsTraverser(this, lstSteps);
            PushCurrentLocationsAndCommandsTraverser(locationsAndCommandsTraverser);
        }

        public void PushCommandsTraverser(COlpUtilRoboticCommand[] commands)
        {
            COlpUtilLocationsAndCommandsTraverser locationsAndCommandsTraverser = new COlpUtilLocationsAndCommandsTraverser(this, commands);
            PushCurrentLocationsAndCommandsTraverser(locationsAndCommandsTraverser);
        }

        public void PushCommandsTraverser(List<COlpUtilRoboticCommand> commands)
        {
            COlpUtilLocationsAndCommandsTraverser locationsAndCommandsTraverser = new COlpUtilLocationsAndCommandsTraverser(this, commands);
            PushCurrentLocationsAndCommandsTraverser(locationsAndCommandsTraverser);
        }

        /// <summary>
        /// Forwards to the three-argument overload with null as the last argument.
        /// </summary>
        public void PushCommandsTraverser(StringCollection commands, bool bProgramView)
        {
            PushCommandsTraverser(commands, bProgramView, null);
        }

        /// <summary>
        /// Removes from the simulated robot the external axes that belong to the given device,
        /// matched by reference through each joint's device; makes no engine call when none match.
        /// </summary>
        public void RemoveRobotExternalJoints(ITxDevice deviceToRemove)
        {
            // Build a list of all the device's external joints
            TxObjectList jointsList = new TxObjectList();
            for (int i = 0; i < m_robotSystem.Robot.ExternalAxes.Count; i++)
            {
                TxJoint joint = m_robotSystem.Robot.ExternalAxes[i] as TxJoint;

                // shouldn't happen but just in case
                if (joint == null)
                    continue;

                ITxDevice device = COlpUtilMisc.GetDeviceFromJoint(joint);
                if (device != null && device == deviceToRemove)
                {
                    jointsList.Add(m_robotSystem.Robot.ExternalAxes[i]);
                }
            }

            // If the device being deleted has external axes, remove them 
            if (jointsList.Count > 0)
            {
                m_engineServices.RemoveExternalAxesFromSimulatedRobot(jointsList);
            }
        }

        /// <summary>
        /// Does nothing when no traverser is active; rewinding one step makes the next
        /// SimulateNextStep replay the current step.
        /// </summary>
        public void RewindOneStep()
        {
            if (CurrentLocationsAndCommandsTraverser != null)
            {
                // Rewind one step to simulate next step 
                // or after motion completion
                this.CurrentLocationsAndCommandsTraverser.Rewind(1);
            }
        }

        /// <summary>
        /// Queues a controller message by id together with a break flag and a result variable name.
        /// </summary>
        internal void AddPendingMessage(int msgId, ITxControllerMessageBase msgHandlerPS, string sBreakFlag, string sResultVarName)
        {
            m_pendingMessagesList.Add(msgId, msgHandlerPS, sBreakFlag, sResultVarName);
        }

        /// <summary>
        /// This overload pairs the message with a status update callback instead.
        /// </summary>
        internal void AddPendingMessage(int msgId, ITxControllerMessageBase msgHandlerPS, OlpUtilStatusMessageUpdateDelegate updateCallback)
        {
            m_pendingMessagesList.Add(msgId, msgHandlerPS, updateCallback);
        }
        #endregion
    }
}
