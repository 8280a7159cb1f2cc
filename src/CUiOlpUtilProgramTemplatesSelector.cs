/*
 * Lets the user pick program templates for the robot system. There are two modes: up to three
 * ASCII templates, each chosen in a file selector listing the private and global template folders,
 * or a single XML template taken from the list that XmlDownloadTemplateServices returns. The
 * constructor caps the number of ASCII slots at three, and InitUi fills every control from the
 * robot system's current values. InitUi chooses the XML mode when an XML template name is already
 * set. Switching mode shows the matching panel and fixes the form height. Every selection change
 * compares the UI with the robot system and enables OK only when something differs. OK writes the
 * active mode's values back, turning empty selections into null.
 */
using System;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using System.Text.RegularExpressions;
using System.Drawing;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This form allows selecting program templates from the combo boxes and sets these templates into the robot controller.
    /// </summary>
    public class CUiOlpUtilProgramTemplatesSelector
         : CUiOlpUtilTxForm
    {
        /// <summary>
        /// Information about a program template for <see cref="CUiOlpUtilProgramTemplatesSelector"/>.
        /// </summary>
        public struct tOlpUtilTemplateInfo
        {
            /// <summary>
            /// The name of the template.
            /// </summary>
            public string Name;

            /// <summary>
            /// Regular expression used for filtering the template files out of all files in the global and local folders.
            /// Only files that match this regular expression are considered templates.
            /// </summary>
            public Regex RegexFilter;

            /// <summary>
            /// Creates a new array with a number of <see cref="tOlpUtilTemplateInfo"/> elements equal to num and initializes each element.
            /// </summary>
            /// <param name="num">The number of elements to allocate in the new array.</param>
            /// <returns>The new array with all elements initialized.</returns>
            public static tOlpUtilTemplateInfo[] InitNewArray(int num)
            {
                // Because this is a struct, each element starts with Name and RegexFilter null,
                // and the loop assigns that same default value again.
                tOlpUtilTemplateInfo[] array = new tOlpUtilTemplateInfo[num];
                for (int i = 0; i < num; i++)
                {
                    array[i] = new tOlpUtilTemplateInfo();
                }
                return array;
            }
        }

        /// <summary>
        /// These are indices into the template-type combo items, so they must match the order of
        /// the two designer items.
        /// </summary>
        private const int C_IDX_TEMPLATE_TYPE_ASCII = 0;
        private const int C_IDX_TEMPLATE_TYPE_XML = 1;

        /// <summary>
        /// These are pixel heights at 96 DPI: a base height plus one extra line height for each
        /// visible row, scaled later by the screen DPI.
        /// </summary>
        private const int C_INT_MIN_HEIGHT = 88;
        private const int C_INT_HEIGHT_ADDITIONAL_LINE = 27;

        /// <summary>
        /// The maximum width is very large so that only the height is effectively fixed.
        /// </summary>
        private const int C_INT_MAX_WIDTH = 9999;

        private COlpUtilApplicationLayer m_app;
        /// <summary>
        /// This holds the number of used ASCII slots, from 0 to 3. Every loop over
        /// m_ctrlAsciiTemplate stops here.
        /// </summary>
        private int m_numTemplates;
        /// <summary>
        /// This array lets loops index the three designer controls by slot. The constructor fills
        /// it right after InitializeComponent.
        /// </summary>
        private CCtrlOlpUtilFileSelector[] m_ctrlAsciiTemplate = new CCtrlOlpUtilFileSelector[3];
        private CCtrlOlpUtilFileSelector m_ctrlFirstAsciiTemplate;
        private CCtrlOlpUtilFileSelector m_ctrlSecondAsciiTemplate;
        private CCtrlOlpUtilFileSelector m_ctrlThirdAsciiTemplate;

        private Button m_btnClose;
        private Panel m_pnlAsciiTemplates;
        private Label m_lbtTemplateType;
        private ComboBox m_cbxTemplateType;
        private Panel m_pnlXmlTemplate;
        private Label m_lblXmlTemplate;
        private ComboBox m_cbxXmlTemplate;
        private Button m_btnOk;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Creates instance of <see cref="CUiOlpUtilProgramTemplatesSelector"/>.
        /// </summary>
        /// <param name="app">The OLP Utility application layer.</param>
        /// <param name="info">Information about the program templates that will be displayed by the new object.</param>
        public CUiOlpUtilProgramTemplatesSelector(COlpUtilApplicationLayer app, tOlpUtilTemplateInfo[] info)
        {
            InitializeComponent();
            m_ctrlAsciiTemplate[0] = m_ctrlFirstAsciiTemplate;
            m_ctrlAsciiTemplate[1] = m_ctrlSecondAsciiTemplate;
            m_ctrlAsciiTemplate[2] = m_ctrlThirdAsciiTemplate;
            m_app = app;
            // Any infos beyond the third are ignored.
            if (info.Length > 3)
            {
                m_numTemplates = 3;
            }
            else
            {
                m_numTemplates = info.Length;
            }
            InitUi(info);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Init Functions

        private void InitUi(tOlpUtilTemplateInfo[] info)
        {
            // Hides the unused slots. For example, with one info, slots 1 and 2 are hidden.
            for (int i = m_numTemplates; i < 3; i++)
            {
                m_ctrlAsciiTemplate[i].Visible = false;
            }
            string[] folders;
            // When a private folder exists, it is listed before the global folder.
            if (m_app.RobotSystem.ProgramTemplatesPrivateFolder != null)
            {
                folders = new string[2];
                folders[0] = m_app.RobotSystem.ProgramTemplatesPrivateFolder;
                folders[1] = m_app.RobotSystem.ProgramTemplatesGlobalFolder;
            }
            else
            {
                folders = new string[1];
                folders[0] = m_app.RobotSystem.ProgramTemplatesGlobalFolder;
            }
            for (int i = 0; i < m_numTemplates; i++)
            {
                // Each slot takes its caption and regex from the info at the same index and
                // preselects the robot system's current ASCII template for that index.
                m_ctrlAsciiTemplate[i].Init(folders, info[i].Name, info[i].RegexFilter);
                m_ctrlAsciiTemplate[i].SelectedFilename = m_app.RobotSystem.GetAsciiProgramTemplateName(i);
            }
            // The XML list is filled only when the service exists and returns a list. Otherwise
            // the combo stays empty.
            if (m_app.RobotSystem.XmlDownloadTemplateServices != null)
            {
               System.Collections.Generic.List<string> saXmlTemplates = m_app.RobotSystem.XmlDownloadTemplateServices.GetAvailableRobotTemplates();
               if (saXmlTemplates != null)
               {
                  saXmlTemplates.Insert(0, string.Empty); // an empty item is automatically added at the first position in the combo box to allow for no selection (which removes the connection between the template and the program)
                   m_cbxXmlTemplate.Items.AddRange(saXmlTemplates.ToArray());
               }
            }
            // Setting SelectedIndex to a new value raises the type-change handler. The explicit
            // UpdateUiFromTemplateType at the end still covers the case where the index did not
            // change.
            if (m_app.RobotSystem.XmlProgramTemplateName != null)
            {
                m_cbxTemplateType.SelectedIndex = C_IDX_TEMPLATE_TYPE_XML;
               // in this particular case, it should not occur because the combo should be initialized with all the templates,
               // but it would mean the selected templates is of another type and is not the same Id for some reason
               if (!m_cbxXmlTemplate.Items.Contains(m_app.RobotSystem.XmlProgramTemplateName))
               {
                   // Math.Min places the name just after the empty first item. If the combo is
                   // empty, it goes at index 0 instead; for example, with no service the count is
                   // 0, so the index is 0.
                   m_cbxXmlTemplate.Items.Insert(Math.Min(C_IDX_TEMPLATE_TYPE_XML, m_cbxXmlTemplate.Items.Count), m_app.RobotSystem.XmlProgramTemplateName);
               }
               m_cbxXmlTemplate.SelectedItem = m_app.RobotSystem.XmlProgramTemplateName;
            }
            else
            {
                m_cbxTemplateType.SelectedIndex = C_IDX_TEMPLATE_TYPE_ASCII;
            }
            UpdateUiFromTemplateType();
        }

        private void UpdateUiFromTemplateType()
        {
            int iMinHeight;
            float fScalingFactor;
            // Get the scaling factor
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // For example, a DpiX of 144 gives a factor of 1.5.
                fScalingFactor = g.DpiX / 96; // 100% scaling setting is 96 DpiX, which results in a scaling factor of 1
            }
            // An index matching neither mode, such as -1, leaves the panels and size unchanged.
            switch (m_cbxTemplateType.SelectedIndex)
            {
                case C_IDX_TEMPLATE_TYPE_ASCII:
                    m_pnlAsciiTemplates.Visible = true;
                    m_pnlXmlTemplate.Visible = false;
                    // For example, with three ASCII slots the height is 88 + 4 × 27 = 196, which
                    // becomes 294 at a factor of 1.5. Minimum and maximum heights are equal, so
                    // the form cannot be resized vertically.
                    iMinHeight = C_INT_MIN_HEIGHT + (1 + m_numTemplates) * C_INT_HEIGHT_ADDITIONAL_LINE;
                    iMinHeight = (int)(iMinHeight * fScalingFactor);
                    this.MinimumSize = new Size(this.MinimumSize.Width, iMinHeight);
                    this.MaximumSize = new Size(C_INT_MAX_WIDTH, iMinHeight);
                    this.Height = iMinHeight;
                    break;
                case C_IDX_TEMPLATE_TYPE_XML:
                    m_pnlAsciiTemplates.Visible = false;
                    m_pnlXmlTemplate.Visible = true;
                    // The XML height is 88 + 2 × 27 = 142, which becomes 213 at a factor of 1.5.
                    iMinHeight = C_INT_MIN_HEIGHT + 2 * C_INT_HEIGHT_ADDITIONAL_LINE; // Template type line plus the XML template line
                    iMinHeight = (int)(iMinHeight * fScalingFactor);
                    this.MinimumSize = new Size(this.MinimumSize.Width, iMinHeight);
                    this.MaximumSize = new Size(C_INT_MAX_WIDTH, iMinHeight);
                    this.Height = iMinHeight;
                    break;
            }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilProgramTemplatesSelector));
            this.m_ctrlFirstAsciiTemplate = new CCtrlOlpUtilFileSelector();
            this.m_ctrlSecondAsciiTemplate = new CCtrlOlpUtilFileSelector();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ctrlThirdAsciiTemplate = new CCtrlOlpUtilFileSelector();
            this.m_pnlAsciiTemplates = new System.Windows.Forms.Panel();
            this.m_lbtTemplateType = new System.Windows.Forms.Label();
            this.m_cbxTemplateType = new System.Windows.Forms.ComboBox();
            this.m_pnlXmlTemplate = new System.Windows.Forms.Panel();
            this.m_lblXmlTemplate = new System.Windows.Forms.Label();
            this.m_cbxXmlTemplate = new System.Windows.Forms.ComboBox();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_pnlAsciiTemplates.SuspendLayout();
            this.m_pnlXmlTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ctrlFirstAsciiTemplate
            // 
            resources.ApplyResources(this.m_ctrlFirstAsciiTemplate, "m_ctrlFirstAsciiTemplate");
            this.m_ctrlFirstAsciiTemplate.Name = "m_ctrlFirstAsciiTemplate";
            this.m_ctrlFirstAsciiTemplate.SelectedFilename = null;
            this.m_ctrlFirstAsciiTemplate.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTemplateChangedCb);
            // 
            // m_ctrlSecondAsciiTemplate
            // 
            resources.ApplyResources(this.m_ctrlSecondAsciiTemplate, "m_ctrlSecondAsciiTemplate");
            this.m_ctrlSecondAsciiTemplate.Name = "m_ctrlSecondAsciiTemplate";
            this.m_ctrlSecondAsciiTemplate.SelectedFilename = null;
            this.m_ctrlSecondAsciiTemplate.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTemplateChangedCb);
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Click += new System.EventHandler(this.OnCancelClickCb);
            // 
            // m_ctrlThirdAsciiTemplate
            // 
            resources.ApplyResources(this.m_ctrlThirdAsciiTemplate, "m_ctrlThirdAsciiTemplate");
            this.m_ctrlThirdAsciiTemplate.Name = "m_ctrlThirdAsciiTemplate";
            this.m_ctrlThirdAsciiTemplate.SelectedFilename = null;
            this.m_ctrlThirdAsciiTemplate.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTemplateChangedCb);
            // 
            // m_pnlAsciiTemplates
            // 
            resources.ApplyResources(this.m_pnlAsciiTemplates, "m_pnlAsciiTemplates");
            this.m_pnlAsciiTemplates.Controls.Add(this.m_ctrlThirdAsciiTemplate);
            this.m_pnlAsciiTemplates.Controls.Add(this.m_ctrlSecondAsciiTemplate);
            this.m_pnlAsciiTemplates.Controls.Add(this.m_ctrlFirstAsciiTemplate);
            this.m_pnlAsciiTemplates.Name = "m_pnlAsciiTemplates";
            // 
            // m_lbtTemplateType
            // 
            resources.ApplyResources(this.m_lbtTemplateType, "m_lbtTemplateType");
            this.m_lbtTemplateType.Name = "m_lbtTemplateType";
            // 
            // m_cbxTemplateType
            // 
            resources.ApplyResources(this.m_cbxTemplateType, "m_cbxTemplateType");
            this.m_cbxTemplateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxTemplateType.FormattingEnabled = true;
            this.m_cbxTemplateType.Items.AddRange(new object[] {
            resources.GetString("m_cbxTemplateType.Items"),
            resources.GetString("m_cbxTemplateType.Items1")});
            this.m_cbxTemplateType.Name = "m_cbxTemplateType";
            this.m_cbxTemplateType.SelectedIndexChanged += new System.EventHandler(this.OnTemplateTypeSelectedIndexChangedCb);
            // 
            // m_pnlXmlTemplate
            // 
            resources.ApplyResources(this.m_pnlXmlTemplate, "m_pnlXmlTemplate");
            this.m_pnlXmlTemplate.Controls.Add(this.m_lblXmlTemplate);
            this.m_pnlXmlTemplate.Controls.Add(this.m_cbxXmlTemplate);
            this.m_pnlXmlTemplate.Name = "m_pnlXmlTemplate";
            // 
            // m_lblXmlTemplate
            // 
            resources.ApplyResources(this.m_lblXmlTemplate, "m_lblXmlTemplate");
            this.m_lblXmlTemplate.Name = "m_lblXmlTemplate";
            // 
            // m_cbxXmlTemplate
            // 
            resources.ApplyResources(this.m_cbxXmlTemplate, "m_cbxXmlTemplate");
            this.m_cbxXmlTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxXmlTemplate.FormattingEnabled = true;
            this.m_cbxXmlTemplate.Name = "m_cbxXmlTemplate";
            this.m_cbxXmlTemplate.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTemplateChangedCb);
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.OnOkClickCb);
            // 
            // CUiOlpUtilProgramTemplatesSelector
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_pnlAsciiTemplates);
            this.Controls.Add(this.m_cbxTemplateType);
            this.Controls.Add(this.m_lbtTemplateType);
            this.Controls.Add(this.m_pnlXmlTemplate);
            this.Name = "CUiOlpUtilProgramTemplatesSelector";
            this.m_pnlAsciiTemplates.ResumeLayout(false);
            this.m_pnlXmlTemplate.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Application Settings functions

        /// <summary>
        /// Both overrides only call the base implementation.
        /// </summary>
        protected override void StoreApplicationSettings()
        {
            base.StoreApplicationSettings();
        }

        protected override void RestoreApplicationSettings()
        {
            base.RestoreApplicationSettings();
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Closes without writing anything to the robot system. The button also has
        /// DialogResult.Cancel.
        /// </summary>
        private void OnCancelClickCb(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            string sFileName;
            // Only the values of the active mode are written, so the other mode's setting in the
            // robot system is left as it was.
            int iSelectedIdx = m_cbxTemplateType.SelectedIndex;
            switch (iSelectedIdx)
            {
                case C_IDX_TEMPLATE_TYPE_ASCII:
                    for (int i = 0; i < m_numTemplates; i++)
                    {
                        sFileName = m_ctrlAsciiTemplate[i].SelectedFilename;
                        // An empty selection becomes null, which clears that slot's template.
                        if (sFileName == string.Empty)
                            sFileName = null;
                        m_app.RobotSystem.SetAsciiProgramTemplateName(i, sFileName);
                    }
                    break;
                case C_IDX_TEMPLATE_TYPE_XML:
                    // In a drop-down list, Text is the selected item. The empty first item
                    // therefore clears the XML template.
                    sFileName = m_cbxXmlTemplate.Text;
                    if (sFileName == string.Empty)
                        sFileName = null;
                    m_app.RobotSystem.XmlProgramTemplateName = sFileName;
                    break;
            }
            this.Close();
        }

        /// <summary>
        /// The form is resized first, then OK is re-evaluated, because the compared values depend
        /// on the mode.
        /// </summary>
        private void OnTemplateTypeSelectedIndexChangedCb(object sender, EventArgs e)
        {
            UpdateUiFromTemplateType();
            OnSelectedTemplateChangedCb(sender, e);
        }

        /// <summary>
        /// Enables OK only if a used ASCII slot, or the XML name, differs from the robot system. It
        /// uses the same empty-to-null mapping as OK, so an empty selection against a null stored
        /// name does not count as a change.
        /// </summary>
        private void OnSelectedTemplateChangedCb(object sender, EventArgs e)
        {
            string sFileName;
            bool bTemplateChanged = false;
            int iSelectedIdx = m_cbxTemplateType.SelectedIndex;
            switch (iSelectedIdx)
            {
                case C_IDX_TEMPLATE_TYPE_ASCII:
                    for (int i = 0; i < m_numTemplates; i++)
                    {
                        sFileName = m_ctrlAsciiTemplate[i].SelectedFilename;
                        if (sFileName == string.Empty)
                            sFileName = null;
                        // The loop stops at the first slot that differs.
                        if (m_app.RobotSystem.GetAsciiProgramTemplateName(i) != sFileName)
                        {
                            bTemplateChanged = true;
                            break;
                        }
                    }
                    break;
                case C_IDX_TEMPLATE_TYPE_XML:
                    sFileName = m_cbxXmlTemplate.Text;
                    if (sFileName == string.Empty)
                        sFileName = null;
                    if (m_app.RobotSystem.XmlProgramTemplateName != sFileName)
                    {
                        bTemplateChanged = true;
                        break;
                    }
                    break;
            }
            m_btnOk.Enabled = bTemplateChanged;
        }

        #endregion
    }
}
