using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

#region Tecnomatix.Engineering

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

#endregion

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class is the possible class for all Teach Pendant (TP) Utility dialogs
    /// so it is written in such a way to be be responsive to screens from a few hundred to
    /// a several thousand pixels wide.
    /// Classes derived from this must contain:
    ///  - 1. A member for the TP Utility command.
    ///       The name is self documenting and available also in the derived class.
    ///       protected COlpUtilTeachPendant                     m_app;
    ///
    ///  - 2. A member for the TP Utility contral of the Location Browser.
    ///       The name is self documenting and available also in the derived class.
    ///       protected CCtrlOlpUtilOperationBrowser             m_ctrlLocationBrowser;
    ///
    ///  - 3. Two buttons cwith locations to the Setup button (S) and the Help (?) button
    ///       P.S. The Help button can be relocated wherever required.
    ///       protected Button                                  m_btnHelp;
    ///       protected Button                                  m_btnSetup;
    /// </summary>
    public class CUiOlpUtilTeachPendant : CUiOlpUtilTxForm
    {
        #region Constants Static Readonly

        protected static readonly string C_TITLE_MOTION_PARAMETERS = Properties.Resources.TP_TITLE_MOTION_PARAMETERS;
        protected static readonly string C_TITLE_PROCESS_PARAMETERS = Properties.Resources.TP_TITLE_PROCESS_PARAMETERS;

        #endregion

		#region Constants

        internal const string C_STR_TP_ICON_NAME    = "TxEuOlpUtil.Icons.TeachPendant.ico";
        private const string C_STR_HELP_ICON_NAME   = "TxEuOlpUtil.Icons.OnlineHelp.png";
        private const string C_STR_SETUP_ICON_NAME  = "TxEuOlpUtil.Icons.RobotSetup.png";

        private const int C_INT_MIN_WIDTH   = 241;
        private const int C_INT_MIN_HEIGHT  = 751;

        #endregion

		#region Private Members

        protected COlpUtilTeachPendant         m_app;
        protected CCtrlOlpUtilOperationBrowser m_ctrlLocationBrowser;

        protected Button m_btnSetup;
        protected Button m_btnHelp;

        private ToolTip m_titleBarToolTip = new ToolTip();
        
        #region MosueTrackingCode: consts enums and structs to hold the delay tooltip mouse tracking

        private const int WM_NCMOUSEMOVE    = 0xA0;
        private const int WM_NCMOUSEHOVER   = 0x2A0;
        private const int WM_NCMOUSELEAVE   = 0x2A2;

        // TrackMouseEvent flags.
        const int TME_HOVER = 1;
        const int TME_LEAVE = 2;
        const int TME_NONCLIENT = 0x00000010;

        // Structure to use with TrackMouseEvent
        [StructLayout(LayoutKind.Sequential)]
        private struct TRACK_MOUSE_EVENT
        {
            public uint cbSize;
            public uint dwFlags;
            public IntPtr hwndTrack;
            public uint dwHoverTime;

            public readonly static TRACK_MOUSE_EVENT Empty;
        }

        private TRACK_MOUSE_EVENT track = TRACK_MOUSE_EVENT.Empty;

        // win32 api call to trigger WM_MOUSELEAVE/WM_MOUSEHOVER events
        [DllImport("user32.Dll", CharSet = CharSet.Auto)]
        private static extern int TrackMouseEvent(ref TRACK_MOUSE_EVENT lpEventTrack);

        private int m_iTitleBarToolTipMouseTracking = 0;

        #endregion
		
		/// <summary>
		/// Member:   m_toolTip
		/// Summary:  A tool tip object that should be set with a value only after
		///           the main window has been initialized.
		/// </summary>
		protected ToolTip         m_toolTip     = new System.Windows.Forms.ToolTip();

		#endregion
        
        #region Constructors
		
		public CUiOlpUtilTeachPendant()
		{
		}
		
		#endregion
		
		#region Public Member Functions
		
		public virtual bool LoadOperations(TxObjectList operations)
		{
			return m_app.LoadOperations(operations);
		}
        
        #endregion

        #region Protected Member Functions

        protected override void OnFormClosingCb(object sender, CancelEventArgs e)
        {
            base.OnFormClosingCb(sender, e);

            //This refers to close the form and not a cancel on the "need to save" popup

            //Locaion Browser cleanup
            if (m_ctrlLocationBrowser != null)
            {
                m_ctrlLocationBrowser.Closing();
            }
           
            foreach (Control ctrl in Controls)
            {
                if (ctrl is CCtrlOlpUtilCommandsEditor)
                {
                    (ctrl as CCtrlOlpUtilCommandsEditor).Closing();
                }
            }

            if (m_app.RobotSetup != null && m_app.RobotSetup.MainForm != null && !m_app.RobotSetup.MainForm.IsDisposed)
            {
                // close the Robot Setup form
                m_app.RobotSetup.MainForm.Close();
            }

            if (m_app.RobotSystem != null)
            {
                m_app.RobotSystem.UnRegisterToDataDefinitionsReloadNotification();
            }
        }
        
        public override void OnInitTxForm()
        {
            base.OnInitTxForm();

            // The form will be closed on the OnDocumentUnloading message
            base.ShouldCloseOnDocumentUnloading = true;

            // Set the form icon
            string strIconName = C_STR_TP_ICON_NAME;
            Icon iconInfo = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(strIconName));
            base.Icon = iconInfo;

            if (IsInDesignMode)
            {
                return;
            }

            RestoreApplicationSettings();

            m_app.LocationBrowser = m_ctrlLocationBrowser;

            InitButtonIcons();

            InitToolTips();

			if (MinimumSize.IsEmpty)
			{
				this.MinimumSize = new Size(C_INT_MIN_WIDTH, C_INT_MIN_HEIGHT);
			}
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            
            // Handled slightly differently to the standard handling for control tooltips
            // Handled explicitly for the Title Bar messages so that we hijack the WndProc calls
            // to start/stop our own tool tip display, which is what a .NET forms tooltip is linked to
            // There's a tooltip property on a Form, but this would only show in certain circumstances,
            // and would not allow us to customise the delays, so this approach give us full control

            if (m.Msg == WM_NCMOUSEMOVE)
            {
                //start the tracking of the WM_NCMOUSEHOVER and WM_NCMOUSELEAVE messages, only on the first occurence, so not already tracking
                if (m_iTitleBarToolTipMouseTracking == 0)
                {
                    if (!m_titleBarToolTip.Active)
                    {
                        track.hwndTrack = Handle;
                        track.cbSize = (uint)Marshal.SizeOf(track);
                        track.dwFlags = (TME_HOVER | TME_NONCLIENT);
                        m_iTitleBarToolTipMouseTracking = TrackMouseEvent(ref track);
                    }
                }
            }

            if (m.Msg == WM_NCMOUSEHOVER)
            {
                //reset this counter so we don't think we're still tracking the mouse position
                m_iTitleBarToolTipMouseTracking = 0;

                //ensure the tooltip is not already active, i.e. only do it once!
                if (!m_titleBarToolTip.Active)
                {
                    // start the mouse leave tracking again, when the mouse hovers over the title bar
                    Point point = new Point(0,0);
                    point.Offset(30, 30);

                    m_titleBarToolTip.Active = true;
                    m_titleBarToolTip.Show(Text, this, point);

                    track.hwndTrack = Handle;
                    track.cbSize = (uint)Marshal.SizeOf(track);
                    track.dwFlags = (TME_LEAVE | TME_NONCLIENT);
                    m_iTitleBarToolTipMouseTracking = TrackMouseEvent(ref track);
                }
            }

            if (m.Msg == WM_NCMOUSELEAVE)
            {
                // reset the mouse tracking counter
                m_iTitleBarToolTipMouseTracking = 0;

                // reset the tool tip
                m_titleBarToolTip.Active = false;
            }
        }

        #endregion

        #region Private Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilTeachPendant));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CUiOlpUtilTeachPendant";
            this.ResumeLayout(false);
		}


        private void InitButtonIcons()
        {
            if (m_btnHelp != null)
            {
                Bitmap imageHelp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(C_STR_HELP_ICON_NAME));
                m_btnHelp.Image = imageHelp;
            }

            if (m_btnSetup != null)
            {
                Bitmap imageSetup = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(C_STR_SETUP_ICON_NAME));
                m_btnSetup.Image = imageSetup;
            }
        }

        private void InitToolTips()
		{
			m_toolTip.AutoPopDelay		= 5000;
			m_toolTip.InitialDelay		= 500;
			m_toolTip.ReshowDelay		= 300;
			m_toolTip.ShowAlways		= true;

			if (m_btnHelp != null)
			{
				m_toolTip.SetToolTip(m_btnHelp ,m_app.GetString("TOOL_TIP_TEACHPENDANT_HELP"));
			}

			if (m_btnSetup != null)
			{
				m_toolTip.SetToolTip(m_btnSetup, m_app.GetString("TOOL_TIP_TEACHPENDANT_SETUP"));
			}
		}
        
		#endregion
    }
}
