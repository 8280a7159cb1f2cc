using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects the compound part of the cell that holds the weld and seam features
    /// (the master part container). SelectedCompoundPart is null when the user cancels.
    /// \endif
    public class CUiOlpUtilCompoundPartSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilApplicationLayer m_app;
        private TxCompoundPart m_selectedCompoundPart;

        private Label m_lblCompoundPart;
        private ComboBox m_cbxCompoundPart;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        public CUiOlpUtilCompoundPartSelector(COlpUtilApplicationLayer app)
        {
            InitializeComponent();
            m_app = app;
            foreach (ITxObject obj in TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(typeof(TxCompoundPart))))
            {
                m_cbxCompoundPart.Items.Add(obj);
            }
            if (m_cbxCompoundPart.Items.Count > 0)
            {
                m_cbxCompoundPart.SelectedIndex = 0;
            }
            EnableDisableOkButton();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The selected compound part, null when none was chosen.
        /// \endif
        public TxCompoundPart SelectedCompoundPart
        {
            get { return m_selectedCompoundPart; }
        }

        #endregion

        #region Implementation

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxCompoundPart.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_selectedCompoundPart = m_cbxCompoundPart.SelectedItem as TxCompoundPart;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            m_selectedCompoundPart = null;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblCompoundPart = new Label();
            this.m_cbxCompoundPart = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblCompoundPart
            //
            this.m_lblCompoundPart.Location = new Point(12, 15);
            this.m_lblCompoundPart.Size = new Size(100, 20);
            this.m_lblCompoundPart.Text = "Compound part:";
            //
            // m_cbxCompoundPart
            //
            this.m_cbxCompoundPart.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxCompoundPart.DisplayMember = "Name";
            this.m_cbxCompoundPart.Location = new Point(118, 12);
            this.m_cbxCompoundPart.Size = new Size(180, 21);
            this.m_cbxCompoundPart.TabIndex = 0;
            this.m_cbxCompoundPart.Name = "m_cbxCompoundPart";
            this.m_cbxCompoundPart.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(132, 48);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(218, 48);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilCompoundPartSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblCompoundPart, this.m_cbxCompoundPart, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilCompoundPartSelector";
            this.Text = "Select Compound Part";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
