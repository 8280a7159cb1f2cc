/*
 * Fills a gripper combo from the application's robot and can preselect a given gripper. OK stays
 * enabled only while the combo holds an ITxGripper. Pick, selection and type events all recheck
 * that state. OK stores the choice in Gripper, runs the callback and closes the form. Cancel
 * closes without changing Gripper.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Dialog that lets the user select one of the robot's grippers.
    /// </summary>
    public class CUiOlpUtilGripperSelector : CUiOlpUtilTxForm
    {
        #region members
        /// <summary>
        /// Source of RobotSystem, which the Robot property casts.
        /// </summary>
        private COlpUtilApplicationLayer m_app;

        internal System.Windows.Forms.Label label2;
        internal Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl m_cbxGripper;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        /// <summary>
        /// Runs on OK after m_gripper has been updated, so the callback can read Gripper.
        /// </summary>
        private OlpUtilVoidDelegate m_okCallback;
        /// <summary>
        /// Holds the preselected gripper from the second constructor and, after OK, the combo's
        /// gripper. Cancel leaves it unchanged.
        /// </summary>
        private Tecnomatix.Engineering.ITxGripper m_gripper;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #endregion

        #region constructors and Dispose
        public CUiOlpUtilGripperSelector(COlpUtilApplicationLayer app, String caption, OlpUtilVoidDelegate okCallback)
		{
			// The combo must exist before InitUi fills it, so InitializeComponent runs first.
			InitializeComponent();
			m_app = app;
            m_okCallback = okCallback;
            InitUi(caption);
		}

        public CUiOlpUtilGripperSelector(COlpUtilApplicationLayer app, String caption, Tecnomatix.Engineering.ITxGripper gripper, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            // Assigned before InitUi so the combo can preselect it.
            m_gripper = gripper;
            m_okCallback = okCallback;
            InitUi(caption);
        }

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

        #region public properties

        public ITxGripper Gripper
        {
            get { return m_gripper; }
        }

        #endregion

        #region helper properties and methods

        public COlpUtilRobot Robot
        {
            // Null when RobotSystem is not a COlpUtilRobot.
            get { return m_app.RobotSystem as COlpUtilRobot; }
        }

        private void InitUi(String caption)
        {
            this.Text = caption;
            COlpUtilMisc.InitializeGripperComboWithAllRobotGrippers(ref m_cbxGripper, this.Robot);

            if (m_gripper != null)
            {
                try
                {
                    // Any exception from setting the preselection is swallowed, leaving the combo
                    // without a selection. EnableDisableOkButton then disables OK.
                    m_cbxGripper.Object = m_gripper;
                }
                catch
                {
                }
            }

            m_cbxGripper.Focus();
			base.ActiveControl  = m_cbxGripper;

            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            bool enable = false;

            // This is a type test, so null and any non-gripper object disable OK.
            if (m_cbxGripper.Object is ITxGripper)
                enable = true;

            m_btnOk.Enabled = enable;
        }
        #endregion

        #region method to initialize the font and UI components

        private void InitializeComponent()
        {
            this.m_cbxGripper = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cbxGripper
            // 
            this.m_cbxGripper.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cbxGripper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_cbxGripper.ListenToPick = true;
            this.m_cbxGripper.Location = new System.Drawing.Point(70, 9);
            this.m_cbxGripper.Name = "m_cbxGripper";
            this.m_cbxGripper.Object = null;
            this.m_cbxGripper.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.TopLevel;
            this.m_cbxGripper.Size = new System.Drawing.Size(153, 24);
            this.m_cbxGripper.TabIndex = 0;
            this.m_cbxGripper.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.Gripper;
            this.m_cbxGripper.SelectionChanged += new System.EventHandler(this.m_cbxDeviceSelectionChangedCb);
            this.m_cbxGripper.TypeInvalid += new System.EventHandler(this.m_cbxDeviceTypeInvalid);
            this.m_cbxGripper.TypeValid += new System.EventHandler(this.m_cbxDeviceTypeValid);
            this.m_cbxGripper.Picked += new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxDevicePickedCb);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 14);
            this.label2.TabIndex = 23;
            this.label2.Text = "Gripper:";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_btnCancel.Location = new System.Drawing.Point(148, 50);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 24);
            this.m_btnCancel.TabIndex = 22;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancelClickCb);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_btnOk.Location = new System.Drawing.Point(67, 50);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 24);
            this.m_btnOk.TabIndex = 21;
            this.m_btnOk.Text = "OK";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOkClickCb);
            // 
            // CUiOlpUtilGripperSelector
            // 
            this.ClientSize = new System.Drawing.Size(235, 86);
            this.Controls.Add(this.m_cbxGripper);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CUiOlpUtilGripperSelector";
            this.Closed += new System.EventHandler(this.FormClosedCb);
            this.ResumeLayout(false);

        }
        #endregion

        #region callbacks

        private void m_cbxDevicePickedCb(object sender, Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventArgs args)
        {
           EnableDisableOkButton();
        }
        private void m_cbxDeviceSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_cbxDeviceTypeInvalid(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_cbxDeviceTypeValid(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_btnOkClickCb(object sender, System.EventArgs e)
        {
            // The gripper is stored before the callback so the callback sees the new selection.
            m_gripper = m_cbxGripper.Object as ITxGripper;
            m_okCallback();
            this.Close();
        }

        private void m_btnCancelClickCb(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void FormClosedCb(object sender, EventArgs e)
        {
            // Runs on every close, whether it came from OK, Cancel or the window frame.
            m_cbxGripper.LoseFocus();
        }
        #endregion
    }
}
