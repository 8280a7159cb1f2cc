using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TxEuOlpUtil.Properties;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Viewer of the files written by a download: one tab per file.
    /// In EnumOlpUtilMultiFileMode.DOWNLOAD_WITH_SEND_TO_VRC mode a "Send to VRC" button
    /// collects the files' contents (FileNamesFileContents), sets SendToVrc and closes the viewer.
    /// \endif
    public class CUiOlpUtilMultiFilesViewer : CUiOlpUtilTxForm
    {
        /// \if EnglishDoc
        /// \brief A tab of the viewer: its title and the file it shows.
        /// \endif
        public class tOlpUtilTabAndFile
        {
            private string m_sTab;
            private string m_sFile;
            private bool m_bActive;

            /// \if EnglishDoc
            /// \brief sTab: the tab's title, sFile: full path of the file, bActive: the viewer opens on this tab.
            /// \endif
            public tOlpUtilTabAndFile(string sTab, string sFile, bool bActive)
            {
                m_sTab = sTab;
                m_sFile = sFile;
                m_bActive = bActive;
            }

            public string Tab
            {
                get { return m_sTab; }
            }

            public string File
            {
                get { return m_sFile; }
            }

            public bool Active
            {
                get { return m_bActive; }
            }
        }

        #region Members

        private COlpUtilApplicationLayer m_app;
        private List<tOlpUtilTabAndFile> m_tabsAndFiles;
        private EnumOlpUtilMultiFileMode m_eMode;
        private bool m_bSendToVrc;
        private Dictionary<string, StringCollection> m_fileNamesFileContents = new Dictionary<string, StringCollection>();

        private TabControl m_tabFiles;
        private Panel m_pnlButtons;
        private Button m_btnSendToVrc;
        private Button m_btnClose;

        #endregion

        #region Constructor

        public CUiOlpUtilMultiFilesViewer(COlpUtilApplicationLayer app, string sTitle, List<tOlpUtilTabAndFile> tabsAndFiles, EnumOlpUtilMultiFileMode eMode)
        {
            InitializeComponent();

            m_app = app;
            m_tabsAndFiles = tabsAndFiles ?? new List<tOlpUtilTabAndFile>();
            m_eMode = eMode;
            Text = sTitle;
            m_btnSendToVrc.Visible = (eMode == EnumOlpUtilMultiFileMode.DOWNLOAD_WITH_SEND_TO_VRC);

            InitTabs();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief True once the user asked to send the files to the VRC.
        /// \endif
        public bool SendToVrc
        {
            get { return m_bSendToVrc; }
        }

        /// \if EnglishDoc
        /// \brief The shown files (full path) with their lines; filled by VrcPostDownloadAction.
        /// \endif
        public Dictionary<string, StringCollection> FileNamesFileContents
        {
            get { return m_fileNamesFileContents; }
        }

        /// \if EnglishDoc
        /// \brief Collects the contents of the shown files to send them to the VRC.
        /// \endif
        public void VrcPostDownloadAction()
        {
            m_fileNamesFileContents = new Dictionary<string, StringCollection>();
            foreach (tOlpUtilTabAndFile tabAndFile in m_tabsAndFiles)
            {
                if (tabAndFile.File == null || !System.IO.File.Exists(tabAndFile.File) || m_fileNamesFileContents.ContainsKey(tabAndFile.File))
                {
                    continue;
                }
                StringCollection lines = new StringCollection();
                lines.AddRange(System.IO.File.ReadAllLines(tabAndFile.File));
                m_fileNamesFileContents.Add(tabAndFile.File, lines);
            }
            m_bSendToVrc = true;
        }

        #endregion

        #region Implementation

        private void InitTabs()
        {
            TabPage activePage = null;
            foreach (tOlpUtilTabAndFile tabAndFile in m_tabsAndFiles)
            {
                TabPage page = new TabPage(tabAndFile.Tab ?? Path.GetFileName(tabAndFile.File));
                TextBox tbxContents = new TextBox();
                tbxContents.Multiline = true;
                tbxContents.ReadOnly = true;
                tbxContents.WordWrap = false;
                tbxContents.ScrollBars = ScrollBars.Both;
                tbxContents.Font = new Font(FontFamily.GenericMonospace, 9F);
                tbxContents.Dock = DockStyle.Fill;
                tbxContents.Text = ReadFile(tabAndFile.File);
                page.Controls.Add(tbxContents);
                page.ToolTipText = tabAndFile.File;
                m_tabFiles.TabPages.Add(page);
                if (tabAndFile.Active && activePage == null)
                {
                    activePage = page;
                }
            }
            if (activePage != null)
            {
                m_tabFiles.SelectedTab = activePage;
            }
        }

        private string ReadFile(string sFile)
        {
            if (sFile == null || !File.Exists(sFile))
            {
                return string.Empty;
            }
            try
            {
                return File.ReadAllText(sFile);
            }
            catch (IOException)
            {
                m_app.ReportError("CANNOT_OPEN_FILE_FOR_READING", sFile);
                return string.Empty;
            }
        }

        private void OnSendToVrcClickCb(object sender, EventArgs e)
        {
            VrcPostDownloadAction();
            Close();
        }

        private void OnCloseClickCb(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Windows Form code

        private void InitializeComponent()
        {
            this.m_tabFiles = new TabControl();
            this.m_pnlButtons = new Panel();
            this.m_btnSendToVrc = new Button();
            this.m_btnClose = new Button();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // m_tabFiles
            //
            this.m_tabFiles.Dock = DockStyle.Fill;
            this.m_tabFiles.ShowToolTips = true;
            this.m_tabFiles.Name = "m_tabFiles";
            //
            // m_btnSendToVrc
            //
            this.m_btnSendToVrc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnSendToVrc.Location = new Point(472, 8);
            this.m_btnSendToVrc.Size = new Size(100, 24);
            this.m_btnSendToVrc.Name = "m_btnSendToVrc";
            this.m_btnSendToVrc.Text = Resources.SEND_TO_VRC;
            this.m_btnSendToVrc.Click += new EventHandler(this.OnSendToVrcClickCb);
            //
            // m_btnClose
            //
            this.m_btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.m_btnClose.Location = new Point(578, 8);
            this.m_btnClose.Size = new Size(80, 24);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Text = "Close";
            this.m_btnClose.Click += new EventHandler(this.OnCloseClickCb);
            //
            // m_pnlButtons
            //
            this.m_pnlButtons.Dock = DockStyle.Bottom;
            this.m_pnlButtons.Height = 40;
            this.m_pnlButtons.Width = 666;
            this.m_pnlButtons.Controls.Add(this.m_btnSendToVrc);
            this.m_pnlButtons.Controls.Add(this.m_btnClose);
            //
            // CUiOlpUtilMultiFilesViewer
            //
            this.ClientSize = new Size(666, 480);
            this.MinimumSize = new Size(320, 240);
            this.Controls.Add(this.m_tabFiles);
            this.Controls.Add(this.m_pnlButtons);
            this.CancelButton = this.m_btnClose;
            this.Name = "CUiOlpUtilMultiFilesViewer";
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
