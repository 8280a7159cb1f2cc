/*
 * Provides a first/previous/next/last navigator over the locations of one robotic path, and keeps
 * the host informed whenever the active location changes. InitApp must run first, because loading,
 * tooltips and notification all call into m_app. InitOperations then picks one of two modes: in
 * single mode one path or location is loaded and browsing is enabled, while in multi mode several
 * selected objects are wrapped into a location list and the browse buttons are disabled. Each
 * button moves m_currLoc and calls NotifyNewActiveLocation, which selects the object in the
 * application, moves the event subscriptions to the new location and path, and invokes the host's
 * callback. Engineering events on the watched objects re-invoke that callback, move the selection
 * or close the hosting form, and Closing detaches the last subscriptions.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Tecnomatix.Engineering;

#endregion

namespace TxEuOlpUtil
{
    /// <summary>
    /// User control holding four browse buttons and a jump checkbox; its state is the loaded path,
    /// the current location within it and the objects it currently subscribes to.
    /// </summary>
    public class CCtrlOlpUtilOperationBrowser : UserControl
    {
        #region Delegates

        /// <summary>
        /// Receives the new active location, which is null when the path itself is active; the bool
        /// result is not read by this control.
        /// </summary>
        public delegate bool OlpUtilOperationBrowserActiveLocChangedDelegate(COlpUtilLocation loc);

        /// <summary>
        /// Receives the checkbox state each time the jump checkbox toggles; the result is not read
        /// here.
        /// </summary>
        public delegate bool OlpUtilOperationBrowserJumpCheckChangedDelegate(bool jumCheck);

        #endregion

        #region Data Members

        private ToolTip m_toolTip = new ToolTip();
        /// <summary>
        /// Handler instances are kept in fields so the same delegate objects can later be detached
        /// with -= in RemoveLocNotifications and RemovePathNotifications; the parameter set and
        /// removed fields are reassigned by both the location and the path subscriptions.
        /// </summary>
        private TxRoboticOperation_ParameterSetEventHandler m_roboticOpeParamSetEventHandler;
        private TxRoboticOperation_ParameterRemovedEventHandler m_roboticOpeParamRemovedEventHandler;
        private TxRoboticLocationOperation_ConfigurationSetEventHandler m_roboticLocRobotConfigurationSetEventHandler;
        private TxObject_DeletedEventHandler m_roboticLocDeletedEventHandler;
        private TxObject_DeletedEventHandler m_roboticOpDeletedEventHandler;
        private TxRoboticTriggerParentLocation_RoboticTriggerAddedEventHandler m_roboticLocRoboticTriggerAddedEventHandler;
        private TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventHandler m_roboticLocRoboticTriggerRemovedEventHandler;
        private Button m_btnFirst;
        private Button m_btnPrevious;
        private Button m_btnNext;
        private Button m_btnLast;
        private System.Windows.Forms.CheckBox m_chkJump;
        /// <summary>
        /// Supplied by InitOperations; while this is null, NotifyNewActiveLocation creates no
        /// subscriptions and invokes nothing.
        /// </summary>
        private OlpUtilOperationBrowserActiveLocChangedDelegate m_activeLocChangedCallback;
        private OlpUtilOperationBrowserJumpCheckChangedDelegate m_jumpCheckChangedCallback;
        private bool m_multiSelectionMode;
        /// <summary>
        /// Path being browsed in single mode; it stays null in multi mode.
        /// </summary>
        private COlpUtilRoboticOperation m_path;
        /// <summary>
        /// Active location inside m_path; null means the path itself is active, which is the
        /// position the First button moves to.
        /// </summary>
        private COlpUtilLocation m_currLoc;
        /// <summary>
        /// These two record which objects currently carry this control's handlers, so they can be
        /// unhooked when the active object changes or in Closing.
        /// </summary>
        private COlpUtilLocation m_previousLocObserved;
        private COlpUtilRoboticOperation m_previousPathObserved;
        /// <summary>
        /// Assigned only in multi mode.
        /// </summary>
        private COlpUtilLocationList m_locList;
        private COlpUtilApplicationLayer m_app;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructor & Destructor

        public CCtrlOlpUtilOperationBrowser()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TxEuOlpUtil.CCtrlOlpUtilOperationBrowser));
			this.m_btnFirst = new System.Windows.Forms.Button();
			this.m_btnPrevious = new System.Windows.Forms.Button();
			this.m_btnNext = new System.Windows.Forms.Button();
			this.m_btnLast = new System.Windows.Forms.Button();
			this.m_chkJump = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_btnFirst
			// 
			resources.ApplyResources(this.m_btnFirst, "m_btnFirst");
			this.m_btnFirst.Name = "m_btnFirst";
			this.m_btnFirst.Click += new System.EventHandler(this.m_btnFirstClickCb);
			// 
			// m_btnPrevious
			// 
			resources.ApplyResources(this.m_btnPrevious, "m_btnPrevious");
			this.m_btnPrevious.Name = "m_btnPrevious";
			this.m_btnPrevious.Click += new System.EventHandler(this.m_btnPreviousClickCb);
			// 
			// m_btnNext
			// 
			resources.ApplyResources(this.m_btnNext, "m_btnNext");
			this.m_btnNext.Name = "m_btnNext";
			this.m_btnNext.Click += new System.EventHandler(this.m_btnNextClickCb);
			// 
			// m_btnLast
			// 
			resources.ApplyResources(this.m_btnLast, "m_btnLast");
			this.m_btnLast.Name = "m_btnLast";
			this.m_btnLast.Click += new System.EventHandler(this.m_btnLastClickCb);
			// 
			// m_chkJump
			// 
			resources.ApplyResources(this.m_chkJump, "m_chkJump");
			this.m_chkJump.Name = "m_chkJump";
			this.m_chkJump.CheckedChanged += new System.EventHandler(this.m_chkJumpCheckedChangedCb);
			// 
			// CCtrlOlpUtilOperationBrowser
			// 
			this.Controls.Add(this.m_chkJump);
			this.Controls.Add(this.m_btnFirst);
			this.Controls.Add(this.m_btnPrevious);
			this.Controls.Add(this.m_btnNext);
			this.Controls.Add(this.m_btnLast);
			this.Name = "CCtrlOlpUtilOperationBrowser";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

        }

        #endregion

        #region Public methods

        public bool JumpToLocChecked
        {
            get { return m_chkJump.Checked; }
            // Assigning a different value raises CheckedChanged, so the jump callback runs just as
            // it does for a user click.
            set { m_chkJump.Checked = value; }
        }

        public bool IsSingleSelectionMode
        {
            get { return !m_multiSelectionMode; }
        }

        public bool IsMultiSelectionMode
        {
            get { return m_multiSelectionMode; }
        }

        public COlpUtilLocation CurrLoc
        {
            get { return m_currLoc; }
        }

        public COlpUtilRoboticOperation CurrPath
        {
            get { return m_path; }
        }

        public COlpUtilLocationList CurrLocList
        {
            get { return m_locList; }
        }

        /// <summary>
        /// Stores the application layer and fills the tooltips from its string table, so it must
        /// precede InitOperations.
        /// </summary>
        public void InitApp(COlpUtilOperationEditor app)
        {
            m_app = app;
            InitToolTips();
        }

        /// <summary>
        /// Clears the current path, location and list, then uses multi mode for more than one
        /// object and single mode otherwise. The single branch reads the first element, so at least
        /// one object is expected. Only single mode publishes the active object, and it passes
        /// false so the host callback is not invoked during initialization.
        /// </summary>
        public bool InitOperations( TxObjectList objList, OlpUtilOperationBrowserActiveLocChangedDelegate activeLocChangedCallback, OlpUtilOperationBrowserJumpCheckChangedDelegate jumpCheckChangedCallback)
        {
            m_activeLocChangedCallback = activeLocChangedCallback;
            m_jumpCheckChangedCallback = jumpCheckChangedCallback;
            m_currLoc = null;
            m_locList = null;
            m_path = null;
            bool bSuccess;
            if (objList.Count > 1)
            {
                m_multiSelectionMode = true;
                bSuccess = LoadMultiLocations(objList);
            }
            else
            {
                m_multiSelectionMode = false;
                bSuccess = LoadSingleOperation(objList[0] as ITxRoboticOperation);
                NotifyNewActiveLocation(false);
            }

            return bSuccess;
        }

        /// <summary>
        /// Handle application closing - deallocate notifications here if needed.
        /// </summary>
        internal void Closing()
        {
            // Detaches this control's handlers from whichever location and path were last
            // subscribed to.
            if (m_previousLocObserved != null)
                RemoveLocNotifications(m_previousLocObserved);

            if (m_previousPathObserved != null)
                RemovePathNotifications(m_previousPathObserved);
        }

        #endregion

        #region Operations loading routines

        /// <summary>
        /// Handles a path or a location. A path sets only m_path, leaving m_currLoc null so the
        /// path is active. A location sets m_path from its parent collection and makes the location
        /// current; both are then handed by ref to the robot system's wrap calls, which can replace
        /// the objects. It returns true in every case.
        /// </summary>
        private bool LoadSingleOperation(ITxRoboticOperation operation)
        {
            ITxOrderedCompoundOperation path = operation as ITxOrderedCompoundOperation;
            if (path != null)
            {
                m_path = new COlpUtilRoboticOperation(path, m_app, null);
            }

            ITxRoboticLocationOperation loc = operation as ITxRoboticLocationOperation;
            if (loc != null)
            {
                path = loc.Collection as ITxOrderedCompoundOperation;
                m_path = new COlpUtilRoboticOperation(path, m_app, null);
                m_currLoc = new COlpUtilLocation(loc, m_app, null);
                m_app.RobotSystem.WrapRoboticOperation(ref m_path);
                m_app.RobotSystem.WrapLocation(ref m_currLoc);
            }

            EnableDisableBrowseButtons(true);
            return true;

        }

        /// <summary>
        /// Browsing is disabled here because there is no single path to step through.
        /// </summary>
        private bool LoadMultiLocations(TxObjectList locList)
        {

            m_locList = new COlpUtilLocationList(locList, m_app);
            EnableDisableBrowseButtons(false);
            return true;
        }

        #endregion

        #region Private methods

        private void EnableDisableBrowseButtons(bool state)
        {
            m_btnFirst.Enabled = state;
            m_btnLast.Enabled = state;
            m_btnPrevious.Enabled = state;
            m_btnNext.Enabled = state;
            m_chkJump.Enabled = state;
        }

        /// <summary>
        /// Linear scan that matches on the underlying TxLocation via Equals. It returns -1 when
        /// there is no current location, path or list, or when the location is absent; in that case
        /// the loop ends with i equal to Count.
        /// </summary>
        private int GetCurrLocIndex()
        {
            if ((m_currLoc == null) || (m_path == null) || (m_path.LocationList == null))
                return -1;

            int i = 0;
            foreach (COlpUtilLocation loc in m_path.LocationList)
            {
                if (loc.TxLocation.Equals(m_currLoc.TxLocation))
                    break;
                i++;
            }

            if (i >= m_path.LocationList.Count)
                i = -1;

            return i;
        }

        /// <summary>
        /// Publishes the current state: it selects the location, or the path when there is none, in
        /// the application, then moves the event subscriptions and optionally calls the host.
        /// </summary>
        private void NotifyNewActiveLocation(bool bCallActiveLocChangedCallback)
        {
            COlpUtilLocation loc = CurrLoc;
            COlpUtilRoboticOperation path = CurrPath;

            if (loc != null)
            {
                m_app.ActiveSelect(loc.TxLocation);  //notify Process Simulate about the new active location
            }
            else
            {
                // With no current location the path is dereferenced here, so a path must be loaded
                // whenever m_currLoc is null.
                m_app.ActiveSelect(path.TxOperationAsOrderedCompound);  //notify Process Simulate about the new path
            }

            if (m_activeLocChangedCallback != null)
            {
                //First remove previous notifications
                if (m_previousLocObserved != null && !m_previousLocObserved.Equals(loc))
                {
                    RemoveLocNotifications(m_previousLocObserved);
                    m_previousLocObserved = null;
                }

                if (m_previousPathObserved != null && !m_previousPathObserved.Equals(path))
                {
                    RemovePathNotifications(m_previousPathObserved);
                }

                //Establish notifications if needed
                if (loc != null && !loc.Equals(m_previousLocObserved))
                {
                    ITxRoboticLocationOperation txLoc = loc.TxLocation;
                    if (txLoc != null)
                    {
                        //Watch for loc parameters change events
                        m_roboticOpeParamSetEventHandler = new TxRoboticOperation_ParameterSetEventHandler(RoboticOpe_ParameterSet);
                        txLoc.ParameterSet += m_roboticOpeParamSetEventHandler;

                        //Watch for loc parameters removal events
                        m_roboticOpeParamRemovedEventHandler = new TxRoboticOperation_ParameterRemovedEventHandler(RoboticOpe_ParameterRemoved);
                        txLoc.ParameterRemoved += m_roboticOpeParamRemovedEventHandler;

                        //Watch for configuration changes of the loc
                        m_roboticLocRobotConfigurationSetEventHandler = new TxRoboticLocationOperation_ConfigurationSetEventHandler(RoboticLoc_RobotConfigurationSet);
                        txLoc.RobotConfigurationSet += m_roboticLocRobotConfigurationSetEventHandler;

                        //Watch if the loc is deleted
                        m_roboticLocDeletedEventHandler = new TxObject_DeletedEventHandler(RoboticLoc_Deleted);
                        txLoc.Deleted += m_roboticLocDeletedEventHandler;

                        // Trigger events exist only on locations that can parent triggers, so this
                        // part is skipped for other location types.
                        ITxRoboticTriggerParentLocation txParentLoc = txLoc as ITxRoboticTriggerParentLocation;
                        if (txParentLoc != null)
                        {
                            //Watch for triggers being added
                            m_roboticLocRoboticTriggerAddedEventHandler = new TxRoboticTriggerParentLocation_RoboticTriggerAddedEventHandler(RoboticLoc_TriggerAdded);
                            txParentLoc.RoboticTriggerAdded += m_roboticLocRoboticTriggerAddedEventHandler;

                            //Watch for triggers being removed
                            m_roboticLocRoboticTriggerRemovedEventHandler = new TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventHandler(RoboticLoc_TriggerRemoved);
                            txParentLoc.RoboticTriggerRemoved += m_roboticLocRoboticTriggerRemovedEventHandler;
                        }

                        // Recorded only after subscribing, so a location whose TxLocation is null
                        // is never unhooked later.
                        m_previousLocObserved = loc;
                    }
                }

                // CurrPath is the same object as path here, so txPath is the robotic view of the
                // path being watched.
                if (path != null && !path.Equals(m_previousPathObserved))
                {
                    ITxRoboticOperation txPath = CurrPath.TxOperationAsRobotic;
                    if (txPath != null)
                    {
                        //Watch for path parameters change events
                        m_roboticOpeParamSetEventHandler = new TxRoboticOperation_ParameterSetEventHandler(RoboticOpe_ParameterSet);
                        txPath.ParameterSet += m_roboticOpeParamSetEventHandler;

                        //Watch for path parameters removal events
                        m_roboticOpeParamRemovedEventHandler = new TxRoboticOperation_ParameterRemovedEventHandler(RoboticOpe_ParameterRemoved);
                        txPath.ParameterRemoved += m_roboticOpeParamRemovedEventHandler;

                        //Watch if path is deleted
                        m_roboticOpDeletedEventHandler = new TxObject_DeletedEventHandler(RoboticOp_Deleted);
                        txPath.Deleted += m_roboticOpDeletedEventHandler;

                        m_previousPathObserved = path;
                    }
                }

                // InitOperations passes false; the buttons and the deletion handler pass true.
                if (bCallActiveLocChangedCallback == true)
                    m_activeLocChangedCallback(loc);
            }
        }

        #endregion

        #region Tool Tips

        private void InitToolTips()
        {
            // Delays are in milliseconds: tips stay visible 5 s, appear after 0.5 s and reshow
            // after 0.3 s, even when the form is inactive.
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.InitialDelay = 500;
            m_toolTip.ReshowDelay = 300;
            m_toolTip.ShowAlways = true;

            m_toolTip.SetToolTip(m_btnFirst, m_app.GetString("TOOL_TIP_OPERATION_BROWSER_FIRST_LOCATION"));
            m_toolTip.SetToolTip(m_btnLast, m_app.GetString("TOOL_TIP_OPERATION_BROWSER_LAST_LOCATION"));
            m_toolTip.SetToolTip(m_btnPrevious, m_app.GetString("TOOL_TIP_OPERATION_BROWSER_PREVIOUS_LOCATION"));
            m_toolTip.SetToolTip(m_btnNext, m_app.GetString("TOOL_TIP_OPERATION_BROWSER_NEXT_LOCATION"));
            m_toolTip.SetToolTip(m_chkJump, m_app.GetString("TOOL_TIP_OPERATION_BROWSER_JUMP_TO_LOC"));
        }

        #endregion

        #region Buttons handling routines

        /// <summary>
        /// Clearing m_currLoc makes the path itself active, which acts as the position before the
        /// first location.
        /// </summary>
        private void m_btnFirstClickCb(object sender, System.EventArgs e)
        {
            m_currLoc = null;
            NotifyNewActiveLocation(true);
        }

        /// <summary>
        /// Index -1 (path active or location not found) wraps to the last location, and index 0
        /// steps back to the path. For example, with 3 locations, index 2 goes to 1 and index 0
        /// goes to the path.
        /// </summary>
        private void m_btnPreviousClickCb(object sender, System.EventArgs e)
        {
            int index = GetCurrLocIndex();
            if (index == -1)
            {
                m_btnLastClickCb(sender, e);
                return;
            }
            else
                if (index == 0)
                {
                    m_btnFirstClickCb(sender, e);
                    return;
                }

            //If reached here means you have to go to the previous location
            index--;
            m_currLoc = m_path.LocationList[index];
            NotifyNewActiveLocation(true);

        }

        /// <summary>
        /// At index Count-1 this wraps to the path. With the path active, index -1 becomes 0, so
        /// with 3 locations the path goes to location 0 and location 2 goes back to the path. With
        /// an empty list, Count-1 is -1 and matches, so the path stays active.
        /// </summary>
        private void m_btnNextClickCb(object sender, System.EventArgs e)
        {
            if ((m_path == null) || (m_path.LocationList == null))
                return;

            int index = GetCurrLocIndex();
            if (index == (m_path.LocationList.Count - 1))
            {
                m_btnFirstClickCb(sender, e);
                return;
            }

            //If reached her means you have to go to next location
            index++;
            m_currLoc = m_path.LocationList[index];
            NotifyNewActiveLocation(true);
        }

        /// <summary>
        /// Makes the final entry of the location list active.
        /// </summary>
        private void m_btnLastClickCb(object sender, System.EventArgs e)
        {
            if ((m_path == null) || (m_path.LocationList == null))
                return;

            int index = m_path.LocationList.Count - 1;
            m_currLoc = m_path.LocationList[index];
            NotifyNewActiveLocation(true);
        }

        /// <summary>
        /// This is a callback handling the event of jump to loc check uncheck
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkJumpCheckedChangedCb(object sender, EventArgs e)
        {
            if (m_jumpCheckChangedCallback != null)
            {
                m_jumpCheckChangedCallback(JumpToLocChecked);
            }
        }
        #endregion

        #region Callbacks for out-of-control configuration-changes handling

        /// <summary>
        /// Parameter events from the watched location or path re-invoke the host callback with the
        /// unchanged current location so it can refresh.
        /// </summary>
        private void RoboticOpe_ParameterSet(object sender, TxRoboticOperation_ParameterSetEventArgs args)
        {
            if (m_activeLocChangedCallback != null)
                m_activeLocChangedCallback(CurrLoc);
        }

        private void RoboticOpe_ParameterRemoved(object sender, TxRoboticOperation_ParameterRemovedEventArgs args)
        {
            if (m_activeLocChangedCallback != null)
                m_activeLocChangedCallback(CurrLoc);
        }

        /// <summary>
        /// A configuration change on the watched location re-sends the same current location to the
        /// host.
        /// </summary>
        private void RoboticLoc_RobotConfigurationSet(object sender, TxRoboticLocationOperation_ConfigurationSetEventArgs args)
        {
            COlpUtilLocation loc = CurrLoc;
            if (m_activeLocChangedCallback != null)
                m_activeLocChangedCallback(loc);
        }

        /// <summary>
        /// Moves the selection off the deleted location: toward the end unless it was last, in
        /// which case it moves back. With 4 locations, index 3 becomes 2 and index 1 becomes 2.
        /// With one location or fewer, the path becomes active. The index is taken before any list
        /// refresh, so it relies on m_path.LocationList still holding the deleted entry.
        /// </summary>
        private void RoboticLoc_Deleted(object sender, TxObject_DeletedEventArgs args)
        {
            if (m_path.LocationList.Count > 1)
            {
                int index = GetCurrLocIndex();
                if (index == (m_path.LocationList.Count - 1))
                    index--;
                else
                    index++;
                m_currLoc = m_path.LocationList[index];
            }
            else
                m_currLoc = null;

            NotifyNewActiveLocation(true);
        }

        /// <summary>
        /// Deleting the path leaves nothing to browse, so the control walks up its parent chain to
        /// the hosting Form and closes it; without a Form ancestor nothing happens.
        /// </summary>
        private void RoboticOp_Deleted(object sender, TxObject_DeletedEventArgs args)
        {
            Control c = this.Parent;
            while (c != null && !(c is System.Windows.Forms.Form))
            {
                c = c.Parent;
            }

            if (c != null)
            {
                ((Form)c).Close();
            }
        }

        /// <summary>
        /// Adding or removing a trigger on the watched location re-sends the current location so
        /// the host can refresh.
        /// </summary>
        private void RoboticLoc_TriggerAdded(object sender, TxRoboticTriggerParentLocation_RoboticTriggerAddedEventArgs args)
        {
            if (m_activeLocChangedCallback != null)
                m_activeLocChangedCallback(CurrLoc);
        }

        private void RoboticLoc_TriggerRemoved(object sender, TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventArgs args)
        {
            if (m_activeLocChangedCallback != null)
                m_activeLocChangedCallback(CurrLoc);
        }

        #endregion

        #region Notification handling routines

        /// <summary>
        /// Detaches the stored handler instances from the location, mirroring the subscriptions
        /// made in NotifyNewActiveLocation, including the trigger events only for trigger-parent
        /// locations.
        /// </summary>
        private void RemoveLocNotifications(COlpUtilLocation loc)
        {
            ITxRoboticLocationOperation txLoc = loc.TxLocation;

            //Unwatch for loc parameters change
            txLoc.ParameterSet -= m_roboticOpeParamSetEventHandler;

            //Unwatch for loc parameters removal
            txLoc.ParameterRemoved -= m_roboticOpeParamRemovedEventHandler;

            //Unwatch for configuration changes of the loc
            txLoc.RobotConfigurationSet -= m_roboticLocRobotConfigurationSetEventHandler;

            //Unwatch for deletion of the loc
            txLoc.Deleted -= m_roboticLocDeletedEventHandler;

            ITxRoboticTriggerParentLocation txParentLoc = txLoc as ITxRoboticTriggerParentLocation;
            if (txParentLoc != null)
            {
                //Unwatch of triggers added changes of the loc
                txParentLoc.RoboticTriggerAdded -= m_roboticLocRoboticTriggerAddedEventHandler;

                //Unwatch of triggers removed changes of the loc
                txParentLoc.RoboticTriggerRemoved -= m_roboticLocRoboticTriggerRemovedEventHandler;
            }
        }

        /// <summary>
        /// Detaches the stored parameter and deletion handlers from the path's robotic operation.
        /// </summary>
        private void RemovePathNotifications(COlpUtilRoboticOperation path)
        {
            ITxRoboticOperation txPath = path.TxOperationAsRobotic;

            //UnWatch for path parameters change
            txPath.ParameterSet -= m_roboticOpeParamSetEventHandler;

            //UnWatch for path parameters removal
            txPath.ParameterRemoved -= m_roboticOpeParamRemovedEventHandler;

            //UnWatch if path is deleted
            txPath.Deleted -= m_roboticOpDeletedEventHandler;
        }

        #endregion
    }
}
