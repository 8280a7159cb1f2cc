/*
 * Flattens a robotic operation, program, compound operation, synchronized multi-robot operation or
 * a raw set of commands into one ordered list of simulation steps, then walks that list with a
 * single cursor index. Every constructor chains to the private one, which sets up the
 * local-variable table. The Add...AtGivenItem helpers then insert locations, their commands and
 * synthetic "# Notify..." marker commands at a ref index that advances after each insert, so
 * nested content keeps its order. Navigation members (NextItem, NextLocation and the Jump...
 * family) move m_currItemIndex, often counting block nesting through cleaned command text and
 * popping the caller's loop/condition stack. RegisterOpLocs hooks command events on the underlying
 * objects, and the handlers rebuild the affected command span in place and re-position the cursor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using System.Linq.Expressions;

namespace TxEuOlpUtil
{
    /// <summary>
    /// All navigation, insertion and event-driven rebuild members read and write the same
    /// m_itemsList and m_currItemIndex, so everything that shares one instance shares one cursor.
    /// </summary>
    public class COlpUtilLocationsAndCommandsTraverser
    {
        /// <summary>
        /// Supplies command cleaning and classification through CommandExecutor, the circular
        /// simulation mode, and the current simulated location and operation; it also receives the
        /// notifications this class raises.
        /// </summary>
        COlpUtilMopSim m_app;
        string        m_sReturnVariable;
        /// <summary>
        /// Used only in WITH_TWO_TARGETS circular mode: it holds the first of a pair of circular
        /// locations until the next location arrives, so the via and target can be emitted
        /// together. It keeps its value between calls on the same instance.
        /// </summary>
        COlpUtilLocation m_circViaLocation;
        /// <summary>
        /// Keyed by variable name; the key comparer is chosen once in the private constructor from
        /// the controller's case sensitivity.
        /// </summary>
        Dictionary<string, COlpUtilSimVariable> m_localSimVariables;
        bool m_bIsSwitchCaseDummyOperation = false;
        List<IOlpUtilSimulationStep> m_itemsList = new List<IOlpUtilSimulationStep>();
        /// <summary>
        /// -1 means no item consumed yet; NextItem and NextLocation pre-increment, so after a call
        /// the index points at the item just returned.
        /// </summary>
        int m_currItemIndex = -1;
        /// <summary>
        /// Set by a CREATE event to the new position of the selected command, and reset to -1 after
        /// DELETE handling; the DELETE branch compares it with the cursor to decide whether to skip
        /// to that command.
        /// </summary>
        int m_iIdxCmdLastCreated = -1;
        /// <summary>
        /// Becomes false once an outside dictionary is assigned through LocalSimVariables, so Clear
        /// then leaves that shared table untouched.
        /// </summary>
        bool   m_bDeleteLocalVariablesAtClear = true;
        /// <summary>
        /// Interrupt state is only stored here and exposed through properties; IsInterrupt is
        /// derived from whether an interrupt object is set.
        /// </summary>
        COlpUtilSimInterrupt m_currInterrupt = null;
        bool   m_interruptMotionStopped = false;
        bool   m_interruptDeclaration = false;


        private COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app)
        {
            m_app = app;
            m_itemsList.Clear();
            m_currItemIndex = -1;

            // With the case-insensitive comparer, "Counter" and "COUNTER" are the same key, so
            // AddLocalVariable replaces rather than duplicates such a variable.
            if (app.RobotSystem.IsControllerLanguageCaseSensitive)
            {
                // Controller language case sensitive
                m_localSimVariables = new Dictionary<string, COlpUtilSimVariable>();
            }
            else
            {
                // Controller language NOT case sensitive
                m_localSimVariables = new Dictionary<string, COlpUtilSimVariable>(StringComparer.OrdinalIgnoreCase);
            }
            // The Clear call and index reset above, and this flag reset, repeat the field
            // initializers and leave every instance starting from an empty list with the cursor at
            // -1.
            m_bIsSwitchCaseDummyOperation = false;
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, ITxObject simulationRoot)
            :this(app)
        {
            // The root is tested against the three types in this order, and the first match wins;
            // a root of any other type leaves the list empty.
            if (simulationRoot is ITxOrderedCompoundOperation)
            {
                // The wrapper gets a null parent, so the operation is treated as a top-level one
                // in the flattened list.
                AppendLocationsWithCommands(new COlpUtilRoboticOperation(simulationRoot as ITxOrderedCompoundOperation, app as COlpUtilApplicationLayer, null));
            }
            else if (simulationRoot is ITxRoboticProgram)
            {
                AppendLocationsWithCommands(new COlpUtilRoboticProgram(simulationRoot as ITxRoboticProgram, app));
            }
            else if (simulationRoot is ITxRoboticLocationOperation)
            {
                // A single location still goes through the circular-mode logic: in
                // WITH_TWO_TARGETS mode, a lone circular location is only stored in
                // m_circViaLocation and nothing is added to the list.
                AppendLocationWithCommands(new COlpUtilLocation(simulationRoot as ITxRoboticLocationOperation, app as COlpUtilApplicationLayer, null));
            }
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, COlpUtilMultiRobotSyncRoboticOperation concOp)
            : this(app)
        {
            AppendMotionStepsWithCommands(concOp);
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, COlpUtilRoboticOperation op)
            : this(app)
        {
            AppendLocationsWithCommands(op);
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, COlpUtilRoboticProgram prog)
            : this(app)
        {
            AppendLocationsWithCommands(prog);
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, COlpUtilCompoundOperation op)
            : this(app)
        {
            AppendLocationsWithCommands(op);
        }

        /// <summary>
        /// Commands from this overload and the next two list overloads are added exactly as given:
        /// customized commands are not expanded, and no notification markers are added, unlike
        /// AppendCommand.
        /// </summary>
        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, COlpUtilRoboticCommand[] commands)
            : this(app)
        {
            foreach (COlpUtilRoboticCommand cmd in commands)
            {
                m_itemsList.Add(cmd);
            }
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, List<IOlpUtilSimulationStep> lstSteps)
            : this(app)
        {
            foreach (IOlpUtilSimulationStep step in lstSteps)
            {
                m_itemsList.Add(step);
            }
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, List<COlpUtilRoboticCommand> commands)
            : this(app)
        {
            foreach (COlpUtilRoboticCommand cmd in commands)
            {
                m_itemsList.Add(cmd);
            }
        }

        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, TxRoboticCommandData[] commands)
            :this(app)
        {
            foreach (TxRoboticCommandData cmdData in commands)
            {
                // Each data record is wrapped in a new command object bound to the application
                // layer.
                COlpUtilRoboticCommand cmd = new COlpUtilRoboticCommand(cmdData, m_app);
                m_itemsList.Add(cmd);
            }
        }

        /// <summary>
        /// When bProgramView is true, each line's own text becomes its SimProgramView; when false,
        /// the view is left null.
        /// </summary>
        internal COlpUtilLocationsAndCommandsTraverser(COlpUtilMopSim app, StringCollection commands, bool bProgramView)
            : this(app)
        {
            foreach (string command in commands)
            {
                COlpUtilRoboticCommand cmd = new COlpUtilRoboticCommand(command, m_app);
                cmd.SimProgramView = bProgramView ? command : null;
                m_itemsList.Add(cmd);
            }
        }

        /// <summary>
        /// Returns the item at cursor plus offset only while that index is below ItemsCount-1.
        /// Example: with 5 items and cursor 2, offset 1 gives index 3 (3 &lt; 4, returned), while
        /// offset 2 gives index 4, which fails the test and yields null. The cursor is not moved.
        /// </summary>
        public IOlpUtilSimulationStep PeekNextItem(int iOffset)
        {
            int idx = m_currItemIndex + iOffset;
            if(idx < ((int)(ItemsCount)-1))
                return m_itemsList[idx];
            return null;
        }

        /// <summary>
        /// Looks ahead for the first location after the cursor, stepping over commands without
        /// executing them, and leaves the cursor unchanged; returns null if no location follows.
        /// </summary>
        public COlpUtilLocation PeekNextLocation()
        {
            COlpUtilLocation oNextLocation = null;
            int idx = m_currItemIndex;
            while (idx < ((int)(ItemsCount)-1) && oNextLocation == null)
            {
                idx++;
                oNextLocation = m_itemsList[idx] as COlpUtilLocation;
            }
            return oNextLocation;
        }

        /// <summary>
        /// Advances the cursor past steps whose IsValid() is false and stops on the first valid
        /// one. Example: items [A, B(invalid), C] with cursor 0 gives C, with the cursor at 2. If
        /// nothing valid remains, the cursor is left on the last index and null is returned.
        /// </summary>
        public IOlpUtilSimulationStep NextItem()
        {
            IOlpUtilSimulationStep oStep = null;
            bool bstop = false;
            while (m_currItemIndex < ((int)(ItemsCount) - 1) && !bstop)
            {
                m_currItemIndex++;
                IOlpUtilSimulationStep step = m_itemsList[m_currItemIndex];
                if (step.IsValid())
                {
                    oStep = step;
                    bstop = true;
                }
            }
            return oStep;
        }

        /// <summary>
        /// Null while the cursor is -1 (before the start) or past the end, for example after Clear,
        /// which empties the list but keeps the index.
        /// </summary>
        public IOlpUtilSimulationStep CurrentItem
        {
            get
            {
                IOlpUtilSimulationStep ocmdCurrent = null;
                if (m_currItemIndex < ItemsCount && m_currItemIndex >= 0)
                    ocmdCurrent = m_itemsList[m_currItemIndex];
                return ocmdCurrent;
            }
        }

        /// <summary>
        /// Unlike NextItem, this moves the cursor over any commands between here and the next
        /// location, so those commands are passed over without being returned. If no location
        /// remains, the cursor ends on the last index.
        /// </summary>
        public COlpUtilLocation NextLocation()
        {
            COlpUtilLocation oNextLocation = null;
            while (m_currItemIndex < ((int)(ItemsCount) - 1) && oNextLocation == null)
            {
                m_currItemIndex++;
                oNextLocation = m_itemsList[m_currItemIndex] as COlpUtilLocation;
            }
            return oNextLocation;
        }

        /// <summary>
        /// Looks only at the single item right after the cursor; a location or motion step there
        /// gives false.
        /// </summary>
        public bool IsNextItemACommand
        {
            get
            {
                int i = m_currItemIndex + 1;
                if (i >= ItemsCount)
                    return false;
                COlpUtilRoboticCommand cmd = m_itemsList[i] as COlpUtilRoboticCommand;
                if (cmd != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// True only if the default weld instruction is in the unbroken run of commands right after
        /// the cursor; see DoesInstructionAppearBeforeNextLocation for where the scan stops.
        /// </summary>
        public bool WeldDefaultInstructionAppearsBeforeNextLocation
        {
            get
            {
                COlpUtilRoboticCommand oInstr;
                return this.DoesInstructionAppearBeforeNextLocation(COlpUtilRoboticCommand.C_REGEX_DEFAULT_CONTROLLER_WELD, out oInstr);
            }
        }

        public bool GunToStateDefaultInstructionAppearsBeforeNextLocation
        {
            get
            {
                COlpUtilRoboticCommand oInstr;
                return this.DoesInstructionAppearBeforeNextLocation(COlpUtilRoboticCommand.C_REGEX_DEFAULT_CONTROLLER_GUN_TO_STATE, out oInstr);
            }
        }

        /// <summary>
        /// Empties the items but leaves m_currItemIndex unchanged, so callers must reset the cursor
        /// themselves. Local variables are cleared only if the dictionary is owned by this
        /// instance.
        /// </summary>
        internal void Clear()
        {
            m_itemsList.Clear();
            if (m_bDeleteLocalVariablesAtClear)
                m_localSimVariables.Clear();
        }


        /// <summary>
        /// Out-of-range indices, negative ones included, give null instead of throwing.
        /// </summary>
        internal IOlpUtilSimulationStep GetItem(int index)
        {
            IOlpUtilSimulationStep oStep = null;
            if (index >= 0 && index < m_itemsList.Count)
            {
                oStep = m_itemsList[index];
            }

            return oStep;
        }

        internal bool AddWeldDefaultCommandAfterCurrentItem()
        {
            // The literal is inserted right after the cursor, so the next NextItem call returns it
            // before the item that used to follow.
            return AddStringCommandAfterCurrentItem("# Weld");
        }

        internal bool AddGunToStateDefaultCommandAfterCurrentItem()
        {
            return AddStringCommandAfterCurrentItem("# GunToState");
        }

        internal void AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(COlpUtilLocation loc)
        {
            // Inserted directly at cursor+1 without going through
            // AddStringCommandAfterCurrentItem, so the program-view flags that helper sets are
            // left as the factory built them.
            COlpUtilRoboticCommand oCmd = COlpUtilRoboticCommand.CreateSimNotifyMovingToTargetEndedCommand(m_app, loc);
            m_itemsList.Insert(m_currItemIndex + 1, oCmd);
        }

        public bool AddOpenPaintGunDefaultCommandAfterCurrentItem()
        {
            return AddStringCommandAfterCurrentItem("# OpenPaintGun");
        }

        public bool AddClosePaintGunDefaultCommandAfterCurrentItem()
        {
            return AddStringCommandAfterCurrentItem("# ClosePaintGun");
        }

        public bool AddChangePaintBrushDefaultCommandAfterCurrentItem(string sBrushName)
        {
            return AddStringCommandAfterCurrentItem(string.Format("# ChangeBrush {0}", sBrushName));
        }

        internal EnumOlpUtilSimulateGotoReturnValue JumpBeforeInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                          Regex regInstr,
                                                                          Regex regStartBlock, 
                                                                          Regex regEndBlock, 
                                                                          ref int iNestedBackward, 
                                                                          ref int iNestedForward, 
                                                                          EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            // The decrement below is applied whatever the result, so that on OK the next NextItem
            // returns the matched instruction itself. On LABEL_NOT_FOUND or FAILURE, the cursor
            // still moves one step back from wherever the search left it.
            EnumOlpUtilSimulateGotoReturnValue eRetVal = this.JumpAfterInstructionOrCommand(stkLoopAndConditionStack, regInstr, regStartBlock, regEndBlock, ref iNestedBackward, ref iNestedForward, eDirection);
            m_currItemIndex--;
            return eRetVal;
        }

        internal EnumOlpUtilSimulateGotoReturnValue JumpBeforeInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                          TxRoboticCommand cmdTarget, 
                                                                          Regex regStartBlock, 
                                                                          Regex regEndBlock, 
                                                                          ref int iNestedBackward, 
                                                                          ref int iNestedForward, 
                                                                          EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            // Same as the regex overload, but the target is matched by identity with a
            // TxRoboticCommand instead of by text.
            EnumOlpUtilSimulateGotoReturnValue eRetVal = this.JumpAfterInstructionOrCommand(stkLoopAndConditionStack, cmdTarget, regStartBlock, regEndBlock, ref iNestedBackward, ref iNestedForward, eDirection);
            m_currItemIndex--;
            return eRetVal;
        }

        internal EnumOlpUtilSimulateGotoReturnValue JumpAfterInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                         Regex regInstr,
                                                                         Regex regStartBlock, 
                                                                         Regex regEndBlock,
                                                                         ref int iNestedBackward,
                                                                         ref int iNestedForward,
                                                                         EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            // Leaves the cursor on the matched instruction, so the following NextItem continues
            // with the item after it.
            return this.JumpAfterInstructionOrCommand(stkLoopAndConditionStack, regInstr, regStartBlock, regEndBlock, ref iNestedBackward, ref iNestedForward, eDirection);
        }

        internal EnumOlpUtilSimulateGotoReturnValue JumpAfterInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                         TxRoboticCommand cmdTarget, 
                                                                         Regex regStartBlock, 
                                                                         Regex regEndBlock,
                                                                         ref int iNestedBackward,
                                                                         ref int iNestedForward,
                                                                         EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            return this.JumpAfterInstructionOrCommand(stkLoopAndConditionStack, cmdTarget, regStartBlock, regEndBlock, ref iNestedBackward, ref iNestedForward, eDirection);
        }

        /// <summary>
        /// Moves the cursor to the last item while checking that the skipped region closes its
        /// blocks properly. Every "sub-operation ended" command passed over is reported to the
        /// executor, and this happens before the validity checks, so it occurs even when false is
        /// returned. Without regStartBlock, no nesting is counted and the jump always succeeds.
        /// Whenever regStartBlock is given, regEndBlock must also be given.
        /// </summary>
        internal bool JumpToEnd(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack, Regex regStartBlock, Regex regEndBlock)
        {
            int   iNestingLevels;
            bool  bError;
            int   i;
            string   cmdTrimmed;
            COlpUtilRoboticCommand cmd;
            COlpUtilRoboticOperation op;

            iNestingLevels = 0;
            bError = false;
            for(i=m_currItemIndex+1 ; i<ItemsCount ; i++)
            {
                cmd = m_itemsList[i] as COlpUtilRoboticCommand;
                if(regStartBlock != null)
                {
                    cmdTrimmed = null;
                    if(cmd != null && cmd.Text != null)
                    {
                        cmdTrimmed = m_app.CommandExecutor.CleanCommand(cmd.Text);
                    }
                    if(cmdTrimmed != null)
                    {
                        if (regStartBlock.IsMatch(cmdTrimmed))
                        {
                            // A start line opens a nested block that must be closed again before
                            // the end; an end line without its own opener means the cursor is
                            // leaving one of the blocks it is currently inside.
                            iNestingLevels++;
                        }
                        else if (regEndBlock.IsMatch(cmdTrimmed))
                        {
                            if ((--iNestingLevels) < 0)
                            {
                                bError = true;
                            }
                        }
                    }
                }
                if (cmd != null && cmd.IsNotifySubOperationEndedCommand(out op))
                {
                    m_app.CommandExecutor.SimulateNotifySubOperationExecutionEnded(m_app.CurrentSimulatedLocation, cmd);
                }
            }

            // Levels above zero mean a block was opened in the skipped span and never closed.
            // Exactly zero after having dipped below zero means leaving and re-entering blocks,
            // which is also rejected.
            if (iNestingLevels > 0)
                return false;       // Invalid End Block
            if (iNestingLevels == 0 && bError)
                return false;       // Invalid End Block

            // Runs only for negative levels and pops one stack entry per block being left.
            // Example: skipping from inside two loops past two end lines gives -2, so two entries
            // are popped.
            for (int cnt = 0; cnt > iNestingLevels; cnt--)
                stkLoopAndConditionStack.Pop();

            // Placing the cursor on the last index makes the next NextItem return null, which ends
            // the walk.
            m_currItemIndex = ItemsCount-1;

            return true;
        }

        internal bool JumpToEndBlock(Regex rStartBlock, Regex rEndBlock)
        {
            int iNestedLevels = 0;
            // Starts from nesting zero with no end-of-condition handling, so the first end line at
            // the current level is the target.
            return this.JumpToEndBlock(rStartBlock, rEndBlock, null, 0, ref iNestedLevels);
        }

        /// <summary>
        /// Scans forward for the end line that closes the current block. The first
        /// iExpectedNbOfConditionsToExit lines matching rEndCondBlock are counted and passed over,
        /// and that test runs before the start/end tests, so such a line is never treated as a
        /// block end. iNestedLevels is ref, so a caller can seed it and read it back. rStartBlock
        /// and rEndBlock must be non-null here.
        /// </summary>
        internal bool JumpToEndBlock(Regex rStartBlock, Regex rEndBlock, Regex rEndCondBlock, int iExpectedNbOfConditionsToExit, ref int iNestedLevels)
        {
            int iNbOfConditionsToExit = 0;
            for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                if (cmd != null)
                {
                    String sInstr = cmd.Text;
                    if (sInstr != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(sInstr);
                    }
                    if (sInstr != null && sInstr != "")
                    {
                        if (rEndCondBlock != null && iNbOfConditionsToExit < iExpectedNbOfConditionsToExit && rEndCondBlock.IsMatch(sInstr))
                        {
                            iNbOfConditionsToExit++;
                        }
                        else if (rStartBlock.IsMatch(sInstr))
                        {
                            iNestedLevels++;
                        }
                        else if (rEndBlock.IsMatch(sInstr))
                        {
                            // Example: from inside an IF with later lines IF, ENDIF, ENDIF, the
                            // levels go 1, then 0, and the second ENDIF is found at level zero and
                            // becomes the cursor.
                            if (iNestedLevels == 0)
                            {
                                m_currItemIndex = idx;
                                return true;
                            }
                            iNestedLevels--;
                        }
                    }
                }
            }

            // When no matching end is found, the cursor is not moved, though the ref counter may
            // have changed.
            return false;
        }

        internal bool JumpBeforeEndBlock(Regex rStartBlock, Regex rEndBlock)
        {
            return this.JumpBeforeEndBlock(rStartBlock, rEndBlock, null, 0);
        }

        internal bool JumpBeforeEndBlock(Regex rStartBlock, Regex rEndBlock, Regex rEndCondBlock, int iExpectedNbOfConditionsToExit)
        {
            int iNestedLevels = 0;
            // Lands one item before the end line on success, so the next NextItem executes the end
            // line itself. On failure the cursor is unchanged.
            bool bFound = this.JumpToEndBlock(rStartBlock, rEndBlock, rEndCondBlock, iExpectedNbOfConditionsToExit, ref iNestedLevels);
            if (bFound)
            {
                m_currItemIndex--;
            }

            return bFound;
        }


        internal bool JumpToStartBlock(Regex rStartBlock, Regex rEndBlock)
        {
            int iNestedLevels = 0;
            // Starts from nesting zero, so the nearest enclosing start line is the target.
            return this.JumpToStartBlock(rStartBlock, rEndBlock, ref iNestedLevels);
        }

        public bool  IsInterruptDeclaration
        {
            get { return m_interruptDeclaration; }
            set { m_interruptDeclaration = value;}
        }

        public bool IsInterruptMotionStopped
        {
            get { return m_interruptMotionStopped; }
            set {m_interruptMotionStopped = value;}
        }

        public bool IsInterrupt
        {
            get { return m_currInterrupt != null; }
        }

        public COlpUtilSimInterrupt CurrentInterrupt
        {
            get { return m_currInterrupt; }
            set { m_currInterrupt = value; }
        }



        /// <summary>
        /// Scans backward from the item before the cursor. End lines raise the level and start
        /// lines lower it, and the first start line met at level zero becomes the cursor. Example:
        /// [WHILE a, WHILE b, ENDWHILE, cursor] gives ENDWHILE +1, WHILE b back to 0, and WHILE a
        /// at zero, so the cursor becomes 0. The cursor lands on the start line itself, not before
        /// it.
        /// </summary>
        internal bool JumpToStartBlock(Regex rStartBlock, Regex rEndBlock, ref int iNestedLevels)
        {
            int i;
            for (i = m_currItemIndex - 1; i >= 0; i--)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[i] as COlpUtilRoboticCommand;
                if (cmd != null)
                {
                    String sInstr = cmd.Text;
                    if (sInstr != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(sInstr);
                    }
                    if (sInstr != null && sInstr != "")
                    {
                        if (rStartBlock.IsMatch(sInstr))
                        {
                            if (iNestedLevels == 0)
                            {
                                m_currItemIndex = i;
                                return true;
                            }
                            else
                            {
                                iNestedLevels--;
                            }
                        }
                        else if (rEndBlock.IsMatch(sInstr))
                        {
                            iNestedLevels++;
                        }
                    }
                }
            }

            return false;
        }

        internal EnumOlpUtilSimulateGotoReturnValue JumpBeforeLocation(COlpUtilLocation locToJump)
        {
            // The decrement is applied even when LOCATION_NOT_FOUND is returned, in which case the
            // cursor moves back one from its previous position.
            EnumOlpUtilSimulateGotoReturnValue eRetVal = JumpAfterLocation(locToJump);
            m_currItemIndex--;

            return eRetVal;
        }

        /// <summary>
        /// Searches from the start of the list, not from the cursor, and matches by Name, so the
        /// first location with that name wins even if a later item is the same object. The
        /// application's current location is set to the argument, not to the list item found.
        /// </summary>
        internal EnumOlpUtilSimulateGotoReturnValue JumpAfterLocation(COlpUtilLocation locToJump)
        {
            for (int i = 0; i < ItemsCount; i++)
            {
                COlpUtilLocation loc = m_itemsList[i] as COlpUtilLocation;
                if (loc != null && loc.Name == locToJump.Name)
                {
                    m_currItemIndex = i;
                    m_app.CurrentSimulatedLocation = locToJump;
                    return EnumOlpUtilSimulateGotoReturnValue.OK;
                }
            }

            return EnumOlpUtilSimulateGotoReturnValue.LOCATION_NOT_FOUND;
        }

        /// <summary>
        /// iTargetLocationIndex counts locations only, from zero. The cursor is set one before the
        /// target, so the next step taken is that location. Because the jump skips the
        /// "sub-operation started" marker that would normally announce the enclosing operation, the
        /// last such marker seen before the target is remembered and reported here.
        /// </summary>
        internal EnumOlpUtilSimulateGotoReturnValue JumpBeforeNextLocation(int iTargetLocationIndex)
        {
            int iCurrLocationIndex = -1;
            COlpUtilRoboticOperation opCurrent = null;
            for (int idx = 0; idx < ItemsCount; idx++)
            {
                if (m_itemsList[idx] is COlpUtilLocation)
                {
                    iCurrLocationIndex++;
                    if (iCurrLocationIndex == iTargetLocationIndex)
                    {
                        // Example: [Started(opA), L0, Ended(opA), Started(opB), L1] with target 1
                        // finds L1 at index 4, sets the cursor to 3, and reports opB as started.
                        m_currItemIndex = idx - 1;
                        m_app.CurrentSimulatedLocation = m_itemsList[idx] as COlpUtilLocation;
                        if (opCurrent != null)
                        {
                            m_app.NotifySubOperationExecutionStarted(opCurrent);
                        }
                        return EnumOlpUtilSimulateGotoReturnValue.OK;
                    }
                }
                else
                {
                    COlpUtilRoboticOperation op;
                    if (m_itemsList[idx] is COlpUtilRoboticCommand &&
                        (m_itemsList[idx] as COlpUtilRoboticCommand).IsNotifySubOperationStartedCommand(out op))
                    {
                        opCurrent = op;
                    }
                }
            }

            return EnumOlpUtilSimulateGotoReturnValue.LOCATION_NOT_FOUND;
        }

        /// <summary>
        /// Looks forward for the next branch line of the current conditional, such as another case
        /// or an else. The branch test runs first but only at level zero, so branch lines inside
        /// inner blocks are passed over. Either block regex may be null to turn off nesting. A
        /// nonzero seed in iNestedLevels defers matches until the count returns to zero.
        /// </summary>
        internal bool JumpBeforeNextConditionalBranch(Regex rConditionalBranch, Regex rStartBlock, Regex rEndBlock, ref int iNestedLevels)
        {
            for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                if (cmd != null)
                {
                    String sInstr = cmd.Text;
                    if (sInstr != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(sInstr);
                    }
                    if (sInstr != null && sInstr != "")
                    {
                        if (iNestedLevels == 0 && rConditionalBranch.IsMatch(sInstr))
                        {
                            // The cursor stops one item before the branch, so the next NextItem
                            // evaluates the branch line.
                            m_currItemIndex = idx - 1;
                            return true;
                        }
                        else if (rStartBlock != null && rStartBlock.IsMatch(sInstr))
                        {
                            iNestedLevels++;
                        }
                        else if (rEndBlock != null && rEndBlock.IsMatch(sInstr))
                        {
                            iNestedLevels--;
                        }
                    }
                }
            }

            return false;
        }

        internal void AddLocalVariables(COlpUtilSimVariable[] variables)
        {
            foreach (COlpUtilSimVariable sv in variables)
            {
                AddLocalVariable(sv);
            }
        }

        /// <summary>
        /// A null variable is ignored. An existing entry with the same name, compared with the
        /// dictionary's own comparer, is replaced, so the last one added wins.
        /// </summary>
        internal void AddLocalVariable(COlpUtilSimVariable var)
        {
            if (var == null) return;

            if (m_localSimVariables.ContainsKey(var.Name))
            {
                m_localSimVariables.Remove(var.Name);
            }
            m_localSimVariables.Add(var.Name, var);
        }

        /// <summary>
        /// Examines only the unbroken run of commands right after the cursor: the first location,
        /// motion step or command with null Text ends the search with false. Matching uses the raw
        /// Text, not the cleaned text. On success oInstr receives the matching command; otherwise
        /// it stays null.
        /// </summary>
        internal bool DoesInstructionAppearBeforeNextLocation(Regex rInstruction, out COlpUtilRoboticCommand oInstr)
        {
            oInstr = null;
            for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                if (cmd == null || cmd.Text == null)
                {
                    return false;
                }
                else if (rInstruction.IsMatch(cmd.Text))
                {
                    oInstr = cmd;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans all earlier commands back to the start of the list, ignoring locations in between
        /// and matching the raw Text.
        /// </summary>
        internal bool DoesInstructionAppearBeforeCurrentItem(Regex rInstruction)
        {
            for (int idx = m_currItemIndex - 1; idx >= 0; idx--)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                if (cmd != null)
                {
                    if(cmd.Text != null)
                        if (rInstruction.IsMatch(cmd.Text))
                            return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as the backward check, but forward to the end of the list, ignoring locations.
        /// </summary>
        internal bool DoesInstructionAppearAfterCurrentItem(Regex rInstruction)
        {
            for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
            {
                COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                if (cmd != null)
                {
                    if (cmd.Text != null)
                        if (rInstruction.IsMatch(cmd.Text))
                            return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Each step is cast to a location, and non-locations become null, so the result depends on
        /// loc.Equals; loc itself must not be null.
        /// </summary>
        internal bool Contains(COlpUtilLocation loc)
        {
            foreach (IOlpUtilSimulationStep step in m_itemsList)
            {
                if (loc.Equals(step as COlpUtilLocation))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Subscribes (true) or unsubscribes (false) the three command event handlers on the
        /// underlying object of every location and of every operation named by a "sub-operation
        /// started" marker. Unsubscribing walks the current list, so it must run before the list
        /// changes, or objects added or removed since registration will be missed. Removing a new
        /// delegate instance works because delegates compare by target and method.
        /// </summary>
        internal void RegisterOpLocs(bool bRegister)
        {
            ITxRoboticOperation txOp;
            if (bRegister)
            {
                COlpUtilRoboticCommand cmdlocal;
                foreach (IOlpUtilSimulationStep step in m_itemsList)
                {
                    txOp = null;
                    if (step is COlpUtilLocation)
                    {
                        COlpUtilLocation myLoc = (step as COlpUtilLocation);
                        txOp = myLoc.TxLocation;
                    }
                    else if ( step is COlpUtilRoboticCommand)
                    {
                        cmdlocal = step as COlpUtilRoboticCommand;
                        // Only composite marker commands can carry an operation, taken from
                        // element 1, and only the "started" marker is used so each operation is
                        // hooked once.
                        if (!cmdlocal.IsComposite)
                            continue;
                        if (cmdlocal.GetStringElement(0) != "# NotifySubOperationExecutionStarted")
                            continue;
                        txOp = cmdlocal.GetObjectElement(1) as ITxRoboticOperation;
                    }

                    // Invalid or missing objects are skipped, which also keeps the subscribe and
                    // unsubscribe passes symmetric.
                    if(txOp != null && txOp.IsValid())
                    {
                        txOp.CommandCreated += new TxRoboticOperation_CommandCreatedEventHandler(OnCreateCommand);
                        txOp.CommandMoved += new TxRoboticOperation_CommandMovedEventHandler(OnMoveCommand);
                        txOp.CommandExtracted += new TxRoboticOperation_CommandExtractedEventHandler(OnExtractedCommand);
                    }
                }
            }
            else
            {
                foreach (IOlpUtilSimulationStep step in m_itemsList)
                {
                    txOp = null;
                    if (step is COlpUtilLocation)
                    {
                        COlpUtilLocation myLoc = (step as COlpUtilLocation);
                        txOp = myLoc.TxLocation;
                    }
                    else if( step is COlpUtilRoboticCommand)
                    {
                        COlpUtilRoboticCommand myCmd = (step as COlpUtilRoboticCommand);
                        if (!myCmd.IsComposite || myCmd.GetStringElement(0) != "# NotifySubOperationExecutionStarted")
                            continue;
                        txOp = myCmd.GetObjectElement(1) as ITxRoboticOperation;
                    }

                    if (txOp != null && txOp.IsValid())
                    {
                        txOp.CommandCreated -= new TxRoboticOperation_CommandCreatedEventHandler(OnCreateCommand);
                        txOp.CommandMoved -= new TxRoboticOperation_CommandMovedEventHandler(OnMoveCommand);
                        txOp.CommandExtracted -= new TxRoboticOperation_CommandExtractedEventHandler(OnExtractedCommand);
                    }
                }
            }
        }

        /// <summary>
        /// All three handlers do nothing unless the online-changes toggle is on and the robot
        /// system has traverser callbacks enabled. The event arguments are not used; only the
        /// sender, the changed location or operation, drives the rebuild.
        /// </summary>
        internal void OnCreateCommand(object sender, TxRoboticOperation_CommandCreatedEventArgs args)
        {
            if (COlpUtilMisc.IsOnLineChangesFeatureToggledOn)
            {
                if (m_app.RobotSystem == null || m_app.RobotSystem.TraverserCallbacksEnabled == false)
                    return;
                UpdateOpLocCommands(sender, EnumOlpUtilCommandEventName.CREATE);
            }
        }

        internal void OnMoveCommand(object sender, TxRoboticOperation_CommandMovedEventArgs args)
        {
             if (COlpUtilMisc.IsOnLineChangesFeatureToggledOn)
             {
                 if (m_app.RobotSystem == null || m_app.RobotSystem.TraverserCallbacksEnabled == false)
                     return;
                UpdateOpLocCommands(sender, EnumOlpUtilCommandEventName.MOVE);
             }
 
        }

        internal void OnExtractedCommand(object sender, TxRoboticOperation_CommandExtractedEventArgs args)
        {
             if (COlpUtilMisc.IsOnLineChangesFeatureToggledOn)
             {
                 if (m_app.RobotSystem == null || m_app.RobotSystem.TraverserCallbacksEnabled == false)
                     return;
                UpdateOpLocCommands(sender, EnumOlpUtilCommandEventName.DELETE);
             }
       }

        private enum EnumOlpUtilCommandEventName
        {
            CREATE,
            DELETE,
            MOVE
        }


       /// <summary>
       /// Maps an engineering object back to a list index and gives the name of its owning
       /// operation in sOpName, or returns -1 with sOpName null. Each branch searches forward from
       /// the cursor (clamped to 0) first, then backward from just before it. Expanded customized
       /// lines have no TxCommand of their own and are matched through their
       /// ParentCustomizedCommand.
       /// </summary>
       internal int FindTarget(ITxObject txTarget, out string sOpName)
       {
           int iMaxIdx = m_itemsList.Count;
           int iCurrIdx = m_currItemIndex;
           if (iCurrIdx < 0)
               iCurrIdx = 0;
           sOpName = null;

           if (txTarget is TxRoboticCommand)
           {
               TxRoboticCommand rcmd = txTarget as TxRoboticCommand;
               for (int idx = iCurrIdx; idx < iMaxIdx; idx++)
               {
                   COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                   if (cmd != null)
                   {
                       if (cmd.TxCommand == null)
                       {
                           cmd = cmd.ParentCustomizedCommand;
                       }
                       if (cmd != null)
                       {
                           if (cmd.TxCommand == rcmd)
                           {
                               // A command's parent is either a location, whose operation supplies
                               // the name, or the robotic operation itself; any other parent type
                               // would fail the cast.
                               IOlpUtilMotionParametrizableObjectWithCommands parent = cmd.ParentOperation;
                               if (parent is COlpUtilLocation)
                               {
                                   sOpName = (parent as COlpUtilLocation).ParentOperation.Name;
                               }
                               else
                               {
                                   sOpName = (parent as COlpUtilRoboticOperation).Name;
                               }
                               return idx;
                           }
                       }
                   }
               }

               for (int idx = iCurrIdx - 1; idx >= 0; idx--)
               {
                   COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                   if (cmd != null)
                   {
                       if (cmd.TxCommand == null)
                       {
                           cmd = cmd.ParentCustomizedCommand;
                       }
                       if (cmd != null)
                       {
                           if (cmd.TxCommand == rcmd)
                           {
                               int iCmdIdx = idx;
                               // We need to figure out the first command in the chase of customized commands
                               if (cmd.IsCustomizedCommand)
                               {
                                   for (; --iCmdIdx >= 0; )
                                   {
                                       COlpUtilRoboticCommand prevCmd = m_itemsList[iCmdIdx] as COlpUtilRoboticCommand;
                                       if (prevCmd == null || (prevCmd.TxCommand != null))
                                           break;
                                       prevCmd = prevCmd.ParentCustomizedCommand;
                                       if (prevCmd == null || prevCmd.TxCommand != rcmd)
                                           break;
                                   }
                                   if (iCmdIdx < 0)
                                   {
                                       // went past the beginning
                                       iCmdIdx = idx;
                                   }
                                   else
                                   {
                                       iCmdIdx++;
                                   }
                               }
                               IOlpUtilMotionParametrizableObjectWithCommands parent = cmd.ParentOperation;
                               if (parent is COlpUtilLocation)
                               {
                                   sOpName = (parent as COlpUtilLocation).ParentOperation.Name;
                               }
                               else
                               {
                                   sOpName = (parent as COlpUtilRoboticOperation).Name;
                               }
                               return iCmdIdx;
                           }
                       }
                   }
               }
           }
           else if (txTarget is ITxRoboticLocationOperation)
           {
               ITxRoboticLocationOperation rcmd = txTarget as ITxRoboticLocationOperation;
               // Locations are matched by identity of their underlying location object; the owning
               // operation's name is returned.
               for (int idx = iCurrIdx; idx < iMaxIdx; idx++)
               {
                   COlpUtilLocation loc = m_itemsList[idx] as COlpUtilLocation;
                   if (loc != null && loc.TxLocation == rcmd)
                   {
                       sOpName = loc.ParentOperation.Name;
                       return idx;
                   }
               }

               for (int idx = iCurrIdx-1; idx >=0; idx--)
               {
                   COlpUtilLocation loc = m_itemsList[idx] as COlpUtilLocation;
                   if (loc != null && loc.TxLocation == rcmd)
                   {
                       sOpName = loc.ParentOperation.Name;
                       return idx;
                   }
               }
           }
           else if (txTarget is ITxRoboticOrderedCompoundOperation)
           {
               ITxRoboticOrderedCompoundOperation rcmd = txTarget as ITxRoboticOrderedCompoundOperation;
               // Only the first "sub-operation ended" marker after the cursor is considered: it is
               // returned if the application's current operation is the target; otherwise -1 is
               // returned at once, without the backward search.
               for (int idx = iCurrIdx; idx < iMaxIdx; idx++)
               {
                   COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                   if (cmd != null && cmd.IsComposite && cmd.GetStringElement(0) == "# NotifySubOperationExecutionEnded")
                   {
                       if (m_app.CurrentSimulatedOperation.TxOperationAsRobotic == rcmd)
                       {
                           sOpName = rcmd.Name;
                           return idx;
                       }
                       return -1;
                   }
               }

               // Backward, the first "sub-operation ended" marker found is returned without
               // checking which operation it closes.
               for (int idx = iCurrIdx - 1; idx >= 0; idx--)
               {
                   COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                   if (cmd != null && cmd.IsComposite && cmd.GetStringElement(0) == "# NotifySubOperationExecutionEnded")
                   {
                       sOpName = rcmd.Name;
                       return idx;
                   }
               }
           }

           return -1;
       }


       /// <summary>
       /// Goes through AddCommandAtGivenItem, so a customized command is expanded into its
       /// simulation lines, unlike the list constructors.
       /// </summary>
       internal void InsertCommand(int insertIdx, COlpUtilRoboticCommand cmd)
       {
           int iIdxTmp = insertIdx;
           AddCommandAtGivenItem(cmd, ref iIdxTmp);
       }


       internal void AppendCommand(COlpUtilRoboticCommand cmd)
       {
           int iIdxTmp = ItemsCount;
           AddCommandAtGivenItem(cmd, ref iIdxTmp);
       }

        /// <summary>
        /// Returns the live list, not a copy; inserting or removing through it shifts what
        /// m_currItemIndex points at.
        /// </summary>
        internal List<IOlpUtilSimulationStep> Items
        {
            get { return m_itemsList; }
        }

        /// <summary>
        /// The setter does no range check; other members check bounds when they read it.
        /// </summary>
        internal int CurrentItemIndex
        {
            get { return m_currItemIndex; }
            set { m_currItemIndex = value; }
        }

        internal int ItemsCount
        {
            get { return m_itemsList.Count; }
        }

        /// <summary>
        /// A call to another robotic operation or program also counts, since executing it brings in
        /// further locations; the call is identified by the executor returning a non-null result.
        /// </summary>
        internal bool ExistNextLocation
        {
            get
            {
                for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
                {
                    COlpUtilLocation loc = m_itemsList[idx] as COlpUtilLocation;
                    if (loc != null)
                        return true;
					else 
					{
						COlpUtilRoboticCommand cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
						if(cmd != null) 
						{
							if(m_app.CommandExecutor.IsCallRoboticOperationOrProgramCommand(cmd) != null)
								return true;
						}
					}
                }

                return false;
            }
        }

        internal string ReturnVariable
        {
            get { return m_sReturnVariable; }
            set { m_sReturnVariable = value; }
        }

        internal Dictionary<string, COlpUtilSimVariable> LocalSimVariables
        {
            get { return m_localSimVariables; }
            // Assigning an outside dictionary makes this traverser share it and stop clearing it
            // in Clear, so variables survive into whichever traverser owns them.
            set 
            { 
                m_localSimVariables = value;
                m_bDeleteLocalVariablesAtClear = false;
            }
        }

        internal bool OpenPaintGunDefaultInstructionAppearsBeforeNextLocation
        {
            get
            {
                COlpUtilRoboticCommand oInstr;
                return this.DoesInstructionAppearBeforeNextLocation(COlpUtilRoboticCommand.C_REGEX_DEFAULT_CONTROLLER_OPEN_PAINT_GUN, out oInstr);
            }
        }

        internal bool ClosePaintGunDefaultInstructionAppearsBeforeNextLocation
        {
            get
            {
                COlpUtilRoboticCommand oInstr;
                return this.DoesInstructionAppearBeforeNextLocation(COlpUtilRoboticCommand.C_REGEX_DEFAULT_CONTROLLER_CLOSE_PAINT_GUN, out oInstr);
            }
        }

        internal bool IsSwitchCaseDummyOperation
        {
            get { return m_bIsSwitchCaseDummyOperation; }
            set { m_bIsSwitchCaseDummyOperation = value; }
        }

        /// <summary>
        /// Clamps at 0, not -1. Example: index 2 rewound by 5 gives 0, so the first item is then
        /// the current one rather than the next.
        /// </summary>
        internal void Rewind(int iNumSteps)
        {
            m_currItemIndex -= iNumSteps;
            if (m_currItemIndex < 0)
            {
                m_currItemIndex = 0;
            }
        }

        /// <summary>
        /// Does not adjust m_currItemIndex; callers that remove items before the cursor must shift
        /// it themselves, as UpdateOpLocCommands does.
        /// </summary>
        internal void RemoveItemAt(int iItemIdx)
        {
            m_itemsList.RemoveAt(iItemIdx);
        }

        // local functions
        // add a command either before or after a composite that we are iterating over

        private void AddLocationsWithCommandsAtGivenItem(COlpUtilRoboticOperation operation, ref int insertIdx)
        {
            // An operation is laid out as: Started marker, the operation's own commands, an
            // "operation commands ended" marker, each location block, and an Ended marker.
            // insertIdx is post-incremented throughout, so on return it points just past the Ended
            // marker and the caller can keep inserting in order.
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifySubOperationExecutionStartedCommand(m_app, operation));
            AddOperationCommandsAtGivenItem(operation, ref insertIdx);
            COlpUtilLocationList locList = operation.LocationList;
            AddLocationsWithCommandsAtGivenItem(locList, ref insertIdx);
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifySubOperationExecutionEndedCommand(m_app, operation));
        }

        /// <summary>
        /// Program elements are handled by type. A location is added directly and an operation as a
        /// full block. A synchronized multi-robot operation is added as motion steps. An
        /// asynchronous one becomes a single call-path command. Other element types add nothing.
        /// </summary>
        private void AddLocationsWithCommandsAtGivenItem(COlpUtilRoboticProgram program, ref int insertIdx)
        {
            foreach (object obj in program.Elements)
            {
                COlpUtilLocation loc = obj as COlpUtilLocation;
                if (loc != null)
                {
                    AddLocationWithCommandsAtGivenItem(loc, ref insertIdx);
                    continue;
                }

                COlpUtilRoboticOperation op = obj as COlpUtilRoboticOperation;
                if (op != null)
                    AddLocationsWithCommandsAtGivenItem(op, ref insertIdx);
                else if (obj is COlpUtilMultiRobotSyncRoboticOperation)
                {
                    AddMotionStepsWithCommandsAtGivenItem(obj as COlpUtilMultiRobotSyncRoboticOperation, ref insertIdx);
                }
                else if (obj is COlpUtilMultiRobotAsyncRoboticOperation)
                {
                    AddCommandAtGivenItem(COlpUtilRoboticCommand.CreateSimCallPathCommand(m_app, obj as COlpUtilMultiRobotAsyncRoboticOperation), ref insertIdx);
                }
            }
        }

        private void AddLocationsWithCommandsAtGivenItem(COlpUtilCompoundOperation operation, ref int insertIdx)
        {
            // Only robotic operations are added, in link order; other operation types in the
            // compound add nothing.
            foreach (COlpUtilOperation op in operation.OperationListInLinkOrder)
            {
                COlpUtilRoboticOperation robOp = op as COlpUtilRoboticOperation;
                if (robOp != null)
                {
                    AddLocationsWithCommandsAtGivenItem(robOp, ref insertIdx);
                }
            }
        }

        

        private void AddMotionStepsWithCommandsAtGivenItem(COlpUtilMultiRobotSyncRoboticOperation operation, ref int insertIdx)
        {
            // Same bracket of Started and Ended markers as a robotic operation, but this overload
            // adds no "operation commands ended" marker after the operation's commands.
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifySubOperationExecutionStartedCommand(m_app, operation));
            AddOperationCommandsAtGivenItem(operation, ref insertIdx);
            foreach (COlpUtilMultiRobotSyncMotionStep step in operation.MotionSteps)
            {
                AddMotionStepWithCommandsAtGivenItem(step, ref insertIdx);
            }
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifySubOperationExecutionEndedCommand(m_app, operation));
        }

        private void AddMotionStepWithCommandsAtGivenItem(COlpUtilMultiRobotMotionStep step, ref int insertIdx)
        {
            // Each motion step is followed by its commands and by a "target ended" marker for the
            // location the step reports as simulated.
            m_itemsList.Insert(insertIdx++, step);
            AddCommandsAtGivenItem(step.RoboticCommands, ref insertIdx);
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, step.SimNotifiedLocation));
        }

        private void AddLocationWithCommandsAtGivenItem(COlpUtilLocation loc, ref int insertIdx)
        {
            // WITH_TWO_TARGETS pairs consecutive circular locations. Example: L1 linear, C1 and C2
            // circular, L2 linear gives L1, cmds, End(L1); C1 held; then C1, cmds, C2, cmds,
            // End(C1), End(C2); then L2 block. A non-circular location first flushes any held via
            // with its own ended marker. If the last location handled is an unpaired circular one,
            // it stays in m_circViaLocation and is not inserted by this call.
            switch (m_app.CircularSimulationMode)
            {
                case EnumOlpUtilCircularSimulationMode.WITH_TWO_TARGETS:
                    {
                        // With AutoTeach on or motion to a single location, circular locations are
                        // emitted one by one like linear ones.
                        if (!m_app.AutoTeach && !m_app.IsMotionToSingleLocation && loc.IsCircular)
                        {
                            if (m_circViaLocation != null)
                            {
                                // insert via
                                m_itemsList.Insert(insertIdx++, m_circViaLocation);
                                AddLocationCommandsOnlyAtGivenItem(m_circViaLocation, ref insertIdx);
                                // insert target
                                m_itemsList.Insert(insertIdx++, loc);
                                AddLocationCommandsOnlyAtGivenItem(loc, ref insertIdx);
                                // insert "target ended" for via
                                m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, m_circViaLocation));
                                // insert "target ended" for target
                                m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, loc));

                                // Clearing the held via after emitting the pair lets the next
                                // circular location start a new pair.
                                m_circViaLocation = null;
                            }
                            else
                            {
                                m_circViaLocation = loc;
                            }
                        }
                        else
                        {
                            // insert target
                            if (m_circViaLocation != null)
                            {
                                // insert via
                                m_itemsList.Insert(insertIdx++, m_circViaLocation);
                                AddLocationCommandsOnlyAtGivenItem(m_circViaLocation, ref insertIdx);
                                // insert "target ended" for via
                                m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, m_circViaLocation));
                                m_circViaLocation = null;
                            }

                            m_itemsList.Insert(insertIdx++, loc);
                            AddLocationCommandsOnlyAtGivenItem(loc, ref insertIdx);
                            // insert "target ended" for target
                            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, loc));
                        }
                    }
                    break;
                case EnumOlpUtilCircularSimulationMode.TARGET_BY_TARGET:
                    {
                        // insert target
                        m_itemsList.Insert(insertIdx++, loc);
                        AddLocationCommandsOnlyAtGivenItem(loc, ref insertIdx);
                        // insert "target ended" for target
                        m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingTargetEndedCommand(m_app, loc));
                    }
                    break;
                // Any other circular mode inserts nothing for the location.
                default:
                    break;
            }
        }

        internal void AddOperationCommandsOnlyAtGivenItem(COlpUtilRoboticOperation op, ref int insertIdx)
        {
            // Adds only the operation's commands, with no markers; UpdateOpLocCommands uses this
            // to refill a span whose markers are still in place.
            AddCommandsAtGivenItem(op.RoboticCommands, ref insertIdx);
        }

        internal void AddLocationCommandsOnlyAtGivenItem(COlpUtilLocation loc, ref int insertIdx)
        {
            // Adds only the location's commands, with no location item or marker, for the same
            // in-place refill.
            AddCommandsAtGivenItem(loc.RoboticCommands, ref insertIdx);
        }

        private void AddCommandsAtGivenItem(COlpUtilRoboticCommand[] cmds, ref int insertIdx)
        {
            foreach (COlpUtilRoboticCommand cmd in cmds)
            {
                AddCommandAtGivenItem(cmd, ref insertIdx);
            }
        }

        /// <summary>
        /// A customized command is replaced by one item per line of its SimulationRepresentation;
        /// each line gets its line index and a back link to the customized command, which
        /// FindTarget and UpdateOpLocCommands rely on. Example: ["A","B"] gives two items with
        /// indices 0 and 1. A null representation gives one placeholder with no parent that shows
        /// GetInvalidPartialText(true); an empty array gives one placeholder linked to the parent
        /// with no view.
        /// </summary>
        private void AddCommandAtGivenItem(COlpUtilRoboticCommand cmd, ref int insertIdx)
        {
            if (cmd.IsCustomizedCommand)
            {
                string[] expandedCmds = cmd.SimulationRepresentation;
                int iLineIdx = 0;
                if (expandedCmds == null || expandedCmds.Length == 0)
                {
                    COlpUtilRoboticCommand newCmd = new COlpUtilRoboticCommand((string)null, m_app);
                    newCmd.CustomizedSimulationLayerLineIndex = 0;
                    if (expandedCmds == null)
                    {
                        newCmd.ParentCustomizedCommand = null;
                        newCmd.SimProgramView = cmd.GetInvalidPartialText(true);
                    }
                    else
                    {
                        newCmd.ParentCustomizedCommand = cmd;
                        newCmd.SimProgramView = null;
                    }
                    m_itemsList.Insert(insertIdx++, newCmd);
                }
                else
                {
                    foreach (string expandedCmd in expandedCmds)
                    {
                        COlpUtilRoboticCommand newCmd = new COlpUtilRoboticCommand(expandedCmd, m_app);
                        newCmd.CustomizedSimulationLayerLineIndex = iLineIdx++;
                        newCmd.SimProgramView = expandedCmd;
                        newCmd.ParentCustomizedCommand = cmd;
                        m_itemsList.Insert(insertIdx++, newCmd);
                    }
                }
            }
            else
            {
                m_itemsList.Insert(insertIdx++, cmd);
            }
            
        }

        private void AddLocationsWithCommandsAtGivenItem(COlpUtilLocationList locList, ref int insertIdx)
        {
            foreach (COlpUtilLocation loc in locList)
            {
                AddLocationWithCommandsAtGivenItem(loc, ref insertIdx);
            }
        }

        private void AddOperationCommandsAtGivenItem(COlpUtilRoboticOperation op, ref int insertIdx)
        {
            AddCommandsAtGivenItem(op.RoboticCommands, ref insertIdx);
            // The marker placed after the operation's commands is what FindOpLocIndexes can stop
            // at when it looks for the end of an operation's command span.
            m_itemsList.Insert(insertIdx++, COlpUtilRoboticCommand.CreateSimNotifyProcessingOperationCommandsEnded(m_app, op));
        }

        private void AddOperationCommandsAtGivenItem(COlpUtilMultiRobotSyncRoboticOperation operation, ref int insertIdx)
        {
            AddCommandsAtGivenItem(operation.RoboticCommands, ref insertIdx);
        }

        // add a command at the end of m_items[]

        private void AppendLocationsWithCommands(COlpUtilRoboticOperation operation)
        {
            // Each Append helper starts its insert index at the current Count, so content goes
            // after everything already in the list.
            int topIdx = m_itemsList.Count;
            AddLocationsWithCommandsAtGivenItem(operation, ref topIdx);
        }

        private void AppendLocationsWithCommands(COlpUtilRoboticProgram program)
        {
            int insertIdx = m_itemsList.Count;
            AddLocationsWithCommandsAtGivenItem(program, ref insertIdx);
        }

        private void AppendLocationsWithCommands(COlpUtilCompoundOperation operation)
        {
            int insertIdx = m_itemsList.Count;
            AddLocationsWithCommandsAtGivenItem(operation, ref insertIdx);
        }

        private void AppendMotionStepsWithCommands(COlpUtilMultiRobotSyncRoboticOperation operation)
        {
            int iInsertIdx = m_itemsList.Count;
            AddMotionStepsWithCommandsAtGivenItem(operation, ref iInsertIdx);
        }

        private void AppendLocationWithCommands(COlpUtilLocation loc)
        {
            int iInsertIdx = m_itemsList.Count;
            AddLocationWithCommandsAtGivenItem(loc, ref iInsertIdx);
        }

        /// <summary>
        /// A null text returns false and inserts nothing. Otherwise the command has no view text
        /// but ForceSimProgramView is set, and it is placed at cursor+1 so the next NextItem
        /// reaches it.
        /// </summary>
        private bool AddStringCommandAfterCurrentItem(string cmd)
        {
            if (cmd == null)
                return false;
            COlpUtilRoboticCommand oCmd = new COlpUtilRoboticCommand(cmd, m_app);
            oCmd.SimProgramView = null;
            oCmd.ParentCustomizedCommand = null;
            oCmd.ForceSimProgramView = true;
            m_itemsList.Insert(m_currItemIndex + 1, oCmd);
            return true;
        }

        /// <summary>
        /// oInstr is either a Regex, matched against cleaned text, or a TxRoboticCommand, matched
        /// by identity. Items with no cleaned text, including all locations, are never targets.
        /// FORWARD or BOTH searches forward first, then BACKWARD or BOTH searches back. The nesting
        /// counters are ref, so the caller sees their final values. When regStartBlock is given,
        /// regEndBlock must be too. LABEL_NOT_FOUND is returned only after every searched direction
        /// is exhausted.
        /// </summary>
        private EnumOlpUtilSimulateGotoReturnValue JumpAfterInstructionOrCommand(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                                 object oInstr,
                                                                                 Regex regStartBlock,
                                                                                 Regex regEndBlock,
                                                                                 ref int iNestedBackward,
                                                                                 ref int iNestedForward,
                                                                                 EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            COlpUtilRoboticCommand cmd;

            bool bError = false;
            bool bIsInstruction = oInstr is Regex;

            if (eDirection == EnumOlpUtilSimDirection.FORWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    String sInstr = null;
                    if (cmd != null && cmd.Text != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                    }
                    if (sInstr != null && sInstr != "")
                    {
                        if (regStartBlock != null)
                        {
                            // The target line itself is counted before the match test, so a target
                            // that is a start or end line affects its own level.
                            if (regStartBlock.IsMatch(sInstr))
                            {
                                iNestedForward++;
                            }
                            else if (regEndBlock.IsMatch(sInstr))
                            {
                                if ((--iNestedForward) < 0)
                                {
                                    bError = true;
                                }
                            }
                        }

                        if ((bIsInstruction && (oInstr as Regex).IsMatch(sInstr)) ||
                            (!bIsInstruction && cmd.TxCommand == (oInstr as TxRoboticCommand)))
                        {
                            // A positive level means the target sits inside a block opened after
                            // the cursor, so the jump is rejected. Zero after having dipped below
                            // zero means leaving and re-entering blocks, which is rejected too.
                            if (iNestedForward > 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;
                            if (iNestedForward == 0 && bError)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            // A negative level means the target is outside blocks the cursor is
                            // in; one loop or condition entry is popped per level. Example:
                            // passing one end line before the target gives -1, so one entry is
                            // popped.
                            for (int cnt = 0; cnt > iNestedForward; cnt--)
                                stkLoopAndConditionStack.Pop();

                            m_currItemIndex = idx;
                            return EnumOlpUtilSimulateGotoReturnValue.OK;
                        }
                    }
                }
            }

            if (eDirection == EnumOlpUtilSimDirection.BACKWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex - 1; idx >= 0; idx--)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    String sInstr = null;
                    if (cmd != null && cmd.Text != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                    }
                    if (sInstr != null && sInstr != "")
                    {
                        if (regStartBlock != null)
                        {
                            sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                            if (regStartBlock.IsMatch(sInstr))
                            {
                                iNestedBackward++;
                            }
                            else if (regEndBlock.IsMatch(sInstr))
                            {
                                iNestedBackward--;
                            }
                        }
                        // Backward, a start line passed over raises the level. Example: [LABEL,
                        // WHILE, ..., cursor] counts WHILE as +1, matches LABEL, and pops one
                        // entry because the loop is being left. A negative result means the target
                        // lies inside a block that ended before the cursor, and the jump fails.
                        if ((bIsInstruction && (oInstr as Regex).IsMatch(sInstr)) ||
                            (!bIsInstruction && cmd.TxCommand == (oInstr as TxRoboticCommand)))
                        {
                            if (iNestedBackward < 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            for (int cnt = 0; cnt < iNestedBackward; cnt++)
                                stkLoopAndConditionStack.Pop();

                            m_currItemIndex = idx;
                            return EnumOlpUtilSimulateGotoReturnValue.OK;
                        }
                    }
                }
            }

            return EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND;
        }

        /// <summary>
        /// Lands one before the instruction found by _JumpAfterInstruction; as with the public
        /// overload, the decrement is applied whatever the result.
        /// </summary>
        private EnumOlpUtilSimulateGotoReturnValue _JumpBeforeInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                          Regex regInstr,
                                                                          Regex regStartBlock, 
                                                                          Regex regEndBlock, 
                                                                          EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            EnumOlpUtilSimulateGotoReturnValue eRetVal = _JumpAfterInstruction(stkLoopAndConditionStack, regInstr, regStartBlock, regEndBlock, eDirection);
            m_currItemIndex--;
            return eRetVal;
        }

        /// <summary>
        /// Unlike JumpAfterInstructionOrCommand, this version finds the target first and only then
        /// counts nesting over the span between cursor and target, using a local counter that
        /// starts at zero, so the caller's counters are not involved.
        /// </summary>
        private EnumOlpUtilSimulateGotoReturnValue _JumpAfterInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                         Regex regInstr,
                                                                         Regex regStartBlock, 
                                                                         Regex regEndBlock, 
                                                                         EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {

            COlpUtilRoboticCommand cmd;
            int iNestingLevels = 0;

            bool bError = false;

            if (eDirection == EnumOlpUtilSimDirection.FORWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    String sInstr = null;
                    if (cmd != null && cmd.Text != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                    }
                    if (sInstr != null && regInstr.IsMatch(sInstr))
                    {
                        if (regStartBlock != null)
                        {
                            // The forward span runs from just after the cursor up to and including
                            // the target line.
                            for (int iLoop = m_currItemIndex + 1; iLoop <= idx; iLoop++)
                            {
                                cmd = m_itemsList[iLoop] as COlpUtilRoboticCommand;
                                if (cmd != null && cmd.Text != null)
                                {
                                    sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                                    if (regStartBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels++;
                                    }
                                    else if (regEndBlock.IsMatch(sInstr))
                                    {
                                        if ((--iNestingLevels) < 0)
                                        {
                                            bError = true;
                                        }
                                    }
                                }
                            }

                            if (iNestingLevels > 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;
                            if (iNestingLevels == 0 && bError)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            for (int cnt = 0; cnt > iNestingLevels; cnt--)
                                stkLoopAndConditionStack.Pop();
                        }

                        m_currItemIndex = idx;
                        return EnumOlpUtilSimulateGotoReturnValue.OK;
                    }
                }
            }

            if (eDirection == EnumOlpUtilSimDirection.BACKWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex - 1; idx >= 0; idx--)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    String sInstr = null;
                    if (cmd != null && cmd.Text != null)
                    {
                        sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                    }
                    if (sInstr != null && regInstr.IsMatch(sInstr))
                    {

                        if (regStartBlock != null)
                        {
                            // The backward span runs from the target up to just before the cursor,
                            // with the same pop rule as the ref-counter version.
                            for (int iLoop = idx; iLoop < m_currItemIndex; iLoop++)
                            {
                                cmd = m_itemsList[iLoop] as COlpUtilRoboticCommand;
                                if (cmd != null && cmd.Text != null)
                                {
                                    sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                                    if (regStartBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels++;
                                    }
                                    else if (regEndBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels--;
                                    }
                                }
                            }

                            if (iNestingLevels < 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            for (int cnt = 0; cnt < iNestingLevels; cnt++)
                                stkLoopAndConditionStack.Pop();
                        }

                        m_currItemIndex = idx;
                        return EnumOlpUtilSimulateGotoReturnValue.OK;
                    }
                }
            }

            return EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND;
        }

        /// <summary>
        /// Same span check as the regex version but matched by command identity; on success the
        /// cursor is set directly to one before the target, with no separate decrement step.
        /// </summary>
        private EnumOlpUtilSimulateGotoReturnValue _JumpBeforeInstruction(Stack<COlpUtilLoopOrConditionInfo> stkLoopAndConditionStack,
                                                                          TxRoboticCommand cmdTarget,
                                                                          Regex regStartBlock,
                                                                          Regex regEndBlock,
                                                                          EnumOlpUtilSimDirection eDirection = EnumOlpUtilSimDirection.BOTH)
        {
            COlpUtilRoboticCommand cmd;
            int iNestingLevels = 0;

            bool bError = false;

            if (eDirection == EnumOlpUtilSimDirection.FORWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex + 1; idx < ItemsCount; idx++)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    if (cmd != null && cmd.TxCommand == cmdTarget)
                    {
                        if (regStartBlock != null)
                        {
                            for (int iLoop = m_currItemIndex + 1; iLoop <= idx; iLoop++)
                            {
                                cmd = m_itemsList[iLoop] as COlpUtilRoboticCommand;
                                if (cmd != null && cmd.Text != null)
                                {
                                    String sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);
                                    if (regStartBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels++;
                                    }
                                    else if (regEndBlock.IsMatch(sInstr))
                                    {
                                        if ((--iNestingLevels) < 0)
                                        {
                                            bError = true;
                                        }
                                    }
                                }
                            }

                            if (iNestingLevels > 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;
                            if (iNestingLevels == 0 && bError)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            for (int cnt = 0; cnt > iNestingLevels; cnt--)
                                stkLoopAndConditionStack.Pop();
                        }

                        m_currItemIndex = idx - 1;
                        return EnumOlpUtilSimulateGotoReturnValue.OK;
                    }
                }
            }

            
            if (eDirection == EnumOlpUtilSimDirection.BACKWARD || eDirection == EnumOlpUtilSimDirection.BOTH)
            {
                for (int idx = m_currItemIndex - 1; idx >= 0; idx--)
                {
                    cmd = m_itemsList[idx] as COlpUtilRoboticCommand;
                    if (cmd != null && cmd.TxCommand == cmdTarget)
                    {
                        if (regStartBlock != null)
                        {
                            for (int iLoop = idx; iLoop < m_currItemIndex; iLoop++)
                            {
                                cmd = m_itemsList[iLoop] as COlpUtilRoboticCommand;
                                if (cmd != null && cmd.Text != null)
                                {
                                    String sInstr = m_app.CommandExecutor.CleanCommand(cmd.Text);

                                    if (regStartBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels++;
                                    }
                                    else if (regEndBlock.IsMatch(sInstr))
                                    {
                                        iNestingLevels--;
                                    }
                                }
                            }

                            if (iNestingLevels < 0)
                                return EnumOlpUtilSimulateGotoReturnValue.FAILURE;

                            for (int cnt = 0; cnt < iNestingLevels; cnt++)
                                stkLoopAndConditionStack.Pop();
                        }


                        m_currItemIndex = idx - 1;
                        return EnumOlpUtilSimulateGotoReturnValue.OK;
                    }
                }
            }

            return EnumOlpUtilSimulateGotoReturnValue.LABEL_NOT_FOUND;
        }

        // return false if the routine could not find both start and end in the command stream
        private bool FindOpLocIndexes(object sender, out int iItemIdxStart, out int iItemIdxEnd)
        {
            string sCommand;

            int iItemsMax = m_itemsList.Count;

            iItemIdxStart = -1;
            iItemIdxEnd = -1;
            // find start
            if (sender is ITxRoboticLocationOperation)
            {
                for (int idx = 0; idx < iItemsMax; idx++)
                {
                    COlpUtilLocation loc = m_itemsList[idx] as COlpUtilLocation;
                    if (loc != null && loc.TxLocation == sender)
                    {
                        iItemIdxStart = idx;
                        break;
                    }
                }
                if (iItemIdxStart < 0)
                    return false; // not found

                for (int idx = iItemIdxStart + 1; idx < iItemsMax; idx++)
                {
                    COlpUtilRoboticCommand rc = m_itemsList[idx] as COlpUtilRoboticCommand;
                    // Only text-only commands with no underlying command are checked for the
                    // marker prefix, so a real command cannot end the span.
                    if (rc != null && rc.TxCommand == null)
                    {
                        sCommand = rc.Text;
                        if (sCommand != null)
                        {
                            if (sCommand.StartsWith("# NotifyProcessingTargetEnded"))
                            {
                                iItemIdxEnd = idx;
                                return true;
                            }
                        }
                    }
                }

                return false; // not found
            }
            else
            {

                for (int idx = 0; idx < iItemsMax; idx++)
                {
                    COlpUtilRoboticCommand rc = m_itemsList[idx] as COlpUtilRoboticCommand;
                    if (rc != null && rc.IsComposite && rc.GetStringElement(0) == "# NotifySubOperationExecutionStarted" && rc.GetObjectElement(1) == sender)
                    {
                        iItemIdxStart = idx;
                        break;
                    }
                }
                if (iItemIdxStart < 0)
                    return false; // not found

                for (int idx = iItemIdxStart + 1; idx < iItemsMax; idx++)
                {
                    COlpUtilRoboticCommand rc = m_itemsList[idx] as COlpUtilRoboticCommand;
                    if ((rc != null && rc.TxCommand == null && rc.IsNotifySimulationCommandFromDefaultController) ||
                        (m_itemsList[idx] is COlpUtilLocation))
                    {
                        iItemIdxEnd = idx;
                        return true;
                    }
                }

                return false; // not found
            }
        }

        /// <summary>
        /// Rebuilds the commands of one location or operation after an edit. It removes the items
        /// inside the span found by FindOpLocIndexes and refills the span from the object's current
        /// commands. Then it re-positions the cursor. iNumNewCommands ends as added minus removed.
        /// Example: 3 removed and 4 added gives +1, so an unrelated cursor at 20 past the span
        /// start moves to 21.
        /// </summary>
        private void UpdateOpLocCommands(object sender, EnumOlpUtilCommandEventName eEventName)
        {
            int iIdxOpLocStart;
            int iIdxOpLocEnd;
            bool bContinueSim = true;

            if (!FindOpLocIndexes(sender, out iIdxOpLocStart, out iIdxOpLocEnd))
                return;

            COlpUtilRoboticOperation opCur = null;
            COlpUtilLocation locCur;
            COlpUtilRoboticCommand cmdCurrentItem, icmd, prevCmd1, prevCmd2, newCmd;
            ITxOrderedCompoundOperation txOp = null;
            int idx2, iNumNewCommands = 0;

            IOlpUtilSimulationStep step = m_itemsList[iIdxOpLocStart];
            locCur = step as COlpUtilLocation;
            bool bsender_Is_Location = (locCur != null);
            if (!bsender_Is_Location)
            {
                // A fresh operation wrapper is built from the underlying object so its command
                // list reflects the edit that raised the event.
                txOp = (m_itemsList[iIdxOpLocStart] as COlpUtilRoboticCommand).GetObjectElement(1) as ITxOrderedCompoundOperation;
                opCur = new COlpUtilRoboticOperation(txOp, m_app, null);
            }
            // The start index now points at the first item after the location or Started marker,
            // so the marker itself is never removed.
            iIdxOpLocStart++;

            // The cursor is clamped before reading the current item, and a negative cursor ends
            // the update without changes.
            if (m_currItemIndex >= m_itemsList.Count)
            {
                m_currItemIndex = m_itemsList.Count - 1;
            }
            if (m_currItemIndex < 0)
                return;

            // The current command and the one before it are remembered before any removal, so they
            // can be found again by identity in the rebuilt span.
            cmdCurrentItem = m_itemsList[m_currItemIndex] as COlpUtilRoboticCommand;
            prevCmd1 = m_currItemIndex > 0 ? m_itemsList[m_currItemIndex - 1] as COlpUtilRoboticCommand : null;

            newCmd = null;
            // Each removal shrinks the span's end by one, and the start index stays put, because
            // the next item slides into place. Non-command items are stepped over, as are expanded
            // lines with no parent or whose parent is the line itself.
            while (iIdxOpLocStart < iIdxOpLocEnd)
            {
                icmd = m_itemsList[iIdxOpLocStart] as COlpUtilRoboticCommand;
                if (icmd == null)
                {
                    iIdxOpLocStart++;
                    continue;
                }

                if (icmd.TxCommand == null)
                {
                    prevCmd2 = icmd.ParentCustomizedCommand;
                    if (prevCmd2 == null || icmd == prevCmd2)
                    {
                        iIdxOpLocStart++;
                        continue;
                    }

                    icmd = prevCmd2;
                }

                if (icmd != newCmd)
                {
                    newCmd = icmd;
                }
                RemoveItemAt(iIdxOpLocStart);
                iNumNewCommands--;
                iIdxOpLocEnd--;
            }

            bool bIsSimSelection = false;
            int iNewIdxCurRC;

            if (bsender_Is_Location)
            {
                // The span is refilled only if the object is still valid. The update then counts
                // as the simulation selection only when a command is current and the edited
                // location is the application's current location, or, for an operation, the
                // current operation at operation level.
                if (locCur.TxLocation != null && locCur.TxLocation.IsValid())
                {
                    int iIdxBeforeAdd = iIdxOpLocEnd;
                    AddLocationCommandsOnlyAtGivenItem(locCur, ref iIdxOpLocEnd);
                    iNumNewCommands += iIdxOpLocEnd - iIdxBeforeAdd;
                    bIsSimSelection = cmdCurrentItem != null && locCur.Equals(m_app.CurrentSimulatedLocation);
                }
            }
            else
            {
                if (opCur.TxOperationAsRobotic != null && opCur.TxOperationAsRobotic.IsValid())
                {
                    int iIdxBeforeAdd = iIdxOpLocEnd;
                    AddOperationCommandsOnlyAtGivenItem(opCur, ref iIdxOpLocEnd);
                    iNumNewCommands += iIdxOpLocEnd - iIdxBeforeAdd;
                    bIsSimSelection = cmdCurrentItem != null && m_app.CurrentSimulatedOperation.TxOperationAsRobotic.Equals(txOp) && m_app.IsAtOperationLevel;
                }
            }

            iNewIdxCurRC = -1;
            // Searches the rebuilt span for the command that was current before the edit;
            // iNewIdxCurRC stays -1 if it is no longer there.
            for (idx2 = iIdxOpLocStart; idx2 < iIdxOpLocEnd; idx2++)
            {
                icmd = m_itemsList[idx2] as COlpUtilRoboticCommand;
                if (icmd == null)
                    continue;

                if (bIsSimSelection)
                {
                    if (iNewIdxCurRC < 0)
                    {
                        if (cmdCurrentItem.Equals(icmd))
                        {
                            iNewIdxCurRC = idx2;
                            break;
                        }
                    }
                }

                if (icmd.TxCommand == null)
                {
                    prevCmd2 = icmd.ParentCustomizedCommand;
                    if (prevCmd2 == null)
                        continue;
                    icmd = prevCmd2;
                }

                if (icmd != newCmd)
                {
                    newCmd = icmd;
                }
            }

            if (bIsSimSelection)
            {
                switch (eEventName)
                {
                    case EnumOlpUtilCommandEventName.DELETE:
                        {
                            // If the previously current command survived the deletion, the cursor
                            // simply follows it to its new index.
                            if( iNewIdxCurRC >= 0)
                            {
                                m_currItemIndex = iNewIdxCurRC;
                                break;
                            }

                            // If the command deleted is the currently RPV focused command then we will simulate to the last command.
                            if (m_iIdxCmdLastCreated == m_currItemIndex)
                            {
                                COlpUtilRoboticCommand cmdLastCreated = m_itemsList[m_iIdxCmdLastCreated] as COlpUtilRoboticCommand;
                                if (cmdLastCreated != null && cmdLastCreated.TxCommand != null)
                                    m_app.SkipTo(cmdLastCreated.TxCommand);
                                break;
                            }

                            int idx;
                            // Steps back from the cursor to the position of the command that
                            // preceded the old current item, stopping just after the span start if
                            // it is not found.
                            for (idx = m_currItemIndex; --idx > iIdxOpLocStart; )
                            {
                                COlpUtilRoboticCommand icmdt = m_itemsList[idx] as COlpUtilRoboticCommand;
                                if (icmdt != null && icmdt.Equals(prevCmd1))
                                    break;
                            }

                            // Only a pending wait command needs extra handling. When stopped, wait
                            // events are deleted with the cursor on the preceding command and the
                            // cursor is then placed after it. Otherwise, the events are deleted
                            // and the view refreshed with the cursor after it, and the cursor is
                            // left on the preceding command. This path returns early, skipping the
                            // last-created reset and the final refresh.
                            if (!m_app.IsCurrentCommandWait)
                                break;

                            if (m_app.Stopped)
                            {
                                m_currItemIndex = idx;
                                m_app.DeleteWaitOnStop = true;
                                m_app.DeleteWaitEvents();
                                m_currItemIndex = idx + 1;
                                break;
                            }

                            // fool wait command finish
                            m_currItemIndex = idx + 1;
                            m_app.DeleteWaitEvents();
                            m_currItemIndex = idx + 1;
                            m_app.NotifyRPVRefresh();
                            m_currItemIndex = idx;

                            bContinueSim = false;
                            return;
                        }
                    case EnumOlpUtilCommandEventName.CREATE:
                        {
                            // CREATE records where the current command now sits and moves the
                            // cursor there. It returns early, so the last-created index is kept
                            // for a later DELETE and no refresh is sent.
                            m_iIdxCmdLastCreated = iNewIdxCurRC;
                            if (iNewIdxCurRC >= 0)
                            {
                                // Simulate to the new command
                                m_currItemIndex = iNewIdxCurRC;
                            }
                        }
                        return;
                    case EnumOlpUtilCommandEventName.MOVE:
                        {
                            // MOVE takes the found index directly, which is -1 if the current
                            // command was not found in the rebuilt span.
                            m_currItemIndex = iNewIdxCurRC;
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (eEventName == EnumOlpUtilCommandEventName.DELETE || eEventName == EnumOlpUtilCommandEventName.CREATE)
            {
                // to keep current command position
                if (m_currItemIndex > iIdxOpLocStart)
                {
                    m_currItemIndex += iNumNewCommands;
                }
            }

            // Any event other than MOVE clears the last-created index, so DELETE's
            // skip-to-last-created path applies only right after a CREATE.
            if (eEventName != EnumOlpUtilCommandEventName.MOVE)
                m_iIdxCmdLastCreated = -1;

            if (bContinueSim)
                m_app.NotifyRPVRefresh();
        }
    }

}
