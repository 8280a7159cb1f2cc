/*
 * Simulates robot controller commands in two phases: a first method checks arguments and resolves
 * the objects, then hands a Step2 callback plus an ArrayList of parameters to m_sim, which runs it
 * when the robot reaches or fully arrives at the location. It covers timer and cycle events,
 * performance counters, gripper release, attach, detach, mount and unmount of tools, math and
 * dialog instructions, and pneumatic gun poses. Attach, detach, mount and unmount Step2 methods
 * call the engine, then wait C_DBL_UPDATE_EXTERNALS_DELAY before the shared Step3 refreshes the
 * robot system's mounted-tools info. Performance counters persist in m_dicPerformanceCounters,
 * keyed by variable name, between start and stop calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;


namespace TxEuOlpUtil
{
	public partial class COlpUtilDefaultCommandExecutor
	{
		#region 'SimulationCommand'Step2 methods

		/// <summary>
		/// Builds a timer event from 3 or 5 parameters and sends it to the simulator. With 3
		/// parameters, index 2 holds the event's operation or location. With 5 parameters, index 2
		/// is the timer name, index 3 the display time and index 4 the operation or location. Any
		/// other count, or an empty required string, reports an error and moves on without sending
		/// an event.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateTimerStep2(COlpUtilLocation loc, ArrayList actionParams)
		{
			int iNumberOfParameters = actionParams.Count;
			int iEventInfoStatusIndex;

			if (iNumberOfParameters == 3)
			{
				iEventInfoStatusIndex = 2;
				if ((actionParams[ 0 ] as string) == "" || (actionParams[ 1 ] as string) == "")
				{
					m_sim.ReportError("SIM_TIMER_WRONG_NUMBER_OF_PARAMETERS");
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
				}
			}
			else if (iNumberOfParameters == 5)
			{
				iEventInfoStatusIndex = 4;
				if ((actionParams[ 0 ] as string) == "" || (actionParams[ 1 ] as string) == "" || (actionParams[ 3 ] as string) == "")
				{
					m_sim.ReportError("SIM_TIMER_WRONG_NUMBER_OF_PARAMETERS");
					return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
				}
			}
			else
			{
				m_sim.ReportError("SIM_TIMER_WRONG_NUMBER_OF_PARAMETERS");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			// Stays null when the last parameter is neither a robotic operation nor a location, so
			// the event is then built without an attached object.
			object coTxObject = null;
			if (actionParams[ iEventInfoStatusIndex ] is COlpUtilRoboticOperation)
			{
				coTxObject = (actionParams[ iEventInfoStatusIndex ] as COlpUtilRoboticOperation).TxOperation;
			}
			else if (actionParams[ iEventInfoStatusIndex ] is COlpUtilLocation)
			{
				coTxObject = (actionParams[ iEventInfoStatusIndex ] as COlpUtilLocation).TxLocation;
			}

			// Only "ON", compared case-insensitively, gives On; any other text, such as "off" or
			// "1", gives Off.
			TxOlpCTREventStatus eStatus = ((actionParams[ 1 ] as string).ToUpperInvariant() == "ON") ? TxOlpCTREventStatus.On : TxOlpCTREventStatus.Off;
			TxOlpCTRTimerEventInfo EV;
			if (iNumberOfParameters == 5)
			{
				string sTimerName = actionParams[ 2 ] as string;
				int iDisplayTime = (int)actionParams[ 3 ];
				EV = new TxOlpCTRTimerEventInfo(actionParams[ 0 ] as string, eStatus, coTxObject, GetActiveRobot(loc).TxRobot, iDisplayTime, sTimerName, 0.0);
			}
			else
			{
				// The three-parameter form has no name or display time, so it uses a display time
				// of 5 and an empty timer name.
				EV = new TxOlpCTRTimerEventInfo(actionParams[ 0 ] as string, eStatus, coTxObject, GetActiveRobot(loc).TxRobot, 5, "", 0.0);
			}

			m_sim.NotifySimulationEvent(EV);

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		EnumOlpUtilSimulationStatus SimulateCycleStart(COlpUtilLocation loc)
		{
			// No extra parameters are needed, so the cycle-start event is only deferred until the
			// location is reached.
			return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateCycleStartStep2), null);
		}
		EnumOlpUtilSimulationStatus SimulateCycleStartStep2(COlpUtilLocation loc, ArrayList actionParams)
		{
			TxOlpCTRCycleEventInfo EV;
			// Cycle start and cycle end differ only in the status sent: On here, Off in
			// SimulateCycleEndStep2.
			EV = new TxOlpCTRCycleEventInfo(TxOlpCTREventStatus.On, GetActiveRobot(loc).TxRobot);
			m_sim.NotifySimulationEvent(EV);

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		EnumOlpUtilSimulationStatus SimulateCycleEnd(COlpUtilLocation loc)
		{
			return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateCycleEndStep2), null);
		}
		EnumOlpUtilSimulationStatus SimulateCycleEndStep2(COlpUtilLocation loc, ArrayList actionParams)
		{
			TxOlpCTRCycleEventInfo EV;
			EV = new TxOlpCTRCycleEventInfo(TxOlpCTREventStatus.Off, GetActiveRobot(loc).TxRobot);
			m_sim.NotifySimulationEvent(EV);

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// Reuses the counter stored under sCountVar, or creates and stores one on first use, so
		/// calling start again restarts the same counter instead of adding a duplicate key.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulatePerfoStart(string sCountVar)
		{
			COlpUtilPerformance perf;
			if (m_dicPerformanceCounters.ContainsKey(sCountVar))
			{
				perf = m_dicPerformanceCounters[sCountVar];
			}
			else
			{
				perf = new COlpUtilPerformance();
				m_dicPerformanceCounters.Add(sCountVar, perf);
			}
			perf.Start();

			// Resets the program variable of the same name to 0 when timing starts;
			// SimulatePerfoStop later overwrites it with the measured duration.
			SimulateDecimalVariableAssignation(sCountVar, 0);

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// A stop for a name that was never started reports an error and leaves the variable
		/// unchanged.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulatePerfoStop(string sCountVar)
		{
			COlpUtilPerformance perf;
			if (m_dicPerformanceCounters.ContainsKey(sCountVar))
			{
				perf = m_dicPerformanceCounters[sCountVar];
			}
			else
			{
				m_sim.ReportError("SIM_FAILED_TO_SIMULATE_PERFO_STOP_COUNTER_NOT_DEFINED", sCountVar);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}
			perf.Stop();

			// Converts the counter's Duration to decimal and stores it in the variable named by
			// sCountVar.
			SimulateDecimalVariableAssignation(sCountVar, (decimal)perf.Duration);

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// Finds the gripping frame to release, then defers the release until the robot has fully
		/// arrived at loc.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateRelease(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
		{
			TxFrame gripperFrame = null;

			// A composite command carries the frame object itself as element 1, so no name lookup
			// is needed.
			if (controllerCommand.IsComposite)
			{
				gripperFrame = controllerCommand.GetObjectElement(1) as TxFrame;
			}
			else
			{
				String sText = controllerCommand.Text;
				// Splits the command text on runs of whitespace; token 2 is the frame name. For
				// example, "X Y GF1" gives asParam[2] = "GF1".
				String[] asParam = Regex.Split(sText, @"\s+");
				if (asParam.Length >= 3)
				{
					string sGripperFrameID = asParam[ 2 ];
					TxGripper gripper = null;
					// Failing to get the active gripper is not fatal; the code then searches the
					// whole cell for the frame name.
					try 
					{ 
						gripper = GetActiveGripper(loc); 
					}
					catch
					{
						gripper = null;
					}

					if (gripper != null)
					{
						gripperFrame = COlpUtilMisc.GetFrameByName(gripper, sGripperFrameID);
					}

					if (gripperFrame == null)
					{
						gripperFrame = COlpUtilMisc.GetFrameByNameInCell(sGripperFrameID);
					}
				}
			}

			if (gripperFrame != null)
			{
				ArrayList additionalParams = new ArrayList();
				additionalParams.Add(gripperFrame);
				// The frame travels to SimulateReleaseStep2 as the only entry in the list, and
				// that method checks for exactly one entry.
				return m_sim.PerformActionAfterFullArrival(loc, new OlpUtilOnLocationReachedDelegate(SimulateReleaseStep2), additionalParams);
			}

			m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RELEASE_NAME);
			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;	
		}
		EnumOlpUtilSimulationStatus SimulateReleaseStep2(COlpUtilLocation loc, ArrayList additionalParams)
		{
			// Checks that the deferred call got the list built by SimulateRelease: one entry, of
			// type TxFrame.
			if (additionalParams.Count != 1)
			{
				m_sim.ReportInternalError("SimulateReleaseStep2 : wrong number of parameters");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}
			TxFrame iframeFrame = additionalParams[0] as TxFrame;
			if (iframeFrame == null)
			{
				m_sim.ReportInternalError("SimulateReleaseStep2 : wrong params type");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			// A failed engine release is reported as a release failure, and the simulation still
			// continues with the next step.
			try
			{
				m_sim.ReportSimulationViewMessage("Releasing from gripping frame {0}", iframeFrame.Name);
				m_sim.EngineServices.ReleaseGripper(iframeFrame);
			}
			catch
			{
				m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RELEASE_NAME);
			}

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}


		/// <summary>
		/// Runs a one-argument math function on the value in asParam[2] and stores the result in
		/// the variable named by asParam[1]. The operation is read from asParam[0] after its first
		/// four characters, case-insensitively. Angles are in degrees: SIN, COS and TAN convert
		/// their input to radians, and ASIN, ACOS and ATAN convert their result back to degrees.
		/// For example, with the operation SIN and an argument of 30, sin(30°) = 0.5 is assigned to
		/// the target.
		/// </summary>
		private bool SimulateMath(String[] asParam)
		{
			// dVal starts at the same constant that later marks a failed number parse, so an unset
			// result is never mistaken for a valid one.
			double dVal = -999999.270471;
			if (asParam.Length < 2)
			{
				m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", string.Join(" ", asParam));
				return true;
			}
			// Counts the tokens after the instruction and the target; each operation expects
			// exactly one.
			int iNbParamOverSymbol = asParam.Length - 2;
			string sInstruction = asParam[ 0 ].Substring(4).ToUpperInvariant();
			string sTarget = asParam[ 1 ];
			bool bError = false;
			double dParam = 0.0;
			string sError = "SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED";

			switch (sInstruction)
			{
				case "ABS":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						// A non-numeric argument is treated as a variable expression and
						// substituted in place, so the error message shows the substituted text.
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					dVal = Math.Abs(dParam);
					break;

				case "SQRT":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					// A negative input is reported as out of range instead of producing NaN from
					// Math.Sqrt.
					if (dParam < 0)
					{
						bError = true;
						sError = "SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED_ARGUMENT_OUT_OF_RANGE";
						break;
					}
					dVal = Math.Sqrt(dParam);
					break;

				case "SIN":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					dVal = Math.Sin(COlpUtilMath.DegToRad(dParam));
					break;

				case "COS":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					dVal = Math.Cos(COlpUtilMath.DegToRad(dParam));
					break;

				case "TAN":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					dVal = Math.Tan(COlpUtilMath.DegToRad(dParam));
					break;

				case "ASIN":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					// Inputs outside [-1, 1] have no real arc-sine, so they are reported as out of
					// range.
					if (Math.Abs(dParam) > 1)
					{
						bError = true;
						sError = "SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED_ARGUMENT_OUT_OF_RANGE";
						break;
					}
					dVal = COlpUtilMath.RadToDeg(Math.Asin(dParam));
					break;

				case "ACOS":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					// The same [-1, 1] domain check applies to arc-cosine.
					if (Math.Abs(dParam) > 1)
					{
						bError = true;
						sError = "SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED_ARGUMENT_OUT_OF_RANGE";
						break;
					}
					dVal = COlpUtilMath.RadToDeg(Math.Acos(dParam));
					break;

				case "ATAN":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					if (!COlpUtilMisc.IsNumeric(asParam[ 2 ]))
					{
						asParam[ 2 ] = ReplaceVariables(asParam[ 2 ]);
					}
					dParam = COlpUtilMisc.StringToDouble(asParam[ 2 ]);
					if (dParam == -999999.270471)
					{
						bError = true;
						break;
					}
					dVal = COlpUtilMath.RadToDeg(Math.Atan(dParam));
					break;
				// An unknown operation name falls here and is reported with the generic
				// instruction-failed key.
				default:
					bError = true;
					break;
			}
			if (bError)
			{
				// Rebuilds the instruction text from the instruction, the target and every extra
				// token, so it can be shown in the error report.
				string sErrorInstruction = asParam[ 0 ] + " " + sTarget;
				for (int ii = 0; ii < iNbParamOverSymbol; ++ii)
				{
					sErrorInstruction = sErrorInstruction + " " + asParam[ ii + 2 ];
				}
				if (dParam == -999999.270471)
				{
					sError = "SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED_ARGUMENT_NOT_NUMERIC";
				}
				m_sim.ReportError(sError, sErrorInstruction);
				return false;
			}

			m_sim.ReportDebugNote("Simulate {0} => {1}", asParam[ 0 ], (sTarget + m_sMessageSymbolAssignment + COlpUtilMisc.DoubleToString(dVal)));
			// Returns true only when storing the result in the target variable reports
			// PROCESS_NEXT_STEP.
			bError = (SimulateDecimalVariableAssignation(sTarget, (decimal)dVal) == EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP);
			return bError;
		}


		/// <summary>
		/// Runs the dialog instructions DIALOGISOPEN, DIALOGGETSELECTION, DIALOGCLOSE and
		/// DIALOGCLOSEALL, using asParam[0] as the instruction and asParam[1] as the target. The
		/// query instructions write their answer as text into the target variable, and the close
		/// instructions set nothing. sError first holds the error text and later the value to
		/// assign.
		/// </summary>
		private bool SimulateDialog(String[] asParam)
		{
			String sError = "";
			if (asParam.Length < 2)
			{
				if (asParam.Length == 1)
				{
					sError = asParam[ 0 ];
				}
				m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", sError);
				return true;
			}
			int iNbParamOverSymbol = asParam.Length - 2;
			string sInstruction = asParam[ 0 ].ToUpperInvariant();
			string sTarget = asParam[ 1 ];
			string sSubError = "";
			bool bError = false;
			bool bReturn = false;
			bool bSetValue = true;
			int iIndex = -1;

			switch (sInstruction)
			{
				// Resolves the dialog index from the argument after variable substitution; an
				// index of 0 or less is never looked up, so the result is "0".
				case "DIALOGISOPEN":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					else
					{
						iIndex = COlpUtilMisc.StringToInt(ReplaceVariables(asParam[ 2 ]));
						if (iIndex > 0)
						{
							bReturn = SimulateExistsMessageDialog(iIndex);
						}
						sError = bReturn ? "1" : "0";
						break;
					}

				// When the index is 0 or less, sError stays empty and the empty string is assigned
				// to the target.
				case "DIALOGGETSELECTION":
					if (iNbParamOverSymbol != 1)
					{
						bError = true;
						break;
					}
					else
					{
						iIndex = COlpUtilMisc.StringToInt(ReplaceVariables(asParam[ 2 ]));
						if (iIndex > 0)
						{
							int iIndexSelected = 0;
							iIndexSelected = SimulateGetMessageSelectionIndex(iIndex);
							sError = iIndexSelected.ToString();
						}
					}
					break;

				// This form takes no extra tokens: the dialog index is read from the target
				// position, asParam[1], and no variable is assigned.
				case "DIALOGCLOSE":
					if (iNbParamOverSymbol != 0)
					{
						bError = true;
						break;
					}
					else
					{
						iIndex = COlpUtilMisc.StringToInt(ReplaceVariables(asParam[ 1 ]));
						if (iIndex > 0)
						{
							SimulateCloseMessageDialog(iIndex);
						}
						bSetValue = false;
						break;
					}

				case "DIALOGCLOSEALL":
					// Passes -99 as the index for closing all dialogs.
					SimulateCloseMessageDialog(-99);
					bSetValue = false;
					break;

				default:
					bError = true;
					break;
			}
			if (bError)
			{
				// Builds the instruction text for the error report from the instruction, the
				// target and all extra tokens, then adds a sub-message when none was set.
				string sErrorInstruction = asParam[ 0 ] + " " + sTarget;
				for (int ii = 0; ii < iNbParamOverSymbol; ++ii)
				{
					sErrorInstruction = sErrorInstruction + " " + asParam[ ii + 2 ];
				}
				if (sSubError == "")
				{
					sSubError = ": Argument or variable content is not boolean";
				}
				m_sim.ReportError("SIM_DEFAULT_CONTROLLER_INSTRUCTION_FAILED", (sErrorInstruction + sSubError));
				return false;
			}
			else if (bSetValue)
			{
				m_sim.ReportDebugNote("Simulate {0} => {1}", asParam[ 0 ], (sTarget + m_sMessageSymbolAssignment + sError));
				// Returns true only when the assignment reports PROCESS_NEXT_STEP; the close
				// instructions skip this and return false.
				bError = (SimulateVariableAssignation(sTarget, sError) == EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP);
			}

			return bError;
		}

		/// <summary>
		/// Resolves the target and the object to attach, either from composite elements 1 and 2 or
		/// from text tokens 2 and 3, matched by id within the cell. The object is looked up only
		/// when the target was found. Missing either one reports an error, and the simulation
		/// continues.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateAttach(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
		{
			ITxLocatableObject target = null;
			ITxLocatableObject objectToAttach = null;

			if (controllerCommand.IsComposite)
			{
				target = controllerCommand.GetObjectElement(1) as ITxLocatableObject;
				objectToAttach = controllerCommand.GetObjectElement(2) as ITxLocatableObject;
			}
			else
			{
				String sText = controllerCommand.Text;
				String[] asParam = Regex.Split(sText, @"\s+");

				if (asParam.Length >= 4)
				{
					string sTargetName = asParam[ 2 ];
					string sObjectToAttachName = asParam[ 3 ];

					target = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sTargetName);
					if (target != null)
					{
						objectToAttach = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sObjectToAttachName);

					}

				}
			}

			if (target != null && objectToAttach != null)
			{
				return SimulateAttach(loc, target, objectToAttach);
			}

			m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "Attach");
			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// Resolves the object to detach from composite element 1, or from text token 2 by id
		/// within the cell, and passes it to the two-argument overload.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateDetach(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
		{
			ITxLocatableObject objectToDetach = null;

			if (controllerCommand.IsComposite)
			{
				objectToDetach = controllerCommand.GetObjectElement(1) as ITxLocatableObject;
			}
			else
			{
				String sText = controllerCommand.Text;
				String[] asParam = Regex.Split(sText, @"\s+");

				if (asParam.Length >= 3)
				{
					string sObjectToDetachName = asParam[ 2 ];

					objectToDetach = COlpUtilMisc.FindLocatableObjectByRobcadIdInCell(sObjectToDetachName);
				}
			}

			if (objectToDetach != null)
			{
				return SimulateDetach(loc, objectToDetach);
			}

			m_sim.ReportError("SIM_FAILED_TO_EXECUTE", "Detach");
			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// Expects the list as [object to attach, target]; that order matters because AttachOneWay
		/// takes the attached object first.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateAttachStep2(COlpUtilLocation loc, ArrayList additionalParams)
		{
			if (additionalParams.Count != 2)
			{
				m_sim.ReportError("SIM_ATTACH_STEP2_FAILED_WRONG_PARAMS_NUMBER");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			ITxLocatableObject objToAttach = additionalParams[ 0 ] as ITxLocatableObject;
			ITxLocatableObject objTarget = additionalParams[ 1 ] as ITxLocatableObject;

			if (objToAttach == null || objTarget == null)
			{
				m_sim.ReportError("SIM_ATTACH_STEP2_FAILED_WRONG_PARAMS_TYPES");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			m_sim.ReportSimulationViewMessage("Attaching {0} to {1}", objToAttach.Name, objTarget.Name);
			m_sim.EngineServices.AttachOneWay(objToAttach, objTarget);

			// Waits C_DBL_UPDATE_EXTERNALS_DELAY, then runs Step3 so the robot system's
			// mounted-tools info is refreshed after the engine change.
			return SimulateWaitTime(loc, C_DBL_UPDATE_EXTERNALS_DELAY, true, new OlpUtilOnTuneEventDelegate(SimulateAttachDetachMountUnmountStep3), null);
		}

		EnumOlpUtilSimulationStatus SimulateDetachStep2(COlpUtilLocation loc, ArrayList additionalParams)
		{
			if (additionalParams.Count != 1)
			{
				m_sim.ReportError("SIM_DETACH_STEP2_FAILED_WRONG_PARAMS_NUMBER");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			ITxLocatableObject objToDetach = additionalParams[ 0 ] as ITxLocatableObject;

			if (objToDetach == null)
			{
				m_sim.ReportError("SIM_DETACH_STEP2_FAILED_WRONG_PARAMS_TYPES");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			m_sim.ReportSimulationViewMessage("Detaching {0}", objToDetach.Name);
			m_sim.EngineServices.Detach(objToDetach);

			return SimulateWaitTime(loc, C_DBL_UPDATE_EXTERNALS_DELAY, true, new OlpUtilOnTuneEventDelegate(SimulateAttachDetachMountUnmountStep3), null);
		}

		/// <summary>
		/// Finds the tool by name in the cell. It then looks for the frame first among the tool's
		/// frames, then among the robot system frames, and last in the whole cell. Both are
		/// deferred to SimulateMountStep2 until the robot fully arrives at loc.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateMount(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
		{
			ITxTool tool = null;

			TxFrame toolFrame = null;

			if (controllerCommand.IsComposite)
			{
				tool = controllerCommand.GetObjectElement(1) as ITxTool;
				toolFrame = controllerCommand.GetObjectElement(2) as TxFrame;
			}
			else
			{
				String sText = controllerCommand.Text;
				String[] asParam = Regex.Split(sText, @"\s+");
				if (asParam.Length >= 4)
				{
					string sToolName = asParam[ 2 ];
					string sToolFrameName = asParam[ 3 ];

					tool = COlpUtilMisc.GetToolByNameInCell(sToolName);
					// When the tool is not found, tool is null and this first lookup gets a null
					// collection; the system-frame and cell fallbacks then supply the frame.
					toolFrame = COlpUtilMisc.GetFrameByName(tool as ITxObjectCollection, sToolFrameName);

					if (toolFrame == null)
					{
						toolFrame = m_sim.RobotSystem.GetSystemFrame(sToolFrameName);
						if (toolFrame == null)
						{
							toolFrame = COlpUtilMisc.GetFrameByNameInCell(sToolFrameName);
						}
					}
				}
			}

			if (tool != null && toolFrame != null)
			{
				// List order is [tool, frame], which SimulateMountStep2 reads back by index.
				ArrayList additionalParams = new ArrayList();
				additionalParams.Add(tool);
				additionalParams.Add(toolFrame);
				return m_sim.PerformActionAfterFullArrival(loc, new OlpUtilOnLocationReachedDelegate(SimulateMountStep2), additionalParams);
			}
			else
			{
				m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_MOUNT_NAME);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

		}
		EnumOlpUtilSimulationStatus SimulateMountStep2(COlpUtilLocation loc, ArrayList additionalParams)
		{
			if (additionalParams.Count != 2)
			{
				m_sim.ReportInternalError("SimulateMountStep2 - wrong number of parameters");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			ITxTool tool = additionalParams[ 0 ] as ITxTool;
			TxFrame toolFrame = additionalParams[ 1 ] as TxFrame;
			if (tool == null || toolFrame == null)
			{
				m_sim.ReportError("SimulateMountStep2 - wrong parameter types");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			try
			{
				m_sim.ReportSimulationViewMessage("Mounting tool {0}", tool.Name);
				// Attaches the tool one-way to the robot system's Toolframe, so the tool then
				// follows that frame.
				m_sim.EngineServices.AttachOneWay(tool as ITxLocatableObject, m_sim.RobotSystem.Toolframe);

				// The simulated robot TCPF is set to the tool frame's absolute location only when
				// RrsSim is null.
				if (RrsSim == null)
					m_sim.EngineServices.SetSimulatedRobotTcpf(toolFrame.AbsoluteLocation);
			}
			catch
			{
				m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_MOUNT_NAME);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			return SimulateWaitTime(loc, C_DBL_UPDATE_EXTERNALS_DELAY, true, new OlpUtilOnTuneEventDelegate(SimulateAttachDetachMountUnmountStep3), null);
		}

		/// <summary>
		/// Resolves the tool and frame exactly as SimulateMount does, but defers
		/// SimulateUnMountStep2 instead.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateUnMount(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
		{
			ITxTool tool = null;

			TxFrame toolFrame = null;

			if (controllerCommand.IsComposite)
			{
				tool = controllerCommand.GetObjectElement(1) as ITxTool;
				toolFrame = controllerCommand.GetObjectElement(2) as TxFrame;
			}
			else
			{
				String sText = controllerCommand.Text;
				String[] asParam = Regex.Split(sText, @"\s+");
				if (asParam.Length >= 4)
				{
					string sToolName = asParam[ 2 ];
					string sToolFrameName = asParam[ 3 ];

					tool = COlpUtilMisc.GetToolByNameInCell(sToolName);
					toolFrame = COlpUtilMisc.GetFrameByName(tool as ITxObjectCollection, sToolFrameName);

					if (toolFrame == null)
					{
						toolFrame = m_sim.RobotSystem.GetSystemFrame(sToolFrameName);
						if (toolFrame == null)
						{
							toolFrame = COlpUtilMisc.GetFrameByNameInCell(sToolFrameName);
						}
					}
				}
			}

			if (tool != null && toolFrame != null)
			{
				ArrayList additionalParams = new ArrayList();
				additionalParams.Add(tool);
				additionalParams.Add(toolFrame);
				return m_sim.PerformActionAfterFullArrival(loc, new OlpUtilOnLocationReachedDelegate(SimulateUnMountStep2), additionalParams);
			}
			else
			{
				m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_UNMOUNT_NAME);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

		}
		EnumOlpUtilSimulationStatus SimulateUnMountStep2(COlpUtilLocation loc, ArrayList additionalParams)
		{
			if (additionalParams.Count != 2)
			{
				m_sim.ReportInternalError("SimulateUnMountStep2 - wrong number of parameters");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			ITxTool tool = additionalParams[ 0 ] as ITxTool;
			TxFrame toolFrame = additionalParams[ 1 ] as TxFrame;
			if (tool == null || toolFrame == null)
			{
				m_sim.ReportError("SimulateUnMountStep2 - wrong parameter types");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			try
			{
				m_sim.ReportSimulationViewMessage("Unmounting tool {0}", tool.Name);
				// Detaches the tool from whatever it is attached to.
				m_sim.EngineServices.Detach(tool as ITxLocatableObject);

				// As in mounting, the TCPF is set to the given frame's absolute location only when
				// RrsSim is null.
				if (RrsSim == null)
					m_sim.EngineServices.SetSimulatedRobotTcpf(toolFrame.AbsoluteLocation);
			}
			catch
			{
				m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_UNMOUNT_NAME);
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			return SimulateWaitTime(loc, C_DBL_UPDATE_EXTERNALS_DELAY, true, new OlpUtilOnTuneEventDelegate(SimulateAttachDetachMountUnmountStep3), null);
		}

		/// <summary>
		/// Shared last step for attach, detach, mount and unmount. It runs after the update delay
		/// so the refresh sees the engine's new attachments.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulateAttachDetachMountUnmountStep3(ArrayList actionParams)
		{
			m_sim.RobotSystem.RefreshMountedToolsInfo();

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		/// <summary>
		/// Drives one or two gun devices to the poses for the states stored on loc, waiting for
		/// them when loc.SwGunWait is TRUE. A count other than 1 or 2, or a first entry that is not
		/// a gun, is an internal error.
		/// </summary>
		EnumOlpUtilSimulationStatus SimulatePneumaticGunToState(COlpUtilLocation loc, ArrayList actionParams)
		{
			bool hasSecondGun = (actionParams.Count == 2);

			if (actionParams.Count < 1 || actionParams.Count > 2)
			{
				m_sim.ReportInternalError("SimulatePneumaticGunToState - wrong parameters number");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			COlpUtilKinematicGun gun = actionParams[ 0 ] as COlpUtilKinematicGun;
			if (gun == null)
			{
				m_sim.ReportInternalError("SimulatePneumaticGunToState - wrong parameters types");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			// UNDEFINED or NO_CHANGE for the first gun skips all driving, including any second
			// gun.
			EnumOlpUtilSwGunState stateToSwitch = loc.SwGunState;
			if (stateToSwitch == EnumOlpUtilSwGunState.UNDEFINED || stateToSwitch == EnumOlpUtilSwGunState.NO_CHANGE)
			{
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			TxPose pose = gun.GetPose(stateToSwitch);
			if (pose == null)
			{
				m_sim.ReportError("SIM_GUNSTATE_FAILED_NO_POSE", (loc.SwGunState + " (" + gun.Name + ")"));
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			}

			bool bWait = loc.SwGunWait == EnumOlpUtilBool.TRUE;

			// in case of 2-guns step: the second gun has to be simulated at same time as the first gun
			if (hasSecondGun)
			{
				COlpUtilKinematicGun secondGun = actionParams[ 1 ] as COlpUtilKinematicGun;

				// When the second gun's state is UNDEFINED or NO_CHANGE, only the first gun is
				// driven, through the single-device call at the end.
				EnumOlpUtilSwGunState secondStateToSwitch = loc.SecondSwGunState;
				if (secondStateToSwitch != EnumOlpUtilSwGunState.UNDEFINED && secondStateToSwitch != EnumOlpUtilSwGunState.NO_CHANGE)
				{
					TxPose secondPose = secondGun.GetPose(secondStateToSwitch);
					if (secondPose == null)
					{
						m_sim.ReportError("SIM_GUNSTATE_FAILED_NO_POSE", (loc.SecondSwGunState + " (" + secondGun.Name + ")"));
						return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
					}

					// Devices and poses are paired by index, so both lists must be filled in the
					// same gun order.
					List<ITxDevice> devices = new List<ITxDevice>();
					List<TxPose> poses = new List<TxPose>();
					devices.Add(gun.Device);
					devices.Add(secondGun.Device);
					poses.Add(pose);
					poses.Add(secondPose);
					return SimulateDriveDevices(loc, devices, poses, bWait, null, null);
				}
			}

			return SimulateDriveDevice(gun.Device, pose, bWait, null, null);
		}


			#endregion
	}
}
