using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog that shows a text and lets the user edit it.
    /// Save closes the dialog with DialogResult.OK (CurrentText holds the edited text),
    /// Cancel closes it with DialogResult.Cancel. Derived editors (CUiOlpUtilFileEditor)
    /// add their own handler to m_btnSave.
    /// \endif
    public class CUiOlpUtilTextEditor : CUiOlpUtilTxForm
    {
        #region Members

        protected COlpUtilApplicationLayer m_app;
        protected Button m_btnSave;
        protected Button m_btnCancel;
        private TextBox m_tbxText;
        private Panel m_pnlButtons;
        private string m_sCurrentText = string.Empty;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief Creates an empty editor.
        /// \endif
        public CUiOlpUtilTextEditor(COlpUtilApplicationLayer app)
        {
            InitializeComponent();
            m_app = app;
        }

        /// \if EnglishDoc
        /// \brief Creates an editor showing the given text.
        /// \endif
        public CUiOlpUtilTextEditor(COlpUtilApplicationLayer app, string text)
            : this(app)
        {
            SetText(text);
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The text as currently edited (still valid once the dialog is closed).
        /// \endif
        public string CurrentText
        {
            get { return m_sCurrentText; }
        }

        /// \if EnglishDoc
        /// \brief Replaces the edited text.
        /// \endif
        public void SetText(string text)
        {
            m_tbxText.Text = text ?? string.Empty;
            m_tbxText.Select(0, 0);
            m_sCurrentText = m_tbxText.Text;
        }

        #endregion

        #region Callbacks

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            m_sCurrentText = m_tbxText.Text;
        }

        private void OnSaveClickCb(object sender, EventArgs e)
        {
            m_sCurrentText = m_tbxText.Text;
            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
        }

        #endregion

        #region Windows Form code

        private void InitializeComponent()
        {
            this.m_tbxText = new TextBox();
            this.m_pnlButtons = new Panel();
            this.m_btnSave = new Button();
            this.m_btnCancel = new Button();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_tbxText
            //
            this.m_tbxText.Multiline = true;
            this.m_tbxText.AcceptsReturn = true;
            this.m_tbxText.AcceptsTab = true;
            this.m_tbxText.WordWrap = false;
            this.m_tbxText.ScrollBars = ScrollBars.Both;
            this.m_tbxText.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.m_tbxText.Dock = DockStyle.Fill;
            this.m_tbxText.Name = "m_tbxText";
            this.m_tbxText.TabIndex = 0;
            this.m_tbxText.TextChanged += new EventHandler(this.OnTextChangedCb);
            //
            // m_btnSave
            //
            this.m_btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnSave.Location = new Point(322, 8);
            this.m_btnSave.Size = new Size(80, 24);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Text = "Save";
            this.m_btnSave.TabIndex = 1;
            this.m_btnSave.Click += new EventHandler(this.OnSaveClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnCancel.Location = new Point(408, 8);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // m_pnlButtons
            //
            this.m_pnlButtons.Dock = DockStyle.Bottom;
            this.m_pnlButtons.Height = 40;
            this.m_pnlButtons.Width = 496;
            this.m_pnlButtons.Controls.Add(this.m_btnSave);
            this.m_pnlButtons.Controls.Add(this.m_btnCancel);
            //
            // CUiOlpUtilTextEditor
            //
            this.ClientSize = new Size(496, 360);
            this.MinimumSize = new Size(300, 200);
            this.Controls.Add(this.m_tbxText);
            this.Controls.Add(this.m_pnlButtons);
            this.CancelButton = this.m_btnCancel;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CUiOlpUtilTextEditor";
            this.Text = "Text Editor";
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
