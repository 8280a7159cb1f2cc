using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.CommandParameters;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;
using TxEuOlpUtil.Properties;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Derived classes extend it through the virtual hooks InitializeCommandsMenuItems,
	/// EditCommand, InsertReplaceCommand and FilterCustomizedCommandCreationData, and through
	/// m_additionalCommands, which RefreshAddMenu adds to the Add menu after the built-in items.
	/// </summary>
	public class CCtrlOlpUtilCommandsEditor : CCtrlOlpUtilControl
	{
		#region constants
		// command name prefixes
    private static readonly string C_STR_WAIT_DEVICE_ACTION = Resources.WAIT_DEVICE_ACTION;
    /// <summary>
    /// These resource strings are only handed to CUiOlpUtilDeviceAndPoseSelector as its action
    /// text; commands themselves are recognised by the "# ..." prefixes below, not by these labels.
    /// </summary>
    private static readonly string C_STR_DRIVE_DEVICE_ACTION = Resources.DRIVE_DEVICE_ACTION;
    private static readonly string C_STR_JUMP_DEVICE_ACTION = Resources.JUMP_DEVICE_ACTION;

    /// <summary>
    /// Prefixes are compared with StartsWith against command text in EditCommand and in the
    /// transfer helpers. Some end in a space, so "# Drive " does not match "#
    /// DriveDeviceToValuesSynch", whose character after "Drive" is 'D', not a space.
    /// </summary>
    private const string C_STR_DISPLAY_PREFIX = "# Display";
    /// <summary>
    /// Icon names are manifest resource names, loaded either by the tOlpUtilCommandMenuItem
    /// constructor for menu entries or by COlpUtilMisc.SetEmbeddedIcon for dialogs.
    /// </summary>
    protected const string C_STR_DISPLAY_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Display.ico";
    
		private const string C_STR_BLANK_PREFIX = "# Blank";
    protected const string C_STR_BLANK_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Blank.ico";

		/// <summary>
		/// The trailing space separates the prefix from the status that TCPTrackerCallback appends.
		/// Splitting on whitespace then puts the status at token 2: "# TCPTracker TX_TCPF_START"
		/// gives "#", "TCPTracker", "TX_TCPF_START".
		/// </summary>
		private const string C_STR_TCP_TRACKER_PREFIX = "# TCPTracker ";
    private const string C_STR_TCP_TRACKER_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.TCPTracker.ico";

		private const string C_STR_OPEN_FILE_PREFIX = "# OpenFile";
    private const string C_STR_OPEN_FILE_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Blank.ico";

		private const string C_STR_CLOSE_FILE_PREFIX = "# CloseFile";
    private const string C_STR_CLOSE_FILE_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Blank.ico";

		private const string C_STR_WRITE_LINE_PREFIX = "# WriteLine";
    private const string C_STR_WRITE_LINE_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Blank.ico";

    private const string C_STR_OPEN_PAINT_GUN_PREFIX = "# OpenPaintGun";
    private const string C_STR_OPEN_PAINT_GUN_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.OpenPaintGun.ico";
    
    private const string C_STR_CLOSE_PAINT_GUN_PREFIX = "# ClosePaintGun";
    private const string C_STR_CLOSE_PAINT_GUN_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.ClosePaintGun.ico";

    private const string C_STR_CHANGE_BRUSH_SELECT_BRUSH_NAME = "Brush Name";
    private const string C_STR_CHANGE_BRUSH_PREFIX = "# ChangeBrush";
    private const string C_STR_CHANGE_BRUSH_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.ChangeBrush.ico";

    protected const string C_STR_ATTACH_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Attach.ico";
    protected const string C_STR_DETACH_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Detach.ico";
    
    private const string C_STR_GRIP_PREFIX = "# Grip";
    private const string C_STR_RELEASE_PREFIX = "# Release ";
		
    /// <summary>
    /// EditMacroCommand splits on single spaces, so "# Macro M1" gives "#", "Macro", "M1", and the
    /// macro name is token 2.
    /// </summary>
    private const string C_STR_MACRO_PREFIX = "# Macro ";
		/// <summary>
		/// Label text of the macro selector dialog, set in CreateMacroSelectorDialog.
		/// </summary>
		private const string C_STR_MACRO_PARAM_NAME = "Macro:";
		
    private const string C_STR_CALL_PROG_PREFIX = "# CallProg";
		
    private const string C_STR_MOVE_PREFIX = "# Move";

		/// <summary>
		/// WaitTime text has the form "# WaitTime 2.5". Its value is formatted with "g" in
		/// WaitTimeCallback and parsed back from token 2 in EditWaitTimeCommand.
		/// </summary>
		private const string C_STR_WAIT_TIME_PREFIX = "# WaitTime ";
		private const string C_STR_WAIT_TIME_PARAM_NAME = "Wait time (in seconds):";
		/// <summary>
		/// Bounds, in seconds, applied to the double value dialog both when a WaitTime command is
		/// added and when one is edited.
		/// </summary>
		private const double C_WAIT_TIME_MIN = 0;
		private const double C_WAIT_TIME_MAX = 9999;

		/// <summary>
		/// Text form "# Send name value". For example "# Send sig1 1" splits into four tokens: the
		/// name is token 2 and the value is token 3.
		/// </summary>
		private const string C_STR_SEND_SIGNAL_PREFIX = "# Send ";
		
    private const string C_STR_WAIT_SIGNAL_PREFIX = "# WaitSignal ";

	  /// <summary>
	  /// Text form "# SetSignal name = expression". Token 3 is the "=" and everything from token 4
	  /// on is the expression.
	  /// </summary>
	  private const string C_STR_SET_SIGNAL_PREFIX = "# SetSignal ";
    
    protected const string C_STR_CYCLE_START_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.CycleStart.ico";
    protected const string C_STR_CYCLE_END_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.CycleEnd.ico";

		/// <summary>
		/// Covers both timer variants. EditTimer hands the whole command text to the timer dialog,
		/// which works out whether it is on or off.
		/// </summary>
		private const string C_STR_TIMER_PREFIX = "# Timer";
    protected const string C_STR_TIMER_ON_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.TimerOn.ico";
    protected const string C_STR_TIMER_OFF_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.TimerOff.ico";

    private const string C_STR_WAIT_DEVICE_PREFIX = "# WaitDevice ";
		
    private const string C_STR_DRIVE_DEVICE_PREFIX = "# Drive ";
		
    private const string C_STR_JUMP_DEVICE_PREFIX = "# JumpDevice ";
		
    private const string C_STR_MOUNT_PREFIX = "# Mount";
    private const string C_STR_MOUNT_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Mount.ico";

    private const string C_STR_UNMOUNT_PREFIX = "# UnMount";
    private const string C_STR_UNMOUNT_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.UnMount.ico";

    private const string C_STR_CONNECT_PREFIX = "# Connect";
    
    private const string C_STR_DISCONNECT_PREFIX = "# Disconnect";

    /// <summary>
    /// GunToState is inserted as this bare prefix with no parameters, and EditCommand has no branch
    /// for it, so editing it falls through to the free text editor.
    /// </summary>
    private const string C_STR_GUN_TO_STATE_PREFIX = "# GunToState";
		
    private const string C_STR_DESTINATION = "Destination";
    /// <summary>
    /// Destination commands are composites whose element 1 is a device. They are written just
    /// before Drive, Wait and Jump device commands and, optionally, before Send commands.
    /// </summary>
    private const string C_STR_DESTINATION_PREFIX = "# Destination";

    /// <summary>
    /// The sync flag is appended with no space, giving "# DriveDeviceToValuesSynch" or "#
    /// DriveDeviceToValuesASynch". EditCommand tests these two full strings. The second does not
    /// start with the first, because 'A' follows "Values".
    /// </summary>
    private const string C_STR_DRIVE_DEVICE_JOINTS_PREFIX = "# DriveDeviceToValues";
    private const string C_STR_SYNCH_WITH_ROBOT = "Synch";
    private const string C_STR_A_SYNCH_WITH_ROBOT = "ASynch";
		/// <summary>
		/// Formats one joint element of a DriveDeviceToValues command. For example joint "j1" with
		/// value 1.5 becomes "j1:1.50", always with two decimals.
		/// </summary>
		private const string C_STR_JOINT_VALUE_PAIR_FMT = "{0}:{1:0.00}";

		private const string C_STR_WELD = "Weld";
		/// <summary>
		/// Weld is offered only in the weld-location menu and is inserted as the bare prefix.
		/// </summary>
		private const string C_STR_WELD_PREFIX = "# " + C_STR_WELD;

		private static readonly string C_STR_MENU_ITEM_CUT = Resources.CUT;
    /// <summary>
    /// The C_IDX_ values are positions in m_cmnCommands.Items. They must follow the order of the
    /// Add calls in InitializeContextMenu, because OnCommandsListContextMenuPopup enables and
    /// disables items by these indices.
    /// </summary>
    private const int C_IDX_MENU_ITEM_CUT = 0;
    private const string C_STR_CUT_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Cut.ico";

		private static readonly string C_STR_MENU_ITEM_COPY = Resources.COPY;
    private const int C_IDX_MENU_ITEM_COPY = 1;
    private const string C_STR_COPY_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Copy.ico";

		private static readonly string C_STR_MENU_ITEM_PASTE = Resources.PASTE;
    private const int C_IDX_MENU_ITEM_PASTE = 2;
    private const string C_STR_PASTE_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Paste.ico";

		private static readonly string C_STR_MENU_ITEM_DELETE = Resources.DELETE;
    private const int C_IDX_MENU_ITEM_DELETE = 3;
    private const string C_STR_DELETE_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Delete.ico";

    /// <summary>
    /// Index 4 is the "-" entry, which AddMenuItemToContextMenu turns into a ToolStripSeparator, so
    /// the item count and positions still line up.
    /// </summary>
    private const int C_IDX_MENU_ITEM_HORIZONTAL_SEPARATOR = 4;
    /// <summary>
    /// Matches a path segment made only of hyphens, such as "-" or "---". Such a segment becomes a
    /// separator instead of a menu item.
    /// </summary>
    private static readonly Regex C_REGEX_MENU_ITEM_HORIZONTAL_SEPARATOR = new Regex(@"^\-+$");

		private static readonly string C_STR_MENU_ITEM_UNGROUP = Resources.UNGROUP;
    private const int C_IDX_MENU_ITEM_UNGROUP = 5;
    private const string C_STR_UNGROUP_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.Ungroup.ico";

		private static readonly string C_STR_MENU_ITEM_SHOW_LAYERS = Resources.SHOW_LAYERS;
    private const int C_IDX_MENU_ITEM_SHOW_LAYERS = 6;
    internal const string C_STR_SHOW_LAYERS_EMBEDDED_ICON_NAME = "TxEuOlpUtil.Icons.ShowLayers.ico";

		private static readonly string C_STR_MENU_ITEM_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER = Resources.CUSTOMIZED_UPLOAD_PARAMETER_CHECKER;
    private const int C_IDX_MENU_ITEM_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER = 7;
    private const string C_STR_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER_ICON_NAME = "TxEuOlpUtil.Icons.CustomizedUploadParameterChecker.ico";

		private static readonly string C_STR_MENU_ITEM_CUSTOMIZED_UPLOAD_DEBUGGER = Resources.CUSTOMIZED_UPLOAD_DEBUGGER;
    private const int C_IDX_MENU_ITEM_CUSTOMIZED_UPLOAD_DEBUGGER = 8;
    private const string C_STR_CUSTOMIZED_UPLOAD_DEBUGGER_ICON_NAME = "TxEuOlpUtil.Icons.CustomizedUploadDebugger.ico";

    /// <summary>
    /// A dialog name reported by OlpCommandServices that starts with this marker does not become a
    /// menu item. The rest of the name, with leading spaces removed, is stored as a path prefix to
    /// hide.
    /// </summary>
    private const string C_STR_HIDE_PREFIX = "[HIDE]";
    /// <summary>
    /// Splits a menu path into nested menus: "A|B|C" creates top-level menu A, submenu B under it,
    /// and clickable item C.
    /// </summary>
    protected const char C_CHR_MENU_COMMAND_SEP = '|';

    internal static string C_STR_SHOW_LAYER_TITLE = Resources.SHOW_LAYERS;
    /// <summary>
    /// Used with String.Format in OnCommandsListContextMenuShowLayers. The command format takes the
    /// 1-based row number and the command text, and the line item format takes one representation
    /// line.
    /// </summary>
    internal static string C_STR_SHOW_LAYER_CMD_FMT = Resources.C_STR_SHOW_LAYER_CMD_FMT;
    internal static string C_STR_SHOW_LAYER_CUSTOMIZED = Resources.C_STR_SHOW_LAYER_CUSTOMIZED;
    internal static string C_STR_SHOW_LAYER_REGULAR = Resources.C_STR_SHOW_LAYER_REGULAR;
    internal static string C_STR_SHOW_LAYER_SIMULATION_LAYER = Resources.C_STR_SHOW_LAYER_SIMULATION_LAYER;
    internal static string C_STR_SHOW_LAYER_DOWNLOAD_LAYER = Resources.C_STR_SHOW_LAYER_DOWNLOAD_LAYER;
    internal static string C_STR_SHOW_LAYER_DATA_DOWNLOAD_LAYER = Resources.C_STR_SHOW_LAYER_DATA_DOWNLOAD_LAYER;
    internal static string C_STR_SHOW_LAYER_LINE_ITEM_FMT = Resources.C_STR_SHOW_LAYER_LINE_ITEM_FMT;
		#endregion

    /// <summary>
    /// Instance labels that make up the menu path segments built in
    /// InitializeStandardCommandsMenuItems. The plain command names also serve as dialog captions.
    /// </summary>
    private readonly string C_STR_STANDARD_COMMANDS = Resources.TP_STR_STANDARD_COMMANDS;

    protected readonly string C_STR_MNU_GRAPHICS = Resources.TP_STR_GRAPHICS;
    protected readonly string C_STR_DISPLAY = "Display";
    protected readonly string C_STR_BLANK = "Blank";
    private readonly string C_STR_TCP_TRACKER = "TCPTracker";
    protected readonly string C_STR_MNU_FILE = Resources.TP_STR_FILE;
    protected readonly string C_STR_OPEN_FILE = "OpenFile";
    protected readonly string C_STR_CLOSE_FILE = "CloseFile";
    protected readonly string C_STR_WRITE_LINE = "WriteLine";
    private readonly string C_STR_MNU_PAINT = Resources.TP_STR_PAINT;
    private readonly string C_STR_OPEN_PAINT_GUN = "OpenPaintGun";
    private readonly string C_STR_CLOSE_PAINT_GUN = "ClosePaintGun";
    private readonly string C_STR_CHANGE_BRUSH = "ChangeBrush";

    protected readonly string C_STR_MNU_PART_HANDLING = Resources.TP_STR_PART_HANDLING;
    protected readonly string C_STR_ATTACH = "Attach";
    protected readonly string C_STR_DETACH = "Detach";
    private readonly string C_STR_GRIP = Resources.TP_STR_GRIP;
    private readonly string C_STR_GRIP_SELECT_FRAME = Resources.TP_STR_GRIP_SELECT_FRAME;
    private readonly string C_STR_RELEASE = Resources.TP_STR_RELEASE;
    private readonly string C_STR_RELEASE_SELECT_FRAME = Resources.TP_STR_RELEASE_SELECT_FRAME;

    private readonly string C_STR_MNU_PROGRAM_FLOW = Resources.TP_STR_PROGRAM_FLOW;
    private readonly string C_STR_MACRO = "Macro";
    private readonly string C_STR_CALL_PATH = "CallPath";
    private readonly string C_STR_CALL_PROG = "CallProg";
    private readonly string C_STR_MOVE = "Move";
    
    protected readonly string C_STR_MNU_SYNCHRONIZATION = Resources.TP_STR_SYNCHRONIZATION;
    protected readonly string C_STR_WAIT_TIME = "WaitTime";
    protected readonly string C_STR_SEND_SIGNAL = "SendSignal";
    protected readonly string C_STR_WAIT_SIGNAL = "WaitSignal";
    protected readonly string C_STR_SET_SIGNAL = "SetSignal";
    
    protected readonly string C_STR_MNU_ROBOT_CYCLE_TIME = Resources.TP_STR_ROBOT_CYCLE_TIME;
    protected readonly string C_STR_CYCLE_START = "CycleStart";
    protected readonly string C_STR_CYCLE_END = "CycleEnd";
    protected readonly string C_STR_TIMER_ON = "TimerOn";
    protected readonly string C_STR_TIMER_OFF = "TimerOff";
    
    protected readonly string C_STR_MNU_TOOL_HANDLING = Resources.TP_STR_TOOL_HANDLING;
    protected readonly string C_STR_WAIT_DEVICE = "WaitDevice";
    protected readonly string C_STR_DRIVE_DEVICE = "DriveDevice";
    private readonly string C_STR_JUMP_DEVICE = "JumpDevice";
    private readonly string C_STR_MOUNT = "Mount";
    private readonly string C_STR_UNMOUNT = "UnMount";
    private readonly string C_STR_CONNECT = "Connect";
    private readonly string C_STR_DISCONNECT = "Disconnect";
		private readonly string C_STR_GUN_TO_STATE = "GunToState"; 
    protected readonly string C_STR_DRIVE_DEVICE_JOINTS = "DriveDeviceJoints";

    private readonly string C_STR_FREE_TEXT = Resources.TP_STR_FREE_TEXT;

    #region data members

    /// <summary>
    /// Menu items supplied by derived classes. RefreshAddMenu adds them after the built-in items,
    /// filtered through AddCommand, and Dispose releases their icons.
    /// </summary>
    protected ArrayList m_additionalCommands = new ArrayList();
    protected ToolTip m_toolTip = new ToolTip();
		/// <summary>
		/// Context menu of the list box: cut, copy, paste, delete, separator, ungroup, show layers,
		/// upload checker and upload debugger, in that index order.
		/// </summary>
		protected ContextMenuStrip m_cmnCommands = new ContextMenuStrip();
    /// <summary>
    /// Source entries for m_cmnCommands, kept so that Dispose can release their icons.
    /// </summary>
    private ArrayList m_mitCmnCommands = new ArrayList();
    /// <summary>
    /// The Add menu. InitializeAvailableInstructions clears and rebuilds it on each refresh.
    /// </summary>
    private ContextMenuStrip m_cmnAddCommand = new ContextMenuStrip();
    /// <summary>
    /// Standard items for non-weld locations. The path list is a copy of it.
    /// </summary>
    private ArrayList m_mitStandardCommandsViaLoc = new ArrayList();
		/// <summary>
		/// Standard items for weld locations. It leaves out the paint, part handling and connect
		/// groups and adds Weld.
		/// </summary>
		private ArrayList m_mitStandardCommandsWeldLoc = new ArrayList();
    /// <summary>
    /// Path prefixes collected from "[HIDE]" dialog names. AddCommand drops any menu item whose
    /// path starts with one of them; a repeated entry has no further effect.
    /// </summary>
    private List<string> m_asHiddenCommands = new List<string>();
    /// <summary>
    /// -99999 means no insertion index was given from outside. Any other value, set through
    /// RPVCommandIndex, replaces the list box selection in GetIndexToAddCommandAfter.
    /// </summary>
    private int m_iRPVCommandIndex = -99999;

    /// <summary>
    /// Static, so it is shared by every instance of this control. Each OK callback casts this field
    /// back to its own dialog type, so the dialog it reads is whichever one was opened last.
    /// </summary>
    private static TxForm m_currDlg = null;

    protected COlpUtilOperationEditor m_app;  // initialized in Init()
    protected IOlpUtilMotionParametrizableObjectWithCommands m_currObj; // command list of the operation being edited
    /// <summary>
    /// Shallow copy of the via-location list, made at the end of
    /// InitializeStandardCommandsMenuItems. It is used when the edited object is not a location.
    /// </summary>
    private ArrayList m_mitStandardCommandsPath;

    private bool m_bEditMode = false; // true after a command was edited, indicates whether
                                      // add inserts or replaces the selected command
    #region completion-designer var
    // CompletionDesignerBegin
    private Label m_lblCommands;
    private ListBox m_lbxCommands;
    private Button m_btnClear;
    private Button m_btnDown;
    private Button m_btnUp;
    private Button m_btnAdd;
    // CompletionDesignerEnd
    private bool m_bSkipLbxCommandsKeyPress = false;

    #endregion // completion-designer var

    private Container components;

    /// <summary>
    /// Dialog id of the customized command being added or edited. It is set before the service
    /// dialog opens, stamped on the commands created in OnCustomizedCommandOKClickCb, and reset to
    /// null there.
    /// </summary>
    private string m_sCurrentCustomizedDialogCommand;
    /// <summary>
    /// The customized command that was double clicked. In edit mode its CustomizedCommandId marks
    /// the group that OnCustomizedCommandOKClickCb replaces.
    /// </summary>
    private COlpUtilRoboticCommand m_oEditRoboticCommand;
    /// <summary>
    /// While true, the Created, Moved and Deleted handlers do nothing, so the editor's own model
    /// changes do not trigger a full list rebuild.
    /// </summary>
    private bool m_bObserversDisabled;
    /// <summary>
    /// Non-null only while OnCommandDeleted runs, so that DisplayCommands leaves out the command
    /// being deleted.
    /// </summary>
    private TxRoboticCommand m_pendingDeletedCommand;
    /// <summary>
    /// Re-entrancy guard: SelectedIndexChanged adds peers to the selection, which raises the event
    /// again. The up and down handlers also set it so their selection changes are not extended to
    /// peers.
    /// </summary>
    private bool m_tempSelectedIndexChanged;
		#endregion // data members
		#region Public Functions

		/// <summary>
		/// Only the controls and the standard item lists are built here. The context menu and
		/// tooltips are built by Init, since InitToolTips reads strings through m_app.
		/// </summary>
		public CCtrlOlpUtilCommandsEditor()
		{
      // This call is required by the Windows.Forms Designer.
			InitializeComponent();
      // In the designer no standard menu items are built.
      if (IsInDesignMode)
        return;

			InitializeStandardCommandsMenuItems();
		}

		/// <summary>
		/// Releases the icons held by every menu item list and the items of both context menus,
		/// then unhooks the operation observers that were attached to m_currObj.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
        if (components != null)
				  components.Dispose();

        // Icons were loaded from embedded resources or supplied by OlpCommandServices, and each
        // list entry keeps a reference to its own.
        if (m_mitStandardCommandsPath != null) {
          foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsPath) {
            if (item.Icon != null)
              item.Icon.Dispose();
          }
        }

				if (m_mitStandardCommandsViaLoc != null)
				{
          foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsViaLoc)
          {
            if (item.Icon != null)
              item.Icon.Dispose();
          }
				}

				if (m_mitStandardCommandsWeldLoc != null)
				{
          foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsWeldLoc)
          {
            if (item.Icon != null)
              item.Icon.Dispose();
          }
				}

        if (m_additionalCommands != null) {
          foreach (tOlpUtilCommandMenuItem item in m_additionalCommands) {
            if (item.Icon != null)
              item.Icon.Dispose();
          }
        }

				if (m_mitCmnCommands != null)
				{
          foreach (tOlpUtilCommandMenuItem item in m_mitCmnCommands)
          {
            if (item.Icon != null)
              item.Icon.Dispose();
          }
				}

				if (m_cmnCommands != null)
				{
					// Disposing a ToolStripItem removes it from its owner's Items, so repeatedly
					// disposing index 0 empties the menu.
					while (m_cmnCommands.Items.Count > 0)
						m_cmnCommands.Items[0].Dispose();
				}

				if (m_cmnAddCommand != null)
				{
					while (m_cmnAddCommand.Items.Count > 0)
						m_cmnAddCommand.Items[0].Dispose();
				}

        // Reads m_currObj, so it unhooks the handlers from the object shown last.
        RemoveObservers();
      }
			base.Dispose( disposing );
    }

    /// <summary>
    /// Property view of the static m_currDlg, so derived classes share the same dialog slot.
    /// </summary>
    protected TxForm CurrDlg {
      get { return m_currDlg; }
      set { m_currDlg = value; }
    }

		/// <summary>
		/// Read by the insert callbacks: when true they remove the command after the one they
		/// inserted.
		/// </summary>
		protected internal bool EditMode
		{
			get { return m_bEditMode; }
			set { m_bEditMode = value; }
		}

    /// <summary>
    /// Write-only. Setting it makes GetIndexToAddCommandAfter ignore the list box selection; the
    /// value -2 means insert before the first command.
    /// </summary>
    internal int RPVCommandIndex {
      set {
        m_iRPVCommandIndex = value;
      }
    }

		/// <summary>
		/// The order matters: RemoveObservers has to run while m_currObj is still the old object.
		/// The list and the Add menu are then rebuilt for the new object before its observers are
		/// attached.
		/// </summary>
		public virtual void DisplayCommands(IOlpUtilMotionParametrizableObjectWithCommands locOrPath)
    {
      RemoveObservers();
      m_currObj = locOrPath;
      DisplayCommands();
      RefreshAddMenu();
      PutObservers();
    }
		#endregion //Public Functions

    /// <summary>
    /// Hook for derived classes to add their own items, through AddCommand, at the end of the Add
    /// menu. It is not called for seam robotic operations.
    /// </summary>
    protected virtual void InitializeCommandsMenuItems() {
    }

    /// <summary>
    /// Picks the editor dialog from the command text's prefix. The first matching branch wins, and
    /// when no branch reports success the free text editor is used instead. A command whose Text is
    /// null is matched through its partial text.
    /// </summary>
    protected virtual void EditCommand(COlpUtilRoboticCommand command, int idx) {
      string commandStr = command.Text;

      if (commandStr == null)
      {
        commandStr = command.GetInvalidPartialText(false);
      }

      commandStr.TrimStart();

      // Stays false when a branch's handler declines the command, for example a non-composite
      // command where a composite one is expected, so that the free text editor takes over.
      bool bHandled = false;

      if (commandStr.StartsWith(C_STR_DESTINATION_PREFIX))
      {
        // When a device command follows, the Destination is edited together with it; see
        // EditDestinationCommand.
        bHandled = EditDestinationCommand(idx, command, commandStr);
      }
      if (commandStr.StartsWith(C_STR_SEND_SIGNAL_PREFIX))
      {
        bHandled = EditSendSignalCommand(idx, command, commandStr);
      }
      else if (commandStr.StartsWith(C_STR_SET_SIGNAL_PREFIX))
      {
        bHandled = EditSetSignalCommand(idx, command, commandStr);
      }
      else if (commandStr.StartsWith(C_STR_WAIT_SIGNAL_PREFIX))
      {
        bHandled = EditWaitSignalCommand(command, commandStr);
      }
      else if (commandStr.StartsWith("# Attach "))
      {
        bHandled = EditAttachCommand(command);
      }
      else if (commandStr.StartsWith("# Detach "))
      {
        bHandled = EditDetachCommand(command);        
      }
      else if (commandStr.StartsWith(C_STR_CONNECT_PREFIX))
      {
        bHandled = EditConnectCommand(command);  
      }
      else if (commandStr.StartsWith(C_STR_DISCONNECT_PREFIX))
      {
        // Disconnect uses the generic single-object selector. It has no dedicated icon, so null is
        // passed.
        bHandled = EditSingleObjParameterStdCommand(command, C_STR_DISCONNECT, 
                                        new OlpUtilVoidDelegate(DisconnectCallback),
                                        null);
      }
      else if (commandStr.StartsWith(C_STR_DISPLAY_PREFIX))
      {
        bHandled = EditDisplayCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_BLANK_PREFIX))
      {
        bHandled = EditBlankCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_DRIVE_DEVICE_PREFIX))
      {
        // Drive, Jump and Wait device commands share one editor. Only the caption, the action text
        // and the callback that writes the matching prefix differ.
        bHandled = EditDriveWaitJumpDeviceCommand(idx, commandStr,
                                                  C_STR_DRIVE_DEVICE,
                                                  C_STR_DRIVE_DEVICE_ACTION,
                                                  new OlpUtilVoidDelegate(DriveDeviceCallback));
      }
      else if (commandStr.StartsWith(C_STR_JUMP_DEVICE_PREFIX))
      {
        bHandled = EditDriveWaitJumpDeviceCommand(idx, commandStr,
                                                  C_STR_JUMP_DEVICE,
                                                  C_STR_JUMP_DEVICE_ACTION,
                                                  new OlpUtilVoidDelegate(JumpDeviceCallback));
      }
       else if (commandStr.StartsWith(C_STR_WAIT_DEVICE_PREFIX))
      {
        bHandled = EditDriveWaitJumpDeviceCommand(idx, commandStr,
                                                  C_STR_WAIT_DEVICE, 
                                                  C_STR_WAIT_DEVICE_ACTION,
                                                  new OlpUtilVoidDelegate(WaitDeviceCallback));
      }
      else if (commandStr.StartsWith(C_STR_MOUNT_PREFIX))
      {
        // Mount and UnMount share one editor. Each passes its own callback and the icon for its
        // caption.
        bHandled = EditMountOrUnMountCommand(command,
                                             C_STR_MOUNT,
                                             new OlpUtilVoidDelegate(MountCallback),
                                             C_STR_MOUNT_EMBEDDED_ICON_NAME);
      }
      else if (commandStr.StartsWith(C_STR_UNMOUNT_PREFIX))
      {
        bHandled = EditMountOrUnMountCommand(command,
                                   C_STR_UNMOUNT,
                                   new OlpUtilVoidDelegate(UnMountCallback),
                                   C_STR_UNMOUNT_EMBEDDED_ICON_NAME);
      }
      else if (commandStr.StartsWith(C_STR_GRIP_PREFIX))
      {
        // Grip and Release share one editor. The select-frame text and the callback decide which
        // prefix is written back.
        bHandled = EditGripOrReleaseCommand(idx, command,
                                            C_STR_GRIP,
                                            C_STR_GRIP_SELECT_FRAME,
                                            new OlpUtilVoidDelegate(GripCallback));
      }
      else if (commandStr.StartsWith(C_STR_RELEASE_PREFIX))
      {
        bHandled = EditGripOrReleaseCommand(idx, command,
                                            C_STR_RELEASE,
                                            C_STR_RELEASE_SELECT_FRAME,
                                            new OlpUtilVoidDelegate(ReleaseCallback));
      }

      else if (commandStr.StartsWith(C_STR_MACRO_PREFIX))
      {
        bHandled = EditMacroCommand(commandStr);
      }
      else if (commandStr.StartsWith(C_STR_WAIT_TIME_PREFIX))
      {
        bHandled = EditWaitTimeCommand(commandStr);
      }
      else if (commandStr.StartsWith("# CallPath "))
      {
        bHandled = EditCallPathCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_CALL_PROG_PREFIX))
      {
        bHandled = EditCallProgCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_MOVE_PREFIX))
      {
        bHandled = EditMoveCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_TCP_TRACKER_PREFIX))
      {
        bHandled = EditTCPTrackerCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_OPEN_PAINT_GUN_PREFIX))
      {
        // it is not allowed to edit this command
        return;
      }
      else if (commandStr.StartsWith(C_STR_CLOSE_PAINT_GUN_PREFIX))
      {
        // it is not allowed to edit this command
        return;
      }
      else if (commandStr.StartsWith(C_STR_CHANGE_BRUSH_PREFIX))
      {
        bHandled = EditChangeBrushCommand(command);
      }
      else if (commandStr.StartsWith(C_STR_DRIVE_DEVICE_JOINTS_PREFIX + C_STR_SYNCH_WITH_ROBOT))
      {
        // The last argument is the sync flag passed to the joint values dialog, read from which of
        // the two prefixes matched.
        bHandled = EditDriveDeviceJointsCommand(command, commandStr, true);
      }
      else if (commandStr.StartsWith(C_STR_DRIVE_DEVICE_JOINTS_PREFIX + C_STR_A_SYNCH_WITH_ROBOT))
      {
        bHandled = EditDriveDeviceJointsCommand(command, commandStr, false);
      }
      else if (commandStr.StartsWith(C_STR_OPEN_FILE_PREFIX))
      {
        bHandled = EditOpenFile(commandStr);
      }
      else if (commandStr.StartsWith(C_STR_CLOSE_FILE_PREFIX))
      {
        bHandled = EditCloseFile(commandStr);
      }
      else if (commandStr.StartsWith(C_STR_WRITE_LINE_PREFIX))
      {
        bHandled = EditWriteLine(commandStr);
      }
      else if (commandStr.StartsWith(C_STR_TIMER_PREFIX))
      {
        bHandled = EditTimer(commandStr);
      }
      else if (commandStr.StartsWith("# CycleStart"))
      {
        // it is not allowed to edit this command
        return;
      }
      else if (commandStr.StartsWith("# CycleEnd"))
      {
				// it is not allowed to edit this command
				return;
      }

      // The free text editor lets the user replace the command with any text lines, so any text
      // can still be edited.
      if (!bHandled)
      {
        EditFreeTextCommand(commandStr);
      }
    }

    /// <summary>
    /// Derived classes return true when they changed an element of a customized command being
    /// created. OnCustomizedCommandOKClickCb then rebuilds that creation data from its elements and
    /// keeps its name. The base version changes nothing.
    /// </summary>
    protected virtual bool FilterCustomizedCommandCreationData(TxRoboticCompositeCommandElement element) {
      return false;
    }

		#region Public functions

		/// <summary>
		/// Must run before DisplayCommands: the context menu, the tooltips and every later dialog
		/// use m_app.
		/// </summary>
		public void Init(COlpUtilOperationEditor app)
		{
			m_app = app;
			InitializeContextMenu();
      InitToolTips();
		}

		#endregion Public functions

		#region Protected Functions

    /// <summary>
    /// Empties only the list box. m_btnClearClickCb clears the model separately.
    /// </summary>
    public void ClearCommands()
    {
      m_lbxCommands.Items.Clear();
    }

    internal void Closing()
    {
      CloseCurrentEditingDialog();
    }

    /// <summary>
    /// Finds the model command for a platform command by reference. If the command is not in the
    /// current object, nothing happens. m_bEditMode is left unchanged.
    /// </summary>
    internal void EditCommand(TxRoboticCommand cmd)
    {
      COlpUtilRoboticCommand olpCmd;
      int idx = GetOlpCommandIndex(cmd, out olpCmd);
      if (olpCmd != null)
      {
        CloseCurrentEditingDialog();
        EditCommand(olpCmd, idx);
      }
    }

    /// <summary>
    /// Clears edit mode so that the next OK callback inserts instead of replacing. The menu is
    /// rebuilt each time it is requested.
    /// </summary>
    internal ContextMenuStrip GetAddMenu()
    {
      CloseCurrentEditingDialog();
      EditMode = false;
      RefreshAddMenu();
      return m_cmnAddCommand;
    }

		#endregion //Protected Functions

    #region Protected & private Functions

    /// <summary>
    /// Filters out hidden paths before the item reaches the Add menu. For example, a hidden entry
    /// "X|Y" drops both "X|Y|A" and "X|Y|B".
    /// </summary>
    protected void AddCommand(tOlpUtilCommandMenuItem cmdMenuItem) {
      foreach (string hiddenCmd in m_asHiddenCommands) {
        if (cmdMenuItem.Path.StartsWith(hiddenCmd))
          return;
      }
      AddMenuItemToContextMenu(m_cmnAddCommand, cmdMenuItem);
    }


    /// <summary>
    /// Indicates the command after which the new command should be inserted
    /// </summary>
    /// <returns>
    /// the command index. -1 for 'before the start', m_lbxCommands.Items.Count -1 to 'after the end'
    /// </returns>
    protected int GetIndexToAddCommandAfter() {
      int idx;

      // take the index set from outside if any, otherwise the selected command
      if (m_iRPVCommandIndex == -99999)
        idx = m_lbxCommands.SelectedIndex;
      else
        idx = m_iRPVCommandIndex;

      // With a customized command selected, every later row with the same id is counted, so the
      // new command lands after the whole group. For example, a group at rows 2, 3 and 4 with row
      // 2 selected gives nNbPeers 2, ret 4, and insertion at 5.
      if (idx >= 0) {
        int ret = idx;
        COlpUtilRoboticCommand[] roboticCommands = m_currObj.RoboticCommands;
        COlpUtilRoboticCommand selectedCommand = GetCommandAt(roboticCommands, idx);
        int nNbPeers = 0;
        if (selectedCommand != null && selectedCommand.IsCustomizedCommand) {
          string id = selectedCommand.CustomizedCommandId;
          // step over the rest of the customized commands
          for (int i = idx + 1; i < m_lbxCommands.Items.Count; ++i) {
            selectedCommand = GetCommandAt(roboticCommands, i);
            if (selectedCommand != null && id == selectedCommand.CustomizedCommandId) {
              nNbPeers++;
            }
          }
          // The result is capped at the last row, so the insertion point never passes the end of
          // the list.
          if (ret + nNbPeers <= m_lbxCommands.Items.Count - 1)
            ret += nNbPeers;
          else
            ret = m_lbxCommands.Items.Count - 1; // after-end
        }
        idx = ret;
      }

      // if not selected insert after last
      else if (idx == -2) {
              idx = -1; // before-start for inserting after
            }
      else {
              // Any other negative value, including -1 for no selection, means after the last row.
              // For example, with 5 rows this returns 4 and callers insert at 5.
              idx = m_lbxCommands.Items.Count - 1; // after-end
            }

      // indicate the insertion point
      return idx;
    }

    /// <summary>
    /// Inserts after the selected command and, in edit mode, removes that command, so the new one
    /// slides into its place. For example, when editing row 3 the new command is inserted at 4, row
    /// 3 is removed, and the new command ends up at row 3. Both steps form one undo transaction.
    /// </summary>
    protected virtual void InsertReplaceCommand(string strCommand) {
      int idxToInsertAfter = this.GetIndexToAddCommandAfter();
      TxApplication.ActiveUndoManager.StartTransaction();
      InsertCommandAt(idxToInsertAfter + 1, strCommand);
      if (m_bEditMode)
        RemoveCommandAt(idxToInsertAfter);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Same as InsertReplaceCommand, for composite commands. args starts with the prefix string,
    /// followed by the elements in the order the matching Edit method reads them back.
    /// </summary>
    protected void InsertReplaceCompositeCommand(params object[] args) {
      int idxToInsertAfter = this.GetIndexToAddCommandAfter();
      TxApplication.ActiveUndoManager.StartTransaction();
      InsertCompositeCommandAt(idxToInsertAfter + 1, args);
      if (m_bEditMode)
        RemoveCommandAt(idxToInsertAfter);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// The command is inserted and displayed
    /// </summary>
    /// <param name="idx">the index to insert the command at</param>
    /// <param name="strCommand">the command to insert</param>
    protected void InsertCommandAt(int idx, string strCommand) {
      // -2 is the before-start marker and becomes index 0.
      if (idx == -2) { // insert before-start
        idx = 0;
      }

      // Without this, the model insert could fire OnCommandCreated and rebuild the whole list.
      // Here the matching row is added by hand instead.
      m_bObserversDisabled = true;  // disable command added/removed observers

      ( (IOlpUtilObjectWithCommands)m_currObj).InsertCommandAt(idx, strCommand);

      m_bObserversDisabled = false; // re-enable command added/removed observers

      // The new command is read back at the same index so that its text and its platform command
      // can be used.
      COlpUtilRoboticCommand command = m_currObj.RoboticCommands[idx];
      m_lbxCommands.Items.Insert(idx, command.Text);
      // The Deleted handler is attached here because OnCommandCreated, which would normally attach
      // it, was muted.
      command.TxCommand.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);

      // Moves the selection onto the new row, so the next insert lands after it and repeated
      // inserts keep their order.
      AdvanceInsertionCursorOneStep();
      EnableDisableUi();
    }

    protected void InsertCompositeCommandAt(int idx, params object[] args) {
      if (idx == -2) { // insert before-start
        idx = 0;
      }

      m_bObserversDisabled = true;  // disable command added/removed observers

      ((IOlpUtilObjectWithCommands)m_currObj).InsertCompositeCommandAt(idx, args);

      m_bObserversDisabled = false; // re-enable command added/removed observers

      // For a composite command, Text can be null when its elements do not produce valid text. The
      // partial text then fills the row, so the row and the model stay aligned.
      COlpUtilRoboticCommand command = m_currObj.RoboticCommands[idx];
      string commandStr = command.Text;
      if (commandStr == null)
      {
        commandStr = command.GetInvalidPartialText(true);
      }
      m_lbxCommands.Items.Insert(idx, commandStr);
      command.TxCommand.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);

      AdvanceInsertionCursorOneStep();
      EnableDisableUi();
    }

    /// <summary>
    /// Removes from both the model and the list box.
    /// </summary>
    protected void RemoveCommandAt(int idx) {
      RemoveCommandAt(idx, true);
    }

    /// <summary>
    /// Returns null instead of throwing for a null array or an index outside it. Callers pass list
    /// box row numbers, which match model indices only while the two lists stay in step.
    /// </summary>
    protected COlpUtilRoboticCommand GetCommandAt(COlpUtilRoboticCommand[] allCommands, int idx) {
      if (null == allCommands) {
        return null;
      }
      if (idx < 0 || idx > allCommands.Length - 1) {
        return null;
      }
      return allCommands[idx];
    }

    /// <summary>
    /// Builds nested menus from menu paths. The first segment is found among the top-level items or
    /// created; middle segments are found or created under it; the last segment becomes a clickable
    /// item. For example, "Std|File|OpenFile" reuses or creates Std and File and then adds
    /// OpenFile. Leaf items are not checked for duplicates, so adding the same path twice gives two
    /// entries.
    /// </summary>
    protected void AddMenuItemToContextMenu(ContextMenuStrip cmn, tOlpUtilCommandMenuItem menuItem) {
      if (null == menuItem.Path || menuItem.Path == string.Empty)
        return;

      string[] subMenus = menuItem.Path.Split(CCtrlOlpUtilCommandsEditor.C_CHR_MENU_COMMAND_SEP);
      int j;
      int len = subMenus.Length;
      if (len == 0)
        return;

      ToolStripMenuItem mit = null;

      //check if sub menu has already been created
      foreach (ToolStripItem tsi in cmn.Items)
        if (tsi as ToolStripMenuItem != null && tsi.Text == subMenus[0]) {
          mit = tsi as ToolStripMenuItem;
          break;
        }

      if (mit == null) {
        // if there is no submenu for this main menu, create it
        if (C_REGEX_MENU_ITEM_HORIZONTAL_SEPARATOR.IsMatch(subMenus[0])) {
          // special case for horizontal separator, no checks and no submenu
          cmn.Items.Add(new ToolStripSeparator());
          return;
        }
        mit = new ToolStripMenuItem(subMenus[0]);
        // A new top-level submenu takes the Enabled state of the item that created it.
        mit.Enabled = menuItem.Enabled;
        if (len > 1) {
          // if it is not a single item menu, simply add it
          cmn.Items.Add(mit);
        }
        else {
          // if it is a single item menu,add its menu item and finish
          ToolStripMenuItem mitNew = new ToolStripMenuItem(subMenus[0]);
          // A single-segment path becomes a top-level clickable item. Tag keeps a boxed copy of
          // the menu item, which OnCustomizedCommandCb reads to find its dialog id.
          mitNew.Click += menuItem.Callback;
          if (menuItem.Icon != null) {
            mitNew.Image = menuItem.Icon.ToBitmap();
          }
          mitNew.Tag = menuItem;
          mitNew.Enabled = menuItem.Enabled;
          cmn.Items.Add(mitNew);

          return;
        }
      }

      //check if sub menu is already populated
      int nLastMatchedIdx = 1;

      // Walks the middle segments only (indices 1 to len-2). The last segment is handled below.
      for (j = 1; j < len - 1; j++) {
        bool bFound = false;
        foreach (ToolStripItem tsi in mit.DropDown.Items)
          if (tsi as ToolStripMenuItem != null && tsi.Text == subMenus[j]) {
            mit = tsi as ToolStripMenuItem;
            bFound = true;
            nLastMatchedIdx++;
            break;
          }
        if (!bFound) {
          ToolStripMenuItem mitNew = new ToolStripMenuItem();
          mitNew.Text = subMenus[j];
          mit.DropDown.Items.Add(mitNew);
          mit = mitNew;
        }
      }

      if (nLastMatchedIdx == len) {
        if (menuItem.Icon != null) {
          mit.Image = menuItem.Icon.ToBitmap();
        }
        mit.Tag = menuItem;
      }
      else {
        // The last segment becomes the clickable item, or a separator when it is hyphens only.
        string sItem = subMenus[len - 1];
        if (C_REGEX_MENU_ITEM_HORIZONTAL_SEPARATOR.IsMatch(sItem)) {
          // special case for horizontal separator, no checks and no submenu
          mit.DropDown.Items.Add(new ToolStripSeparator());
          return;
        }
        ToolStripMenuItem mi = new ToolStripMenuItem(sItem);
        mi.Click += menuItem.Callback;
        if (menuItem.Icon != null) {
          mi.Image = menuItem.Icon.ToBitmap();
        }
        mi.Tag = menuItem;
        mit.DropDown.Items.Add(mi);
      }
    }

    /// <summary>
    /// Each entry here is a single-segment path, so each becomes a top-level item, in the order the
    /// C_IDX_ constants expect.
    /// </summary>
    private void InitializeContextMenu() {
      // populate the context menu and the local item list
      m_mitCmnCommands.Clear();

      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_CUT, new EventHandler(OnCommandsListContextMenuCut), C_STR_CUT_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_COPY, new EventHandler(OnCommandsListContextMenuCopy), C_STR_COPY_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_PASTE, new EventHandler(OnCommandsListContextMenuPaste), C_STR_PASTE_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_DELETE, new EventHandler(OnCommandsListContextMenuDelete), C_STR_DELETE_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem("-"));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_UNGROUP, new EventHandler(OnCommandsListContextMenuUngroup), C_STR_UNGROUP_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_SHOW_LAYERS, new EventHandler(OnCommandsListContextMenuShowLayers), C_STR_SHOW_LAYERS_EMBEDDED_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER, new EventHandler(OnCommandsListContextMenuCustomizedUploadParameterChecker), C_STR_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER_ICON_NAME));
      m_mitCmnCommands.Add(new tOlpUtilCommandMenuItem(C_STR_MENU_ITEM_CUSTOMIZED_UPLOAD_DEBUGGER, new EventHandler(OnCommandsListContextMenuCustomizedUploadDebugger), C_STR_CUSTOMIZED_UPLOAD_DEBUGGER_ICON_NAME));

      m_cmnCommands.Items.Clear();
      foreach (tOlpUtilCommandMenuItem menuItem in m_mitCmnCommands) {
        AddMenuItemToContextMenu(m_cmnCommands, menuItem);
      }

      // Enables and disables the items each time the menu opens, based on the current selection
      // and the clipboard.
      m_cmnCommands.Opening += new CancelEventHandler(OnCommandsListContextMenuPopup);

      m_lbxCommands.ContextMenuStrip = m_cmnCommands;
    }

    /// <summary>
    /// Rebuilds every row from the model. A null Text is replaced with its partial text, and a
    /// command whose text is empty gets no row.
    /// </summary>
    private void DisplayCommands() {
      // show the commands
      m_lbxCommands.Items.Clear();
      foreach (COlpUtilRoboticCommand command in m_currObj.RoboticCommands) {
        //Skip the command that is just about to be removed
        if (command.TxCommand == m_pendingDeletedCommand) {
          continue;
        }
        string commandStr = command.Text;
        if (commandStr == null) {
          commandStr = command.GetInvalidPartialText(true);
        }
        if (commandStr != string.Empty) {
          m_lbxCommands.Items.Add(commandStr);
        }
      }
      EnableDisableUi();
    }


    /// <summary>
    /// Removes the row and the model command at the same index, then selects the row that moved
    /// into that place, or the new last row when the last one was removed.
    /// </summary>
    private void DeleteCommand(int index) {
      m_lbxCommands.Items.RemoveAt(index);
      m_currObj.RemoveCommandAt(index);

      // select one command if exists
      if (index < m_lbxCommands.Items.Count)
        m_lbxCommands.SelectedIndex = index;
      else if (index > 0)
        m_lbxCommands.SelectedIndex = index - 1;
    }

    /// <summary>
    /// The transaction is optional so that cut can wrap the copy and the delete in one transaction
    /// of its own.
    /// </summary>
    private void DeleteSelectedCommands(bool bCreateUndoTransactionBlock) {
      if (bCreateUndoTransactionBlock) {
        TxApplication.ActiveUndoManager.StartTransaction();
      }

      // The indices are copied first because deleting rows changes SelectedIndices while the loop
      // runs.
      int[] temp = new int[m_lbxCommands.SelectedIndices.Count];
      m_lbxCommands.SelectedIndices.CopyTo(temp, 0);
      // Deletes from the highest index down so that the lower indices stay valid. For example,
      // with rows 1 and 3 selected, row 3 is deleted first and then row 1.
      for (int i = temp.Length - 1; i >= 0; --i) {
        int nIdx = temp[i];
        DeleteCommand(nIdx);
      }

      EnableDisableUi();

      if (bCreateUndoTransactionBlock) {
        TxApplication.ActiveUndoManager.EndTransaction();
      }
    }


    private void CutSelectedCommandsToClipboard() {
      TxApplication.ActiveUndoManager.StartTransaction();
      CopySelectedCommandsToClipboard();
      DeleteSelectedCommands(false);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Collects the model commands behind the selected rows into a COlpUtilRoboticCommandList tied
    /// to m_app. Does nothing when no row is selected.
    /// </summary>
    private void CopySelectedCommandsToClipboard() {
      if (m_lbxCommands.SelectedIndices.Count < 1) {
        return;
      }

      ArrayList lstCommands = new ArrayList();

      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null) {
          lstCommands.Add(command);
        }
      }

      CopyCommandsToClipboard(new COlpUtilRoboticCommandList(lstCommands, m_app));
    }

    /// <summary>
    /// Pastes after the insertion point. A typed command list is preferred over plain text.
    /// </summary>
    internal void PasteClipboard() {
      int idxToInsertAfter = GetIndexToAddCommandAfter() + 1;

      IDataObject iData = Clipboard.GetDataObject();

      if (iData.GetDataPresent(typeof(COlpUtilRoboticCommandList))) {
        COlpUtilRoboticCommandList caReadable = iData.GetData(typeof(COlpUtilRoboticCommandList)) as COlpUtilRoboticCommandList;

        if (caReadable != null) {
          // The list read back from the clipboard is given this editor's m_app before its commands
          // are inserted.
          caReadable.SetApplicationLayer(m_app);

          TxApplication.ActiveUndoManager.StartTransaction();

          // to be used for customized commands
          HybridDictionary customizedCommandsOldIdNewIdTranslationTable = new HybridDictionary();

          foreach (COlpUtilRoboticCommand command in caReadable) {
            // Each old group id gets a new one, so a pasted group does not merge with the
            // original. Commands that shared an id keep sharing the new one: two commands with id
            // A both get the same new id.
            if (command.IsCustomizedCommand) {
              // it is necessary to add a new customized commands id only for the first entry of a customized command
              if (!customizedCommandsOldIdNewIdTranslationTable.Contains(command.CustomizedCommandId)) {
                Guid newCustomizedCommandsId = Guid.NewGuid();

                customizedCommandsOldIdNewIdTranslationTable.Add(command.CustomizedCommandId, newCustomizedCommandsId.ToString());
                command.CustomizedCommandId = newCustomizedCommandsId.ToString();
              }
              else {
                // use the new customized command id that was created for the customized command
                command.CustomizedCommandId = customizedCommandsOldIdNewIdTranslationTable[command.CustomizedCommandId].ToString();
              }
            }
            // The index is increased after each insert, so the pasted commands keep their
            // clipboard order.
            InsertCopyPasteCommandAt(idxToInsertAfter++, command);
          }

          EnableDisableUi();

          TxApplication.ActiveUndoManager.EndTransaction();
        }
      }
      else if (iData.GetDataPresent(DataFormats.Text, true)) {
        string strFromClipBoard = iData.GetData(DataFormats.Text, true) as string;
        if (strFromClipBoard != null) {
          TxApplication.ActiveUndoManager.StartTransaction();

          // Plain text is pasted one command per line, each line inserted as text through
          // InsertCommandAt.
          COlpUtilStringReader reader = new COlpUtilStringReader(strFromClipBoard);
          string line;
          while ((line = reader.NextCleanLine) != null) {
            InsertCommandAt(idxToInsertAfter++, line);
          }

          TxApplication.ActiveUndoManager.EndTransaction();
        }
      }
    }

    /// <summary>
    /// Inserts through the model overload that takes a command object. For customized commands, the
    /// dialog name and group id are then copied onto the new command.
    /// </summary>
    private void InsertCopyPasteCommandAt(int idx, COlpUtilRoboticCommand command) {
      m_bObserversDisabled = true;  // disable command added/removed observers

      COlpUtilRoboticCommand new_command = ( (IOlpUtilObjectWithCommands)m_currObj).InsertCommandAt(idx, command);

      m_bObserversDisabled = false; // re-enable command added/removed observers

      if (new_command.TxCommand != null && command.IsCustomizedCommand) {
        new_command.CustomizedCommandDialogName = command.CustomizedCommandDialogName;
        new_command.CustomizedCommandId = command.CustomizedCommandId;
        new_command.SetParentOperation(m_currObj);
      }

      // The row text falls back from the new command's text, to the source command's text, to the
      // source's partial text, so a row is always added and the list keeps its row count in step
      // with the model.
      string sCommand = null;
      if (new_command != null)
      {
        sCommand = new_command.Text;
      }
      else
      {
	      sCommand = command.Text;
      }

      if (sCommand == null)
      {
	      sCommand = command.GetInvalidPartialText(true);
      }

      m_lbxCommands.Items.Insert(idx, sCommand);
      if (new_command != null) {
        // Attached by hand because the model insert above ran with observers muted.
        new_command.TxCommand.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);
      }
      AdvanceInsertionCursorOneStep();
    }


    #region Standard commands

    /// <summary>
    /// Rebuilds the location lists from scratch. Without fresh lists,
    /// InitializeStandardCommandsMenuItems would append duplicates to the old ones.
    /// </summary>
    internal void ResetCommandMenus() {

      m_mitStandardCommandsViaLoc = new ArrayList();
      m_mitStandardCommandsWeldLoc = new ArrayList();
      CloseCurrentEditingDialog();
      InitializeStandardCommandsMenuItems();
    }

    /// <summary>
    /// Fills the via-location and weld-location lists, then copies the via list for paths. Within
    /// each list the order of Add calls is the order of entries within each submenu.
    /// </summary>
    protected virtual void InitializeStandardCommandsMenuItems() {
      // note that the constructor adds to menu the items in this order

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                               C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                               C_STR_OPEN_FILE,
                                                               new EventHandler(OnOpenFileClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CLOSE_FILE,
                                                                new EventHandler(OnCloseFileClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WRITE_LINE,
                                                                new EventHandler(OnWriteLineClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_BLANK,
                                                                new EventHandler(OnBlankClickCb), "TxEuOlpUtil.Icons.Blank.ico"));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_DISPLAY,
                                                                new EventHandler(OnDisplayClickCb), C_STR_DISPLAY_EMBEDDED_ICON_NAME));
      // The same platform and version condition guards the weld list's TCPTracker entry below, so
      // the two lists offer the same graphics items.
      if (!COlpUtilMisc.IsTeamCenterPlatform || (int)COlpUtilConst.TuneVersion > -99964)
      {
        m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                  C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
                                                                  C_STR_TCP_TRACKER,
                                                                  new EventHandler(OnTCPTrackerClickCb), C_STR_TCP_TRACKER_EMBEDDED_ICON_NAME));
        
      }
      // The paint group exists only in the via list, never in the weld list.
      if (!COlpUtilMisc.IsTeamCenterPlatform || (int)COlpUtilConst.TuneVersion > -99978)
      {
        m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                  C_STR_MNU_PAINT + C_CHR_MENU_COMMAND_SEP + 
                                                                  C_STR_OPEN_PAINT_GUN,
                                                                  new EventHandler(OnOpenPaintGunClickCb), C_STR_OPEN_PAINT_GUN_EMBEDDED_ICON_NAME));
        m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                  C_STR_MNU_PAINT + C_CHR_MENU_COMMAND_SEP + 
                                                                  C_STR_CLOSE_PAINT_GUN,
                                                                  new EventHandler(OnClosePaintGunClickCb), C_STR_CLOSE_PAINT_GUN_EMBEDDED_ICON_NAME));
        m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                  C_STR_MNU_PAINT + C_CHR_MENU_COMMAND_SEP + 
                                                                  C_STR_CHANGE_BRUSH,
                                                                  new EventHandler(OnChangeBrushClickCb), C_STR_CHANGE_BRUSH_EMBEDDED_ICON_NAME));
      }
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PART_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_ATTACH,
                                                                new EventHandler(OnAttachClickCb), C_STR_ATTACH_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PART_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_DETACH,
                                                                new EventHandler(OnDetachClickCb), C_STR_DETACH_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PART_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_GRIP,
                                                                new EventHandler(OnGripClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PART_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_RELEASE,
                                                                new EventHandler(OnReleaseClickCb)));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CALL_PATH,
                                                                new EventHandler(OnCallPathClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CALL_PROG,
                                                                new EventHandler(OnCallProgClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_MACRO,
                                                                new EventHandler(OnMacroClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_MOVE,
                                                                new EventHandler(OnMoveClickCb)));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CYCLE_START,
                                                                new EventHandler(OnCycleStartClickCb), C_STR_CYCLE_START_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CYCLE_END,
                                                                new EventHandler(OnCycleEndClickCb), C_STR_CYCLE_END_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_TIMER_ON,
                                                                new EventHandler(OnTimerOnClickCb), C_STR_TIMER_ON_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_TIMER_OFF,
                                                                new EventHandler(OnTimerOffClickCb), C_STR_TIMER_OFF_EMBEDDED_ICON_NAME));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_SEND_SIGNAL,
                                                                new EventHandler(OnSendSignalClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_SET_SIGNAL,
                                                                new EventHandler(OnSetSignalClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WAIT_SIGNAL,
                                                                new EventHandler(OnWaitSignalClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WAIT_TIME,
                                                                new EventHandler(OnWaitTimeClickCb)));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CONNECT,
                                                                new EventHandler(OnConnectClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_DISCONNECT,
                                                                new EventHandler(OnDisconnectClickCb)));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                     C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_DRIVE_DEVICE,
                     new EventHandler(OnDriveDeviceClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
																C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_GUN_TO_STATE,
																new EventHandler(OnGunToStateClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_JUMP_DEVICE,
                                                                new EventHandler(OnJumpDeviceClickCb)));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_MOUNT,
                                                                new EventHandler(OnMountClickCb), C_STR_MOUNT_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_UNMOUNT,
                                                                new EventHandler(OnUnMountClickCb), C_STR_UNMOUNT_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_WAIT_DEVICE,
                                                                new EventHandler(OnWaitDeviceClickCb)));

      m_mitStandardCommandsViaLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_DRIVE_DEVICE_JOINTS,
                                                                new EventHandler(OnDriveDeviceJointsClickCb)));

      //Weld
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_OPEN_FILE,
                                                                new EventHandler(OnOpenFileClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CLOSE_FILE,
                                                                new EventHandler(OnCloseFileClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_FILE + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WRITE_LINE,
                                                                new EventHandler(OnWriteLineClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_BLANK,
                                                                new EventHandler(OnBlankClickCb),  "TxEuOlpUtil.Icons.Blank.ico"));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_DISPLAY,
                                                                new EventHandler(OnDisplayClickCb), C_STR_DISPLAY_EMBEDDED_ICON_NAME));
      if (!COlpUtilMisc.IsTeamCenterPlatform || (int)COlpUtilConst.TuneVersion > -99964)
      {
    	  m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
															C_STR_MNU_GRAPHICS + C_CHR_MENU_COMMAND_SEP + 
															C_STR_TCP_TRACKER,
															new EventHandler(OnTCPTrackerClickCb), C_STR_TCP_TRACKER_EMBEDDED_ICON_NAME));
      }
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CALL_PATH,
                                                                new EventHandler(OnCallPathClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CALL_PROG,
                                                                new EventHandler(OnCallProgClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_MACRO,
                                                                new EventHandler(OnMacroClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_PROGRAM_FLOW + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_MOVE,
                                                                new EventHandler(OnMoveClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CYCLE_START,
                                                                new EventHandler(OnCycleStartClickCb), C_STR_CYCLE_START_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_CYCLE_END,
                                                                new EventHandler(OnCycleEndClickCb), C_STR_CYCLE_END_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_TIMER_ON,
                                                                new EventHandler(OnTimerOnClickCb), C_STR_TIMER_ON_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_ROBOT_CYCLE_TIME + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_TIMER_OFF,
                                                                new EventHandler(OnTimerOffClickCb), C_STR_TIMER_OFF_EMBEDDED_ICON_NAME));

      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_SEND_SIGNAL,
                                                                new EventHandler(OnSendSignalClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_SET_SIGNAL,
                                                                new EventHandler(OnSetSignalClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WAIT_SIGNAL,
                                                                new EventHandler(OnWaitSignalClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_SYNCHRONIZATION + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WAIT_TIME,
                                                                new EventHandler(OnWaitTimeClickCb)));

      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_DRIVE_DEVICE,
                                                                new EventHandler(OnDriveDeviceClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
																C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_GUN_TO_STATE,
																new EventHandler(OnGunToStateClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_JUMP_DEVICE,
                                                                new EventHandler(OnJumpDeviceClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_MOUNT,
                                                                new EventHandler(OnMountClickCb), C_STR_MOUNT_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_UNMOUNT,
                                                                new EventHandler(OnUnMountClickCb), C_STR_UNMOUNT_EMBEDDED_ICON_NAME));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + 
                                                                C_STR_WAIT_DEVICE,
                                                                new EventHandler(OnWaitDeviceClickCb)));
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                                                                C_STR_MNU_TOOL_HANDLING + C_CHR_MENU_COMMAND_SEP + C_STR_DRIVE_DEVICE_JOINTS,
                                                                new EventHandler(OnDriveDeviceJointsClickCb)));
      // A two-segment path, so Weld sits directly under the standard commands menu instead of
      // inside a group.
      m_mitStandardCommandsWeldLoc.Add(new tOlpUtilCommandMenuItem(C_STR_STANDARD_COMMANDS + C_CHR_MENU_COMMAND_SEP +
                C_STR_WELD,
                new EventHandler(OnWeldClickCb)));

      // ArrayList.Clone copies the boxed entries by reference, so the path list shares the icons
      // of the via list.
      m_mitStandardCommandsPath = (ArrayList)m_mitStandardCommandsViaLoc.Clone();
    }

    /// <summary>
    /// Rebuilds the Add menu in this order: customized dialogs, standard items for the object type,
    /// free text, then the derived-class hook. RefreshAddMenu adds m_additionalCommands afterwards.
    /// </summary>
    private void InitializeAvailableInstructions() {
      m_cmnAddCommand.Items.Clear();
      string[] asavailableItems;
      // Any failure while asking for dialog names leaves the menu without customized items instead
      // of stopping the rebuild.
      try {
        // In case the GetAllOlpDialogNames is missing, due to incompatiability with the tune version
        if (m_app.RobotSystem.OlpCommandServices != null) {
          asavailableItems = m_app.RobotSystem.OlpCommandServices.GetAllOlpDialogNames();
        }
        else {
          asavailableItems = null;
        }

      } catch {
        asavailableItems = null;
      }

      if (null != asavailableItems) {
        foreach (string strCurrent in asavailableItems) {
          // Blank names are skipped. A "[HIDE]" name hides only items added after it, so a
          // customized item added earlier in this loop is not removed.
          if (strCurrent.Trim() != String.Empty) {
            if (strCurrent.StartsWith(C_STR_HIDE_PREFIX)) {
              // the string containes a command that should be rejected
              m_asHiddenCommands.Add(strCurrent.Substring(C_STR_HIDE_PREFIX.Length).TrimStart());
            }
            else {
              AddCustomizedCommand(strCurrent);
            }
          }
        }
      }

      // A weld location gets the weld list and any other location the via list; anything that is
      // not a location gets the path list.
      COlpUtilLocation loc = m_currObj as COlpUtilLocation;
      if (loc != null) {
        //There are different menus for location and seam
        if (loc.IsWeld) {
          if (null != m_mitStandardCommandsWeldLoc) {
            foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsWeldLoc) {
              AddCommand(item);
            }
          }
        }
        else {
          if (null != m_mitStandardCommandsViaLoc) {
            foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsViaLoc) {
              AddCommand(item);
            }
          }
        }
      }
      else {
        if (null != m_mitStandardCommandsPath) {
          foreach (tOlpUtilCommandMenuItem item in m_mitStandardCommandsPath) {
            AddCommand(item);
          }
        }
      }
      AddCommand(new tOlpUtilCommandMenuItem(C_STR_FREE_TEXT, new EventHandler(OnFreeTextClickCb)));

      // The hook runs unless the object is a seam robotic operation. For such operations
      // EnableDisableUi also disables the whole editor.
      if ( !(m_currObj is COlpUtilRoboticOperation) || !(m_currObj.IsSeam)) {
        InitializeCommandsMenuItems();
      }
    }

    #endregion // Standard commands

    /// <summary>
    /// Requires m_app, which is why Init calls it rather than the constructor.
    /// </summary>
    protected void InitToolTips() {
      m_toolTip.SetToolTip(m_btnUp,
        m_app.GetString("TOOL_TIP_COMMANDS_EDITOR_UP"));
      m_toolTip.SetToolTip(m_btnDown, m_app.GetString(
        "TOOL_TIP_COMMANDS_EDITOR_DOWN"));
      m_toolTip.SetToolTip(m_btnAdd, m_app.GetString(
        "TOOL_TIP_COMMANDS_EDITOR_ADD"));
      m_toolTip.SetToolTip(m_btnClear, m_app.GetString(
        "TOOL_TIP_COMMANDS_EDITOR_CLEAR"));
    }


    #region Transfers

    /// <summary>
    /// Inserts four commands after insertAfter: Destination and Drive to the pose, then Destination
    /// and WaitDevice for the pose. insertAfter advances by four through ref, so the caller inserts
    /// after them. For example, 2 gives commands at rows 3 to 6 and insertAfter becomes 6.
    /// </summary>
    private void InsertDriveAndWaitDeviceCommandsAt(ref int insertAfter, ITxDevice device, string poseName) {
        InsertCompositeCommandAt(insertAfter+1, C_STR_DESTINATION_PREFIX, device);
        insertAfter++;
        InsertCommandAt(insertAfter+1, (C_STR_DRIVE_DEVICE_PREFIX + poseName));
        insertAfter++;
         
        InsertCompositeCommandAt(insertAfter + 1, C_STR_DESTINATION_PREFIX, device);
        insertAfter++;
        InsertCommandAt(insertAfter + 1, (C_STR_WAIT_DEVICE_PREFIX + poseName));
        insertAfter++;
    }

    /// <summary>
    /// Removes the four transfer commands written by InsertDriveAndWaitDeviceCommandsAt when they
    /// sit directly before idx in the expected order. idx &gt; 3 keeps idx - 4 at or above 0.
    /// </summary>
    private void RemovePreviousDriveAndWaitDeviceCommandsAt(int idx) {
      if (idx > 3) {
        COlpUtilRoboticCommand cmd = m_currObj.RoboticCommands[idx - 1];
        if (cmd == null || cmd.Text == null || (!cmd.Text.StartsWith(C_STR_WAIT_DEVICE_PREFIX)))
          return;
        cmd = m_currObj.RoboticCommands[idx - 2];
        if (cmd == null || cmd.Text == null || (!cmd.Text.StartsWith(C_STR_DESTINATION_PREFIX)))
          return;
        cmd = m_currObj.RoboticCommands[idx - 3];
        if (cmd == null || cmd.Text == null || (!cmd.Text.StartsWith(C_STR_DRIVE_DEVICE_PREFIX)))
          return;

        cmd = m_currObj.RoboticCommands[idx - 4];
        if (cmd == null || cmd.Text == null || (!cmd.Text.StartsWith(C_STR_DESTINATION_PREFIX)))
          return;

        // Removes rows idx-1, idx-2, idx-3 and idx-4 in that order, from high to low, so each
        // index is still valid when it is reached. For example, idx 7 removes rows 6, 5, 4 and 3.
        for ( int i = 1 ; 5 > i ; ++i )
		      RemoveCommandAt(idx - i);
      }
    }
    #endregion // Transfers

    #region External Level Commands

    /// <summary>
    /// Sends every command sharing the clicked command's group id to the service dialog. The result
    /// comes back through compositeCommandChanged into OnCustomizedCommandOKClickCb. Returns false
    /// when the group id is null or the service method is missing, so the caller falls back to
    /// EditCommand; other exceptions are swallowed and count as handled.
    /// </summary>
    internal bool EditCustomizedCommand(COlpUtilRoboticCommand command, int idx) {
      try {
        CloseCurrentEditingDialog();
      }
      catch {
        // just ignore exceptions
      }

      try {
        // need to know which dialog we are showing
        m_sCurrentCustomizedDialogCommand = command.CustomizedCommandDialogName;

        m_oEditRoboticCommand = command;

        string sCustomizedCommandId = m_oEditRoboticCommand.CustomizedCommandId;
        if (null == sCustomizedCommandId) {
          return false;
        }

        ArrayList lstCommands = new ArrayList();

        // The whole command list is searched, so commands with the id are collected even when they
        // are not next to each other.
        foreach (COlpUtilRoboticCommand cmd in m_currObj.RoboticCommands) {
          if (cmd.CustomizedCommandId == sCustomizedCommandId) {
            lstCommands.Add(cmd);
          }
        }

        TxRoboticCompositeCommand[] cmdArr = new TxRoboticCompositeCommand[lstCommands.Count];
        int i = 0;
        foreach (COlpUtilRoboticCommand cmd in lstCommands) {
          // A platform command that is not composite becomes a null entry, keeping the array the
          // same length as the group.
          cmdArr[i++] = cmd.TxCommand as TxRoboticCompositeCommand;
        }

        try {
          // show the customized command dialog for editing
          OlpCommandServicesShowDialog(m_sCurrentCustomizedDialogCommand, cmdArr, m_currObj);
        } catch (System.MissingMethodException excep) {
          m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
            m_app.RobotSystem.Controller.Name, excep.Message);
          return false;
        }
      }
      catch { //download and upload controls may run in another instance of tecnomatix in other threads and accordingly must fail with an empty catch
      }

      return true;
    }

    private void OlpCommandServicesShowDialog(string sCustomizedDialogCommand, TxRoboticCompositeCommand[] commandArr, IOlpUtilMotionParametrizableObjectWithCommands currObj) {
      TxOlpCommandServices olpCommandServices = m_app.RobotSystem.OlpCommandServices;
      if (null != olpCommandServices) {
        // Unsubscribing first keeps exactly one subscription however many dialogs have been shown.
        // Removing a handler that is not attached does nothing.
        olpCommandServices.compositeCommandChanged -= new TxOlpCommandServices_CompositeCommandChangedEventHandler(OnCustomizedCommandOKClickCb);
        olpCommandServices.compositeCommandChanged += new TxOlpCommandServices_CompositeCommandChangedEventHandler(OnCustomizedCommandOKClickCb);
        olpCommandServices.ShowDialog(sCustomizedDialogCommand, commandArr, m_currObj.TxOperation);
      }
    }

    /// <summary>
    /// Overload for creating a new customized command: no existing commands are passed to the
    /// dialog.
    /// </summary>
    private void OlpCommandServicesShowDialog(string sCustomizedDialogCommand, IOlpUtilMotionParametrizableObjectWithCommands currObj) {
      TxOlpCommandServices olpCommandServices = m_app.RobotSystem.OlpCommandServices;
      if (null != olpCommandServices) {
        olpCommandServices.compositeCommandChanged -= new TxOlpCommandServices_CompositeCommandChangedEventHandler(OnCustomizedCommandOKClickCb);
        olpCommandServices.compositeCommandChanged += new TxOlpCommandServices_CompositeCommandChangedEventHandler(OnCustomizedCommandOKClickCb);
        olpCommandServices.ShowDialog(sCustomizedDialogCommand, m_currObj.TxOperation);
      }
    }
    #endregion // External Level Commands

    #region Internal Level Commands

    /// <summary>
    /// Edit the command that tells the robot to move to the device pose
    /// </summary>
    private bool EditDestinationCommand(int idx, COlpUtilRoboticCommand command, string commandStr) {
      // If the command after the Destination is a Drive, Wait or Jump command, the pair is edited
      // together through that command's editor. The Destination callbacks then replace both rows.
      COlpUtilRoboticCommand [] roboticCommands = m_currObj.RoboticCommands;

      if (idx < roboticCommands.Length) {
        COlpUtilRoboticCommand olpCommand = GetCommandAt(roboticCommands, idx + 1);
        if (olpCommand != null) {
          if (olpCommand.Text.StartsWith(C_STR_DRIVE_DEVICE_PREFIX)) {
            return EditDriveWaitJumpDeviceCommand(idx + 1, olpCommand.Text, C_STR_DRIVE_DEVICE, C_STR_DRIVE_DEVICE_ACTION,
                                                    new OlpUtilVoidDelegate(DestinationDriveDeviceCallback));
          }
          if (olpCommand.Text.StartsWith(C_STR_WAIT_DEVICE_PREFIX)) {
            return EditDriveWaitJumpDeviceCommand(idx + 1, olpCommand.Text, C_STR_WAIT_DEVICE, C_STR_WAIT_DEVICE_ACTION,
                                                    new OlpUtilVoidDelegate(DestinationWaitDeviceCallback));
          }
          if (olpCommand.Text.StartsWith(C_STR_JUMP_DEVICE_PREFIX)) {
            return EditDriveWaitJumpDeviceCommand(idx + 1, olpCommand.Text, C_STR_JUMP_DEVICE, C_STR_JUMP_DEVICE_ACTION,
                                                    new OlpUtilVoidDelegate(DestinationJumpDeviceCallback));
          }
        }
      }

      // Element 1 is the device, matching the order in which the callbacks pass the prefix and
      // then the device.
      ITxObject device = command.GetObjectElement(1);

      // we will take the selected destination from the currentObject
      m_currDlg = new CUiOlpUtilDeviceSelector(m_app, C_STR_DESTINATION, device, new OlpUtilVoidDelegate(DestinationCallback));
      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return true;
    }

    /// <summary>
    /// Uses the Destination directly before the Send command, if there is one, as the dialog's
    /// preset destination. The signal comes either from the composite's elements or from the text
    /// tokens.
    /// </summary>
    private bool EditSendSignalCommand(int idx, COlpUtilRoboticCommand command, string commandStr) {
      //Get the last destination command to pass it to the send signal command
      ITxObject destinationObj = null;
      COlpUtilRoboticCommand[] roboticCommands = m_currObj.RoboticCommands;
      if (idx > 0) {
        COlpUtilRoboticCommand olpCommand = GetCommandAt(roboticCommands, idx - 1);
        if (olpCommand != null && null != olpCommand.Text &&
          (olpCommand.Text.StartsWith(C_STR_DESTINATION_PREFIX))) {
          destinationObj = olpCommand.GetObjectElement(1);
        }
      }

      // In a composite Send, element 1 is the signal object and element 2 its value, as written by
      // SendSignalCallback.
      if (command.IsComposite && command.GetObjectElement(1) != null) {
        ITxObject signalObj = command.GetObjectElement(1);
        decimal signalValue = command.GetDecimalElement(2);
        m_currDlg = new CUiOlpUtilSendSignalCmdEditor(m_app, destinationObj, signalObj, signalValue, new OlpUtilVoidDelegate(SendSignalCallback));
      }
      else {
        // The text form needs at least four tokens: "# Send sig1 1" gives name "sig1" and value 1.
        string signalName = Regex.Split(commandStr, @"\s+")[2];
				decimal signalValue = COlpUtilMisc.StringToDecimal(Regex.Split(commandStr, @"\s+")[3]);
        m_currDlg = new CUiOlpUtilSendSignalCmdEditor(m_app, destinationObj, signalName, signalValue, new OlpUtilVoidDelegate(SendSignalCallback));
      }

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return false;
    }

    private bool EditSetSignalCommand(int idx, COlpUtilRoboticCommand command, string commandStr) {
      // In a composite SetSignal, element 2 is the " = " written by SetSignalCallback, so the
      // expression is element 3.
      if (command.IsComposite) {
        ITxObject signalObj = command.GetObjectElement(1);
        string signalExpression = command.GetStringElement(3);
        m_currDlg = new CUiOlpUtilSetSignalCmdEditor(m_app, signalObj, signalExpression, new OlpUtilVoidDelegate(SetSignalCallback));
      }
      else {
        string[] seperated = Regex.Split(commandStr, @"\s+");

        string signalName = seperated[2];
        string signalExpression = string.Empty;
        // Tokens from index 4 on are joined with single spaces, so "# SetSignal o1 = a  +  b"
        // gives the expression "a + b".
        for (int i = 4; i < seperated.Length; i++)
          signalExpression = signalExpression + seperated[i] + " ";
        signalExpression = signalExpression.TrimEnd();

        m_currDlg = new CUiOlpUtilSetSignalCmdEditor(m_app, signalName, signalExpression, new OlpUtilVoidDelegate(SetSignalCallback));
      }

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return false;
    }

    private bool EditWaitSignalCommand(COlpUtilRoboticCommand command, string commandStr) {
      // A composite without a signal object goes through the text path instead.
      if (command.IsComposite && command.GetObjectElement(1) != null) {
        ITxObject signalObj = command.GetObjectElement(1);
        decimal signalValue = command.GetDecimalElement(2);
        m_currDlg = new CUiOlpUtilWaitSignalCmdEditor(m_app, signalObj, signalValue, new OlpUtilVoidDelegate(WaitSignalCallback));
      }
      else {
        string[] seperated = Regex.Split(commandStr, @"\s+");
        // Defaults to an empty name and value 1 when the text is too short to supply them.
        string signalName = "";
        decimal signalValue = 1;
        if (seperated.Length > 2) {
          signalName = seperated[2];
        }
        if (seperated.Length > 3) {
          signalValue = COlpUtilMisc.StringToDecimal(seperated[3]);
        }

        m_currDlg = new CUiOlpUtilWaitSignalCmdEditor(m_app, signalName, signalValue, new OlpUtilVoidDelegate(WaitSignalCallback));
      }

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return false;
    }


    /// <summary>
    /// Only composite Attach commands are edited here. A text-only Attach goes to the free text
    /// editor. Elements 1 and 2 are passed to the editor in stored order.
    /// </summary>
    private bool EditAttachCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxObject attachToObj = command.GetObjectElement(1);
      ITxObject objToAttach = command.GetObjectElement(2);

      m_currDlg = new CUiOlpUtilAttachCmdEditor(m_app, attachToObj, objToAttach, new OlpUtilVoidDelegate(AttachCallback), m_currObj);
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_ATTACH_EMBEDDED_ICON_NAME);

        return true;
      }
      return false;
    }

    /// <summary>
    /// Element 1 of a composite Detach is the object, as written by DetachCallback.
    /// </summary>
    private bool EditDetachCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxObject detachedObject = command.GetObjectElement(1);

      m_currDlg = new CUiOlpUtilDetachCmdEditor(C_STR_DETACH, m_app.RobotSystem, detachedObject, new OlpUtilVoidDelegate(DetachCallback), m_currObj);
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_DETACH_EMBEDDED_ICON_NAME);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Display and Blank share one editor type and differ only in caption, callback and icon.
    /// </summary>
    private bool EditDisplayCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxObject displayObject = command.GetObjectElement(1);

      m_currDlg = new CUiOlpUtilDisplayBlankCmdEditor(this.C_STR_DISPLAY, displayObject, new OlpUtilVoidDelegate(DisplayCallback), m_currObj);
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_DISPLAY_EMBEDDED_ICON_NAME);
        return true;
      }
      return false;
    }

    private bool EditBlankCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxObject blankObject = command.GetObjectElement(1);

      m_currDlg = new CUiOlpUtilDisplayBlankCmdEditor(this.C_STR_BLANK, blankObject, new OlpUtilVoidDelegate(BlankCallback), m_currObj);
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, "TxEuOlpUtil.Icons.Blank.ico");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Element 3 is the integer index. ConnectCallback writes the device, joint and index in that
    /// order.
    /// </summary>
    private bool EditConnectCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxDevice device = command.GetObjectElement(1) as ITxDevice;
      TxJoint joint = command.GetObjectElement(2) as TxJoint;
      int iIndex = command.GetIntElement(3);

      m_currDlg = new CUiOlpUtilConnectJointDeviceEditor(m_app, device, joint, iIndex, new OlpUtilVoidDelegate(ConnectCallback));

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return false;
    }

    /// <summary>
    /// The dialog parses the command text itself. Its icon is chosen after it has parsed whether
    /// the timer is on or off.
    /// </summary>
    private bool EditTimer(string commandText) {
      m_currDlg = new CUiOlpUtilRobotCycleTimerCmdEditor(commandText, new OlpUtilVoidDelegate(TimerCallback));
      if (null != m_currDlg) {
        m_currDlg.Show();
        if ((m_currDlg as CUiOlpUtilRobotCycleTimerCmdEditor).TimerSwitch == EnumOlpUtilOnOff.ON)
          COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TIMER_ON_EMBEDDED_ICON_NAME);
        else
          COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TIMER_OFF_EMBEDDED_ICON_NAME);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Edit a command that receives an object as a parameter
    /// </summary>
    private bool EditSingleObjParameterStdCommand(COlpUtilRoboticCommand command, string caption,
                                        OlpUtilVoidDelegate okCallback,
                                        string sEmbeddedIconName) {
      if (!command.IsComposite) {
        return false;
      }
      ITxObject obj = command.GetObjectElement(1);

      m_currDlg = new CUiOlpUtilTxObjectSelector(caption, obj, okCallback);
      if (null != m_currDlg) {
        m_currDlg.Show();
        if (sEmbeddedIconName != null) {
          COlpUtilMisc.SetEmbeddedIcon(m_currDlg, sEmbeddedIconName);
        }

        return true;
      }
      return false;
    }

    /// <summary>
    /// Shared by the Drive, Wait and Jump editors. The device is taken from a Destination directly
    /// above, if there is one.
    /// </summary>
    private bool EditDriveWaitJumpDeviceCommand(int idx, string commandStr, string caption, string actionStr,
                                                OlpUtilVoidDelegate callback) {
      ITxObject precedingDeviceObj = null;
      COlpUtilRoboticCommand[] roboticCommands = m_currObj.RoboticCommands;
      if (idx > 0) {
        COlpUtilRoboticCommand olpCommand = GetCommandAt(roboticCommands, idx - 1);
        if (olpCommand != null && null != olpCommand.Text &&
          (olpCommand.Text.StartsWith(C_STR_DESTINATION_PREFIX))) {
          precedingDeviceObj = olpCommand.GetObjectElement(1);
        }
      }

      // Returns false, and so hands over to the free text editor, when no pose name can be read
      // from the text.
      string currentPoseName = COlpUtilMisc.GetDestinationPoseNameFromSimulationCommand(commandStr);

      if (null == currentPoseName) {
        return false;
      }

      m_currDlg = new CUiOlpUtilDeviceAndPoseSelector(m_app, caption, actionStr, precedingDeviceObj, currentPoseName, callback);
      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    /// <summary>
    /// Edit:    Mount <tool> to <frame>
    /// or       UnMount <tool> from <frame>
    /// </summary>
    private bool EditMountOrUnMountCommand(COlpUtilRoboticCommand command, string caption,
                                OlpUtilVoidDelegate callback, string sEmbeddedIconName) {
      if (!command.IsComposite) {
        return false;
      }
      ITxTool tool = command.GetObjectElement(1) as ITxTool;
      TxFrame frame = command.GetObjectElement(2) as TxFrame;
      
      // Both elements must be of the expected types, tool and frame; otherwise the free text
      // editor is used.
      if (null == tool || null == frame){
        return false;
      }

      m_currDlg = new CUiOlpUtilToolAndFrameSelector(m_app, caption, tool, frame, callback);
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, sEmbeddedIconName);
        return true;
      }
      return false;
    }

    private bool EditGripOrReleaseCommand(int idx, COlpUtilRoboticCommand command, string caption, string selectFrameStr, 
                               OlpUtilVoidDelegate callback) {
      if (!command.IsComposite) {
        return false;
      }

      // The frame is required; without it the command goes to the free text editor.
      TxFrame frame = command.GetObjectElement(1) as TxFrame;
      if (frame == null) {
        return false;
      }

      TxGripper gripper = null;
      string precedingPoseName = null;
      COlpUtilRoboticCommand [] roboticCommands = m_currObj.RoboticCommands;
      // The gripper and pose are taken from a Destination and WaitDevice pair directly above the
      // command. For example, "# WaitDevice OPEN" gives pose "OPEN". Otherwise the gripper is
      // found from the frame and no pose is preset.
      if (idx > 1) {
        COlpUtilRoboticCommand destinationCommand = GetCommandAt(roboticCommands, idx - 2);
        COlpUtilRoboticCommand wait = GetCommandAt(roboticCommands, idx - 1);
        if (destinationCommand != null && wait != null &&
          null != destinationCommand.Text && null != wait.Text &&
          (destinationCommand.Text.StartsWith(C_STR_DESTINATION_PREFIX) &&
          wait.Text.StartsWith(C_STR_WAIT_DEVICE_PREFIX))
        ) {
          gripper = destinationCommand.GetObjectElement(1) as TxGripper;
          if (null != gripper) {
            precedingPoseName = Regex.Split(wait.Text, @"\s+")[2];
          }
        }
      }

     if (null == gripper) {
       gripper = COlpUtilMisc.GetGripperFromGrippingFrame(frame);
      }

      m_currDlg = new CUiOlpUtilGripReleaseCmdEditor(m_app, caption, selectFrameStr, gripper, frame, precedingPoseName, callback);

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return false;
    }

    private bool EditMacroCommand(string commandStr) {
      string sMacroName = null;
      // Splits on single spaces: fewer than three tokens opens the macro dialog without a preset
      // name.
      string[] seperated = commandStr.Split(" ".ToCharArray());
      if (seperated.Length >= 3) {
        sMacroName = seperated[2];
      }
      m_currDlg = CreateMacroSelectorDialog(sMacroName);
      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    private bool EditCallPathCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxRoboticOperation operation = command.GetObjectElement(1) as ITxRoboticOperation;

      // The busy cursor covers dialog construction only.
      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilRoboticOperationSelector(m_app, C_STR_CALL_PATH, operation, new OlpUtilVoidDelegate(CallPathCallback));
      m_app.RestoreCursor();

      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    private bool EditCallProgCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxRoboticProgram program = command.GetObjectElement(1) as ITxRoboticProgram;

      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilRoboticProgramSelector(m_app, C_STR_CALL_PROG, program, new OlpUtilVoidDelegate(CallProgCallback));
      m_app.RestoreCursor();

      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    private bool EditMoveCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      ITxRoboticLocationOperation location = command.GetObjectElement(1) as ITxRoboticLocationOperation;

      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilLocationSelector(C_STR_MOVE, location, new OlpUtilVoidDelegate(MoveCallback));
      m_app.RestoreCursor();

      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }
    private bool EditTCPTrackerCommand(COlpUtilRoboticCommand command) {
      string[] param = Regex.Split(command.Text, @"\s+");
      if (param.Length < 3)
        return false;

      // The status token is matched case-insensitively against the enum names; an unknown token
      // leaves Disabled.
      string stat = param[2].ToUpperInvariant();
      TxTcpfTrackerStatusType ttcpfStat = TxTcpfTrackerStatusType.Disabled;
      foreach (System.Enum enumVal in System.Enum.GetValues(typeof(TxTcpfTrackerStatusType))) {
        if (enumVal.ToString().ToUpperInvariant() == stat) {
          ttcpfStat = (TxTcpfTrackerStatusType)enumVal;
          break;
        }
      }

      TxColor col = null;
      // Only START and RESUME carry a color, read from a fourth token when there is one, so the
      // dialog gets null otherwise.
      if (ttcpfStat == TxTcpfTrackerStatusType.TX_TCPF_START || ttcpfStat == TxTcpfTrackerStatusType.TX_TCPF_RESUME)
        if (param.Length >= 4)
          col = COlpUtilMisc.RgbStringToColor(param[3].ToUpperInvariant());

      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilNewTCPTrackerCmdEditor(m_app, col, ttcpfStat, new OlpUtilVoidDelegate(TCPTrackerCallback));
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TCP_TRACKER_EMBEDDED_ICON_NAME);
      m_app.RestoreCursor();

      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    /// <summary>
    /// Edit:   Wait  X
    /// where X is the double value to wait
    /// </summary>
    private bool EditWaitTimeCommand(string commandStr) {
      double db = 0;

      // "# WaitTime 2.5" gives 2.5; with no value token the dialog starts at 0.
      string[] seperated = Regex.Split(commandStr, @"\s+");
      if (seperated.Length >= 3) {
				db = COlpUtilMisc.StringToDouble(seperated[2]);
      }

      m_currDlg = new CUiOlpUtilDoubleValueSelector(C_STR_WAIT_TIME, C_STR_WAIT_TIME_PARAM_NAME, db, new OlpUtilVoidDelegate(WaitTimeCallback));
      CUiOlpUtilDoubleValueSelector self = (m_currDlg as CUiOlpUtilDoubleValueSelector);
      self.Min = C_WAIT_TIME_MIN;
      self.Max = C_WAIT_TIME_MAX;
      if (null != m_currDlg) {
        m_currDlg.Show();

        return true;
      }
      return false;
    }

    private bool EditChangeBrushCommand(COlpUtilRoboticCommand command) {
      if (!command.IsComposite) {
        return false;
      }
      // Element 1 of a composite ChangeBrush is the brush name written by ChangeBrushCallback.
      string brushName = command.GetStringElement(1);

      m_currDlg = new CUiOlpUtilChangeBrushCmdEditor(m_app, brushName, new OlpUtilVoidDelegate(ChangeBrushCallback));
      if (null != m_currDlg) {
        m_currDlg.Show();
        COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_CHANGE_BRUSH_EMBEDDED_ICON_NAME);

        return true;
      }
      return false;
    }

    /// <summary>
    /// Edit:   DriveDeviceToValues joint:double
    /// </summary>
    private bool EditDriveDeviceJointsCommand(COlpUtilRoboticCommand command, string commandStr, bool isSynchronizedWithRobot) {
      if (command.IsComposite) {
        ITxDevice device = command.GetObjectElement(1) as ITxDevice;

        List<string> strValues = new List<string>();
        int hasStrElemCount = 0;
        // Elements from 2 on are joint values. String elements are kept as they are; other
        // elements are read as doubles and formatted, and hasStrElemCount counts these non-string
        // elements.
        for (int i = 2; i < command.CompositeCommandElementsCount; i++)
        {
          string valueStrElem = command.GetStringElement(i);
          if (valueStrElem != null)
          {
            strValues.Add(valueStrElem);
          }
          else
          {
            double db = command.GetDoubleElement(i);
            hasStrElemCount++;
            strValues.Add(COlpUtilMisc.DoubleToString(db));
          }
        }

        // The dialog opens only when no element was numeric, or when the numeric count equals the
        // device's driving joint count. For example, with 3 driving joints, 3 numeric elements
        // open it, while 2 numeric and 1 string element return false and fall back to free text.
        if (( hasStrElemCount == 0 ) || ( hasStrElemCount == device.DrivingJoints.Count ))
        {
          m_currDlg = new CUiOlpUtilDriveDeviceToValues(m_app, device, strValues, isSynchronizedWithRobot, new OlpUtilVoidDelegate(DriveDeviceJointsCallback));
        }
        else
        {
          return false;
        }
      }
      else {
        return false;
      }

      if (null != m_currDlg) {
        m_currDlg.Show();
        return true;
      }
      return true;
    }

    /// <summary>
    /// Edit a free text command
    /// </summary>
    private void EditFreeTextCommand(string commandStr) {

      // Fallback editor. Its callback can insert several commands in place of the edited one.
      m_currDlg = new CUiOlpUtilFreeTextCmdEditor(m_app, commandStr, new OlpUtilVoidDelegate(FreeTextCallback));
      if (null != m_currDlg) {
        m_currDlg.Show();
      }
    }
    /// <summary>
    /// Edit:   #OpenFile <INPUT_OUTPUT> <something> <path>
    /// </summary>
    private bool EditOpenFile(string commandStr) {
      // The dialog parses the command text itself, and this method reports the command as handled
      // even when the dialog is not shown.
      m_currDlg = new CUiOlpUtilOpenFileCmdEditor(m_app, new OlpUtilVoidDelegate(OpenFileCallback), commandStr);
      if (null != m_currDlg) {
        m_currDlg.Show();
      }
      return true;
    }

    private bool EditCloseFile(string commandStr) {
      m_currDlg = new CUiOlpUtilCloseFileCmdEditor(m_app, new OlpUtilVoidDelegate(CloseFileCallback), commandStr);
      if (null != m_currDlg) {
        m_currDlg.Show();
      }
      return true;
    }

    private bool EditWriteLine(string commandStr) {
      m_currDlg = new CUiOlpUtilWriteLineInFileCmdEditor(m_app, new OlpUtilVoidDelegate(WriteLineCallback), commandStr);
      if (null != m_currDlg) {
        m_currDlg.Show();
      }
      return true;
    }
    #endregion

    private void AdvanceInsertionCursorOneStep() {
      this.AdvanceInsertionCursor(1);
    }

    /// <summary>
    /// With no selection this does nothing, so inserts keep going after the last row. Moving past
    /// the end clears the selection: with 5 rows, selected row 4 and one step, the index would be
    /// 5, so the next insert goes after the last row.
    /// </summary>
    private void AdvanceInsertionCursor(int iNbSteps) {
      if (m_lbxCommands.SelectedIndex == -1) {
        return;
      }

      int nextSelecteditems = m_lbxCommands.SelectedIndex + iNbSteps;
      if ((nextSelecteditems >= m_lbxCommands.Items.Count) || (nextSelecteditems < 0)) {
        // case the command inserted replaced the selected command (in edit mode)
        // or we try to insert after last command
        nextSelecteditems = -1;  // before-start
      }

      // Clearing first drops a multi-selection. Setting SelectedIndex then raises
      // SelectedIndexChanged, which may add customized peers.
      ClearCurrentSelection();
      m_lbxCommands.SelectedIndex = nextSelecteditems;
    }

    private void ClearCurrentSelection() {
      m_lbxCommands.ClearSelected();
    }

    /// <summary>
    /// Customized commands and derived-class items are rebuilt together, because
    /// InitializeAvailableInstructions clears the menu first.
    /// </summary>
    public void RefreshAddMenu() {
      this.InitializeAvailableInstructions();
      foreach (tOlpUtilCommandMenuItem customizedCommandmenuItem in m_additionalCommands) {
        AddCommand(customizedCommandmenuItem);
      }
    }

    /// <summary>
    /// The menu entry's path is the dialog's title, so a title containing '|' is nested. The item
    /// keeps the dialog id, which OnCustomizedCommandCb reads back from the menu item's Tag.
    /// </summary>
    private void AddCustomizedCommand(string sCommand) {
      Icon commandIcon = null;
      if (null != m_app.RobotSystem.OlpCommandServices) {
        commandIcon = m_app.RobotSystem.OlpCommandServices.GetDialogIcon(sCommand);
      }


      string sTitle = sCommand;
      // If the title cannot be read, the raw dialog id is shown. A missing service method is also
      // reported as a controller and tune mismatch.
      try {
        sTitle = OlpCommandServices_GetDialogTitle(sCommand);
      }
      catch (Exception excep) {
        if (excep is System.MissingMethodException) {
          m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
            m_app.RobotSystem.Controller.Name, excep.Message);
        }
        sTitle = sCommand;
      }

      AddCommand(new tOlpUtilCommandMenuItem(sTitle, new EventHandler(OnCustomizedCommandCb), commandIcon, sCommand));
    }

    private void OlpDownUpChecker_BuildOLPTable(ITxOperation op, TxRoboticCompositeCommand cmd) {
      TxOLPDownUpCheckerForm form1 = new TxOLPDownUpCheckerForm();
      form1.BuildOLPTable(op, cmd, m_app.RobotSystem.TxRobot);
    }

    private void OlpDebugForm_DebugOLPCommand(ITxOperation op, TxRoboticCompositeCommand cmd) {
      TxOLPDebugForm debugForm = new TxOLPDebugForm();
      debugForm.DebugOLPCommand(op, cmd, m_app.RobotSystem.TxRobot);
    }

    /// <summary>
    /// Location lists and seam robotic operations get a read-only editor. The final line makes
    /// Clear depend only on whether the object has commands.
    /// </summary>
    private void EnableDisableUi() {
      if ((m_currObj is COlpUtilLocationList) ||
        ((m_currObj is COlpUtilRoboticOperation) && m_currObj.IsSeam)) {
        m_btnAdd.Enabled = false;
        m_btnClear.Enabled = false;
        m_lblCommands.Enabled = false;
        m_lbxCommands.Enabled = false;
        m_btnUp.Enabled = false;
        m_btnDown.Enabled = false;
      }
      else {
        m_btnAdd.Enabled = true;
        m_btnClear.Enabled = true;
        m_lblCommands.Enabled = true;
        m_lbxCommands.Enabled = true;
        m_btnUp.Enabled = true;
        m_btnDown.Enabled = true;
      }

      m_btnClear.Enabled = m_currObj.HasCommands;
    }

    /// <summary>
    /// Presets the current macro name when there is one. OK is handled by the two-argument
    /// MacroCallback.
    /// </summary>
    private CUiOlpUtilTxForm CreateMacroSelectorDialog(string sCurrMacroName) {
      CUiOlpUtilSingleDataSelector dlg;

      if (sCurrMacroName == null) {
        dlg = new CUiOlpUtilSingleDataSelector(m_app.RobotSystem.AvailableMacros);
      }
      else {
        dlg = new CUiOlpUtilSingleDataSelector(sCurrMacroName, m_app.RobotSystem.AvailableMacros);
      }
      dlg.Text = C_STR_MACRO;
      dlg.LabelText = C_STR_MACRO_PARAM_NAME;
      dlg.OkClick += new CUiOlpUtilSingleDataSelector.OkClickHandler(MacroCallback);

      return dlg;
    }

    private string OlpCommandServices_GetDialogTitle(string sId) {
      if (null != m_app.RobotSystem.OlpCommandServices) {
        return m_app.RobotSystem.OlpCommandServices.GetDialogTitle(sId);
      }
      return sId;
    }

    /// <summary>
    /// Restores the earlier observer flag instead of clearing it, so callers that had already muted
    /// observers stay muted. With bRemoveFromListBox false, the list box rows are left to the
    /// caller.
    /// </summary>
    private void RemoveCommandAt(int idx, bool bRemoveFromListBox) {
      bool bPreviousObserversDisabled = m_bObserversDisabled;
      m_bObserversDisabled = true;   // disable command added/removed observers
      m_currObj.RemoveCommandAt(idx);
      m_bObserversDisabled = bPreviousObserversDisabled;       // re-enable command added/removed observers
      if (bRemoveFromListBox) {
        m_lbxCommands.Items.RemoveAt(idx);
      }
      EnableDisableUi();
    }

    /// <summary>
    /// Linear search by reference. Returns -1 and a null command when the platform command is not
    /// in the current object.
    /// </summary>
    private int GetOlpCommandIndex(TxRoboticCommand oTxCmd, out COlpUtilRoboticCommand olpCmd) {
      int i = 0;
      COlpUtilRoboticCommand[] roboticCommands = m_currObj.RoboticCommands;
      int nNbCommands = roboticCommands.Length;

      for (i = 0; i < nNbCommands; ++i) {
        if (roboticCommands[i].TxCommand == oTxCmd) {
          olpCmd = roboticCommands[i];
          return i;
        }
      }
      olpCmd = null;
      return -1;
    }

    /// <summary>
    /// Closes this editor's dialog and any dialog still open in OlpCommandServices, so at most one
    /// editor stays open.
    /// </summary>
    private void CloseCurrentEditingDialog() {
      if (null != m_currDlg) {
        m_currDlg.Close();
        m_currDlg = null;
      }

      TxOlpCommandServices olpCommandServices = m_app.RobotSystem.OlpCommandServices;
      if (null != olpCommandServices) {
        olpCommandServices.CloseCurrentlyOpenDialog();
      }
    }

    private void RestoreFocus(object sender, FormClosedEventArgs e) {
      this.Focus();
    }

    #endregion // Protected & private functions

    #region Observers

    /// <summary>
    /// Handlers are attached only to a valid robotic operation. Other objects get no live updates.
    /// </summary>
    private void PutObservers() {
      if (m_currObj != null) {
        ITxRoboticOperation operation = m_currObj.TxOperation as ITxRoboticOperation;
        if (operation != null && operation.IsValid()) {
          operation.CommandCreated += new TxRoboticOperation_CommandCreatedEventHandler(OnCommandCreated);
          operation.CommandMoved += new TxRoboticOperation_CommandMovedEventHandler(OnCommandMoved);
          foreach (TxRoboticCommand command in operation.Commands) {
            command.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);
          }
        }
      }
    }

    private void RemoveObservers() {
      if (m_currObj != null) {
        ITxRoboticOperation operation = m_currObj.TxOperation as ITxRoboticOperation;
        if (operation != null && operation.IsValid()) {
          // Each new delegate equals the attached one because both wrap the same method on this
          // instance, so the -= calls detach them.
          operation.CommandCreated -= new TxRoboticOperation_CommandCreatedEventHandler(OnCommandCreated);
          operation.CommandMoved -= new TxRoboticOperation_CommandMovedEventHandler(OnCommandMoved);
          foreach (TxRoboticCommand command in operation.Commands) {
            command.Deleted -= new TxObject_DeletedEventHandler(OnCommandDeleted);
          }
        }
      }
    }

    /// <summary>
    /// Commands created while observers are enabled get a Deleted handler, and the list is rebuilt
    /// from the model.
    /// </summary>
    private void OnCommandCreated(object obj, TxRoboticOperation_CommandCreatedEventArgs arg) {
      if (!m_bObserversDisabled) {
        arg.Command.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);
        DisplayCommands();
      }
    }

    private void OnCommandMoved(object obj, TxRoboticOperation_CommandMovedEventArgs arg) {
      if (!m_bObserversDisabled) {
        DisplayCommands();
      }
    }

    /// <summary>
    /// The Deleted handler of the command is removed before the rebuild. The command is skipped by
    /// reference because it can still be in RoboticCommands.
    /// </summary>
    private void OnCommandDeleted(object obj, TxObject_DeletedEventArgs arg) {
      if (!m_bObserversDisabled) {
        // the deleted command is skipped while refreshing the list
        m_pendingDeletedCommand = obj as TxRoboticCommand;
        m_pendingDeletedCommand.Deleted -= new TxObject_DeletedEventHandler(OnCommandDeleted);
        DisplayCommands();
        m_pendingDeletedCommand = null;
      }
    }

    #endregion // Observers

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilCommandsEditor));
			this.m_lblCommands = new System.Windows.Forms.Label();
			this.m_lbxCommands = new System.Windows.Forms.ListBox();
			this.m_btnClear = new System.Windows.Forms.Button();
			this.m_btnDown = new System.Windows.Forms.Button();
			this.m_btnUp = new System.Windows.Forms.Button();
			this.m_btnAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblCommands
			// 
			resources.ApplyResources(this.m_lblCommands, "m_lblCommands");
			this.m_lblCommands.Name = "m_lblCommands";
			// 
			// m_lbxCommands
			// 
			resources.ApplyResources(this.m_lbxCommands, "m_lbxCommands");
			this.m_lbxCommands.Name = "m_lbxCommands";
			this.m_lbxCommands.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.m_lbxCommands.SelectedIndexChanged += new System.EventHandler(this.m_lbxCommands_SelectedIndexChanged);
			this.m_lbxCommands.DoubleClick += new System.EventHandler(this.m_lbxCommandsDoubleClickCb);
			this.m_lbxCommands.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_lbxCommandsKeyDownCb);
			this.m_lbxCommands.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_lbxCommands_KeyPress);
			// 
			// m_btnClear
			// 
			resources.ApplyResources(this.m_btnClear, "m_btnClear");
			this.m_btnClear.Name = "m_btnClear";
			this.m_btnClear.Click += new System.EventHandler(this.m_btnClearClickCb);
			// 
			// m_btnDown
			// 
			resources.ApplyResources(this.m_btnDown, "m_btnDown");
			this.m_btnDown.Name = "m_btnDown";
			this.m_btnDown.Click += new System.EventHandler(this.m_btnDownCb);
			// 
			// m_btnUp
			// 
			resources.ApplyResources(this.m_btnUp, "m_btnUp");
			this.m_btnUp.Name = "m_btnUp";
			this.m_btnUp.Click += new System.EventHandler(this.m_btnUpClickCb);
			// 
			// m_btnAdd
			// 
			resources.ApplyResources(this.m_btnAdd, "m_btnAdd");
			this.m_btnAdd.Name = "m_btnAdd";
			this.m_btnAdd.Click += new System.EventHandler(this.m_btnAddClickCb);
			// 
			// CCtrlOlpUtilCommandsEditor
			// 
			this.Controls.Add(this.m_lbxCommands);
			this.Controls.Add(this.m_btnAdd);
			this.Controls.Add(this.m_btnDown);
			this.Controls.Add(this.m_btnUp);
			this.Controls.Add(this.m_btnClear);
			this.Controls.Add(this.m_lblCommands);
			resources.ApplyResources(this, "$this");
			this.Name = "CCtrlOlpUtilCommandsEditor";
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		#region Internal Classes

    /// <summary>
    /// A value type, so the copy stored in a ToolStripItem's Tag is boxed and does not change when
    /// other copies do.
    /// </summary>
    public struct tOlpUtilCommandMenuItem {
      // string argument is to constructor to force calling constructor with a path and not a code nor an OLP command
      public tOlpUtilCommandMenuItem(string sPath) {
        m_path = sPath;
        m_callback = null;
        m_icon = null;
        m_sCustomizedDialogId = null;
        m_bEnabled = true;
      }
      public tOlpUtilCommandMenuItem(string sPath, EventHandler cbCallback) {
        m_path = sPath;
        m_callback = cbCallback;
        m_icon = null;
        m_sCustomizedDialogId = null;
        m_bEnabled = true;
      }

      /// <summary>
      /// Looks for the icon first in the calling assembly, so a derived class in another assembly
      /// can use its own resources, then in this assembly. If neither has the resource, the item
      /// has no icon.
      /// </summary>
      public tOlpUtilCommandMenuItem(string sPath, EventHandler cbCallback, string sEmbeddedIconName)
        : this(sPath, cbCallback) {
        System.IO.Stream iconStream = Assembly.GetCallingAssembly().
          GetManifestResourceStream(sEmbeddedIconName);
        if(iconStream == null){
          iconStream = Assembly.GetExecutingAssembly().
            GetManifestResourceStream(sEmbeddedIconName);
        }
        if(iconStream!=null){
          m_icon =new Icon(iconStream);
        }
      }

      public tOlpUtilCommandMenuItem(string sPath, EventHandler cbCallback, Icon icon) :
        this(sPath, cbCallback) {
        m_icon = icon;
      }

      /// <summary>
      /// Used for customized dialogs. The dialog id is what OnCustomizedCommandCb passes to the
      /// service dialog.
      /// </summary>
      internal tOlpUtilCommandMenuItem(string sPath, EventHandler cbCallback, Icon icon, string sCustomizedDialogId) :
        this(sPath, cbCallback, icon) {
        m_sCustomizedDialogId = sCustomizedDialogId;
      }

      public string Path { get { return m_path; } }

      public EventHandler Callback { get { return m_callback; } }

      public Icon Icon { get { return m_icon; } }

      internal string CustomizedDialogId { get { return m_sCustomizedDialogId; } }

      public bool Enabled { get { return m_bEnabled; }
        set { m_bEnabled = value; }
      }

      private string m_path;
      private EventHandler m_callback;
      private Icon m_icon;
      private string m_sCustomizedDialogId;
      private bool m_bEnabled;
    }

		#endregion // Internal classes

		#region Callbacks

    /// <summary>
    /// Each On...ClickCb stores its dialog in m_currDlg, and the matching callback casts m_currDlg
    /// back to that type when OK is pressed.
    /// </summary>
    protected void OnAttachClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilAttachCmdEditor(m_app, new OlpUtilVoidDelegate(AttachCallback), m_currObj);
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_ATTACH_EMBEDDED_ICON_NAME);
    }

    void AttachCallback() {
      CUiOlpUtilAttachCmdEditor dlg = m_currDlg as CUiOlpUtilAttachCmdEditor;
      // Arguments after the prefix become elements 1 and 2 of the composite, which
      // EditAttachCommand reads back.
      this.InsertReplaceCompositeCommand("# Attach ", dlg.AttachedObject, dlg.ToObject);
    }

    protected void OnDetachClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDetachCmdEditor(C_STR_DETACH, m_app.RobotSystem, new OlpUtilVoidDelegate(DetachCallback), m_currObj);
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_DETACH_EMBEDDED_ICON_NAME);
    }

    private void DetachCallback() {
      CUiOlpUtilDetachCmdEditor dlg = m_currDlg as CUiOlpUtilDetachCmdEditor;
      this.InsertReplaceCompositeCommand("# Detach ", dlg.SelectedObject);
    }
 
    private void OnDisconnectClickCb(object sender, System.EventArgs e) {
      m_currDlg = new CUiOlpUtilTxObjectSelector(C_STR_DISCONNECT, new OlpUtilVoidDelegate(DisconnectCallback));
      m_currDlg.Show();
    }

    void DisconnectCallback() {
      CUiOlpUtilTxObjectSelector dlg = m_currDlg as CUiOlpUtilTxObjectSelector;
      this.InsertReplaceCompositeCommand(C_STR_DISCONNECT_PREFIX, dlg.SelectedObject);
    }

    private void OnConnectClickCb(object sender, System.EventArgs e) {
      m_currDlg = new CUiOlpUtilConnectJointDeviceEditor(m_app, new OlpUtilVoidDelegate(ConnectCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Nothing is inserted when the dialog lacks a device or joint, or when its index is -99999.
    /// </summary>
    void ConnectCallback() {
      CUiOlpUtilConnectJointDeviceEditor dlg = m_currDlg as CUiOlpUtilConnectJointDeviceEditor;
      ITxDevice device = dlg.Device;
      TxJoint joint = dlg.Joint;
      int ji = dlg.Index;

      if ((device != null) && (joint != null) && (ji != -99999))
        this.InsertReplaceCompositeCommand(C_STR_CONNECT_PREFIX, device, joint, ji);
    }

    protected void OnTimerOnClickCb(object sender, EventArgs e)
    {
      m_currDlg = new CUiOlpUtilRobotCycleTimerCmdEditor(EnumOlpUtilOnOff.ON, new OlpUtilVoidDelegate(TimerCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TIMER_ON_EMBEDDED_ICON_NAME);
    }

    protected void OnTimerOffClickCb(object sender, EventArgs e)
    {
      m_currDlg = new CUiOlpUtilRobotCycleTimerCmdEditor(EnumOlpUtilOnOff.OFF, new OlpUtilVoidDelegate(TimerCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TIMER_OFF_EMBEDDED_ICON_NAME);
    }

    void TimerCallback()
    {
      CUiOlpUtilRobotCycleTimerCmdEditor dlg = m_currDlg as CUiOlpUtilRobotCycleTimerCmdEditor;
      // The dialog supplies the timer parameters, which follow the prefix as composite elements.
      this.InsertReplaceCompositeCommand(C_STR_TIMER_PREFIX, dlg.TimerCommandParameters);
    }

    protected void OnCycleStartClickCb(object sender, EventArgs e)
    {
      // CycleStart and CycleEnd need no parameters, so no dialog is shown.
      this.InsertReplaceCommand("# CycleStart");
    }

    protected void OnCycleEndClickCb(object sender, EventArgs e)
    {
      this.InsertReplaceCommand("# CycleEnd");
    }

    protected void OnDisplayClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDisplayBlankCmdEditor(this.C_STR_DISPLAY, new OlpUtilVoidDelegate(DisplayCallback), m_currObj);
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_DISPLAY_EMBEDDED_ICON_NAME);
    }

    void DisplayCallback() {
      CUiOlpUtilDisplayBlankCmdEditor dlg = m_currDlg as CUiOlpUtilDisplayBlankCmdEditor;
      this.InsertReplaceCompositeCommand(C_STR_DISPLAY_PREFIX, dlg.SelectedObject);
    }

    protected void OnBlankClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDisplayBlankCmdEditor(this.C_STR_BLANK, new OlpUtilVoidDelegate(BlankCallback), m_currObj);
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, "TxEuOlpUtil.Icons.Blank.ico");
    }

    void BlankCallback() {
      CUiOlpUtilDisplayBlankCmdEditor dlg = m_currDlg as CUiOlpUtilDisplayBlankCmdEditor;
      this.InsertReplaceCompositeCommand(C_STR_BLANK_PREFIX, dlg.SelectedObject);
    }

    protected void OnDriveDeviceClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDeviceAndPoseSelector(m_app, C_STR_DRIVE_DEVICE, C_STR_DRIVE_DEVICE_ACTION, new OlpUtilVoidDelegate(DriveDeviceCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Writes a Destination for the device followed by a Drive to the pose; see
    /// ActionDeviceCallback.
    /// </summary>
    void DriveDeviceCallback() {
      this.ActionDeviceCallback(C_STR_DRIVE_DEVICE_PREFIX);
    }

    protected void OnJumpDeviceClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDeviceAndPoseSelector(m_app, C_STR_JUMP_DEVICE, C_STR_JUMP_DEVICE_ACTION, new OlpUtilVoidDelegate(JumpDeviceCallback));
      m_currDlg.Show();
    }

    void JumpDeviceCallback() {
      this.ActionDeviceCallback(C_STR_JUMP_DEVICE_PREFIX);
    }

    protected void OnDriveDeviceJointsClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDriveDeviceToValues(m_app, new OlpUtilVoidDelegate(DriveDeviceJointsCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Builds the composite arguments by hand: the prefix with Synch or ASynch, the device, then
    /// one "joint:value" string per joint. For example {"j1": 1.5} gives "j1:1.50". In edit mode
    /// the old command directly before the new one is removed, in the same transaction.
    /// </summary>
    void DriveDeviceJointsCallback() {
      CUiOlpUtilDriveDeviceToValues dlg = m_currDlg as CUiOlpUtilDriveDeviceToValues;
      if (null != dlg) {
        int idxToInsertAfter = GetIndexToAddCommandAfter();

        Dictionary<String, double> dKeyValuePairs = dlg.JointValuePairs;
        ITxDevice device = dlg.Device;

        TxApplication.ActiveUndoManager.StartTransaction();
        string strDriveDeviceJointsPrefix = C_STR_DRIVE_DEVICE_JOINTS_PREFIX;
        if (dlg.IsSynchronized)
          strDriveDeviceJointsPrefix += C_STR_SYNCH_WITH_ROBOT;
        else
          strDriveDeviceJointsPrefix += C_STR_A_SYNCH_WITH_ROBOT;

        object[] arrayToInsert = new object[2 + dKeyValuePairs.Count];

        arrayToInsert[0] = strDriveDeviceJointsPrefix;
        arrayToInsert[1] = dlg.Device;

        int idx = 2;
        foreach (string joint in dKeyValuePairs.Keys) {
          arrayToInsert[idx++] = String.Format(C_STR_JOINT_VALUE_PAIR_FMT, joint, dKeyValuePairs[joint]);
        }

        this.InsertCompositeCommandAt(idxToInsertAfter + 1, arrayToInsert);
        if (m_bEditMode) {
          RemoveCommandAt(idxToInsertAfter);
        }
        TxApplication.ActiveUndoManager.EndTransaction();
      }
    }


    protected void OnWaitDeviceClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDeviceAndPoseSelector(m_app, C_STR_WAIT_DEVICE, C_STR_WAIT_DEVICE_ACTION, new OlpUtilVoidDelegate(WaitDeviceCallback));
      m_currDlg.Show();
    }

    void DestinationWaitDeviceCallback() {
      this.DestinationActionDeviceCallback(C_STR_WAIT_DEVICE_PREFIX);
    }

    void DestinationDriveDeviceCallback()
    {
      this.DestinationActionDeviceCallback(C_STR_DRIVE_DEVICE_PREFIX);
    }

    void DestinationJumpDeviceCallback() {
      this.DestinationActionDeviceCallback(C_STR_JUMP_DEVICE_PREFIX);
    }

    /// <summary>
    /// Used when a Destination and its device command are edited as a pair with the Destination row
    /// selected. Example with the pair at rows 3 and 4: new rows go to 5 and 6, removing row 4
    /// leaves the old Destination at 3 and the new pair at 4 and 5, and the old Destination is then
    /// removed, so the new pair sits at 3 and 4.
    /// </summary>
    void DestinationActionDeviceCallback(string sActionPrefix) {
      CUiOlpUtilDeviceAndPoseSelector dlg = m_currDlg as CUiOlpUtilDeviceAndPoseSelector;
      // Adding one skips the device command that follows the selected Destination, so the new pair
      // is inserted after the old pair.
      int idxToInsertAfter = GetIndexToAddCommandAfter()+1;

       TxApplication.ActiveUndoManager.StartTransaction();
       this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_DESTINATION_PREFIX, dlg.Device);
       idxToInsertAfter++;

       this.InsertCommandAt(idxToInsertAfter + 1, sActionPrefix + dlg.PoseName);

      if (m_bEditMode) {
        RemoveCommandAt(idxToInsertAfter - 1);
        COlpUtilRoboticCommand prevCmd = m_currObj.RoboticCommands[idxToInsertAfter - 2];
        if( prevCmd != null && prevCmd.Text != null && prevCmd.Text.StartsWith(C_STR_DESTINATION_PREFIX) )
          RemoveCommandAt(idxToInsertAfter - 2);
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Replaces a single Destination command in place when no device command follows it.
    /// </summary>
    void DestinationCallback() {
      CUiOlpUtilDeviceSelector dlg = m_currDlg as CUiOlpUtilDeviceSelector;
      int idxToInsertAfter = GetIndexToAddCommandAfter();

      TxApplication.ActiveUndoManager.StartTransaction();
      this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_DESTINATION_PREFIX, dlg.Device);

      if (m_bEditMode) {
        RemoveCommandAt(idxToInsertAfter);
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    void WaitDeviceCallback() {
      this.ActionDeviceCallback(C_STR_WAIT_DEVICE_PREFIX);
    }

    /// <summary>
    /// Writes a Destination and the device command after the insertion point. Editing a device
    /// command at row 3 with its Destination at row 2: new rows go to 4 and 5, row 3 is removed,
    /// leaving rows 2, 3 and 4, and the old Destination at row 2 is removed too, so the new pair
    /// sits at 2 and 3.
    /// </summary>
    void ActionDeviceCallback(string sActionDevicePrefix) {
      CUiOlpUtilDeviceAndPoseSelector dlg = m_currDlg as CUiOlpUtilDeviceAndPoseSelector;
      int idxToInsertAfter = GetIndexToAddCommandAfter();
      TxApplication.ActiveUndoManager.StartTransaction();
      this.InsertCompositeCommandAt(idxToInsertAfter+1, C_STR_DESTINATION_PREFIX, dlg.Device);
      idxToInsertAfter++;
      this.InsertCommandAt(idxToInsertAfter+1, sActionDevicePrefix + dlg.PoseName);

      if (m_bEditMode) {
        RemoveCommandAt(idxToInsertAfter - 1);
        // Looks for an old Destination only when one could exist above the removed command.
        if (idxToInsertAfter >= 2) {
          COlpUtilRoboticCommand prevCmd = m_currObj.RoboticCommands[idxToInsertAfter - 2];
          if (prevCmd != null && prevCmd.Text != null && prevCmd.Text.StartsWith(C_STR_DESTINATION_PREFIX))
            RemoveCommandAt(idxToInsertAfter - 2);
        }
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }
    protected void OnSendSignalClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilSendSignalCmdEditor(m_app,new OlpUtilVoidDelegate(SendSignalCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Writes an optional Destination, then the Send, either as a composite with a signal object or
    /// as text with the name and value. idxOffset records whether a Destination was added, so the
    /// edit-mode indices still point at the old commands.
    /// </summary>
    void SendSignalCallback() {
      CUiOlpUtilSendSignalCmdEditor dlg = m_currDlg as CUiOlpUtilSendSignalCmdEditor;
      int idxToInsertAfter = GetIndexToAddCommandAfter();
      int idxOffset = 0;

      TxApplication.ActiveUndoManager.StartTransaction();
      if (dlg.Destination != null) {
        this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_DESTINATION_PREFIX, dlg.Destination);
        idxToInsertAfter++;
        idxOffset = 1;
      }

      string signalName = dlg.SignalName;
      ITxObject signalObj = dlg.SignalObj;

      if (signalObj != null) {
        this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_SEND_SIGNAL_PREFIX, signalObj, dlg.SignalValue);
		  }
      else{
        this.InsertCommandAt(idxToInsertAfter + 1, (C_STR_SEND_SIGNAL_PREFIX + signalName + " " + dlg.SignalValue));
      }

      // The old Send is removed, along with a Destination directly above it. That Destination is
      // dropped even when the dialog gave no new destination.
      if (m_bEditMode) {
        RemoveCommandAt(idxToInsertAfter - idxOffset);
        COlpUtilRoboticCommand prevCmd;
        if (idxToInsertAfter > idxOffset)
          prevCmd = m_currObj.RoboticCommands[idxToInsertAfter - (idxOffset + 1)];
        else
          prevCmd = null;
        if (prevCmd != null && prevCmd.Text != null && prevCmd.Text.StartsWith(C_STR_DESTINATION_PREFIX))
          RemoveCommandAt(idxToInsertAfter - (idxOffset + 1));
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    protected void OnSetSignalClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilSetSignalCmdEditor(m_app, new OlpUtilVoidDelegate(SetSignalCallback));
      m_currDlg.Show();
    }

    void SetSignalCallback() {
      CUiOlpUtilSetSignalCmdEditor dlg = m_currDlg as CUiOlpUtilSetSignalCmdEditor;

      string signalName = dlg.SignalName;
      ITxObject signalObj = dlg.SignalObj;

      if (signalObj != null) {
        // " = " is stored as its own element so that the expression ends up as element 3, where
        // EditSetSignalCommand reads it.
        this.InsertReplaceCompositeCommand(C_STR_SET_SIGNAL_PREFIX, signalObj, " = ", dlg.SignalExpression);
		  }
      else{
        this.InsertReplaceCommand(C_STR_SET_SIGNAL_PREFIX + signalName + " = " + dlg.SignalExpression);
      }
    }

    protected void OnWaitSignalClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilWaitSignalCmdEditor(m_app,new OlpUtilVoidDelegate(WaitSignalCallback));
      m_currDlg.Show();
    }

    void WaitSignalCallback() {
      CUiOlpUtilWaitSignalCmdEditor dlg = m_currDlg as CUiOlpUtilWaitSignalCmdEditor;

      string signalName = dlg.SignalName;
      ITxObject signalObj = dlg.SignalObj;

      if (signalObj != null) {
        this.InsertReplaceCompositeCommand(C_STR_WAIT_SIGNAL_PREFIX, signalObj, dlg.SignalValue);
		  }
      else {
        // Text form "# WaitSignal name value", the form EditWaitSignalCommand parses back.
        this.InsertReplaceCommand(C_STR_WAIT_SIGNAL_PREFIX + signalName + " " + dlg.SignalValue);
      }
    }

    private void OnMountClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilToolAndFrameSelector(m_app, C_STR_MOUNT, new OlpUtilVoidDelegate(MountCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_MOUNT_EMBEDDED_ICON_NAME);
    }

    void MountCallback() {
      CUiOlpUtilToolAndFrameSelector dlg = m_currDlg as CUiOlpUtilToolAndFrameSelector;
      this.InsertReplaceCompositeCommand(C_STR_MOUNT_PREFIX, dlg.Tool, dlg.Frame);
    }

    private void OnUnMountClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilToolAndFrameSelector(m_app, C_STR_UNMOUNT, new OlpUtilVoidDelegate(UnMountCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_UNMOUNT_EMBEDDED_ICON_NAME);
    }

    void UnMountCallback() {
      CUiOlpUtilToolAndFrameSelector dlg = m_currDlg as CUiOlpUtilToolAndFrameSelector;
      this.InsertReplaceCompositeCommand(C_STR_UNMOUNT_PREFIX, dlg.Tool, dlg.Frame);
    }

    private void OnMacroClickCb(object sender, EventArgs e) {
      m_currDlg = CreateMacroSelectorDialog(null);
      m_currDlg.Show();
    }

    void MacroCallback() {
      CUiOlpUtilSingleStringSelector dlg = m_currDlg as CUiOlpUtilSingleStringSelector;
      this.InsertReplaceCommand(C_STR_MACRO_PREFIX + dlg.String);
    }

    /// <summary>
    /// OK handler of the macro selector. Only the macro name is used to write the command.
    /// </summary>
    void MacroCallback(string sTitle, string sName) {
      CUiOlpUtilSingleDataSelector dlg = m_currDlg as CUiOlpUtilSingleDataSelector;
      this.InsertReplaceCommand(C_STR_MACRO_PREFIX + sName);
    }

    private void OnCallPathClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();

      m_currDlg = new CUiOlpUtilRoboticOperationSelector(m_app, C_STR_CALL_PATH, new OlpUtilVoidDelegate(CallPathCallback));
      m_currDlg.Show();

      m_app.RestoreCursor();
    }

    void CallPathCallback() {
      CUiOlpUtilRoboticOperationSelector dlg = m_currDlg as CUiOlpUtilRoboticOperationSelector;
      this.InsertReplaceCompositeCommand("# CallPath ", dlg.Operation);
    }

    private void OnCallProgClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();

      m_currDlg = new CUiOlpUtilRoboticProgramSelector(m_app, C_STR_CALL_PROG, new OlpUtilVoidDelegate(CallProgCallback));
      m_currDlg.Show();

      m_app.RestoreCursor();
    }

    void CallProgCallback() {
      CUiOlpUtilRoboticProgramSelector dlg = m_currDlg as CUiOlpUtilRoboticProgramSelector;
      this.InsertReplaceCompositeCommand(C_STR_CALL_PROG_PREFIX, dlg.Program);
    }

    private void OnMoveClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();

      m_currDlg = new CUiOlpUtilLocationSelector(C_STR_MOVE, new OlpUtilVoidDelegate(MoveCallback));
      m_currDlg.Show();

      m_app.RestoreCursor();
    }

    void MoveCallback() {
      CUiOlpUtilLocationSelector dlg = m_currDlg as CUiOlpUtilLocationSelector;
      this.InsertReplaceCompositeCommand(C_STR_MOVE_PREFIX, dlg.SelectedObject);
    }


    protected void OnWaitTimeClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilDoubleValueSelector(C_STR_WAIT_TIME, C_STR_WAIT_TIME_PARAM_NAME, new OlpUtilVoidDelegate(WaitTimeCallback));
      CUiOlpUtilDoubleValueSelector self = (m_currDlg as CUiOlpUtilDoubleValueSelector);
      self.Min = C_WAIT_TIME_MIN;
      self.Max = C_WAIT_TIME_MAX;
      m_currDlg.Show();
    }

    void WaitTimeCallback() {
      CUiOlpUtilDoubleValueSelector dlg = m_currDlg as CUiOlpUtilDoubleValueSelector;
      // The "g" format writes the value as the shortest general number, such as "2.5", which
      // EditWaitTimeCommand parses back.
      this.InsertReplaceCommand(C_STR_WAIT_TIME_PREFIX + COlpUtilMisc.DoubleToString(dlg.Value, "g"));
    }

    private void OnGripClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilGripReleaseCmdEditor(m_app, C_STR_GRIP, C_STR_GRIP_SELECT_FRAME, new OlpUtilVoidDelegate(GripCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// With drive-to-pose, four transfer commands go before the Grip. In edit mode the old Grip is
    /// removed, and so are the four commands directly before it if they match the transfer pattern.
    /// Example with the old Grip at row 7 and its transfers at rows 3 to 6: new rows go to 8 to 12,
    /// removing row 7 and then rows 6 to 3 leaves the new block at rows 3 to 7.
    /// </summary>
    void GripCallback() {
      CUiOlpUtilGripReleaseCmdEditor dlg = m_currDlg as CUiOlpUtilGripReleaseCmdEditor;
      int idxToInsertAfter = GetIndexToAddCommandAfter();
      int prevIdxToInsertAfter = idxToInsertAfter;
      TxApplication.ActiveUndoManager.StartTransaction();
      if (dlg.WithDriveToPose) {
        this.InsertDriveAndWaitDeviceCommandsAt(ref idxToInsertAfter, dlg.Gripper, dlg.PoseName);
      }

      this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_GRIP_PREFIX, dlg.Frame);

      if (m_bEditMode) {
        // The removals use the original index, which still points at the old Grip because
        // everything new was inserted after it.
        RemoveCommandAt(prevIdxToInsertAfter);
        RemovePreviousDriveAndWaitDeviceCommandsAt(prevIdxToInsertAfter);
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    private void OnReleaseClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilGripReleaseCmdEditor(m_app, C_STR_RELEASE, C_STR_RELEASE_SELECT_FRAME, new OlpUtilVoidDelegate(ReleaseCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Mirrors GripCallback with the Release prefix, including removal of the old transfer commands
    /// in edit mode.
    /// </summary>
    void ReleaseCallback() {
      CUiOlpUtilGripReleaseCmdEditor dlg = m_currDlg as CUiOlpUtilGripReleaseCmdEditor;
      int idxToInsertAfter = GetIndexToAddCommandAfter();
      int prevIdxToInsertAfter = idxToInsertAfter;
      TxApplication.ActiveUndoManager.StartTransaction();
      if (dlg.WithDriveToPose) {
        this.InsertDriveAndWaitDeviceCommandsAt(ref idxToInsertAfter, dlg.Gripper, dlg.PoseName);
      }

      this.InsertCompositeCommandAt(idxToInsertAfter + 1, C_STR_RELEASE_PREFIX, dlg.Frame);

      if (m_bEditMode) {
        RemoveCommandAt(prevIdxToInsertAfter);
        RemovePreviousDriveAndWaitDeviceCommandsAt(prevIdxToInsertAfter);
      }
      TxApplication.ActiveUndoManager.EndTransaction();
    }

		private void OnWeldClickCb(object sender, EventArgs e)
		{
			this.InsertReplaceCommand(C_STR_WELD_PREFIX);
		}

    private void OnGunToStateClickCb(object sender, System.EventArgs e)
    {
      this.InsertReplaceCommand(C_STR_GUN_TO_STATE_PREFIX);
    }
		private void OnTCPTrackerClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilNewTCPTrackerCmdEditor(m_app, new OlpUtilVoidDelegate(TCPTrackerCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_TCP_TRACKER_EMBEDDED_ICON_NAME);
      m_app.RestoreCursor();
    }

		/// <summary>
		/// Writes "# TCPTracker " followed by the status name in upper case, plus " " and the color
		/// for START and RESUME. EditTCPTrackerCommand parses exactly this form.
		/// </summary>
		void TCPTrackerCallback() {
			string sCmd = C_STR_TCP_TRACKER_PREFIX;
      CUiOlpUtilNewTCPTrackerCmdEditor dlg = m_currDlg as CUiOlpUtilNewTCPTrackerCmdEditor;
      sCmd += dlg.Status.ToString().ToUpperInvariant();
      if (dlg.Status == TxTcpfTrackerStatusType.TX_TCPF_START || dlg.Status == TxTcpfTrackerStatusType.TX_TCPF_RESUME)
        sCmd += " " + COlpUtilMisc.ColorToRgbString(dlg.Color);
      this.InsertReplaceCommand(sCmd);
		}

    private void OnOpenPaintGunClickCb(object sender, EventArgs e)
    {
      this.InsertReplaceCommand(C_STR_OPEN_PAINT_GUN_PREFIX);
    }

    private void OnClosePaintGunClickCb(object sender, EventArgs e)
    {
      this.InsertReplaceCommand(C_STR_CLOSE_PAINT_GUN_PREFIX);
    }
    private void OnChangeBrushClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();
      m_currDlg = new CUiOlpUtilChangeBrushCmdEditor(m_app, new OlpUtilVoidDelegate(ChangeBrushCallback));
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_CHANGE_BRUSH_EMBEDDED_ICON_NAME);
      m_app.RestoreCursor();
    }

    private void ChangeBrushCallback() {
      CUiOlpUtilChangeBrushCmdEditor dlg = m_currDlg as CUiOlpUtilChangeBrushCmdEditor;
      if (dlg != null) {
        this.InsertReplaceCompositeCommand(C_STR_CHANGE_BRUSH_PREFIX, dlg.BrushName);
      }
    }

    protected void OnOpenFileClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilOpenFileCmdEditor(m_app, new OlpUtilVoidDelegate(OpenFileCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Text form "# OpenFile mode handle path", joined with single spaces.
    /// </summary>
    void OpenFileCallback() {
      CUiOlpUtilOpenFileCmdEditor dlg = m_currDlg as CUiOlpUtilOpenFileCmdEditor;
      TxApplication.ActiveUndoManager.StartTransaction();
      this.InsertReplaceCommand(C_STR_OPEN_FILE_PREFIX + " " + dlg.FileMode + " " + dlg.FileHandle + " " + dlg.FilePath);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    protected void OnCloseFileClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilCloseFileCmdEditor(m_app, new OlpUtilVoidDelegate(CloseFileCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Text form "# CloseFile handle".
    /// </summary>
    void CloseFileCallback() {
      CUiOlpUtilCloseFileCmdEditor dlg = m_currDlg as CUiOlpUtilCloseFileCmdEditor;
      TxApplication.ActiveUndoManager.StartTransaction();
      this.InsertReplaceCommand(C_STR_CLOSE_FILE_PREFIX + " " + dlg.FileHandle);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    protected void OnWriteLineClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilWriteLineInFileCmdEditor(m_app, new OlpUtilVoidDelegate(WriteLineCallback));
      m_currDlg.Show();
    }

    /// <summary>
    /// Text form "# WriteLine handle expression".
    /// </summary>
    void WriteLineCallback() {
      CUiOlpUtilWriteLineInFileCmdEditor dlg = m_currDlg as CUiOlpUtilWriteLineInFileCmdEditor;
      TxApplication.ActiveUndoManager.StartTransaction();
      this.InsertReplaceCommand(C_STR_WRITE_LINE_PREFIX + " " + dlg.FileHandle + " " + dlg.Expression);
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Focus returns to this control when the dialog closes, however it is closed.
    /// </summary>
    private void OnFreeTextClickCb(object sender, EventArgs e) {
      m_currDlg = new CUiOlpUtilFreeTextCmdEditor(m_app, new OlpUtilVoidDelegate(FreeTextCallback));
      m_currDlg.Show();
      // set the focus to the calling CCtrl after closing the dialog
      m_currDlg.FormClosed += new FormClosedEventHandler(RestoreFocus);
    }

    /// <summary>
    /// Inserts each non-empty line of the dialog as its own command, from the insertion point on,
    /// keeping the order. Example: lines "a", "", "b", "" with insertion after row 4 insert "a" at
    /// 5 and "b" at 6 and select row 6. In edit mode row 4 is removed, so the selection lands on
    /// row 5, which is "b".
    /// </summary>
    void FreeTextCallback() {
      CUiOlpUtilFreeTextCmdEditor dlg = m_currDlg as CUiOlpUtilFreeTextCmdEditor;
      int idxToInsertAfter = GetIndexToAddCommandAfter();
      int nNbInsertedCommands = idxToInsertAfter + 1;

      TxApplication.ActiveUndoManager.StartTransaction();

      string[] strCommands = dlg.CommandLines;
      int nNbInsertionCmdToInsert = dlg.CommandLines.Length;

      SuspendLayout();
      m_bObserversDisabled = true;   // disable command added/removed observers

      int m_last;
      // Finds the last non-empty line. Trailing empty lines are dropped, so m_last is 3 for "a",
      // "", "b", "".
      for (m_last = nNbInsertionCmdToInsert; (m_last > 0) && (strCommands[m_last - 1].Length == 0); m_last--) {
        ;
      }
      // Traverser callbacks are switched off while lines are inserted and back on just before the
      // last one. The line at m_last - 1 is non-empty, so they are always switched on again.
      if (m_last > 0) {
        // suspend internal update until the last command is inserted
        m_app.RobotSystem.TraverserCallbacksEnabled = false;
      }
      int nNbInsertionCmdActuallyInserted = 0;
      for (int i = 0; i < m_last; ++i) {
        if (strCommands[i].Length != 0) {
          if (i == m_last - 1) {
            m_app.RobotSystem.TraverserCallbacksEnabled = true;
          }
          ((IOlpUtilObjectWithCommands)m_currObj).InsertCommandAt(nNbInsertionCmdActuallyInserted + nNbInsertedCommands, strCommands[i]).TxCommand.Deleted +=
            new TxObject_DeletedEventHandler(OnCommandDeleted);
          m_lbxCommands.Items.Insert(nNbInsertionCmdActuallyInserted + nNbInsertedCommands, strCommands[i]);
          ++nNbInsertionCmdActuallyInserted;
        }
      }
      nNbInsertionCmdToInsert = nNbInsertionCmdActuallyInserted;

      if (m_bEditMode) {
        RemoveCommandAt(idxToInsertAfter);
        idxToInsertAfter--;
      }

      m_bObserversDisabled = false; // re-enable command added/removed observers

      ResumeLayout();

      ClearCurrentSelection();
      // Selects the last inserted row, so the next insert goes after the pasted block.
      m_lbxCommands.SelectedIndex = idxToInsertAfter + nNbInsertionCmdToInsert;

      EnableDisableUi();

      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Receives the commands produced by a customized dialog. It optionally filters them, finds the
    /// old group (in edit mode) or a fresh id, inserts the new commands after the old group or the
    /// insertion point, removes the old group from the model, and then refreshes the list and the
    /// selection.
    /// </summary>
    void OnCustomizedCommandOKClickCb(object sender, TxOlpCommandServices_CompositeCommandChangedEventArgs e) {
      //a command has been modified by the user - update the ui
      if (null != e.CompositeCommand) {
        m_app.SetBusyCursor();
        SuspendLayout();

        m_lbxCommands.BeginUpdate();
        m_bObserversDisabled = true;   // disable command added/removed observers

        // A creation data in which a filter hook reported a change is rebuilt from its elements,
        // keeping its original name.
        for (int nParametrizationIdx = 0; nParametrizationIdx < e.CompositeCommand.Length; ++nParametrizationIdx) {
          ArrayList commandElements = e.CompositeCommand[nParametrizationIdx].Elements;
          string sCommandName = e.CompositeCommand[nParametrizationIdx].Name;
          bool bFilteredDataFound = false;
          for (int i = 0; i < commandElements.Count; ++i) {
            if (FilterCustomizedCommandCreationData(commandElements[i] as TxRoboticCompositeCommandElement)) {
              bFilteredDataFound = true;
            }
          }
          if (bFilteredDataFound) {
            e.CompositeCommand[nParametrizationIdx] = new TxRoboticCompositeCommandCreationData(commandElements);
            e.CompositeCommand[nParametrizationIdx].Name = sCommandName;
          }
        }

        string sPreviousId = null;
        int nFirstCommandToRemoveIdx = -1;
        int nLastCommandToRemoveIdx = -1;

        ////////// TRANSACTION START - this code refreshes the ui, don't undo it //////////
        TxApplication.ActiveUndoManager.StartTransaction();

        // Internal updates are suspended only while a simulation is not reset. They are resumed in
        // the matching branch further down.
        if (!TxApplication.ActiveDocument.SimulationPlayer.IsSimulationReset()) {
          // suspend internal update
          m_app.RobotSystem.TraverserCallbacksEnabled = false;
        }

        //old command removal preparation work (collect the commands that need to be deleted)
        if (m_bEditMode) {
          int idx = 0;
          sPreviousId = m_oEditRoboticCommand.CustomizedCommandId;
          // Finds the first contiguous run of commands with the edited group's id. The scan stops
          // at the first non-matching command after the run. For example, a group at rows 3 to 5
          // gives first 3 and last 5.
          for (idx = 0; idx < m_currObj.RoboticCommands.Length; ++idx) {
            COlpUtilRoboticCommand cmd = m_currObj.RoboticCommands[idx];
            if (cmd.IsCustomizedCommand && cmd.CustomizedCommandId == sPreviousId) {
              if (nFirstCommandToRemoveIdx == -1)
                nFirstCommandToRemoveIdx = idx;
              nLastCommandToRemoveIdx = idx;
            }
            else {
              if (nLastCommandToRemoveIdx >= 0)
                break;
            }
          }
          // When no command with the id is found, last stays -1, the removal loop below does
          // nothing and the new commands go in at row 0.
          if (nFirstCommandToRemoveIdx < 0)
            nFirstCommandToRemoveIdx = 0;
        }
        else {
          // nothing to do - as we are inserting and not editing
          nLastCommandToRemoveIdx = GetIndexToAddCommandAfter();
          // New commands get a fresh group id. In edit mode they reuse the old id, so they take
          // the old group's place as one group.
          sPreviousId = Guid.NewGuid().ToString();
        }

        //Add new commands

        //index of new command insertion
        int idxAdd = nLastCommandToRemoveIdx + 1;

        foreach (TxRoboticCompositeCommandCreationData txRoboCompositeCommand in e.CompositeCommand) {
          // Every command is stamped with the dialog that made it and with the group id, which
          // selection, moving and editing use to treat the group as a unit.
          COlpUtilRoboticCommand commandOLP = this.m_currObj.InsertCustomizedCommandAt(idxAdd, txRoboCompositeCommand.Name, txRoboCompositeCommand);
          commandOLP.CustomizedCommandDialogName = m_sCurrentCustomizedDialogCommand;
          commandOLP.CustomizedCommandId = sPreviousId;

          string commandStr = commandOLP.Text;
          if (commandStr == null) {
            commandStr = commandOLP.GetInvalidPartialText(true);
          }

          m_lbxCommands.Items.Insert(idxAdd++, commandStr);

          commandOLP.TxCommand.Deleted += new TxObject_DeletedEventHandler(OnCommandDeleted);
        }
        AdvanceInsertionCursor(e.CompositeCommand.Length);

        //old command removal work (done according to the deletion preparations work collected earlier)
        if (m_bEditMode) {
          // Removes the old group from its last row down to its first. The new commands sit after
          // it, so these indices are still correct. List box rows are left alone and rebuilt
          // below.
          for (int idx = nLastCommandToRemoveIdx; idx >= nFirstCommandToRemoveIdx; --idx) {
            RemoveCommandAt(idx, false);
          }
        }

        int idxSelected = m_lbxCommands.SelectedIndex;

        m_bObserversDisabled = false; // re-enable command added/removed observers

        // only in case of running in a simulation make that the internal representation will adapt
        // to the changes made in the dialog i.e. behave as if it is not
        if (!TxApplication.ActiveDocument.SimulationPlayer.IsSimulationReset()) {
          //temporarily add a dummy command to force update
          COlpUtilRoboticCommand newCommand = ((IOlpUtilObjectWithCommands)m_currObj).AppendCommand("a");
          // resume update
          m_app.RobotSystem.TraverserCallbacksEnabled = true;
          this.m_currObj.RemoveCommand(newCommand.TxCommand);
        }
        else {
          //refresh the list (the alternative option done above is more efficient)
          DisplayCommands();
        }

        //highlight the last command again
        m_lbxCommands.SelectedIndex = Math.Min(idxSelected, m_lbxCommands.Items.Count - 1);

        // Get ready for next time
        m_sCurrentCustomizedDialogCommand = null;
        EnableDisableUi();

        ////////// TRANSACTION END - this code refreshes the ui, don't undo it //////////
        TxApplication.ActiveUndoManager.EndTransaction();

        m_lbxCommands.EndUpdate();
        ResumeLayout();
        m_app.RestoreCursor();
      }
    }

    /// <summary>
    /// Reads the dialog id from the Tag of the clicked item and opens the service dialog to create
    /// a new customized command. The type checks are exact, so a subclass of ToolStripMenuItem
    /// would not match. Without an id nothing happens.
    /// </summary>
    void OnCustomizedCommandCb(object sender, System.EventArgs e) {
      m_sCurrentCustomizedDialogCommand = null;

      // add a button to run customized command dialog
      if (sender.GetType() == typeof(ToolStripMenuItem)) {
        tOlpUtilCommandMenuItem mi = (tOlpUtilCommandMenuItem)((ToolStripMenuItem)sender).Tag;
        m_sCurrentCustomizedDialogCommand = mi.CustomizedDialogId;
      }

      if (sender.GetType() == typeof(ContextMenuStrip)) {
        tOlpUtilCommandMenuItem cm = (tOlpUtilCommandMenuItem)((ContextMenuStrip)sender).Tag;
        m_sCurrentCustomizedDialogCommand = cm.CustomizedDialogId;
      }

      if (null == m_sCurrentCustomizedDialogCommand || String.Empty == m_sCurrentCustomizedDialogCommand) {
        return;
      }

      // show the customized command dialog
      try {
        this.OlpCommandServicesShowDialog(m_sCurrentCustomizedDialogCommand, m_currObj);
      }
      catch (System.MissingMethodException excep2) {
        m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
          m_app.RobotSystem.Controller.Name, excep2.Message);
      }
      catch { //download and upload controls may run in another instance of tecnomatix in other threads and accordingly must fail with an empty catch
      }
    }

    /// <summary>
    /// Delete, Ctrl+C, Ctrl+X and Ctrl+V are handled here. Any other key clears the flag so its
    /// KeyPress goes through.
    /// </summary>
    void m_lbxCommandsKeyDownCb(object sender, System.Windows.Forms.KeyEventArgs e) {
      // the only key we actually check is "Delete", but let's first make sure we don't get any other key
      m_bSkipLbxCommandsKeyPress = true;
      if (e.KeyCode == Keys.Delete) {// Delete
        if (m_lbxCommands.SelectedIndices.Count > 0) {
          DeleteSelectedCommands(true);
        }
      }
      else {
        if (e.Control && e.KeyCode == Keys.C) {//Cntrl+C
          CopySelectedCommandsToClipboard();
        }
        else {
          if (e.Control == true && e.KeyCode == Keys.X) {//Cntrl+X
            CutSelectedCommandsToClipboard();
          }
          else {
            if (e.Control == true && e.KeyCode == Keys.V) {//Cntrl+V
              PasteClipboard();
            }
            else {
              m_bSkipLbxCommandsKeyPress = false;
            }
          }
        }
      }
    }

    private void m_lbxCommands_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
      if (m_bSkipLbxCommandsKeyPress) {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Extends the selection so that selecting one member of a customized group selects every row
    /// with the same group id. The map from row to id is rebuilt on each call from the model.
    /// </summary>
    private void m_lbxCommands_SelectedIndexChanged(object sender, EventArgs e) {
      if (m_tempSelectedIndexChanged) {
        return;
      }

      m_tempSelectedIndexChanged = true;

      // a selected customized command selects all of its peers
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      HybridDictionary customizedCommandsCommandslbxIndexIdTranslationTable = new HybridDictionary();
      for (int i = 0; i < m_lbxCommands.Items.Count; ++i) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, i);
        if (command != null && command.IsCustomizedCommand) {
          customizedCommandsCommandslbxIndexIdTranslationTable.Add(i, command.CustomizedCommandId);
        }
      }

      for (int i = 0; i < m_lbxCommands.Items.Count; ++i) {
        if (m_lbxCommands.SelectedIndices.Contains(i) && customizedCommandsCommandslbxIndexIdTranslationTable.Contains(i)) {
          string sCmdId = customizedCommandsCommandslbxIndexIdTranslationTable[i] as string;
          if (sCmdId != null) {
            foreach (DictionaryEntry entry in customizedCommandsCommandslbxIndexIdTranslationTable) {
              if (entry.Value as string == sCmdId) {
                // The key is a boxed int row index, converted back through its string form.
                int nPeerIdx = COlpUtilMisc.StringToInt(entry.Key.ToString());
                if (!m_lbxCommands.SelectedIndices.Contains(nPeerIdx)) {
                  m_lbxCommands.SelectedIndices.Add(nPeerIdx);
                }
              }
            }
          }
        }
      }

      m_tempSelectedIndexChanged = false;
    }

    /// <summary>
    /// Moves each selected command up by one row, or, if the row above belongs to a customized
    /// group, up past that whole group. For example, a command at row 5 below a group at rows 2 to
    /// 4 swaps three times and lands at row 2. The list box, the model and the local copy are
    /// swapped together so later lookups stay correct.
    /// </summary>
    private void m_btnUpClickCb(object sender, EventArgs e) {
      if (m_lbxCommands.SelectedIndices.Count < 1) {
        return;
      }


      m_tempSelectedIndexChanged = true;
      TxApplication.ActiveUndoManager.StartTransaction();

      // to be used for customized commands
      HybridDictionary customizedCommandsCommandslbxIndexIdTranslationTable = new HybridDictionary();

      //for each selected command (0 is checked to avoid exception)
      COlpUtilRoboticCommand crcommand = null;
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      for (int i = 0; i < m_lbxCommands.SelectedIndices.Count; ++i) {
        customizedCommandsCommandslbxIndexIdTranslationTable.Clear();

        // index of selected command to move up
        for (int j = 0; j < m_lbxCommands.Items.Count; ++j) {
          crcommand = GetCommandAt(allCommands, j);
          if (crcommand != null && crcommand.IsCustomizedCommand) {
            customizedCommandsCommandslbxIndexIdTranslationTable.Add(j, crcommand.CustomizedCommandId);
          }
        }

        int idx = m_lbxCommands.SelectedIndices[i];

        // A selected command already at row 0 ends the loop, so the remaining selected commands
        // are not moved either.
        if (idx < 1 || idx >= m_lbxCommands.Items.Count) {
          break;
        }

        m_bObserversDisabled = true;   // disable command added/removed observers

        //check what the length of the 'block' is
        int nBlockLen = 1;
        crcommand = GetCommandAt(allCommands, idx - 1);
        if (crcommand != null && crcommand.IsCustomizedCommand && customizedCommandsCommandslbxIndexIdTranslationTable[idx - 1] != null) {
          string customizedCommandIdToMove = customizedCommandsCommandslbxIndexIdTranslationTable[idx - 1].ToString();
          // Counts rows with the same id going upward and stops at the first customized row with
          // another id.
          for (int j = idx - 2; j >= 0; --j) {
            if (customizedCommandsCommandslbxIndexIdTranslationTable.Contains(j)) {
              if (customizedCommandsCommandslbxIndexIdTranslationTable[j] != null &&
                customizedCommandsCommandslbxIndexIdTranslationTable[j].ToString() == customizedCommandIdToMove) {
                nBlockLen += 1;
              }
              else {
                break;
              }
            }
          }
        }

        //move it up (until it has moved all of its peers)
        int temp_idx = idx;
        for (int nPeerIdx = nBlockLen; nPeerIdx != 0; --nPeerIdx) {
          m_currObj.MoveCommandUp(temp_idx);
          object lastSelectedItem = m_lbxCommands.Items[temp_idx - 1];
          m_lbxCommands.Items[temp_idx - 1] = m_lbxCommands.Items[temp_idx];
          m_lbxCommands.Items[temp_idx] = lastSelectedItem;

          COlpUtilRoboticCommand crc = allCommands[temp_idx - 1];
          allCommands[temp_idx - 1] = allCommands[temp_idx];
          allCommands[temp_idx] = crc;

          temp_idx -= 1;
        }

        m_bObserversDisabled = false; // re-enable command added/removed observers

        // The selection follows the moved command. The guard flag keeps this from re-adding its
        // group peers.
        m_lbxCommands.SetSelected(idx, false);
        m_lbxCommands.SetSelected(idx - nBlockLen, true);
      }
      TxApplication.ActiveUndoManager.EndTransaction();

      m_tempSelectedIndexChanged = false;
    }

    /// <summary>
    /// Mirror of m_btnUpClickCb. Selected rows are handled from the bottom up, so moving one does
    /// not shift those still to be moved, and a command jumps past a whole customized group below
    /// it.
    /// </summary>
    private void m_btnDownCb(object sender, EventArgs e) {
      if (m_lbxCommands.SelectedIndices.Count < 1) {
        return;
      }

      m_tempSelectedIndexChanged = true;
      TxApplication.ActiveUndoManager.StartTransaction();

      // to be used for customized commands
      HybridDictionary customizedCommandsCommandslbxIndexIdTranslationTable = new HybridDictionary();
      COlpUtilRoboticCommand crcommand = null;
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;

      //for each selected command (in a backwards order to save position questions)
      for (int i = m_lbxCommands.SelectedIndices.Count - 1; i >= 0; --i) {
        customizedCommandsCommandslbxIndexIdTranslationTable.Clear();

        //index of selected command to move down
        for (int j = 0; j < m_lbxCommands.Items.Count; ++j) {
          crcommand = GetCommandAt(allCommands, j);
          if (crcommand != null && crcommand.IsCustomizedCommand) {
            customizedCommandsCommandslbxIndexIdTranslationTable.Add(j, crcommand.CustomizedCommandId);
          }
        }

        int idx = m_lbxCommands.SelectedIndices[i];

        // The last row cannot move down, and reaching it ends the loop.
        if (idx < 0 || idx >= m_lbxCommands.Items.Count - 1) {
          break;
        }

        m_bObserversDisabled = true;   // disable command added/removed observers

        //check what the length of the 'block' is
        int nBlockLen = 1;
        crcommand = GetCommandAt(allCommands, idx + 1);
        if (crcommand != null && crcommand.IsCustomizedCommand && customizedCommandsCommandslbxIndexIdTranslationTable[idx + 1] != null) {
          string customizedCommandIdToMove = customizedCommandsCommandslbxIndexIdTranslationTable[idx + 1].ToString();
          for (int j = idx + 2; j < m_lbxCommands.Items.Count; ++j) {
            if (customizedCommandsCommandslbxIndexIdTranslationTable.Contains(j)) {
              if (customizedCommandsCommandslbxIndexIdTranslationTable[j] != null &&
                customizedCommandsCommandslbxIndexIdTranslationTable[j].ToString() == customizedCommandIdToMove) {
                nBlockLen += 1;
              }
              else {
                break;
              }
            }
          }
        }

        //move it down (until it has moved all of its peers)
        int temp_idx = idx;
        for (int nPeerIdx = nBlockLen; nPeerIdx != 0; --nPeerIdx) {
          m_currObj.MoveCommandDown(temp_idx);

          object lastSelectedItem = m_lbxCommands.Items[temp_idx + 1];
          m_lbxCommands.Items[temp_idx + 1] = m_lbxCommands.Items[temp_idx];
          m_lbxCommands.Items[temp_idx] = lastSelectedItem;

          COlpUtilRoboticCommand crc = allCommands[temp_idx + 1];
          allCommands[temp_idx + 1] = allCommands[temp_idx];
          allCommands[temp_idx] = crc;

          temp_idx += 1;
        }

        m_bObserversDisabled = false; // re-enable command added/removed observers

        m_lbxCommands.SetSelected(idx, false);
        m_lbxCommands.SetSelected(idx + nBlockLen, true);
      }
      TxApplication.ActiveUndoManager.EndTransaction();

      m_tempSelectedIndexChanged = false;
    }

    /// <summary>
    /// Clears the list box and then the model with observers muted, so no rebuild runs in between.
    /// The button is enabled again only if the model still has commands.
    /// </summary>
    private void m_btnClearClickCb(object sender, EventArgs e) {
      m_app.SetBusyCursor();

      TxApplication.ActiveUndoManager.StartTransaction();
      this.ClearCommands();
      m_bObserversDisabled = true;   // disable command added/removed observers
      m_currObj.ClearCommands();
      m_bObserversDisabled = false;  // re-enable command added/removed observers
      EnableDisableUi();
      TxApplication.ActiveUndoManager.EndTransaction();

      m_app.RestoreCursor();
    }

    private void m_btnAddClickCb(object sender, EventArgs e) {
      ContextMenuStrip cmn = this.GetAddMenu();
      // Opens the rebuilt Add menu at the button's top-left corner. GetAddMenu has already cleared
      // edit mode.
      cmn.Show(m_btnAdd, new Point(0, 0));
    }

    /// <summary>
    /// Sets edit mode before opening a dialog, so its OK callback replaces the command. A
    /// customized command opens its service dialog; if that returns false, the command is edited as
    /// a standard one.
    /// </summary>
    private void m_lbxCommandsDoubleClickCb(object sender, EventArgs e) {
      this.CloseCurrentEditingDialog();

      int idx = m_lbxCommands.SelectedIndex;
      COlpUtilRoboticCommand[] roboticCommands = m_currObj.RoboticCommands;
      if (idx >= 0) {
        COlpUtilRoboticCommand command = GetCommandAt(roboticCommands, idx);
        if (command != null) {
          m_bEditMode = true;
          if (command.IsCustomizedCommand && EditCustomizedCommand(command, idx)) {
            return;
          }
          EditCommand(command, idx);
        }
      }
    }

    // Context menu related
    private void OnCommandsListContextMenuCut(Object obj, EventArgs args) {
      CutSelectedCommandsToClipboard();
    }

    private void OnCommandsListContextMenuCopy(Object obj, EventArgs args) {
      CopySelectedCommandsToClipboard();
    }

    private void OnCommandsListContextMenuPaste(Object obj, EventArgs args) {
      PasteClipboard();
    }

    private void OnCommandsListContextMenuDelete(Object obj, EventArgs args) {
      DeleteSelectedCommands(true);
    }

    /// <summary>
    /// Lists each selected command with its 1-based row number and text. A customized command also
    /// shows its simulation lines, its data-download lines for each connected data type and its
    /// download lines; any other command gets the regular-command note.
    /// </summary>
    private void OnCommandsListContextMenuShowLayers(Object obj, EventArgs args) {
      string sTitle = CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_TITLE;

      // show menu of layers
      string sLayerMsg = String.Empty;

      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null) {
          sLayerMsg += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_CMD_FMT, nItemIdx + 1, command.Text);
          if (command.IsCustomizedCommand) {
            sLayerMsg += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_CUSTOMIZED + Environment.NewLine + Environment.NewLine;

            sLayerMsg += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_SIMULATION_LAYER + Environment.NewLine;
            if (command.SimulationRepresentation != null) {
              foreach (string sSimRepLine in command.SimulationRepresentation) {
                sLayerMsg += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, sSimRepLine) + Environment.NewLine;
              }
            }
            sLayerMsg += Environment.NewLine;

            if (command.ConnectedCustomizedDataTypes != null && command.ConnectedCustomizedDataTypes.Count > 0) {
              sLayerMsg += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_DATA_DOWNLOAD_LAYER + Environment.NewLine;
              foreach (string sDownloadDataType in command.ConnectedCustomizedDataTypes) {
                string[] sDataDownloadRepresentation = command.GetCustomizedDataDownloadRepresentation(sDownloadDataType, m_currObj.TxOperation);
                if (sDataDownloadRepresentation != null && sDataDownloadRepresentation.Length > 0) {
                  foreach (string sDataDownloadRepresentationLine in sDataDownloadRepresentation) {
                    sLayerMsg += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, sDataDownloadRepresentationLine) + Environment.NewLine;
                  }
                }
              }
              sLayerMsg += Environment.NewLine;
            }
            sLayerMsg += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_DOWNLOAD_LAYER + Environment.NewLine;
            if (command.DownloadRepresentation != null) {
              foreach (string sDownloadRepresentationLine in command.DownloadRepresentation) {
                sLayerMsg += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, sDownloadRepresentationLine) + Environment.NewLine;
              }
            }
     	      }
     	      else {
            sLayerMsg += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_REGULAR + Environment.NewLine;
     	      }
          sLayerMsg += Environment.NewLine;
        }
      }

      m_currDlg = new CUiOlpUtilMessageViewer(m_app, sLayerMsg);
      m_currDlg.Text = sTitle;
      m_currDlg.Show();
      COlpUtilMisc.SetEmbeddedIcon(m_currDlg, C_STR_SHOW_LAYERS_EMBEDDED_ICON_NAME);
    }

    /// <summary>
    /// Gives each selected customized command a new id of its own and an empty dialog name, so the
    /// commands no longer select, move or edit as one group.
    /// </summary>
    private void OnCommandsListContextMenuUngroup(Object obj, EventArgs args) {
      TxApplication.ActiveUndoManager.StartTransaction();

      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null && command.IsCustomizedCommand) {
          command.CustomizedCommandDialogName = String.Empty;
          command.CustomizedCommandId = Guid.NewGuid().ToString();
        }
      }

      //refresh and highlight
      m_lbxCommands.SelectedIndex = -1;
      TxApplication.ActiveUndoManager.EndTransaction();
    }

    /// <summary>
    /// Opens the upload parameter checker for each selected customized command. A missing method is
    /// reported once and stops the loop.
    /// </summary>
    private void OnCommandsListContextMenuCustomizedUploadParameterChecker(Object obj, EventArgs args) {
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null && command.IsCustomizedCommand) {
          try {
            OlpDownUpChecker_BuildOLPTable(m_currObj.TxOperation, command.TxCommand as TxRoboticCompositeCommand);
          }
          catch (System.MissingMethodException excep) {
            m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
              m_app.RobotSystem.Controller.Name, excep.Message);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Same as the checker, with the upload debugger form.
    /// </summary>
    private void OnCommandsListContextMenuCustomizedUploadDebugger(Object obj, EventArgs args) {
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null && command.IsCustomizedCommand) {
          try {
            OlpDebugForm_DebugOLPCommand(m_currObj.TxOperation, command.TxCommand as TxRoboticCompositeCommand);
          }
          catch (System.MissingMethodException excep) {
            m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
              m_app.RobotSystem.Controller.Name, excep.Message);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Cut, copy and delete need a selection; paste needs a supported clipboard format. Show layers
    /// needs at least one customized command selected. Ungroup needs two or more selected rows that
    /// are all customized with one id. The checker and debugger need every selected row to be
    /// customized, and at least one row selected.
    /// </summary>
    private void OnCommandsListContextMenuPopup(Object obj, EventArgs args) {
      // enable\disable cut/copy/paste/delete;
      bool bEnable = false;
      if (m_lbxCommands.SelectedIndices.Count > 0) {
        bEnable = true;
      }
      m_cmnCommands.Items[C_IDX_MENU_ITEM_CUT].Enabled = bEnable;
      m_cmnCommands.Items[C_IDX_MENU_ITEM_COPY].Enabled = bEnable;
      m_cmnCommands.Items[C_IDX_MENU_ITEM_DELETE].Enabled = bEnable;

      bEnable = false;
      if (CanPasteClipboard()) {
        bEnable = true;
      }
      m_cmnCommands.Items[C_IDX_MENU_ITEM_PASTE].Enabled = bEnable;

      // enable\diable layers
      bEnable = false;
      COlpUtilRoboticCommand[] allCommands = m_currObj.RoboticCommands;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null && command.IsCustomizedCommand) {
          bEnable = true;
          break;
        }
      }
      m_cmnCommands.Items[C_IDX_MENU_ITEM_SHOW_LAYERS].Enabled = bEnable;

      bEnable = false;
      if (m_lbxCommands.SelectedIndices.Count > 1) {
        string sCmdId = null;
        foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
          COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
          if (command != null && command.IsCustomizedCommand) {
            if (null == sCmdId) {
              bEnable = true;
              sCmdId = command.CustomizedCommandId;
            }
            else if (command.CustomizedCommandId != sCmdId) {
              bEnable = false;
              break;
            }
          }
          else {
            bEnable = false;
            break;
          }
        }
      }
      m_cmnCommands.Items[C_IDX_MENU_ITEM_UNGROUP].Enabled = bEnable;

      bEnable = false;
      foreach (int nItemIdx in m_lbxCommands.SelectedIndices) {
        COlpUtilRoboticCommand command = GetCommandAt(allCommands, nItemIdx);
        if (command != null && command.IsCustomizedCommand) {
          bEnable = true;
        }
        else {
          bEnable = false;
          break;
        }
      }
      // The count checks guard the last two indices against a menu with fewer items.
      if(m_cmnCommands.Items.Count >7)
        m_cmnCommands.Items[C_IDX_MENU_ITEM_CUSTOMIZED_UPLOAD_PARAMETER_CHECKER].Enabled = bEnable;
      if (m_cmnCommands.Items.Count > 8)
        m_cmnCommands.Items[C_IDX_MENU_ITEM_CUSTOMIZED_UPLOAD_DEBUGGER].Enabled = bEnable;
    }
    #endregion Callbacks

    #region Copy & Paste

    internal static void CopyCommandsToClipboard(COlpUtilRoboticCommandList lstCommands) {
      // the clipboard gets a copy of the list: a cut deletes the commands the list holds
      MemoryStream stream = new MemoryStream();
      BinaryFormatter formatter = new BinaryFormatter();
      formatter.Serialize(stream, lstCommands);
      stream.Position = 0;
      DataObject roboQueryDataObject = new DataObject(formatter.Deserialize(stream));

      // Also puts the commands on the clipboard as plain text, one per line joined with CRLF and
      // trimmed at both ends, for pasting into other programs or back as text commands.
      string sText = string.Empty;
      foreach (COlpUtilRoboticCommand cmd in lstCommands) {
        string sCommandText = cmd.Text;
        if (sCommandText == null)
        {
          sCommandText = cmd.GetInvalidPartialText(true);
        }
        sText += sCommandText + "\r\n";
      }

      roboQueryDataObject.SetText(sText.Trim());

      // true keeps the data on the clipboard after the application exits.
      Clipboard.SetDataObject(roboQueryDataObject, true);
    }

    /// <summary>
    /// Accepts either format that PasteClipboard can handle. The context menu uses it to enable
    /// Paste.
    /// </summary>
    internal static bool CanPasteClipboard() {
      IDataObject iData = Clipboard.GetDataObject();

      // check to see if the data is in a format supported for pasting to the WSL editor  
      if (iData.GetDataPresent(typeof(COlpUtilRoboticCommandList)) || iData.GetDataPresent(DataFormats.Text, true)) {
        return true;
      }
      return false;
    }

    #endregion
  }
}
