/*
 * Dialog for defining a robot's user frames: the combo lists them, the embedded frame editor
 * positions the chosen one, and Apply, Delete and Upload change them. In number modes the combo
 * holds one entry per user frame number: the frame where one exists and the number string
 * otherwise. In name mode it holds every frame from the robot's sorted list. Combo changes run
 * EnableDisableUi and then DisplayUserFrame. Each changing action refills the combo, resets the UI
 * and recomputes the enabled state, in that order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Summary description for UI.
	/// </summary>
	public class CUiOlpUtilUserFrameDefinition : CUiOlpUtilTxForm
	{
		public delegate bool OnUploadDelegate( COlpUtilWorkToolOrFrame oSelectedUframe );

		/// <summary>
		/// Uses the robot system's RRS world frame as the reference frame.
		/// </summary>
		public CUiOlpUtilUserFrameDefinition( COlpUtilRobotSetup app )
			: this( app, app.RobotSystem.RrsWorldFrame )
		{
		}

		private TxColor C_DUMMY_FRAME_COLOR = TxColor.TxColorYellow;
		/// <summary>
		/// Controls, m_app and m_frReframe must all exist before InitUI reads them.
		/// </summary>
		public CUiOlpUtilUserFrameDefinition( COlpUtilRobotSetup app, TxFrame reframe )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CUiOlpUtilUserFrameDefinition ) );
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_lblUframeNumber = new System.Windows.Forms.Label();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_cbxUframeName = new System.Windows.Forms.ComboBox();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_lblPosition = new System.Windows.Forms.Label();
			this.m_btnUpload = new System.Windows.Forms.Button();
			this.m_ctrlFrameEditor = new TxEuOlpUtil.CtrlOlpUtilFrameEditor();
			this.m_tbxUframeName = new System.Windows.Forms.TextBox();
			this.m_lblUframeName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			resources.ApplyResources( this.m_btnClose, "m_btnClose" );
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Click += new System.EventHandler( this.CloseCb );
			// 
			// m_lblUframeNumber
			// 
			resources.ApplyResources( this.m_lblUframeNumber, "m_lblUframeNumber" );
			this.m_lblUframeNumber.Name = "m_lblUframeNumber";
			// 
			// m_btnDelete
			// 
			resources.ApplyResources( this.m_btnDelete, "m_btnDelete" );
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Click += new System.EventHandler( this.OnDeleteClickCb );
			// 
			// m_cbxUframeName
			// 
			resources.ApplyResources( this.m_cbxUframeName, "m_cbxUframeName" );
			this.m_cbxUframeName.Name = "m_cbxUframeName";
			this.m_cbxUframeName.SelectedIndexChanged += new System.EventHandler( this.OnSelectedUframeChangedCb );
			this.m_cbxUframeName.TextChanged += new System.EventHandler( this.OnSelectedUframeChangedCb );
			// 
			// m_btnApply
			// 
			resources.ApplyResources( this.m_btnApply, "m_btnApply" );
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.Click += new System.EventHandler( this.OnApplyClickCb );
			// 
			// m_lblPosition
			// 
			resources.ApplyResources( this.m_lblPosition, "m_lblPosition" );
			this.m_lblPosition.Name = "m_lblPosition";
			// 
			// m_btnUpload
			// 
			resources.ApplyResources( this.m_btnUpload, "m_btnUpload" );
			this.m_btnUpload.Name = "m_btnUpload";
			this.m_btnUpload.Click += new System.EventHandler( this.OnUploadClickCb );
			// 
			// m_ctrlFrameEditor
			// 
			resources.ApplyResources( this.m_ctrlFrameEditor, "m_ctrlFrameEditor" );
			this.m_ctrlFrameEditor.Name = "m_ctrlFrameEditor";
			// 
			// m_tbxUframeName
			// 
			resources.ApplyResources( this.m_tbxUframeName, "m_tbxUframeName" );
			this.m_tbxUframeName.Name = "m_tbxUframeName";
			// 
			// m_lblUframeName
			// 
			resources.ApplyResources( this.m_lblUframeName, "m_lblUframeName" );
			this.m_lblUframeName.Name = "m_lblUframeName";
			// 
			// CUiOlpUtilUserFrameDefinition
			// 
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.m_lblUframeName );
			this.Controls.Add( this.m_tbxUframeName );
			this.Controls.Add( this.m_ctrlFrameEditor );
			this.Controls.Add( this.m_btnUpload );
			this.Controls.Add( this.m_lblPosition );
			this.Controls.Add( this.m_cbxUframeName );
			this.Controls.Add( this.m_lblUframeNumber );
			this.Controls.Add( this.m_btnClose );
			this.Controls.Add( this.m_btnDelete );
			this.Controls.Add( this.m_btnApply );
			this.Name = "CUiOlpUtilUserFrameDefinition";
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
			const string C_STR_SELECT_FRAME_LOCATION = "Select Frame Location";
			m_ctrlFrameEditor.Init( m_app, m_frReframe, C_DUMMY_FRAME_COLOR, C_STR_SELECT_FRAME_LOCATION );

			FillUframeCombo();
			EnableDisableUi();
			// Number modes use DropDownList, so only listed numbers can be picked.
			if ( Robot.UserFrameDefType != EnumOlpUtilToolUframeType.NAME )
			{
				m_cbxUframeName.DropDownStyle = ComboBoxStyle.DropDownList;
				m_lblUframeNumber.Text = "Number:";
			}
			else
			{
				m_lblUframeNumber.Text = "Name:";
			}
			//EXTENSION 7.2.2.0099 k)
			//Hide the option name input box if the selected controller is not VW.
			if ( Robot.UserFrameDefType != EnumOlpUtilToolUframeType.NUM_AND_NAME )
			{
				m_lblUframeName.Hide();
				m_tbxUframeName.Hide();
				m_tbxUframeName.Enabled = false;
				// The form loses 20 pixels, and minimum, maximum and current height are set equal,
				// pinning it; a minimum of 300 gives 280.
				int height = MinimumSize.Height - 20;
				this.MinimumSize = new System.Drawing.Size( this.MinimumSize.Width, height );
				this.MaximumSize = new System.Drawing.Size( this.MaximumSize.Width, height );
				this.Size = new System.Drawing.Size( this.Size.Width, height );
				this.Refresh();
			}
		}

		/// <summary>
		/// A key without the user frame prefix is still tried as a number, so a key of 7 fills its
		/// slot directly; with numbers 1 to 10 that is array index 6. Non-integer or out-of-range
		/// keys are left out, and each slot without a frame shows its number string.
		/// </summary>
		private void FillUframeCombo()
		{
			m_cbxUframeName.Items.Clear();

			SortedList availableUframes = m_app.RobotSystem.Robot.GetAllAvailableUserFrames();
			if ( Robot.UserFrameDefType == EnumOlpUtilToolUframeType.NAME ) //For robots using Uframe names
			{
				// SortedList keys enumerate in sorted order, so named frames appear sorted by key.
				foreach ( string s in availableUframes.Keys )
					m_cbxUframeName.Items.Add( availableUframes[ s ] );
			}
			else  //Uframe type is NUM, handle work tools and frames differenty
			{
				COlpUtilWorkToolOrFrame[] comboContents = new COlpUtilWorkToolOrFrame[ Robot.UserFrameMaxNumber - Robot.UserFrameMinNumber + 1 ];
				int index;
				for ( index = Robot.UserFrameMinNumber; index <= Robot.UserFrameMaxNumber; ++index )
					comboContents[ index - Robot.UserFrameMinNumber ] = null; //fill with empty such that "Tool-ool-ol-1" --> empty
				foreach ( string toolName in availableUframes.Keys )
				{
					string trailingNumber = toolName;
					if ( trailingNumber.StartsWith( m_app.RobotSystem.Robot.UserFramePrefix ) )
						trailingNumber = trailingNumber.Substring( m_app.RobotSystem.Robot.UserFramePrefix.Length );
					if ( trailingNumber != "" && COlpUtilMath.IsInteger( trailingNumber ) )
					{
						index = COlpUtilMisc.StringToInt( trailingNumber );
						if ( index >= Robot.UserFrameMinNumber && index <= Robot.UserFrameMaxNumber )
							comboContents[ index - Robot.UserFrameMinNumber ] =
								availableUframes[ toolName ] as COlpUtilWorkToolOrFrame;
					}
				}
				for ( index = Robot.UserFrameMinNumber; index <= Robot.UserFrameMaxNumber; ++index )
				{
					string sUframeName = index.ToString();
					COlpUtilWorkToolOrFrame uframe = comboContents[ index - Robot.UserFrameMinNumber ];
					if ( null != uframe )
						m_cbxUframeName.Items.Add( uframe );
					else
						m_cbxUframeName.Items.Add( sUframeName );
				}
			}
		}

		/// <summary>
		/// Shows the selected frame's location and, in NUM_AND_NAME mode, takes group 2 of the name
		/// regex on its display text as the option name. Otherwise it takes the editor's UI values
		/// and shows the reference frame location. It never changes the editor's enabled state.
		/// </summary>
		private void DisplayUserFrame()
		{
			COlpUtilWorkToolOrFrame selectedUframe = m_cbxUframeName.SelectedItem as COlpUtilWorkToolOrFrame;
			if ( selectedUframe != null )
			{
				m_ctrlFrameEditor.DisplayFrame( selectedUframe.AbsoluteLocation );
				//EXTENSION-7.2.2.0099 g)
				//In case of VW controller get the tool name from the OPTIONS of the curernt tool.
				if ( Robot.UserFrameDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
				{
					//extract the OPTIONS filed from the line string received.
					System.Text.RegularExpressions.Match objOne = COlpUtilConst.C_REGEX_TOOL_FRAME_NAME.Match( selectedUframe.ToString() );
					System.Text.RegularExpressions.Match objTwo = objOne;
					if ( objOne != null && objTwo.Success && objTwo.Groups[ 2 ].Value != String.Empty )
						m_tbxUframeName.Text = objTwo.Groups[ 2 ].Value;
					else
						m_tbxUframeName.Text = "";
				}
			}
			else
			{
				m_ctrlFrameEditor.UpdateFrameFromUi();
				m_ctrlFrameEditor.DisplayFrame( m_frReframe.AbsoluteLocation );
				m_tbxUframeName.Text = "";
			}
		}

		/// <summary>
		/// Any text or selection enables the editor and Apply. Delete needs an existing frame,
		/// since a number string or typed name has nothing to delete. The Upload button shows only
		/// while a handler is set.
		/// </summary>
		private void EnableDisableUi()
		{
			if ( m_cbxUframeName.Text != "" || m_cbxUframeName.SelectedIndex > -1 )
			{
				m_ctrlFrameEditor.Enabled = true;
				COlpUtilWorkToolOrFrame selectedUframe = m_cbxUframeName.SelectedItem as COlpUtilWorkToolOrFrame;
				m_btnApply.Enabled = true;
				if ( selectedUframe == null )
					m_btnDelete.Enabled = false;
				else
					m_btnDelete.Enabled = true;
			}
			else    //empty Uframe name selected
			{
				m_ctrlFrameEditor.Enabled = false;
				m_btnApply.Enabled = false;
				m_btnDelete.Enabled = false;
			}
			if ( m_dgtUpload != null ) //Display upload button if there's a handler
			{
				m_btnUpload.Visible = true;
			}
			else
			{
				m_btnUpload.Visible = false;
			}
		}

		/// <summary>
		/// The handler gets the selection cast to a frame, null for a number string or nothing; a
		/// true return triggers refill, reset and redraw.
		/// </summary>
		private void OnUploadClickCb( object sender, System.EventArgs e )
		{
			if ( m_dgtUpload != null )
				if ( m_dgtUpload( m_cbxUframeName.SelectedItem as COlpUtilWorkToolOrFrame ) )
				{
					FillUframeCombo();
					ResetAll();
					EnableDisableUi();
					TxApplication.RefreshDisplay();
				}
		}

		private void CloseCb( object sender, System.EventArgs e )
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnSelectedUframeChangedCb( object sender, System.EventArgs e )
		{
			// EnableDisableUi runs next and enables the editor for typed text too, so its rule is
			// the one that stays.
			m_ctrlFrameEditor.Enabled = m_cbxUframeName.SelectedIndex > -1;
			EnableDisableUi();
			DisplayUserFrame();
		}

		/// <summary>
		/// A non-frame selection obtains a user frame for the combo text in the robot's frame
		/// folder through GetCreateUserFrame. The frame takes the editor location and is attached
		/// to the robot's RRS world frame. In NUM_AND_NAME mode the option name is stored under the
		/// number ending the frame's name.
		/// </summary>
		private void OnApplyClickCb( object sender, System.EventArgs e )
		{
			COlpUtilWorkToolOrFrame selectedUframe = m_cbxUframeName.SelectedItem as COlpUtilWorkToolOrFrame;
			if ( selectedUframe == null )
			{
				selectedUframe = m_app.RobotSystem.Robot.GetCreateUserFrame( m_cbxUframeName.Text, m_app.RobotSystem.Robot.FrameFolder );
			}
			selectedUframe.Frame.AbsoluteLocation = m_ctrlFrameEditor.AbsoluteLocation;
			selectedUframe.Frame.AttachTo( Robot.RrsWorldFrame );
			if ( Robot.UserFrameDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
			{
				int number = COlpUtilMisc.GetTrailingNumber( selectedUframe.Name );
				m_app.RobotSystem.Robot.SetUserFrameName( number, m_tbxUframeName.Text );
			}
			FillUframeCombo();
			ResetAll();
			EnableDisableUi();
		}

		/// <summary>
		/// EnableDisableUi enables Delete only when the selection is an existing frame. The number
		/// is read from the name before Delete, and in NUM_AND_NAME mode the stored name for that
		/// number is then cleared.
		/// </summary>
		private void OnDeleteClickCb( object sender, System.EventArgs e )
		{
			COlpUtilWorkToolOrFrame tool = m_cbxUframeName.SelectedItem as COlpUtilWorkToolOrFrame;
			int number = COlpUtilMisc.GetTrailingNumber( tool.Name );
			if ( tool != null )
			{
				tool.Delete();
			}
			if ( Robot.UserFrameDefType == EnumOlpUtilToolUframeType.NUM_AND_NAME )
			{
				m_app.RobotSystem.Robot.SetUserFrameName( number, null );
			}
			FillUframeCombo();
			ResetAll();
			EnableDisableUi();
		}

		/// <summary>
		/// Clears selection, text, option name and editor, so the following EnableDisableUi
		/// disables the editor, Apply and Delete.
		/// </summary>
		private void ResetAll()
		{
			m_cbxUframeName.SelectedItem = null;
			m_cbxUframeName.SelectedIndex = -1;
			m_cbxUframeName.Text = "";
			m_tbxUframeName.Text = "";
			m_ctrlFrameEditor.Reset();
		}
		#endregion UI Functions

		#region Setters

		public OnUploadDelegate UploadHandler
		{
			// Reruns EnableDisableUi so the Upload button appears or hides at once.
			set { m_dgtUpload = value; EnableDisableUi(); }
		}

		public EnumOlpUtilAngleUnit RotationalUnit
		{
			set { m_ctrlFrameEditor.RotationalUnit = value; }
		}

		public EnumOlpUtilOrientationRepresentation OrientationRepresentation
		{
			set { m_ctrlFrameEditor.OrientationRepresentation = value; }
		}

		public void SetRotationLabels( string sRX, string sRY, string sRZ )
		{
			m_ctrlFrameEditor.SetRotationLabels( sRX, sRY, sRZ );
		}

		#endregion Setters

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label m_lblUframeNumber;
		private System.Windows.Forms.Label m_lblUframeName;
		private System.Windows.Forms.Label m_lblPosition;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnUpload;
		private System.Windows.Forms.TextBox m_tbxUframeName;
		private System.Windows.Forms.ComboBox m_cbxUframeName;
		private TxEuOlpUtil.CtrlOlpUtilFrameEditor m_ctrlFrameEditor;
		private COlpUtilRobotSetup m_app;
		/// <summary>
		/// Reference frame the editor starts from and shows when no existing frame is selected.
		/// </summary>
		private TxFrame m_frReframe;
		private OnUploadDelegate m_dgtUpload = null;
	}
}
