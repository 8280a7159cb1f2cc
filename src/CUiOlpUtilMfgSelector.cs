/*
 * Fills a manufacturing-feature combo with all available features and can preselect a given
 * feature. Unlike the gripper and gun dialogs, the combo is filled without any robot. OK is
 * enabled whenever the combo holds any object, and pick, selection and type events recheck that.
 * OK stores the choice in MfgFeature, runs the callback and closes the form. Cancel closes without
 * changing MfgFeature.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    public class CUiOlpUtilMfgSelector : CUiOlpUtilTxForm
    {
        #region members
        private COlpUtilApplicationLayer m_app;

        internal System.Windows.Forms.Label label2;
        internal Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl m_cbxMfg;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private OlpUtilVoidDelegate m_okCallback;
        /// <summary>
        /// Holds the preselected feature from the second constructor and, after OK, the combo's
        /// object cast to TxMfgFeature. Cancel leaves it unchanged.
        /// </summary>
        private Tecnomatix.Engineering.TxMfgFeature m_mfgFeature;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region constructors and Dispose
        public CUiOlpUtilMfgSelector(COlpUtilApplicationLayer app, String caption, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            InitUi(caption);
        }

        public CUiOlpUtilMfgSelector(COlpUtilApplicationLayer app, String caption, Tecnomatix.Engineering.TxMfgFeature mfgFeature, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            // Assigned before InitUi so the combo can preselect it.
            m_mfgFeature = mfgFeature;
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

        public Tecnomatix.Engineering.TxMfgFeature MfgFeature
        {
            get { return m_mfgFeature; }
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
            COlpUtilMisc.InitializeMfgComboWithAllAvailableMfgs(ref m_cbxMfg);

            if (m_mfgFeature != null)
            {
                try
                {
                    // Exceptions are swallowed, so a feature the combo rejects leaves no selection
                    // and OK disabled.
                    m_cbxMfg.Object = m_mfgFeature;
                }
                catch
                {
                }
            }

            m_cbxMfg.Focus();

            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            bool enable = false;

            // Any non-null object enables OK. Checking the object's type is left to the MfgFeature
            // validator set on the combo.
            if (m_cbxMfg.Object != null)
                enable = true;

            m_btnOk.Enabled = enable;
        }
        #endregion

        #region method to initialize the font and UI components

        private void InitializeComponent()
        {
            this.m_cbxMfg = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cbxMfg
            // 
            this.m_cbxMfg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cbxMfg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_cbxMfg.ListenToPick = true;
            this.m_cbxMfg.Location = new System.Drawing.Point(70, 9);
            this.m_cbxMfg.Name = "m_cbxMfg";
            this.m_cbxMfg.Object = null;
            this.m_cbxMfg.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.TopLevel;
            this.m_cbxMfg.Size = new System.Drawing.Size(153, 24);
            this.m_cbxMfg.TabIndex = 0;
            this.m_cbxMfg.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.MfgFeature;
            this.m_cbxMfg.SelectionChanged += new System.EventHandler(this.m_cbxMfgSelectionChangedCb);
            this.m_cbxMfg.TypeInvalid += new System.EventHandler(this.m_cbxMfgTypeInvalid);
            this.m_cbxMfg.TypeValid += new System.EventHandler(this.m_cbxMfgTypeValid);
            this.m_cbxMfg.Picked += new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxMfgPickedCb);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 14);
            this.label2.TabIndex = 23;
            this.label2.Text = "Mfg:";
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
            // CUiOlpUtilMfgSelector
            // 
            this.ClientSize = new System.Drawing.Size(235, 86);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_cbxMfg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CUiOlpUtilMfgSelector";
            this.Closed += new System.EventHandler(this.FormClosedCb);
            this.ResumeLayout(false);

        }
        #endregion

        #region callbacks

        private void m_cbxMfgPickedCb(object sender, Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl_PickedEventArgs args)
        {
            EnableDisableOkButton();
        }

        private void m_cbxMfgSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_cbxMfgTypeInvalid(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_cbxMfgTypeValid(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void m_btnOkClickCb(object sender, System.EventArgs e)
        {
            // An object that is not a TxMfgFeature is stored as null. The store happens before the
            // callback so the callback sees the new MfgFeature.
            m_mfgFeature = m_cbxMfg.Object as TxMfgFeature;
            m_okCallback();
            this.Close();
        }

        private void m_btnCancelClickCb(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void FormClosedCb(object sender, EventArgs e)
        {
            // Runs on every close, including Cancel and closing the window frame.
            m_cbxMfg.LoseFocus();
        }
        #endregion
    }
}
