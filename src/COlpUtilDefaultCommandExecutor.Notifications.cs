using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using TxEuOlpUtil;
using System.Text.RegularExpressions;
using System.Windows.Forms;

/// <summary>
/// Olp simulation classes
/// </summary>
namespace TxEuOlpUtil
{
    /// <summary>
    /// Class used to run the simulation of a robot command.
    /// Class functions are called by a COlpUtilCommandsTraverser instance.
    /// </summary>
    public partial class COlpUtilDefaultCommandExecutor
    {
        /// <summary>
        /// Callback function called at the end of call macro.<br/>
        /// Performs the operations needed to simulate a call macro successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="simParams">Command parameters</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallMacroExecutionStartedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            // Step callbacks only check the parameter list built by their caller. A mismatch is
            // reported as an internal error, but the simulation still proceeds.
            if (simParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyCallMacroExecutionStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string strMacroName = simParams[0] as string;
            if (strMacroName == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallMacroExecutionStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called at the end of call macro.<br/>
        /// Performs the operations needed to simulate a call macro successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="command">Robot command executed</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallMacroExecutionEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            // The macro name is read from element 1 of the command. When it is missing, FAILURE is
            // returned and m_callStack is left unpopped. Otherwise the pop happens when the
            // command is processed, before the deferred step runs at the location.
            string strMacroName = command.GetStringElement(1);
            if (strMacroName == null)
            {
                m_sim.ReportInternalError("SimulateNotifyCallMacroExecutionEnded failed : cannot retrieve macro");
                return EnumOlpUtilSimulationStatus.FAILURE;   
            }
            m_callStack.Pop();
            ArrayList alParams = new ArrayList();
            alParams.Add(strMacroName);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallMacroExecutionEndedStep2), alParams);
        }

