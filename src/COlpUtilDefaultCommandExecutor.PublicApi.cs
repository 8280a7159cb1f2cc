/*
 * Simulates robot-program instructions for the shared simulator held in m_sim: it reads and sends
 * signals, attaches, detaches and drives devices, runs calls and gotos, evaluates expressions and
 * merges external-axis positions. Each method returns an EnumOlpUtilSimulationStatus that tells
 * the caller to go on to the next step, wait for a registered callback, or stop on failure.
 * Deferred actions pack their arguments into an ArrayList and hand them, with a step-2 handler, to
 * m_sim so they run on arrival at a location. Calls push traversers onto m_sim's traverser stack
 * and gotos pop it until a target is found. The per-label goto times and the last arrival
 * external-axis data are kept as state between calls, and m_bIgnoreLogic turns the logical
 * instructions into no-ops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;


namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Sends 0 to every non-null boolean output signal of the robot system, one
        /// SimulateSendSignal call per signal. Null entries in the collection are skipped, and the
        /// method always returns PROCESS_NEXT_STEP.
        /// </summary>
        public EnumOlpUtilSimulationStatus ResetAllBooleanOutputSignals(COlpUtilLocation loc, bool bIsDefaultControllerInstruction = false)
        {
			foreach (TxPlcFromRobotSignal outputSignal in m_sim.RobotSystem.BooleanOutputSignals)
			{
				if( outputSignal != null )
				{
                    SimulateSendSignal(loc, outputSignal.PrivateName, 0, bIsDefaultControllerInstruction);
				}
			}
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Checks the two objects now, but the attach itself waits until the robot has fully
        /// arrived at loc. On a failed check an error is reported and PROCESS_NEXT_STEP is still
        /// returned, so the program goes on without the attach.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateAttach(COlpUtilLocation loc, ITxLocatableObject attachedObj, ITxLocatableObject toObj)
        {
            if( attachedObj == null || toObj == null )
            {
                m_sim.ReportError( "SIM_FAILED_TO_EXECUTE", C_STR_ATTACH_NAME );
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            if (!attachedObj.CanAttachTo(toObj))
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE_ATTACH_OBJECTS_CANNOT_BE_ATTACHED", attachedObj.Name, toObj.Name);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The order here, attached object first and target second, is the order
            // SimulateAttachStep2 receives them in; keep the two in step.
            ArrayList args = new ArrayList();
            args.Add(attachedObj);
            args.Add(toObj);
            return m_sim.PerformActionAfterFullArrival(loc, SimulateAttachStep2, args);
        }

        public EnumOlpUtilSimulationStatus SimulateDetach(COlpUtilLocation loc, ITxLocatableObject obj)
        {
            if (obj == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DETACH_NAME);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // A detach is allowed when the object is the robot system itself, or when it could be
            // attached to the active robot at loc; anything else is reported and skipped.
            if (!m_sim.RobotSystem.Equals( obj ) && !obj.CanAttachTo( GetActiveRobot( loc ).TxRobot  ))
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE_DETACH_OBJECT_CANNOT_BE_DETACHED", obj.Name);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            ArrayList args = new ArrayList();
            args.Add(obj);
            return m_sim.PerformActionAfterFullArrival(loc, SimulateDetachStep2, args);
        }

        /// <summary>
        /// Starts the device motion at once and returns PROCESS_NEXT_STEP unless the caller must
        /// wait. When waiting, a reached-pose notification with the given callback is registered
        /// and WAIT_CALLBACK is returned, so the caller resumes only through that callback.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateDriveDevice(ITxDevice device, TxPose pose, bool waitDevice, OlpUtilOnTuneEventDelegate callback, ArrayList callbackParams)
        {
            // While the robot is in motion a wait cannot be honoured, so the request is turned
            // into a no-wait drive and a warning is issued. For example, waitDevice=true with
            // IsInMotion=true drives the device and returns PROCESS_NEXT_STEP.
            if( waitDevice == true && m_sim.IsInMotion )
            {
                m_sim.ReportWarning("SIM_WAIT_DEVICE_SIMULATED_AS_NO_WAIT_ON_FLYBY_LOCATION", device.Name);
                waitDevice = false;
            }
            m_sim.ReportSimulationViewMessage("Driving device {0} to {1}, wait = {2}", device.Name, pose.Name, waitDevice.ToString());
            EnumOlpUtilSimulationStatus status = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            // The drive is issued before the notification is registered, so the registration
            // always refers to a motion that has already begun.
            m_sim.EngineServices.DriveDevice(device, pose);
            if (waitDevice)
            {
                m_sim.RegisterToDeviceReachedPoseNotification(device, pose, callback, callbackParams);
                status = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            return status;
        }
        
        /// <summary>
        /// Defers driving several devices until the robot is at loc. The devices and poses are
        /// passed as two separate lists, and their pairing is left to SimulateDriveDevicesStep2.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateDriveDevices(COlpUtilLocation loc, List<ITxDevice> aDevices, List<TxPose> aPoses, bool waitDevice, OlpUtilOnTuneEventDelegate callback, ArrayList callbackParams)
        {
            // The five entries are stored in a fixed order: devices, poses, wait flag, callback,
            // callback parameters. SimulateDriveDevicesStep2 receives this list, so keep the order
            // matched to it.
            ArrayList args = new ArrayList();
            args.Add(aDevices);
            args.Add(aPoses);
            args.Add(waitDevice);
            args.Add(callback);
            args.Add(callbackParams);
            return m_sim.PerformActionAtLocation(loc, SimulateDriveDevicesStep2, args);
        }

        /// <summary>
        /// Same deferral as the list overload, but for a single device and a TxPoseData target,
        /// handled by SimulateDriveDeviceToPoseDataStep2. The flag here is the
        /// synch-with-robot-motion option, not a wait flag.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateDriveDevice(COlpUtilLocation loc, ITxDevice device, TxPoseData poseData, bool synchWithRobotMotion, OlpUtilOnTuneEventDelegate callback, ArrayList callbackParams)
        {
            ArrayList args = new ArrayList();
            args.Add(device);
            args.Add(poseData);
            args.Add(synchWithRobotMotion);
            args.Add(callback);
            args.Add(callbackParams);
            return m_sim.PerformActionAtLocation(loc, SimulateDriveDeviceToPoseDataStep2, args);
        }



        /// <summary>
        /// Every failure path gives false: ignored signals, a signal that is not found, or an
        /// integer conversion that fails. Only the not-found and conversion cases raise a warning
        /// or error, and ignored signals only add a note when logic is not ignored as well.
        /// </summary>
        public bool GetBoolSignalValue( string signalName )
        {
            bool bSignalValue = false;
            if( m_sim.IgnoreSignals )
            {
                if( !m_bIgnoreLogic )
                    m_sim.ReportNote("SIM_SIGNALS_IGNORED_ZERO_VALUE_USED", signalName);
                return bSignalValue;
            }
            object valueObject = m_sim.GetSignalValue( signalName );
            if( valueObject != null )
            {
                // A bool value is used as is. Any other type goes through ObjectToInt and then
                // DecimalToBool.
                if( valueObject.GetType().Equals(typeof(bool)) )
                    bSignalValue = (bool)valueObject;
                else
                {
                    int intValue = COlpUtilMisc.ObjectToInt( valueObject );
                    // The code treats -99999 from ObjectToInt as a failed conversion and replaces
                    // it with false after reporting it.
                    if( intValue == -99999)
                    {
                        m_sim.ReportInternalError( "Evaluation of integer signal {0} failed", signalName );
                        bSignalValue = false;
                    }
                    else
                        bSignalValue = COlpUtilMisc.DecimalToBool((decimal)intValue);
                }
            }
            else
                m_sim.ReportWarning("SIM_SIGNAL_NOT_FOUND_ZERO_VALUE_ASSUMED", signalName);
            return bSignalValue;
        }

        /// <summary>
        /// Follows the same rules as GetBoolSignalValue but gives an int. A bool signal maps true
        /// to 1 and false to 0, and every failure path gives 0.
        /// </summary>
        public int GetIntSignalValue( string signalName )
        {
			int iSignalValue = 0;
            if( m_sim.IgnoreSignals )
            {
                if( !m_bIgnoreLogic )
                    m_sim.ReportNote("SIM_SIGNALS_IGNORED_ZERO_VALUE_USED", signalName);
                return iSignalValue;
            }
            object valueObject = m_sim.GetSignalValue( signalName );
            if( valueObject != null )
            {
                if( valueObject.GetType().Equals(typeof(bool)) )
                {
                    if( (bool)valueObject )
                        iSignalValue = 1;
                }
                else
                {
                    // Any value that is not a bool, float or double included, goes through
                    // ObjectToInt. The same -99999 failure value is reported and replaced with 0.
                    iSignalValue = COlpUtilMisc.ObjectToInt( valueObject );
                    if( iSignalValue == -99999)
                    {
                        m_sim.ReportInternalError( "Evaluation of integer signal {0} failed", signalName );
                        iSignalValue = 0;
                    }
                }
            }
            else
                m_sim.ReportWarning("SIM_SIGNAL_NOT_FOUND_ZERO_VALUE_ASSUMED", signalName);
            return iSignalValue;
        }

        /// <summary>
        /// Picks a conversion by the runtime type of the value. A bool goes through BoolToDecimal,
        /// a float or double through ObjectToDouble, and any other type through ObjectToInt, so
        /// that last path yields only whole values.
        /// </summary>
        public decimal GetDecimalSignalValue(string signalName)
        {
            decimal nSignalValue = 0;
            if (m_sim.IgnoreSignals)
            {
                if (!m_bIgnoreLogic)
                    m_sim.ReportNote("SIM_SIGNALS_IGNORED_ZERO_VALUE_USED", signalName);
                return nSignalValue;
            }
            object valueObject = m_sim.GetSignalValue(signalName);
            if(valueObject != null)
            {
                if (valueObject.GetType().Equals(typeof(bool)))
                    nSignalValue = COlpUtilMisc.BoolToDecimal( (bool)valueObject );
                else if (valueObject.GetType().Equals(typeof(float)) || valueObject.GetType().Equals(typeof(double)))
                {
                    nSignalValue = (decimal)COlpUtilMisc.ObjectToDouble(valueObject);
                    // -999999.270471 is the failure value this code checks after the double
                    // conversion. It is the same value EvaluateArithmeticExpression uses for
                    // bSuccess, and it is replaced here with 0.
                    if (nSignalValue == -999999.270471m)
                    {
                        m_sim.ReportInternalError("Evaluation of float/double signal {0} failed", signalName);
                        nSignalValue = 0;
                    }
                }
                else
                {
                    nSignalValue = (decimal)COlpUtilMisc.ObjectToInt(valueObject);
                    if (nSignalValue == -99999m)
                    {
                        m_sim.ReportInternalError("Evaluation of integer signal {0} failed", signalName);
                        nSignalValue = 0;
                    }
                }
            }
            else
                m_sim.ReportWarning("SIM_SIGNAL_NOT_FOUND_ZERO_VALUE_ASSUMED", signalName);
            return nSignalValue;
        }

        //*************************************

        
		public EnumOlpUtilSimulationStatus SimulateCallPath(COlpUtilRobotSystemRoboticOperation calledOp)
        {
            // Calls the full overload as a normal call, without the switch-case dummy flag and
            // with no parameters or return variable.
            return SimulateCallPath(calledOp, false);
        }

        /*! \brief	Call a path i.e performs the traversal of the operation given by \c calledOp.
         * 
		 * The traversal of the operation given by \c calledOp that allows simulating the robot logic should 
		 * be performed after the current operation is fully simulated and other
		 * registered objects that should be simulated first (an example is registered render commands)
		 * are simulated as well.
		 * 
         * \param [in]	calledOp				The operation to be executed.
         * \param [in]	bIsSwitchCaseDummyOperation	Set true if this is a dummy operation. Default 
		 *				is false.
         * 
		 * \return	A value of EnumOlpUtilSimulationStatus::PROCESS_NEXT_STEP is returned to indicate the simulation
		 * should continue with the next instruction.
         */
        protected EnumOlpUtilSimulationStatus SimulateCallPath(COlpUtilRobotSystemRoboticOperation calledOp, bool bIsSwitchCaseDummyOperation, COlpUtilSimVariable[] parameters = null, string sReturnVariable = null )
        {
            // With logic ignored, the call is dropped entirely: nothing is pushed and the program
            // goes on with its next instruction.
            if( m_bIgnoreLogic )
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if( calledOp != null )
            {
                m_sim.DisplayMessage(false, "SIM_CALLING_PATH", calledOp.Name);
                // Push commands traversers and notifications

                //Add the notification of the operation end to be performed after the called
                //operation is fully simulated
              
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallPathExecutionEndedCommand(m_sim, calledOp));

                // The order of these tests matters. The multi-robot sync and async types are
                // checked before ShouldRunRpsEngine and before the generic
                // COlpUtilRoboticOperation test, so a more specific type is never taken by a
                // general branch.
                if (calledOp is COlpUtilMultiRobotSyncRoboticOperation)
                {
                    m_sim.PushLocationsAndCommandsTraverser( calledOp as COlpUtilMultiRobotSyncRoboticOperation );
                }
                else if (calledOp is COlpUtilMultiRobotAsyncRoboticOperation)
                {
                    m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimCallAsyncOperationCommand(m_sim, calledOp as COlpUtilMultiRobotAsyncRoboticOperation));
                }
                else if (ShouldRunRpsEngine(calledOp))
                {
                    m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimCallRPSOperationCommand(m_sim, calledOp.TxOperation as ITxRoboticOperation));
                }
                else if (calledOp is COlpUtilRoboticOperation)
                {
                    m_sim.PushLocationsAndCommandsTraverser(calledOp as COlpUtilRoboticOperation, bIsSwitchCaseDummyOperation);
                }
                else
                {
                    // An unknown operation type is reported, but the end notification is already
                    // on the stack and the start notification is still pushed below, so both
                    // notifications still run.
                    m_sim.ReportInternalError("COlpUtilMopSim.SimulateCallPath: wrong operation type {0}", calledOp.Name);
                }
                // These assignments come after the body is pushed and before the start
                // notification, so they apply to whatever traverser is current at that moment.
                // Moving them after the last push would aim them at the start-notification
                // traverser instead.
                m_sim.CurrentLocationsAndCommandsTraverser.ReturnVariable = sReturnVariable;

                if (parameters != null)
                {
                    m_sim.CurrentLocationsAndCommandsTraverser.AddLocalVariables( parameters );
                }
                //Add the notification of the operation start to be performed before the called
                //operation is simulated
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallPathExecutionStartedCommand(m_sim, calledOp));
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //*************************************
        public EnumOlpUtilSimulationStatus SimulateCallProg(COlpUtilRoboticProgram calledProg)
        {
            // Uses the same reverse push order as SimulateCallPath, with end, program body and
            // start, but has no parameters or return variable to attach.
            if( m_bIgnoreLogic )
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if( calledProg != null )
            {
                m_sim.DisplayMessage("SIM_CALLING_PROG", calledProg.Name);
                // Push commands traverser and notifications

                //Add the notification of the operation end to be performed after the called
                //operation is fully simulated
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallProgExecutionEndedCommand(m_sim, calledProg)); 
                // Add the called prog commands
                m_sim.PushLocationsAndCommandsTraverser(calledProg);
                //Add the notification of the operation start to be performed before the called
                //operation is simulated
                m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallProgExecutionStartedCommand(m_sim, calledProg));
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //*************************************
        public EnumOlpUtilSimulationStatus SimulateCallProg(COlpUtilCompoundOperation calledCompound)
        {
            if( m_bIgnoreLogic )
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // A compound with a scheduler is run by calling its scheduler as a path, which brings
            // the call-path start and end notifications. A compound without one is pushed
            // directly, with no notifications.
            if( calledCompound != null )
            {
                m_sim.DisplayMessage("SIM_CALLING_COMPOUND", calledCompound.Name);
                // Push commands traversers
                if( calledCompound.ContainsScheduler )
                    SimulateCallPath((COlpUtilRobotSystemRoboticOperation)calledCompound.GetScheduler());
                else
                    m_sim.PushLocationsAndCommandsTraverser(calledCompound);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //*************************************
        public EnumOlpUtilSimulationStatus SimulateTrapRoutine(COlpUtilSimInterrupt interrupt, string module, string[] parameterNames, bool issueWarningIfSimulationFails)
        {
            // A trap routine goes through SimulateFunctionCall with the interrupt passed and no
            // additional call info. The status that call returns is discarded, and
            // PROCESS_NEXT_STEP is always returned.
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            SimulateFunctionCall(module, parameterNames, null, issueWarningIfSimulationFails, null, interrupt);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //*************************************
        public EnumOlpUtilSimulationStatus SimulateCall(string module, bool issueWarningIfSimulationFails)
        {
            if( m_bIgnoreLogic )
            {
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Resolves the name in a fixed order: a robot module procedure without parameters,
            // then a macro, then an operation in the cell, then a robotic program in the cell. The
            // first match wins, so a procedure hides an operation of the same name.
            if( DoesRobotModuleProcedureWithoutParameterExist( module ) )
            {
                return SimulateCall( module, null, issueWarningIfSimulationFails, null );
            }
            else if( DoesMacroExist( module ) )
            {
                return SimulateCallMacro(module);
            }
            else
            {
                COlpUtilRobotSystemRoboticOperation calledOp = GetCalledOperationByNameInCell( module );
                if( calledOp != null )
                {
                    return SimulateCallPath(calledOp);
                }
                else
                {
                    COlpUtilRoboticProgram prog = GetCalledRoboticProgramByNameInCell( module );
                    if( prog != null )
                    {
                        return SimulateCallProg( prog );
                    }
                    else if( issueWarningIfSimulationFails )
                    {
                        // When nothing matched and warnings are requested, a procedure that exists
                        // only with parameters gets a different warning from a name that is
                        // unknown. Either way the program goes on with PROCESS_NEXT_STEP.
                        if( DoesRobotModuleProcedureExist( module ) )
                        {
                            m_sim.ReportWarning( "SIM_CALL_WITH_PARAMS_FAILED_INVALID_PARAMETERS", module );
                        }
                        else
                        {
                            m_sim.ReportWarning( "SIM_CALL_FAILED_MODULE_NOT_FOUND", module );
                        }
                    }
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //**************************
        public EnumOlpUtilSimulationStatus SimulateCall(string moduleName, string[] parameterNames, bool issueWarningIfSimulationFails, IOlpUtilRobotModuleProcedureAdditionalCallInfo additionalCallInfo)
        {
            // The explicit-parameter call is passed straight to SimulateFunctionCall, with no
            // return-value target and no interrupt.
            return SimulateFunctionCall(moduleName, parameterNames, null, issueWarningIfSimulationFails, additionalCallInfo, null);
        }

        //**************************
        public EnumOlpUtilSimulationStatus SimulateCall(string moduleName, string[] parameterNames, bool issueWarningIfSimulationFails)
        {
            return SimulateCall(moduleName, parameterNames, issueWarningIfSimulationFails, null);
        }
        
        /// <summary>
        /// Searches for the label in the current traverser first and, while it is not found there,
        /// pops traversers and searches their callers. If the label is never found, the stack has
        /// been emptied by the time the error is reported.
        /// </summary>
        public EnumOlpUtilSimulationStatus SimulateGoto(string sLabel, Regex regLabel, Regex regStartBloc, Regex regEndBloc, EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("GOTO logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Both counters are passed by ref through every JumpAfterInstruction call in the loop
            // below, so their values carry from one traverser to the next.
            int nEnteredLoop = 0;//Must be reset for each new step and after executing a "RETRY" (non documented logical instruction)
			int nReturnStackCount = 0;
			EnumOlpUtilSimulateGotoReturnValue eResult = EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND;
			while( m_sim.LocationsAndCommandsTraverserStack.Count > 0)
			{
                eResult = m_sim.CurrentLocationsAndCommandsTraverser.JumpAfterInstruction(m_loopAndConditionStack, regLabel, regStartBloc, regEndBloc, ref nEnteredLoop, ref nReturnStackCount, eDirection);
				if (eResult != EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND)
					break;
				m_sim.PopCurrentLocationsAndCommandsTraverser();
			}

			if( eResult == EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND )
			{
				m_sim.ReportError("SIM_GOTO_INSTRUCTION_LABEL_NOT_FOUND", sLabel);
				return EnumOlpUtilSimulationStatus.FAILURE;
			}
			else if( eResult == EnumOlpUtilSimulateGotoReturnValue.FAILURE )
			{
				// A FAILURE result means the label was found but could not be reached from here,
				// which the code reports separately from a missing label.
				m_sim.ReportError("SIM_FAILED_TO_SIMULATE_GOTO_LABEL_INSIDE_ANOTHER_BLOCK", sLabel);
                return EnumOlpUtilSimulationStatus.FAILURE;
			}

            //Check if the GOTO is intended to create a loop
            //In this case a step is added for the ground simulation to avoid getting trapped inside 
            //an infinite loop.
            //This can happen if the logic inside the loop does not contain robot instructions, which update
            //simulation time. 
            if (m_dicGotoSimulationTime.ContainsKey(sLabel) && m_dicGotoSimulationTime[sLabel] == m_sim.EngineServices.CurrentSimulationTime)
            {
                OlpUtilOnTuneEventDelegate TimeReachedCallback = null;
                ArrayList CallbackParams = null;
                // PerformActionsBeforeWaitTime may set the callback and its parameters through
                // these ref arguments, which is why they start as null. Whatever it leaves is what
                // the time-reached notification uses.
                PerformActionsBeforeWaitTime(m_sim.CurrentSimulatedLocation, EnumOlpUtilWaitTimeType.DUMMY, ref TimeReachedCallback, ref CallbackParams);
                m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.DUMMY,
                                                        TxApplication.ActiveDocument.SimulationPlayer.TimeInterval,
                                                        TimeReachedCallback,
                                                        CallbackParams);
                m_dicGotoSimulationTime[sLabel] += TxApplication.ActiveDocument.SimulationPlayer.TimeInterval;
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            else
                m_dicGotoSimulationTime[sLabel] = m_sim.EngineServices.CurrentSimulationTime;



            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

/// <summary>
/// Jumps to just before a target command, searching outward through the traverser stack as
/// SimulateGoto does. cmdTarget.Text serves both as the label in error messages and as the key for
/// the loop-time check.
/// </summary>
public EnumOlpUtilSimulationStatus SimulateGotoBefore( COlpUtilRoboticCommand cmdTarget, Regex regStartBloc, Regex regEndBloc, EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("GOTO logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            int nEnteredLoop = 0;//Must be reset for each new step and after executing a "RETRY" (non documented logical instruction)
			int nReturnStackCount = 0;
			EnumOlpUtilSimulateGotoReturnValue eResult = EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND;
			while( m_sim.LocationsAndCommandsTraverserStack.Count > 0)
			{
                // A target with no TxCommand is matched by its text, escaped so that regex symbols
                // in the text are matched literally rather than read as a pattern.
                if (cmdTarget.TxCommand == null)//It's a string only not a real command
                {
                    eResult = m_sim.CurrentLocationsAndCommandsTraverser.JumpBeforeInstruction(m_loopAndConditionStack, new Regex(Regex.Escape(cmdTarget.Text)), regStartBloc, regEndBloc, ref nEnteredLoop, ref nReturnStackCount, eDirection);
                }
                else
                    eResult = m_sim.CurrentLocationsAndCommandsTraverser.JumpBeforeInstruction(m_loopAndConditionStack, cmdTarget.TxCommand, regStartBloc, regEndBloc, ref nEnteredLoop, ref nReturnStackCount, eDirection);
				if (eResult != EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND)
					break;
				m_sim.PopCurrentLocationsAndCommandsTraverser();
			}

			if( eResult == EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND )
			{
                // Error messages are prefixed with the target's parent location name, or with the
                // current operation's name when the parent is not a location.
                COlpUtilLocation cmdLoc = cmdTarget.ParentOperation as COlpUtilLocation;
                string strLocName = cmdLoc != null ? cmdLoc.Name : m_sim.CurrentSimulatedOperation.Name;
                m_sim.ReportError("SIM_GOTO_INSTRUCTION_LABEL_NOT_FOUND", strLocName + ": " + cmdTarget.Text);
				return EnumOlpUtilSimulationStatus.FAILURE;
			}
			else if( eResult == EnumOlpUtilSimulateGotoReturnValue.FAILURE )
			{
                COlpUtilLocation cmdLoc = cmdTarget.ParentOperation as COlpUtilLocation;
                string strLocName = cmdLoc != null ? cmdLoc.Name : m_sim.CurrentSimulatedOperation.Name;
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_GOTO_LABEL_INSIDE_ANOTHER_BLOCK", strLocName + ": " + cmdTarget.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
			}

            //Check if the GOTO is intended to create a loop
            //In this case a step is added for the ground simulation to avoid getting trapped inside 
            //an infinite loop.
            //This can happen if the logic inside the loop does not contain robot instructions, which update
            //simulation time. 
            if (m_dicGotoSimulationTime.ContainsKey(cmdTarget.Text) && m_dicGotoSimulationTime[cmdTarget.Text] == m_sim.EngineServices.CurrentSimulationTime)
            {
                OlpUtilOnTuneEventDelegate TimeReachedCallback = null;
                ArrayList CallbackParams = null;
                PerformActionsBeforeWaitTime(m_sim.CurrentSimulatedLocation, EnumOlpUtilWaitTimeType.DUMMY, ref TimeReachedCallback, ref CallbackParams);                
                // The simulation time is increased by one step to give a chance to the touch sensors (or other "waiting sensors") to take
                //their final values.
                m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.DUMMY,
                                                        TxApplication.ActiveDocument.SimulationPlayer.TimeInterval,
                                                        TimeReachedCallback,
                                                        CallbackParams);
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }
            else
                m_dicGotoSimulationTime[cmdTarget.Text] = m_sim.EngineServices.CurrentSimulationTime;

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //**************************
        public EnumOlpUtilSimulationStatus SimulateGotoBefore(COlpUtilLocation loc)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("GOTO logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
			// The result starts as FAILURE, so with an empty traverser stack the location is
			// reported as not found. Any result other than OK, not just LOCATION_NOT_FOUND, ends
			// in the same error.
			EnumOlpUtilSimulateGotoReturnValue eResult = EnumOlpUtilSimulateGotoReturnValue.FAILURE;
			while( m_sim.LocationsAndCommandsTraverserStack.Count > 0)
			{
				// Each traverser is asked in turn to position itself before loc, and traversers
				// that do not contain it are popped until one does.
				eResult = m_sim.CurrentLocationsAndCommandsTraverser.JumpBeforeLocation(loc);
				if (eResult != EnumOlpUtilSimulateGotoReturnValue.LOCATION_NOT_FOUND)
					break;
				m_sim.PopCurrentLocationsAndCommandsTraverser();
			}

			if( eResult != EnumOlpUtilSimulateGotoReturnValue.OK)
			{
                m_sim.ReportError("SIM_GOTO_LOCATION_NOT_FOUND", loc.Name);
                return EnumOlpUtilSimulationStatus.FAILURE;
			}

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        //**************************
        public EnumOlpUtilSimulationStatus SimulateGotoAfter(COlpUtilLocation loc)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("GOTO logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
			// Mirrors SimulateGotoBefore(loc), but uses JumpAfterLocation, so execution goes on
			// after the location instead of re-running it.
			EnumOlpUtilSimulateGotoReturnValue eResult = EnumOlpUtilSimulateGotoReturnValue.FAILURE;
			while( m_sim.LocationsAndCommandsTraverserStack.Count > 0)
			{
				eResult = m_sim.CurrentLocationsAndCommandsTraverser.JumpAfterLocation(loc);
				if (eResult != EnumOlpUtilSimulateGotoReturnValue.LOCATION_NOT_FOUND)
					break;
				m_sim.PopCurrentLocationsAndCommandsTraverser();
			}

			if( eResult != EnumOlpUtilSimulateGotoReturnValue.OK)
			{
                m_sim.ReportError("SIM_GOTO_LOCATION_NOT_FOUND", loc.Name);
                return EnumOlpUtilSimulationStatus.FAILURE;
			}

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        //*************************************

        //*************************************
        public bool IsActiveGunAServoGun(COlpUtilLocation loc)
        {
            // Returns true only when GetActiveGunType for loc reports SERVO_GUN.
            if (GetActiveGunType(loc) == EnumOlpUtilGunType.SERVO_GUN)
                return true;
            
            return false;
        }


        //*************************************

        public bool EvaluateConditionExpression(string expression)
        {
            // The expression is first evaluated as arithmetic and the decimal result is then
            // turned into a bool by DecimalToBool.
            return COlpUtilMisc.DecimalToBool( EvaluateArithmeticExpression(expression) );
        }

        public string EvaluateStringExpression(string sExpr, out bool bSuccess)
        {
            // Each pass rewrites the first concatenation that the regex matches: groups 1 and 2
            // are joined inside one pair of quotes and group 3 follows unchanged. Passes repeat
            // until nothing matches, so a chain of several concatenations collapses one join at a
            // time.
            Match match = C_REGEX_STRING_PLUS.Match(sExpr);
            while(match != null && match.Success)
            {
                sExpr = "\"" + match.Groups[1].Value + match.Groups[2].Value + "\"" + match.Groups[3].Value;
                match = C_REGEX_STRING_PLUS.Match(sExpr);
            }

            int nLen = sExpr.Length;
            // Success requires at least two characters with a quote at both ends. The returned
            // text has all leading and trailing quote characters trimmed, whether or not the check
            // succeeded.
            bSuccess = (nLen >= 2 && sExpr[0] == '"' && sExpr[nLen - 1] == '"');
            return sExpr.Trim(new char[] { '"' });
        }

        /*! \brief	Evaluates an arithmetic expression according to the values of the robot/cell variables
         *          and attached tools frames.
         *          The supported operators are: +, -, *, /, div, mod, sqrt, (, ).
         *          
         * This function is a simple call to
         * EvaluateArithmeticExpression( const string& expression, out bool& bSuccess ) where the out param
         * is ignored.
         * 
         * \param	expression	The expression to evaluate.
         * 
         * \return	The expression value is returned.
         */
        public decimal EvaluateArithmeticExpression(string expression)
        {
            bool bSuccess;
            // The success flag is discarded, so a failed evaluation returns the failure value to
            // the caller unchecked.
            return EvaluateArithmeticExpression( expression, out bSuccess );
        }

        /// <summary>
        /// Removes one outer pair of parentheses only when the opening parenthesis is closed by the
        /// last character. "(a+b)" closes at index 4 of 5 and becomes "a+b", but "(a)+(b)" closes
        /// at index 2, so it is returned unchanged.
        /// </summary>
        private string RemoveExternalParenth(string sExpr)
        {
            if( sExpr == "" )return sExpr;
            if( sExpr[0] == '(' )
            {
                int nParenthCount = 1;
                int len = sExpr.Length;
                int i;
                for( i=1; i<len; ++i )
                {
                    if(sExpr[i] == '(')
                        ++nParenthCount;
                    else if( sExpr[i] == ')' )
                    {
                        if( --nParenthCount == 0 )
                            break;
                    }
                }
                
                // If the parentheses never balance, the loop runs to i == len, which is not len -
                // 1. So "((a)" is returned unchanged instead of being cut.
                if( i == len - 1 )
                    return sExpr.Substring(1, len - 2);
            }
            return sExpr;
        }
        
        /*! \brief	Evaluates an arithmetic expression according to the values of the robot/cell variables
         *          and attached tools frames.
         *          The supported operators are: +, -, *, /, div, mod, sqrt, (, ).
         *          
         * The function returns the operation status in the out parameter \c bSuccess.
         * 
         * \param	expression	The expression to evaluate.
         * \param [out]	bSuccess	bSuccess is set to true or false to indicate success or failure.
         * 
         * \return	The expression value is returned.
         */
        public decimal EvaluateArithmeticExpression(string expression, out bool bSuccess)
        {
            decimal nExpressionValue = m_signalsExpressionEvaluator.EvaluateArithmeticExpression(expression);
            // The evaluator reports failure through its return value. bSuccess is false only when
            // it returns -999999.270471, and that value is passed back to the caller as is.
            bSuccess = (nExpressionValue != -999999.270471m);
            return nExpressionValue;
        }
        /*! \brief	Gets the simulation variable by variable name.
         * 
         * \param	varName	Name of the variable. No new variable is defined if it is not already defined.
         *          
         * \return	The variable is returned if it is defined. Else null is returned and no changes are made.
         */
        public COlpUtilSimVariable GetSimVariable(string varName)
        {
            Dictionary<string, COlpUtilSimVariable> dicContextVariablesASCII;
            bool bIsFullControlOfArrayElementType = false;
            // Looks the name up with the flag set to true and drops both out values. Any change
            // the callee makes to the ref name stays local to this call.
            return GetSimVariable(ref varName, true, out dicContextVariablesASCII, out bIsFullControlOfArrayElementType);
        }
        //**************************
        public TxRobotExternalAxisData[] GetArrivalExternalAxesData(COlpUtilLocation loc)
        {
			// Starts from the robot's own external-axis data, then applies the previous arrival's
			// data and after that this location's data, each through UpdateExternalAxesData. The
			// result becomes the new previous arrival for the next call.
			TxRobotExternalAxisData[] RobotExtAxesPositions = loc.Robot.ExternalAxesData;
			TxRobotExternalAxisData[] LocationExtAxesPositions = loc.TxLocation.RobotExternalAxesData;

			// When the robot has no external axes, the stored previous arrival is cleared as well,
			// so an earlier robot's data is not carried into later locations.
			if( RobotExtAxesPositions == null )
			{
				m_lastArrivalExternalAxisData = null;
				return null;
			}
			UpdateExternalAxesData(ref RobotExtAxesPositions, m_lastArrivalExternalAxisData);
			UpdateExternalAxesData(ref RobotExtAxesPositions, LocationExtAxesPositions);
			m_lastArrivalExternalAxisData = RobotExtAxesPositions;
			return RobotExtAxesPositions;
        }

        public TxRobotExternalAxisData[] GetDepartureExternalAxesData(COlpUtilLocation loc)
        {
			// Goes through GetArrivalExternalAxesData, so asking for departure data also updates
			// the stored previous arrival. The location's departure-specific data is then applied
			// on top of the arrival result.
			TxRobotExternalAxisData[] RobotExtAxesPositions = GetArrivalExternalAxesData(loc);
			TxRobotExternalAxisData[] LocationExtAxesPositions = loc.TxLocation.RobotDepartureExternalAxesData;

			if( RobotExtAxesPositions == null )return null;
			UpdateExternalAxesData(ref RobotExtAxesPositions, LocationExtAxesPositions);
			return RobotExtAxesPositions;
        }

        /// <summary>
        /// Registers the signals and global variables that an expression reads as operands of the
        /// current parallel task. It does nothing without an operands handler, outside a parallel
        /// task, or once the registered operands are flagged as changed.
        /// </summary>
        protected void AddOperandsToParallelTaskOperandHandler(string expression)
        {
            if (m_sim.ParallelTaskOperandsHandler == null)return;
            if (!m_sim.IsParallelTask)return;
            if (m_sim.ParallelTaskRegisteredOperandsHaveChanged) return; 

            StringCollection signalNames = m_signalsExpressionEvaluator.GetSignalsFromExpression(expression);
            StringCollection stringListToAdd = new StringCollection();
            if (signalNames != null)
            {
                foreach (String signalName in signalNames)
                {
                    // Only names the robot system recognises as signals are registered. Each such
                    // signal found by name also gets m_sim.OnParallelTaskSignalChanged attached to
                    // its ValueChanged event.
                    if (RobotSystem.IsSignalName(signalName))
                    {
                        stringListToAdd.Add(signalName);
                        ITxPlcSignal signal = RobotSystem.GetSignalByName(signalName);
                        if (signal != null)
                        {
                            signal.ValueChanged += new TxPlcSignal_ValueChangedEventHandler(m_sim.OnParallelTaskSignalChanged);
                        }
                    }
                }
            }
            // The collected signals are registered in one call for the module where the parallel
            // task starts, and only when at least one name qualified.
            if (stringListToAdd.Count > 0)
            {
                m_sim.ParallelTaskOperandsHandler.AddSignalsAsParallelTaskOperands(m_sim.ParallelTaskStartModule, stringListToAdd);
            }

            // Global variables are registered separately from signals, and their changes go to
            // m_sim.OnParallelTaskOperandChanged instead of the signal handler.
            StringCollection varNames = m_signalsExpressionEvaluator.GetGlobalVariablesFromExpression(expression);
             if (varNames != null && varNames.Count > 0)
            {
                m_sim.ParallelTaskOperandsHandler.AddGlobalVariablesAsParallelTaskOperands(m_sim.ParallelTaskStartModule, varNames, m_sim.OnParallelTaskOperandChanged);
            }
        }
    }


}
