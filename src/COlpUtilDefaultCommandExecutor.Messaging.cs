/*
 * Simulates controller message dialogs for the robot program simulation and prepares the executor
 * before a command run. The create methods build a status, acknowledge or selection message
 * through the robot's controller message service. They wire this class's handlers to the message's
 * timer, selection, close and signal events, and register it with m_sim as a pending message keyed
 * by its id. The handlers later close the pending message, write the user's choice and a
 * termination error number into the program variables named at creation, then call
 * m_sim.SimulateNextStep to resume. Init adapts the array regexes to the configured brackets,
 * seeds variables from the robotic parameters, fills the operation-name cache and records the loop
 * start time, while the remaining virtual members are hooks and lookups a subclass may override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using EngineeringInternalExtension.OLP;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        #region Public Functions

        #region Messaging General

        /// <summary>
        /// Returns the new message id, or -1 when m_bIgnoreLogic is set or the service returns no
        /// message. A null sButtonText creates a plain status message; any other value, even an
        /// empty string, creates an acknowledge message whose button shows that text. The message
        /// gets a repeating refresh timer so its text is re-read while it stays pending, and
        /// updateCallback is handed to m_sim together with the message.
        /// </summary>
        protected int SimulateCreateStatusDialog(EnumOlpUtilMsgType eMsgType, string sTitle,
                string sMessage, string sButtonText, string sModule, int iMsgNumber,
                OlpUtilStatusMessageUpdateDelegate updateCallback, ArrayList updateCallbackParams)
        {
            int nMsgID = -1;

            if (m_bIgnoreLogic)
                return nMsgID;

            EnumControllerMessageType emsgType = ConvertMsgType(eMsgType);
            ITxControllerMessageBase message;
            ITxControllerMessagesServiceForController controllerMessageService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(m_sim.RobotSystem.TxRobot);


            if (sButtonText == null)
            {
                // The constructor arguments are placeholders; the values the message actually uses
                // are set by the object initializer that follows.
                var statusCreateData = new TxControllerMessageBaseCreationData("", EnumControllerMessageType.LOWEST, "", "", "", -1)
                {
                    MessageText = sMessage,
                    MessageType = emsgType,
                    RobotName = m_sim.RobotSystem.TxRobot.Name,
                    ModuleName = sModule,
                    MessageNum = iMsgNumber,
                    MessageTitle = sTitle
                };
                message = controllerMessageService.CreateStatusMessage(statusCreateData);
            }
            else
            {
                // Same as the status branch plus AckText, so the message shows sButtonText on its
                // button.
                var ackCreateData = new TxControllerMessageAckCreationData("", "", EnumControllerMessageType.LOWEST, "", "", "", -1)
                {
                    MessageText = sMessage,
                    AckText = sButtonText,
                    MessageType = emsgType,
                    RobotName = m_sim.RobotSystem.TxRobot.Name,
                    ModuleName = sModule,
                    MessageNum = iMsgNumber,
                    MessageTitle = sTitle
                };
                message = controllerMessageService.CreateAckMessage(ackCreateData);
            }

            // Returning -1 tells the caller no dialog exists, so nothing is registered or timed.
            if (message == null)
                return nMsgID;

            // SimulationStatusMessage_TimerExpired restarts this 0.5 timer each time it fires,
            // which turns one timer into a periodic text refresh for as long as the message is
            // pending.
            message.StartTimer(0.5, C_STR_MESSAGING_REFRESH_NAME, "ControllerDefaultGroup");
            message.TimerExpired += new TxControllerMessageBase_TimerExpiredEventHandler(SimulationStatusMessage_TimerExpired);

            // Registering under message.Id is what lets the event handlers find the message again
            // through args.MessageId.
            m_sim.AddPendingMessage(message.Id, message, updateCallback);
            nMsgID = message.Id;

            return nMsgID;
        }


        /// <summary>
        /// Non-blocking selection dialog: returns the message id, or -1 when logic is ignored or
        /// creation fails. The message can end in three ways, each with its own handler: the user
        /// picks an entry, the optional timeout fires, or an observed signal reaches its value.
        /// sBreakFlag and sResultVarName are stored with the pending message so the timeout and
        /// signal handlers know which program variables to write.
        /// </summary>
        protected int SimulateCreateSelectionDialog(string sTitle,
            string sMessage, StringCollection softkeyNameList, string sModule, int iMsgNumber,
            double dMaxTime, List<tOlpUtilSignalAndValue> sigsToObserve, string sBreakFlag, string sResultVarName)
        {
            int nMsgId = -1;
            if (m_bIgnoreLogic)
                return nMsgId;

            ITxControllerMessageSelection message;
            var controllerMessageService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(m_sim.RobotSystem.TxRobot);

            string defaultSoftkeyName = "";
            if (softkeyNameList != null && softkeyNameList.Count > 0)
            {
                // Picks the first non-empty entry as the default: the loop assigns entry i after
                // each test and stops once the default is non-empty. For {"", "OK", "Cancel"} it
                // ends with "OK"; if every entry is empty the default stays empty.
                for (int i = 0; i < softkeyNameList.Count && defaultSoftkeyName == ""; defaultSoftkeyName = softkeyNameList[i], i++) ;
            }
            // Selection messages are always INFORMATION type; unlike the status dialog, no message
            // type is taken from the caller.
            var selectCreateData = new TxControllerMessageSelectionCreationData("", null, "", EnumControllerMessageType.LOWEST, "", "", "", -1)
            {
                MessageText = sMessage,
                ListOfChoices = softkeyNameList,
                DefaultChoice = defaultSoftkeyName,
                MessageType = EnumControllerMessageType.INFORMATION,
                RobotName = m_sim.RobotSystem.TxRobot.Name,
                ModuleName = sModule,
                MessageNum = iMsgNumber,
                MessageTitle = sTitle
            };
            message = controllerMessageService.CreateSelectionMessage(selectCreateData);

            if (message == null)
                return nMsgId;
            // This handler only closes the pending entry; it writes no result or break-flag
            // variable itself.
            message.Selected += new TxControllerMessageSelection_SelectedEventHandler(SimulationSelectionMessage_Finish);

            // The timeout timer is started only when dMaxTime differs from this exact literal, so
            // passing that value gives a dialog with no timeout timer.
            if (dMaxTime != -999999.270471)
            {
                message.StartTimer(dMaxTime, C_STR_MESSAGING_TIMEOUT_NAME, "ControllerDefaultGroup");
                message.TimerExpired += new TxControllerMessageBase_TimerExpiredEventHandler(SimulationSelection_TimerExpired);
            }
            message.SignalObserved += new TxControllerMessageBase_SignalObservedEventHandler(SimulationSelection_SignalObserved);

            // The break-flag and result names stored here are read back by id through
            // GetPendingMessageBreakFlagVarName and GetPendingMessageResultVarName.
            m_sim.AddPendingMessage(message.Id, message, sBreakFlag, sResultVarName);

            if (sigsToObserve != null)
            {
                // Each named signal is looked up in the robot system; names that resolve to
                // nothing are skipped without error, so the dialog simply observes fewer signals.
                foreach (tOlpUtilSignalAndValue sv in sigsToObserve)
                {
                    var ptomSignal = m_sim.RobotSystem.GetSignalByName(sv.Name);
                    if (ptomSignal != null)
                    {
                        message.ObserveSignal((TxPlcSignalBase)ptomSignal, sv.IsOnActive, "ControllerDefaultGroup");
                    }
                }
            }

            nMsgId = message.Id;
            return nMsgId;
        }

        /// <summary>
        /// Blocking variant of the selection dialog with the same inputs, id return and -1 cases.
        /// It differs in its handlers: a selection writes the chosen index into the result variable
        /// and the user-input error number into the break flag, then advances the simulation, and
        /// closing the message also closes the pending entry. It also reports in the simulation
        /// view that the message is shown in the Robot Program Viewer.
        /// </summary>
        protected int SimulateCreateBlockingSelectionDialog(string sTitle,
                            string sMessage, StringCollection softkeyNameList, string sModule, int iMsgNumber,
                            double dMaxTime, List<tOlpUtilSignalAndValue> sigsToObserve, string sBreakFlag, string sResultVarName)
        {
            int nMsgId = -1;
            if (m_bIgnoreLogic)
                return nMsgId;

            ITxControllerMessageSelection message;
            var controllerMessageService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(m_sim.RobotSystem.TxRobot);

            string defaultSoftkeyName = "";
            if (softkeyNameList != null && softkeyNameList.Count > 0)
            {
                // Same default-choice rule as the non-blocking dialog: the first non-empty entry.
                for (int i = 0; i < softkeyNameList.Count && defaultSoftkeyName == ""; defaultSoftkeyName = softkeyNameList[i], i++) ;
            }
            var selectCreateData = new TxControllerMessageSelectionCreationData("", null, "", EnumControllerMessageType.LOWEST, "", "", "", -1)
            {
                MessageText = sMessage,
                ListOfChoices = softkeyNameList,
                DefaultChoice = defaultSoftkeyName,
                MessageType = EnumControllerMessageType.INFORMATION,
                RobotName = m_sim.RobotSystem.TxRobot.Name,
                ModuleName = sModule,
                MessageNum = iMsgNumber,
                MessageTitle = sTitle
            };
            message = controllerMessageService.CreateSelectionMessage(selectCreateData);

            if (message == null)
                return nMsgId;
            // Both Closed and Selected are wired; Selected is the path that stores the result and
            // resumes the simulation.
            message.Closed += new TxControllerMessageBase_ClosedEventHandler(SimulationBlockingSelection_Finish);
            message.Selected += new TxControllerMessageSelection_SelectedEventHandler(SimulationBlockingSelection_Selected);

            m_sim.ReportSimulationViewMessage("Message displayed in the Robot Program Viewer");

            // Same no-timeout literal as the non-blocking dialog, and the same timeout handler is
            // shared by both selection dialogs.
            if (dMaxTime != -999999.270471)
            {
                message.StartTimer(dMaxTime, C_STR_MESSAGING_TIMEOUT_NAME, "ControllerDefaultGroup");
                message.TimerExpired += new TxControllerMessageBase_TimerExpiredEventHandler(SimulationSelection_TimerExpired);
            }
            message.SignalObserved += new TxControllerMessageBase_SignalObservedEventHandler(SimulationSelection_SignalObserved);

            m_sim.AddPendingMessage(message.Id, message, sBreakFlag, sResultVarName);

            if (sigsToObserve != null)
            {
                foreach (tOlpUtilSignalAndValue sv in sigsToObserve)
                {
                    var ptomSignal = m_sim.RobotSystem.GetSignalByName(sv.Name);
                    if (ptomSignal != null)
                    {
                        message.ObserveSignal((TxPlcSignalBase)ptomSignal, sv.IsOnActive, "ControllerDefaultGroup");
                    }
                }
            }

            nMsgId = message.Id;
            return nMsgId;
        }



        #region event handlers

        /// <summary>
        /// Closes the pending entry when a message reports being closed by the user; ids of zero or
        /// less are ignored, as in every handler here.
        /// </summary>
        private void SimulationMessage_Finish(object sender, TxControllerMessageBase_ClosedByUserEventArgs args)
        {
            if (args.MessageId > 0)
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);
        }

        /// <summary>
        /// Refresh cycle for status messages: on a refresh timer, while engine services exist, the
        /// message text is updated and the 0.5 timer restarted. SimulateNextStep runs for any timer
        /// of a valid message, whether or not the text was refreshed.
        /// </summary>
        private void SimulationStatusMessage_TimerExpired(object sender, TxControllerMessageBase_TimerExpiredEventArgs args)
        {
            if (args.MessageId > 0)
            {
                // StartsWith rather than equality, so any timer whose name begins with the refresh
                // name counts as a refresh.
                if (args.TimerName.StartsWith(C_STR_MESSAGING_REFRESH_NAME) && m_sim.EngineServices != null)
                {
                    var message = m_sim.GetPendingMessage(args.MessageId);
                    m_sim.UpdateMessageText(args.MessageId);
                    // Restarting here keeps the refresh going; without it the text would be
                    // updated only once.
                    message.StartTimer(0.5, C_STR_MESSAGING_REFRESH_NAME, "ControllerDefaultGroup");
                }
                m_sim.SimulateNextStep();
            }
        }

        private void SimulationSelectionMessage_Finish(object sender, TxControllerMessageSelection_SelectedEventArgs args)
        {
            if (args.MessageId > 0)
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);
        }

        private void SimulationSelectionMessage_Callback(object sender, TxControllerMessageSelection_SelectedEventArgs args)
        {
            bool bButtonPressed = args.SelectedItem != "";
        }

        private void SimulationBlockingSelection_Finish(object sender, TxControllerMessageBase_ClosedEventArgs args)
        {
            if (args.MessageId > 0)
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);
        }


        /// <summary>
        /// Handles a pick in the blocking dialog in a fixed order: close the pending entry, write
        /// the result, write the break flag, then resume. The result is SelectionIndex as text, so
        /// picking index 2 stores "2" in the result variable, not the entry's label.
        /// </summary>
        private void SimulationBlockingSelection_Selected(object sender, TxControllerMessageSelection_SelectedEventArgs args)
        {
            if (args.MessageId > 0)
            {
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //->When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the softkey pressed by the user  (see COlpUtilMopSim.ClosePendingMessage() for more).
                var msgId = args.MessageId;
                var resultStr = args.SelectionIndex.ToString();
                SimulateVariableAssignationOfMessageResult(msgId, resultStr);

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set before MessageBlocking terminates => optional.
                //         BPG is always error number if the user interferes
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedByUserInputErrorNumber);

                // Resuming only after both variables are written lets the next simulated command
                // see them.
                m_sim.SimulateNextStep();
            }
        }


        /// <summary>
        /// Writes resultStr into the result variable registered for the message; nothing happens
        /// when no name was given or it is empty, so callers can call it without checking.
        /// </summary>
        private void SimulateVariableAssignationOfMessageResult(int messageId, string resultStr)
        {
            var resultVarName = m_sim.GetPendingMessageResultVarName(messageId);

            //If the 'result' argument was provided and it's not an empty string, assign the variable 'resultVarName' with the string value indicated by 'resultStr'.
            if ((resultVarName != null) && (resultVarName.Length > 0))
                SimulateVariableAssignation(resultVarName, resultStr);
        }

        /// <summary>
        /// Same rule as the result helper, but errNum is written as its decimal text, e.g. 7
        /// becomes "7".
        /// </summary>
        private void SimulateVariableAssignationOfMessageBreakFlag(int messageId, int errNum)
        {
            var breakFlagVarName = m_sim.GetPendingMessageBreakFlagVarName(messageId);

            if ((breakFlagVarName != null) && (breakFlagVarName.Length > 0))
                SimulateVariableAssignation(breakFlagVarName, errNum.ToString());
        }

        /// <summary>
        /// Timeout handler shared by both selection dialogs. The pending message is closed only for
        /// the timer named C_STR_MESSAGING_TIMEOUT_NAME, yet variables are written and the
        /// simulation advances for any timer of a valid id. The result is written only when
        /// SelectionIndex is above zero, so an index of 0 leaves the result variable untouched,
        /// while the break flag always gets the timeout error number.
        /// </summary>
        private void SimulationSelection_TimerExpired(object sender, TxControllerMessageBase_TimerExpiredEventArgs args)
        {
            if (args.MessageId > 0)
            {
                if (args.TimerName == C_STR_MESSAGING_TIMEOUT_NAME)
                    m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the softkey pressed by the user  (see COlpUtilMopSim.ClosePendingMessage() for more).
                ITxControllerMessageSelection stMessage = m_sim.GetPendingMessage(args.MessageId) as ITxControllerMessageSelection;

                if (stMessage.SelectionIndex > 0)
                    SimulateVariableAssignationOfMessageResult(args.MessageId, stMessage.SelectionIndex.ToString());

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set after MessageBlocking has terminated because the message has timed out => optional.
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedByTimeoutErrorNumber);
                m_sim.SimulateNextStep();
            }
        }

        /// <summary>
        /// Signal handler shared by both selection dialogs: closes the message, writes the index
        /// result when above zero, sets the break flag to the signal error number and resumes. The
        /// message is taken from sender, not from the pending list.
        /// </summary>
        private void SimulationSelection_SignalObserved(object sender, TxControllerMessageBase_SignalObservedEventArgs args)
        {
            if (args.MessageId > 0)
            {
                ITxControllerMessageSelection stMessage = sender as ITxControllerMessageSelection;
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the softkey pressed by the user  (see COlpUtilMopSim.ClosePendingMessage() for more).
                if (stMessage.SelectionIndex > 0)
                    SimulateVariableAssignationOfMessageResult(args.MessageId, stMessage.SelectionIndex.ToString());

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set after MessageBlocking has terminated because a signal has been observed => optional.
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedBySignalErrorNumber);
                m_sim.SimulateNextStep();
            }
        }

        /// <summary>
        /// Closes the pending entry of a value-input message that was closed by the user.
        /// </summary>
        private void SimulationGetValue_Finish(object sender, TxControllerMessageBase_ClosedEventArgs args)
        {
            if (args.MessageId > 0)
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);
        }

        /// <summary>
        /// Timeout handler for value-input messages with the same close rule as the selection
        /// timeout, except that the result is always written as SelectedValueAsString, whatever was
        /// entered, and the break flag gets the timeout error number.
        /// </summary>
        private void SimulationGetValue_TimerExpired(object sender, TxControllerMessageBase_TimerExpiredEventArgs args)
        {

            if (args.MessageId > 0)
            {
                if (args.TimerName == C_STR_MESSAGING_TIMEOUT_NAME)
                    m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the string value selected by the user, whether it was selected from a list, entered a value or didn't it
                var stGVMessage = m_sim.GetPendingMessage(args.MessageId) as ITxControllerMessageValueSelection;
                SimulateVariableAssignationOfMessageResult(args.MessageId, stGVMessage.SelectedValueAsString);

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set after MessageBlocking has terminated because the message has timed out => optional.
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedByTimeoutErrorNumber);


                m_sim.SimulateNextStep();
            }
        }

        /// <summary>
        /// Event is fired when the MessageGetValue was closed by pressing Ok
        /// </summary>        

        private void SimulationGetValue_ValueSelected(object sender, TxControllerMessage_EventArgs args)
        {
            // Closes first, then writes the entered value and the user-input error number, then
            // resumes; the value is read from sender.
            if (args.MessageId > 0)
            {
                ITxControllerMessageValueSelection stGVMessage = sender as ITxControllerMessageValueSelection;
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the string value selected by the user, whether it was selected from a list, entered a value or didn't it
                SimulateVariableAssignationOfMessageResult(args.MessageId, stGVMessage.SelectedValueAsString);

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set before MessageBlocking terminates => optional.
                //         BPG is always error number if the user interferes
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedByUserInputErrorNumber);

                m_sim.SimulateNextStep();
            }
        }

        /// <summary>
        /// Same sequence as the value-selected handler, except that the break flag receives the
        /// signal error number.
        /// </summary>
        private void SimulationGetValue_SignalObserved(object sender, TxControllerMessageBase_SignalObservedEventArgs args)
        {
            if (args.MessageId > 0)
            {
                ITxControllerMessageValueSelection stGVMessage = sender as ITxControllerMessageValueSelection;
                m_sim.ClosePendingMessage(args.MessageId, EnumControllerMessageCloseType.USER_CLOSED);

                //When simulating if 'messageResult' is NOT an empty string, the variable $messageResult is set 
                //to the string value selected by the user, whether it was selected from a list, entered a value or didn't it
                SimulateVariableAssignationOfMessageResult(args.MessageId, stGVMessage.SelectedValueAsString);

                // 'breakFlag' was specified in the MessageBlocking.
                // 0R15010 - $breakFlag is set after MessageBlocking has terminated because a signal has been observed => optional.
                SimulateVariableAssignationOfMessageBreakFlag(args.MessageId, m_sim.MessagingTerminatedBySignalErrorNumber); ;
                m_sim.SimulateNextStep();
            }
        }

        #endregion


        /// <summary>
        /// Closes one pending message, or every pending message when msgId is negative, so -1
        /// closes them all. Both paths return PROCESS_NEXT_STEP, so closing never halts the
        /// simulation.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateCloseMessageDialog(int msgId)
        {
            const int C_SIM_STATE = (int)EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            if (msgId < 0)
            {
                m_sim.CloseAllPendingMessages();
                return (EnumOlpUtilSimulationStatus)C_SIM_STATE;
            }

            m_sim.ClosePendingMessage(msgId, EnumControllerMessageCloseType.USER_CLOSED);

            return (EnumOlpUtilSimulationStatus)C_SIM_STATE;
        }


        /// <summary>
        /// Closes every pending message and lets the simulation continue with the next step.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateCloseAllMessageDialogs()
        {
            const int C_SIM_STATE = (int)EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            m_sim.CloseAllPendingMessages();

            return (EnumOlpUtilSimulationStatus)C_SIM_STATE;
        }

        /// <summary>
        /// True only while a pending message is found for the id and it is not closed; a null
        /// lookup gives false.
        /// </summary>
        protected bool SimulateExistsMessageDialog(int dialogId)
        {
            var message = m_sim.GetPendingMessage(dialogId);
            return (message != null && (!message.IsClosed));
        }

        /// <summary>
        /// Returns the selected item text of a selection message, or null when the id does not lead
        /// to a selection message.
        /// </summary>
        protected string SimulateGetMessageDialogSelection(int dialogId)
        {
            string sSelection = null;
            ITxControllerMessageSelection message = m_sim.GetPendingMessage(dialogId) as ITxControllerMessageSelection;

            if (message != null)
                sSelection = message.SelectedItem;

            return sSelection;
        }

        /// <summary>
        /// Returns the selected index, or 0 when the id does not lead to a selection message, so a
        /// result of 0 alone cannot tell those two cases apart.
        /// </summary>
        protected int SimulateGetMessageSelectionIndex(int msgId)
        {
            int nSelectionIndex = 0;
            ITxControllerMessageSelection message = m_sim.GetPendingMessage(msgId) as ITxControllerMessageSelection;

            if (message != null)
                nSelectionIndex = message.SelectionIndex;

            return nSelectionIndex;
        }

        /// <summary>
        /// Main-joint value of the gun when closed: a close pose recorded in m_dicGunClosePose for
        /// the gun's TxGun takes priority, otherwise the gun's own CLOSE state is used.
        /// </summary>
        protected double GetMainJointCloseValue(COlpUtilKinematicGunWithMainJoint gun)
        {
            double dValue = 0.0;

            if (m_dicGunClosePose.ContainsKey(gun.TxGun))
            {
                var pose = m_dicGunClosePose[gun.TxGun];
                dValue = gun.GetMainJointValue(pose);
            }
            else
            {
                dValue = gun.GetMainJointValue(EnumOlpUtilSwGunState.CLOSE);
            }

            return dValue;
        }

        #endregion

        #endregion

        /// <summary>
        /// Character that delimits string literals; a double quote unless a subclass overrides it.
        /// </summary>
        protected virtual char GetStringDelimiterSymbol()
        {
            return '"';
        }

        /// <summary>
        /// Called by Simulator before starting performing command    
        /// We need this function because we need some time to perform subscribes during the construction.
        /// </summary>
        protected internal virtual void Init()
        {
            //1) Update m_sArrayOpen and m_sArrayClose to fit the ones specified in COlpUtilCommandExecutors
            m_sArrayOpen = m_cArrayOpen.ToString();
            // Both string forms are refreshed from the char fields on every call, so later parsing
            // uses the current delimiters.
            m_sArrayClose = m_cArrayClose.ToString();

            //2) If user has redefined m_cArrayOpen and m_cArrayClose, update the regular expressions.
            if (m_cArrayOpen != '[')
            {
                // The backslash makes the new bracket match literally even when it is a regex
                // metacharacter; with '(' and ')' a pattern piece \[ becomes \( and \] becomes \).
                var sArrayOpenScaped = "\\" + m_sArrayOpen;
                var sArrayCloseScaped = "\\" + m_sArrayClose;
                // Each pattern is rebuilt from its own current text, and this whole block runs
                // only when the open char is not '['.
                C_REGEX_ARRAY_VARIABLE = new System.Text.RegularExpressions.Regex(C_REGEX_ARRAY_VARIABLE.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));

                C_REGEX_ARRAY_SIMPLE_VARIABLE = new System.Text.RegularExpressions.Regex(C_REGEX_ARRAY_SIMPLE_VARIABLE.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));

                C_REGEX_ARRAY_VARIABLE_BRACKETS = new System.Text.RegularExpressions.Regex(C_REGEX_ARRAY_VARIABLE_BRACKETS.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));

                C_REGEX_VARIABLE = new System.Text.RegularExpressions.Regex(C_REGEX_VARIABLE.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));

                C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE = new System.Text.RegularExpressions.Regex(C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));
                C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE_GREEDY = new System.Text.RegularExpressions.Regex(C_REGEX_COMPLEX_INDEX_ARRAY_VARIABLE_GREEDY.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));
                C_REGEX_BRACKET_SPACE = new System.Text.RegularExpressions.Regex(C_REGEX_BRACKET_SPACE.ToString()
                                                                                .Replace("\\[", sArrayOpenScaped)
                                                                                .Replace("\\]", sArrayCloseScaped));
            }

            //3) Initialize robotic parameters
            foreach (var par in RobotSystem.RoboticParametersFromXml)
            {
                // The dummy prefix is stripped by regex so the variable is created under the bare
                // parameter name.
                var sParName = COlpUtilRoboticParameter.C_REGEX_DUMMY_ROBOTIC_PARAMETER_PREFIX.Replace(par.Name, "");
                if (par is COlpUtilIntegerRoboticParameter)
                {
                    var integerPar = par as COlpUtilIntegerRoboticParameter;
                    // Integer and double parameters both end up as decimal variables.
                    SimulateDecimalVariableAssignation(sParName, (decimal)integerPar.Value);
                }
                else if (par is COlpUtilDoubleRoboticParameter)
                {
                    var doublePar = par as COlpUtilDoubleRoboticParameter;
                    SimulateDecimalVariableAssignation(sParName, (decimal)doublePar.Value);
                }
                else if (par is COlpUtilStringRoboticParameter)
                {
                    // A string value for which COlpUtilMisc.IsNumeric is true becomes a decimal
                    // variable, any other a string variable.
                    var stringPar = par as COlpUtilStringRoboticParameter;

                    //We need to simulate decimal if the 'value' is actually a number.
                    if (COlpUtilMisc.IsNumeric(stringPar.Value))
                        SimulateDecimalVariableAssignation(sParName, COlpUtilMisc.StringToDecimal(stringPar.Value));
                    else
                        SimulateStringVariableAssignation(sParName, stringPar.Value);
                }
                else if (par is COlpUtilVectorRoboticParameter)
                {
                    var vectorPar = par as COlpUtilVectorRoboticParameter;
                    // A vector becomes three decimal variables with .X, .Y and .Z suffixes:
                    // parameter P with (1, 2, 3) gives P.X = 1, P.Y = 2, P.Z = 3.
                    SimulateDecimalVariableAssignation(sParName + ".X", (decimal)vectorPar.Value.X);
                    SimulateDecimalVariableAssignation(sParName + ".Y", (decimal)vectorPar.Value.Y);
                    SimulateDecimalVariableAssignation(sParName + ".Z", (decimal)vectorPar.Value.Z);
                }
                else if (par is COlpUtilTransformationRoboticParameter)
                {
                    var transfomationPar = par as COlpUtilTransformationRoboticParameter;
                    // Transformations are assigned whole; a parameter matching none of these types
                    // creates no variable.
                    SimulateTransformationVariableAssignation(sParName, transfomationPar.Value);
                }
            }

            //4) Initialize HT cache
            if (m_dicOpRootAllDescendants.Count == 0)
            {
                // The cache is built only while empty, so it survives later Init calls. Each
                // operation is filed under its exact name and under its lowercase name so a lookup
                // can use either, and operations sharing a name collect in one list.
                foreach (var desc in TxApplication.ActiveDocument.OperationRoot.GetAllDescendants(COlpUtilRobotSystemRoboticOperation.TxTypeFiler))
                {
                    if (!m_dicOpRootAllDescendants.ContainsKey(desc.Name))
                        m_dicOpRootAllDescendants.Add(desc.Name, new List<ITxRoboticOperation>());

                    if (!m_dicOpRootAllDescendants.ContainsKey(desc.Name.ToLower()))
                        m_dicOpRootAllDescendants.Add(desc.Name.ToLower(), new List<ITxRoboticOperation>());

                    m_dicOpRootAllDescendants[desc.Name].Add(desc as ITxRoboticOperation);
                    m_dicOpRootAllDescendants[desc.Name.ToLower()].Add(desc as ITxRoboticOperation);
                }
            }

            // Unlike the name cache above, this descendant cache is emptied on every Init.
            m_dicOpDescendants.Clear();

            //5) Initialize the start loop Simulation time to detect endless loops.
            m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
        }


        /// <summary>
        /// Default cleanup only trims surrounding whitespace; subclasses can override it for their
        /// own syntax.
        /// </summary>
        protected internal virtual string CleanCommand(string command) { return command.Trim(); }

        /// <summary>
        /// Empty hook run before waiting for signals; the ref parameters let an override replace
        /// the callback and its parameters.
        /// </summary>
        protected virtual void PerformActionsBeforeWaitingForSignals(COlpUtilLocation loc, ref OlpUtilOnTuneEventDelegate callback, ref ArrayList callbackParams) { }

        /// <summary>
        /// Empty hook run before a wait time, with the wait type passed so an override can react
        /// per type.
        /// </summary>
        protected virtual void PerformActionsBeforeWaitTime(COlpUtilLocation loc, EnumOlpUtilWaitTimeType eWaitTimeType, ref OlpUtilOnTuneEventDelegate callback, ref ArrayList callbackParams) { }

        /// <summary>
        /// Empty hook run before waiting for a device, with the same replaceable callback.
        /// </summary>
        protected virtual void PerformActionsBeforeWaitDevice(COlpUtilLocation loc, ref OlpUtilOnTuneEventDelegate callback, ref ArrayList callbackParams) { }

        /// <summary>
        /// With no location, falls back to the robot system's robot.
        /// </summary>
        protected internal virtual COlpUtilRobot GetActiveRobot(COlpUtilLocation loc)
        {
            return (loc != null) ? loc.Robot : m_sim.RobotSystem.Robot;
        }

        /// <summary>
        /// With no location, the current simulated operation's active gun is used.
        /// </summary>
        protected internal virtual COlpUtilGun GetActiveGun(COlpUtilLocation loc)
        {
            return (loc != null) ? loc.ActiveGun : m_sim.CurrentSimulatedOperation.ActiveGun;
        }
        /// <summary>
        /// Same fallback as GetActiveGun for the second gun, but not overridable.
        /// </summary>
        protected internal COlpUtilGun GetSecondActiveGun(COlpUtilLocation loc)
        {
            return (loc != null) ? loc.SecondActiveGun : m_sim.CurrentSimulatedOperation.SecondActiveGun;
        }

        /// <summary>
        /// Searches for the called operation starting at the compound parent of the current
        /// operation and moving up one parent per round. Each round tries opName, then the robot
        /// system name joined to it, then joined with an underscore: for system R1 and opName Home
        /// that is Home, R1Home, R1_Home. After the topmost parent, one last round runs with a null
        /// scope; the loop then ends and returns null if nothing matched.
        /// </summary>
        protected virtual COlpUtilRoboticOperation GetCalledOperationByNameAndToolInCell(string opName, ITxTool tool)
        {
            COlpUtilCompoundOperation parentOp = null;
            if (m_sim.CurrentSimulatedOperation != null)
            {
                parentOp = m_sim.CurrentSimulatedOperation.ParentCompoundOperation;
            }

            COlpUtilRoboticOperation calledOp = null;

            while (calledOp == null)
            {
                calledOp = COlpUtilMisc.GetOperationByNameAndToolInCell(parentOp, opName, tool, m_sim.RobotSystem);

                if (calledOp == null)
                {
                    // try ending with StationNameOpName
                    calledOp = COlpUtilMisc.GetOperationByNameAndToolInCell(parentOp, m_sim.RobotSystem.Name + opName, tool, m_sim.RobotSystem);
                }

                if (calledOp == null)
                {
                    // try ending with StationName_OpName
                    calledOp = COlpUtilMisc.GetOperationByNameAndToolInCell(parentOp, m_sim.RobotSystem.Name + "_" + opName, tool, m_sim.RobotSystem);
                }

                if (parentOp == null)
                    break;

                parentOp = parentOp.ParentCompoundOperation;
            }

            return calledOp;
        }
    }
}
