/*
 * Manages the files of one folder: it lists the files whose names match a display regex, copies
 * files the user picks into the folder, deletes the selected file and opens it in an editor on
 * double-click. Init must run first, because it stores the app layer, the filters and the folder.
 * With one folder it fills the list at once; with several it fills a folder combo, and that
 * combo's selection handler sets m_sFolder and refills the list. Copies, folder creation and
 * deletes go through m_app.RobotSystem, and their failures go to m_app.ReportError. Each list
 * change ends by refreshing the Remove button's enabled state.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{               
    public class CCtrlFolderFilesEditor : UserControl
    {
        public delegate void BtnOkOpenFileClickHandler(string fullFileName);
        /// <summary>
        /// Setup passed to Init. With more than one Folders entry, the non-empty entries fill the
        /// combo and FolderBase and SelectedFolder are used. With one entry, Folders[0] is the
        /// listed folder and the other folder fields are ignored.
        /// </summary>
        public struct tOlpUtilFolderFilesEditorInfo
        {
            public string[] Folders;
            public string Caption;
            public Regex RegexDisplayFilesFilter;
            public string AddFilesDialogFilter;
            public string FoldersCaption;
            public string FolderBase;
            public string SelectedFolder;
        }

        /// <summary>
        /// Set by Init; required by every delete, copy, error report and editor the control opens.
        /// </summary>
        private COlpUtilApplicationLayer m_app = null;
        /// <summary>
        /// Start directory for the Add dialog; left null, the dialog uses its own default.
        /// </summary>
        private string m_initialFolder;
        /// <summary>
        /// Folder whose files are listed, and the target of copies and deletes.
        /// </summary>
        private string m_sFolder;
        /// <summary>
        /// Root that combo entries are combined with; only set when Init gets several folders.
        /// </summary>
        private string m_sFolderBase;
        private Regex m_regexDisplayFilesFilter;
        private string m_sAddFilesDialogFilter;
        private Label m_lblTitle;
        private ListBox m_lbxFiles;
        private Button m_btnRemove;
        private Button m_btnAdd;
        
        #region GENERATED_CODE

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Raised after every file picked in the Add dialog has been copied. It passes the
        /// directory of the first picked file that exists, not a file name, and is skipped if a
        /// copy fails.
        /// </summary>
        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Ok click for open file")]
        public event BtnOkOpenFileClickHandler ClickOpenFileOk;
        private ComboBox m_cboFolders;
        private Label m_lblFolderTitle;

        public CCtrlFolderFilesEditor()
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
        /// Write-only; it is read only when the Add dialog opens.
        /// </summary>
        public string InitialFolder
        {
            set
            {
                m_initialFolder = value;
            }
        }

        public void Init(COlpUtilApplicationLayer app, tOlpUtilFolderFilesEditorInfo info)
        {
            m_app = app;
            m_lblTitle.Text = info.Caption;

            m_regexDisplayFilesFilter = info.RegexDisplayFilesFilter;
            m_sAddFilesDialogFilter = info.AddFilesDialogFilter;

            // With several folders the list is not filled here. Setting SelectedItem raises
            // SelectedIndexChanged, and SelectedFolderChangedCb then recomputes m_sFolder and
            // calls InitUi(true). That only happens when SelectedFolder equals one of the added
            // items.
            if (info.Folders.Length > 1)
            {
                m_lblFolderTitle.Text = info.FoldersCaption;
                for (int i = 0; i < info.Folders.Length; ++i)
                {
                    if (info.Folders[i] != string.Empty && info.Folders[i] != null)
                    {
                        m_cboFolders.Items.Add(info.Folders[i]);
                    }
                }
                m_sFolderBase = info.FolderBase;
                m_sFolder = System.IO.Path.Combine(m_sFolderBase, info.SelectedFolder);
                m_cboFolders.SelectedItem = info.SelectedFolder;
            }
            else
            {
                // A single entry is used as a full path, not combined with FolderBase.
                m_sFolder = info.Folders[0];
                InitUi(false);
            }
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Rebuilds the list from disk. A missing folder leaves it empty. Clearing also drops the
        /// selection, so Remove ends up disabled.
        /// </summary>
        private void InitUi(bool bShowFoldersCombo)
        {
            if (!bShowFoldersCombo)
            {
                m_lblFolderTitle.Visible = false;
                m_cboFolders.Visible = false;
            }
            m_lbxFiles.Items.Clear();
            if (System.IO.Directory.Exists(m_sFolder))
            {
                string[] sFileFullNames = System.IO.Directory.GetFiles(m_sFolder);
                foreach (string fileFullName in sFileFullNames)
                {
                    string sFileName = System.IO.Path.GetFileName(fileFullName);
                    if (m_regexDisplayFilesFilter.IsMatch(sFileName))
                    {
                        m_lbxFiles.Items.Add(sFileName);
                    }
                }
            }
            EnableDisableButtons();
        }

        private void EnableDisableButtons()
        {
            if (m_lbxFiles.SelectedIndex >= 0)
            {
                m_btnRemove.Enabled = true;
            }
            else
            {
                m_btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// The list entry is removed only after the delete succeeds. On failure the error is
        /// reported and the list and buttons stay as they were.
        /// </summary>
        private void RemoveSelectedFile()
        {
            int iSelectedIndex = m_lbxFiles.SelectedIndex;
            if (iSelectedIndex >= 0)
            {
                string sFileName = m_lbxFiles.Items[iSelectedIndex] as string;
                string sFileFullName = System.IO.Path.Combine(m_sFolder, sFileName);
                try
                {
                    m_app.RobotSystem.DeleteFile(sFileFullName);
                }
                catch (Exception ex)
                {
                    m_app.ReportError("FILE_DELETE_FAILED", ex.Message);
                    return;
                }
                m_lbxFiles.Items.RemoveAt(iSelectedIndex);
                EnableDisableButtons();
            }
        }

        /// <summary>
        /// Opens the editor without blocking. If its constructor throws, nothing is shown and no
        /// error is reported.
        /// </summary>
        private void EditSelectedFile()
        {
            int iSelectedIndex = m_lbxFiles.SelectedIndex;
            if (iSelectedIndex >= 0)
            {
                string sFileName = m_lbxFiles.Items[iSelectedIndex] as string;
                string sFileFullName = System.IO.Path.Combine(m_sFolder, sFileName);
                CUiOlpUtilFileEditor frmEditor;
                try
                {
                    frmEditor = new CUiOlpUtilFileEditor(m_app, sFileFullName);
                }
                catch
                {
                    return;
                }
                frmEditor.Show();
            }
        }
        #region CALLBACKS

        private void OnRemoveClickCb(object sender, EventArgs e)
        {
            RemoveSelectedFile();
        }

        /// <summary>
        /// Copies each picked file into m_sFolder, overwriting a file of the same name, and creates
        /// the folder first if it is missing. The first failed copy reports an error and returns,
        /// so later files are not copied and the button refresh is skipped. Files copied before it
        /// stay listed. Picked paths that no longer exist are skipped and do not set initialFolder.
        /// </summary>
        private void OnAddClickCb(object sender, EventArgs e)
        {
            CUiOlpUtilOpenFileDialog fileOpenDialog = new CUiOlpUtilOpenFileDialog(m_app);
            fileOpenDialog.CheckFileExists = true;
            fileOpenDialog.Multiselect = true;
            fileOpenDialog.Filter = m_sAddFilesDialogFilter;
            fileOpenDialog.RestoreDirectory = true;
            if (m_initialFolder != null)
            {
                fileOpenDialog.InitialDirectory = m_initialFolder;
            }
            string initialFolder = null;
            if (fileOpenDialog.ShowDialog() == DialogResult.OK)
            {
                string[] sAllFileFullNames = fileOpenDialog.FileNames;
                foreach (string sourceFileFullName in sAllFileFullNames)
                {
                    if (!System.IO.File.Exists(sourceFileFullName)) { continue; }
                    string sFileName = System.IO.Path.GetFileName(sourceFileFullName);

                    if (initialFolder == null)
                    {
                        initialFolder = System.IO.Path.GetDirectoryName(sourceFileFullName);
                    }

                    try
                    {
                        if (!System.IO.Directory.Exists(m_sFolder))
                        {
                            m_app.RobotSystem.CreateDirectory(m_sFolder);
                        }
                        string sDestFileFullName = System.IO.Path.Combine(m_sFolder, sFileName);
                        m_app.RobotSystem.CopyFile(sourceFileFullName,
                                                   sDestFileFullName,
                                                   true);
                    }
                    catch (Exception ex)
                    {
                        m_app.ReportError("FILES_COPY_FAILED", ex.Message);
                        return;
                    }
                    m_lbxFiles.Items.Add(sFileName);
                }

                if (this.ClickOpenFileOk != null && initialFolder!=null )
                {
                    this.ClickOpenFileOk(initialFolder);
                }
            }
            EnableDisableButtons();
        }

        private void OnListKeyUpCb(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSelectedFile();
            }
        }

        /// <summary>
        /// Keeps Remove in step with a selection made by mouse.
        /// </summary>
        private void OnListMouseUpCb(object sender, MouseEventArgs e)
        {
            EnableDisableButtons();
        }

        private void OnListDoubleClickCb(object sender, EventArgs e)
        {
            EditSelectedFile();
            EnableDisableButtons();
        }

        /// <summary>
        /// Index 0 stands for the base folder itself; other entries are subfolders of it. For
        /// example, with base C:\R and items Main and Sub1, index 1 lists C:\R\Sub1 and index 0
        /// lists C:\R.
        /// </summary>
        private void SelectedFolderChangedCb(object sender, EventArgs e)
        {
            string sFolderName = m_cboFolders.SelectedItem.ToString();
            if (m_cboFolders.SelectedIndex != 0)
            {
                m_sFolder = System.IO.Path.Combine(m_sFolderBase, sFolderName);
            }
            else
            {
                m_sFolder = m_sFolderBase;
            }
            
            InitUi(true);
        }

        #endregion



        /// <summary>
        /// Layout and texts come from the resource file. The list, buttons and combo are wired to
        /// the callbacks above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlFolderFilesEditor));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_lbxFiles = new System.Windows.Forms.ListBox();
            this.m_btnRemove = new System.Windows.Forms.Button();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_cboFolders = new System.Windows.Forms.ComboBox();
            this.m_lblFolderTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
            this.m_lblTitle.Name = "m_lblTitle";
            // 
            // m_lbxFiles
            // 
            resources.ApplyResources(this.m_lbxFiles, "m_lbxFiles");
            this.m_lbxFiles.Name = "m_lbxFiles";
            this.m_lbxFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListMouseUpCb);
            this.m_lbxFiles.DoubleClick += new System.EventHandler(this.OnListDoubleClickCb);
            this.m_lbxFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnListKeyUpCb);
            // 
            // m_btnRemove
            // 
            resources.ApplyResources(this.m_btnRemove, "m_btnRemove");
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Click += new System.EventHandler(this.OnRemoveClickCb);
            // 
            // m_btnAdd
            // 
            resources.ApplyResources(this.m_btnAdd, "m_btnAdd");
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Click += new System.EventHandler(this.OnAddClickCb);
            // 
            // m_cboFolders
            // 
            resources.ApplyResources(this.m_cboFolders, "m_cboFolders");
            this.m_cboFolders.FormattingEnabled = true;
            this.m_cboFolders.Name = "m_cboFolders";
            this.m_cboFolders.SelectedIndexChanged += new System.EventHandler(this.SelectedFolderChangedCb);
            // 
            // m_lblFolderTitle
            // 
            resources.ApplyResources(this.m_lblFolderTitle, "m_lblFolderTitle");
            this.m_lblFolderTitle.Name = "m_lblFolderTitle";
            // 
            // CCtrlFolderFilesEditor
            // 
            this.Controls.Add(this.m_lblFolderTitle);
            this.Controls.Add(this.m_cboFolders);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.m_lbxFiles);
            this.Controls.Add(this.m_lblTitle);
            this.Name = "CCtrlFolderFilesEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
