using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# CloseFile <handle>" command: closes a file opened by "# OpenFile".
    /// \endif
    public class CUiOlpUtilCloseFileCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private string m_sFileHandle = string.Empty;

        private Label m_lblHandle;
        private TextBox m_tbxHandle;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilCloseFileCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            InitUi();
        }

        /// \if EnglishDoc
        /// \brief Edits the given "# CloseFile" command.
        /// \endif
        public CUiOlpUtilCloseFileCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback, string sCommand)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            string[] elements = (sCommand ?? string.Empty).Split(new char[] { ' ' }, 3);
            if (elements.Length == 3)
            {
                m_sFileHandle = elements[2];
            }
            InitUi();
        }

        #endregion

        #region Public members

        public string FileHandle
        {
            get { return m_sFileHandle; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            m_tbxHandle.Text = m_sFileHandle;
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            string sHandle = m_tbxHandle.Text.Trim();
            m_btnOk.Enabled = sHandle.Length > 0 && sHandle.IndexOf(' ') < 0;
        }

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sFileHandle = m_tbxHandle.Text.Trim();
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblHandle = new Label();
            this.m_tbxHandle = new TextBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblHandle
            //
            this.m_lblHandle.Location = new Point(12, 15);
            this.m_lblHandle.Size = new Size(80, 20);
            this.m_lblHandle.Text = "File handle:";
            //
            // m_tbxHandle
            //
            this.m_tbxHandle.Location = new Point(98, 12);
            this.m_tbxHandle.Size = new Size(200, 20);
            this.m_tbxHandle.TabIndex = 0;
            this.m_tbxHandle.Name = "m_tbxHandle";
            this.m_tbxHandle.TextChanged += new EventHandler(this.OnTextChangedCb);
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
            // CUiOlpUtilCloseFileCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblHandle, this.m_tbxHandle, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilCloseFileCmdEditor";
            this.Text = "CloseFile";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
