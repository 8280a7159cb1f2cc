/*
 * Simulates robot controller instructions for waiting on signals, sending a signal after a delay,
 * calling paths, programs, macros and asynchronous or RPS operations, driving the TCP tracker,
 * operating a paint gun, and marking where called operations start and end. Many handlers work in
 * two stages: the first checks the command, packs its arguments into an ArrayList and passes them
 * with a matching Step2 delegate to m_sim.PerformActionAtLocation, and the Step2 method checks
 * that list's count and element types again before it acts. Every handler returns an
 * EnumOlpUtilSimulationStatus: PROCESS_NEXT_STEP to go on, WAIT_CALLBACK to hold the robot until a
 * callback, or FAILURE. State is shared through m_sim (current waiting expression, the
 * missing-paint-gun flag, event notifications, command traversers) and through m_callStack, which
 * the start-notification handlers push onto.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.CommandParameters;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using System.Text.RegularExpressions;
using EngineeringInternalExtension.OLP;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using TecnomatixEngineeringExtensionsObjects;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Runs once the wait location is reached and sets up the wait. It expects six entries in
        /// this order: signal keys (StringCollection), the condition expression (string), the
        /// timeout (a boxed double), the name to assign (string or null), the timeout delegate (or
        /// null) and its user data (ArrayList or null). Any problem with these entries is reported
        /// as an internal error, and the program then moves on to the next step without waiting.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateWaitSignalsStep2(COlpUtilLocation loc, ArrayList additionalParams)
        {
            if (additionalParams.Count != 6) /* Signals, AssignRepresentedExpression, TimeOut, AssignTimeOutData and the user data are cooked and passed here. */
            {
                m_sim.ReportInternalError("SimulateWaitSignalsStep2 - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            StringCollection pKeysStringCollection = additionalParams[0] as StringCollection;
            string expression = additionalParams[1] as string;

            StringCollection pVariablesStringCollection = null;
            // Global variables are taken from the expression only when the simulation has parallel
            // tasks and a global-variables handler. Otherwise the collection stays null, and the
            // signal keys alone must be non-null to pass the check below.
            if (m_sim.HasParallelTasks && m_sim.GlobalVariablesHandler != null)
            {
                pVariablesStringCollection = m_signalsExpressionEvaluator.GetGlobalVariablesFromExpression(expression);
            }
            double dTimeOut;
            try
            {
                // This is an unboxing cast, so the value must be boxed as exactly a double. A
                // boxed int such as 5 throws InvalidCastException and must be passed as 5.0
                // instead, and a null entry throws as well; both cases land in the catch.
                dTimeOut = (double)additionalParams[2];
            }
            catch
            {
                m_sim.ReportInternalError("SimulateWaitSignalsStep2 - wrong timeout parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string assignRepresentedExpr = additionalParams[3] as string;
            OlpUtilOnTuneEventDelegate cookedTimeOutData = additionalParams[4] as OlpUtilOnTuneEventDelegate;
            ArrayList cookedUserData = additionalParams[5] as ArrayList;

            // Entries 3 to 5 may be null. An entry that is non-null but whose "as" cast gave null
            // has the wrong type, and that entry is rejected here.
            if (((pKeysStringCollection == null) && (pVariablesStringCollection == null)) || (expression == null) ||
                ((additionalParams[3] != null) && (assignRepresentedExpr == null)) ||
                ((additionalParams[4] != null) && (cookedTimeOutData == null)) ||
                ((additionalParams[5] != null) && (cookedUserData == null)))
            {
                m_sim.ReportInternalError("SimulateWaitSignalsStep2 - wrong parameters type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            /*  In order to build the 'WAIT_SIGNALS_C_STR' message the section in the
                expression to replace must be encapsulated in single quotes. If a single quote exists by
                itself in the message it will get translated to an opening single quote followed by a
                closing one... We need to remove the escape parentheses before creating the full message.
            */
            System.String coercedExpression = ReplaceEscapeParentheses(expression);
            // Only the message and the on-screen texts use the unescaped form. The raw expression
            // is still the one evaluated and the one stored as the waiting expression.
            System.String waitSignalsMessage = m_sim.BuildWaitSignalsWithTimeOutReportMessageForCTR(coercedExpression, dTimeOut);

            // The Started event goes out before the expression is evaluated. That way even a
            // condition that is already true yields a Started and Finished pair.
            TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TxOlpCTREvent_WaitSignals,
                                                                     TxOlpCTREventStatus.TxOlpCTREventStatus_Started,
                                                                        waitSignalsMessage, this.RobotSystem.TxRobot, null);
            m_sim.NotifySimulationEvent(ctrEventInfo);

            // If the condition already holds, the robot does not wait. The assignment, the
            // Finished event and the timeout delegate all run at once.
            if (EvaluateConditionExpression(expression))
            {
                if (assignRepresentedExpr != null)
                {
                    // When no wait happens, the assignment target is set to the string "False".
                    this.SimulateVariableAssignation(assignRepresentedExpr, "False");
                }

                ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.TxOlpCTREvent_WaitSignals, 
                                                        TxOlpCTREventStatus.TxOlpCTREventStatus_Finished, 
                                                            waitSignalsMessage, this.RobotSystem.TxRobot, null);
                m_sim.NotifySimulationEvent(ctrEventInfo);

                if (cookedTimeOutData != null)/* expression is satisfied, simulate TimeOut behavior      */
                {
                    /* No need to notify the abort wait user command, there is no waiting to abort - the expression is already
                     * true. */
                    return cookedTimeOutData(cookedUserData);
                }
                else/* take defualt TimeOut option behavior */
                {
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }



            }
            else/* need to wait until expression is satisfied */
            {
               
                // Any exception while setting up the wait is reported as SIM_FAILED_TO_EXECUTE for
                // WaitSignal. The step then continues rather than leaving the robot waiting.
                try
                {
                    // A positive timeout shows the message that includes the timeout. A timeout of
                    // zero or below shows the plain waiting message.
                    if (dTimeOut > 0)
                    {
                        m_sim.DisplayMessage(true, "WAITING_SIGNALS_WITH_TIMEOUT", coercedExpression, dTimeOut);
                    }
                    else
                    {
                        m_sim.DisplayMessage(true, "WAITING_SIGNALS", coercedExpression);
                    }

                    // This call receives the timeout delegate and user data by ref and may replace
                    // them. Because of that, it must run before HandleTimeOutOption, which then
                    // gets the updated values.
                    PerformActionsBeforeWaitingForSignals(loc, ref cookedTimeOutData, ref cookedUserData);

                    // Change notifications are registered only for non-empty collections. An empty
                    // collection is treated the same as a null one.
                    if (pKeysStringCollection != null && pKeysStringCollection.Count > 0)
                    {
                        m_sim.RegisterToSignalsChangedNotification(pKeysStringCollection);
                    }

                    if (pVariablesStringCollection != null && pVariablesStringCollection.Count > 0)
                    {
                        m_sim.RegisterToGlobalVariablesChangedNotification(pVariablesStringCollection);
                    }
                    // The raw expression is stored on m_sim after the timeout option has been set.
                    m_sim.HandleTimeOutOption(dTimeOut, assignRepresentedExpr, cookedTimeOutData, cookedUserData);
                    m_sim.CurrentWaitingExpression = expression;

                    // With neither signals nor global variables registered, no change notification
                    // can end this wait. A negative timeout then means the robot waits forever, so
                    // a warning is given; a timeout of zero gives no warning here.
                    if ((pKeysStringCollection == null || pKeysStringCollection.Count == 0) &&
                            (pVariablesStringCollection == null || pVariablesStringCollection.Count == 0))
                    {
                        if (dTimeOut < 0)
                        {
                            m_sim.ReportWarning("SIM_WAITING_FALSE_CAUSED_ROBOT_TO_WAIT_FOREVER", coercedExpression);
                        }
                    }

                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
                catch
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "WaitSignal");
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }
        }
        /// <summary>
        /// Runs at the location to send a delayed signal. It expects [location, signal name, value]
        /// with an optional fourth COlpUtilRobot, so any count other than 3 or 4, or a fourth entry
        /// that is not a robot, is rejected.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSendSignalAfterDelayStep2(ArrayList actionParams)
        {
            if (actionParams.Count < 3 || actionParams.Count > 4 || 
                (actionParams.Count == 4 && !(actionParams[3] is COlpUtilRobot)))
            {
                m_sim.ReportInternalError("SimulateSendSignalAfterDelayStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilLocation loc = actionParams[0] as COlpUtilLocation;
            string signal = actionParams[1] as string;
            int signalValue = COlpUtilMisc.ObjectToInt(actionParams[2]);

            // A value of -99999 returned by ObjectToInt is treated as a wrong parameter type. The
            // send is then skipped.
            if (signal == null || signalValue == -99999)
            {
                m_sim.ReportInternalError("SimulateSendSignalAfterDelayStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.ReportDebugNote("SimulateSendSignal {0}, value {1} after delay", signal, signalValue.ToString());
            // Because of the count check above, this branch means exactly four entries. The robot
            // in the last entry is passed on to the robot-specific overload.
            if (actionParams.Count >= 4)
            {
                // if formal robot parameter was added, we must have call SimulateSendSignalAfterDelayOnRobot
                SimulateSendSignal(loc, actionParams[3] as COlpUtilRobot, signal, signalValue, false);
            }
            else
            {
                SimulateSendSignal(loc, signal, signalValue, false);
            }
           

            // If the simulator is still moving or waiting on signals or on a time, the step
            // returns WAIT_CALLBACK. Otherwise the next step can run at once.
            if (m_sim.IsInMotion || m_sim.IsWaitingForSignals || m_sim.IsWaitingForTimeReached)
            {
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            else
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
        }

        /// <summary>
        /// Resolves the called operation, then simulates it through the operation overload. A
        /// composite command carries the operation object in element 1. A text command is split on
        /// whitespace and the name is taken from the third token (index 2), so "CallPath x Op_1"
        /// yields "Op_1".
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateCallPath(COlpUtilRoboticCommand controllerCommand)
        {
            COlpUtilRobotSystemRoboticOperation pCalledOperationToSimulate = null;

            if (controllerCommand.IsComposite)
            {
                ITxRoboticOperation pTxOperation = controllerCommand.GetObjectElement(1) as ITxRoboticOperation;
                if (pTxOperation != null)
                {
                    pCalledOperationToSimulate = COlpUtilOperation.WrapOperation(pTxOperation, m_sim) as COlpUtilRobotSystemRoboticOperation;
                }
            }
            else
            {
                // Leading whitespace in the text yields an empty first token from Regex.Split,
                // which shifts the name to a later index.
                string[] astrCommandTokens = System.Text.RegularExpressions.Regex.Split(controllerCommand.Text, "\\s+");
                if (astrCommandTokens.Length >= 3)//first token should be the command 'CallPath' and the second should be the operation name
                {
                        string strToolPath = astrCommandTokens[2];
                        // Variables in the path name are replaced before the lookup. The CallProg
                        // and CallToolPath parsers below do not do this.
                        strToolPath = ReplaceVariables(strToolPath);
                        pCalledOperationToSimulate = GetCalledOperationByNameInCell(strToolPath);
                    
                }
            }

            if (pCalledOperationToSimulate == null)
            {
                m_sim.ReportError("SIM_INSTRUCTION_FAILED_OPERATION_NOT_FOUND", C_STR_CALL_PATH);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            //simulate tool path
            return SimulateCallPath(pCalledOperationToSimulate);
        }

        /// <summary>
        /// Only composite commands whose element 1 wraps into a
        /// COlpUtilMultiRobotAsyncRoboticOperation can run. A text command always ends in the
        /// SIM_FAILED_TO_EXECUTE report, and otherwise the status comes from the simulator's
        /// start-and-wait call.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateCallAsyncOperation(COlpUtilRoboticCommand controllerCommand)
        {

            COlpUtilMultiRobotAsyncRoboticOperation pCalledOperationToSimulate = null;
            if (controllerCommand.IsComposite)
            {
                ITxAsynchronousRoboticOperation pTxOperation = controllerCommand.GetObjectElement(1) as ITxAsynchronousRoboticOperation;
                if (pTxOperation != null)
                {
                    pCalledOperationToSimulate = COlpUtilOperation.WrapOperation(pTxOperation, m_sim) as COlpUtilMultiRobotAsyncRoboticOperation;
                }
            }
          
            if (pCalledOperationToSimulate == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "CallAsyncOpereration");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return m_sim.StartMultiRobotAsyncOperationAndWaitForCompletion(pCalledOperationToSimulate);
        }

        /// <summary>
        /// A composite command with a robotic operation in element 1 is started on m_sim, and the
        /// status of that start-and-wait is returned. A composite command without one is reported
        /// as an error, while a non-composite command returns PROCESS_NEXT_STEP with no report.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateCallRPSOperation(COlpUtilRoboticCommand controllerCommand)
        {

            if (controllerCommand.IsComposite)
            {
                ITxRoboticOperation pTxOperation = controllerCommand.GetObjectElement(1) as ITxRoboticOperation;
                if (pTxOperation != null)
                {
                    return m_sim.StartRPSOperationAndWaitForCompletion(pTxOperation);
                }
                else
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "CallRPSOpereration");
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

        }

        /// <summary>
        /// Expands a macro into the command stream instead of running it directly. When logic is
        /// ignored, the vendor macro file is missing or the name is null, nothing is pushed and the
        /// next step runs; an exception from GetMacro is reported, and a null macro is skipped.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateCallMacro(String macroName)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_sim.RobotSystem.MacroVendorFile == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (macroName == null)
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilRoboticMacro pMacro = null;
            try
            {
                pMacro = GetMacro(macroName, true);
            }
            catch (Exception exception)
            {
                ReportMacroExceptionError(exception, macroName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            if (pMacro != null)
            {
                m_sim.DisplayMessage("SIMULATING_MACRO", macroName);

                // The end notifier is pushed first and the start notifier last. On a
                // last-in-first-out traverser stack, this order runs the start notifier first,
                // then the macro contents, then the end notifier, so the three pushes must keep
                // this order.
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallMacroExecutionEndedCommand(m_sim, macroName));
                m_sim.PushCommandsTraverser(pMacro.Contents, true, null);
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallMacroExecutionStartedCommand(m_sim, macroName));



            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Resolves the called program, then simulates it through the program overload. A composite
        /// command wraps the ITxRoboticProgram from element 1 in a new COlpUtilRoboticProgram. A
        /// text command uses its third token as the program name as written, with no variable
        /// replacement.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateCallProg(COlpUtilRoboticCommand controllerCommand)
        {
            COlpUtilRoboticProgram pCalledProgramToSimulate = null;
            if (controllerCommand.IsComposite)
            {
                ITxRoboticProgram pTxProgram = controllerCommand.GetObjectElement(1) as ITxRoboticProgram;
                if (pTxProgram != null)
                {
                    pCalledProgramToSimulate = new COlpUtilRoboticProgram(pTxProgram, m_sim);
                }
            }
            else
            {
                string[] astrCommandTokens = System.Text.RegularExpressions.Regex.Split(controllerCommand.Text, "\\s+");
                if (astrCommandTokens.Length >= 3)//first token should be the command 'CallProg' and the second should be the operation name
                {
                        string strProgram = astrCommandTokens[2];
                        pCalledProgramToSimulate = GetCalledRoboticProgramByNameInCell(strProgram);
                   
                }
            }
            if (pCalledProgramToSimulate == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "CallProg");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            //simulate tool path
            return SimulateCallProg(pCalledProgramToSimulate);
        }

        /// <summary>
        /// Handles only the text form, which needs at least four tokens: index 2 is the operation
        /// name and index 3 is the tool name. The tool is looked up first, and the operation must
        /// match both the name and that tool; a missing tool or operation leads to the
        /// SIM_FAILED_TO_EXECUTE report.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateCallToolPath(COlpUtilRoboticCommand controllerCommand)
        {

            COlpUtilRoboticOperation pCalledOperationToSimulate = null;
            string[] astrCommandTokens = System.Text.RegularExpressions.Regex.Split(controllerCommand.Text, "\\s+");
            if (astrCommandTokens.Length >= 4)//first token should be the command 'CallToolPath' and the second should be the operation name
            {
                string strToolPath = astrCommandTokens[2];
                ITxTool pTool = COlpUtilMisc.GetToolByNameInCell(astrCommandTokens[3]);
                if (pTool != null)
                {
                    pCalledOperationToSimulate = GetCalledOperationByNameAndToolInCell(strToolPath, pTool);
                }
            }
            //simulate tool path

            if (pCalledOperationToSimulate == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "CallToolPath");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return SimulateCallPath((COlpUtilRobotSystemRoboticOperation) pCalledOperationToSimulate);
        }

        /// <summary>
        /// Parses the tracker status and colour now, and defers the tracker command itself to
        /// SimulateTCPTrackerStep2 at the location.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateTCPTracker(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
        {
            string[] astrCommandTokens = System.Text.RegularExpressions.Regex.Split(controllerCommand.Text, "\\s+");
            if (astrCommandTokens.Length < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "TCPTracker");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The status is matched against the enum names ignoring case, so "tx_tcpf_start"
            // selects TX_TCPF_START. A token that matches no name leaves the status at
            // TcpfTrackerStatus_NONE without any error.
            string strStatusType = astrCommandTokens[2].ToUpperInvariant();
            TxTcpfTrackerStatusType eStatusType = TxTcpfTrackerStatusType.TcpfTrackerStatus_NONE;
            foreach (System.Enum eVal in System.Enum.GetValues(typeof(TxTcpfTrackerStatusType)))
            {
                if (eVal.ToString().ToUpperInvariant() == strStatusType)
                {
                    eStatusType = (TxTcpfTrackerStatusType)eVal;
                    break;
                }
            }

            // for circle and tracer states the color can be specified
            TxColor pColor = null;
            // A fourth token is read as an RGB string only for the START and RESUME statuses. For
            // any other status it is ignored.
            if (eStatusType == TxTcpfTrackerStatusType.TX_TCPF_START || eStatusType == TxTcpfTrackerStatusType.TX_TCPF_RESUME)
            {
                if (astrCommandTokens.Length >= 4)
                {
                    pColor = COlpUtilMisc.RgbStringToColor(astrCommandTokens[3].ToUpperInvariant());
                }
            }
            // red is friendlier also when no color was specified
            if (pColor == null)
            {
                pColor = TxColor.TxColorRed;
            }

            // wait until the defined or implied location is reached
            System.Collections.ArrayList cookedUserData = new System.Collections.ArrayList();
            // The order here must match the indices read in SimulateTCPTrackerStep2: status first,
            // colour second.
            cookedUserData.Add(eStatusType);
            cookedUserData.Add(pColor);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateTCPTrackerStep2), cookedUserData);
        }

        EnumOlpUtilSimulationStatus SimulateTCPTrackerStep2(COlpUtilLocation loc, System.Collections.ArrayList actionParams)
        {
            if (actionParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateTCPTrackerStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            TxTcpfTrackerStatusType eStatusType;
            try
            {
                // This is an unboxing cast, so anything other than a boxed
                // TxTcpfTrackerStatusType, including null, throws and is reported as the wrong
                // parameter type.
                eStatusType = (TxTcpfTrackerStatusType)actionParams[0];
            }
            catch
            {
                m_sim.ReportInternalError("SimulateTCPTrackerStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            TxColor pColor = actionParams[1] as TxColor;
            if (pColor == null)
            {
                m_sim.ReportInternalError("SimulateTCPTrackerStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            try
            {
                // Any exception, whether in finding the active robot for the location or in
                // running the tracker command, is reported as a TCPTracker failure.
                ITxDevice pOwner = GetActiveRobot(loc).TxRobot;
                m_sim.EngineServices.ExecuteTCPFTrackerCommand(pOwner, pColor, eStatusType);
            }
            catch
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "TCPTracker");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// The active gun for the location must be a COlpUtilPaintGun. When it is not, the no-gun
        /// error is reported only once, because m_sim.MissingPaintGunErrorAlreadyReported is the
        /// single flag shared by the open, close and change-brush handlers.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateOpenPaintGun(COlpUtilLocation loc)
        {
            COlpUtilPaintGun pPaintGun = GetActiveGun(loc) as COlpUtilPaintGun;
            if (pPaintGun == null)
            {
                if (m_sim.MissingPaintGunErrorAlreadyReported == false)
                {
                    m_sim.ReportError("SIM_PAINT_ACTION_ON_LOC_FAILED_NO_GUN");
                    m_sim.MissingPaintGunErrorAlreadyReported = true;
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return SimulateOpenPaintGun(loc, pPaintGun);
        }

        /// <summary>
        /// Location-reached stage of opening the gun. It expects a list holding only the paint gun,
        /// and opens it using the location's IsRtcp flag.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateOpenPaintGunStep2(COlpUtilLocation loc, System.Collections.ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateOpenPaintGunStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilPaintGun pPaintGun = actionParams[0] as COlpUtilPaintGun;
            if (pPaintGun == null)
            {
                m_sim.ReportInternalError("SimulateOpenPaintGunStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            OpenPaintGun(pPaintGun, loc.IsRtcp);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Same gun check and once-only error as opening, using the shared flag, before handing the
        /// gun to the closing overload.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateClosePaintGun(COlpUtilLocation loc)
        {
            COlpUtilPaintGun pPaintGun = GetActiveGun(loc) as COlpUtilPaintGun;
            if (pPaintGun == null)
            {
                if (m_sim.MissingPaintGunErrorAlreadyReported == false)
                {
                    m_sim.ReportError("SIM_PAINT_ACTION_ON_LOC_FAILED_NO_GUN");
                    m_sim.MissingPaintGunErrorAlreadyReported = true;
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return SimulateClosePaintGun(loc, pPaintGun);
        }

        /// <summary>
        /// Location-reached stage of closing the gun. It expects a list holding only the paint gun,
        /// and closes it using the location's IsRtcp flag.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateClosePaintGunStep2(COlpUtilLocation loc, System.Collections.ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateClosePaintGunStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilPaintGun pPaintGun = actionParams[0] as COlpUtilPaintGun;
            if (pPaintGun == null)
            {
                m_sim.ReportInternalError("SimulateClosePaintGunStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            ClosePaintGun(pPaintGun, loc.IsRtcp);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// The brush name comes from string element 1 for a composite command, or from the third
        /// whitespace token of the text. If neither is present, the whole command text is reported
        /// as a failed instruction.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateChangeBrush(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            string sBrush = null;
            if (command.IsComposite)
            {
                sBrush = command.GetStringElement(1);
            }
            else
            {
                string[] astrCommandTokens = System.Text.RegularExpressions.Regex.Split(command.Text, "\\s+");
                if (astrCommandTokens.Length >= 3)
                {
                    sBrush = astrCommandTokens[2];
                }
            }

            if (sBrush != null)
            {
                return SimulateChangeBrush(loc, sBrush);
            }
            else
            {
                m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", command.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
        }

        /// <summary>
        /// After the shared gun check, [gun, brush] is packed in the order SimulateChangeBrushStep2
        /// reads it, and the brush change is deferred to the location.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateChangeBrush(COlpUtilLocation loc, string sBrush)
        {
            COlpUtilPaintGun pPaintGun = GetActiveGun(loc) as COlpUtilPaintGun;
            if (pPaintGun == null)
            {
                if (m_sim.MissingPaintGunErrorAlreadyReported == false)
                {
                    m_sim.ReportError("SIM_PAINT_ACTION_ON_LOC_FAILED_NO_GUN");
                    m_sim.MissingPaintGunErrorAlreadyReported = true;
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pPaintGun);
            aCookedUserData.Add(sBrush);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateChangeBrushStep2), aCookedUserData);
        }

        /// <summary>
        /// Both entries must be present with the right types. Only then is the brush changed, using
        /// the location's IsRtcp flag.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateChangeBrushStep2(COlpUtilLocation loc, System.Collections.ArrayList actionParams)
        {
            if (actionParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateChangeBrushStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilPaintGun pPaintGun = actionParams[0] as COlpUtilPaintGun;
            string sBrush = actionParams[1] as string;
            if (pPaintGun == null || sBrush == null)
            {
                m_sim.ReportInternalError("SimulateChangeBrushStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            ChangePaintBrush(pPaintGun, sBrush, loc.IsRtcp);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Does part of the start handling at once: it sets the current simulated object, runs the
        /// start handlers and pushes the call stack. Only the final start notification waits for
        /// the location, in Step2.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateNotifySubOperationExecutionStarted(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxOperation pOperation = command.GetObjectElement(1) as ITxOperation;
            if (pOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionStarted failed: cannot retrieve operation");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            COlpUtilOperation pOlpOperation = COlpUtilOperation.WrapOperation(pOperation, m_sim);

            // The "as" cast sets the current object to null when the wrapped operation does not
            // implement IOlpUtilMotionParametrizableObjectWithCommands.
            m_sim.CurrentSimulatedObject = pOlpOperation as IOlpUtilMotionParametrizableObjectWithCommands;
            // The two type checks are independent, so a wrapper that is of both types gets both
            // start handlers.
            if (pOlpOperation is COlpUtilMultiRobotSyncRoboticOperation)
            {
                m_sim.HandleMultiRobotOperationStart(pOlpOperation as COlpUtilMultiRobotSyncRoboticOperation);
            }

            if (pOlpOperation is COlpUtilRoboticOperation)
            {
                m_sim.HandleRoboticOperationStart(pOlpOperation as COlpUtilRoboticOperation);
            }

            // The wrapped operation must implement IOlpUtilSimulationCallStackElement; otherwise
            // this explicit cast throws InvalidCastException.
            m_callStack.Push((IOlpUtilSimulationCallStackElement)pOlpOperation);

            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pOlpOperation);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifySubOperationExecutionStartedStep2), aCookedUserData);
        }

        /// <summary>
        /// At the location, it notifies the start only for a COlpUtilRobotSystemRoboticOperation.
        /// Any other wrapper passed from the first stage is reported as the wrong parameter type.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateNotifySubOperationExecutionStartedStep2(COlpUtilLocation loc, System.Collections.ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilRobotSystemRoboticOperation pOperation = actionParams[0] as COlpUtilRobotSystemRoboticOperation;
            if (pOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.NotifySubOperationExecutionStarted(pOperation);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Interrupts declared within the operation's scope are removed before the end is notified.
        /// This step only happens when an interrupts handler exists.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateNotifySubOperationExecutionEndedStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionEndedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilRobotSystemRoboticOperation pOperation = actionParams[0] as COlpUtilRobotSystemRoboticOperation;
            if (pOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifySubOperationExecutionEndedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_sim.InterruptsHandler != null)
            {
                m_sim.InterruptsHandler.RemoveAllInterruptsDeclaredInScope(pOperation, m_sim);
            }
            m_sim.NotifySubOperationExecutionEnded(pOperation);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Maps the utility message type to the controller message type. Any value not listed, like
        /// NOTIFY, maps to MSG_NOTIFY.
        /// </summary>
        private EnumControllerMessageType ConvertMsgType(EnumOlpUtilMsgType eOlpMsgType)
        {
            switch (eOlpMsgType)
            
            {
            case EnumOlpUtilMsgType.NOTIFY:
                return EnumControllerMessageType.MSG_NOTIFY;
                    case EnumOlpUtilMsgType.QUIT:
                {
                    return EnumControllerMessageType.MGS_QUIT;
                }  
            case EnumOlpUtilMsgType.WAITING:
                {
                    return EnumControllerMessageType.MSG_WAIT;
                }
           case EnumOlpUtilMsgType.STATE:
                {
                    return EnumControllerMessageType.MSG_STATUS;
                }
           default:
                {
                    return EnumControllerMessageType.MSG_NOTIFY;//defaullt return MSG_NOTIFY
                }
               
            }
        }

        /// <summary>
        /// Packs the operation from element 1 and waits for the location. A missing operation
        /// returns FAILURE rather than PROCESS_NEXT_STEP.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallPathExecutionStarted(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxOperation pTxOperation = command.GetObjectElement(1) as ITxOperation;
            if (pTxOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallPathExecutionStarted failed : cannot retrieve operation");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pTxOperation);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallPathExecutionStartedStep2), aCookedUserData);
        }

        /// <summary>
        /// Only checks the packed entry's count and type; no further action is taken. Every path
        /// returns PROCESS_NEXT_STEP, so a bad entry just adds an internal-error report.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallPathExecutionStartedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            if (simParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyCallPathExecutionStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            if (!(simParams[0] is ITxOperation))
            {
                m_sim.ReportInternalError("SimulateNotifyCallPathExecutionStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Like the start notifier, it packs the operation from element 1 and defers to a Step2 at
        /// the location, returning FAILURE when element 1 is not an ITxOperation.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallPathExecutionEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxOperation pTxOperation = command.GetObjectElement(1) as ITxOperation;
            if (pTxOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallPathExecutionEnded failed : cannot retrieve operation");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pTxOperation);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallPathExecutionEndedStep2), aCookedUserData);
        }

        /// <summary>
        /// Ignores its parameters and lets the program continue.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallPathExecutionEndedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Packs the ITxRoboticProgram from element 1 for the location-reached stage. It returns
        /// FAILURE when that element is missing or of another type.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallProgExecutionStarted(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxRoboticProgram pTxProgram = command.GetObjectElement(1) as ITxRoboticProgram;
            if (pTxProgram == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallProgExecutionStarted failed : cannot retrieve program");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pTxProgram);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallProgExecutionStartedStep2), aCookedUserData);
        }

        /// <summary>
        /// Like the call-path start stage, it only checks the entry's count and type, and it
        /// returns PROCESS_NEXT_STEP in every case.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallProgExecutionStartedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            if (simParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyCallProgExecutionStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            if (!(simParams[0] is ITxRoboticProgram))
            {
                m_sim.ReportInternalError("SimulateNotifyCallProgExecutionStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Packs the program from element 1 and defers to the location. A missing program returns
        /// FAILURE.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallProgExecutionEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxRoboticProgram pTxProgram = command.GetObjectElement(1) as ITxRoboticProgram;
            if (pTxProgram == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallProgExecutionEnded failed : cannot retrieve program");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(pTxProgram);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallProgExecutionEndedStep2), aCookedUserData);
        }

        /// <summary>
        /// Ignores its parameters and lets the program continue.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallProgExecutionEndedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Reads the macro name from string element 1 and pushes the macro onto the call stack at
        /// once, before the location is reached. The name is then handed on to the Step2 handler.
        /// </summary>
        EnumOlpUtilSimulationStatus SimulateNotifyCallMacroExecutionStarted(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            string strMacroName = command.GetStringElement(1);
            if (strMacroName == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallMacroExecutionStarted failed : cannot retrieve macro");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Unlike SimulateCallMacro, this passes false as the second argument and does not
            // catch exceptions, so an exception from GetMacro propagates to the caller.
            COlpUtilRoboticMacro pMacro = GetMacro(strMacroName, false);
            // If GetMacro returns null, a null entry is pushed, because casting null to an
            // interface succeeds.
            m_callStack.Push((IOlpUtilSimulationCallStackElement)pMacro);

            ArrayList aCookedUserData = new ArrayList();
            aCookedUserData.Add(strMacroName);

            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallMacroExecutionStartedStep2), aCookedUserData);
        }
    }
}
