/*
 * Simulates part of a robot program: stud-gun moves through a dynamic TCP, start-move and
 * wait-reached pairs, plain moves, procedure or macro calls, timers, abort and exit, interrupt
 * declaration and activation or enabling, indexed string assignment, and controller message
 * dialogs. Most methods return an EnumOlpUtilSimulationStatus that tells the simulator to go on
 * (PROCESS_NEXT_STEP), suspend until a callback (WAIT_CALLBACK), stop (FAILURE) or treat the
 * command as not handled (NOT_SIMULATED). The methods share the simulator in m_sim,
 * m_startMoveLocation, the m_bIgnoreLogic switch and m_loopAndConditionStack. The dialog methods
 * create a controller message, attach this class's event handlers and register the message with
 * m_sim as pending, keyed by its Id. They return that Id, or -1.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;

using EngineeringInternalExtension.DataStructures;
using EngineeringInternalExtension.OLP;


namespace TxEuOlpUtil
{
	/// <summary>Class to execute a RobotSystem</summary>
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Points the dynamic tool TCP, or the remote TCP, at one of the active stud gun's weld
        /// frames, then simulates the move through SimulateMove. It returns NOT_SIMULATED when the
        /// active gun is not a COlpUtilAsgStudGun, when the number is outside 1 to 4, or when the
        /// chosen frame is null. For example, iWeldFrameNb 3 selects gun.WeldFrame3.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateMoveWithAsgStudDynamicTcp(int iWeldFrameNb, HybridDictionary motionParams)
        {
            TxFrame f = null;

            // The as cast yields null both for another gun type and when ActiveGun is null, so
            // both cases end in NOT_SIMULATED.
            COlpUtilAsgStudGun gun = m_sim.CurrentSimulatedLocation.ActiveGun as COlpUtilAsgStudGun;
            if (gun == null)
            {
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            }

            m_sim.ReportDebugNote("Simulate MoveWithAsgStudDynamicTcp {0}", iWeldFrameNb);

            // Any number other than 1 to 4 leaves f null, and the check below turns that into
            // NOT_SIMULATED.
            switch (iWeldFrameNb)
            {
                case 1:
                    f = gun.WeldFrame1;
                    break;

                case 2:
                    f = gun.WeldFrame2;
                    break;

                case 3:
                    f = gun.WeldFrame3;
                    break;

                case 4:
                    f = gun.WeldFrame4;
                    break;

                default:
                    break;
            }

            if (f == null)
            {
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            }

            // backup gun main joint
            double dStudGunPos = gun.MainJoint.CurrentValue;

            // put gun to Asg stud position
            double dStudGunTargetPos = m_sim.CurrentSimulatedLocation.SwGunPosition;
            // The gun joint moves only when the location's SwGunPosition differs from this
            // constant. The value is held in degrees and converted to radians for the joint.
            if (dStudGunTargetPos != -999999.270471)
            {
                gun.MainJoint.CurrentValue = COlpUtilMath.DegToRad(dStudGunTargetPos);
            }

            // Update dummy frame
            TxFrame f2 = null;
            if (m_sim.CurrentSimulatedLocation.IsRtcp)
            {
                f2 = m_sim.DummyDynamicRemoteTcp;
            }
            else
            {
                f2 = m_sim.DummyDynamicTcp;
            }

            // The weld frame is read between setting and restoring the joint, so the dummy frame
            // receives the frame's absolute location for the stud gun pose rather than for the
            // gun's current pose.
            f2.AbsoluteLocation = f.AbsoluteLocation;

            // Restore stud gun main joint position
            gun.MainJoint.CurrentValue = dStudGunPos;

            // A new dictionary is created only when none was given; otherwise the TCP entry is
            // written into the caller's dictionary.
            if (motionParams == null)
            {
                motionParams = new HybridDictionary();
            }
            // The key follows the same IsRtcp test that chose f2: "Remote Tcp" for remote-TCP
            // locations and "Tool Frame" otherwise, each holding the dummy frame's Id.
            if (m_sim.CurrentSimulatedLocation.IsRtcp)
            {
                motionParams["Remote Tcp"] = f2.Id;
            }
            else
            {
                motionParams["Tool Frame"] = f2.Id;
            }

            EnumOlpUtilSimulationStatus eStatus = EnumOlpUtilSimulationStatus.NOT_SIMULATED;

            // If SimulateMove throws, eStatus keeps its NOT_SIMULATED value and that is returned.
            try
            {
                eStatus = SimulateMove(motionParams, m_sim.CurrentSimulatedLocation);
            }
            catch
            {
            }

            return eStatus;
        }


        /*
         * Called when simulation reached a 'wait reached' instruction
         */
        protected EnumOlpUtilSimulationStatus SimulateWaitReached(COlpUtilLocation loc)
        {
            // The wait takes effect only for the same location that a preceding start move stored
            // in m_startMoveLocation. Clearing the field makes a second wait on that location fall
            // through to the warning.
            if ((loc != null) && loc.Equals(m_startMoveLocation))
            {
                m_startMoveLocation = null;

                // Register method to call when the motion has stopped
                m_sim.RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.FINE, null, null);

                // Insert after current location and commands traverser the notification target ended in case we are not handling it at each movement
                if (!m_sim.IsMovingToTargetNotificationControllerSpecific)
                {
                    // Queued here only when the controller does not send its own
                    // moving-to-target-ended notification, the same rule SimulateMove applies.
                    m_sim.CurrentLocationsAndCommandsTraverser.AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(loc);
                }

                // Interrupted the simulation workflow, will continue when motion has stopped
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }

            // This is not a 'wait reached' instruction, ignore it
            m_sim.ReportWarning("SIM_IGNORING_WAIT_REACHED_WITHOUT_PRECEDING_STARTMOVE");
            // With no matching start move, the wait is skipped after a warning and the program
            // carries on.
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /*
         * Called when simulation reached a 'move' instruction
         */
        protected EnumOlpUtilSimulationStatus SimulateMove(COlpUtilLocation loc, EnumOlpUtilBool bWaitReached)
        {
            // When motion is forbidden, the move is skipped without an error and the next step is
            // processed.
            if (m_sim.CheckMotionForbidden())
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // In case this move command does not notify after moving to target has ended – do it
            if (!m_sim.IsMovingToTargetNotificationControllerSpecific)
            {
                // Mark it as moving to target
                SimulateNotifyMovingToTargetStarted(loc);

                // Insert after current location and commands traverser the 'notify moving to target ended' command
                m_sim.CurrentLocationsAndCommandsTraverser.AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(loc);
            }

            // Start moving to target
            return m_sim.MoveTo(loc, bWaitReached);
        }


        /// <summary>
        /// Resolves a CALL target in a fixed order: first a robot module procedure without
        /// parameters, then a macro of the same name. If neither exists, the step is skipped, with
        /// a warning only when bIssueWarningIfSimulationFails is set. While m_bIgnoreLogic is true,
        /// nothing is resolved.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateCallProcedureOrMacro(string proc, bool bIssueWarningIfSimulationFails)
        {
            if (m_bIgnoreLogic == true)
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Replace by call to procedure if exist
            if (this.DoesRobotModuleProcedureWithoutParameterExist(proc))
            {
                return this.SimulateCall(proc, null, bIssueWarningIfSimulationFails, null);
            }


			// Replace by call to macro if exist
			if ( DoesMacroExist(proc) )
			{
				return SimulateCallMacro(proc);
			}


            // Unknown function or procedure.
            if (bIssueWarningIfSimulationFails)
            {
                m_sim.ReportWarning("SIM_CALL_FAILED_PROC_NOT_FOUND_AS_NEITHER_MODULE_NOR_MACRO", proc);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }



        /// <summary>
        /// Defers SimulateTimerStep2 until loc is reached, passing a list of five entries: name,
        /// "ON", description, priority and the current simulated object.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateTimerOn(COlpUtilLocation loc, string sTimerName, string sTimerDescription, int iPriority)
        {
            ArrayList alParams = new ArrayList();
            alParams.Add(sTimerName);
            alParams.Add("ON");
            alParams.Add(sTimerDescription);
            alParams.Add(iPriority);
            alParams.Add(m_sim.CurrentSimulatedObject);

            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(this.SimulateTimerStep2), alParams);
        }


        /// <summary>
        /// Uses the same deferred call as SimulateTimerOn but with a list of three entries: name,
        /// "OFF" and the simulated object. The object therefore sits at index 2 here instead of
        /// index 4.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateTimerOff(COlpUtilLocation loc, string sTimerName)
        {
            ArrayList alParams = new ArrayList();
            alParams.Add(sTimerName);
            alParams.Add("OFF");
            alParams.Add(m_sim.CurrentSimulatedObject);

            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(this.SimulateTimerStep2), alParams);
        }

        /// <summary>
        /// Ends the program by returning FAILURE after a note naming the command. When
        /// m_bIgnoreLogic is set, the command is only logged and skipped.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateAbort(COlpUtilLocation loc, string command)
        {
            if (m_bIgnoreLogic == true)
            {
                m_sim.ReportDebugNote("{0} logical instruction ignored", command);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            m_sim.ReportNote("SIM_PROGRAM_ABORTED_BY_COMMAND", command);
            return EnumOlpUtilSimulationStatus.FAILURE;
        }

        /// <summary>
        /// Handles a stop-motion request from an interrupt. Every traverser inserted by an
        /// interrupt is first marked as motion-stopped. When RrsSim is present, motion is frozen
        /// and the program continues. Otherwise it waits for a callback only if m_sim.StopMotion
        /// returns true.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateStopMotionFromInterrupt()
        {
            if (m_sim.InterruptsHandler == null)
            {
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            }

            m_sim.SetAllInterruptInsertedTraversersAsMotionStopped();

            m_sim.ReportDebugNote("Simulate Interrupt STOP MOTION");
            if (RrsSim != null)
            {
                m_sim.FreezeMotion();
            }
            else
            {
                if (m_sim.StopMotion())
                {
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Resumes after an interrupt stop by handing the simulator the loop/condition stack and
        /// this executor's block-start and block-end regexes. Because the method is virtual,
        /// derived executors can replace this behaviour.
        /// </summary>
        protected virtual EnumOlpUtilSimulationStatus SimulateContinueMotionAfterInterruptStop(COlpUtilLocation loc)
        {
            return m_sim.PerformActionsAtInterruptionEnd(loc, null, m_loopAndConditionStack, this.GetRegexStartBlock(), this.GetRegexEndBlock(), true);
        }

        /// <summary>
        /// Registers a declared interrupt. An invalid user id is reported and fails. Otherwise the
        /// simulator subscribes to changes of the signals and global variables named in the trigger
        /// condition, and the interrupt is handed to the interrupts handler. A non-global interrupt
        /// is tied to the operation currently simulated; a global one is given a null operation.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateInterruptDeclaration(COlpUtilSimInterrupt interrupt)
        {
            if (m_sim.InterruptsHandler == null)
            {
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            }

            if (interrupt == null)
            {
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            if (!interrupt.IsValidUserId)
            {
                m_sim.ReportError("SIM_INVALID_INTERRUPT", interrupt.Id);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The same signal and variable collections are also passed to AddDeclaredInterrupt
            // below together with the interrupt.
            StringCollection sigs = m_signalsExpressionEvaluator.GetSignalsFromExpression(interrupt.TriggCondition);
            m_sim.RegisterToSignalsChangedNotification(sigs);


            StringCollection variables = m_signalsExpressionEvaluator.GetGlobalVariablesFromExpression(interrupt.TriggCondition);
            m_sim.RegisterToGlobalVariablesChangedNotification(variables);

            COlpUtilRobotSystemRoboticOperation targetOperation = null;
            if (!interrupt.IsGlobal)
            {
                targetOperation = m_sim.CurrentSimulatedOperation;
            }

            m_sim.InterruptsHandler.AddDeclaredInterrupt(interrupt, sigs, variables, targetOperation);

            // Marks the current traverser item as an interrupt declaration before the program
            // continues.
            m_sim.CurrentLocationsAndCommandsTraverser.IsInterruptDeclaration = true;
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Applies an activation and/or enable change to one interrupt, or to every declared
        /// interrupt when interruptId is -99999. The checks run in a fixed order and each OFF
        /// change returns at once, so active OFF wins over any enable change in the same call. For
        /// example, (UNDEFINED, ON) on an active interrupt marked pending sets IsEnabled, clears
        /// IsPending and queues its trap routine.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateInterrupt(int interruptId, EnumOlpUtilOnOff newActiveState, EnumOlpUtilOnOff newEnableState)
        {
            if (m_sim.InterruptsHandler == null)
            {
                return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
            }

            // Only this exact id goes to SimulateAllInterrupts, which calls back into this method
            // once per declared interrupt with that interrupt's own id.
            if (interruptId == -99999)
            {
                return SimulateAllInterrupts(newActiveState, newEnableState);
            }
            COlpUtilSimInterrupt interrupt = m_sim.InterruptsHandler.GetSimInterruptById(interruptId);
            if (interrupt == null)
            {
                // An undeclared id is reported as an error, but the program still continues.
                m_sim.ReportError("SIM_INTERRUPT_ID_NO_DECLARATION", interruptId);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (newActiveState == EnumOlpUtilOnOff.OFF)
            {
                interrupt.IsActive = false;
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (newEnableState == EnumOlpUtilOnOff.OFF)
            {
                interrupt.IsEnabled = false;
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Enabling requires an active interrupt, and this test runs before the activation step
            // below. So (ON, ON) on an inactive interrupt is refused and the interrupt stays
            // inactive.
            if ((newEnableState == EnumOlpUtilOnOff.ON) && (!interrupt.IsActive))
            {
                m_sim.ReportDebugNote(string.Format("Interrupt ID {0} is inactive. It can not be enabled", interruptId));
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Activating does not enable. If the interrupt is still disabled the call ends here,
            // and a pending interrupt fires only later, when it is enabled.
            if (newActiveState == EnumOlpUtilOnOff.ON)
            {
                interrupt.IsActive = true;
                if (!interrupt.IsEnabled)
                {
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }

            if ((newEnableState == EnumOlpUtilOnOff.ON) && (interrupt.IsActive))
            {
                interrupt.IsEnabled = true;
                // The pending flag is cleared before the trap routine call is added to the
                // traverser, so the same pending state is not queued twice.
                if (interrupt.IsPending)
                {
                    interrupt.IsPending = false;
                    AddTrapRoutineCallToTraverser(interrupt);
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Queues the trap routine of each declared interrupt flagged IsPendingPerPrio, clearing
        /// that flag, and returns true when at least one was queued. m_sim.InterruptsHandler must
        /// be non-null here because it is used without a check.
        /// </summary>
        internal bool SimulatePendingPerPrioInterrupts()
        {
            bool bRet = false;
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> pair in m_sim.InterruptsHandler.AllDeclaredInterrupts)
            {
                COlpUtilSimInterrupt interrupt = pair.Value;
                if ( interrupt.IsPendingPerPrio )
                { 
                   interrupt.IsPendingPerPrio = false;
                   AddTrapRoutineCallToTraverser(interrupt);
                   bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Activation takes precedence. When newActiveState is defined, only activation is applied
        /// to all interrupts and newEnableState is ignored; enable changes apply only when
        /// activation is UNDEFINED.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateAllInterrupts(EnumOlpUtilOnOff newActiveState, EnumOlpUtilOnOff newEnableState)
        {
            if (newActiveState != EnumOlpUtilOnOff.UNDEFINED)
            {
                return this.SimulateAllInterruptsActivation(newActiveState);
            }
            if (newEnableState != EnumOlpUtilOnOff.UNDEFINED)
            {
                return this.SimulateAllInterruptsEnabling(newEnableState);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Passes UNDEFINED as the enable state, so ON only activates each interrupt and OFF
        /// deactivates it, without touching IsEnabled.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateAllInterruptsActivation(EnumOlpUtilOnOff eOnOff)
        {
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> pair in m_sim.InterruptsHandler.AllDeclaredInterrupts)
            {
                COlpUtilSimInterrupt interrupt = pair.Value;
                SimulateInterrupt(interrupt.Id, eOnOff, EnumOlpUtilOnOff.UNDEFINED);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Passes UNDEFINED as the active state, so for each interrupt only the enable rules of
        /// SimulateInterrupt apply. Enabling ON still skips inactive interrupts and fires any that
        /// are pending.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateAllInterruptsEnabling(EnumOlpUtilOnOff eOnOff)
        {
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> pair in m_sim.InterruptsHandler.AllDeclaredInterrupts)
            {
                COlpUtilSimInterrupt interrupt = pair.Value;
                SimulateInterrupt(interrupt.Id, EnumOlpUtilOnOff.UNDEFINED, eOnOff);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Ends the program cycle through m_sim.ProgramExit with the loop/condition stack and the
        /// given block regexes. A false result is reported as an error and returns FAILURE. Under
        /// m_bIgnoreLogic, the command is only logged.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateProgramExit(COlpUtilLocation loc, string command, Regex regStartBlock, Regex regEndBlock)
        {
            if (m_bIgnoreLogic == true)
            {
                m_sim.ReportDebugNote("{0} logical instruction ignored", command);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            m_sim.ReportNote("SIM_PROGRAM_EXIT_CYCLE", command);
            if (!m_sim.ProgramExit(m_loopAndConditionStack, regStartBlock, regEndBlock))
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RETURN_NAME);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Handles an assignment between string variables where either side may carry an index,
        /// using sArraySymbols[0] and sArraySymbols[1] as the opening and closing symbols. The text
        /// inside the symbols becomes the index and the text before them goes through
        /// VariableArrayStringFormat. With "[]", "s[3]" has length 4 and the opener at 1, so
        /// Substring(2, 1) gives "3" and the name part is "s".
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateQuoteStringAssignment(string sCommandText, string sDstName, string sSrcName,
                                    string sArraySymbols, int iArrayStartIndex)
        {
            // detect indexes in a string and transform to string// and
            string srcIndexInStr = null;
            string dstIndexInStr = null;
            EnumOlpUtilSimulationStatus rc = EnumOlpUtilSimulationStatus.NOT_SIMULATED;

            int index = sSrcName.IndexOf(sArraySymbols[0]);
            if (index >= 0)
            {
                int posArrSymb2 = sSrcName.IndexOf(sArraySymbols[1]);
                int len = sSrcName.Length;
                // The first occurrence of the closing symbol must be the last character. So
                // "a[1]b" (closer at 3, length 5) or a source with no closer (IndexOf gives -1) is
                // rejected, and the method returns NOT_SIMULATED.
                if ((posArrSymb2 != (len - 1)))
                {
                    // wrong syntax !
                    sSrcName = null;
                }

                if (sSrcName != null)
                {
                    srcIndexInStr = sSrcName.Substring(index + 1, len - index - 2);
                    sSrcName = sSrcName.Substring(0, index);
                    sSrcName = VariableArrayStringFormat(sSrcName);

                }
            }

            if (sSrcName != null)
            {
                // detect indexes in a string and transform to string// and
                index = sDstName.LastIndexOf(sArraySymbols[0]);
                // The destination uses the last opening symbol and takes everything up to the
                // final character as its index. For example, "d[2]" gives index "2" and name "d".
                if (index >= 0)
                {
                    int len = sDstName.Length;
                    dstIndexInStr = sDstName.Substring(index + 1, len - index - 2);
                    sDstName = sDstName.Substring(0, index);
                    sDstName = VariableArrayStringFormat(sDstName);
                }
                // Either index string may still be null here when that side had no opening symbol.
                // iArrayStartIndex is passed through unchanged.
                rc = SimulateStrSetChar(sDstName, dstIndexInStr, sSrcName, srcIndexInStr, iArrayStartIndex);

                if (rc != EnumOlpUtilSimulationStatus.NOT_SIMULATED)
                {
                    m_sim.ReportDebugNote("SimulateStrSetChar {0}", sCommandText);
                }
            }
            return(rc);
        }


		/// <summary>
		/// Creates a value-selection controller message for integer or double input and returns its
		/// Id, or -1 when m_bIgnoreLogic is set. The default, minimum and maximum are each switched
		/// on only when they differ from -999999.270471. Handlers for closing, value selection,
		/// timeout and observed signals are attached. The simulator then records the message as
		/// pending with sBreakFlag and sResultVarName.
		/// </summary>
		protected int SimulateCreateGetValueDialog(string sTitle, string sQuestion, string sModule, int iMsgNumber,
											       double dMinValue, double dMaxValue,
											       double dDefaultValue, bool bIsInteger, double dMaxTime,
											       List<tOlpUtilSignalAndValue> sigsToObserve, string sBreakFlag, string sResultVarName)
		{
			int iRet = -1;

            if (m_bIgnoreLogic == true)
            {
                return iRet;
            }

            ITxControllerMessagesServiceForController msgService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(this.RobotSystem.TxRobot);
			ITxControllerMessageValueSelection dataSelect = null;
			if (bIsInteger)
			{
				TxControllerMessageValueSelectionCreationData<int> selData = new TxControllerMessageValueSelectionCreationData<int>();

				selData.MessageText = sQuestion;
				selData.SelectText  = "Done";

				TxValueConstraintsSizeLimit<int> intConstraints = new TxValueConstraintsSizeLimit<int>();

				intConstraints.HasDefault    = (dDefaultValue != -999999.270471);
				// For integer input the double limits are cast to int, which truncates toward
				// zero: a maximum of 9.8 becomes 9 and -2.5 becomes -2.
				intConstraints.DefaultValue  = (int)dDefaultValue;

				intConstraints.HasMinimum    = (dMinValue != -999999.270471);
				intConstraints.MinValue      = (int)dMinValue;

				intConstraints.HasMaximum    = (dMaxValue != -999999.270471);
				intConstraints.MaxValue      = (int)dMaxValue;

				selData.ValueConstraints = intConstraints;

				selData.MessageType      = EnumControllerMessageType.VALUE_SELECT;
				selData.RobotName        = this.RobotSystem.TxRobot.Name;
				selData.ModuleName       = sModule;
				selData.MessageNum       = iMsgNumber;

				dataSelect = msgService.CreateValueSelectionMessage(selData);
			}
			else
			{
				TxControllerMessageValueSelectionCreationData<double> doubleSelData = new TxControllerMessageValueSelectionCreationData<double>();
				doubleSelData.MessageText = sQuestion;
				doubleSelData.SelectText  = "Done";

				TxValueConstraintsSizeLimit<double> doubleConstraints = new TxValueConstraintsSizeLimit<double>();

				doubleConstraints.HasDefault    = (dDefaultValue != -999999.270471);
				doubleConstraints.DefaultValue  = dDefaultValue;

				doubleConstraints.HasMinimum    = (dMinValue != -999999.270471);
				doubleConstraints.MinValue      = dMinValue;

				doubleConstraints.HasMaximum    = (dMaxValue != -999999.270471);
				doubleConstraints.MaxValue      = dMaxValue;

				doubleSelData.ValueConstraints = doubleConstraints;

				doubleSelData.MessageType      = EnumControllerMessageType.VALUE_SELECT_DOUBLE;
				doubleSelData.RobotName        = this.RobotSystem.TxRobot.Name;
				doubleSelData.ModuleName       = sModule;
				doubleSelData.MessageNum       = iMsgNumber;

				dataSelect = msgService.CreateValueSelectionMessage(doubleSelData);
			}


            dataSelect.Closed += this.SimulationGetValue_Finish;

			dataSelect.ValueSelected += this.SimulationGetValue_ValueSelected;

            // Display message in RobotProgViewer
            m_sim.ReportSimulationViewMessage("Message displayed in the Robot Program Viewer");

            // A timer is started, and its expiry handler attached, only when dMaxTime differs from
            // that constant; otherwise no timer is started.
            if (dMaxTime != -999999.270471)
            {   
                dataSelect.StartTimer(dMaxTime, C_STR_MESSAGING_TIMEOUT_NAME, "ControllerDefaultGroup");
                dataSelect.TimerExpired      += this.SimulationGetValue_TimerExpired;
            }

			// Register signal states to watch.
			dataSelect.SignalObserved        += this.SimulationGetValue_SignalObserved;

			m_sim.AddPendingMessage(dataSelect.Id, dataSelect, sBreakFlag, sResultVarName);

			// Register signals to watch.
			if (sigsToObserve != null)
			{
				// Signal names the robot system cannot resolve are skipped without a report. Each
				// signal found is observed with its own IsOnActive flag.
				foreach (tOlpUtilSignalAndValue sigValue in sigsToObserve)
				{
					ITxPlcSignal sig = m_sim.RobotSystem.GetSignalByName(sigValue.Name);

					if (sig != null)
					{
						dataSelect.ObserveSignal((TxPlcSignalBase)sig, sigValue.IsOnActive, "ControllerDefaultGroup");
					}
				}
			}

            iRet = dataSelect.Id;
			return iRet;
		}


        /// <summary>
        /// Follows the same flow as SimulateCreateGetValueDialog but for a string answer. A default
        /// is set only when sDefaultString is non-empty, and no minimum or maximum is applied. It
        /// uses the VALUE_SELECT message type, as the integer case does.
        /// </summary>
        protected int SimulateCreateGetStringDialog(string sTitle, string sQuestion, string sModule, int iMsgNumber,
                                                    string sDefaultString, double dMaxTime, 
                                                    List<tOlpUtilSignalAndValue> sigsToObserve, string sBreakFlag, string sResultVarName)
        {
            int iRet = -1;

            if (m_bIgnoreLogic == true)
            {
                return iRet;
            }

            ITxControllerMessagesServiceForController msgService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(this.RobotSystem.TxRobot);
            TxControllerMessageValueSelectionCreationData<string> stringSelData = new TxControllerMessageValueSelectionCreationData<string>();
            stringSelData.MessageText       = sQuestion;
            stringSelData.SelectText        = "Done";

            TxValueConstraintsSizeLimit<string> stringConstraints = new TxValueConstraintsSizeLimit<string>();

            stringConstraints.HasDefault    = (!String.IsNullOrEmpty(sDefaultString));
            stringConstraints.DefaultValue  = sDefaultString;

            stringSelData.ValueConstraints  = stringConstraints;

            stringSelData.MessageType       = EnumControllerMessageType.VALUE_SELECT;
            stringSelData.RobotName         = this.RobotSystem.TxRobot.Name;
            stringSelData.ModuleName        = sModule;
            stringSelData.MessageNum        = iMsgNumber;

            ITxControllerMessageValueSelection dataSelect = msgService.CreateValueSelectionMessage(stringSelData);
            dataSelect.Closed += this.SimulationGetValue_Finish;

            dataSelect.ValueSelected += this.SimulationGetValue_ValueSelected;

            // Display message in RobotProgViewer
            m_sim.ReportSimulationViewMessage("Message displayed in the Robot Program Viewer");

            if (dMaxTime != -999999.270471)
            {   
                dataSelect.StartTimer(dMaxTime, C_STR_MESSAGING_TIMEOUT_NAME, "ControllerDefaultGroup");
                dataSelect.TimerExpired      += this.SimulationGetValue_TimerExpired;
            }

            // Register signal states to watch.
            dataSelect.SignalObserved        += this.SimulationGetValue_SignalObserved;

            m_sim.AddPendingMessage(dataSelect.Id, dataSelect, sBreakFlag, sResultVarName);

            // Register signals to watch.
            if (sigsToObserve != null)
            {
                foreach (tOlpUtilSignalAndValue sigValue in sigsToObserve)
                {
                    ITxPlcSignal sig = m_sim.RobotSystem.GetSignalByName(sigValue.Name);

                    if (sig != null)
                    {
                        dataSelect.ObserveSignal((TxPlcSignalBase)sig, sigValue.IsOnActive, "ControllerDefaultGroup");
                    }
                }
            }

            iRet = dataSelect.Id;
            return iRet;
        }


		/// <summary>
		/// Asks for a number in a modal dialog and assigns it, as text, to sResultVarName. NumValue
		/// is cast to int, so 4.7 becomes 4. A cancelled dialog or a value of -99999 leaves the
		/// variable untouched and returns NOT_SIMULATED.
		/// </summary>
		protected EnumOlpUtilSimulationStatus SimulateGetDecimalValueFromUser(string sTitle, string sQuestion, string sResultVarName)
		{
            EnumOlpUtilSimulationStatus rc = EnumOlpUtilSimulationStatus.NOT_SIMULATED;

			CUiOlpUtilSimNumericValueSelector dlg = new CUiOlpUtilSimNumericValueSelector(sTitle, sQuestion, sResultVarName, null);

			if ((dlg != null) && (dlg.ShowDialog() == DialogResult.OK))
			{
				int val = (int)dlg.NumValue;

				if (val != -99999)
				{
					rc = SimulateVariableAssignation(sResultVarName, val.ToString());
				}
			}

			return (rc);
		}


		/// <summary>
		/// Offers the given options in a modal combo dialog and assigns the chosen option's
		/// IntNumber, as text, to sResultVarName. A cancel or a null selection returns
		/// NOT_SIMULATED.
		/// </summary>
		protected EnumOlpUtilSimulationStatus SimulateGetEnumValueFromUser(string sTitle, string sQuestion, List<COlpUtilIntAndString> options, string sResultVarName)
		{
            EnumOlpUtilSimulationStatus rc = EnumOlpUtilSimulationStatus.NOT_SIMULATED;

			CUiOlpUtilSimComboValueSelector dlg = new CUiOlpUtilSimComboValueSelector(sTitle, sQuestion, sResultVarName, options, null);

			if ((dlg != null) && (dlg.ShowDialog() == DialogResult.OK))
			{
				COlpUtilIntAndString v = dlg.IntAndString;

				if (v != null)
				{
					rc = SimulateVariableAssignation(sResultVarName, v.IntNumber.ToString());
				}
			}

			return (rc);
		}
        
        /// <summary>
        /// Creates a plain status message when sButtonText is null, or an acknowledge message with
        /// that button text otherwise; both carry the title, robot, module and message number. Only
        /// the closed-by-user handler is attached, and the message is recorded as pending with
        /// sBreakFlag and no result variable. It returns the message Id, or -1 when logic is
        /// ignored or creation returns null.
        /// </summary>
        protected int SimulateCreateMessageDialog(EnumOlpUtilMsgType eMsgType, string sTitle, string sMessage, string sButtonText, string sModule, int iMsgNumber, double dMaxTime,
                                                   List<tOlpUtilSignalAndValue> sigsToObserve, string sBreakFlag)
        {
            int iRet = -1;

            if (m_bIgnoreLogic == true)
            {
                return iRet;
            }

            EnumControllerMessageType eType = ConvertMsgType(eMsgType);
            ITxControllerMessageBase msg = null;

            ITxControllerMessagesServiceForController msgService = TxDebugServicesManager.Instance.GetControllerMessagesServiceForController(this.RobotSystem.TxRobot);
            if (sButtonText == null)
            {
                TxControllerMessageBaseCreationData baseData = new TxControllerMessageBaseCreationData();
                baseData.MessageText  = sMessage;
                baseData.MessageType  = eType;

                baseData.RobotName    = this.RobotSystem.TxRobot.Name;
                baseData.ModuleName   = sModule;
                baseData.MessageNum   = iMsgNumber;
                baseData.MessageTitle = sTitle;

                msg = msgService.CreateStatusMessage(baseData);
            }
            else
            {
                TxControllerMessageAckCreationData ackData = new TxControllerMessageAckCreationData();
                ackData.MessageText  = sMessage;
                ackData.AckText      = sButtonText;
                ackData.MessageType  = eType;

                ackData.RobotName    = this.RobotSystem.TxRobot.Name;
                ackData.ModuleName   = sModule;
                ackData.MessageNum   = iMsgNumber;
                ackData.MessageTitle = sTitle;

                msg = msgService.CreateAckMessage(ackData);
            }

            if (msg == null)
            {
                return iRet;
            }

            msg.ClosedByUser         += this.SimulationMessage_Finish;
            // Display message in RobotProgViewer
            m_sim.ReportSimulationViewMessage("Message displayed in the Robot Program Viewer");

            m_sim.AddPendingMessage(msg.Id, msg, sBreakFlag, null);

            iRet = msg.Id;
            return(iRet);
        }
    }
}
