using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using TxEuOlpUtil;

namespace TxEuOlpUtil
{
    public class COlpUtilCommandEnabler : COlpUtilApplicationLayer
    {
        #region Private members

        private CommandSelectionEnabler m_txCommandSelectionEnabler;

        private Assembly m_assembly;
        #endregion Private members

        #region Constructors

        public COlpUtilCommandEnabler(string messageResource, Assembly assembly)
        {
            m_assembly = assembly;
            InitMessageHandler(messageResource, assembly);
            m_txCommandSelectionEnabler = new CommandSelectionEnabler(this);
        }

        #endregion Constructors

        #region Abstract class implementation

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        public override void ReportError(string messageFormat, params object[] args)
        {
            MessageBox.Show(BuildMessage(messageFormat, args),
                            GetString("ERROR_TITLE"),
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Error);
        }

        public override void ReportInternalError(string messageFormat, params object[] args)
        {
            string txt = string.Format(messageFormat, args);
            MessageBox.Show(GetString("INTERNAL_ERROR") + txt,
                            GetString("ERROR_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }

        public override void ReportWarning(string messageFormat, params object[] args)
        {
            MessageBox.Show(BuildMessage(messageFormat, args),
                            GetString("WARNING_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
        }

        public override void ReportNote(string messageFormat, params object[] args)
        {
            MessageBox.Show(BuildMessage(messageFormat, args),
                            GetString("NOTE_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        public override void ReportDebugNote(string messageFormat, params object[] args)
        {
            if (!m_reportDebug) return;
            MessageBox.Show("[DBG] " + string.Format(messageFormat, args),
                            GetString("NOTE_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
        }

        public override void ClearMessage()
        {
            TxApplication.StatusBarMessage = "";
        }

        public override void SetBusyCursor()
        {
        }

        public override Cursor RestoreCursor()
        {
            return null;
        }

        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get { return EnumOlpUtilSimulationEngine.MOP; }
        }
        #endregion Abstract class implementation

        #region Selection Methods

        public bool _enable
        {
            get
            {
                return m_txCommandSelectionEnabler.Enable;
            }

            set
            {
                m_txCommandSelectionEnabler.Enable = value;
            }
        }

        public TxCommandSelectionEnabler TxCommandEnabler
        {
            get
            {
                return m_txCommandSelectionEnabler;
            }
        }

        protected virtual void OnSelectionCleared()
        {
            ComputeEnabler();
        }

        protected virtual void OnSelectionItemsAdded(TxObjectList objects)
        {
            ComputeEnabler();
        }

        protected virtual void OnSelectionItemsRemoved(TxObjectList objects)
        {
            ComputeEnabler();
        }

        protected virtual void OnSelectionItemsSet(TxObjectList objects)
        {
            ComputeEnabler();
        }

        protected virtual void ComputeEnabler()
        {
            _enable = true;
        }
        #endregion Selection methods

        #region Tools

        /// <summary>
        /// Opens a dialog to edit a string
        /// </summary>
        /// <param name="oriString">
        /// Original string to edit
        /// </param>
        /// <returns>
        /// New string
        /// </returns>
        public string EditString(string oriString)
        {
            CUiOlpUtilTextEditor editorForm = 
                new CUiOlpUtilTextEditor(this, oriString);
            if (editorForm.ShowDialog() == DialogResult.OK)
            {
                return (editorForm.CurrentText);
            }
            return oriString;
        }

        /// <summary>
        /// Checks whether all the locations that were supplied 
        /// belong to the same simulation robot
        /// </summary>
        /// <param name="locList">
        /// List of locations
        /// </param>
        /// <returns>
        /// True - if all the locations that were supplied belong to 
        /// the same simulation robot
        /// False - otherwise
        /// </returns>
        public bool CheckLocationsBelongToSameRobot(COlpUtilLocationList locList)
        {
            TxRobot txRobot = null;
            foreach (COlpUtilLocation loc in locList)
            {
                // case operation is not assigned to any TxRobot
                TxRobot curRobot = COlpUtilMisc.GetTxRobotFromSimulationRoot(loc.TxLocation);
                if (curRobot == null)
                {
                    ReportError("LOCATION_NOT_ASSIGNED_TO_ANY_ROBOT", loc.Name);
                    return false;
                }
                // initialize if first operations
                if (txRobot == null)
                {
                    txRobot = curRobot;
                }
                else // make sure all operations are assigned to the same resource
                {
                    if (txRobot != curRobot)
                    {
                        ReportError("SELECTED_LOCATIONS_NOT_ASSIGNED_TO_SAME_ROBOT");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a list of all selected roboc locations
        /// </summary>
        /// <returns>
        /// List of all selected roboc locations
        /// </returns>
        public COlpUtilLocationList GetSelectedLocations()
        {
            COlpUtilLocationList locationList = new COlpUtilLocationList(this);
            TxObjectList selectedObjects = TxApplication.ActiveSelection.GetItems();
            if (selectedObjects.Count == 0)
            {
                return locationList;
            }
            // getting the robot of the operation:
            GetRobotFromMotionObject(selectedObjects[0]);
            // go over all objects:
            foreach (ITxObject selectedObject in selectedObjects)
            {
                // first: try work with location
                if (selectedObject is ITxRoboticLocationOperation)
                {
                    locationList.Add(
                        new COlpUtilLocation(
                            selectedObject as ITxRoboticLocationOperation, 
                            this, 
                            null), 
                        true);
                }
                // second: try to select a motion
                else if (selectedObject is ITxOrderedCompoundOperation)
                {
                    COlpUtilRoboticOperation operation = 
                        new COlpUtilRoboticOperation(
                            selectedObject as ITxOrderedCompoundOperation, 
                            this,
                            null);

                    locationList.AddRange(operation.LocationList, true);
                }
            }//go over all selected objects
            return locationList;
        }
        #endregion Tools

        #region Private methods

        private string BuildMessage(string messageFormat, params object[] args)
        {
            try
            { return string.Format(GetString(messageFormat), args); }
            catch
            { return GetString(messageFormat); }
        }
        #endregion Private methods

        #region CommandSelectionEnabler Class

        private class CommandSelectionEnabler : TxCommandSelectionEnabler
        {
            private COlpUtilCommandEnabler m_app;

            public CommandSelectionEnabler(COlpUtilCommandEnabler app)
            {
                this.m_app = app;
            }

            public bool Enable
            {
                set { this._enable = value; }
                get { return this._enable; }
            }

            protected override void OnSelectionCleared()
            {
                m_app.OnSelectionCleared();
            }

            protected override void OnSelectionItemsAdded(TxObjectList objects)
            {
                m_app.OnSelectionItemsAdded(objects);
            }

            protected override void OnSelectionItemsRemoved(TxObjectList objects)
            {
                m_app.OnSelectionItemsRemoved(objects);
            }

            protected override void OnSelectionItemsSet(TxObjectList objects)
            {
                m_app.OnSelectionItemsSet(objects);
            }
        }
        #endregion CommandSelectionEnabler Class
    }
}
