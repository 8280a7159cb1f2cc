/*
 * Adapts the host's OLP editor, robot-controller-parameter and command-editing interfaces to a
 * single COlpUtilOlpEditor held in m_app. Operation-based entry points first run CacheMotionObj,
 * robot-based ones first run m_app.Init(robot), and only then forward the request to m_app. When
 * that preparation fails they return null, false or a fixed numeric value instead of calling
 * m_app. Command-editing calls open the commands editor form, find the target command's position
 * in the parent's Commands list, and pass that index to the form's CommandsEditorControl. m_app is
 * not assigned in this class, yet every member dereferences it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Tecnomatix.DnSoftwareAnalyticsServices;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

using EngineeringInternalExtension.OLP;

namespace TxEuOlpUtil
{
    public abstract class CCoOlpUtilOlpEditor : ITxOLPEditor, ITxOlpRobotControllerParametersHandler, ITxOlpEditing
    {
        /// <summary>
        /// Makes StartCacheMode write the analytics message only on its first call for this editor
        /// instance.
        /// </summary>
        bool m_softwareAnalyticsFirstTime = true;

        protected COlpUtilOlpEditor m_app;

        /// <summary>
        /// Motion object from the last successful or failed preparation, shared by every
        /// operation-based entry point and read directly by IsMountedWorkPiece.
        /// </summary>
        IOlpUtilMotionParametrizableObjectWithCommands m_motionObj = null;
        /// <summary>
        /// Accepts a single operation or an operation list. The previous m_motionObj is passed to
        /// CheckMotionObj, and the result is then passed through InitRoboticParametersEditor. The
        /// final value replaces the field even when it is null, and false is returned in that case.
        /// The m_app query made after this call receives only the column header or attribute name,
        /// so callers must run this first.
        /// </summary>
        bool CacheMotionObj(object op)
        {
            m_motionObj = m_app.CheckMotionObj(op, m_motionObj);

            m_motionObj = m_app.InitRoboticParametersEditor(op, m_motionObj);

            return m_motionObj != null;
        }

        #region ITxOLPEditor Members

        public virtual Form GetOLPCommandsEditor(ITxRoboticOperation op)
        {
            // Any commands editor that is already open is closed before a new one is prepared for
            // op.
            COlpUtilMotionParametersEditor.CloseOlpCommandsEditor();

            // If the form cannot be initialized for op, null is returned. EditCommand,
            // GetAddCommandAfterMenu and PasteClipboardAfter treat null as failure.
            if (!m_app.InitCommandsEditorForm(op))
            {
                return (null);
            }

            return (m_app.GetOlpCommandsEditorForm());
        }

        public string EditComplex(string columnHeader, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return (null);
            }

            return (m_app.EditComplex(columnHeader));
        }

        /// <summary>
        /// Same flow as the single-operation overload, but the whole list is handed to
        /// CacheMotionObj.
        /// </summary>
        public string EditComplex(string columnHeader, TxObjectList<ITxOperation> ops)
        {
            if (!CacheMotionObj(ops))
            {
                return (null);
            }

            return (m_app.EditComplex(columnHeader));
        }

        public string[] GetComplexComboItems(string columnHeader, ITxOperation op, TxOlpCommandLayerRepresentation eLayerRepresentation)
        {
            if (!CacheMotionObj(op))
            {
                return (null);
            }

            return (m_app.GetComplexComboItems(columnHeader, eLayerRepresentation));
        }

        public double GetComplexMinRange(string columnHeader, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                // When no motion object is available, this fixed value is returned.
                // GetComplexMaxRange returns the same value.
                return (-999999.270471);
            }

            return (m_app.GetComplexMinRange(columnHeader));
        }

        public double GetComplexMaxRange(string columnHeader, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return (-999999.270471);
            }

            return (m_app.GetComplexMaxRange(columnHeader));
        }

        public string GetComplexRepresentation(string columnHeader, ITxOperation op, TxOlpCommandLayerRepresentation eLayerRepresentation)
        {
            if (!CacheMotionObj(op))
            {
                return (null);
            }

            return (m_app.GetComplexRepresentation(columnHeader, eLayerRepresentation));
        }

        public bool IsMountedWorkPiece(ITxRoboticLocationOperation loc)
        {
            if (!CacheMotionObj(loc))
            {
                return (false);
            }

            // Reads the flag from the cached motion object rather than through m_app.
            return (m_motionObj.IsRtcp);
        }

        public bool HasComplexMinRange(string columnHeader, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return (false);
            }

            return (m_app.HasComplexMinRange(columnHeader));
        }

        public bool HasComplexMaxRange(string columnHeader, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return (false);
            }

            return (m_app.HasComplexMaxRange(columnHeader));
        }

        public bool HasComplexRepresentation(string columnHeader, ITxOperation op, TxOlpCommandLayerRepresentation eLayerRepresentation)
        {
            if (!CacheMotionObj(op))
            {
                return (false);
            }

            return (m_app.HasComplexRepresentation(columnHeader, eLayerRepresentation));
        }

        public void OnComplexValueChanged(string columnHeader, string sNewValue, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return;
            }

            m_app.OnComplexValueChanged(columnHeader, sNewValue);
        }

        /// <summary>
        /// List variant: one cached motion object covers all operations, and m_app receives a
        /// single change notification.
        /// </summary>
        public void OnComplexValueChanged(string columnHeader, string sNewValue, TxObjectList<ITxOperation> ops)
        {
            if (!CacheMotionObj(ops))
            {
                return;
            }

            m_app.OnComplexValueChanged(columnHeader, sNewValue);
        }

        public void OnValueChanged(string attrName, ITxOperation op)
        {
            if (!CacheMotionObj(op))
            {
                return;
            }

            m_app.OnValueChanged(attrName);
        }

        #endregion ITxOLPEditor Members

        #region ITxOlpRobotControllerParametersHandler Members

        /// <summary>
        /// Invoked after user created new robot for the first time.
        /// This function allow the robot to assign flyby parameters
        /// </summary>
        /// <param name="robot">The created robot</param>
        /// <returns>string[] of names</returns>
        public string[] GetFlybyParametersNames(TxRobot robot)
        {
            // If m_app cannot be initialized for this robot, null is returned instead of a name
            // list.
            if (!m_app.Init(robot))
            {
                return (null);
            }

            return (m_app.GetFlybyParametersNames());
        }

        /// <summary>
        /// Building of lookup table (LUT)
        /// Be aware to return string array where number of elements is 4 * number of elements in GetFlybyParametersNames,
        /// because we want to have 4 values per param: row name (parameter), from, to, value
        /// 
        /// for each param
        ///     row name
        ///     from ("" for acceleration)
        ///     to ("" for acceleration)
        ///     value         
        /// </summary>
        /// <param name="robot">The temp robot</param>
        /// <returns>string[] of values</returns>
        public string[] GetFullArrivalFlyByParametersValues(TxRobot robot)
        {
            if (!m_app.Init(robot))
            {
                return (null);
            }

            return (m_app.GetFullArrivalFlyByParametersValues());
        }

        /// <summary>
        /// Invoked after user created new robot for the first time.
        /// </summary>
        /// <param name="robot">The temp robot - don't store it</param>
        public void Init(TxRobot robot)
        {
            // Robot extraction from the operation is disabled only after Init has succeeded for
            // this robot.
            if (!m_app.Init(robot))
            {
                return;
            }

            m_app.DisableRobotExtractionFromOperation();
        }

        /// <summary>
        /// Change robot assignment hook
        /// </summary>
        /// <param name="oldRobot">Old robot. Since location might be inserted, deleted, copied, there is not enough information in loc object. Both old and new are available right after the robot assignment.</param>
        public void NotifyRobotAssignmentChange(ITxRoboticLocationOperation loc, ITxRobot oldRobot)
        {
            // Both overloads funnel the location or operation through CacheMotionObj, so m_app
            // sees only the old robot.
            if (!CacheMotionObj(loc))
            {
                return;
            }

            m_app.NotifyRobotAssignmentChange(oldRobot);
        }

        /// <summary>
        /// Change robot assignment hook
        /// </summary>
        /// <param name="oldRobot">Old robot. Since operation might be inserted, deleted, copied, there is not enough information in operation object. Both old and new are available right after the robot assignment.</param>
        public void NotifyRobotAssignmentChange(ITxRoboticOperation operation, ITxRobot oldRobot)
        {
            if (!CacheMotionObj(operation))
            {
                return;
            }

            m_app.NotifyRobotAssignmentChange(oldRobot);
        }

        #endregion ITxOlpRobotControllerParametersHandler Members

        /// <summary>
        /// m_app enters cache mode before the analytics log is written. That log uses
        /// m_app.RobotSystem.
        /// </summary>
        public void StartCacheMode()
        {
            m_app.StartCacheMode();

            if (m_softwareAnalyticsFirstTime)
            {
                TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Editor");

                COlpUtilAnalytics.Instance.WriteRobotLog(m_app.RobotSystem, msg);
                // The flag is cleared only after the log call returns.
                m_softwareAnalyticsFirstTime = false;
            }
        }

        public void EndCacheMode()
        {
            m_app.EndCacheMode();
        }

        #region OLP Editor Commands (ITxOlpEditing)

        /// <summary>
        /// Returns false when the form cannot be obtained or when cmd is not among the parent's
        /// commands. Otherwise it puts the editor into edit mode at the command's index and returns
        /// true.
        /// </summary>
        public bool EditCommand(ITxRoboticOperation parentOpOrLoc, TxRoboticCommand cmd)
        {
            // activate the commands editor window
            CUiOlpUtilOlpEditor commandsEditorForm = GetOLPCommandsEditor(parentOpOrLoc) as CUiOlpUtilOlpEditor;
            if (commandsEditorForm == null)
            {
                return (false);
            }

            // get the commands from the operation
            TxObjectList cmds = parentOpOrLoc.Commands;

            // locate the idx of the cmd
            int cmdCnt = cmds.Count;
            // -2 marks "not found". Commands are matched with ==, and the loop stops at the first
            // match, so for commands [a, b, c] with cmd b the index is 1.
            int foundIdx = -2;
            for (int idx = 0; idx < cmdCnt; idx++)
            {
                if (cmds[idx] == cmd)
                {
                    foundIdx = idx;
                    break;
                }
            }

            if (foundIdx == -2)
            {
                return (false);
            }

            // Edit mode and the index are set on the control before either edit call below.
            commandsEditorForm.CommandsEditorControl.EditMode = true;
            commandsEditorForm.CommandsEditorControl.RPVCommandIndex = foundIdx;

            COlpUtilRoboticCommand cmdWrapper;
            // A location parent is wrapped as COlpUtilLocation. Any other parent is cast to
            // ITxOrderedCompoundOperation and wrapped as COlpUtilRoboticOperation, so the command
            // wrapper knows its owner.
            if (parentOpOrLoc as ITxRoboticLocationOperation != null)
            {
                cmdWrapper = new COlpUtilRoboticCommand(cmd, m_app, new COlpUtilLocation(parentOpOrLoc as ITxRoboticLocationOperation, m_app, null));
            }
            else
            {
                cmdWrapper = new COlpUtilRoboticCommand(cmd, m_app, new COlpUtilRoboticOperation(parentOpOrLoc as ITxOrderedCompoundOperation, m_app, null));
            }

            // Customized commands are edited through the wrapper together with their index. All
            // other commands are passed to the control unwrapped.
            if (cmdWrapper.IsCustomizedCommand == true)
            {
                commandsEditorForm.CommandsEditorControl.EditCustomizedCommand(cmdWrapper, foundIdx);
            }
            else
            {
                commandsEditorForm.CommandsEditorControl.EditCommand(cmd);
            }

            return (true);
        }

        /// <summary>
        /// Builds the "add after" menu for the given command. The control is initialized with m_app
        /// before the index is set.
        /// </summary>
        public ContextMenuStrip GetAddCommandAfterMenu(ITxRoboticOperation parentOpOrLoc, TxRoboticCommand cmdToAddAfter)
        {
            CUiOlpUtilOlpEditor commandsEditorForm = GetOLPCommandsEditor(parentOpOrLoc) as CUiOlpUtilOlpEditor;
            if (commandsEditorForm == null)
            {
                return (null);
            }

            commandsEditorForm.CommandsEditorControl.Init(m_app);

            // get the commands from the operation
            TxObjectList cmds = parentOpOrLoc.Commands;

            // locate the idx of the cmd
            int cmdCnt = cmds.Count;
            // Unlike EditCommand, a missing command does not abort here: -2 is passed on to the
            // control as the index. The same happens when cmdToAddAfter is null.
            int foundIdx = -2;
            for (int idx = 0; idx < cmdCnt; idx++)
            {
                if (cmds[idx] == cmdToAddAfter)
                {
                    foundIdx = idx;
                    break;
                }
            }

            commandsEditorForm.CommandsEditorControl.RPVCommandIndex = foundIdx;

            return (commandsEditorForm.CommandsEditorControl.GetAddMenu());
        }

        public bool CanPasteClipboardAfter(ITxRoboticOperation parentOpOrLoc, TxRoboticCommand cmdToAddAfter)
        {
            // The result depends only on the clipboard. The parent and the command arguments are
            // not consulted.
            return(CCtrlOlpUtilCommandsEditor.CanPasteClipboard());
        }

        public bool PasteClipboardAfter(ITxRoboticOperation parentOpOrLoc, TxRoboticCommand cmdToAddAfter)
        {
            CUiOlpUtilOlpEditor commandsEditorForm = GetOLPCommandsEditor(parentOpOrLoc) as CUiOlpUtilOlpEditor;
            if (commandsEditorForm == null)
            {
                return (false);
            }

            int cmdIndex;

            // A null command yields index -2, the same value used elsewhere in this class when no
            // command is matched.
            if (cmdToAddAfter == null)
            {
                cmdIndex = -2;
            }
            else
            {
                // Counts the commands before the match. For [a, b, c] with b the index is 1; if
                // the command is absent, the loop ends with the index equal to the count, here 3.
                cmdIndex = 0;
                foreach (ITxObject iter in parentOpOrLoc.Commands)
                {
                    if ((TxRoboticCommand)iter == cmdToAddAfter)
                    {
                        break;
                    }

                    cmdIndex++;
                }
            }

            // PasteClipboard runs after the index has been set on the control.
            commandsEditorForm.CommandsEditorControl.RPVCommandIndex = cmdIndex;

            commandsEditorForm.CommandsEditorControl.PasteClipboard();
            
            return (true);
        }

        /// <summary>
        /// Every command in each tuple is wrapped with its parent and robot. The whole list is
        /// placed on the clipboard at once, only after all tuples have been processed.
        /// </summary>
        public bool CopyToClipboard(List<Tuple<ITxRoboticOperation, List<TxRoboticCommand>>> commandsWithParents)
        {
            ArrayList commandsToCopy = new ArrayList();

            COlpUtilLocation loc = null;
            COlpUtilRoboticOperation op = null;

            foreach (var pair in commandsWithParents)
            {
                Tuple<ITxRoboticOperation, List<TxRoboticCommand>> pairTemp = pair as Tuple<ITxRoboticOperation, List<TxRoboticCommand>>;

                // For a location, m_app is initialized with the robot of the location's parent
                // robotic operation. A failed Init returns false before anything is copied.
                if (pairTemp.Item1 as ITxRoboticLocationOperation != null)
                {
                    if (!m_app.Init(((ITxRoboticLocationOperation)pairTemp.Item1).ParentRoboticOperation.Robot as TxRobot)) return (false);

                    foreach (TxRoboticCommand cmd in pairTemp.Item2)
                    {
                        // A new location wrapper is built for each command. WrapLocation receives
                        // it by ref, so the command is paired with whatever object the robot
                        // system leaves in loc.
                        loc = new COlpUtilLocation(pairTemp.Item1 as ITxRoboticLocationOperation, m_app, null);

                        m_app.RobotSystem.WrapLocation(ref loc);
                        commandsToCopy.Add(new COlpUtilRoboticCommand(cmd, m_app, loc));
                    }
                }
                else
                {
                    // Any non-location parent is treated as an ordered compound operation, and its
                    // own Robot initializes m_app.
                    if (!m_app.Init((pairTemp.Item1 as ITxRoboticOrderedCompoundOperation).Robot as TxRobot)) return (false);

                    foreach (TxRoboticCommand cmd in pairTemp.Item2)
                    {
                        op = new COlpUtilRoboticOperation(pairTemp.Item1 as ITxOrderedCompoundOperation, m_app, null);

                        // Same by-ref wrapping as the location branch, applied through the robot
                        // system to the operation wrapper.
                        m_app.RobotSystem.WrapRoboticOperation(ref op);
                         commandsToCopy.Add(new COlpUtilRoboticCommand(cmd, m_app, op));
                    }
                }
            }

            // The collected wrappers are bundled into a COlpUtilRoboticCommandList bound to m_app
            // before the static clipboard copy.
            CCtrlOlpUtilCommandsEditor.CopyCommandsToClipboard(new COlpUtilRoboticCommandList(commandsToCopy, m_app));

            return (true);
        }

        #endregion
    }
}
