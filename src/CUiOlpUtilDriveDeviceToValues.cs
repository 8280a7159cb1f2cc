using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

using TxEuOlpUtil.Ui;
using TxEuOlpUtil.Ui.Controls;
using System.Drawing;



namespace TxEuOlpUtil
{
	/// <summary>
	/// Class represents user interface used for SetJointValues and DriveJointsToValues operations definition.
	/// </summary>
	public class CUiOlpUtilDriveDeviceToValues : CUiOlpUtilTxForm
	{
		private System.Windows.Forms.CheckBox		m_chbSinchronize;
		private System.Windows.Forms.Label			m_lblDevice;
		private TxObjComboBoxCtrl					m_cbxDevice;
		private System.Windows.Forms.GroupBox		m_gbxJointsValues;
		private System.Windows.Forms.Button			m_btnOk;
		private System.Windows.Forms.Button			m_btnCancel;
		private System.ComponentModel.Container components = null;

		private COlpUtilOperationEditor				m_app;
		private OlpUtilVoidDelegate					m_okCallback;
		private ITxDevice							m_device;
		private bool								m_isSynchronized;
		private Dictionary<string, double>			m_jointValuePairs;
		private List<CCtrlOlpUtilJointValueEditor>	m_jointValueEditors;

		private static Size							m_initFormSize;
		private static Size							m_initGbxSize;
		private const int							C_INT_DIALOG_MAX_WIDTH = 9999;	

		/// <summary>
		/// Construct the window for new operation creation.
		/// </summary>
		/// <param name="app">Application layer object</param>
		/// <param name="okCallback"></param>
		public CUiOlpUtilDriveDeviceToValues( COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			m_initFormSize = this.Size;
			m_initGbxSize = m_gbxJointsValues.Size;
			m_jointValuePairs = new Dictionary<string, double>();	
			m_jointValueEditors = new List<CCtrlOlpUtilJointValueEditor>();	
			m_okCallback = okCallback;
			m_app = app;
			InitUi();
		}

		/// <summary>
		/// Constructs a modification window.
		/// </summary>
		/// <param name="app">Application layer object</param>
		/// <param name="device"></param>
		/// <param name="jointValuePairs"></param>
		/// <param name="isSynchronized"></param>
		/// <param name="okCallback"></param>
		public CUiOlpUtilDriveDeviceToValues( COlpUtilOperationEditor app, ITxDevice device, List<string> jointValuePairs, bool isSynchronized,
			OlpUtilVoidDelegate okCallback)
		{
			// Required for Windows Form Designer support
			InitializeComponent();		
			m_initFormSize = this.Size;
			m_initGbxSize = m_gbxJointsValues.Size;
			m_jointValuePairs = new Dictionary<string, double>();	
			m_jointValueEditors = new List<CCtrlOlpUtilJointValueEditor>();	
			m_app = app;
			m_device = device;
			m_isSynchronized = isSynchronized;

			//Go through the string and extract the dictionary entries
			foreach (string s in jointValuePairs)
			{
				//Get the joint
				string[] jointValuePair = Regex.Split(s, ":");
				if (jointValuePair.Length != 2)
				{
					//unknown format, we can not go further.
					break;
				}
				string name = jointValuePair[0];
				//Get the value and convert to a double
				double val = COlpUtilMisc.StringToDouble(jointValuePair[1]);
				m_jointValuePairs.Add(name, val);
			}
			
			// It appears that we don't have the joint names, but only their values.			
			// This case always appears when we switch configuration and ignore joint names 
			// since otherwise we would not be able to change the configuration (no multiTask support)
			if (m_jointValuePairs.Count == 0)
			{
				if (device.DrivingJoints.Count == jointValuePairs.Count)
				{
					int index = 0;
					foreach (TxJoint joint in device.DrivingJoints)
					{
						double val = COlpUtilMisc.StringToDouble(jointValuePairs[index++]);
						if (joint.Type == TxJoint.TxJointType.Rotary)
						{
							// we read radians, so we need to convert them to degrees.
							val = COlpUtilMath.RadToDeg(val);
						}
						m_jointValuePairs.Add(joint.Name, val);
					}
				}
			}

			m_okCallback = okCallback;
			InitUi();
		}

