using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Read-only viewer of a text or of a list of messages (errors, warnings and notes
    /// of a download or an upload). The messages can be saved to a file.
    /// \endif
    public class CUiOlpUtilMessageViewer : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilApplicationLayer m_app;
        private string m_sName;
        private string m_sFolder;

        private TextBox m_tbxMessages;
        private Panel m_pnlButtons;
        private Button m_btnSave;
        private Button m_btnClose;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief Shows a text.
        /// \endif
        public CUiOlpUtilMessageViewer(COlpUtilApplicationLayer app, string sText)
        {
            InitializeComponent();
            m_app = app;
            m_tbxMessages.Text = sText ?? string.Empty;
            m_tbxMessages.Select(0, 0);
        }

        /// \if EnglishDoc
        /// \brief Shows a list of messages, one a line.
        /// sName is the base name proposed when the messages are saved, sFolder the folder
        /// proposed for saving them (null: the file dialog's default).
        /// \endif
        public CUiOlpUtilMessageViewer(COlpUtilApplicationLayer app, string sName, StringCollection messages, string sFolder)
            : this(app, JoinLines(messages))
        {
            m_sName = sName;
            m_sFolder = sFolder;
        }

        #endregion

        #region Implementation

        private static string JoinLines(StringCollection lines)
        {
            if (lines == null)
            {
                return string.Empty;
            }
            string[] aLines = new string[lines.Count];
            lines.CopyTo(aLines, 0);
            return string.Join(Environment.NewLine, aLines);
        }

        private void OnSaveClickCb(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = (m_sName != null && m_sName.Length > 0) ? m_sName : Text;
                dlg.DefaultExt = "log";
                dlg.AddExtension = true;
                dlg.Filter = "Log files (*.log)|*.log|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                if (m_sFolder != null && Directory.Exists(m_sFolder))
                {
                    dlg.InitialDirectory = m_sFolder;
                }
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    File.WriteAllText(dlg.FileName, m_tbxMessages.Text);
                }
                catch (Exception)
                {
                    m_app.ReportError("CANNOT_OPEN_FILE_FOR_WRITING", dlg.FileName);
                }
            }
        }

        private void OnCloseClickCb(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Windows Form code

        private void InitializeComponent()
        {
            this.m_tbxMessages = new TextBox();
            this.m_pnlButtons = new Panel();
            this.m_btnSave = new Button();
            this.m_btnClose = new Button();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_tbxMessages
            //
            this.m_tbxMessages.Multiline = true;
            this.m_tbxMessages.ReadOnly = true;
            this.m_tbxMessages.WordWrap = false;
            this.m_tbxMessages.ScrollBars = ScrollBars.Both;
            this.m_tbxMessages.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.m_tbxMessages.Dock = DockStyle.Fill;
            this.m_tbxMessages.Name = "m_tbxMessages";
            //
            // m_btnSave
            //
            this.m_btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnSave.Location = new Point(322, 8);
            this.m_btnSave.Size = new Size(80, 24);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Text = "Save...";
            this.m_btnSave.Click += new EventHandler(this.OnSaveClickCb);
            //
            // m_btnClose
            //
            this.m_btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnClose.Location = new Point(408, 8);
            this.m_btnClose.Size = new Size(80, 24);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new EventHandler(this.OnCloseClickCb);
            //
            // m_pnlButtons
            //
            this.m_pnlButtons.Dock = DockStyle.Bottom;
            this.m_pnlButtons.Height = 40;
            this.m_pnlButtons.Width = 496;
            this.m_pnlButtons.Controls.Add(this.m_btnSave);
            this.m_pnlButtons.Controls.Add(this.m_btnClose);
            //
            // CUiOlpUtilMessageViewer
            //
            this.ClientSize = new Size(496, 320);
            this.MinimumSize = new Size(300, 200);
            this.Controls.Add(this.m_tbxMessages);
            this.Controls.Add(this.m_pnlButtons);
            this.CancelButton = this.m_btnClose;
            this.Name = "CUiOlpUtilMessageViewer";
            this.Text = "Messages";
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
