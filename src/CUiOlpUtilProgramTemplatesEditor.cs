/*
 * Shows and edits program template files in two folder-file editor controls, one for global
 * templates and one for the robot system's private (local) templates folder. The constructor runs
 * the designer setup, keeps the app layer and the two filters, and then calls InitUi. InitUi reads
 * the template folders from the robot system and restores each control's last-used folder from the
 * form settings. When a control raises ClickOpenFileOk, its handler stores the reported path under
 * that control's settings key and sets it as the control's InitialFolder. The next time the form
 * is built, InitUi restores that path.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This form allows viewing program templates in the global and local folders and adding or deleting templates from these folders.
    /// </summary>
    public class CUiOlpUtilProgramTemplatesEditor
         : CUiOlpUtilTxForm
    {
        /// <summary>
        /// This folder name is always the first entry of the global folder list and is the default
        /// selected folder.
        /// </summary>
        private const string C_STR_COMMON_FOLDER = "Common";

        /// <summary>
        /// These are the form-settings keys for the last-used folder of each control. The click
        /// handlers write them and InitUi reads them back.
        /// </summary>
        private const string C_APP_SETTINGS_GLOBAL_TEMPLATES_FOLDER = "GlobalTemplatesFolder";
        private const string C_APP_SETTINGS_LOCAL_TEMPLATES_FOLDER = "LocalTemplatesFolder";

        private COlpUtilApplicationLayer m_app;

        /// <summary>
        /// Both the display regex and the Add-dialog filter string are handed unchanged to the
        /// global control and the local control.
        /// </summary>
        private Regex m_regexTemplatesDisplayFilter;
        private string m_sTemplateAddDialogFilter;

        private Button m_btnClose;
        private CCtrlFolderFilesEditor m_ctrlGlobalTemplates;
        private CCtrlFolderFilesEditor m_ctrlLocalTemplates;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Creates instance of <see cref="CUiOlpUtilProgramTemplatesEditor"/>.
        /// </summary>
        /// <param name="app">The OLP Utility application layer.</param>
        /// <param name="regexTemplatesDisplayFilter">Regular expression used for filtering displayed files in the editor.
        /// Only files that match this regular expression are displayed in the editor.</param>
        /// <param name="sTemplateAddDialogFilter">Filter string that is used for filtering the files in the Add dialog.
        /// For more information about the format of the filter string see <see cref="CUiOlpUtilFileDialog.Filter"/>.</param>
        public CUiOlpUtilProgramTemplatesEditor(COlpUtilApplicationLayer app,
            Regex regexTemplatesDisplayFilter, string sTemplateAddDialogFilter)
        {
            // InitializeComponent must run first because InitUi calls Init on the controls that it
            // creates.
            InitializeComponent();
            m_app = app;
            m_regexTemplatesDisplayFilter = regexTemplatesDisplayFilter;
            m_sTemplateAddDialogFilter = sTemplateAddDialogFilter;
            InitUi();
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

        /// <summary>
        /// Configures both editor controls from the robot system's folders and applies any restored
        /// starting folders.
        /// </summary>
        private void InitUi()
        {
            //initialize global folders control
            object globalTemplatesSavedFolder = null;
            // A restored value is used only if it is a string naming an existing directory. A
            // non-string or a missing directory leaves the initial folder null, so the control
            // keeps its default.
            TxFormSettings.RestoreFormValue(this, C_APP_SETTINGS_GLOBAL_TEMPLATES_FOLDER, out globalTemplatesSavedFolder);
            string sInitialGlobalTemplatesFolder = null;
            if (globalTemplatesSavedFolder != null)
            {
                string sSavedPath = globalTemplatesSavedFolder as string;
                if (Directory.Exists(sSavedPath))
                {
                    sInitialGlobalTemplatesFolder = sSavedPath;
                }
            }
            // There are three slots: Common, the controller version folder name, and that name
            // joined with the RCS version string. Slots 1 and 2 stay null when the robot system
            // gives no values.
            string[] globalTemplateFolders = new string[3];
            globalTemplateFolders[0] = C_STR_COMMON_FOLDER;
            string globalTemplateSelectedFolder = globalTemplateFolders[0];
            globalTemplateFolders[1] = m_app.RobotSystem.ControllerVersionFolderName;
            // The RCS subfolder and a non-Common selection are considered only when both version
            // names are present.
            if (globalTemplateFolders[1] != null && m_app.RobotSystem.RcsVersionString != null)
            {
                //use the DNSACM folder not the physical folder because it has to be the same base folder as ControllerVersionFolderName for the checkbox and caption to work properly
                string sGlobalFolder = m_app.RobotSystem.ProgramTemplatesGlobalFolder;
                // If RcsVersionString is empty, Path.Combine returns the first path unchanged, so
                // the result equals slot 1 and the equality branch blanks slot 2.
                globalTemplateFolders[2] = Path.Combine(globalTemplateFolders[1], m_app.RobotSystem.RcsVersionString);
                if (globalTemplateFolders[2] == globalTemplateFolders[1])
                {
                    // in case when RCSVersionString is "/" then it'd be better to not display "./" in UI
                    // in case when RCSVersionString is "\" then it'd be better to not display ".\" in UI
                    globalTemplateFolders[2] = string.Empty;
                }
                else if (sGlobalFolder.Contains(globalTemplateFolders[2]))
                {
                    globalTemplateSelectedFolder = globalTemplateFolders[2];
                }
                else if (globalTemplateFolders[1] != string.Empty && sGlobalFolder.Contains(globalTemplateFolders[1]))
                {
                    globalTemplateSelectedFolder = globalTemplateFolders[1];
                }
            }
            // The folder list, its base folder and the chosen selection go to Init together.
            CCtrlFolderFilesEditor.tOlpUtilFolderFilesEditorInfo globalTemplateFilesEditorInfo = new CCtrlFolderFilesEditor.tOlpUtilFolderFilesEditorInfo();
            globalTemplateFilesEditorInfo.Caption = TxEuOlpUtil.Properties.Resources.GLOBAL_TEMPLATES;
            globalTemplateFilesEditorInfo.FoldersCaption = TxEuOlpUtil.Properties.Resources.GLOBAL_FOLDERS;
            globalTemplateFilesEditorInfo.RegexDisplayFilesFilter = m_regexTemplatesDisplayFilter;
            globalTemplateFilesEditorInfo.AddFilesDialogFilter = m_sTemplateAddDialogFilter;
            globalTemplateFilesEditorInfo.Folders = globalTemplateFolders;
            globalTemplateFilesEditorInfo.FolderBase = m_app.RobotSystem.ProgramCommonTemplatesGlobalFolder;
            globalTemplateFilesEditorInfo.SelectedFolder = globalTemplateSelectedFolder;
            m_ctrlGlobalTemplates.Init(m_app, globalTemplateFilesEditorInfo);
            // The restored folder is applied only after Init has configured the control.
            if (sInitialGlobalTemplatesFolder != null)
            {
                m_ctrlGlobalTemplates.InitialFolder = sInitialGlobalTemplatesFolder;
            }

            //initialize local folders control
            object localTemplateSavedFolder = null;
            TxFormSettings.RestoreFormValue(this, C_APP_SETTINGS_LOCAL_TEMPLATES_FOLDER, out localTemplateSavedFolder);
            string sInitialLocalTemplatesFolder = null;
            if (localTemplateSavedFolder != null)
            {
                string sSavedPath = localTemplateSavedFolder as string;
                if (Directory.Exists(sSavedPath))
                {
                    sInitialLocalTemplatesFolder = sSavedPath;
                }
            }
            // Without a private folder, the local control is disabled and Init is never called on
            // it.
            if (m_app.RobotSystem.ProgramTemplatesPrivateFolder == null)
            {
                // Disable the controls that deal with the local folder
                m_ctrlLocalTemplates.Enabled = false;
            }
            else
            {
                m_ctrlLocalTemplates.Enabled = true;
                CCtrlFolderFilesEditor.tOlpUtilFolderFilesEditorInfo localTemplateFilesEditorInfo = new CCtrlFolderFilesEditor.tOlpUtilFolderFilesEditorInfo();
                localTemplateFilesEditorInfo.Caption = TxEuOlpUtil.Properties.Resources.LOCAL_TEMPLATES;
                localTemplateFilesEditorInfo.RegexDisplayFilesFilter = m_regexTemplatesDisplayFilter;
                localTemplateFilesEditorInfo.AddFilesDialogFilter = m_sTemplateAddDialogFilter;
                // The local control gets a single folder and no folders caption or selected
                // folder.
                localTemplateFilesEditorInfo.Folders = new string[] { m_app.RobotSystem.ProgramTemplatesPrivateFolder };
                m_ctrlLocalTemplates.Init(m_app, localTemplateFilesEditorInfo);
            }
            // This runs whether or not the local control was enabled and initialized.
            if (sInitialLocalTemplatesFolder != null)
            {
                m_ctrlLocalTemplates.InitialFolder = sInitialLocalTemplatesFolder;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilProgramTemplatesEditor));
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ctrlGlobalTemplates = new CCtrlFolderFilesEditor();
            this.m_ctrlLocalTemplates = new CCtrlFolderFilesEditor();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Click += new System.EventHandler(this.OnCloseClickCb);
            // 
            // m_ctrlGlobalTemplates
            // 
            resources.ApplyResources(this.m_ctrlGlobalTemplates, "m_ctrlGlobalTemplates");
            this.m_ctrlGlobalTemplates.Name = "m_ctrlGlobalTemplates";
            this.m_ctrlGlobalTemplates.ClickOpenFileOk += new CCtrlFolderFilesEditor.BtnOkOpenFileClickHandler(this.GlobalTemplateClick);
            // 
            // m_ctrlLocalTemplates
            // 
            resources.ApplyResources(this.m_ctrlLocalTemplates, "m_ctrlLocalTemplates");
            this.m_ctrlLocalTemplates.Name = "m_ctrlLocalTemplates";
            this.m_ctrlLocalTemplates.ClickOpenFileOk += new CCtrlFolderFilesEditor.BtnOkOpenFileClickHandler(this.LocalTemplateClick);
            // 
            // CUiOlpUtilProgramTemplatesEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_ctrlLocalTemplates);
            this.Controls.Add(this.m_ctrlGlobalTemplates);
            this.Controls.Add(this.m_btnClose);
            this.Name = "CUiOlpUtilProgramTemplatesEditor";
            this.ResumeLayout(false);

        }
        #endregion

        #region Application Settings functions

        /// <summary>
        /// Both overrides only defer to the base class. The folder values are stored separately
        /// through TxFormSettings in the click handlers.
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
        /// The close button also carries DialogResult.Cancel.
        /// </summary>
        private void OnCloseClickCb(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Stores the path so a later InitUi restores it, and applies it at once so the next dialog
        /// in this session also starts there.
        /// </summary>
        private void GlobalTemplateClick(string sPath)
        {
            TxFormSettings.StoreFormValue(this, C_APP_SETTINGS_GLOBAL_TEMPLATES_FOLDER, sPath);
            m_ctrlGlobalTemplates.InitialFolder = sPath;
        }

        /// <summary>
        /// Works the same as the global handler, but uses the local settings key and the local
        /// control.
        /// </summary>
        private void LocalTemplateClick(string sPath)
        {
            TxFormSettings.StoreFormValue( this, C_APP_SETTINGS_LOCAL_TEMPLATES_FOLDER, sPath );
            m_ctrlLocalTemplates.InitialFolder = sPath;
        }

        #endregion

    }
}