		/// <summary>
		/// Clean up any resources being used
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

		/// <summary>
		/// Gets the new device to drive
		/// </summary>
		public ITxDevice Device		
		{
			get { return m_device; }
		}

		/// <summary>
		/// Gets whether the new operation is synchronized or not
		/// </summary>
		public bool IsSynchronized	
		{
			get { return m_isSynchronized; }
		}
		
		/// <summary>
		/// Gets a list of joint names and values that were driven at teh moment the window was closed.
		/// </summary>
		public Dictionary<string, double> JointValuePairs	
		{
			get { return m_jointValuePairs; }
			set { m_jointValuePairs = value; }
		}							


		/// <summary>
		/// Initializes dialog user interface.
		/// </summary>
		private void InitUi()
		{
			COlpUtilMisc.InitializeDeviceComboWithAllAvailableDevices(ref m_cbxDevice, m_app.RobotSystem);			
			if (m_device != null)
			{
				try
				{
					m_cbxDevice.Object = m_device;
				}
				catch
				{
				}
			}	
			if (IsSynchronized == true)
			{
				m_chbSinchronize.Checked = true;
			}
			else
			{
				m_chbSinchronize.Checked = false;
			}
			UpdateUi();
			m_cbxDevice.Focus();
			this.ActiveControl = m_cbxDevice;
		}

		/// <summary>
		/// Update the UI after the robot selection changed.
		/// </summary>
		private void UpdateUi()
		{
			m_gbxJointsValues.Controls.Clear();
			int xOffset = 6; 
			int yOffset = 14;
			Size formSize = m_initFormSize; 
			Size gbxSize = m_initGbxSize;

			m_device = m_cbxDevice.Object as ITxDevice;
			m_jointValueEditors = new List<CCtrlOlpUtilJointValueEditor>();
			Dictionary<string, double> pairs = new Dictionary<string, double>();

			if (m_device != null && m_device.DrivingJoints.Count > 0)
			{
				foreach (TxJoint joint in m_device.DrivingJoints)
				{
					CCtrlOlpUtilJointValueEditor cb;
					if (!m_jointValuePairs.ContainsKey(joint.Name))
					{
						cb = new CCtrlOlpUtilJointValueEditor(joint);
						m_jointValueEditors.Add(cb);
						double val = joint.CurrentValue;
						if (joint.Type == TxJoint.TxJointType.Rotary)
						{
							val = COlpUtilMath.RadToDeg(val);
						}
						cb.IsControlUsedChanged = new OlpUtilVoidDelegate(EnableDisableOkButton);
						cb.IsUsed = false;
					}
					else
					{
						// Present already, just copy the previous value
						double val = m_jointValuePairs[joint.Name];
						pairs.Add(joint.Name, val);

						cb = new CCtrlOlpUtilJointValueEditor(joint.Name, val, m_device);
						m_jointValueEditors.Add(cb);
						cb.IsControlUsedChanged = new OlpUtilVoidDelegate(EnableDisableOkButton);
						cb.IsUsed = true;
					}
					cb.Location = new Point(xOffset, yOffset);
					yOffset += cb.Height + 1;
					cb.Joint = joint;
					cb.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
					m_gbxJointsValues.Controls.Add(cb);
					formSize.Height = (int) formSize.Height + cb.Size.Height;
					gbxSize.Height = (int) gbxSize.Height + cb.Size.Height;
				}
				m_jointValuePairs = pairs;
			}
			EnableDisableOkButton();
			
			Size maxSize = new Size(C_INT_DIALOG_MAX_WIDTH, formSize.Height);
			this.Size = formSize;
			this.MinimumSize = formSize;  
			this.MaximumSize = maxSize;
			
			m_gbxJointsValues.Size = gbxSize;

			//refresh after resizing
			this.Update();
			this.Refresh();
		}

