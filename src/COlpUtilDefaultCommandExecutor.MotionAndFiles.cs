/*
 * Simulates single robotic commands for an offline-programming simulation. It covers user warning
 * and error notes whose quoted expressions are resolved to signal or global variable values, plain
 * and relative moves, text file open, write and close, device driving, TCP frame changes, RCS data
 * access, robot study parameters and formatted string variables. Each handler returns an
 * EnumOlpUtilSimulationStatus that tells the caller to go on, wait for a callback, skip or fail;
 * many report problems through m_sim and still return PROCESS_NEXT_STEP. Relative-move text is
 * parsed into COlpUtilMoveRelSimRoboticCommand and dispatched to an overload chosen by whether an
 * explicit motion type and a reference location exist. Open writers persist in
 * m_openedFilesContainer under their handle name from open to close.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {

        /*---------------------------------------------------------
            EXECUTION OF SIMULATION ROBOTIC COMMAND (1st step)
        ---------------------------------------------------------*/

        #region private methods

        private EnumOlpUtilSimulationStatus SimulateWarning(COlpUtilRoboticCommand command)
        {
            // parse the user warning
            Match mWarning = C_REGEX_WARNING_CMD.Match(command.Text);
            
            // Text that does not match the warning pattern is skipped without a report, and the
            // step still advances, so a malformed warning never stops the run.
            if (mWarning != null && mWarning.Success)
            {
                // Group 1 is the message body; quoted parts inside it are turned into values
                // before the warning is reported.
                string sMessage = mWarning.Groups[1].Value;
                sMessage = ReplaceVariablesAndSignalsInQuotedExpressions(sMessage);
                m_sim.ReportWarning("SIM_USER_NOTE", sMessage);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Same flow as SimulateWarning, but reports an error under the same SIM_USER_NOTE key; the
        /// simulation still moves on to the next step.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateError(COlpUtilRoboticCommand command)
        {
            // parse the user error
            Match mError = C_REGEX_ERROR_CMD.Match(command.Text);

            if (mError != null && mError.Success)
            {
                string sMessage = mError.Groups[1].Value;
                sMessage = ReplaceVariablesAndSignalsInQuotedExpressions(sMessage);
                m_sim.ReportError("SIM_USER_NOTE", sMessage);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        // $SIGNAL_NAME, #RCSDATANAME*, VARIABLE_NAME replaced with their values
        // * - can include array indices
        private string ReplaceVariablesAndSignalsInQuotedExpressions(string sMessage)
        {
            // Group 1 of each match is the text between double quotes. Matching runs over the
            // message as first passed in, while replacements go into sMessage, so NextMatch keeps
            // walking the unmodified text.
            Match mQuotedExpression = C_REGEX_QUOTED_EXPRESSION_INSIDE_COMMAND.Match(sMessage);

            while (mQuotedExpression != null && mQuotedExpression.Success)
            {
                string sExpression = mQuotedExpression.Groups[1].Value;
                // Variables are substituted first, so a quoted name assembled from variables is
                // resolved to the signal or global variable it finally names.
                sExpression = ReplaceVariables(sExpression);
                ITxPlcSignal signal = m_sim.RobotSystem.GetSignalByName(sExpression);
                if (signal != null)
                {
                    decimal decVal = GetDecimalSignalValue(COlpUtilMisc.GetSignalPrivateName(signal));
                    // -999999.270471m is the value returned when no number is available; in that
                    // case the expression text is kept as it is.
                    if (decVal != -999999.270471m)
                    {
                        sExpression = COlpUtilMisc.DecimalToString(decVal);
                    }
                }
                // The global variable lookup runs on the text as possibly already replaced by the
                // signal step, so a signal value, not the original name, is looked up here when a
                // signal matched.
                if (m_sim.GlobalVariablesHandler != null && m_sim.GlobalVariablesHandler.GetGlobalVariable(sExpression) != null)
                {
                    decimal decVal = m_sim.GlobalVariablesHandler.GetGlobalVariableDecimalValue(sExpression);
                    if (decVal != -999999.270471m)
                    {
                        sExpression = COlpUtilMisc.DecimalToString(decVal);
                    }
                }
                // The quoted text is replaced together with its quotes. String.Replace swaps every
                // occurrence, so a repeated "N" is resolved on its first match and later matches
                // of it find nothing left to change.
                sMessage = sMessage.Replace("\"" + mQuotedExpression.Groups[1].Value + "\"", sExpression);
                mQuotedExpression = mQuotedExpression.NextMatch();
            }

            return sMessage;
        }

        /// <summary>
        /// Second step of a delayed command. actionParams must be [location, command]; the location
        /// may be null and is passed on as is, while a missing command is an internal error that
        /// only skips this step.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateCommandAfterDelayStep2(ArrayList actionParams)
        {
            if (actionParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateCommandAfterDelayStep2 - wrong parameter number");	
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            
            COlpUtilLocation loc = actionParams[0] as COlpUtilLocation;
            COlpUtilRoboticCommand cmd = actionParams[1] as COlpUtilRoboticCommand;

            if (cmd == null)
            {
                m_sim.ReportInternalError("SimulateCommandAfterDelayStep2 - wrong parameter type");	
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            return Simulate(loc, cmd);
        }

        /// <summary>
        /// For each entry in refExternaAxisData, copies the joint value from the first entry in
        /// newExternalAxisData whose Joint compares equal with ==. Entries without a match keep
        /// their value, and a null new array leaves the whole array unchanged.
        /// </summary>
        private void UpdateExternalAxesData(ref TxRobotExternalAxisData[] refExternaAxisData, TxRobotExternalAxisData[] newExternalAxisData)
        {
            if (newExternalAxisData != null)
            {
                for (int i = 0; i < refExternaAxisData.Length; i++)
                {
                    TxJoint refJoint = refExternaAxisData[i].Joint;
                    for (int j = 0; j < newExternalAxisData.Length; j++)
                    {
                        if (newExternalAxisData[j].Joint == refJoint)
                        {
                            refExternaAxisData[i].JointValue = newExternalAxisData[j].JointValue;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A parse exception from the command constructor is reported as a syntax error and skips
        /// the step. Otherwise one of four overloads is chosen by whether the command names an
        /// explicit motion type and whether a reference location was found.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMoveRelBase(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            COlpUtilMoveRelSimRoboticCommand relMoveCommand;
            try
            {
                relMoveCommand = new COlpUtilMoveRelSimRoboticCommand(cmd);
            }
            catch
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Null when the command names no reference location among the currently simulated
            // operations, which selects the overloads without refLoc.
            COlpUtilLocation refLoc = relMoveCommand.GetReferenceLocation(m_sim.CurrentSimulatedOperations, m_sim);
            TxTransformation delta = relMoveCommand.GetOffset(this);

            HybridDictionary motionParams = relMoveCommand.GetOptionalMotionParameters();

            // An explicit motion type in the command overrides the current one; without it, the
            // overloads that take no motion type are used.
            if (relMoveCommand.IsExplicitMotionTypeDefined)
            {
                TxRRSMotionType motionType = relMoveCommand.GetExplicitMotionType();
                if (refLoc != null)
                {
                    return SimulateMoveRelBase(motionType, refLoc, delta, motionParams, cmd);
                }
                else
                {
                    return SimulateMoveRelBase(motionType, delta, motionParams, cmd);
                }
            }
            else
            {
                if (refLoc != null)
                {
                    return SimulateMoveRelBase(refLoc, delta, motionParams, cmd);
                }
                else
                {
                    return SimulateMoveRelBase(delta, motionParams, cmd);
                }
            }
        }

        /// <summary>
        /// Same parse and four-way dispatch as SimulateMoveRelBase, applied to tool-relative moves;
        /// only the explicit-type path with a reference location passes "RelTool" as an extra
        /// argument.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMoveRelTool(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            COlpUtilMoveRelSimRoboticCommand relMoveCommand;
            try
            {
                relMoveCommand = new COlpUtilMoveRelSimRoboticCommand(cmd);
            }
            catch
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilLocation refLoc = relMoveCommand.GetReferenceLocation(m_sim.CurrentSimulatedOperations, m_sim);
            TxTransformation delta = relMoveCommand.GetOffset(this);

            HybridDictionary motionParams = relMoveCommand.GetOptionalMotionParameters();
            if (relMoveCommand.IsExplicitMotionTypeDefined)
            {
                TxRRSMotionType motionType = relMoveCommand.GetExplicitMotionType();
                if (refLoc != null)
                {
                    return SimulateMoveRelTool(motionType, refLoc, delta, motionParams, cmd, "RelTool");
                }
                else
                {
                    return SimulateMoveRelTool(motionType, delta, motionParams, cmd);
                }
            }
            else
            {
                if (refLoc != null)
                {
                    return SimulateMoveRelTool(refLoc, delta, motionParams, cmd);
                }
                else
                {
                    return SimulateMoveRelTool(delta, motionParams, cmd);
                }
            }
        }

        /// <summary>
        /// Unlike base and tool moves, a frame-relative move always has a frame, so only the
        /// explicit-type choice remains and two overloads are used.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMoveRelFrame(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            COlpUtilMoveRelSimRoboticCommand relMoveCommand;

            try
            {
                relMoveCommand = new COlpUtilMoveRelSimRoboticCommand(cmd);
            }
            catch
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            TxFrame refFrame = relMoveCommand.GetReferenceFrame(m_sim);
            TxTransformation delta = relMoveCommand.GetOffset(this);

            HybridDictionary motionParams = relMoveCommand.GetOptionalMotionParameters();

            // With no reference frame in the command, the RRS world frame is used.
            if (refFrame == null)
            {
                refFrame = RobotSystem.RrsWorldFrame;
            }

            if (relMoveCommand.IsExplicitMotionTypeDefined)
            {
                TxRRSMotionType motionType = relMoveCommand.GetExplicitMotionType();
                return SimulateMoveRelFrame(motionType, refFrame, delta, motionParams, cmd);
            }
            else
            {
                return SimulateMoveRelFrame(refFrame, delta, motionParams, cmd);
            }
        }

        /// <summary>
        /// Starts a move to loc. loc is kept in m_startMoveLocation, start-of-move notification is
        /// sent here unless the controller handles it itself, and the message goes to the
        /// simulation view for dummy relative-move locations and to the program view otherwise.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateStartMove(COlpUtilLocation loc)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            m_startMoveLocation = loc;
            if (!m_sim.IsMovingToTargetNotificationControllerSpecific)
            {
                SimulateNotifyMovingToTargetStarted(loc);
            }
            if (m_sim.IsDummyRelMoveLocation(loc))
            {
                m_sim.ReportSimulationViewMessage(loc.SimProgramView);
            }
            else
            {
                m_sim.ReportProgramViewMessage(loc.SimProgramView);
            }
            if (m_sim.CurrentSimulatedOperation != null)
            {
                m_sim.DisplayMessage("MOVE_TO_OP_LOC", loc.Name, m_sim.CurrentSimulatedOperation.Name);
            }
            else
            {
                m_sim.DisplayMessage("MOVE_TO_LOC", loc.Name);
            }

            // Unlike SimulateMove, which passes TRUE, the start of a move calls SimulateLocation
            // with FALSE.
            return m_sim.SimulateLocation(EnumOlpUtilBool.FALSE);
        }

        private EnumOlpUtilSimulationStatus SimulateMove(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            // TrimEnd with an empty array removes trailing white space, so "Move " still counts as
            // ending with "Move".
            string sCmd = cmd.Text.TrimEnd( new char[]{} );
            // Text ending in "Move" is a move to loc itself; any other text is parsed as a move
            // command carrying a reference location and motion parameters.
            if (sCmd.EndsWith("Move"))
            {
                if (!m_sim.IsMovingToTargetNotificationControllerSpecific)
                {
                    SimulateNotifyMovingToTargetStarted(loc);

                    // The end notification is pushed as its own command, so it is simulated as a
                    // separate step rather than here.
                    COlpUtilRoboticCommand simCommand = COlpUtilRoboticCommand.CreateSimNotifyMovingToTargetEndedCommand(m_sim, loc);
                    m_sim.PushCommandsTraverser(simCommand);
                }

                if (m_sim.IsDummyRelMoveLocation(loc))
                {
                    m_sim.ReportSimulationViewMessage(loc.SimProgramView);
                }
                else if (!loc.IsCustomized)
                {
                    m_sim.ReportProgramViewMessage(loc.SimProgramView);
                }
                if (m_sim.CurrentSimulatedOperation != null)
                {
                    m_sim.DisplayMessage("MOVE_TO_OP_LOC", loc.Name, m_sim.CurrentSimulatedOperation.Name);
                }
                else
                {
                    m_sim.DisplayMessage("MOVE_TO_LOC", loc.Name);
                }

                return m_sim.SimulateLocation(EnumOlpUtilBool.TRUE);
            }
            else
            {
                COlpUtilMoveRelSimRoboticCommand relMoveCommand;
                try
                {
                    relMoveCommand = new COlpUtilMoveRelSimRoboticCommand(cmd);
                }
                catch
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sCmd );
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }

                // Unlike the MoveRel handlers, no offset is read here; the move targets the
                // reference location, or the current one, with the optional parameters.
                COlpUtilLocation refLoc = relMoveCommand.GetReferenceLocation(m_sim.CurrentSimulatedOperations, m_sim);
                HybridDictionary motionParams = relMoveCommand.GetOptionalMotionParameters();

                if (relMoveCommand.IsExplicitMotionTypeDefined)
                {
                    TxRRSMotionType motionType = relMoveCommand.GetExplicitMotionType();
                    if (refLoc != null)
                    {
                        return SimulateMove(motionType, refLoc, motionParams, cmd);
                    }
                    else
                    {
                        return SimulateMove(motionType, motionParams, cmd);
                    }
                }
                else
                {
                    if (refLoc != null)
                    {
                        return SimulateMove(refLoc, motionParams, cmd);
                    }
                    else
                    {
                        return SimulateMove(motionParams, cmd);
                    }
                }
            }
        }

        private EnumOlpUtilSimulationStatus SimulateForceFullArrival()
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            return m_sim.ForceFullArrival();
        }

        /// <summary>
        /// Expects exactly five space-separated fields; fields 2, 3 and 4 are mode, handle and
        /// path, and fields 0 and 1 are not read. The split limit of 5 keeps spaces in the path,
        /// e.g. "a b W log my out.txt" gives mode W, handle log and path "my out.txt". Double
        /// spaces yield empty fields.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateOpenFile(COlpUtilRoboticCommand command)
        {
            char[] comamndSep = new char[] {' '};
            string[] commandElements = command.Text.Split(comamndSep,5);
            if (commandElements.Length != 5)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", command.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sMode = commandElements[2];
            string sHandleName = commandElements[3];
            string sFilePath = commandElements[4];

            // A handle with no StreamWriter stored under it counts as free and may be opened.
            StreamWriter sw = m_openedFilesContainer[sHandleName] as StreamWriter;

            if (sw == null)
            {
                bool bAppend = false;
                // Mode A appends to an existing file; W creates or overwrites it; any other mode
                // fails without opening anything.
                switch (sMode)
                {
                    case "A":
                        bAppend = true;
                        break;
                    case "W":
                        bAppend = false;
                        break;
                    default:
                        m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", command.Text);
                        return EnumOlpUtilSimulationStatus.FAILURE;
                }
                // Errors from the writer constructor, such as a bad path or denied access, are
                // reported with their message and return FAILURE.
                try
                {
                    sw = new StreamWriter(sFilePath, bAppend);
                }
                catch (Exception e)
                {
                    m_sim.ReportError("SIM_COMMAND_FAILED", command.Text, e.Message);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
                // The writer is stored under its handle so later write and close commands can find
                // it.
                m_openedFilesContainer.Add(sHandleName, sw);
            }
            else
            {
                // Opening a handle that is already open fails and keeps the existing writer.
                m_sim.ReportError("SIM_COMMAND_FAILED_FILE_ALREADY_OPEN", command.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulateCloseFile(COlpUtilRoboticCommand command)
        {
            char[] comamndSep = new char[] { ' ' };
            // Exactly three fields; field 2 is the handle, and with the split limit any further
            // text stays in it, e.g. "a b log x" gives handle "log x".
            string[] commandElements = command.Text.Split(comamndSep,3);
            if (commandElements.Length != 3)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", command.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sHandleName = commandElements[2];
            StreamWriter sw = m_openedFilesContainer[sHandleName] as StreamWriter;

            if (sw != null)
            {
                // Closing flushes and releases the file; removing the entry lets the same handle
                // be opened again.
                sw.Close();
                m_openedFilesContainer.Remove(sHandleName);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            
            m_sim.ReportError("SIM_FILE_COMMAND_FAILED_FILE_HANDLE_DOES_NOT_EXIST", command.Text);
            return EnumOlpUtilSimulationStatus.FAILURE;
        }

        private EnumOlpUtilSimulationStatus SimulateWriteLineInFile(COlpUtilRoboticCommand command)
        {
            char[] comamndSep = new char[] { ' ' };
            // The split limit of 4 keeps the rest of the line, spaces included, as the expression,
            // e.g. "a b log value is V" gives handle log and expression "value is V".
            string[] commandElements = command.Text.Split(comamndSep,4);
            if (commandElements.Length != 4)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", command.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            string sHandleName = commandElements[2];
            string sExpression = commandElements[3];

            StreamWriter sw = m_openedFilesContainer[sHandleName] as StreamWriter;

            if (sw != null)
            {
                if (sExpression != null)
                {
                    // Variables are substituted before writing; StreamWriter buffers output, so
                    // text may reach the file only when it is closed.
                    sExpression = ReplaceVariables(sExpression);
                    sw.WriteLine(sExpression);
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
                else
                {
                    m_sim.ReportError("SIM_WRITE_LINE_FAILED_EMPTY_EXPRESSION", command.Text);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }            
            }

            m_sim.ReportError("SIM_FILE_COMMAND_FAILED_FILE_HANDLE_DOES_NOT_EXIST", command.Text);
            return EnumOlpUtilSimulationStatus.FAILURE;
        }

        /// <summary>
        /// Builds a name "[prefix x y z]" from the offset translation, adding roll, pitch and yaw
        /// in degrees only when the rotation is not zero. For example, prefix P, translation (10,
        /// 0, 5) and no rotation give "[P 10 0 5]" in DoubleToString format; with a reference
        /// location named L1 it becomes "L1 [P 10 0 5]".
        /// </summary>
        private void AssignMoveRelLocationName(COlpUtilLocation dummyTargetLocation, string sPrefix, COlpUtilLocation refLoc, TxTransformation delta)
        {
            TxVector translationDelta = delta.Translation;
            TxVector rotDeltaXyz = delta.RotationRPY_XYZ;
            string sCoordinate = string.Format("{0} {1} {2}", COlpUtilMisc.DoubleToString(translationDelta.X),COlpUtilMisc.DoubleToString(translationDelta.Y),COlpUtilMisc.DoubleToString(translationDelta.Z));
            if (!COlpUtilMath.IsVectorNull(rotDeltaXyz))
            {
                rotDeltaXyz = COlpUtilMath.RadToDeg(rotDeltaXyz);
                sCoordinate = sCoordinate + " " + string.Format("{0} {1} {2}", COlpUtilMisc.DoubleToString(rotDeltaXyz.X),COlpUtilMisc.DoubleToString(rotDeltaXyz.Y),COlpUtilMisc.DoubleToString(rotDeltaXyz.Z));
            }
            string sRelName = string.Format("[{0} {1}]", sPrefix, sCoordinate);
            
            // don't include the base name in dummy locations
            if (!m_sim.IsDummyRelMoveLocation(refLoc))
            {
                sRelName = refLoc.Name + " " + sRelName;
            }
            dummyTargetLocation.Name = sRelName;
        }

        /// <summary>
        /// The move is built on a per-step dummy location because the move needs a non-null target.
        /// Parameters and position come from loc, or from the current simulated location when loc
        /// is null; if both are null, the dummy keeps its own position.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMove(TxRRSMotionType motionType, COlpUtilLocation loc, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // A temp location is set up since SimulateMove() will not allow to move to a null location
            COlpUtilLocation dummyTargetLocation = m_sim.GetCreateDummyRelMoveLocation(step);

            if (loc != null)
            {
                CopyLocationParameters(loc, dummyTargetLocation, false);
                dummyTargetLocation.CopyPosition(loc);
            }
            else if (m_sim.CurrentSimulatedLocation != null)
            {
                CopyLocationParameters(m_sim.CurrentSimulatedLocation, dummyTargetLocation, false);
                dummyTargetLocation.CopyPosition(m_sim.CurrentSimulatedLocation);
            }

            dummyTargetLocation.RrsMotionType = motionType;

            // Copy the motion params
            if (motionParams != null && motionParams.Count > 0)
            {
                m_roboticParametersEditor.Init(dummyTargetLocation);
                foreach (DictionaryEntry dictEntry in motionParams)
                {
                    string sMotionKeyword = dictEntry.Key as string;
                    string sMotionValue = dictEntry.Value as string;
                    sMotionValue = ReplaceVariables(sMotionValue);
                    // The word "null" in any letter case clears that motion parameter instead of
                    // setting it.
                    if (sMotionValue.ToLower() == "null")
                    {
                        sMotionValue = null;
                    }
                    if (sMotionKeyword != null)
                    {
                        // The editor was initialized on the dummy, so parameter changes go to the
                        // dummy and never to loc or the current location.
                        m_roboticParametersEditor.OnComplexValueChanged(sMotionKeyword, sMotionValue);
                    }
                }
            }

            // for named move
            if (loc != null)
            {
                // Naming the dummy after loc makes messages show the real target; with loc null,
                // the dummy keeps its existing name.
                dummyTargetLocation.Name = loc.Name;
            }

            return SimulateMove(dummyTargetLocation, EnumOlpUtilBool.UNDEFINED);
        }

        /// <summary>
        /// Uses the motion type currently active in the simulation.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMove(HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            return SimulateMove(m_sim.CurrentMotionType, motionParams, step);
        }

        private EnumOlpUtilSimulationStatus SimulateMove(TxRRSMotionType motionType, HybridDictionary motionParams, IOlpUtilSimulationStep step)
        {
            // With a current location, the move re-targets it with the new parameters. Otherwise a
            // dummy is placed at the robot's present TCPF, so the move keeps the present pose
            // while the parameters apply.
            if (m_sim.CurrentSimulatedLocation != null)
            {
                return SimulateMove(motionType, m_sim.CurrentSimulatedLocation, motionParams, step);
            }
            else
            {
                COlpUtilLocation dummyTargetLocation = m_sim.GetCreateDummyRelMoveLocation(null);
                // Get the initial position of the robot
                dummyTargetLocation.AbsoluteLocation = m_sim.RobotSystem.TCPF.AbsoluteLocation;
                return SimulateMove(motionType, dummyTargetLocation, motionParams, step);
            }
        }

        /// <summary>
        /// Lookup order is the active gun for loc, then the active gripper, then the whole cell;
        /// the first name match wins, so an active device hides a same-named one elsewhere in the
        /// cell.
        /// </summary>
        private ITxDevice GetDeviceByName(COlpUtilLocation loc, string sDeviceName)
        {
            // First check if the gun belongs to the active/connected gun list
            COlpUtilGun gun = GetActiveGun(loc);
            if (gun != null && gun.Name == sDeviceName)
            {
                return gun.TxGun as ITxDevice;
            }
            TxGripper grip = GetActiveGripper(loc);
            if (grip != null && grip.Name == sDeviceName)
            {
                return grip;
            }

            // Search in all devices
            return COlpUtilMisc.GetDeviceByNameInCell(sDeviceName);
        }

        /// <summary>
        /// Lookup order is the active gun, then every servo gun connected to a COlpUtilRobot, then
        /// the whole cell.
        /// </summary>
        private COlpUtilGun GetGunByName(COlpUtilLocation loc, string sGunName)
        {
            // First check if the gun belongs to the active/connected gun list
            COlpUtilGun gun = GetActiveGun(loc);
            if (gun != null)
            {
                if (gun.Name == sGunName)
                {
                    return gun;
                }
            }
            // For robots or pseudo robots, GetActiveGun(loc) return the connected outillage
            // In this case you should also check in the full list of guns connected  
            if (RobotSystem is COlpUtilRobot 
                && (RobotSystem as COlpUtilRobot).ServoGunsConnected!= null)
            {
            foreach (COlpUtilGun gunConnected in (RobotSystem as COlpUtilRobot).ServoGunsConnected)
                {
                    if(gunConnected.Name == sGunName)
                    {
                        return gunConnected;
                    }
                }
            }
            return COlpUtilMisc.GetGunByNameInCell(sGunName, m_sim);
        }

        /// <summary>
        /// Group 1 of the pattern is the stud number. Motion parameters are extracted from a copy
        /// of the text, so cmd.Text is not changed. Text that does not match returns NOT_SIMULATED
        /// rather than skipping.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateMoveWithAsgStudDynamicTcp(COlpUtilLocation loc, COlpUtilRoboticCommand cmd)
        {
            if (m_sim.CheckMotionForbidden()) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            // Proceed the MOVE_WITH_ASG_STUD_DYNAMIC_TCP command as usual
            Match m = COlpUtilConst.C_REGEX_MOVE_WITH_ASG_STUD_DYNAMIC_TCP.Match(cmd.Text);
            if (m != null && m.Success)
            {
                int nStudNum = COlpUtilMisc.StringToInt(m.Groups[1].Value);
                string cmdText = cmd.Text;
                HybridDictionary motionParams = COlpUtilMoveRelSimRoboticCommand.ExtractMotionParametersFromCommand(ref cmdText);
                return SimulateMoveWithAsgStudDynamicTcp(nStudNum, motionParams);
            }
            return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
        }

        /// <summary>
        /// Each parameter is variable-substituted and then placed into a .NET composite format,
        /// e.g. format "{0}_{1}" with "P" and "3" gives "P_3". A format error, such as an index
        /// beyond the parameters, returns FAILURE with no report.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateFormatDataVariable(string sRes, string sFormat, List<string> saParams)
        {
            List<string> formatParams = new List<string>();
            foreach (string substitute in saParams)
            {
                formatParams.Add(ReplaceVariables(substitute));
            }

            string sStrRes = null;
            try
            {
                sStrRes = string.Format(sFormat, formatParams.ToArray());
            }
            catch
            {
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            return SimulateDataNameVariableAssignation(sRes, sStrRes);
        }

        /// <summary>
        /// actionParams must be [devices, poses, wait flag, callback, callback parameters]. Devices
        /// and poses are paired by index, so the pose list must be at least as long as the device
        /// list.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateDriveDevicesStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            
            // Check the params
            if (actionParams.Count != 5)
            {
                m_sim.ReportInternalError("SimulateDriveDevicesStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            List<ITxDevice>   devicesToDrive = actionParams[0] as List<ITxDevice>;
            List<TxPose>      posesToDrive   = actionParams[1] as List<TxPose>;
            
            bool bWaitForDevices = COlpUtilMisc.ObjectToBool(actionParams[2]);
            OlpUtilOnTuneEventDelegate eventCb = actionParams[3] as OlpUtilOnTuneEventDelegate;
            ArrayList cbParams = actionParams[4] as ArrayList;
            if (devicesToDrive == null || posesToDrive == null)
            {
                m_sim.ReportInternalError("SimulateDriveDevicesStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sDevicesAndPoses = string.Empty;
            for (int deviceIndex = 0; deviceIndex < devicesToDrive.Count; ++deviceIndex)
            {
                sDevicesAndPoses += string.Format("{0}->{1}, ", ((ITxObject)devicesToDrive[deviceIndex]).Name, posesToDrive[deviceIndex].Name);
            }
			// Drops the trailing ", " so the list reads e.g. "G1->OPEN, G2->CLOSE".
			sDevicesAndPoses = sDevicesAndPoses.TrimEnd(new char[]{',',' '});
            m_sim.ReportDebugNote("SimulateDriveDevices {0}, wait = {1}", sDevicesAndPoses, bWaitForDevices.ToString());

            // if we should wait for devices while in motion,
            // treat wait as no wait because you can't treat flyby points as stop points
            if (bWaitForDevices && m_sim.IsInMotion)
            {
                m_sim.ReportWarning("SIM_WAIT_DEVICES_SIMULATED_AS_NO_WAIT_ON_FLYBY_LOCATION", sDevicesAndPoses);
                bWaitForDevices = false;
            }

            EnumOlpUtilSimulationStatus ret = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            
            for(int deviceIndex = 0; deviceIndex < devicesToDrive.Count; ++deviceIndex)
            {
                m_sim.ReportSimulationViewMessage("Driving device {0} to {1}", ((ITxObject)devicesToDrive[deviceIndex]).Name, posesToDrive[deviceIndex].Name);
                // Every device is told to move before any waiting is set up, so all of them move
                // at the same time.
                m_sim.EngineServices.DriveDevice(devicesToDrive[deviceIndex], posesToDrive[deviceIndex]);
            }
            
            // When waiting, the callback is registered for when every device reaches its pose and
            // WAIT_CALLBACK suspends the program until then; otherwise the program goes on at
            // once.
            if (bWaitForDevices)
            {
                m_sim.RegisterToDevicesReachedPosesNotification(devicesToDrive, posesToDrive, eventCb, cbParams);
                ret = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }

            return ret;
        }

        /// <summary>
        /// simParams must hold one TxTransformation, an offset taken relative to the robot's tool
        /// frame.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSetTcpfStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            if (simParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateSetTcpfStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            TxTransformation newOffset = simParams[0] as TxTransformation;

            if (newOffset == null)
            {
                m_sim.ReportInternalError("SimulateSetTcpfStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Multiplying the tool frame's world location by the offset expresses the offset in
            // tool coordinates and yields the new TCP in world coordinates.
            TxTransformation newWorldTcp = RobotSystem.Toolframe.AbsoluteLocation * newOffset;
            m_sim.EngineServices.SetSimulatedRobotTcpf(newWorldTcp);
            // Set TCPF location in this step so we'll be able to track it and compensate for it in the next MoveRel/MoveTool command
            RobotSystem.TCPF.AbsoluteLocation = newWorldTcp;

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// The last element is the value and elements 1 to n-2, joined by single spaces, form the
        /// RCS data name, both variable-substituted. For example, [cmd, a, b, 5] sets data "a b" to
        /// "5". Nothing happens when there is no RRS simulation.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateModifyRcsData(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (RrsSim == null) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            int nElems = commandElements.Length;
            if (nElems < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // evaluate data expression
            string sData = ReplaceVariables(commandElements[nElems - 1]);

            // evaluate RCS data name
            string sRcsData = commandElements[1];
            for (int i = 2; i < nElems - 1; ++i)
            {
                sRcsData = sRcsData + " " + commandElements[i];
            }
            sRcsData = ReplaceVariables(sRcsData);

            RrsSim.ModifyRcsData(sRcsData, sData);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Layout is [command, variable, robot, parameter]. An unknown robot assigns nothing.
        /// -99999 marks a missing parameter, which is reported and sets the variable to 0 so later
        /// steps still find a value.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateGetIntRobotStudyParam(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 4)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Destination variable
            string sVariableName = commandElements[1];
            SimplifyArrayVariable(ref sVariableName);

            // Robot name is as it appears in operation manager (maps to the repository)
            COlpUtilRobotSystem robot = COlpUtilMisc.GetRobotByNameInCell(commandElements[2], m_sim);

            // Parameter name
            string sIntParam = commandElements[3];
            SimplifyArrayVariable(ref sIntParam);

            if (robot != null)
            {
                int nIntParam = robot.GetIntStudyParameter(sIntParam);
                if (nIntParam != -99999)
                {
                    SimulateIntVariableAssignation(sVariableName, nIntParam);
                }
                else
                {
                    m_sim.ReportError("SIM_COMMAND_FAILED_STUDY_PARAM_NOT_FOUND", cmd.Text, sIntParam);
                    // set the variable with some value
                    SimulateIntVariableAssignation(sVariableName, 0);
                }
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        private EnumOlpUtilSimulationStatus SimulateSetIntRobotStudyParam(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (commandElements.Length != 4)
            {
                m_sim.ReportError("SIM_COMMAND_FAILED_WRONG_PARAMETERS", cmd.Text);
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Robot name is as it appears in operation manager (maps to the repository)
            COlpUtilRobotSystem robot = COlpUtilMisc.GetRobotByNameInCell(commandElements[1], m_sim);

            // Parameter name
            string sIntParam = commandElements[2];
            SimplifyArrayVariable(ref sIntParam);

            // The value is evaluated even when the robot is not found; the int cast drops any
            // fractional part.
            int nVal = (int)EvaluateArithmeticExpression(ReplaceVariables(commandElements[3]));

            if (robot != null)
            {
                robot.SetIntStudyParameter(sIntParam, nVal);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Layout is [command, variable, name parts...], the parts joined by single spaces. Numeric
        /// contents go into a decimal variable and other contents into a string variable; on an
        /// exception the error is reported and the variable is set to -1.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateGetRcsData(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            if (RrsSim == null) return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

            int nElems = commandElements.Length;
            if (nElems < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sVariable = commandElements[1];

            // evaluate RCS data name
            string sRcsData = commandElements[2];
            for (int i = 3; i < nElems; ++i)
            {
                sRcsData = sRcsData + " " + commandElements[i];
            }
            sRcsData = ReplaceVariables(sRcsData);
            RrsSim.ReportDebugNote("GetRcsData({0},{1})", sRcsData, sVariable);

            try
            {
                TxRCSParameter res = RrsSim.RrsEngineServices.GetRCSData(TxRRSStorageType.RRS_STORAGE_TYPE_ROBOT, sRcsData);
                if (COlpUtilMisc.IsNumeric(res.Contents))
                {
                    SimulateDecimalVariableAssignation(sVariable, COlpUtilMisc.StringToDecimal(res.Contents));
                }
                else
                {
                    SimulateDataNameVariableAssignation(sVariable, res.Contents);
                }
            }
            catch (Exception e)
            {
                string strException = RobotSystem.GetRrsExceptionMessage(e);
                RrsSim.ReportError("RRS_GET_RCS_DATA_FAILED", sRcsData, strException);
                SimulateIntVariableAssignation(sVariable, -1);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Elements from index 2 on, joined by spaces, form the operation name. If no robotic
        /// operation has that name, an error is reported and the step still advances; an operation
        /// with no first location leaves the variable unchanged.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateGetOperationFirstLocation(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
        {
            int nElems = commandElements.Length;
            if (nElems < 3)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", cmd.Text);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string sVariable = commandElements[1];

            // evaluate operation name
            string sOperationName = commandElements[2];
            for (int i = 3; i < nElems; ++i)
            {
                sOperationName = sOperationName + " " + commandElements[i];
            }
            sOperationName = ReplaceVariables(sOperationName);

            COlpUtilRoboticOperation robotOp = GetCalledOperationByNameInCell(sOperationName) as COlpUtilRoboticOperation;
            if (robotOp == null)
            {
                m_sim.ReportError("SIM_INSTRUCTION_FAILED_OPERATION_NOT_FOUND", C_STR_GET_OPERATION_FIRST_LOCATION);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilLocation firstLocation = robotOp.FirstLocation;
            if (firstLocation != null)
            {
                SimulateDataNameVariableAssignation(sVariable, firstLocation.Name);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        #endregion private methods
    }
}
