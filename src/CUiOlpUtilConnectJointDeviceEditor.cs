/*
 * A dialog collects a device, one of that device's driving joints (chosen by name) and an index
 * capped at 9, then hands them back to the caller. The constructors store optional preset values,
 * and InitUi fills the device list from the robot system before applying those presets to the
 * controls. Each device event (pick, selection or valid typed text) refills the joint list from
 * the chosen device's driving joints and rechecks whether OK may be enabled. OK reads the final
 * values from the controls into fields, runs the callback so the caller can read Device, Joint and
 * Index, and then closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
	public class CUiOlpUtilConnectJointDeviceEditor : CUiOlpUtilTxForm
	{
		private COlpUtilOperationEditor m_app = null;
		private OlpUtilVoidDelegate m_okCallback = null;
		private ITxDevice m_device = null;
		private TxJoint m_joint = null;
		/// <summary>
		/// -99999 marks "no index supplied", so InitUi leaves the spin box at its default while the
		/// value is still -99999.
		/// </summary>
		private int m_index = -99999;

		public CUiOlpUtilConnectJointDeviceEditor( COlpUtilOperationEditor app,
													OlpUtilVoidDelegate okCallback )
		{
			InitializeComponent();
			m_app = app;
			m_okCallback = okCallback;

			InitUi();
		}

		public CUiOlpUtilConnectJointDeviceEditor( COlpUtilOperationEditor app,
													ITxDevice device,
													TxJoint joint,
													int index,
													OlpUtilVoidDelegate okCallback )
		{
			InitializeComponent();
			m_app = app;
			m_okCallback = okCallback;
			m_device = device;
			m_joint = joint;
			m_index = index;

			InitUi();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public ITxDevice Device
		{
			get
			{
				return m_device;
			}
		}

		public TxJoint Joint
		{
			get
			{
				return m_joint;
			}
		}

		public int Index
		{
			get
			{
				return m_index;
			}
		}

		private void InitUi()
		{
			// The device list is filled first so the presets below are applied to a populated
			// combo; a preset that throws is ignored and that control is left as it was.
			COlpUtilMisc.InitializeDeviceComboWithAllAvailableDevices( ref m_cbxDevice, m_app.RobotSystem );
			m_cbxJoint.Enabled = false;
			m_numJointIndex.Enabled = true;

			if ( m_device != null )
			{
				try
				{
					m_cbxDevice.Object = m_device;
				}
				catch
				{}
			}

			if ( m_joint != null )
			{
				try
				{
					m_cbxJoint.Text = m_joint.Name;
				}
				catch
				{}
			}

			if ( m_index != -99999 )
			{
				m_numJointIndex.Value = (Decimal)m_index;
			}

			m_cbxDevice.Focus();
			EnableDisableOkButton();
		}

		/// <summary>
		/// OK needs both a device object and non-empty joint text; the index is not checked because
		/// the spin box always holds a number.
		/// </summary>
		private void EnableDisableOkButton()
		{
			bool enable = false;

			if (	( m_cbxDevice.Object != null ) &&
					( m_cbxJoint.Text != "" ) )
			{
				enable = true;
			}
			
			m_btnOk.Enabled = enable;
		}
		
		#region Windows Form Designer generated code
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOk;
		internal System.Windows.Forms.Label m_lblAction;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Label Label2;
		internal Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl m_cbxDevice;
		private CCtrlOlpUtilJointComboBox m_cbxJoint;
		internal System.Windows.Forms.Label label3;
		private CCtrlOlpUtilNumericUpDown m_numJointIndex;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilConnectJointDeviceEditor));
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_numJointIndex = new TxEuOlpUtil.CCtrlOlpUtilNumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cbxJoint = new TxEuOlpUtil.CCtrlOlpUtilJointComboBox();
			this.m_lblAction = new System.Windows.Forms.Label();
			this.m_cbxDevice = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_numJointIndex)).BeginInit();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOk.Location = new System.Drawing.Point(64, 120);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(75, 24);
			this.m_btnOk.TabIndex = 16;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.OkClickCb);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(144, 120);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 24);
			this.m_btnCancel.TabIndex = 17;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.CancelClickCb);
			// 
			// m_numJointIndex
			// 
			this.m_numJointIndex.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_numJointIndex.Location = new System.Drawing.Point(80, 86);
			this.m_numJointIndex.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
			this.m_numJointIndex.Name = "m_numJointIndex";
			this.m_numJointIndex.Size = new System.Drawing.Size(140, 20);
			this.m_numJointIndex.TabIndex = 25;
			this.m_numJointIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label3
			// 
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(7, 86);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 14);
			this.label3.TabIndex = 24;
			this.label3.Text = "Index:";
			// 
			// m_cbxJoint
			// 
			this.m_cbxJoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_cbxJoint.FormattingEnabled = true;
			this.m_cbxJoint.Location = new System.Drawing.Point(80, 57);
			this.m_cbxJoint.Name = "m_cbxJoint";
			this.m_cbxJoint.Size = new System.Drawing.Size(140, 21);
			this.m_cbxJoint.TabIndex = 23;
			this.m_cbxJoint.SelectedIndexChanged += new System.EventHandler(this.JointSelectionChangedCb);
			// 
			// m_lblAction
			// 
			this.m_lblAction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblAction.Location = new System.Drawing.Point(8, 8);
			this.m_lblAction.Name = "m_lblAction";
			this.m_lblAction.Size = new System.Drawing.Size(203, 14);
			this.m_lblAction.TabIndex = 22;
			this.m_lblAction.Text = "Connect joint to robot ext axis by index";
			// 
			// m_cbxDevice
			// 
			this.m_cbxDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_cbxDevice.DropDownHeight = 106;
			this.m_cbxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.m_cbxDevice.ListenToPick = true;
			this.m_cbxDevice.Location = new System.Drawing.Point(80, 28);
			this.m_cbxDevice.Name = "m_cbxDevice";
			this.m_cbxDevice.Object = null;
			this.m_cbxDevice.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Level4;
			this.m_cbxDevice.Size = new System.Drawing.Size(140, 20);
			this.m_cbxDevice.TabIndex = 20;
			this.m_cbxDevice.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.DeviceCollection;
			this.m_cbxDevice.SelectionChanged += new System.EventHandler(this.DeviceSelectionChangedCb);
			this.m_cbxDevice.TypeInvalid += new System.EventHandler(this.DeviceTypeInvalidCb);
			this.m_cbxDevice.TypeValid += new System.EventHandler(this.DeviceTypeValidCb);
			this.m_cbxDevice.Picked += new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventHandler(this.DevicePickedCb);
			// 
			// Label2
			// 
			this.Label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Label2.Location = new System.Drawing.Point(7, 60);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(72, 14);
			this.Label2.TabIndex = 19;
			this.Label2.Text = "Joint :";
			// 
			// Label1
			// 
			this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Label1.Location = new System.Drawing.Point(7, 32);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(52, 14);
			this.Label1.TabIndex = 18;
			this.Label1.Text = "Device:";
			// 
			// CUiOlpUtilConnectJointDeviceEditor
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(226, 155);
			this.Controls.Add(this.m_numJointIndex);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_cbxJoint);
			this.Controls.Add(this.m_lblAction);
			this.Controls.Add(this.m_cbxDevice);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(9999, 193);
			this.MinimumSize = new System.Drawing.Size(242, 193);
			this.Name = "CUiOlpUtilConnectJointDeviceEditor";
			this.Text = "Connect";
			this.Closed += new System.EventHandler(this.FormClosedCb);
			((System.ComponentModel.ISupportInitialize)(this.m_numJointIndex)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Handles a device picked in the scene; a picked object that is not a device clears the
		/// combo text and m_device.
		/// </summary>
		private void DevicePickedCb( object sender, TxObjComboBoxCtrl_PickedEventArgs args )
		{
			ITxDevice device = args.Obj as ITxDevice;
			m_device = device;
			
			if ( device == null )
			{
				m_cbxDevice.Text = "";
			}
			else
			{
				m_numJointIndex.Enabled = true;
				m_cbxJoint.Enabled = true;
				// The joint list is rebuilt from the device's driving joints each time, so joints
				// from the previous device do not remain in the list.
				m_cbxJoint.Init( m_device.DrivingJoints, null );
			}
			
			EnableDisableOkButton();
		}

		private void DeviceSelectionChangedCb( object sender, System.EventArgs e )
		{
			m_device = m_cbxDevice.Object as ITxDevice;

			if ( m_device == null )
			{
				m_cbxDevice.Text = "";
			}
			else
			{
				m_numJointIndex.Enabled = true;
				m_cbxJoint.Enabled = true;
				m_cbxJoint.Init( m_device.DrivingJoints, null );
			}
			
			EnableDisableOkButton();
		}

		/// <summary>
		/// Typed text that is not a valid device clears and disables the joint list and the index,
		/// but m_device keeps its earlier value.
		/// </summary>
		private void DeviceTypeInvalidCb( object sender, System.EventArgs e )
		{
			m_cbxJoint.Items.Clear();
			m_numJointIndex.Enabled = false;
			m_cbxJoint.Enabled = false;
			EnableDisableOkButton();
		}

		private void DeviceTypeValidCb( object sender, System.EventArgs e )
		{
			m_device = m_cbxDevice.Object as ITxDevice;
			
			if ( m_device == null )
			{
				m_cbxDevice.Text = "";
			}
			else
			{
				m_numJointIndex.Enabled = true;
				m_cbxJoint.Enabled = true;
				m_cbxJoint.Init( m_device.DrivingJoints, null );
			}
			
			EnableDisableOkButton();
		}

		private void JointSelectionChangedCb( object sender, System.EventArgs e )
		{
			EnableDisableOkButton();
		}
		
		/// <summary>
		/// The values are reread from the controls because the fields may still hold the presets.
		/// </summary>
		private void OkClickCb( object sender, System.EventArgs e )
		{
			m_device = m_cbxDevice.Object as ITxDevice;
			// Resolves the joint by name on the chosen device; the result is null if the lookup
			// does not yield a TxJoint.
			m_joint = COlpUtilMisc.GetJointIdByName( m_device , m_cbxJoint.Text) as TxJoint;
			m_index = (int)m_numJointIndex.Value;
			// The callback runs before Close so the caller reads the properties while the form is
			// still open.
			m_okCallback();
			Close();
		}

		private void CancelClickCb( object sender, System.EventArgs e )
		{
			Close();
		}
		
		private void FormClosedCb( object sender, System.EventArgs e )
		{
			// Drops the device combo's focus when the form closes, because that combo was set to
			// listen for picks.
			m_cbxDevice.LoseFocus();
		}
	}
}