		/// <summary>
		/// Method allows OK button to be enabled only if at least one edit box is used.
		/// </summary>
		private void EnableDisableOkButton()
		{
			bool isAtLeastOneUsed = false;
			
			if (m_cbxDevice.Object != null)
			{
				foreach (CCtrlOlpUtilJointValueEditor editor in m_jointValueEditors)
				{
					if (editor.IsUsed == true)
					{
						isAtLeastOneUsed = true;
						break;
					}
				}
			}
			m_btnOk.Enabled = isAtLeastOneUsed;
			return;			
		}
		
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources;
            resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilDriveDeviceToValues));
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_chbSinchronize = new System.Windows.Forms.CheckBox();
            this.m_lblDevice = new System.Windows.Forms.Label();
            this.m_gbxJointsValues = new System.Windows.Forms.GroupBox();
            this.m_cbxDevice = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOkClickCb);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancelClickCb);
            // 
            // m_chbSinchronize
            // 
            resources.ApplyResources(this.m_chbSinchronize, "m_chbSinchronize");
            this.m_chbSinchronize.Name = "m_chbSinchronize";
            // 
            // m_lblDevice
            // 
            resources.ApplyResources(this.m_lblDevice, "m_lblDevice");
            this.m_lblDevice.Name = "m_lblDevice";
            // 
            // m_gbxJointsValues
            // 
            resources.ApplyResources(this.m_gbxJointsValues, "m_gbxJointsValues");
            this.m_gbxJointsValues.Name = "m_gbxJointsValues";
            this.m_gbxJointsValues.TabStop = false;
            // 
            // m_cbxDevice
            // 
            resources.ApplyResources(this.m_cbxDevice, "m_cbxDevice");
            this.m_cbxDevice.DropDownHeight = 106;
            this.m_cbxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_cbxDevice.ListenToPick = true;
            this.m_cbxDevice.Name = "m_cbxDevice";
            this.m_cbxDevice.Object = null;
            this.m_cbxDevice.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Object;
            this.m_cbxDevice.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.All;
            this.m_cbxDevice.SelectionChanged += new System.EventHandler(this.m_cbxDevice_SelectionChangedCb);
            this.m_cbxDevice.Picked += new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxDevice_SelectionChangedCb);
            this.m_cbxDevice.Enter += new System.EventHandler(this.m_cbxDevice_Enter);
            this.m_cbxDevice.Leave += new System.EventHandler(this.m_cbxDevice_Leave);
            // 
            // CUiOlpUtilDriveDeviceToValues
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_chbSinchronize);
            this.Controls.Add(this.m_lblDevice);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_gbxJointsValues);
            this.Controls.Add(this.m_cbxDevice);
            this.Name = "CUiOlpUtilDriveDeviceToValues";
            this.Closed += new System.EventHandler(this.FormClosedCb);
            this.ResumeLayout(false);

		}

		#endregion		

		#region Ui event callbacks

		/// <summary>
		/// Handles switch of the device by the user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void m_cbxDevice_SelectionChangedCb(object sender, EventArgs args)
		{
			UpdateUi();
		}
		
		/// <summary>
		/// User completes the dialog successfully.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnOkClickCb(object sender, System.EventArgs e)
		{
			m_isSynchronized = m_chbSinchronize.Checked;					

			foreach (CCtrlOlpUtilJointValueEditor editor in m_jointValueEditors)
			{
				if (editor.Joint != null)
				{
					if (editor.IsUsed == true && editor.Value != -999999.270471)
					{
						double jointValue = editor.Value;
						JointValuePairs[editor.Joint.Name] = jointValue;
					}
					else
					{
						JointValuePairs.Remove(editor.Joint.Name);
					}
				}
			}
			
			m_okCallback();
			Close();
		}

		/// <summary>
		/// User cancels the dialog.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnCancelClickCb(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Acts on dialog close.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormClosedCb(object sender, EventArgs e)
		{
			m_cbxDevice.LoseFocus();
		}

		/// <summary>
		/// Dialog lost its focus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_cbxDevice_Leave(object sender, EventArgs e)
		{
			m_cbxDevice.ListenToPick = false;
		}

		/// <summary>
		/// Dialog gained the focus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_cbxDevice_Enter(object sender, EventArgs e)
		{
			m_cbxDevice.ListenToPick = true;
		}

        private void m_cbxDevice_SelectionChangedCb(object sender, TxObjComboBoxCtrl_PickedEventArgs args)
        {
            UpdateUi();
        }
		#endregion		
	}
}
