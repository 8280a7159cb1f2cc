/*
 * Dialog for defining a robot's tools: the user picks or types a tool in the combo, positions it
 * in the embedded frame editor, then applies, deletes or uploads it. In number modes the combo
 * holds one entry per tool number in the robot's range: the tool object where one exists and the
 * bare number string otherwise. In name mode it holds just the named tools. Selection and text
 * changes run UpdateButtons and then DisplayFrame. Every action that changes tools refills the
 * combo, clears the display and recomputes button state, in that order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Summary description for UI.
	/// </summary>
	public class CUiOlpUtilToolDefinition : CUiOlpUtilTxForm
	{
		/// <summary>
		/// Upload handlers return true when tools changed, which makes the dialog refill and
		/// redraw; OnUploadDelegate gets the selected item cast to a tool, so a number string or an
		/// empty selection arrives as null.
		/// </summary>
		public delegate bool OnUploadDelegate( COlpUtilWorkToolOrFrame oSelectedTool );
		public delegate bool OnUploadSelectedDelegate( string sSelectedToolName ); //sSelectedToolName may be null
		public delegate bool OnUploadAllDelegate();
		/// <summary>
		/// All three start null; UpdateButtons shows the Upload button only while at least one is
		/// set.
		/// </summary>
		private OnUploadDelegate m_evUpload = null;
		private OnUploadSelectedDelegate m_evUploadSelected = null;
		private OnUploadAllDelegate m_evUploadAll = null;

		public CUiOlpUtilToolDefinition( COlpUtilRobotSetup app )
			: this( app, app.RobotSystem.Toolframe )
		{}

		private TxColor C_DUMMY_FRAME_COLOR = TxColor.TxColorYellow;
		/// <summary>
		/// The controls must exist, and m_app and m_frReframe must be set, before InitUI, which
		/// reads all of them.
		/// </summary>
		public CUiOlpUtilToolDefinition( COlpUtilRobotSetup app, TxFrame reframe )
			: base()
		{
			InitializeComponent();
			m_app = app;
			m_frReframe = reframe;
			InitUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CUiOlpUtilToolDefinition ) );
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_lblToolName = new System.Windows.Forms.Label();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_cbxToolName = new System.Windows.Forms.ComboBox();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_lblTcpPosition = new System.Windows.Forms.Label();
			this.m_btnUpload = new System.Windows.Forms.Button();
			this.m_ctrlToolEditor = new TxEuOlpUtil.CtrlOlpUtilFrameEditor();
			this.m_tbxOptionName = new System.Windows.Forms.TextBox();
			this.m_lblOptionName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			resources.ApplyResources( this.m_btnClose, "m_btnClose" );
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Click += new System.EventHandler( this.CloseCb );
			// 
			// m_lblToolName
			// 
			resources.ApplyResources( this.m_lblToolName, "m_lblToolName" );
			this.m_lblToolName.Name = "m_lblToolName";
			// 
			// m_btnDelete
			// 
			resources.ApplyResources( this.m_btnDelete, "m_btnDelete" );
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Click += new System.EventHandler( this.OnDeleteClickCb );
			// 
			// m_cbxToolName
			// 
			resources.ApplyResources( this.m_cbxToolName, "m_cbxToolName" );
			this.m_cbxToolName.Name = "m_cbxToolName";
			this.m_cbxToolName.SelectedIndexChanged += new System.EventHandler( this.OnSelectedToolIndexChanged );
			this.m_cbxToolName.TextChanged += new System.EventHandler( this.OnSelectedToolValueChanged );
			this.m_cbxToolName.KeyUp += new System.Windows.Forms.KeyEventHandler( this.OnKeyUpCb );
			// 
			// m_btnApply
			// 
			resources.ApplyResources( this.m_btnApply, "m_btnApply" );
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.Click += new System.EventHandler( this.OnApplyClickCb );
			// 
			// m_lblTcpPosition
			// 
			resources.ApplyResources( this.m_lblTcpPosition, "m_lblTcpPosition" );
			this.m_lblTcpPosition.Name = "m_lblTcpPosition";
			// 
			// m_btnUpload
			// 
			resources.ApplyResources( this.m_btnUpload, "m_btnUpload" );
			this.m_btnUpload.Name = "m_btnUpload";
			this.m_btnUpload.Click += new System.EventHandler( this.OnUploadClickCb );
			// 
			// m_ctrlToolEditor
			// 
			resources.ApplyResources( this.m_ctrlToolEditor, "m_ctrlToolEditor" );
			this.m_ctrlToolEditor.Name = "m_ctrlToolEditor";
			// 
			// m_tbxOptionName
			// 
			resources.ApplyResources( this.m_tbxOptionName, "m_tbxOptionName" );
			this.m_tbxOptionName.Name = "m_tbxOptionName";
			// 
			// m_lblOptionName
			// 
			resources.ApplyResources( this.m_lblOptionName, "m_lblOptionName" );
			this.m_lblOptionName.Name = "m_lblOptionName";
			// 
			// CUiOlpUtilToolDefinition
			// 
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.m_lblOptionName );
			this.Controls.Add( this.m_tbxOptionName );
			this.Controls.Add( this.m_ctrlToolEditor );
			this.Controls.Add( this.m_btnUpload );
			this.Controls.Add( this.m_lblTcpPosition );
			this.Controls.Add( this.m_cbxToolName );
			this.Controls.Add( this.m_lblToolName );
			this.Controls.Add( this.m_btnClose );
			this.Controls.Add( this.m_btnDelete );
			this.Controls.Add( this.m_btnApply );
			this.Name = "CUiOlpUtilToolDefinition";
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion

		#region Getters

		private COlpUtilRobot Robot
		{
			get
			{
				return m_app.RobotSystem.Robot;
			}
		}

		#endregion

		#region UI Functions


		private void InitUI()
		{
			SemiModal = false;
			const string C_STR_SELECT_TOOL_LOCATION = "Select Tool Location";
			m_ctrlToolEditor.Init( m_app, m_frReframe, C_DUMMY_FRAME_COLOR, C_STR_SELECT_TOOL_LOCATION );
			m_emptyTool = new COlpUtilWorkToolOrFrame( m_app.RobotSystem.Robot, m_frReframe );

			FillAvailableToolCombos();
			UpdateButtons();
			// In number modes the combo becomes DropDownList, so the user can only pick a listed
			// number and cannot type a new name.
			if ( Robot.ToolDefType != EnumOlpUtilToolUframeType.NAME )
			{
				m_cbxToolName.DropDownStyle = ComboBoxStyle.DropDownList;
				m_lblToolName.Text = "Number:";
			}
			else
			{
				m_lblToolName.Text = "Name:";
			}
			//EXTENSION 7.2.2.0099 k)
			//Hide the option name input box is the selected controller is not VW
			if ( Robot.ToolDefType != EnumOlpUtilToolUframeType.NUM_AND_NAME )
			{
				m_lblOptionName.Hide();
				m_tbxOptionName.Hide();
				m_tbxOptionName.Enabled = false;
				// Hiding the option row shrinks the form by 20 pixels, and setting minimum,
				// maximum and current height to one value pins it; a minimum height of 300 gives
				// 280 for all three.
				int height = MinimumSize.Height - 20;
				this.MinimumSize = new Size( this.MinimumSize.Width, height );
				this.MaximumSize = new Size( this.MaximumSize.Width, height );
				this.Size = new Size( this.Size.Width, height );
				this.Refresh();
			}
		}

		/// <summary>
		/// Refills the combo from the robot's available tools. In number modes a name is stripped
		/// of the tool frame prefix, or failing that the work tool prefix, and the integer
		/// remainder picks the slot: with numbers 1 to 10, a prefix followed by 5 lands at array
		/// index 4. Names with neither prefix, a non-integer remainder or an out-of-range number
		/// are left out, and when two tools share a number the later one wins.
		/// </summary>
		private void FillAvailableToolCombos()
		{
			m_cbxToolName.Items.Clear();
			ArrayList availableTools = m_app.RobotSystem.Robot.GetAllAvailableWorkToolOrFrames();
			m_cbxToolName.BeginUpdate();
			if ( Robot.ToolDefType != EnumOlpUtilToolUframeType.NAME ) //for robots using tool number
			{
				COlpUtilWorkToolOrFrame[] comboContents =
					new COlpUtilWorkToolOrFrame[ Robot.ToolMaxNumber - Robot.ToolMinNumber + 1 ];
				int index;
				for ( index = Robot.ToolMinNumber; index <= Robot.ToolMaxNumber; ++index )
					comboContents[ index - Robot.ToolMinNumber ] = null;  //fill with empty such that "Tool-ool-ol-1" --> empty
				string trailingNumber;
				foreach ( COlpUtilWorkToolOrFrame tool in availableTools )
				{
					trailingNumber = "";
					if ( tool.Name.StartsWith( m_app.RobotSystem.Robot.ToolFramePrefix ) )
						trailingNumber = tool.Name.Substring( m_app.RobotSystem.Robot.ToolFramePrefix.Length );
					else if ( tool.Name.StartsWith( m_app.RobotSystem.Robot.WorkToolPrefix ) )
						trailingNumber = tool.Name.Substring( m_app.RobotSystem.Robot.WorkToolPrefix.Length );
					if ( trailingNumber != "" && COlpUtilMath.IsInteger( trailingNumber ) )
					{
						index = COlpUtilMisc.StringToInt( trailingNumber );
						if ( index >= Robot.ToolMinNumber && index <= Robot.ToolMaxNumber )
							comboContents[ index - Robot.ToolMinNumber ] = tool;
					}
				}
				// Empty slots show their number as a string, so the combo mixes tool objects and
				// strings, which later code tells apart with as-casts.
				for ( index = Robot.ToolMinNumber; index <= Robot.ToolMaxNumber; ++index )
				{
					COlpUtilWorkToolOrFrame t = comboContents[ index - Robot.ToolMinNumber ];
					if ( t != null )
						m_cbxToolName.Items.Add( t );
					else
						m_cbxToolName.Items.Add( index.ToString() );
				}
			}
			else //For robots using tool names
			{
				foreach ( object tool in availableTools )
				{
					m_cbxToolName.Items.Add( tool );
				}
			}
			m_cbxToolName.EndUpdate();
		}

		/// <summary>
		/// Any text or selection enables the editor. A non-tool entry, either a number string or a
		/// typed name, can be applied but not deleted because nothing exists yet. A work tool
		/// allows Apply and Delete only if it is a virtual-frame work tool, and any other tool
		/// frame allows both.
		/// </summary>
		private void UpdateButtons()
		{
			if ( m_cbxToolName.Text != "" || m_cbxToolName.SelectedIndex > -1 )
			{
				m_ctrlToolEditor.Enabled = true;
				COlpUtilWorkToolOrFrame selectedTool = m_cbxToolName.SelectedItem as
					COlpUtilWorkToolOrFrame;
				if ( selectedTool == null )
				{
					m_btnApply.Enabled = true;
					m_btnDelete.Enabled = false;
				}
				else if ( selectedTool.IsWorkTool )
				{
					m_btnApply.Enabled = selectedTool.IsVirtualFrameWorkTool;
					m_btnDelete.Enabled = selectedTool.IsVirtualFrameWorkTool;
				}
				else
				{
					m_btnApply.Enabled = true;
					m_btnDelete.Enabled = true;
				}
			}
			else    //empty tool name specified
			{
				m_ctrlToolEditor.Enabled = false;
				m_btnApply.Enabled = false;
				m_btnDelete.Enabled = false;
			}
			if ( m_evUpload != null || m_evUploadAll != null || m_evUploadSelected != null )
			{
				m_btnUpload.Visible = true;
			}
			else
			{
				m_btnUpload.Visible = false;
			}
		}

		/// <summary>
		/// Shows the selected tool's absolute location. A number string, a typed name or an empty
		/// selection instead takes the editor's UI values and then shows the reference frame
		/// location.
		/// </summary>
		private void DisplayFrame()
		{
			COlpUtilWorkToolOrFrame selectedTool = m_cbxToolName.SelectedItem as COlpUtilWorkToolOrFrame;
			if ( selectedTool != null )
			{
				m_ctrlToolEditor.DisplayFrame( selectedTool.AbsoluteLocation );
				//EXTENSION-7.2.2.0099 g)
				//In case of VW controller get the tool name from the OPTIONS of the curernt tool.
				if ( Robot.ToolDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
				{
					//extract the OPTIONS filed from the line string received.
					System.Text.RegularExpressions.Match objOne = COlpUtilConst.C_REGEX_TOOL_FRAME_NAME.Match( selectedTool.ToString() );
					System.Text.RegularExpressions.Match objTwo = objOne;
					// Group 2 of the match on the tool's display text becomes the option name; no
					// match or an empty group clears the box.
					if ( objOne != null && objTwo.Success && objTwo.Groups[ 2 ].Value != String.Empty )
						m_tbxOptionName.Text = objTwo.Groups[ 2 ].Value;
					else
						m_tbxOptionName.Text = "";
				}
			}
			else    //ClearCreate
			{
				m_ctrlToolEditor.UpdateFrameFromUi();
				m_ctrlToolEditor.DisplayFrame( m_frReframe.AbsoluteLocation );
				m_tbxOptionName.Text = "";
			}
			// Callers run this after UpdateButtons, so this rule wins: the editor is locked only
			// for physical-frame work tools.
			m_ctrlToolEditor.Enabled = selectedTool == null ||
				!selectedTool.IsPhysicalFrameWorkTool;
		}

		private void OnUploadSelectedToolData( object sender, EventArgs e )
		{	//uploads selected tool data from cad file to Tecnomatix
			// The selection is cast to a string, so only a number slot yields a name; a selected
			// tool object is passed as null.
			if ( m_evUploadSelected( m_cbxToolName.SelectedItem as string ) )
			{
				FillAvailableToolCombos();
				ClearDisplay();
				UpdateButtons();
				TxApplication.RefreshDisplay();
			}
		}

		private void OnUploadAllToolData( object sender, EventArgs e )
		{	//uploads all tool data from cad file to Tecnomatix
			if ( m_evUploadAll() )
			{
				FillAvailableToolCombos();
				ClearDisplay();
				UpdateButtons();
				TxApplication.RefreshDisplay();
			}
		}

		/// <summary>
		/// When the selected or all handler is set, pops a menu at the cursor, converted to client
		/// coordinates. Selected is enabled only for a non-empty number string. The single-tool
		/// handler, if set, is called on the same click as well.
		/// </summary>
		private void OnUploadClickCb( object sender, System.EventArgs e )
		{
			if ( m_evUploadAll != null || m_evUploadSelected != null ) //Show the menu only if proper delegates are set.
			{
				Point MousePosition = this.PointToClient( Form.MousePosition );
				ContextMenu menu = new ContextMenu();
				if ( m_evUploadSelected != null )
				{
					string selectedToolName = m_cbxToolName.SelectedItem as string;
					MenuItem item = new MenuItem( "Selected", new System.EventHandler( OnUploadSelectedToolData ) );
					if ( !String.IsNullOrEmpty( selectedToolName ) )
						item.Enabled = true;
					else
						item.Enabled = false;
					menu.MenuItems.Add( item );
				}
				if ( m_evUploadAll != null )
				{
					MenuItem item = new MenuItem( "All", new System.EventHandler( OnUploadAllToolData ) );
					menu.MenuItems.Add( item );
				}
				menu.Show( this, MousePosition );
			}
			if ( m_evUpload != null )
				if ( m_evUpload( m_cbxToolName.SelectedItem as COlpUtilWorkToolOrFrame ) )
				{
					FillAvailableToolCombos();
					ClearDisplay();
					UpdateButtons();
					TxApplication.RefreshDisplay();
				}
		}

		private void CloseCb( object sender, System.EventArgs e )
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnSelectedToolIndexChanged( object sender, System.EventArgs e )
		{
			// DisplayFrame runs last, so its rule for the editor's enabled state is the one that
			// remains.
			m_ctrlToolEditor.Enabled = m_cbxToolName.SelectedIndex > -1;
			UpdateButtons();
			DisplayFrame();
		}

		private void OnSelectedToolValueChanged( object sender, System.EventArgs e )
		{
			m_ctrlToolEditor.Enabled = m_cbxToolName.SelectedIndex > -1;
			UpdateButtons();
			DisplayFrame();
		}

		/// <summary>
		/// In number modes any key up clears the text and returns, so no typed value survives. In
		/// name mode a disabled editor is enabled and reset so a newly typed name starts from a
		/// reset editor.
		/// </summary>
		private void OnKeyUpCb( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if ( Robot.ToolDefType != EnumOlpUtilToolUframeType.NAME )
			{
				m_cbxToolName.Text = "";   //clear any non-number entered
				return;
			}
			else //if tool type is name
			{
				if ( m_ctrlToolEditor.Enabled == false )  //activate the tool editor if it's not activated
				{
					m_ctrlToolEditor.Enabled = true;
					m_ctrlToolEditor.Reset();
				}
			}
			UpdateButtons();
			DisplayFrame();
		}

		/// <summary>
		/// A non-tool selection obtains a tool for the combo text in the Tools group through
		/// GetCreateWorkToolOrFrame and attaches it to the flange before positioning. Frame tools
		/// get a new transformation from the editor, while work tools are relocated through the
		/// robot. In NUM_AND_NAME mode the option name is stored under the number ending the tool's
		/// name.
		/// </summary>
		private void OnApplyClickCb( object sender, System.EventArgs e )
		{
			COlpUtilWorkToolOrFrame tool = m_cbxToolName.SelectedItem as COlpUtilWorkToolOrFrame;
			if ( tool == null ) //New tool
			{
				tool = m_app.RobotSystem.Robot.GetCreateWorkToolOrFrame( m_cbxToolName.Text, "Tools" );
				tool.AttachToRobotFlange();
			}

			if ( tool.IsFrame )
				tool.Frame.AbsoluteLocation = new TxTransformation( m_ctrlToolEditor.AbsoluteLocation );
			else
				m_app.RobotSystem.Robot.RelocateWorkTool( tool.WorkTool, m_ctrlToolEditor.AbsoluteLocation, false );

			//Update the option name.
			if ( Robot.ToolDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
			{
				int number = COlpUtilMisc.GetTrailingNumber( tool.Name );
				m_app.RobotSystem.Robot.SetToolName( number, m_tbxOptionName.Text ); //We already validated the name in the app; we can set it.
			}
			FillAvailableToolCombos();
			ClearDisplay();
			UpdateButtons();
		}

		/// <summary>
		/// The option name is cleared while the tool still exists, since its number comes from the
		/// tool's name; the combo is rebuilt and the display refreshed even when no tool was
		/// selected.
		/// </summary>
		private void OnDeleteClickCb( object sender, System.EventArgs e )
		{
			COlpUtilWorkToolOrFrame tool = m_cbxToolName.SelectedItem as COlpUtilWorkToolOrFrame;
			if ( tool != null )
			{
				if ( Robot.ToolDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
				{
					int number = COlpUtilMisc.GetTrailingNumber( tool.Name );
					m_app.RobotSystem.Robot.SetToolName( number, null );
				}
				tool.Delete();
			}
			FillAvailableToolCombos();
			ClearDisplay();
			UpdateButtons();
			TxApplication.RefreshDisplay();
		}

		/// <summary>
		/// Leaves the combo with no selection and empty text, so the following UpdateButtons
		/// disables the editor, Apply and Delete.
		/// </summary>
		private void ClearDisplay()
		{
			m_cbxToolName.SelectedItem = null;
			m_cbxToolName.SelectedIndex = -1;
			m_cbxToolName.Text = "";
			m_tbxOptionName.Text = "";
			m_ctrlToolEditor.Reset();
		}
		#endregion UI Functions

		#region Setters

		/// <summary>
		/// Each handler setter reruns UpdateButtons so the Upload button appears or hides at once;
		/// with all three null it is hidden.
		/// </summary>
		public OnUploadDelegate UploadHandler
		{
			set
			{
				m_evUpload = value;
				UpdateButtons();
			}
		}

		public OnUploadSelectedDelegate UploadSelectedHandler
		{
			set
			{
				m_evUploadSelected = value;
				UpdateButtons();
			}
		}

		public OnUploadAllDelegate UploadAllHandler
		{
			set
			{
				m_evUploadAll = value;
				UpdateButtons();
			}
		}

		public void SetRotationLabels( string sRX, string sRY, string sRZ )
		{
			m_ctrlToolEditor.SetRotationLabels( sRX, sRY, sRZ );
		}

		public EnumOlpUtilAngleUnit RotationalUnit
		{
			set { m_ctrlToolEditor.RotationalUnit = value; }
		}

		public EnumOlpUtilOrientationRepresentation OrientationRepresentation
		{
			set { m_ctrlToolEditor.OrientationRepresentation = value; }
		}

		#endregion Setters

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label m_lblToolName;
		private System.Windows.Forms.Label m_lblTcpPosition;
		private System.Windows.Forms.Label m_lblOptionName;
		private Button m_btnClose;
		private Button m_btnDelete;
		private Button m_btnApply;
		private Button m_btnUpload;
		private ComboBox m_cbxToolName;
		private TextBox m_tbxOptionName;
		private CtrlOlpUtilFrameEditor m_ctrlToolEditor;
		private COlpUtilRobotSetup m_app;
		private COlpUtilWorkToolOrFrame m_emptyTool;
		/// <summary>
		/// Reference frame the editor is initialized with and shows when no existing tool is
		/// selected.
		/// </summary>
		private TxFrame m_frReframe;
	}
}