        /// <summary>
        /// Callback function called at the end of call macro.<br/>
        /// Performs the operations needed to simulate a call macro successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="simParams">Command parameters</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallMacroExecutionEndedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            // Nothing is done at the location; the stack was already popped when the command was
            // processed.
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called at the beginning of call function.<br/>
        /// Performs the operations needed to simulate a call function beginning.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="sFuncName">Function name</param>
        /// <param name="sModuleName">Module name</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallFunctionExecutionStarted(COlpUtilLocation loc, string sFuncName, string sModuleName)
        {
            // sFuncName is resolved against the module on top of m_callStack before the push. The
            // pushed value is null when no procedure matches, and GetCurrentRobotModule then
            // returns null until that entry is popped.
            ArrayList alParams = new ArrayList();
            alParams.Add(sFuncName);
            alParams.Add(sModuleName);
            //-- Important: Push the procedure in the stack both for simulation and step simulation
            m_callStack.Push(
                m_sim.RobotSystem.RobotModulesHandler.GetProcedureByName(sFuncName, GetCurrentRobotModule()));
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallFunctionExecutionStartedStep2), alParams);
        }

        /// <summary>
        /// Retrieves the robot procedure (method) currently being simulated, from the top of the internal call stack.<br/>
        /// <b>May return null.</b>
        /// </summary>
        /// <returns></returns>
        protected COlpUtilRobotModuleProcedure GetCurrentRobotModuleProcedure()
        {
            // Returns null when the stack top is not a procedure, including a null entry pushed
            // for an unresolved name.
            return GetCurrentCallStackTopElement() as COlpUtilRobotModuleProcedure;
        }

        /// <summary>
        /// Gets the module to which the robot procedure currently being simulated (i.e., the top element of the call stack) belongs.<br/>
        /// Returns null if the top element of the call stack is not a robot module procedure.
        /// </summary>
        /// <returns></returns>
        protected COlpUtilRobotModule GetCurrentRobotModule()
        {
            // With no current procedure there is no current module, and lookups made through
            // GetCurrentRobotModule then receive null as their module.
            COlpUtilRobotModuleProcedure procedure = GetCurrentRobotModuleProcedure();
            if (procedure == null)
            {
                return null;
            }
            return procedure.ParentModule;
        }

        /// <summary>
        /// Callback function called at the beginning of call function.<br/>
        /// Performs the operations needed to simulate a call function beginning.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="simParams">Function name and module name parameters</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallFunctionExecutionStartedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            if (simParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateNotifyCallFunctionExecutionStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            string strFuncName = simParams[0] as string;
            string strModuleName = simParams[1] as string;
            if ((strFuncName == null) || (strModuleName == null))
            {
                m_sim.ReportInternalError("SimulateNotifyCallFunctionExecutionStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called at the end of call function.<br/>
        /// Performs the operations needed to simulate a call function successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="sFuncName">Function name</param>
        /// <param name="sModuleName">Module name</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallFunctionExecutionEnded(COlpUtilLocation loc, string sFuncName, string sModuleName)
        {
            // The pop happens before the interrupt check and is not deferred to the location step.
            ArrayList alParams = new ArrayList();
            alParams.Add(sFuncName);
            alParams.Add(sModuleName);
            //-- Important: Pop the procedure from the stack both for simulation and step simulation
            m_callStack.Pop();

            // Special treatment if the procedure ends and its call was part of an interrupt trap routine
            if (m_sim.CurrentLocationsAndCommandsTraverser.IsInterrupt && IsCurrentInterruptTrapRoutine(sFuncName))
            {
                // An ending trap routine hands over to PerformActionsAtInterruptionEnd instead of
                // the location step below, passing the current loop and condition stack and its
                // block regexes.
                return m_sim.PerformActionsAtInterruptionEnd(loc, GetAdditionalCommandsToPerformInterruptEnd(),
                                                             m_loopAndConditionStack,
                                                             GetRegexStartBlock(),
                                                             GetRegexEndBlock(), false);
            }

            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyCallFunctionExecutionEndedStep2), alParams);
        }

        /// <summary>
        /// By default no commands are added at interrupt end.
        /// </summary>
        protected virtual StringCollection GetAdditionalCommandsToPerformInterruptEnd()
        {
            return null;
        }

        /// <summary>
        /// The default false means the interrupt-end branch in
        /// SimulateNotifyCallFunctionExecutionEnded never runs unless this is overridden.
        /// </summary>
        public virtual bool IsCurrentInterruptTrapRoutine(string procName)
        {
            return false;
        }

        public virtual string GetInterruptTrapRoutineName(string interruptTrapRoutineCall)
        {
            return "";
        }


        /// <summary>
        /// Callback function called at the end of call function.<br/>
        /// Performs the operations needed to simulate a call function successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="simParams">Function name and module name parameters</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyCallFunctionExecutionEndedStep2(COlpUtilLocation loc, ArrayList simParams)
        {
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
		
        /// <summary>
        /// Callback function called when moving to a location has ended.<br/>
        /// Performs the operations needed to simulate a move to location successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="command">Robot command executed</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyMovingToTargetEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            // Element 1 must be a robotic location operation; anything else ends with FAILURE.
            ITxRoboticLocationOperation ipTargetLocation = command.GetObjectElement(1) as ITxRoboticLocationOperation;
            if (ipTargetLocation == null)
            {
                m_sim.ReportInternalError("SimulateNotifyMovingToTargetEnded failed : cannot retrieve ended location");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            ArrayList alParams = new ArrayList();
            COlpUtilLocation olpLoc = new COlpUtilLocation(ipTargetLocation, m_sim);
            // . wrap in order to convert to default user
            RobotSystem.WrapLocation(ref olpLoc);
            alParams.Add(olpLoc);
            // This records the callback location, not the target, and is set before the deferred
            // step runs.
            m_lastSimulatedlocation = loc;
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyMovingToTargetEndedStep2), alParams);
        }

        /// <summary>
        /// Callback function called when moving to location have been done.<br/>
        /// Sends an information concerning location
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="actionParams">actionParams[0] : Location reached</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyMovingToTargetEndedStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyMovingToTargetEndedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilLocation endedLoc = actionParams[0] as COlpUtilLocation;
            if (endedLoc == null)
            {
                m_sim.ReportInternalError("SimulateNotifyMovingToTargetEndedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // The wrapped target location is notified here, not the callback location.
            m_sim.NotifyMovingToTargetEnded(endedLoc);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called at the end of processing location.<br/>
        /// Performs the operations needed to simulate a processing on location successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="command">Robot command executed</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyProcessingTargetEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxRoboticLocationOperation ipTargetLocation = command.GetObjectElement(1) as ITxRoboticLocationOperation;
            if (ipTargetLocation == null)
            {
                m_sim.ReportInternalError("SimulateNotifyProcessingTargetEnded failed : cannot retrieve ended location");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }           
            return SimulateNotifyProcessingTargetEnded(loc, new COlpUtilLocation(ipTargetLocation, m_sim));
        }

        /// <summary>
        /// Callback function called at the end of robotic operation commands.<br/>
        /// Performs the operations needed to simulate robotic operation commands successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="command">Robot command executed</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyProcessingOperationCommandsEnded(COlpUtilLocation loc, COlpUtilRoboticCommand command)
        {
            ITxRoboticOperation ipTxRobOperation = command.GetObjectElement(1) as ITxRoboticOperation;
            if (ipTxRobOperation == null)
            {
                m_sim.ReportInternalError("SimulateNotifyProcessingOperationCommandsEnded failed : cannot retrieve operation");
                return EnumOlpUtilSimulationStatus.FAILURE;
            }
            // The wrapped operation is cast with as, so anything that is not a
            // COlpUtilRobotSystemRoboticOperation arrives as null.
            return SimulateNotifyProcessingOperationCommandsEnded(loc, COlpUtilOperation.WrapOperation(ipTxRobOperation, m_sim) as COlpUtilRobotSystemRoboticOperation);
        }

        /// <summary>
        /// Callback function called at the end of processing location.<br/>
        /// Performs the operations performed to simulate a processing on location successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="endedLoc">Location whose processing was ended</param>
        /// <returns></returns>
        protected internal virtual EnumOlpUtilSimulationStatus SimulateNotifyProcessingTargetEnded(COlpUtilLocation loc, COlpUtilLocation endedLoc)
        {
            // Check multi-robot synchronization
            if (loc.IsMultiRobotSynchronized)
            {
                string strMasterName;
                List<COlpUtilRobot> robots = loc.GetSynchronizedRobots(out strMasterName);
                int robotCount = robots.Count;
                // With one robot or none there is no partner to synchronize with, so no commands
                // are pushed.
                if (robotCount > 1)
                {
                    COlpUtilRoboticCommand[] commands;
                    // The reached position is one past PositionNumber, e.g. PositionNumber 4 gives
                    // "5". The Send on one side and WaitSignalsFlyby on the other both use this
                    // same value.
                    string sReachedPositionNumber = (loc.PositionNumber + 1).ToString();
                    int i = 0;
                    int length;
                    if (loc.GetRobot().IsMaster)
                    {
                        // There are two commands, Destination then Send, for each robot after
                        // index 0. For example, 3 synchronized robots give (3 - 1) << 1 = 4
                        // commands, for robots[1] and robots[2]; robots[0] gets none.
                        commands = new COlpUtilRoboticCommand[(robotCount - 1) << 1];
                        // The same Send text goes to every destination. For example, master "RB"
                        // and position "5" give "# Send RB_R1 5".
                        string sSend = "# Send " + strMasterName + "_R1 " + sReachedPositionNumber;
                        for (int j = 1; j < robotCount; j++)
                        {
                            commands[i] = new COlpUtilRoboticCommand("# Destination " + robots[j].Name, m_sim);
                            commands[i + 1] = new COlpUtilRoboticCommand(sSend, m_sim);
                            i += 2;
                        }
                    }
                    else
                    {
                        commands = new COlpUtilRoboticCommand[1];
                        // The robot waits on a single condition built from the same master name
                        // and position, e.g. "# WaitSignalsFlyby RB_R1==5".
                        commands[0] = new COlpUtilRoboticCommand("# WaitSignalsFlyby " + strMasterName + "_R1==" + sReachedPositionNumber, m_sim);
                    }
                    length = commands.Length;
                    for (i = 0; i < length; i++)
                    {
                        // Each generated command shows its own text as its program view.
                        commands[i].ForceSimProgramView = true;
                        commands[i].SimProgramView = commands[i].Text;
                    }
                    // The synchronization commands are pushed first, and the per-location end
                    // handling below still runs in this same call.
                    m_sim.PushCommandsTraverser(commands);
                }
            }

            // Perform individual robot actions
            if (!m_sim.ProcessingStartedLocations.Contains(endedLoc))
            {
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // Only locations registered in ProcessingStartedLocations get an end notification.
            // Removing the entry here makes a second end for the same start return early at the
            // check above.
            m_sim.ProcessingStartedLocations.Remove(endedLoc);
            ArrayList alParams = new ArrayList();
            alParams.Add(endedLoc);
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulateNotifyProcessingTargetEndedStep2), alParams);
        }

        /// <summary>
        /// Callback function called at the end of robotic operation commands.<br/>
        /// Performs the operations needed to simulate robotic operation commands successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="robOp">Robotic operation whose command were executed</param>
        /// <returns></returns>
        protected virtual EnumOlpUtilSimulationStatus SimulateNotifyProcessingOperationCommandsEnded(COlpUtilLocation loc, COlpUtilRobotSystemRoboticOperation robOp)
        {
            // The default does nothing; overrides may receive a null robOp.
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called at the end of processing location.<br/>
        /// Performs the operations performed to simulate a processing on location successful end.
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="actionParams">actionParams[0] : Location whose processing was ended</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyProcessingTargetEndedStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyProcessingTargetEndedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilLocation endedLoc = actionParams[0] as COlpUtilLocation;
            if (endedLoc == null)
            {
                m_sim.ReportInternalError("SimulateNotifyProcessingTargetEndedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.NotifyProcessingTargetEnded(endedLoc);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Callback function called when moving to location have been done.<br/>
        /// Sends an information concerning location
        /// </summary>
        /// <param name="loc">Location at which this callback is called</param>
        /// <param name="actionParams">actionParams[0] : Location which will be reached</param>
        /// <returns></returns>
        private EnumOlpUtilSimulationStatus SimulateNotifyMovingToTargetStartedStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulateNotifyMovingToTargetStartedStep2 - wrong parameter number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            COlpUtilLocation reachedLoc = actionParams[0] as COlpUtilLocation;
            if (reachedLoc == null)
            {
                m_sim.ReportInternalError("SimulateNotifyMovingToTargetStartedStep2 - wrong parameter type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            m_sim.NotifyMovingToTargetStarted(reachedLoc);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

		/// <summary>
		/// Gets available macro entry in current macro file AND saves it locally for an eventual next time usage
		/// </summary>
		/// <param name="macroName">Macro name</param>
		/// <param name="throwException">True to throw an exception if the macro doesn't exist, false otherwise</param>
		/// <returns>A COlpUtilRoboticMacro instance if the macro has been found, null otherwise</returns>
		private COlpUtilRoboticMacro GetMacro(string macroName, bool throwException )
		{	        			
			// File-level states are checked before the per-macro caches. Once the macro file is
			// known to be missing or invalid, every lookup fails at once without reading the file
			// again.
			if (m_undefinedMacroFile)
			{
			    if (throwException)
			        throw new COlpUtilRobotMacrosDoNotExistException();
				return null;
			}
		    if (m_invalidMacroFile)
		    {
		        if (throwException)
		            throw new COlpUtilRobotMacroFileInvalidException();
		        return null;
		    }

		    // Check if macro is known to be undefined
			if (m_undefinedMacros.Contains(macroName))
			{
			    // The negative caches are keyed by the name as requested, not by the spelling
			    // found in the file. With case-insensitive lookup, each spelling is therefore
			    // cached separately.
			    if (throwException)
			        throw new COlpUtilRobotMacroDoesNotExistException();
				return null;
			}
			// Check if macro is known to be empty (without OLP commands)
			if (m_emptyMacros.Contains(macroName))
			{
			    if (throwException)
			        throw new COlpUtilRobotMacroNoOlpCommandsException();
				return null;
			}
		    string foundMacroName;
			// If available macros are not already listed, do it
			if (m_dicAvailableMacros == null)
			{                
			    // The name list is read once. A missing or invalid file sets a flag and leaves
			    // m_dicAvailableMacros null; the flag checks above then return before this block
			    // can run again.
			    ArrayList macroLst;
                try
			    {
			        macroLst = m_txOlpUtilities.GetRobotMacroNames(m_sim.RobotSystem.MacroVendorFile);
			    }
                catch (TxRobotMacrosDoNotExistException)
			    {
			        m_undefinedMacroFile = true;
			        if (throwException)
			            throw new COlpUtilRobotMacrosDoNotExistException();
			        return null;
			    }
                catch (TxRobotMacroFileInvalidException)
			    {
			        m_invalidMacroFile = true;
			        if (throwException)
			            throw new COlpUtilRobotMacroFileInvalidException();
			        return null;
			    }

			    // Register the available macro names (macros are loaded on demand)
                m_dicAvailableMacros = new Dictionary<string, COlpUtilRoboticMacro>();
			    // A null value marks a macro whose commands are not loaded yet. Dictionary.Add
			    // throws on a repeated name, so the list must hold each name once. Names differing
			    // only in case are separate keys here, and the case-insensitive scan below takes
			    // the first one enumerated.
			    foreach (string name in macroLst)
			    {
			        m_dicAvailableMacros.Add(name, null);
			    }
			}			

			// See if the macro is available in current macro file
            foundMacroName = null;
            // A linear scan is used instead of a keyed lookup so the comparison can follow the
            // controller's case rule. For case-insensitive languages, both sides are upper-cased
            // with the invariant culture, so "Weld1" matches "WELD1".
            if (m_sim.RobotSystem.IsControllerLanguageCaseSensitive)
            {
                foreach (string name in m_dicAvailableMacros.Keys)
                {
                    if (name == macroName)
                    {
                        foundMacroName = name;
                        break;
                    }
                }
            }
            else
            {
                string macroNameUpper = macroName.ToUpperInvariant();
                foreach (string name in m_dicAvailableMacros.Keys)
                {
                    if (name.ToUpperInvariant() == macroNameUpper)
                    {
                        foundMacroName = name;
                        break;
                    }
                }
            }

            if (foundMacroName == null)
            {
                // Not found
                m_undefinedMacros.Add(macroName);
                // An unknown name is remembered, so later lookups stop at the cache check above
                // without scanning.
                if (throwException)
                    throw new COlpUtilRobotMacroDoesNotExistException();
                return null;
            }
            // See if the macro is already loaded
            if (m_dicAvailableMacros[foundMacroName] == null)
            {
                // If the utilities return null, the macro is built with a null command collection
                // and still cached, so it is never reloaded.
                TxRoboticCommandData[] robotCommands = null;                
                StringCollection commands = null;
                try
                {
                    robotCommands = m_txOlpUtilities.GetRobotMacroCommands(m_sim.RobotSystem.MacroVendorFile, foundMacroName);
                    if (robotCommands != null)
                    {
                        commands = new StringCollection();
                        for (int i = 0; i < robotCommands.Length; i++)
                        {
                            // Every command text passes through CleanCommand before it is stored.
                            commands.Add(CleanCommand(robotCommands[i].CommandText));
                        }
                    }
                }
                catch (TxRobotMacroDoesNotExistException)
                {
                    m_undefinedMacros.Add(macroName);
                    if (throwException)
                        throw new COlpUtilRobotMacroDoesNotExistException();
                    return null;
                }
                catch (TxRobotMacroNoOlpCommandsException)
                {
                    m_emptyMacros.Add(macroName);
                    if (throwException)
                        throw new COlpUtilRobotMacroNoOlpCommandsException();
                    return null;
                }
                // Once stored, the entry is non-null, so every later lookup that resolves to this
                // name returns the same instance.
                m_dicAvailableMacros[foundMacroName] = new COlpUtilRoboticMacro(m_sim, macroName, commands);
            }
            return m_dicAvailableMacros[foundMacroName];
		}

        /// <summary>
        /// Retrieves the robot module full commands (translated and expanded to actual choices of parameters)
        /// </summary>
        /// <param name="robotModule">The only robot module to retrieve commands from</param>
        /// <param name="parameters">Parameters to pass to the robot module commands</param>
        /// <param name="throwException">True to throw an exception if the macro doesn't exist, false otherwise</param>
        /// <returns>
        /// A TxRoboticCompositeCommandData array containing the commands.
        /// A TxRoboticCompositeCommandData contains information about the Source directive (the command's module and procedure name), the command text and the command subtype (the robotic language renders this information available to its commands)
        /// </returns>
        private TxRoboticCompositeCommandData[] GetRobotModuleCommands(COlpUtilRobotModule robotModule, TxRoboticParam[] parameters, bool throwException)
        {
            // A module is marked invalid or empty on its first failure. Later calls return null
            // and throw only until that condition has been reported for the module name, so
            // callers see each condition once.
            if (m_invalidRobotModules.Contains(robotModule.Name))
            {
                if (throwException && !m_invalidRobotModulesAlreadyReported.Contains(robotModule.Name))
                    throw new COlpUtilRobotMacroFileInvalidException();
                return null;
            }
            // Check if macro is known to be empty (without OLP commands)
            if (m_emptyRobotModules.Contains(robotModule.Name))
            {
                if (throwException && !m_emptyRobotModulesAlreadyReported.Contains(robotModule.Name))
                    throw new COlpUtilRobotMacroNoOlpCommandsException();
                return null;
            }

            TxRoboticCompositeCommandData[] robotCommands = null;
            try
            {
                // Commands are expanded for the given parameters on every call; unlike macros, the
                // results are not cached.
                robotCommands = m_txOlpMacroUtilities.GetRobotModuleCompositeCommands(m_sim.RobotSystem.Robot.TxRobot, robotModule.Name, parameters);
            }
            catch (TxRobotMacroDoesNotExistException)
            {
                // A missing module is neither cached nor thrown, so it is reported as an internal
                // error on every call.
                m_sim.ReportInternalError("COlpUtilDefaultCommandExecutor.GetRobotModuleCommands : robot module {0} not found", robotModule.Name);
                return null;
            }
            catch (TxRobotMacroFileInvalidException)
            {
                m_invalidRobotModules.Add(robotModule.Name);
                if (throwException)
                    throw new COlpUtilRobotMacroFileInvalidException();
                return null;
            }
            catch (TxRobotMacroNoOlpCommandsException)
            {
                m_emptyRobotModules.Add(robotModule.Name);
                if (throwException)
                    throw new COlpUtilRobotMacroNoOlpCommandsException();
                return null;
            }
            return robotCommands;
        }

        /// <summary>
        /// Checks if a specified macro has an entry in current macro file
        /// </summary>
        /// <param name="macroName">Macro name</param>
        /// <returns>True if the macro can be found, false otherwise </returns>
        private bool DoesMacroExist(string macroName)
		{
		    // Errors are swallowed here, but GetMacro still fills the negative caches and may load
		    // the name list, so this check has side effects.
		    return GetMacro(macroName, false) != null;
		}

        private bool DoesRobotModuleProcedureWithoutParameterExist(string sProcName)
        {
            // Without a modules handler, no procedure can be found.
            if (m_sim.RobotSystem.RobotModulesHandler == null)
            {
                return false;
            }
            // The lookup depends on the current module, so the result can change as the call stack
            // changes.
            COlpUtilRobotModuleProcedure procedure = m_sim.RobotSystem.RobotModulesHandler.GetProcedureByName(sProcName, GetCurrentRobotModule());
            if (procedure == null)
            {
                return false;
            }
            // Only a procedure with zero arguments counts; one taking any argument gives false.
            return procedure.ArgumentCount == 0;
        }

        /// <summary>
        /// Display a macro exception error
        /// </summary>
		/// <param name="macroName">macro name</param>
        /// <param name="e">exception</param>
        private void ReportMacroExceptionError(Exception e, string macroName)
        {
            COlpUtilRobotMacroDoesNotExistException macroDNE = e as COlpUtilRobotMacroDoesNotExistException;
            COlpUtilRobotMacrosDoNotExistException macroFileDNE = e as COlpUtilRobotMacrosDoNotExistException;
            COlpUtilRobotMacroFileInvalidException macroFileInvalid = e as COlpUtilRobotMacroFileInvalidException;
            COlpUtilRobotMacroNoOlpCommandsException macroWithoutOLPCommands = e as COlpUtilRobotMacroNoOlpCommandsException;
            // Each kind of failure is reported once: per macro name for missing and empty macros,
            // and once overall for a missing or invalid file. Empty macros give a warning, the
            // others an error. Any other exception is reported every time with its message.
            if (macroDNE != null)
            {
                if (!m_undefinedMacrosAlreadyReported.Contains(macroName))
                {
                    m_sim.ReportError("MACRO_NOT_FOUND", macroName);
                    m_undefinedMacrosAlreadyReported.Add(macroName);
                }
            } else if (macroFileDNE != null) {
                if (!m_undefinedMacroFileAlreadyReported)
                {
                    m_sim.ReportError("MACRO_FILE_NOT_FOUND", m_sim.RobotSystem.MacroVendorFile);
                    m_undefinedMacroFileAlreadyReported = true;
                }
            } else if (macroFileInvalid != null) {
                if (!m_invalidMacroFileAlreadyReported)
                {
                    m_sim.ReportError("MACRO_FILE_INVALID", m_sim.RobotSystem.MacroVendorFile);
                    m_invalidMacroFileAlreadyReported = true;
                }
            } else if (macroWithoutOLPCommands != null) {
                if (!m_emptyMacrosAlreadyReported.Contains(macroName))
                {
                    m_sim.ReportWarning("MACRO_EMPTY", macroName);
                    m_emptyMacrosAlreadyReported.Add(macroName);
                }
            } else {
                m_sim.ReportError("EXCEPTION", e.Message);
            }
        }

        /// <summary>
        /// Display a macro exception error
        /// </summary>
        /// <param name="robotModule">Robot module</param>
        /// <param name="e">exception</param>
        private void ReportRobotModuleExceptionError(Exception e, COlpUtilRobotModule robotModule)
        {
            COlpUtilRobotMacroFileInvalidException robotModuleInvalid = e as COlpUtilRobotMacroFileInvalidException;
            COlpUtilRobotMacroNoOlpCommandsException robotModuleWithoutOLPCommands = e as COlpUtilRobotMacroNoOlpCommandsException;
            // The same once-per-name rule applies, keyed by module name. These sets are also what
            // GetRobotModuleCommands checks before throwing again.
            if (robotModuleInvalid != null)
            {
                if (!m_invalidRobotModulesAlreadyReported.Contains(robotModule.Name))
                {
                    m_sim.ReportError("ROBOT_MODULE_INVALID", robotModule.Name);
                    m_invalidRobotModulesAlreadyReported.Add(robotModule.Name);
                }
            }
            else if (robotModuleWithoutOLPCommands != null)
            {
                if (!m_emptyRobotModulesAlreadyReported.Contains(robotModule.Name))
                {
                    m_sim.ReportWarning("ROBOT_MODULE_EMPTY", robotModule.Name);
                    m_emptyRobotModulesAlreadyReported.Add(robotModule.Name);
                }
            }
            else
            {
                m_sim.ReportError("EXCEPTION", e.Message);
            }
        }

        /// <summary>
        /// Simulates a variable assignation
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="val">New variable value</param>
        /// <returns>Simulation next action to proceed</returns>
        protected EnumOlpUtilSimulationStatus SimulateStringVariableAssignation(string varName, string val)
        {
            Dictionary<string, COlpUtilSimVariable> varList;
            bool bGlobal;
            // GetSimVariable may rewrite varName and reports whether the variable is global.
            COlpUtilSimVariable var = GetSimVariable(ref varName, false, out varList, out bGlobal);
            if (var != null)
            {
                // Remove variable if already exists (because we don't know his variable type)
                if (!bGlobal)
                {
                    // A local variable of any type is removed and re-added as a string, since its
                    // type is unknown. Without the removal, Dictionary.Add below would throw for
                    // the existing name.
                    varList.Remove(varName);
                }
            }
            else
            {
                // An unknown name becomes a local in m_simVariables.
                varList = m_simVariables;
            }
            // Add or update variable (for all types)
            COlpUtilSimStringVariable strVar = new COlpUtilSimStringVariable(varName, val);
            if (!bGlobal)
            {
                varList.Add(varName, strVar);
                m_sim.NotifyVariableValueChanged(strVar);
            }
            else
            {
                // Globals go to the handler; no NotifyVariableValueChanged is raised from here for
                // them.
                m_sim.GlobalVariablesHandler.AddGlobalVariable(strVar);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Simplifies an arithmetic or logic expression : environment data replacement, simulation variables replacement and expression evaluation
        /// </summary>
        /// <param name="sExpression">Expression to simplify</param>
        /// <returns>True if the expression could be handled properly, false otherwise</returns>
        private bool SimplifyExpression(ref string sExpression)
        {
            // Quoted strings and names of defined data skip both replacement and evaluation and
            // return true unchanged.
            if (!C_REGEX_QUOTED_STRING_EXPRESSION.IsMatch(sExpression) && !m_sim.RobotSystem.IsNameOfDefinedData(sExpression))
            {
                // . Replace numeric variables
                sExpression = ReplaceVariables(sExpression);
                // This is checked again after replacement, so a quoted string or a defined data
                // name produced by ReplaceVariables is returned as it is instead of being
                // evaluated.
                if (!C_REGEX_QUOTED_STRING_EXPRESSION.IsMatch(sExpression) && !m_sim.RobotSystem.IsNameOfDefinedData(sExpression))
                {
                    decimal dExpressionResult = EvaluateArithmeticExpression(sExpression);
                    // An EvaluateArithmeticExpression result equal to this exact value is treated
                    // as failure. sExpression has already been through ReplaceVariables by now, so
                    // the caller gets the variable-replaced text back together with false.
                    if (dExpressionResult == -999999.270471m)
                    {
                        return false;
                    }
                    sExpression = COlpUtilMisc.DecimalToString(dExpressionResult);
                }
            }
            return true;
        }

        /// <summary>
        /// Simulates a robot module function calling
        /// </summary>        
        /// <param name="sModuleName">Function name</param>
        /// <param name="asParameterNames">Function parameters</param>
        /// <param name="sReturnVariable">Variable to set the return value if any</param>
        /// <param name="bIssueWarningIfSimulationFails">Error or warning reporting</param>
        /// <param name="additionalCallInfo">Additional call information (it may or not be used by the simulator, in function of the company specific simulation way)</param>
        /// <param name="interrupt">The interrupt that triggered the procedure call</param>
        /// <returns>Simulation next action to proceed</returns>
        private EnumOlpUtilSimulationStatus SimulateFunctionCall(string sModuleName, string[] asParameterNames, string sReturnVariable, bool bIssueWarningIfSimulationFails,
            IOlpUtilRobotModuleProcedureAdditionalCallInfo additionalCallInfo, COlpUtilSimInterrupt interrupt)
        {
            // Ignore logical commands
            if (m_bIgnoreLogic)
            {
                // With m_bIgnoreLogic set, the call is skipped entirely and any return variable is
                // left unassigned.
                m_sim.ReportDebugNote("CALL logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            IOlpUtilCallableObject calledObject = null;
            if (m_sim.RobotSystem.RobotModulesHandler != null)
            {
                // The name is looked up relative to the module on top of the call stack. A cell
                // robotic operation is tried only when no procedure matched and operations with
                // arguments are supported.
                calledObject = m_sim.RobotSystem.RobotModulesHandler.GetProcedureByName(sModuleName, GetCurrentRobotModule());
            }
            if (calledObject == null && COlpUtilMisc.IsRoboticOperationWithArgumentsSupported)
            {
                calledObject = GetCalledOperationByNameInCell(sModuleName);
            }
            if (calledObject == null)
            {
                if (bIssueWarningIfSimulationFails)
                {
                    if (COlpUtilMisc.IsRoboticOperationWithArgumentsSupported)
                    {
                        m_sim.ReportWarning("SIM_CALL_WITH_PARAMS_FAILED_MODULE_PROC_OR_OPERATION_NOT_FOUND",
                                            sModuleName);
                    }
                    else
                    {
                        m_sim.ReportWarning("SIM_CALL_WITH_PARAMS_FAILED_MODULE_PROC_NOT_FOUND", sModuleName);
                    }
                }
                if (sReturnVariable != null)
                {
                    // Ensure that return variable is set even in failure
                    SimulateVariableAssignation(sReturnVariable, "0");
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // Make sure expressions are simple (i.e. composed by simple expressions and numeric variables)
            if (asParameterNames != null)
            {
                for (int i = 0; i < asParameterNames.Length; i++)
                {
                    // SimplifyArrayVariable rewrites the caller's array elements in place and
                    // skips null entries. A single parameter it cannot simplify stops the whole
                    // call as NOT_SIMULATED, leaving the return variable untouched.
                    if ((asParameterNames[i] != null) && !SimplifyArrayVariable(ref asParameterNames[i]))
                    {
                        return EnumOlpUtilSimulationStatus.NOT_SIMULATED;
                    }
                }
                // Since logical operations are calculated in table definitions, if we have parameters with them,
                // the function has to be called with traverser to inform argument value.
                StringCollection asExpressionsToEvaluate = new StringCollection();
                StringCollection asParameters = new StringCollection();
                int length = asParameterNames.Length;
                bool bExpressionOfLogicalOperatorFound = false;
                for (int i = 0; i < length; i++)
                {
                    string sParameter = asParameterNames[i];
                    if (sParameter != null)
                    {
                        // . Remove logical operators
                        sParameter = C_REGEX_LOGICAL_OPERATORS.Replace(sParameter, "@$1@");
                        // Logical operators are wrapped in @ for the ReplaceFunctions pass and
                        // unwrapped again afterwards. Extracted expressions land in
                        // asExpressionsToEvaluate, which is cleared after each parameter so the
                        // check below applies per parameter.
                        sParameter = ReplaceFunctions(sParameter, 2, asExpressionsToEvaluate);
                        sParameter = C_REGEX_LOGICAL_OPERATORS_WITH_AT_BRACKETS.Replace(sParameter, "$1");
                        if (asExpressionsToEvaluate.Count != 0)
                        {
                            bExpressionOfLogicalOperatorFound = true;
                            // Only parameters that yielded expressions are rewritten in the array;
                            // the others keep their simplified text.
                            asParameterNames[i] = sParameter;
                            foreach (string sExpToEvaluate in asExpressionsToEvaluate)
                            {
                                asParameters.Add(sExpToEvaluate);
                            }
                            asExpressionsToEvaluate.Clear();
                        }
                    }
                }
                if (bExpressionOfLogicalOperatorFound)
                {
                    string text = sModuleName + "(";
                    foreach (string param in asParameterNames)
                    {
                        text += param + ",";
                    }
                    // Trim strips the comma left after the last argument, and any comma at either
                    // end of the whole text. For example, "P" with ["a","b"] builds "P(a,b," and
                    // becomes "P(a,b)". A null argument leaves an empty slot, so ["a",null,"b"]
                    // gives "P(a,,b)", while a trailing null disappears: ["a",null] gives "P(a)".
                    text = text.Trim(',') + ")";
                    asParameters.Add(text);
                    // The collected expressions are traversed first and then the rebuilt call, all
                    // with the caller's local variables, so names in the arguments resolve as they
                    // would here. This call returns without simulating the procedure; the rebuilt
                    // call does that when it is traversed.
                    m_sim.PushCommandsTraverser(asParameters, false, m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables);
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }
            COlpUtilSimVariable[] olpLocalVariables;
            // GetCheckParameters produces the local variables the body will see. On failure the
            // call is skipped with PROCESS_NEXT_STEP rather than treated as a simulation failure.
            if (!GetCheckParameters(calledObject, asParameterNames, additionalCallInfo, out olpLocalVariables))
            {
                if (bIssueWarningIfSimulationFails)
                {
                    m_sim.ReportWarning("SIM_CALL_WITH_PARAMS_FAILED_INVALID_PARAMETERS", sModuleName);
                }
                if (sReturnVariable != null)
                {
                    // Ensure that return variable is set even in failure
                    SimulateVariableAssignation(sReturnVariable, "0");
                }
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // A robotic operation is simulated as a call path with the checked locals and return
            // variable; module procedures go through the traverser pushes below.
            COlpUtilRobotSystemRoboticOperation robOp = calledObject as COlpUtilRobotSystemRoboticOperation;
            if (robOp != null)
            {
                // Callable robotic operation could not be implemented as macros
                return SimulateCallPath(robOp, false, olpLocalVariables, sReturnVariable);
            }
            COlpUtilRobotModuleProcedure procedure = calledObject as COlpUtilRobotModuleProcedure;
            if (procedure != null)
            {
                StringCollection asCommands = procedure.GetBody(m_sim, additionalCallInfo);
                if (asCommands != null)
                {
                    if (m_sim.CurrentLocationsAndCommandsTraverser.IsInterrupt)
                    {
                        // Each PushInterruptTrapRoutineTraverser call below reads CurrentInterrupt
                        // from whatever traverser is current at that moment. After the first push,
                        // that is the traverser just pushed.
                        m_sim.DisplayMessage("SIMULATING_ROBOT_INTERRUPT_PROC", procedure.Name);

                        // Add command to perform after traversing the procedure body: restore the context for the interrupt that we stopped
                        m_sim.PushInterruptTrapRoutineTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallFunctionExecutionEndedCommand(m_sim, procedure.Name, procedure.ParentModule.Name), m_sim.CurrentLocationsAndCommandsTraverser.CurrentInterrupt);

                        // Add preamble at the beginning of the procedure body ("ACT")
                        AddControllerSpecificCommandsToSimulateInterruptTrapRoutine(ref asCommands, procedure.Name);

                        // Add procedure body commands
                        m_sim.PushInterruptTrapRoutineTraverser(asCommands, m_sim.CurrentLocationsAndCommandsTraverser.CurrentInterrupt, !procedure.IsDummy);

                        // Initialize the new context for the interrupt procedure: set the return variable and parameters 
                        m_sim.CurrentLocationsAndCommandsTraverser.ReturnVariable = sReturnVariable;
                        // This follows the same rule as the non-interrupt branch. The current
                        // traverser here is the interrupt body traverser just pushed, so the
                        // return variable and the locals belong to it.
                        m_sim.CurrentLocationsAndCommandsTraverser.AddLocalVariables(olpLocalVariables);

                        // Add "NotifyCallFunctionExecutionStarted" command at the beginning, to keep track of the interrupt and module (the "ACT" proc belongs to "Default")
                        m_sim.PushInterruptTrapRoutineTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallFunctionExecutionStartedCommand(m_sim, procedure.Name, procedure.ParentModule.Name), m_sim.CurrentLocationsAndCommandsTraverser.CurrentInterrupt);
                    }
                    else
                    {
                        m_sim.DisplayMessage("SIMULATING_ROBOT_MODULE_PROC", procedure.Name);

                        // Add command to perform after traversing the procedure body
                        m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallFunctionExecutionEndedCommand(m_sim, procedure.Name, procedure.ParentModule.Name));

                        // Add procedure body commands
                        m_sim.PushCommandsTraverser(asCommands, !procedure.IsDummy);

                        // PushCommandsTraverser makes the newly pushed traverser current, so the
                        // return variable and local variables land on the body traverser pushed
                        // just above, not on the caller's traverser. Moving these two lines after
                        // the next push would attach them to the start-notification traverser
                        // instead.
                        m_sim.CurrentLocationsAndCommandsTraverser.ReturnVariable = sReturnVariable;
                        m_sim.CurrentLocationsAndCommandsTraverser.AddLocalVariables(olpLocalVariables);

                        // Traversers pushed later run first, so the three pushes run as start
                        // notification, then body, then end notification. The start command must
                        // be pushed last so that it pushes the procedure on m_callStack before any
                        // body command resolves names through GetCurrentRobotModule.
                        m_sim.PushCommandsTraverser(COlpUtilRoboticCommand.CreateSimNotifyCallFunctionExecutionStartedCommand(m_sim, procedure.Name, procedure.ParentModule.Name));
                    }
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }
            // Reached when the called object is neither an operation nor a procedure, or when
            // GetBody returned null.
            if (bIssueWarningIfSimulationFails)
            {
                if (COlpUtilMisc.IsRoboticOperationWithArgumentsSupported)
                {
                    m_sim.ReportWarning("SIM_CALL_WITH_PARAMS_FAILED_MODULE_PROC_OR_OPERATION_NOT_FOUND", sModuleName);
                }
                else
                {
                    m_sim.ReportWarning("SIM_CALL_WITH_PARAMS_FAILED_MODULE_PROC_NOT_FOUND", sModuleName);
                }
                if (sReturnVariable != null)
                {
                    // Ensure that return variable is set even in failure
                    SimulateVariableAssignation(sReturnVariable, "0");
                }
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// By default no preamble is added. Overrides may replace the list through ref before it is
        /// pushed as the routine body.
        /// </summary>
        protected virtual void AddControllerSpecificCommandsToSimulateInterruptTrapRoutine(ref StringCollection cmds, string procName)
        {
        }

        /// <summary>
        /// Reads the top of m_loopAndConditionStack without removing it.
        /// </summary>
        protected virtual Regex GetRegexStartBlock()
        {
            return m_loopAndConditionStack.Peek().StartBlockRegex;
        }

        protected virtual Regex GetRegexEndBlock()
        {
            return m_loopAndConditionStack.Peek().EndBlockRegex;
        }

        protected EnumOlpUtilSimulationStatus SimulateNote(COlpUtilRoboticCommand command)
        {
            // Only text matching C_REGEX_NOTE_CMD produces a note. Group 1 is the note text, and
            // variables and signals inside its quoted parts are replaced before reporting. A
            // non-matching command is skipped silently.
            Match m = C_REGEX_NOTE_CMD.Match(command.Text);
            if (m != null && m.Success)
            {
                string noteText = m.Groups[1].Value;
                noteText = ReplaceVariablesAndSignalsInQuotedExpressions(noteText);
                return SimulateNote(noteText);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        protected EnumOlpUtilSimulationStatus SimulateNote(string commandText)
        {
            // The text is reported as the argument of the SIM_USER_NOTE message.
            m_sim.ReportNote("SIM_USER_NOTE", commandText);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
    }
}
