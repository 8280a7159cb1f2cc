/*
 * Shows a drop-down of file names gathered from several folders, keeping only names that match a
 * regex, with a blank entry first. Init stores the folders, filter and caption and fills the list.
 * SelectedFilename reads or forces the choice, and the inner combo's selection changes are passed
 * on as this control's SelectedIndexChanged event.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    public class CCtrlOlpUtilFileSelector : UserControl
    {
        private string[] m_sFolders;
        private Regex m_regexFilesFilter;
        private Label m_lblTitle;
        private ComboBox m_cbxFile;

        #region GENERATED_CODE

        private System.ComponentModel.Container components = null;
        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("SelectedIndexChanged")]
        public event System.EventHandler SelectedIndexChanged;

        public CCtrlOlpUtilFileSelector()
        {
            InitializeComponent();
        }

        #endregion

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

        #region PUBLIC_INTERFACE

        /// <summary>
        /// Get returns the selected name, or null when nothing is selected. Set inserts an unknown
        /// name at index 1, just after the blank entry, and selects it. Any exception is swallowed:
        /// before Init the list is empty, Insert(1) throws, and the value is dropped.
        /// </summary>
        public string SelectedFilename
        {
            get
            {
                return m_cbxFile.SelectedItem as string;
            }
            set
            {
                try
                {
                    if (!m_cbxFile.Items.Contains(value))
                    {
                        m_cbxFile.Items.Insert(1, value);
                    }
                    m_cbxFile.SelectedItem = value;
                }
                catch
                {
                }
            }
        }

        public void Init(string[] sFolders, string sCaption, Regex regexFilesFilter)
        {
            m_sFolders = sFolders;
            m_regexFilesFilter = regexFilesFilter;
            // Ensures one trailing colon, e.g. Program becomes Program:.
            if (!sCaption.EndsWith(":")) { sCaption += ":"; }
            m_lblTitle.Text = sCaption;
            InitUi();
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Folders are read in the given order and missing ones are skipped. A name found in more
        /// than one folder is listed once. The check is case-sensitive, so A.txt and a.txt both
        /// appear.
        /// </summary>
        private void InitUi()
        {
            m_cbxFile.Items.Clear();
            m_cbxFile.Items.Add("");
            foreach (string sFolder in m_sFolders)
            {
                if (!System.IO.Directory.Exists(sFolder)) { continue; } 
                string[] sFileFullNames = System.IO.Directory.GetFiles(sFolder);
                foreach (string fileFullName in sFileFullNames)
                {
                    string sFileName = System.IO.Path.GetFileName(fileFullName);
                    if (m_regexFilesFilter.IsMatch(sFileName) &&
                        !m_cbxFile.Items.Contains(sFileName))
                    {
                        m_cbxFile.Items.Add(sFileName);
                    }
                }
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilFileSelector));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_cbxFile = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
            this.m_lblTitle.Name = "m_lblTitle";
            // 
            // m_cbxFile
            // 
            resources.ApplyResources(this.m_cbxFile, "m_cbxFile");
            this.m_cbxFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxFile.Name = "m_cbxFile";
            this.m_cbxFile.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChangedCb);
            // 
            // CCtrlOlpUtilFileSelector
            // 
            this.Controls.Add(this.m_cbxFile);
            this.Controls.Add(this.m_lblTitle);
            this.Name = "CCtrlOlpUtilFileSelector";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #region CALLBACKS

        /// <summary>
        /// Forwards the inner combo as sender, not this control.
        /// </summary>
        private void OnSelectedIndexChangedCb(object sender, System.EventArgs e)
        {
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(sender, e);
            }
        }

        #endregion
        #endregion
    }
}
