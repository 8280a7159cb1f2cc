using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Tecnomatix.Engineering;
using TxEuOlpUtil.RobotSetup;

namespace TxEuOlpUtil
{
	/// <summary>
	/// This is a Gun Definition dialog window
	/// </summary>
	public class CUiOlpUtilGunDefinition : CUiOlpUtilTxForm
	{
		private System.ComponentModel.Container components = null;

		#region Constants
		private const int C_LAST_USED_TAB_INDEX		= 9;
		private const int C_DOWN_MAPPING_SETUP_DIALOG_SIZE = 90;

		private const int C_ITEM_CTRL_INIT_X		= 2;
		private const int C_ITEM_CTRL_INIT_Y		= 2;
		private const int C_ITEM_CTRL_STEP			= 4;
		private const int C_SCROLL_SIZE				= 16;
		#endregion

		#region Member variables
		protected COlpUtilRobotSetup m_app;


		protected System.Windows.Forms.Button m_btnDelete;
		protected System.Windows.Forms.Button m_btnCancel;
		protected System.Windows.Forms.Button m_btnApply;
		protected CCtrlOlpUtilGunDefinition m_ctrlOlpUtilGunDefinition;
		#endregion
		
		#region Constructor and Destructor
		public CUiOlpUtilGunDefinition()
		{
		}
		public CUiOlpUtilGunDefinition(COlpUtilRobotSetup app)
		{
			m_ctrlOlpUtilGunDefinition = new CCtrlOlpUtilGunDefinition(app);
			m_ctrlOlpUtilGunDefinition.UpdateUi = new EventHandler(UpdateUiCb);
			
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Init the members
			m_app = app;

			// Init the UI
			InitUi();
	}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilGunDefinition));
			this.m_btnDelete = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_btnDelete
			// 
			resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
			this.m_btnDelete.Name = "m_btnDelete";
			this.m_btnDelete.Click += new System.EventHandler(this.DeleteClickCb);
			// 
			// m_btnCancel
			// 
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Click += new System.EventHandler(this.CloseClickCb);
			// 
			// m_btnApply
			// 
			resources.ApplyResources(this.m_btnApply, "m_btnApply");
			this.m_btnApply.Name = "m_btnApply";
			this.m_btnApply.Click += new System.EventHandler(this.OkClickCb);
			// 
			// m_ctrlOlpUtilGunDefinition
			// 
			resources.ApplyResources(this.m_ctrlOlpUtilGunDefinition, "m_ctrlOlpUtilGunDefinition");
			this.m_ctrlOlpUtilGunDefinition.Name = "m_ctrlOlpUtilGunDefinition";
			// 
			// CUiOlpUtilGunDefinition
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_ctrlOlpUtilGunDefinition);
			this.Controls.Add(this.m_btnApply);
			this.Controls.Add(this.m_btnDelete);
			this.Controls.Add(this.m_btnCancel);
			this.Name = "CUiOlpUtilGunDefinition";
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Public Method
		#endregion

		#region Protected Method
		protected virtual void InitUi()
		{
			m_ctrlOlpUtilGunDefinition.InitUi();
			EnableDisableButtons();
		}
		#endregion

		#region Control callback
		protected virtual void UpdateUiCb(System.Object sender, System.EventArgs e)
		{
			EnableDisableButtons();
		}
		#endregion		

		#region Private Method
		protected void EnableDisableButtons()
		{
			bool bApplyEnabled = false;
			bool bDeleteEnabled = false;

			int nGunNumber = m_ctrlOlpUtilGunDefinition.GunNumber;
			ITxGun gun = m_ctrlOlpUtilGunDefinition.Gun;
			COlpUtilGun newGun = null;

			if (gun != null)
			{
				newGun = COlpUtilGun.WrapGun(gun, m_app);
				bApplyEnabled = true;
			}
			
			for (int i=1; i<=m_app.RobotSystem.Robot.MaxGunNumber; i++)
			{
				COlpUtilGun oriGun = m_app.RobotSystem.Robot.GetGunFromNumber(i);
				
				if (oriGun != null && newGun != null)
				{
					if (newGun.Name.CompareTo(oriGun.Name) == 0)
					{
						string nSelectedItemMountType = m_ctrlOlpUtilGunDefinition.MountType;
						string nOriginalMountType = COlpUtilMisc.GetDescription(oriGun.MountType);
						if (nOriginalMountType == nSelectedItemMountType)
						{
							bApplyEnabled = false;
							}
					}
				
					if (nGunNumber == i)
					{
						bDeleteEnabled = true;
					}
				}
			}
			
			m_btnApply.Enabled = bApplyEnabled;
			m_btnDelete.Enabled = bDeleteEnabled;
		}
		#endregion

		#region Button Callback Function
		private void CloseClickCb(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		protected virtual void OkClickCb(object sender, System.EventArgs e)
		{
			// Set the current gun to the robot
			int nGunNumber = m_ctrlOlpUtilGunDefinition.GunNumber;
			ITxGun txGun = m_ctrlOlpUtilGunDefinition.Gun;

			if (txGun != null)
			{
				COlpUtilGun olpUtilGun = COlpUtilGun.WrapGun(txGun, m_app);
				m_app.RobotSystem.Robot.SetGunFromNumber(nGunNumber, olpUtilGun);
				string sMountTypeDesc = m_ctrlOlpUtilGunDefinition.MountType;
				if (sMountTypeDesc != null)
				{
						olpUtilGun.MountType = (EnumOlpUtilMountType)COlpUtilMisc.GetEnumFromDescription(typeof(EnumOlpUtilMountType), sMountTypeDesc);
				}
			}
			
			InitUi();
			DialogResult = DialogResult.OK;
		}
		protected virtual void DeleteClickCb(object sender, System.EventArgs e)
		{
			// Delete some gun from robot
			int nGunNumber = m_ctrlOlpUtilGunDefinition.GunNumber;
			if (m_app.RobotSystem.Robot.GetGunFromNumber(nGunNumber) != null)
			{
				m_app.RobotSystem.Robot.SetGunFromNumber(nGunNumber, null);
			}
			
			InitUi();
		}
		#endregion
	}
}
