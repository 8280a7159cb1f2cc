using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Lets the user check the procedures of an uploaded program for which subroutines are
    /// to be created. OK closes the dialog with DialogResult.OK.
    /// \endif
    public class CUiOlpUtilProceduresSelector : CUiOlpUtilTxForm
    {
        #region Members

        private List<tOlpUtilProcedureNameAndBody> m_procedures;
        private List<tOlpUtilProcedureNameAndBody> m_selectedProcedures = new List<tOlpUtilProcedureNameAndBody>();

        private CheckedListBox m_lbxProcedures;
        private Panel m_pnlButtons;
        private Button m_btnSelectAll;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        /// \if EnglishDoc
        /// \brief procedures: the procedures offered, all checked at first.
        /// \endif
        public CUiOlpUtilProceduresSelector(List<tOlpUtilProcedureNameAndBody> procedures)
        {
            InitializeComponent();
            m_procedures = procedures ?? new List<tOlpUtilProcedureNameAndBody>();
            foreach (tOlpUtilProcedureNameAndBody proc in m_procedures)
            {
                m_lbxProcedures.Items.Add(proc.Name, true);
            }
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The checked procedures (valid once OK was pressed).
        /// \endif
        public List<tOlpUtilProcedureNameAndBody> SelectedProcedures
        {
            get { return m_selectedProcedures; }
        }

        #endregion

        #region Implementation

        private void OnSelectAllClickCb(object sender, EventArgs e)
        {
            for (int i = 0; i < m_lbxProcedures.Items.Count; i++)
            {
                m_lbxProcedures.SetItemChecked(i, true);
            }
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_selectedProcedures = new List<tOlpUtilProcedureNameAndBody>();
            for (int i = 0; i < m_procedures.Count; i++)
            {
                if (m_lbxProcedures.GetItemChecked(i))
                {
                    m_selectedProcedures.Add(m_procedures[i]);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lbxProcedures = new CheckedListBox();
            this.m_pnlButtons = new Panel();
            this.m_btnSelectAll = new Button();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_lbxProcedures
            //
            this.m_lbxProcedures.CheckOnClick = true;
            this.m_lbxProcedures.Dock = DockStyle.Fill;
            this.m_lbxProcedures.IntegralHeight = false;
            this.m_lbxProcedures.TabIndex = 0;
            this.m_lbxProcedures.Name = "m_lbxProcedures";
            //
            // m_btnSelectAll
            //
            this.m_btnSelectAll.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.m_btnSelectAll.Location = new Point(8, 8);
            this.m_btnSelectAll.Size = new Size(80, 24);
            this.m_btnSelectAll.Text = "Select All";
            this.m_btnSelectAll.TabIndex = 1;
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.Click += new EventHandler(this.OnSelectAllClickCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnOk.Location = new Point(126, 8);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnCancel.Location = new Point(212, 8);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // m_pnlButtons
            //
            this.m_pnlButtons.Dock = DockStyle.Bottom;
            this.m_pnlButtons.Height = 40;
            this.m_pnlButtons.Width = 300;
            this.m_pnlButtons.Controls.AddRange(new Control[] { this.m_btnSelectAll, this.m_btnOk, this.m_btnCancel });
            //
            // CUiOlpUtilProceduresSelector
            //
            this.Controls.Add(this.m_lbxProcedures);
            this.Controls.Add(this.m_pnlButtons);
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(300, 280);
            this.MinimumSize = new Size(300, 200);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CUiOlpUtilProceduresSelector";
            this.Text = "Procedures";
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
