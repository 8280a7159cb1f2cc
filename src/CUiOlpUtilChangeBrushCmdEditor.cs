using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# ChangeBrush <brush>" command: the paint brush the paint gun switches to.
    /// \endif
    public class CUiOlpUtilChangeBrushCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private string m_sBrushName = string.Empty;

        private Label m_lblBrushName;
        private TextBox m_tbxBrushName;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilChangeBrushCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
            : this(app, string.Empty, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Edits a ChangeBrush command whose brush is sBrushName.
        /// \endif
        public CUiOlpUtilChangeBrushCmdEditor(COlpUtilOperationEditor app, string sBrushName, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_sBrushName = sBrushName ?? string.Empty;
            m_tbxBrushName.Text = m_sBrushName;
            EnableDisableOkButton();
        }

        #endregion

        #region Public members

        public string BrushName
        {
            get { return m_sBrushName; }
        }

        #endregion

        #region Implementation

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_tbxBrushName.Text.Trim().Length > 0;
        }

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sBrushName = m_tbxBrushName.Text.Trim();
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblBrushName = new Label();
            this.m_tbxBrushName = new TextBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblBrushName
            //
            this.m_lblBrushName.Location = new Point(12, 15);
            this.m_lblBrushName.Size = new Size(80, 20);
            this.m_lblBrushName.Text = "Brush Name:";
            //
            // m_tbxBrushName
            //
            this.m_tbxBrushName.Location = new Point(98, 12);
            this.m_tbxBrushName.Size = new Size(200, 20);
            this.m_tbxBrushName.TabIndex = 0;
            this.m_tbxBrushName.Name = "m_tbxBrushName";
            this.m_tbxBrushName.TextChanged += new EventHandler(this.OnTextChangedCb);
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
            // CUiOlpUtilChangeBrushCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblBrushName, this.m_tbxBrushName, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilChangeBrushCmdEditor";
            this.Text = "ChangeBrush";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
