using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of free-text commands: each line of the text is a command.
    /// \endif
    public class CUiOlpUtilFreeTextCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private string[] m_aCommandLines = new string[0];

        private TextBox m_tbxCommands;
        private Panel m_pnlButtons;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilFreeTextCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
            : this(app, string.Empty, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Edits the given command text.
        /// \endif
        public CUiOlpUtilFreeTextCmdEditor(COlpUtilOperationEditor app, string sCommand, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_tbxCommands.Text = sCommand ?? string.Empty;
            m_tbxCommands.Select(m_tbxCommands.Text.Length, 0);
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The lines of the text (one command a line; empty lines included).
        /// \endif
        public string[] CommandLines
        {
            get { return m_aCommandLines; }
        }

        #endregion

        #region Implementation

        private void OnOkClickCb(object sender, EventArgs e)
        {
            string sText = m_tbxCommands.Text.Replace("\r\n", "\n").Replace('\r', '\n');
            m_aCommandLines = sText.Split('\n');
            for (int i = 0; i < m_aCommandLines.Length; i++)
            {
                m_aCommandLines[i] = m_aCommandLines[i].Trim();
            }
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_tbxCommands = new TextBox();
            this.m_pnlButtons = new Panel();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_tbxCommands
            //
            this.m_tbxCommands.Multiline = true;
            this.m_tbxCommands.AcceptsReturn = true;
            this.m_tbxCommands.WordWrap = false;
            this.m_tbxCommands.ScrollBars = ScrollBars.Both;
            this.m_tbxCommands.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.m_tbxCommands.Dock = DockStyle.Fill;
            this.m_tbxCommands.TabIndex = 0;
            this.m_tbxCommands.Name = "m_tbxCommands";
            //
            // m_btnOk
            //
            this.m_btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnOk.Location = new Point(222, 8);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnCancel.Location = new Point(308, 8);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // m_pnlButtons
            //
            this.m_pnlButtons.Dock = DockStyle.Bottom;
            this.m_pnlButtons.Height = 40;
            this.m_pnlButtons.Width = 396;
            this.m_pnlButtons.Controls.Add(this.m_btnOk);
            this.m_pnlButtons.Controls.Add(this.m_btnCancel);
            //
            // CUiOlpUtilFreeTextCmdEditor
            //
            this.Controls.Add(this.m_tbxCommands);
            this.Controls.Add(this.m_pnlButtons);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(396, 200);
            this.MinimumSize = new Size(260, 160);
            this.Name = "CUiOlpUtilFreeTextCmdEditor";
            this.Text = "Free Text";
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
