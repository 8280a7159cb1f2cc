/*
 * Simulates the control-flow instructions of a robot program: infinite, repeat and while loops,
 * if/elseif/else/endif, switch and its break, loop break and continue, the generic End,
 * parallel-task end and restart, structure-variable copies and pause. Block-opening handlers push
 * an info object onto m_loopAndConditionStack, and the matching closing handlers peek it, check
 * its type, jump the commands traverser, and pop it when the block is finished.
 * m_dStartLoopSimulationTime records the simulation time at a loop's start or last iteration, so a
 * loop that goes round without time advancing is made to wait one player time interval. Every
 * handler first honours m_bIgnoreLogic. Each returns PROCESS_NEXT_STEP, WAIT_CALLBACK or FAILURE
 * to the simulator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization.Formatters;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        #region commands simulation

        #region infinite loop
        /// <summary>
        /// Closes an infinite loop by jumping back to its start on every pass, so the entry on top
        /// of the stack is only peeked and never popped here.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateEndInfiniteLoop()
        {
            // When logic is ignored, the instruction is only noted in the debug output and
            // simulation moves on without touching the stack.
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("END INFINITE LOOP logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // An end instruction with no open block is a failure, reported with both the end and
            // the start block names.
            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ENDLOOP_BLOCK_NAME, C_STR_LOOP_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The innermost open block must be an infinite loop; any other kind on top, such as an
            // if, means the blocks are badly nested and the error names what was found there.
            COlpUtilInfiniteLoopInfo info = m_loopAndConditionStack.Peek() as COlpUtilInfiniteLoopInfo;
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ENDLOOP_BLOCK_NAME, C_STR_LOOP_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The start and end regexes let the traverser match nested loops of the same kind when
            // it searches backwards for the start; a false result aborts the simulation.
            bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToStartBlock(info.StartLoopRegex, info.EndLoopRegex);
            if (!bRet)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { C_STR_ENDLOOP_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Equal times mean no simulation time passed since the loop started or since its last
            // pass. Example: recorded time 2.0, current time 2.0 and an interval of 0.1 register a
            // 0.1 dummy wait, set the recorded time to 2.1 and return WAIT_CALLBACK. A loop with
            // no motion therefore costs one interval per pass instead of spinning at a fixed time.
            if (m_dStartLoopSimulationTime == m_sim.EngineServices.CurrentSimulationTime)
            {
                OlpUtilOnTuneEventDelegate evtHandler = null;
                ArrayList userData = null;
                PerformActionsBeforeWaitTime(m_sim.CurrentSimulatedLocation, EnumOlpUtilWaitTimeType.DUMMY, ref evtHandler, ref userData);
                // The dummy wait lasts exactly one simulation player time interval, with the
                // handler and user data prepared by PerformActionsBeforeWaitTime for the current
                // location.
                m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.DUMMY, TxApplication.ActiveDocument.SimulationPlayer.TimeInterval, evtHandler, userData);
                // The recorded time is moved forward by the same interval, so the next pass
                // compares against the time this wait will reach.
                m_dStartLoopSimulationTime += TxApplication.ActiveDocument.SimulationPlayer.TimeInterval;
                return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
            }

            // Time did advance during this pass, so the current time becomes the reference for the
            // next check.
            m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

        }
        #endregion

        #region repeat
        /// <summary>
        /// Opens a repeat loop. Its condition is only known and evaluated at ENDREPEAT, so here the
        /// block is just pushed and the time is recorded.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateRepeatLoop(COlpUtilRepeatLoopInfo info)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("REPEAT logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The pushed info stays on the stack until SimulateEndRepeatLoop sees its condition
            // satisfied.
            m_loopAndConditionStack.Push(info);

            // register simulation time for infinite loop checking purpose
            m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Closes a repeat loop using the condition text found on the end instruction.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateEndRepeatLoop(String cond)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ENDREPEAT logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ENDREPEAT_BLOCK_NAME, C_STR_REPEAT_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Only a repeat-loop entry on top of the stack is accepted; anything else fails as
            // wrong nesting.
            COlpUtilRepeatLoopInfo info = (m_loopAndConditionStack.Peek() as COlpUtilRepeatLoopInfo);
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ENDREPEAT_BLOCK_NAME, C_STR_REPEAT_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The condition is stored on the info before it is evaluated, because it comes from
            // the end instruction rather than from the opening REPEAT.
            info.Condition = cond;
            // A false result sends the traverser back to the REPEAT, so the body runs again; a
            // true result pops the entry and execution continues after ENDREPEAT.
            if (!info.EvaluateContinueCondition())
            {
                bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToStartBlock(info.StartLoopRegex, info.EndLoopRegex);
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { C_STR_ENDREPEAT_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }

                // Same zero-time guard as for the infinite loop: when no simulation time passed
                // since the last pass, a dummy wait of one time interval is inserted before the
                // next pass.
                if (m_dStartLoopSimulationTime == m_sim.EngineServices.CurrentSimulationTime)
                {
                    // check for infinite loop or loop of big duration simulation...
                    OlpUtilOnTuneEventDelegate evtHandler = null;
                    ArrayList userData = null;
                    PerformActionsBeforeWaitTime(m_sim.CurrentSimulatedLocation, EnumOlpUtilWaitTimeType.DUMMY, ref evtHandler, ref userData);
                    m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.DUMMY, TxApplication.ActiveDocument.SimulationPlayer.TimeInterval, evtHandler, userData);
                    m_dStartLoopSimulationTime += TxApplication.ActiveDocument.SimulationPlayer.TimeInterval;
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }

                // Time advanced, so this pass's time becomes the reference for the next one.
                m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
            }
            else
            {
                //Stop the loop :
                m_loopAndConditionStack.Pop();
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        #endregion

        #region while
        /// <summary>
        /// Opens a while loop. The condition is evaluated here at entry and again at each ENDWHILE.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateWhileLoop(COlpUtilWhileLoopInfo info)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("WHILE logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            StringCollection retExplodedCommands;
            // handle function calls within the while continue condition
            if (NumberOfFunctionCallsInExpression(info.ContinueCondition) > 0 &&
                ExplodeCommandContainingFunctionCalls(info.ContinueCondition, info.WhileInstructionFormat, out retExplodedCommands))
            {
                // The exploded statements are kept on the info, and the loop is not pushed yet;
                // SimulateEndWhileLoop later uses the same list to re-run these statements before
                // each re-evaluation.
                info.ExplodedStrings = retExplodedCommands;
                // The while loop will be evaluated after all the exploded statements will have been reduced to a single term value
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // A true condition pushes the loop so that ENDWHILE can find it; a false one leaves
            // the stack unchanged.
            if (info.EvaluateContinueCondition())
                m_loopAndConditionStack.Push(info);
            else
            {
                // Jump after matching "EndWhile"
                bool bRet = m_sim.JumpToPreviousEndBlock(info.StartLoopRegex, info.EndLoopRegex);
                // Failing to find the matching end block aborts the simulation.
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { C_STR_WHILE_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
                // The reference time is reset after skipping the loop, so a later loop does not
                // compare against a stale value.
                m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Ends one pass of the parallel task: it either restarts the task at once or suspends it
        /// until its operands change.
        /// </summary>
        internal EnumOlpUtilSimulationStatus SimulateEndParallelTask()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("EndParallelTask logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // With no operand handler there is nothing to wait on, and a pending change means the
            // operands changed already, so in both cases the task restarts now.
            if (m_sim.ParallelTaskOperandsHandler == null || m_sim.ParallelTaskRegisteredOperandsHaveChanged)
            {
                return SimulateRestartParallelTask();
            }

            // register to 'parallel task's operands modified' event
            m_sim.ParallelTaskIsWaitingForActivation = true;

            // WAIT_CALLBACK suspends this simulator while ParallelTaskIsWaitingForActivation is
            // set.
            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

        // Simulate the starting of a new instance of the "parallel" task, using the latest variable values
        internal EnumOlpUtilSimulationStatus SimulateRestartParallelTask()
        {
            // Unregister all simulators when updatable variables changed
            if (m_sim.ParallelTaskOperandsHandler != null)
            {
                // Callbacks are unregistered and both flags cleared before the restart, so no
                // earlier change notification fires again for the new pass.
                m_sim.ParallelTaskOperandsHandler.UnregisterParallelTaskCallbacks(m_sim);

                // simulation of the task will start again right after the evaluation of the condition containing variables modification
                m_sim.ParallelTaskRegisteredOperandsHaveChanged = false;
                m_sim.ParallelTaskIsWaitingForActivation = false;
            }

            // A pseudo command carrying the StartParallelTask marker text is built so that the
            // generic goto logic can search for it.
            COlpUtilRoboticCommand pseudoCommand = new COlpUtilRoboticCommand("# StartParallelTask", m_sim);
            // The search runs backward from the current position toward that marker; the two null
            // arguments are passed as they stand.
            var status = SimulateGotoBefore(pseudoCommand, null, null, EnumOlpUtilSimDirection.BACKWARD);
            // After a successful jump, the next step is simulated at once rather than on a later
            // cycle; any other status is returned to the caller untouched.
            if (status == EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP)
            {
                m_sim.SimulateNextStep();
            }

            return status;
        }

        /// <summary>
        /// Closes a while loop: re-runs any exploded condition statements, then jumps back to the
        /// WHILE or pops the loop.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateEndWhileLoop()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ENDWHILE logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ENDWHILE_BLOCK_NAME, C_STR_WHILE_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            COlpUtilWhileLoopInfo info = (m_loopAndConditionStack.Peek() as COlpUtilWhileLoopInfo);
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ENDWHILE_BLOCK_NAME, C_STR_WHILE_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }


            // A non-null ExplodedStrings means the condition held function calls, so those
            // statements must run again before each evaluation.
            if (info.ExplodedStrings != null)
            {
                // The flag makes this a two-phase step. On the first arrival the exploded
                // statements plus an ENDWHILE copy are pushed as a nested traverser. When that
                // ENDWHILE copy runs, execution comes back here with the flag set, and it goes on
                // to evaluation.
                if (!info.IsEndWhileExploded)
                {
                    // The Contains check keeps the end-while instruction from being appended again
                    // on every later pass of the loop.
                    if (!info.ExplodedStrings.Contains(info.EndWhileInstructionFormat))
                        info.ExplodedStrings.Add(info.EndWhileInstructionFormat);
                    // Inteprete the statements of the exploded while continue condition as well as the enendwhile instructions
                    m_sim.PushCommandsTraverser(info.ExplodedStrings, false,
                        m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables);
                    // The new traverser shares the current local variables, so values set by the
                    // exploded statements are visible to the condition.
                    info.IsEndWhileExploded = true;
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
                // Second arrival: the flag is cleared for the next pass, and the condition is
                // evaluated with the updated values.
                info.IsEndWhileExploded = false;
            }

            // While the condition holds, the traverser returns to the start block and the entry
            // stays on the stack; once it fails, the entry is popped and execution moves past
            // ENDWHILE.
            if (info.EvaluateContinueCondition())
            {
                // The start and end regexes let the backward search skip nested while blocks when
                // it looks for the matching start.
                bool bRet = m_sim.JumpToPreviousStartBlock(info.StartLoopRegex, info.EndLoopRegex);
                if (!bRet)
                {

                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { C_STR_ENDWHILE_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }


                // Zero-time guard as in the other loops: a pass that consumed no simulation time
                // costs one dummy time interval.
                if (m_dStartLoopSimulationTime == m_sim.EngineServices.CurrentSimulationTime)
                {
                    // check for infinite loop or loop of big duration simulation...
                    OlpUtilOnTuneEventDelegate evtHandler = null;
                    ArrayList userData = null;
                    PerformActionsBeforeWaitTime(m_sim.CurrentSimulatedLocation, EnumOlpUtilWaitTimeType.DUMMY, ref evtHandler, ref userData);
                    m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.DUMMY, TxApplication.ActiveDocument.SimulationPlayer.TimeInterval, evtHandler, userData);
                    m_dStartLoopSimulationTime += TxApplication.ActiveDocument.SimulationPlayer.TimeInterval;
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }

                m_dStartLoopSimulationTime = m_sim.EngineServices.CurrentSimulationTime;
            }
            else
            {
                //Stop the loop :
                m_loopAndConditionStack.Pop();
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion


        #region general end
        /// <summary>
        /// simulate "End" for if, loop, while, switch cases and switch structure ending
        /// </summary>
        /// <returns></returns>
        protected EnumOlpUtilSimulationStatus SimulateEndLoopOrCond()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("End logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilIfConditionInfo ifInfo = null;
            COlpUtilWhileLoopInfo whileInfo = null;
            COlpUtilForLoopInfo forInfo = null;
            COlpUtilSwitchConditionInfo switchInfo = null;

            // Entries of other kinds are popped and dropped until an if, switch, while or for
            // entry is on top. For example, a repeat entry above an if is discarded, and the End
            // then closes the if.
            while (null == ifInfo && null == whileInfo && null == forInfo && null == switchInfo && m_loopAndConditionStack.Count > 0)
            {
                ifInfo = m_loopAndConditionStack.Peek() as COlpUtilIfConditionInfo;
                switchInfo = m_loopAndConditionStack.Peek() as COlpUtilSwitchConditionInfo;
                whileInfo = m_loopAndConditionStack.Peek() as COlpUtilWhileLoopInfo;
                forInfo = m_loopAndConditionStack.Peek() as COlpUtilForLoopInfo;
                if (null == ifInfo && null == switchInfo && null == whileInfo && null == forInfo)
                {
                    m_loopAndConditionStack.Pop();
                }
            }

            // An empty stack here means no enclosing if, switch, for or while was found, even if
            // entries of other kinds were discarded on the way.
            if (0 == m_loopAndConditionStack.Count)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { m_sBreakBlocName, "" });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The specific end handler is called for the entry found; it peeks the same top entry
            // again and does its own type check.
            if (null != ifInfo)
            {
                return SimulateEndIf();
            }
            else if (null != switchInfo)
            {
                return SimulateEndSwitch();
            }
            else if (null != forInfo)
            {
                return SimulateEndForLoop();
            }
            else if (null != whileInfo)
            {
                return SimulateEndWhileLoop();
            }


            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion

        #region switch structure break
        /// <summary>
        /// Handles a break inside a switch. Only a switch entry on top of the stack is accepted, so
        /// an if still open inside the case makes this fail.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateSwitchBreak()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("BREAK (Switch) logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { m_sBreakBlocName, C_STR_SWITCH_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // A non-switch entry on top is reported as wrong nesting, naming the type found there.
            COlpUtilSwitchConditionInfo info = (m_loopAndConditionStack.Peek() as COlpUtilSwitchConditionInfo);
            if (null != info)
            {
                // The switch entry is popped before the jump, so the stack is already closed even
                // when the end-block search fails.
                m_loopAndConditionStack.Pop();
                bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(info.StartBlockRegex, info.EndBlockRegex);
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", new object[] { C_STR_SWITCHCASE_BLOCK_NAME, C_STR_SWITCH_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { m_sBreakBlocName, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion

        #region break loop
        /// <summary>
        /// Leaves the innermost loop: open condition blocks above it are discarded, then the loop
        /// itself is popped and the traverser jumps to its end.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateBreakLoop()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("BREAK (Loop) logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            // Every COlpUtilConditionInfo entry above the loop is popped, since the break leaves
            // them unfinished.
            while (m_loopAndConditionStack.Count > 0 && m_loopAndConditionStack.Peek() as COlpUtilConditionInfo != null)
            {
                m_loopAndConditionStack.Pop();
            }

            if (0 == m_loopAndConditionStack.Count)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { m_sBreakBlocName, "" });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // After the condition entries are removed, the top entry must be a loop; anything else
            // fails as wrong nesting.
            if (m_loopAndConditionStack.Peek() as COlpUtilLoopInfo == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { m_sBreakBlocName, "", m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The loop entry is popped before the jump, so no end handler runs for it; only the
            // traverser position moves to the block end.
            COlpUtilLoopInfo info = (m_loopAndConditionStack.Peek() as COlpUtilLoopInfo);
            m_loopAndConditionStack.Pop();
            bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(info.StartBlockRegex, info.EndBlockRegex);
            if (!bRet)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { m_sBreakBlocName });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }


            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        #endregion

        #region structure simulation

        /// <summary>
        /// Tells whether a name is a structure by looking for any variable whose key starts with
        /// the name followed by a dot, first among local and then among global variables.
        /// </summary>
        public bool IsStructureVariable(String name)
        {
            // The boolean is passed as the ignoreCase argument of StartsWith, so a controller
            // language that is not case sensitive gets case-insensitive matching. Example: with
            // prefix "tool." the key "TOOL.x" matches only in that case, and "toolx" never
            // matches.
            bool bCaseSensitive = !RobotSystem.IsControllerLanguageCaseSensitive;
            String sVarName = name;
            String sPrefix;
            SimplifyArrayVariable(ref sVarName);
            sPrefix = sVarName + ".";

            // The local lookup is guarded against a missing simulator, traverser or local table,
            // while the global lookup below has no such guard.
            if (null != m_sim && null != m_sim.CurrentLocationsAndCommandsTraverser && null != m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables)
            {
                foreach (KeyValuePair<String, COlpUtilSimVariable> pair in m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables)
                {
                    if (pair.Key.StartsWith(sPrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                    {
                        return true;
                    }
                }
            }
            // Globals are searched only when no local key matched the prefix.
            foreach (KeyValuePair<String, COlpUtilSimVariable> pair in m_simVariables)
            {
                if (pair.Key.StartsWith(sPrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gathers the field variables of a structure. Local fields win: globals are searched only
        /// when no local field matched, so the two sets are never mixed.
        /// </summary>
        public List<COlpUtilSimVariable> GetStructureFieldVariables(String sStructVarName)
        {
            bool bCaseSensitive = !RobotSystem.IsControllerLanguageCaseSensitive;
            List<COlpUtilSimVariable> varsArray = new List<COlpUtilSimVariable>();
            String sPrefix = sStructVarName + ".";
            foreach (KeyValuePair<String, COlpUtilSimVariable> pair in m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables)
            {
                if (pair.Key.StartsWith(sPrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                {
                    varsArray.Add(pair.Value);
                }
            }
            // An empty list comes back when neither scope has a key starting with the name and a
            // dot.
            if (varsArray.Count <= 0)
            {
                foreach (KeyValuePair<String, COlpUtilSimVariable> pair in m_simVariables)
                {
                    if (pair.Key.StartsWith(sPrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                    {
                        varsArray.Add(pair.Value);
                    }
                }
            }
            return varsArray;
        }

        /// <summary>
        /// Copies every field of one structure into another by key prefix. Example: from "a" to
        /// "b", the key "a.x" becomes "b.x".
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateStructureFieldsAssignment(String structNameFrom, String structNameTo)
        {
            bool bCaseSensitive = !RobotSystem.IsControllerLanguageCaseSensitive;
            String sourcePrefix = structNameFrom + ".";
            // The dot is appended before SimplifyArrayVariable runs, so the simplified text is
            // what both prefix matching and the later Substring length are based on.
            SimplifyArrayVariable(ref sourcePrefix);
            String destPrefix = structNameTo + ".";
            SimplifyArrayVariable(ref destPrefix);
            Dictionary<String, COlpUtilSimVariable> newVarsToAdd = new Dictionary<string, COlpUtilSimVariable>();
            Dictionary<String, COlpUtilSimVariable> localVars = m_sim.CurrentLocationsAndCommandsTraverser.LocalSimVariables;

            // Source fields are collected into a separate dictionary first, because destination
            // entries are later added to localVars, and changing a dictionary while it is being
            // enumerated throws.
            foreach (KeyValuePair<String, COlpUtilSimVariable> pair in m_simVariables)
            {
                if (pair.Key.StartsWith(sourcePrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                {
                    if (newVarsToAdd.ContainsKey(pair.Key))
                    {
                        newVarsToAdd.Remove(pair.Key);
                    }
                    newVarsToAdd.Add(pair.Key, pair.Value);
                }
            }
            // Local fields are gathered after globals, and any key already present is removed and
            // re-added, so a local field overrides the global field with the same key.
            foreach (KeyValuePair<String, COlpUtilSimVariable> pair in localVars)
            {
                if (pair.Key.StartsWith(sourcePrefix, bCaseSensitive, CultureInfo.CurrentCulture))
                {
                    if (newVarsToAdd.ContainsKey(pair.Key))
                    {
                        newVarsToAdd.Remove(pair.Key);
                    }
                    newVarsToAdd.Add(pair.Key, pair.Value);
                }
            }

            // newVarsToAdd is the only thing enumerated here, so it is safe to add to localVars
            // and m_simVariables inside this loop.
            foreach (KeyValuePair<String, COlpUtilSimVariable> pair in newVarsToAdd)
            {
                // The field part is the key without the source prefix; for "a.x" with prefix "a."
                // this is "x".
                String localKey = pair.Key.Substring(sourcePrefix.Length);
                String destKey = destPrefix + localKey;
                GetSimVariable(pair.Value.ValueAsString.Trim(new char[] { '\"' }));
                // A destination starting with the return prefix has that prefix removed, and the
                // field is assigned as a global variable through SimulateVariableAssignation after
                // any existing entry of that name is removed.
                if (destPrefix.StartsWith(C_STR_RETURN_PREFIX, bCaseSensitive, CultureInfo.CurrentCulture))
                {
                    String fieldVarName = destKey.Substring(C_STR_RETURN_PREFIX.Length);
                    if (m_simVariables.ContainsKey(fieldVarName))
                    {
                        m_simVariables.Remove(fieldVarName);
                    }
                    SimulateVariableAssignation(fieldVarName, pair.Value.ValueAsString);
                }
                else
                {
                    // Other destinations are written to the local variables, and an existing entry
                    // for the destination key is replaced.
                    if (localVars.ContainsKey(destKey))
                    {
                        localVars.Remove(destKey);
                    }
                    localVars.Add(destKey, pair.Value);
                }
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        #endregion

        #region continue instruction
        /// <summary>
        /// Overload without an end-condition regex; it passes null to the general form.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateContinueLoop()
        {
            return SimulateContinueLoop(null);
        }

        /// <summary>
        /// Skips to the end of the current loop pass. Any if blocks open inside the loop are popped
        /// and counted, and the loop entry is left on the stack.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateContinueLoop(Regex rEndCond)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("CONTINUE logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // nIfLevel counts the if entries popped, and is passed to the traverser along with the
            // regexes for the jump before the loop end. Example: a continue inside two nested ifs
            // pops both and passes 2.
            int nIfLevel = 0;
            while (m_loopAndConditionStack.Count > 0 && m_loopAndConditionStack.Peek() as COlpUtilIfConditionInfo != null)
            {
                m_loopAndConditionStack.Pop();
                nIfLevel++;
            }

            if (0 == m_loopAndConditionStack.Count)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_CONTINUE_BLOCK_NAME, "" });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The entry left after the ifs must be a loop; a switch or other block on top fails as
            // wrong nesting.
            COlpUtilLoopInfo info = (m_loopAndConditionStack.Peek() as COlpUtilLoopInfo);
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_CONTINUE_BLOCK_NAME, "", m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // The traverser is placed before the loop's end instruction, so the normal end handler
            // then decides whether another pass runs.
            bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpBeforeEndBlock(info.StartBlockRegex, info.EndBlockRegex, rEndCond, nIfLevel);
            if (!bRet)
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", new object[] { C_STR_CONTINUE_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }


            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }
        #endregion

        #region if condition

        /// <summary>
        /// Opens an if. The entry is pushed whether or not the condition holds, because ELSEIF,
        /// ELSE and ENDIF all expect to find it on top of the stack.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateIf(COlpUtilIfConditionInfo info, String strConditionExpression)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("IF logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            StringCollection retExplodedCommands;
            // manage function calls within the if condition
            if (NumberOfFunctionCallsInExpression(strConditionExpression) > 0 &&
                ExplodeCommandContainingFunctionCalls(strConditionExpression, info.InstructionFormat, out retExplodedCommands))
            {
                // after the exploded command statement(s), the if condition will then be updated using the real operand value instead of the function call
                // so that the if condition can be evaluated
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // ValidBranchFound records that one branch of this if has already run, which later
            // makes ELSEIF and ELSE skip to the end.
            if (info.EvaluateCondition(strConditionExpression))
            {
                info.ValidBranchFound = true;
                m_loopAndConditionStack.Push(info);
            }
            else
            {
                // A false condition moves the traverser to just before the next ELSEIF, ELSE or
                // ENDIF; the start and end regexes let it skip nested ifs.
                bool bRet = m_sim.JumpBeforeNextConditionalBranch(info.ElseIfElseEndifRegex, info.StartBlockRegex, info.EndBlockRegex);
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", new object[] { C_STR_IF_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
                // The entry is pushed here with ValidBranchFound left unchanged, so a later branch
                // may still be taken.
                m_loopAndConditionStack.Push(info);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;

        }

        /// <summary>
        /// Handles an ELSEIF for the if entry on top of the stack, which stays there unless an
        /// earlier branch has already run.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateElseIf(String strConditionExpression)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ELSEIF logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ELSE_BLOCK_NAME + C_STR_IF_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            COlpUtilIfConditionInfo info = (m_loopAndConditionStack.Peek() as COlpUtilIfConditionInfo);
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ELSE_BLOCK_NAME + C_STR_IF_BLOCK_NAME, C_STR_IF_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // An earlier branch already ran, so the if is finished: its entry is popped and the
            // traverser jumps to the matching end.
            if (info.ValidBranchFound)
            {
                m_loopAndConditionStack.Pop();
                bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(info.StartBlockRegex, info.EndBlockRegex);
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", new object[] { C_STR_ELSE_BLOCK_NAME + C_STR_IF_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else
            {
                StringCollection retExplodedCommands;
                // manage function calls within the else if condition
                if (NumberOfFunctionCallsInExpression(strConditionExpression) > 0 &&
                    ExplodeCommandContainingFunctionCalls(strConditionExpression, info.ElsIfInstructionFormat, out retExplodedCommands))
                {
                    // after the exploded command statement(s), the else if condition will then be updated using the real operand value instead of the function call
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
                // A true condition marks this branch as taken and runs its body; the entry stays
                // on the stack for the next branch or ENDIF.
                if (info.EvaluateCondition(strConditionExpression))
                {
                    info.ValidBranchFound = true;
                }
                else
                {
                    // A false condition moves on to the next branch marker, as in SimulateIf.
                    bool bRet = m_sim.JumpBeforeNextConditionalBranch(info.ElseIfElseEndifRegex, info.StartBlockRegex, info.EndBlockRegex);
                    if (!bRet)
                    {
                        m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", new object[] { C_STR_ELSE_BLOCK_NAME + C_STR_IF_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                        return EnumOlpUtilSimulationStatus.FAILURE;

                    }
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Handles ELSE: its body runs only when no earlier branch of the same if was taken.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateElse()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ELSE logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ELSE_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            COlpUtilIfConditionInfo info = (m_loopAndConditionStack.Peek() as COlpUtilIfConditionInfo);
            if (null == info)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ELSE_BLOCK_NAME, C_STR_IF_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // When an earlier branch ran, the if entry is popped and the traverser jumps past the
            // matching end.
            if (info.ValidBranchFound)
            {
                m_loopAndConditionStack.Pop();
                bool bRet = m_sim.CurrentLocationsAndCommandsTraverser.JumpToEndBlock(info.StartBlockRegex, info.EndBlockRegex);
                if (!bRet)
                {
                    m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_ENDBLOCK", new object[] { C_STR_ELSE_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }
            else
            {
                // No branch ran yet, so the else body runs, and the entry stays on the stack for
                // ENDIF.
                info.ValidBranchFound = true;
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Closes an if by popping its entry; the traverser is not moved, since execution already
        /// reached the end.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateEndIf()
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("ENDIF logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (m_loopAndConditionStack.Count == 0)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_NO_BLOCK", new object[] { C_STR_ENDIF_BLOCK_NAME, C_STR_IF_BLOCK_NAME });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Any other kind of block on top means an inner block was left open, and that is
            // reported as wrong nesting.
            if (m_loopAndConditionStack.Peek() as COlpUtilIfConditionInfo == null)
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_WRONG_BLOCK", new object[] { C_STR_ENDIF_BLOCK_NAME, C_STR_IF_BLOCK_NAME, m_loopAndConditionStack.Peek().ToString() });
                return EnumOlpUtilSimulationStatus.FAILURE;
            }

            // Nothing to find, pop out the structure Info
            m_loopAndConditionStack.Pop();

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        #endregion

        #region pause

        /// <summary>
        /// Pauses at a location: the pause itself is carried out by SimulatePauseStep2 when the
        /// location is reached.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulatePause(COlpUtilLocation loc, String sCommand)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("{0} logical instruction ignored", sCommand);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The command text is the only user data item, so the callback receives it as the
            // first element.
            ArrayList user = new ArrayList();
            user.Add(sCommand);

            // The status of PerformActionAtLocation is returned unchanged, so the caller sees
            // whether the step waits or continues.
            return m_sim.PerformActionAtLocation(loc, new OlpUtilOnLocationReachedDelegate(SimulatePauseStep2), user);
        }
        #endregion

        #region switch structure
        /// <summary>
        /// Opens a switch: function calls in the expression are exploded first, then the expression
        /// is reduced and the switch is pushed for its case, break and end handlers.
        /// </summary>
        protected EnumOlpUtilSimulationStatus SimulateSwitch(COlpUtilSwitchConditionInfo info)
        {
            if (m_bIgnoreLogic)
            {
                m_sim.ReportDebugNote("SWITCH logical instruction ignored");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            String sSwitchExpr = info.SwitchExpression;
            StringCollection retExplodedCommands;
            // manage function calls within the switch condition
            if (NumberOfFunctionCallsInExpression(sSwitchExpr) > 0 &&
                ExplodeCommandContainingFunctionCalls(sSwitchExpr, info.InstructionFormat, out retExplodedCommands))
            {
                // after the exploded command statement(s), the switch case will then be updated using the real operand value instead of the function call
                // so that the case operand can be evaluated
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            
            // When the expression cannot be simplified, a syntax error is reported and
            // PROCESS_NEXT_STEP is returned without pushing the switch.
            if (!SimplifyExpression(ref sSwitchExpr))
            {
                m_sim.ReportError("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", new object[] { sSwitchExpr });
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The reduced expression is stored back on the info before it is pushed, so the stack
            // entry holds the reduced value rather than the original text.
            info.SwitchExpression = sSwitchExpr;
            m_loopAndConditionStack.Push(info);

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }



        #endregion
        #endregion
    }
}
