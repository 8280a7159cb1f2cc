using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Summary description for CUiOlpUtilPayloadDefinition.
	/// </summary>
	public class CUiOlpUtilPayloadDefinition : CUiOlpUtilTxForm
	{
		private const string C_STR_SELECT_PAYLOAD_LOCATION = "Select Payload Location";
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button m_btnApply;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button m_btnClose;

		private CtrlOlpUtilFrameEditor m_ctrlCog;
		private System.Windows.Forms.Label m_lblMass;
		private System.Windows.Forms.Label m_lblPayloadName;
		private System.Windows.Forms.ComboBox m_cbxPayloadName;
		private System.Windows.Forms.Button m_btnUpload;
		protected CCtrlOlpUtilNumericUpDown m_numMass;
		private System.Windows.Forms.Label m_lblCog;
		
		private COlpUtilRobotSetup m_app;
		private const int C_INT_PAYLOAD_DATA_COUNT		= 7;
		private SortedList m_aPayloads;
		private bool m_bXYZOnly;
		TxColor C_DUMMY_FRAME_COLOR = TxColor.TxColorRed;
		private double m_maxMass = 10.0;
		private TxTransformation m_trEmpty;

		public delegate bool OnUploadDelegate(string sSelectedPayload);
		
		private OnUploadDelegate m_evUpload;
		public OnUploadDelegate UploadHandler
		{
			set
			{
				m_evUpload = value;
				UpdateButtons();
			}
		}

		public EnumOlpUtilAngleUnit  RotationalUnit
		{
			set
			{
				m_ctrlCog.RotationalUnit = value;
			}
		}
		public double MaxMassValue
		{
			set
			{
				m_numMass.Maximum = (decimal)value;
			}
		}
		public void SetRotationLabels(string sRX, string sRY, string sRZ)
		{
			m_ctrlCog.SetRotationLabels(sRX, sRY, sRZ);
			if (sRX == null)
			{
				Size = new  System.Drawing.Size(Size.Width, MinimumSize.Height);
				m_bXYZOnly = true;
			}
		}


		#region Constructors and Destructor
		public CUiOlpUtilPayloadDefinition(COlpUtilRobotSetup app)
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Init all member
			m_app = app;

			// Init the UI
			InitUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilPayloadDefinition));
			this.m_ctrlCog = new TxEuOlpUtil.CtrlOlpUtilFrameEditor();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_lblCog = new System.Windows.Forms.Label();
			this.m_lblMass = new System.Windows.Forms.Label();
			this.m_lblPayloadName = new System.Windows.Forms.Label();
			this.m_cbxPayloadName = new System.Windows.Forms.ComboBox();
			this.m_btnUpload = new System.Windows.Forms.Button();
			this.m_numMass = new TxEuOlpUtil.CCtrlOlpUtilNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.m_numMass)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ctrlCog
			// 
			resources.ApplyResources(this.m_ctrlCog, "m_ctrlCog");
			this.m_ctrlCog.Name = "m_ctrlCog";
			// 
			// m_btnApply
			// 
			resources.ApplyResources(this.m_btnApply, "m_btnApply");
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.UseVisualStyleBackColor = true;
			this.m_btnApply.Click += new System.EventHandler(this.OnApplyClickCb);
			// 
			// m_btnDelete
			// 
			resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.UseVisualStyleBackColor = true;
			this.m_btnDelete.Click += new System.EventHandler(this.OnDeleteClickCb);
			// 
			// m_btnClose
			// 
			resources.ApplyResources(this.m_btnClose, "m_btnClose");
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.UseVisualStyleBackColor = true;
			this.m_btnClose.Click += new System.EventHandler(this.OnCloseClickCb);
			// 
			// m_lblCog
			// 
			resources.ApplyResources(this.m_lblCog, "m_lblCog");
			this.m_lblCog.Name = "m_lblCog";
			// 
			// m_lblMass
			// 
			resources.ApplyResources(this.m_lblMass, "m_lblMass");
			this.m_lblMass.Name = "m_lblMass";
			// 
			// m_lblPayloadName
			// 
			resources.ApplyResources(this.m_lblPayloadName, "m_lblPayloadName");
			this.m_lblPayloadName.Name = "m_lblPayloadName";
			// 
			// m_cbxPayloadName
			// 
			resources.ApplyResources(this.m_cbxPayloadName, "m_cbxPayloadName");
			this.m_cbxPayloadName.FormattingEnabled = true;
			this.m_cbxPayloadName.Name = "m_cbxPayloadName";
			this.m_cbxPayloadName.SelectedIndexChanged += new System.EventHandler(this.OnSelectedPayloadIndexChanged);
			this.m_cbxPayloadName.SelectedValueChanged += new System.EventHandler(this.OnSelectedPayloadValueChanged);
			this.m_cbxPayloadName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUpCb);
			// 
			// m_btnUpload
			// 
			resources.ApplyResources(this.m_btnUpload, "m_btnUpload");
			this.m_btnUpload.Name = "m_btnUpload";
			this.m_btnUpload.UseVisualStyleBackColor = true;
			this.m_btnUpload.Click += new System.EventHandler(this.OnUploadClickCb);
			// 
			// m_numMass
			// 
			resources.ApplyResources(this.m_numMass, "m_numMass");
			this.m_numMass.DecimalPlaces = 3;
			this.m_numMass.Maximum = new decimal(new int[] {
															   999999,
															   0,
															   0,
															   196608});
			this.m_numMass.Name = "m_numMass";
			this.m_numMass.ValueChanged += new System.EventHandler(this.OnMassValueChangedCb);
			// 
			// CUiOlpUtilPayloadDefinition
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_numMass);
			this.Controls.Add(this.m_btnUpload);
			this.Controls.Add(this.m_cbxPayloadName);
			this.Controls.Add(this.m_lblPayloadName);
			this.Controls.Add(this.m_lblMass);
			this.Controls.Add(this.m_lblCog);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_btnDelete);
			this.Controls.Add(this.m_btnApply);
			this.Controls.Add(this.m_ctrlCog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "CUiOlpUtilPayloadDefinition";
			((System.ComponentModel.ISupportInitialize)(this.m_numMass)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		

		#region Private Method
		//****************************************************************************
		// Properties and Events
		//****************************************************************************

		private COlpUtilRobot Robot
		{
			get { return m_app.RobotSystem.Robot; }
		}


		//****************************************************************************
		// Methods
		//****************************************************************************
		/// <summary>
		/// First Time Initialization of the UI
		/// </summary>
		private void InitUI()
		{
			// Make this a non-semimodal dialog
			SemiModal = false;

			// The tool frame will use for several time
			// Redraw frame with default setting
			m_ctrlCog.Init(m_app, Robot.Toolframe, C_DUMMY_FRAME_COLOR, C_STR_SELECT_PAYLOAD_LOCATION);
			
			m_trEmpty = new TxTransformation();

			// Show all available load
			FillAvailableLoadCombos();

			// Enable / disable buttons
			UpdateButtons();	

			// Read payload model type
			if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME)
			{
				m_cbxPayloadName.DropDownStyle = ComboBoxStyle.DropDownList;
				this.m_lblPayloadName.Text = "Number:";
			}
			else
			{
				this.m_lblPayloadName.Text = "Name:";
			}

			m_numMass.Maximum = (decimal)m_maxMass;
		}

		/// <summary>
		/// FillAvailableLoadCombos
		/// </summary>
		private void FillAvailableLoadCombos()
		{
			ArrayList aAvailableWorkTool = null;

			m_aPayloads = m_app.RobotSystem.Robot.GetAllAvailablePayloads();
			if (Robot.PayloadNameType == EnumOlpUtilLoadToolName.SAME)
			{
				aAvailableWorkTool = m_app.RobotSystem.Robot.GetAllAvailableWorkToolOrFrames();
			}

			// Update all items, that is, remove all first 
			m_cbxPayloadName.Items.Clear();
			m_cbxPayloadName.BeginUpdate();
			if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME && Robot.PayloadNameType != EnumOlpUtilLoadToolName.SAME)	// Payload are numbers
			{
				SortedList aNewSet = new SortedList();
				int n;
				for (n = Robot.PayloadMinNumber; n <= Robot.PayloadMaxNumber; ++n)
				{
					aNewSet.Add(KeyNumber(n), null);   // Set all values available
				}
				
				foreach (string sKey in m_aPayloads.Keys)
				{
					if (COlpUtilMath.IsInteger(sKey))
					{
						n = COlpUtilMisc.StringToInt(sKey);
						if (n >= Robot.PayloadMinNumber && n <= Robot.PayloadMaxNumber)
						{
							aNewSet[KeyNumber(n)] = m_aPayloads[sKey];
						}
					}
				}  
				
				m_aPayloads = aNewSet;
				// Now format display
				string sPostFix;
				foreach (string sKey in m_aPayloads.Keys)
				{
					sPostFix = ((m_aPayloads[sKey] == null) ? "" : " - (defined)");
					m_cbxPayloadName.Items.Add(sKey.TrimStart(null) + sPostFix);
				}
			}
			else if (Robot.PayloadNameType == EnumOlpUtilLoadToolName.SAME) // Use tool/frame list
			{
				string sName, sKey;
				SortedList aNewSet = new SortedList();
				foreach(COlpUtilWorkToolOrFrame wf in aAvailableWorkTool)
				{
					sName = wf.Name;
					if (wf.IsFrame)
					{
						sName = sName.Substring(m_app.RobotSystem.Robot.ToolFramePrefix.Length);
						if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME && ! COlpUtilMath.IsInteger(sName))
							continue;
					}
					else
					{
						sName = sName.Substring(m_app.RobotSystem.Robot.WorkToolPrefix.Length);
						if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME && ! COlpUtilMath.IsInteger(sName))
							continue;
					}
					sKey = KeyNumber(sName);
					if (m_aPayloads.ContainsKey(sName))
						aNewSet.Add(sKey, m_aPayloads[sName]);
					else
						aNewSet.Add(sKey, null);
				}
				string sCaption;
				foreach(string sNewKey in aNewSet.Keys)
				{
					sCaption = sNewKey.TrimStart();
					if (aNewSet[sNewKey] != null)
					{
						sCaption += " - (defined)";
					}
					m_cbxPayloadName.Items.Add(sCaption);
				}
				m_aPayloads = aNewSet;
			}
			else
			{
				foreach (string sKey in m_aPayloads.Keys)
				{
					m_cbxPayloadName.Items.Add(sKey.TrimStart(null));
				}
			}
			m_cbxPayloadName.EndUpdate();
		}

		/// <summary>
		/// UpdateButtons
		/// </summary>
		private void UpdateButtons()
		{
			// Do we have a payload name that we can use ?
			//
			if (m_cbxPayloadName.Text != "" || m_cbxPayloadName.SelectedIndex > -1)
			{
				m_cbxPayloadName.Enabled = true;
				// Is the payload name a name that is not already associated with some data ?
				//
				String sName = m_cbxPayloadName.SelectedItem as string;
				if (sName == null)
				{
					m_btnApply.Enabled = true;
					m_btnDelete.Enabled = false;
				}
				else
				{
					m_btnApply.Enabled = true;
					sName = RemoveDefined(sName);
					sName = KeyNumber(sName);
					m_btnDelete.Enabled = m_aPayloads[sName] != null; // Only if defined
				}
			}
			else
			{
				// TP defined payload, but no number provided
				// disable control frame
				m_ctrlCog.Enabled = false;
				m_btnApply.Enabled = false;
				m_btnDelete.Enabled = false;
			}

			if (m_evUpload != null)
			{
				m_btnUpload.Visible = true;
			}
			else
			{
				m_btnUpload.Visible = false;
			}
		}

		/// <summary>
		/// Display frame.
		/// </summary>
		private void DisplayFrame()
		{
			// Get the payload name if selected
			string sName = m_cbxPayloadName.SelectedItem as string;
			if (sName == null)
			{
				return;
			}
			double[] aLoadData = null;
			sName = RemoveDefined(sName);

			// Get the frame name and check for defined / undefined
			//
			TxTransformation trPayload;
			string sSelectedPayloadName = KeyNumber(sName);
			if (! m_aPayloads.ContainsKey(sSelectedPayloadName))
			{
				return;
			}

			aLoadData = m_aPayloads[sSelectedPayloadName] as double[];
			// Not defined yet, get at least lon number
			if (aLoadData == null)
			{
				trPayload = m_trEmpty;
				m_numMass.Value = 0;
			}
			// Already defined, get all data
			//
			else
			{
				// Get translation
				TxVector translation = new TxVector(aLoadData[1], aLoadData[2], aLoadData[3]);

				// Since the robot's cog don't accept rotation side on enter, it must return the rotation = 0
				TxVector rotation;
				if (m_bXYZOnly)
				{
					rotation = new TxVector();
				}
				else
				{
					rotation = new TxVector(aLoadData[4], aLoadData[5], aLoadData[6]);
				}

				// Get cog transformation
				trPayload = new TxTransformation(translation, rotation, TxTransformation.TxRotationType.RPY_XYZ);

				// Get mass
				m_numMass.Value = (decimal)aLoadData[0];
			}

			// Draw the frame, note use absolute transformation
			m_ctrlCog.DisplayFrame(m_app.RobotSystem.Robot.Toolframe.AbsoluteLocation * trPayload);
			m_ctrlCog.Enabled = true;
		}
		#endregion

		#region Event handler
		/// <summary>
		/// OnKeyUpCb Callback
		/// </summary>
		/// <param name="sender">Normal Sender</param>
		/// <param name="e">Normal Parameter</param>
		private void OnKeyUpCb(object sender, KeyEventArgs e)
		{
			// In TP defined payloads you must select item from list
			if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME)
			{
				m_cbxPayloadName.Text = "";
				return;
			}

			// Is the frame control not enabled ? If so enable it and set it to 0
			if (! m_ctrlCog.Enabled)
			{
				m_ctrlCog.Enabled = true;
				m_ctrlCog.Reset();			
			}

			// Update buttons
			UpdateButtons();
			DisplayFrame();
		}

		private void OnUploadClickCb(object sender, System.EventArgs e)
		{
			if (m_evUpload != null && m_evUpload(m_cbxPayloadName.SelectedItem as string))
			{
				FillAvailableLoadCombos();
				ClearDisplay();
				UpdateButtons();
				TxApplication.RefreshDisplay();
			}
		}

		new private void OnCloseClickCb(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		new private void OnDeleteClickCb(object sender, System.EventArgs e)
		{
			string sName = m_cbxPayloadName.SelectedItem as string;
			sName = RemoveDefined(sName);
			string sSelName = KeyNumber(sName);
			if (! m_aPayloads.ContainsKey(sSelName) && m_aPayloads[sSelName] == null)
			{
				return;
			}
				
			m_app.RobotSystem.Robot.SetLoadData(sName, null);
			FillAvailableLoadCombos();
			ClearDisplay();
			UpdateButtons();
		}

		new private void OnApplyClickCb(object sender, System.EventArgs e)
		{
			double[] aPayloadValues = new double[C_INT_PAYLOAD_DATA_COUNT];
			string sPayloadName = m_cbxPayloadName.Text;
			sPayloadName = RemoveDefined(sPayloadName);
			if (sPayloadName == null)
			{
				return;
			}

			//Get the mass value
			aPayloadValues[0] = (double)m_numMass.Value;

			// Get the CoG
			TxTransformation relativeToCog = COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.Robot.Toolframe.AbsoluteLocation, m_ctrlCog.AbsoluteLocation);

			TxVector trans = relativeToCog.Translation;
			TxVector rot = m_bXYZOnly ? new TxVector() : relativeToCog.RotationRPY_XYZ;

			aPayloadValues[1] = trans.X;
			aPayloadValues[2] = trans.Y;
			aPayloadValues[3] = trans.Z;
			aPayloadValues[4] = rot.X;
			aPayloadValues[5] = rot.Y;
			aPayloadValues[6] = rot.Z;

			// Write it back, and update the UI.
			m_app.RobotSystem.Robot.SetLoadData(sPayloadName, aPayloadValues);

			FillAvailableLoadCombos();
			ClearDisplay();
			UpdateButtons();
		}

		/// <summary>
		/// ClearDisplay
		/// </summary>
		private void ClearDisplay()
		{
			m_cbxPayloadName.SelectedItem = null;
			m_cbxPayloadName.SelectedIndex = -1;
			m_cbxPayloadName.Text = "";
			m_numMass.Value = 0;
			m_ctrlCog.Reset();
		}


		private void OnSelectedPayloadIndexChanged(object sender, System.EventArgs e)
		{
			m_ctrlCog.Enabled = (m_cbxPayloadName.SelectedIndex > -1);
			UpdateButtons();
			DisplayFrame();
		}
		
		private void OnSelectedPayloadValueChanged(object sender, System.EventArgs e)
		{
			m_ctrlCog.Enabled = (m_cbxPayloadName.SelectedIndex > -1);
			UpdateButtons();
			DisplayFrame();
		}

		/// <summary>
		/// OnMassValueChangedCb Callback
		/// </summary>
		/// <param name="sender">Normal Sender</param>
		/// <param name="e">Normal Parameter</param>
		private void OnMassValueChangedCb(object sender, EventArgs e)
		{
			if (m_numMass.Value < m_numMass.Minimum)
			{
				m_numMass.Value = m_numMass.Minimum;
			}
			if (m_numMass.Value > m_numMass.Maximum)
			{
				m_numMass.Value = m_numMass.Maximum;
			}
		}
		#endregion

		#region helpers
		private string KeyNumber(int i)
		{
			return string.Format("{0,3}", i.ToString());
		}
		private string KeyNumber(string sName)
		{
			if (Robot.PayloadDefType != EnumOlpUtilToolUframeType.NAME && COlpUtilMath.IsInteger(sName))
			{
				sName = KeyNumber(COlpUtilMisc.StringToInt(sName));
			}
			return sName;
		}
		private string RemoveDefined(string sName)
		{
			if (sName == null || sName == "")
			{
				return sName;
			}

			if (sName.EndsWith(" - (defined)"))
			{
				return sName.Substring(0, sName.Length - " - (defined)".Length).Trim();
			}

			return sName;
		}
		#endregion
	}
}
