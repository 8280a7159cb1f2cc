/*
 * Simulates one default-controller instruction. It trims the command text and handles it only when
 * it starts with '#'. The leading hash signs are stripped, the rest is split on whitespace, and
 * the first token is upper-cased to form the command name. A single if/else chain compares that
 * name with fixed names and constants and returns the status of the matching handler, which gets
 * the location, the command, the trimmed text or the token array. If the text cannot be read, or a
 * handler throws, the error is reported through m_sim and PROCESS_NEXT_STEP is returned instead of
 * the exception propagating.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Default controller instructions executor
	/// </summary>
	public partial class COlpUtilDefaultCommandExecutor
	{
		/// <summary>
		/// Execute a command.
		/// When the command belongs to this executor, return its evaluation, otherwise return EnumOlpUtilSimulationStatus.NOT_SIMULATED.
		/// </summary>
		/// <param name="loc">location</param>
		/// <param name="command">command</param>
		/// <returns>evaluation</returns>
		public virtual EnumOlpUtilSimulationStatus Simulate(COlpUtilLocation loc, COlpUtilRoboticCommand command)
		{
			// These are declared outside both try blocks because the dispatch block needs them.
			// The first catch always returns, so the compiler treats them as definitely assigned
			// once parsing succeeds, and strCommand is also available to the second catch for its
			// error message.
			string
				strCommandName,
				strCommand;
			string[] args;

			try
			{
				// A command whose text is null is reported as a read failure and skipped with
				// PROCESS_NEXT_STEP, not passed on as NOT_SIMULATED.
				strCommand = command.Text;
				if (strCommand == null)
				{
					m_sim.ReportError("READ_INSTRUCTION_FAILED");
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
				}

				// Trimming first means leading whitespace cannot hide the '#' that the prefix test
				// below looks for.
				strCommand = strCommand.Trim();
				// All leading '#' characters are removed before splitting on whitespace runs. For
				// example, "  #Send  sig 1 " becomes the text "#Send  sig 1" and the tokens
				// ["Send", "sig", "1"], so args[0] is the command name and any later tokens are
				// its arguments.
				args = Regex.Split(strCommand.TrimStart(new char[] { '#' }).Trim(), @"\s+");
				// Without a leading '#', the line is not a default instruction; the tokens already
				// computed are then simply discarded.
				if (!strCommand.StartsWith("#") || args.Length < 1)
					return EnumOlpUtilSimulationStatus.NOT_SIMULATED;

				// The invariant upper-casing makes name matching case-insensitive and independent
				// of the current culture, so "#movej" and "#MoveJ" both dispatch as "MOVEJ".
				strCommandName = args[0].ToUpperInvariant();
			}
			catch
			{
				// Any exception while reading or splitting the text is handled like null text: it
				// is reported and the step is skipped.
				m_sim.ReportError("READ_INSTRUCTION_FAILED");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			try
			{
				// Each branch compares the upper-cased name exactly. Branch order only matters for
				// the prefix families in the final else, which are reached only by names not
				// matched here.
				if (strCommandName == "ABORT")
				{
					// ABORT receives the trimmed text rather than the command object.
					return SimulateAbort(loc, strCommand);
				}
				else if (strCommandName == "ATTACH")
				{
					return SimulateAttach(loc, command);
				}
				else if (strCommandName == "BLANK")
				{
					return SimulateBlank(loc, command);
				}
				else if (strCommandName == "BLANKMFG")
					return SimulateBlankMfg(loc);
				else if (strCommandName == "BLANKPATH")
					return SimulateBlankPath(loc, args);
				else if (strCommandName == "CALLASYNCOPERATION")
					return SimulateCallAsyncOperation(command);
				else if (strCommandName == "CALLRPSOPERATION")
					return SimulateCallRPSOperation(command);
				else if (strCommandName == "CALLPATH")
					return SimulateCallPath(command);
				else if (strCommandName == "CALLPROG")
					return SimulateCallProg(command);
				else if (strCommandName == "CALLTOOLPATH")
					return SimulateCallToolPath(command);
				else if (strCommandName == "CHANGEBRUSH")
				{
					return SimulateChangeBrush(loc, command);
				}
				else if (strCommandName == "CLOSEPAINTGUN")
					return SimulateClosePaintGun(loc);
				else if (strCommandName == "DESTINATION")
					return SimulateDestination(loc, command, args);
				else if (strCommandName == "DETACH")
				{
					return SimulateDetach(loc, command);
				}
				else if (strCommandName == "DISPLAY")
				{
					return SimulateDisplay(loc, command);
				}
				else if (strCommandName == "DISPLAYMFG")
					return SimulateDisplayMfg(loc);
				else if (strCommandName == "DISPLAYPATH")
					return SimulateDisplayPath(loc, args);

				else if (strCommandName == "DRIVE")
				{
					// The device pose name is parsed out of the trimmed text. If it cannot be
					// parsed, FAILURE is returned, not the NOT_SIMULATED or PROCESS_NEXT_STEP used
					// by the syntax checks elsewhere; WAITDEVICE and JUMPDEVICE follow the same
					// pattern.
					string strDevicePoseName = COlpUtilMisc.GetDestinationPoseNameFromSimulationCommand(strCommand);

					if (strDevicePoseName == null)
						return EnumOlpUtilSimulationStatus.FAILURE;
					// The SYNCH and ASYNCH device commands that follow share one handler each and
					// differ only in the boolean passed, which is true for the synchronous form.
					return SimulateDriveDevice(loc, strDevicePoseName);
				}
				else if (strCommandName == "DRIVEDEVICESSYNCH")
					return SimulateDriveDevices(loc, true, command, args);
				else if (strCommandName == "DRIVEDEVICESASYNCH")
					return SimulateDriveDevices(loc, false, command, args);
				else if (strCommandName == "DRIVEDEVICETOVALUESSYNCH")
					return SimulateDriveDeviceJoints(loc, true, command, args);
				else if (strCommandName == "DRIVEDEVICETOVALUESASYNCH")
					return SimulateDriveDeviceJoints(loc, false, command, args);
				else if (strCommandName == "ERROR")
				{
					return SimulateError(command);
				}

				else if (strCommandName == "EXITCYCLE")
					return SimulateProgramExit(loc, strCommand, C_REGEX_STARTBLOCK, C_REGEX_ENDBLOCK);

				else if (strCommandName == "FORCEFULLARRIVAL")
					return SimulateForceFullArrival();

				else if (strCommandName == "GETINTROBOTSTUDYPARAM")
					return SimulateGetIntRobotStudyParam(loc, command, args);
				else if (strCommandName == "GETOPERATIONFIRSTLOCATION")
					return SimulateGetOperationFirstLocation(loc, command, args);
				else if (strCommandName == "GETOPERATIONLASTLOCATION")
					return SimulateGetOperationLastLocation(loc, command, args);
				else if (strCommandName == "GETRCSDATA")
					return SimulateGetRcsData(loc, command, args);
				else if (strCommandName == "GRIP")
				{
					return SimulateGrip(loc, command);
				}
				else if (strCommandName == "GUNTOSTATE")
				{
					// In AutoTeach mode, or when the robot system's skip-weld option is set, the
					// gun state change is skipped entirely and the step counts as processed.
					if (m_sim.AutoTeach || m_sim.RobotSystem.SimOptionSkipWeldSimulation)
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					return SimulateGunToState(loc);
				}

				else if (strCommandName == "ISVALIDROBOTICOPERATION")
					return SimulateIsValidRoboticOperation(loc, command, args);
				else if (strCommandName == "ISVALIDROBOTICPROGRAM")
					return SimulateIsValidRoboticProgram(loc, command, args);
				else if (strCommandName == "ISVALIDROBOTMODULEPROCEDURE")
					return SimulateIsValidRobotModuleProcedure(loc, command, args);
				else if (strCommandName == "ISVALIDROBOTINPUTSIGNAL")
					return SimulateIsValidRobotInputSignal(loc, command, args);
				else if (strCommandName == "ISVALIDROBOTOUTPUTSIGNAL")
					return SimulateIsValidRobotOutputSignal(loc, command, args);
				else if (strCommandName == "ISVALIDVARIABLE")
					return SimulateIsValidVariable(loc, command, args);

				else if (strCommandName == "JUMPCONVEYOR")
				{
					return SimulateJumpConveyor(loc, strCommand);
				}
				else if (strCommandName == "JUMPDEVICE")
				{
					string strDevicePoseName = COlpUtilMisc.GetDestinationPoseNameFromSimulationCommand(strCommand);

					if (strDevicePoseName == null)
						return EnumOlpUtilSimulationStatus.FAILURE;
					return SimulateJumpDevice(loc, strDevicePoseName);
				}
				else if (strCommandName == "JUMPDEVICEJOINTS")
				{
					return SimulateJumpDeviceJoints(loc, command, args);
				}
				else if (strCommandName == "MACRO")
				{
					// MACRO needs a macro name token. A bare "#Macro" returns FAILURE, and any
					// tokens after the name are ignored.
					if (args.Length < 2)
						return EnumOlpUtilSimulationStatus.FAILURE;
					return SimulateCallMacro(args[1]);
				}
				else if (strCommandName == "MODIFYRCSDATA")
					return SimulateModifyRcsData(loc, command, args);
				else if (strCommandName == "MOUNT")
				{
					return SimulateMount(loc, command);
				}
				else if ((strCommandName == "MOVE") || (strCommandName == "MOVEJ") || (strCommandName == "MOVEL") || (strCommandName == "MOVEC"))
				{
					// The plain, joint, linear and circular move variants all share one handler,
					// which receives the whole command object rather than the tokens; the RELBASE,
					// RELTOOL and RELFRAME groups below are handled the same way.
					return SimulateMove(loc, command);
				}
				else if ((strCommandName == "MOVERELBASE") || (strCommandName == "MOVEJRELBASE") || (strCommandName == "MOVELRELBASE") || (strCommandName == "MOVECRELBASE"))
				{
					return SimulateMoveRelBase(loc, command);
				}
				else if ((strCommandName == "MOVERELTOOL") || (strCommandName == "MOVEJRELTOOL") || (strCommandName == "MOVELRELTOOL") || (strCommandName == "MOVECRELTOOL"))
				{
					return SimulateMoveRelTool(loc, command);
				}
				else if ((strCommandName == "MOVERELFRAME") || (strCommandName == "MOVEJRELFRAME") || (strCommandName == "MOVELRELFRAME") || (strCommandName == "MOVECRELFRAME"))
				{
					return SimulateMoveRelFrame(loc, command);
				}
				else if (strCommandName == "MOVEWITHASGSTUDDYNAMICTCP")
				{
					return SimulateMoveWithAsgStudDynamicTcp(loc, command);
				}
				else if (strCommandName == "NOTE")
					return SimulateNote(command);
				else if (strCommandName == "NOTIFYMOVINGTOTARGETENDED")
				{
					// When there is no location, the notification is skipped and the step is
					// treated as processed.
					if (loc == null)
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					return SimulateNotifyMovingToTargetEnded(loc, command);
				}
				else if (strCommandName == "NOTIFYPROCESSINGTARGETENDED")
				{
					if (loc == null)
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					return SimulateNotifyProcessingTargetEnded(loc, command);
				}
				else if (strCommandName == "NOTIFYPROCESSINGOPERATIONCOMMANDSENDED")
					return SimulateNotifyProcessingOperationCommandsEnded(loc, command);
				else if (strCommandName == "NOTIFYSUBOPERATIONEXECUTIONSTARTED")
					return SimulateNotifySubOperationExecutionStarted(loc, command);
				else if (strCommandName == "NOTIFYSUBOPERATIONEXECUTIONENDED")
					return SimulateNotifySubOperationExecutionEnded(loc, command);
				else if (strCommandName == "NOTIFYCALLPATHEXECUTIONSTARTED")
					return SimulateNotifyCallPathExecutionStarted(loc, command);
				else if (strCommandName == "NOTIFYCALLPATHEXECUTIONENDED")
					return SimulateNotifyCallPathExecutionEnded(loc, command);
				else if (strCommandName == "NOTIFYCALLPROGEXECUTIONSTARTED")
					return SimulateNotifyCallProgExecutionStarted(loc, command);
				else if (strCommandName == "NOTIFYCALLPROGEXECUTIONENDED")
					return SimulateNotifyCallProgExecutionEnded(loc, command);
				else if (strCommandName == "NOTIFYCALLMACROEXECUTIONSTARTED")
					return SimulateNotifyCallMacroExecutionStarted(loc, command);
				else if (strCommandName == "NOTIFYCALLMACROEXECUTIONENDED")
					return SimulateNotifyCallMacroExecutionEnded(loc, command);
				else if (strCommandName == "NOTIFYCALLFUNCTIONEXECUTIONSTARTED")
					return SimulateNotifyCallFunctionExecutionStarted(loc, args[1], args[2]);
				else if (strCommandName == "NOTIFYCALLFUNCTIONEXECUTIONENDED")
					return SimulateNotifyCallFunctionExecutionEnded(loc, args[1], args[2]);

				else if (strCommandName == "OPENPAINTGUN")
					return SimulateOpenPaintGun(loc);

				else if (strCommandName == "PULSE")
				{
					string strSignalName;
					decimal dValue;

					// GetSignalData fills the signal name and a decimal value. A failed read, or a
					// value equal to the constant compared here, is reported as an internal error
					// and returns NOT_SIMULATED.
					if (!GetSignalData(command, EnumOlpUtilSimCommandName.PULSE_SIGNAL, out strSignalName, out dValue) || dValue == -999999.270471m)
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}
					// The decimal value is converted to double for the handler.
					double valueOfDouble = (double)dValue;

					// PULSE always uses the double overload and passes false, unlike SEND and
					// SETSIGNAL, which choose an int overload for whole values and pass true.
					return SimulateSendPulseSignal(loc, strSignalName, valueOfDouble, false);
				}
				else if (strCommandName == "RELEASE")
				{
					return SimulateRelease(loc, command);
				}
				else if (strCommandName == "RELOCATEOBJ")
					return SimulateRelocateObj(strCommand, args);
				else if (strCommandName == "RELOCATELOCATIONABSOLUTEPOSITION")
					return SimulateRelocateLocationAbsolutePosition(strCommand, args);
				else if (strCommandName == "RELOCATELOCATIONRELATIVEPOSITION")
					return SimulateRelocateLocationRelativePosition(strCommand, args);
				else if (strCommandName == "RELOCATEROBOTSYSTEMFRAME")
					return SimulateRelocateRobotSystemFrame(strCommand, args);
				else if (strCommandName == "RESETMODALCONTINUOUSPROCESSSPEED")
				{
					return SimulateResetModalContinuousProcessSpeed(loc, command);
				}

				else if (strCommandName == "RRSSELECTPOINTACCURACY")
					return SimulateRrsSelectPointAccuracy(loc, command, args);
				else if (strCommandName == "RRSSETINITIALPOSITION")
					return SimulateRrsSetInitialPosition(loc);
				else if (strCommandName == "RRSSETPOINTACCURACYPARAMETER")
					return SimulateRrsSetPointAccuracyParameter(loc, command, args);

				else if (strCommandName == "SEND")
				{
					string strSignalName;
					decimal dValue;

					// SEND and SETSIGNAL differ only in the command-name enum given to
					// GetSignalData; both end in the same SimulateSendSignal calls.
					if (!GetSignalData(command, EnumOlpUtilSimCommandName.SEND_SIGNAL, out strSignalName, out dValue) || dValue == -999999.270471m)
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}

					double valueOfDouble = (double)dValue;

					// A whole value takes the int overload, so 1.0 is sent as 1, while 0.5 takes
					// the double overload. The int cast is therefore reached only when it loses
					// nothing.
					if (COlpUtilMisc.IsInteger(valueOfDouble))
						return SimulateSendSignal(loc, strSignalName, (int)valueOfDouble, true);
					else
						return SimulateSendSignal(loc, strSignalName, valueOfDouble, true);
				}
				else if (strCommandName == "SETGUNCLOSEPOSE")
					return SimulateSetGunClosePose(loc, command, args);
				else if (strCommandName == "SETMODALCONTINUOUSPROCESSSPEED")
					return SimulateSetModalContinuousProcessSpeed(loc, command, args);
				else if (strCommandName == "SETSIGNAL")
				{
					string strSignalName;
					decimal dValue;

					if (!GetSignalData(command, EnumOlpUtilSimCommandName.SET_SIGNAL, out strSignalName, out dValue) || dValue == -999999.270471m)
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}
					double valueOfDouble = (double)dValue;

					// Same int/double split as SEND: a value of 3 goes through the int overload, a
					// value of 2.5 through the double overload.
					if (COlpUtilMisc.IsInteger(valueOfDouble))
						return SimulateSendSignal(loc, strSignalName, (int)valueOfDouble, true);
					else
						return SimulateSendSignal(loc, strSignalName, valueOfDouble, true);
				}
				else if (strCommandName == "SETINTROBOTSTUDYPARAM")
					return SimulateSetIntRobotStudyParam(loc, command, args);
				else if (strCommandName == "SETDATAVARIABLE")
				{
					// Exactly three tokens are required: name, data name and value. Because
					// splitting is on whitespace, a value containing spaces produces more tokens
					// and is rejected as a syntax error.
					if (args.Length != 3)
					{
						m_sim.ReportInternalError("Syntax error on SetDataVariable default instruction : {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}

					string strDataName = args[1];
					// Variables are substituted into the value before it is assigned.
					string strValue = ReplaceVariables(args[2]);

					// Trim removes every leading and trailing double quote, so "\"abc\"" is stored
					// as abc.
					return SimulateDataNameVariableAssignation(strDataName, strValue.Trim(new char[] { '"' }));

				}
				else if (strCommandName == "SETVARIABLE")
				{
					// At least a variable name and one value token are required.
					if (args.Length <= 2)
					{
						m_sim.ReportInternalError("Syntax error on SetVariable default instruction: {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}

					string strVariableName = args[1];
					string strValue = args[2];
					// Tokens from the third onward are rejoined with single spaces, so whitespace
					// runs collapse: "#SetVariable x a   +  b" assigns the text "a + b". Unlike
					// SETDATAVARIABLE, no variable substitution is done here.
					for (int i = 3; i < args.Length; i++)
						strValue = strValue + " " + args[i];

					return SimulateVariableAssignation(strVariableName, strValue);
				}
				else if (strCommandName == "STARTMOVE")
				{
					return SimulateStartMove(loc);
				}
				else if (strCommandName == "FORMATDATAVARIABLE")
				{
					// At least four tokens are required: name, data name, pattern and one or more
					// format arguments.
					if (args.Length <= 3)
					{
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}

					string strDataName = args[1];
					string strPattern = args[2];
					List<string> args2 = new List<string>();
					// Every token after the pattern becomes one format argument. For example,
					// "#FormatDataVariable d p a b" yields the arguments ["a", "b"].
					for (int i = 3; i < args.Length; i++)
						args2.Add(args[i]);

					EnumOlpUtilSimulationStatus enuRetVal = SimulateFormatDataVariable(strDataName, strPattern, args2);
					// Only a NOT_SIMULATED result from the handler is also reported as a syntax
					// error; every status, including that one, is returned unchanged.
					if (enuRetVal == EnumOlpUtilSimulationStatus.NOT_SIMULATED)
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);

					return enuRetVal;
				}
				else if (strCommandName == "TCPTRACKER")
					return SimulateTCPTracker(loc, command);
				else if (strCommandName == "TRANSFORMATIONINIT")
					return SimulateTransformationInit(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONINITFROMLOCATIONABSOLUTEPOSITION")
					return SimulateTransformationInitFromLocationAbsolutePosition(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONINITFROMLOCATIONRELATIVEPOSITION")
					return SimulateTransformationInitFromLocationRelativePosition(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONINITFROMOBJ")
					return SimulateTransformationInitFromObj(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONINITFROMROBOTSYSTEMFRAME")
					return SimulateTransformationInitFromRobotSystemFrame(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONINV")
					return SimulateTransformationInv(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONMULT")
					return SimulateTransformationMult(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONMULTVEC")
					return SimulateTransformationMultVec(strCommand, args);
				else if (strCommandName == "TRANSFORMATIONREL")
					return SimulateTransformationRel(strCommand, args);

				else if (strCommandName == "UNMOUNT")
				{
					return SimulateUnMount(loc, command);
				}
				else if (strCommandName == "VECTORADD")
					return SimulateVectorAdd(strCommand, args);
				else if (strCommandName == "VECTORCROSSPROD")
					return SimulateVectorCrossProd(strCommand, args);
				else if (strCommandName == "VECTORDOTPROD")
					return SimulateVectorDotProd(strCommand, args);
				else if (strCommandName == "VECTORINIT")
					return SimulateVectorInit(strCommand, args);
				else if (strCommandName == "VECTORINITFROMTRANSFORMATIONCOLUMN")
					return SimulateVectorInitFromTransformationColumn(strCommand, args);
				else if (strCommandName == "VECTORINITFROMTRANSFORMATIONROTATION")
					return SimulateVectorInitFromTransformationRotation(strCommand, args);
				else if (strCommandName == "VECTORNORMALIZE")
					return SimulateVectorNormalize(strCommand, args);
				else if (strCommandName == "VECTORSCALE")
					return SimulateVectorScale(strCommand, args);
				else if (strCommandName == "VECTORSUB")
					return SimulateVectorSub(strCommand, args);

				else if (strCommandName == "WAITDEVICE")
				{
					// The same pose-name extraction as DRIVE; an unparseable name gives FAILURE.
					string strDevicePoseName = COlpUtilMisc.GetDestinationPoseNameFromSimulationCommand(strCommand);

					if (strDevicePoseName == null)
						return EnumOlpUtilSimulationStatus.FAILURE;
					return SimulateWaitDevice(loc, strDevicePoseName);
				}
				else if (strCommandName == "WAITREACHED")
				{
					return SimulateWaitReached(loc);
				}
				else if (strCommandName == "WAITSIGNAL")
				{
					string strSignalName;
					decimal dValue;

					// Unlike SEND, SETSIGNAL and PULSE, the value read here is not compared with
					// the constant; only a failed read is rejected.
					if (!GetSignalData(command, EnumOlpUtilSimCommandName.WAIT_SIGNAL, out strSignalName, out dValue))
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}
					double valueOfDouble = (double)dValue;

					// Whole values again take the int overload; the two nulls and the trailing
					// true are passed the same way for both overloads.
					if (COlpUtilMisc.IsInteger(valueOfDouble))
						return SimulateWaitSignal(loc, strSignalName, (int)valueOfDouble, null, null, true);
					else
						return SimulateWaitSignal(loc, strSignalName, valueOfDouble, null, null, true);
				}
				else if (strCommandName == "WAITSIGNALS")
				{
					// At least one token after the name is required to form the signal statement.
					if (args.Length <= 1)
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}
					string smStatement = args[1];
					// The statement tokens are rejoined with single spaces and then have variables
					// substituted before evaluation.
					for (int i = 2; i < args.Length; i++)
						smStatement = smStatement + " " + args[i];
					smStatement = ReplaceVariables(smStatement);
					// WAITSIGNALS passes true as the third argument, where WAITSIGNALSFLYBY passes
					// false; the rest of the call is identical.
					return SimulateWaitSignals(loc, smStatement, true, null, null, true);
				}

				else if (strCommandName == "WAITSIGNALSFLYBY")
				{
					if (args.Length <= 1)
					{
						m_sim.ReportInternalError("Failed to get signal name and value from command {0}", strCommand);
						return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
					}
					// Same statement rebuilding as WAITSIGNALS: join the tokens, then substitute
					// variables.
					string smStatement = args[1];
					for (int i = 2; i < args.Length; i++)
						smStatement = smStatement + " " + args[i];
					smStatement = ReplaceVariables(smStatement);
					return SimulateWaitSignals(loc, smStatement, false, null, null, true);
				}

				else if (strCommandName == "WAITTIME")
				{
					// The wait time is an arithmetic expression rebuilt from the tokens, so
					// "#WaitTime 0.5 * 2" becomes "0.5 * 2".
					string smStatement = args[1];
					for (int i = 2; i < args.Length; i++)
						smStatement = smStatement + " " + args[i];
					// Variables are substituted, the result is evaluated and converted to double;
					// for the example above, the wait is 1.
					double dTime = (double)EvaluateArithmeticExpression(ReplaceVariables(smStatement));

					return SimulateWaitTime(loc, dTime, true, null, null);
				}
				else if (strCommandName == "WARNING")
					return SimulateWarning(command);
				else if (strCommandName == "WELD")
				{
					// Welding is skipped under the same AutoTeach or skip-weld conditions as
					// GUNTOSTATE.
					if (m_sim.AutoTeach || m_sim.RobotSystem.SimOptionSkipWeldSimulation)
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					return SimulateWeld(loc);
				}
				else if (strCommandName == "CONNECT")
				{
					return SimulateConnect(loc, command, args);
				}
				else if (strCommandName == "DISCONNECT")
				{
					return SimulateDisconnect(loc, command, args);
				}
				else if (strCommandName == "OPENFILE")
				{
					return SimulateOpenFile(command);
				}
				else if (strCommandName == "CLOSEFILE")
				{
					return SimulateCloseFile(command);
				}
				else if (strCommandName == "WRITELINE")
				{
					return SimulateWriteLineInFile(command);
				}
				else if (strCommandName == C_STR_IF_CMD)
				{
					// The IF regex is matched against the whole trimmed text, and group 1 holds
					// the condition. A failed match reports a syntax error and falls through to
					// the PROCESS_NEXT_STEP at the end of the method.
					Match mch = COlpUtilIfConditionInfo.C_REGEX_IF_THEN.Match(strCommand);
					if (mch != null && mch.Success)
					{
						string smCondition = mch.Groups[1].Value.Trim();
						COlpUtilIfConditionInfo ici = new COlpUtilIfConditionInfo(m_sim);

						// Only the condition text is handed over; it is not evaluated here.
						return SimulateIf(ici, smCondition);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_ELSIF_CMD)
				{
					Match mch = COlpUtilIfConditionInfo.C_REGEX_ELSIF_THEN.Match(strCommand);
					// The ELSIF condition is read from group 1 of its own regex and passed to
					// SimulateElseIf as plain text.
					if (mch != null && mch.Success)
					{
						string smCondition = mch.Groups[1].Value.Trim();
						COlpUtilIfConditionInfo ici = new COlpUtilIfConditionInfo(m_sim);
						return SimulateElseIf(smCondition);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_ELSE_CMD)
				{
					return SimulateElse();
				}

				else if (strCommandName == C_STR_ENDIF_CMD)
				{
					return SimulateEndIf();
				}

				else if (strCommandName == C_STR_FOR_CMD)
				{
					// In the FOR regex, group 1 is the loop variable, groups 2 and 3 are the
					// initial and final expressions, and group 5 is the optional step.
					Match mch = COlpUtilForLoopInfo.C_REGEX_FOR.Match(strCommand);
					if (mch != null && mch.Success)
					{
						string smVariableName = mch.Groups[1].Value.Trim();
						// Each bound has variables substituted, is evaluated, and is then
						// truncated toward zero by the int cast; an expression evaluating to 2.7
						// gives 2.
						int nInitialValue = (int)EvaluateArithmeticExpression(ReplaceVariables(mch.Groups[2].Value.Trim()));
						int nFinalValue = (int)EvaluateArithmeticExpression(ReplaceVariables(mch.Groups[3].Value.Trim()));
						// When group 5 is empty, the loop steps by 1.
						int nStepValue = 1;
						if (mch.Groups[5].Value != string.Empty)
							nStepValue = (int)EvaluateArithmeticExpression(ReplaceVariables(mch.Groups[5].Value.Trim()));

						// The loop info receives the evaluated integers, so the bounds are fixed
						// when FOR is reached.
						COlpUtilForLoopInfo fli = new COlpUtilForLoopInfo(m_sim, smVariableName, nInitialValue, nFinalValue, nStepValue);

						return SimulateForLoop(fli);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_ENDFOR_CMD)
				{
					return SimulateEndForLoop();
				}

				else if (strCommandName == C_STR_WHILE_CMD)
				{
					// The WHILE condition in group 1 is stored unevaluated in the loop info.
					Match mch = COlpUtilWhileLoopInfo.C_REGEX_WHILE.Match(strCommand);
					if (mch != null && mch.Success)
					{
						string smCondition = mch.Groups[1].Value.Trim();
						COlpUtilWhileLoopInfo wli = new COlpUtilWhileLoopInfo(m_sim, smCondition);

						return SimulateWhileLoop(wli);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_ENDWHILE_CMD)
				{
					return SimulateEndWhileLoop();
				}

				else if (strCommandName == C_STR_BREAK_CMD)
				{
					return SimulateBreakLoop();
				}

				else if (strCommandName == C_STR_SWITCH_CMD)
				{
					Match mch = COlpUtilSwitchConditionInfo.C_REGEX_SWITCH.Match(strCommand);
					if (mch != null && mch.Success)
					{
						string smExpression = mch.Groups[1].Value.Trim();
						// The SWITCH expression is stored as text in the switch info together with
						// m_sim.
						COlpUtilSwitchConditionInfo sci = new COlpUtilSwitchConditionInfo(m_sim, smExpression);
						return SimulateSwitch(sci);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_CASE_CMD)
				{
					Match mch = COlpUtilSwitchConditionInfo.C_REGEX_CASE.Match(strCommand);
					if (mch != null && mch.Success)
					{
						// The CASE values are split on commas, so "1,2" gives ["1", "2"];
						// individual elements are not trimmed here.
						string[] astrExpression = mch.Groups[1].Value.Trim().Split(',');

						return SimulateSwitchCase(astrExpression);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_DEFAULT_CMD)
				{
					return SimulateSwitchDefault();
				}

				else if (strCommandName == C_STR_ENDSWITCH_CMD)
				{
					return SimulateEndSwitch();
				}

				else if (strCommandName == C_STR_START_PARALLEL_TASK_CMD)
				{
					// Starting a parallel task needs no action in this dispatch; only its end has
					// a handler.
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
				}

				else if (strCommandName == C_STR_END_PARALLEL_TASK_CMD)
				{
					return SimulateEndParallelTask();
				}

				else if (strCommandName == C_STR_GOTO_CMD)
				{
					// GOTO requires exactly one non-empty label token; anything else is reported
					// as a syntax error.
					if (args.Length == 2 && args[1] != string.Empty)
					{
						string strLabel = args[1];
						// The label is inserted into the label-command format pattern, and the
						// regex is built case-insensitive.
						Regex re = new Regex(string.Format(C_STR_REGEX_LABEL_CMD_FMT, strLabel), RegexOptions.IgnoreCase);
						// The label is searched for in both directions, using the same start-block
						// and end-block regexes that EXITCYCLE uses.
						return SimulateGoto(strLabel, re, COlpUtilDefaultCommandExecutor.C_REGEX_STARTBLOCK, COlpUtilDefaultCommandExecutor.C_REGEX_ENDBLOCK, EnumOlpUtilSimDirection.BOTH);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}

				else if (strCommandName == C_STR_LABEL_CMD)
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

				else if (strCommandName == "TIMER")
					return SimulateTimer(loc, strCommand);
				else if (strCommandName == "CYCLESTART")
					return SimulateCycleStart(loc);
				else if (strCommandName == "CYCLEEND")
					return SimulateCycleEnd(loc);
				else if (strCommandName == C_STR_PAUSE)
					return SimulatePause(loc, strCommand);

				else if (strCommandName == "PERFOSTART")
				{
					// PERFOSTART and PERFOSTOP use only the first argument token; extra tokens are
					// ignored, and a missing one is reported as a syntax error.
					if (args.Length >= 2)
					{
						return SimulatePerfoStart(args[1]);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}
				else if (strCommandName == "PERFOSTOP")
				{
					if (args.Length >= 2)
					{
						return SimulatePerfoStop(args[1]);
					}
					else
						m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", strCommand);
				}
				else
				{
					// Names matched by none of the exact comparisons fall into prefix families, so
					// any name beginning with MATH, STR or DIALOG reaches its handler.
					if (strCommandName.StartsWith("MATH"))
					{
						// The results of these handlers are discarded, so these families always
						// continue with the next step.
						SimulateMath(args);
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					}
					else if (strCommandName.StartsWith("STR"))
					{
						SimulateStr(args);
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					}
					else if (strCommandName.StartsWith("DIALOG"))
					{
						SimulateDialog(args);
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					}
					else if (!IsCommandCommented(strCommand))//Do not report the error if the command is just commented
						m_sim.ReportError("UNRECOGNIZED_DEFAULT_CONTROLLER_INSTRUCTION", strCommand);
					// Other unrecognized names are reported unless IsCommandCommented says the
					// line is only commented out; in both cases the step is skipped.
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
				}
			}
			catch (Exception ex)
			{
				// An exception from any handler is reported with the exception message appended to
				// the command text, and the simulation moves on to the next step.
				m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", strCommand + " " + ex.Message);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}
			// This is reached only when a control-flow, GOTO or PERFO branch has reported a syntax
			// error without returning; every other branch returns inside the chain.
			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}
	}
}
