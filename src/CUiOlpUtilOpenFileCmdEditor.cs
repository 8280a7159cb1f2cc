using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# OpenFile <mode> <handle> <path>" command: opens a file for the
    /// simulation to write to, under a handle; mode W writes a new file, A appends to it.
    /// \endif
    public class CUiOlpUtilOpenFileCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private const string C_STR_MODE_WRITE = "W";
        private const string C_STR_MODE_APPEND = "A";

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private string m_sFileMode = C_STR_MODE_WRITE;
        private string m_sFileHandle = string.Empty;
        private string m_sFilePath = string.Empty;

        private Label m_lblMode;
        private ComboBox m_cbxMode;
        private Label m_lblHandle;
        private TextBox m_tbxHandle;
        private Label m_lblPath;
        private TextBox m_tbxPath;
        private Button m_btnBrowse;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilOpenFileCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            InitUi();
        }

        /// \if EnglishDoc
        /// \brief Edits the given "# OpenFile" command.
        /// \endif
        public CUiOlpUtilOpenFileCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback, string sCommand)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            string[] elements = (sCommand ?? string.Empty).Split(new char[] { ' ' }, 5);
            if (elements.Length == 5)
            {
                m_sFileMode = elements[2];
                m_sFileHandle = elements[3];
                m_sFilePath = elements[4];
            }
            InitUi();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief "W" (write) or "A" (append).
        /// \endif
        public string FileMode
        {
            get { return m_sFileMode; }
        }

        public string FileHandle
        {
            get { return m_sFileHandle; }
        }

        public string FilePath
        {
            get { return m_sFilePath; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            m_cbxMode.SelectedItem = (m_sFileMode == C_STR_MODE_APPEND) ? C_STR_MODE_APPEND : C_STR_MODE_WRITE;
            m_tbxHandle.Text = m_sFileHandle;
            m_tbxPath.Text = m_sFilePath;
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            string sHandle = m_tbxHandle.Text.Trim();
            m_btnOk.Enabled = sHandle.Length > 0 && sHandle.IndexOf(' ') < 0 && m_tbxPath.Text.Trim().Length > 0;
        }

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnBrowseClickCb(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.OverwritePrompt = false;
                if (m_tbxPath.Text.Length > 0)
                {
                    try
                    {
                        dlg.FileName = Path.GetFileName(m_tbxPath.Text);
                        string sFolder = Path.GetDirectoryName(m_tbxPath.Text);
                        if (sFolder != null && Directory.Exists(sFolder))
                        {
                            dlg.InitialDirectory = sFolder;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_tbxPath.Text = dlg.FileName;
                }
            }
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sFileMode = m_cbxMode.SelectedItem as string;
            m_sFileHandle = m_tbxHandle.Text.Trim();
            m_sFilePath = m_tbxPath.Text.Trim();
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblMode = new Label();
            this.m_cbxMode = new ComboBox();
            this.m_lblHandle = new Label();
            this.m_tbxHandle = new TextBox();
            this.m_lblPath = new Label();
            this.m_tbxPath = new TextBox();
            this.m_btnBrowse = new Button();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblMode
            //
            this.m_lblMode.Location = new Point(12, 15);
            this.m_lblMode.Size = new Size(80, 20);
            this.m_lblMode.Text = "Mode:";
            //
            // m_cbxMode
            //
            this.m_cbxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxMode.Items.AddRange(new object[] { C_STR_MODE_WRITE, C_STR_MODE_APPEND });
            this.m_cbxMode.Location = new Point(98, 12);
            this.m_cbxMode.Size = new Size(60, 21);
            this.m_cbxMode.TabIndex = 0;
            this.m_cbxMode.Name = "m_cbxMode";
            //
            // m_lblHandle
            //
            this.m_lblHandle.Location = new Point(12, 43);
            this.m_lblHandle.Size = new Size(80, 20);
            this.m_lblHandle.Text = "File handle:";
            //
            // m_tbxHandle
            //
            this.m_tbxHandle.Location = new Point(98, 40);
            this.m_tbxHandle.Size = new Size(250, 20);
            this.m_tbxHandle.TabIndex = 1;
            this.m_tbxHandle.Name = "m_tbxHandle";
            this.m_tbxHandle.TextChanged += new EventHandler(this.OnTextChangedCb);
            //
            // m_lblPath
            //
            this.m_lblPath.Location = new Point(12, 71);
            this.m_lblPath.Size = new Size(80, 20);
            this.m_lblPath.Text = "File path:";
            //
            // m_tbxPath
            //
            this.m_tbxPath.Location = new Point(98, 68);
            this.m_tbxPath.Size = new Size(216, 20);
            this.m_tbxPath.TabIndex = 2;
            this.m_tbxPath.Name = "m_tbxPath";
            this.m_tbxPath.TextChanged += new EventHandler(this.OnTextChangedCb);
            //
            // m_btnBrowse
            //
            this.m_btnBrowse.Location = new Point(318, 67);
            this.m_btnBrowse.Size = new Size(30, 22);
            this.m_btnBrowse.Text = "...";
            this.m_btnBrowse.TabIndex = 3;
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Click += new EventHandler(this.OnBrowseClickCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(182, 104);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 4;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(268, 104);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 5;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilOpenFileCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblMode, this.m_cbxMode, this.m_lblHandle, this.m_tbxHandle,
                this.m_lblPath, this.m_tbxPath, this.m_btnBrowse, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(360, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilOpenFileCmdEditor";
            this.Text = "OpenFile";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
