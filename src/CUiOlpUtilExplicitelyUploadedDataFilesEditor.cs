/*
 * This dialog keeps a robot system's list of explicitly uploaded data definition files in step
 * with a list box, and copies or deletes the matching files in a destination folder. On open, the
 * stored names are sorted and checked against that folder, and names whose files are gone are
 * dropped. After that, the list box is the source of truth: each add or remove rewrites the robot
 * attribute from the box's items. The Add button copies the chosen files into the folder. Removing
 * an entry can also delete its file. Subclasses can override DestinationFolder and DestinationFile
 * to redirect where files are looked up and copied, and under which name.
 */
using System;
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
	/// <summary>
	/// This dialog can be used to show and edit file name lists that
	/// are saved via OnlinePro API calls, e.g.
	/// CUiOlpUtilExplicitelyUploadedDataFilesEditor.ExplicitelyUploadedDataDefinitionFiles.
	/// </summary>
	/// <!-- Version
    /// $Revision: 1.14 $, $Date: 2009/05/07 13:19:43 $
    /// -->
	public class CUiOlpUtilExplicitelyUploadedDataFilesEditor : CUiOlpUtilTxForm
	{

		/// <summary>
		/// Settings key shared by StoreApplicationSettings and RestoreApplicationSettings, so both
		/// must use the same string to round-trip the last source folder.
		/// </summary>
		private const string C_APP_SETTINGS_DATA_FILES_FOLDER	= "DataFilesFolder";

		private COlpUtilApplicationLayer m_app;

		private string m_dataFilesFilter;

		/// <summary>
		/// Folder that the last added file was picked from. It starts null and may be restored from
		/// form settings, and it only becomes the Add dialog's initial folder if it still exists.
		/// </summary>
		protected string m_currentDataFilesFolder 	= null;

		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnAdd;
		private System.Windows.Forms.Button m_btnRemove;
		protected System.Windows.Forms.ListBox m_lbxDataFiles;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Used for instantiation by resource manager
		/// </summary>
		public CUiOlpUtilExplicitelyUploadedDataFilesEditor()
		{
		}

		public CUiOlpUtilExplicitelyUploadedDataFilesEditor(COlpUtilApplicationLayer app, string dataFileFilter)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_app					= app;
			m_dataFilesFilter		= dataFileFilter;

			// Runs after m_app is assigned, because it reaches the robot system through m_app and
			// DestinationFolder.
			InitUi();
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		//--------------------------------------------------------------------------	
		
		private void InitUi()
		{
			bool	bSomeFilesDoNotLongerExist	= false;
			//
			// Pre-fill data file list
			//
			m_lbxDataFiles.Items.Clear();
				// Stored entries are bare file names relative to DestinationFolder. For example, a
				// stored list {"b.dat","a.dat"} with only a.dat on disk shows just "a.dat".
				foreach(string fileName in COlpUtilMisc.Sort(m_app.RobotSystem.ExplicitelyUploadedDataDefinitionFiles))
				{
					if (System.IO.File.Exists(System.IO.Path.Combine(DestinationFolder(m_app), fileName)))
					{
						m_lbxDataFiles.Items.Add(fileName);
					}
					else
					{
						bSomeFilesDoNotLongerExist	= true;
					}

				}
				if (bSomeFilesDoNotLongerExist)
				{
					// The attribute is rewritten only when an entry was dropped, so an unchanged
					// list is left as stored.
					UpdateRobotAttribute();
				}

				EnableDisableButtons();
		}
		
		
		
		//--------------------------------------------------------------------------	
		
		private void EnableDisableButtons()
		{
			// Remove is usable only while at least one item is selected. With MultiExtended
			// selection, SelectedIndex is the lowest selected index, or -1 when nothing is
			// selected.
			if (m_lbxDataFiles.SelectedIndex >= 0)
			{
				m_btnRemove.Enabled 		= true;
			}
			else
				m_btnRemove.Enabled 		= false;
		}




		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilExplicitelyUploadedDataFilesEditor));
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_btnAdd = new System.Windows.Forms.Button();
			this.m_btnRemove = new System.Windows.Forms.Button();
			this.m_lbxDataFiles = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// m_btnClose
			// 
			resources.ApplyResources(this.m_btnClose, "m_btnClose");
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Click += new System.EventHandler(this.OnCloseClickCb);
			// 
			// m_btnAdd
			// 
			resources.ApplyResources(this.m_btnAdd, "m_btnAdd");
			this.m_btnAdd.Name = "m_btnAdd";
			this.m_btnAdd.Click += new System.EventHandler(this.OnAddClickCb);
			// 
			// m_btnRemove
			// 
			resources.ApplyResources(this.m_btnRemove, "m_btnRemove");
			this.m_btnRemove.Name = "m_btnRemove";
			this.m_btnRemove.Click += new System.EventHandler(this.OnRemoveClickCb);
			// 
			// m_lbxDataFiles
			// 
			resources.ApplyResources(this.m_lbxDataFiles, "m_lbxDataFiles");
			this.m_lbxDataFiles.Name = "m_lbxDataFiles";
			this.m_lbxDataFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.m_lbxDataFiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnListKeyUpCb);
			this.m_lbxDataFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClickCb);
			this.m_lbxDataFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnListMouseUpCb);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_lbxDataFiles);
			this.Controls.Add(this.m_btnRemove);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_btnAdd);
			this.Name = "CUiOlpUtilExplicitelyUploadedDataFilesEditor";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Stores the applications settings in the registry.
		/// </summary>
		protected override void StoreApplicationSettings()
		{
			base.StoreApplicationSettings();
			Tecnomatix.Engineering.Ui.TxFormSettings.StoreFormValue(this, C_APP_SETTINGS_DATA_FILES_FOLDER, m_currentDataFilesFolder);

		}

		/// <summary>
		/// Read current settings saved in registry during last use.
		/// </summary>
		protected override void RestoreApplicationSettings()
		{
			base.RestoreApplicationSettings();
			object data;
			Tecnomatix.Engineering.Ui.TxFormSettings.RestoreFormValue(this, C_APP_SETTINGS_DATA_FILES_FOLDER, out data);
			if (data != null)
			{
				// A restored value that is not a string becomes null here, and the Add dialog then
				// falls back to its default folder.
				m_currentDataFilesFolder					= data as string;
			}
		}
		
		//--------------------------------------------------------------------------	
		
		protected virtual void OnCloseClickCb(object sender, System.EventArgs e)
		{
			Close();
		}
		
		//--------------------------------------------------------------------------	
		
		private void OnRemoveClickCb(object sender, System.EventArgs e)
		{
			RemoveSelectedFiles();
		}
		
		//--------------------------------------------------------------------------	
		
		private void OnAddClickCb(object sender, System.EventArgs e)
		{
			CUiOlpUtilOpenFileDialog	dlg				= new CUiOlpUtilOpenFileDialog(m_app);
			
			dlg.CheckFileExists		= true;
			dlg.Multiselect			= true;
			dlg.Filter				= m_dataFilesFilter;
			dlg.RestoreDirectory	= true;
			
			// Directory.Exists returns false for null, so a first use with no saved folder leaves
			// the initial directory unset.
			if (System.IO.Directory.Exists(m_currentDataFilesFolder))
			{
				dlg.InitialDirectory	= m_currentDataFilesFolder;
			}
			
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				foreach (string filenameWithFullPath in dlg.FileNames)
				{
					if(System.IO.File.Exists(filenameWithFullPath))
					{
						string filename		= System.IO.Path.GetFileName(filenameWithFullPath);
						try
						{
							string destinationFilenameWithFullPath	= System.IO.Path.Combine(DestinationFolder(m_app), DestinationFile(filename));
							// This is a case-insensitive comparison, so picking a file that
							// already sits at its destination (for example C:\Sys\A.DAT against
							// c:\sys\a.dat) skips copying the file onto itself.
							if (destinationFilenameWithFullPath.ToLower() != filenameWithFullPath.ToLower())
							{
								// The true argument lets an existing file of the same name in the
								// destination be overwritten.
								m_app.RobotSystem.CopyFile(filenameWithFullPath, destinationFilenameWithFullPath, true);
							}
						}
						catch(Exception ex)
						{
							m_app.ReportError("FILES_COPY_FAILED", ex.Message);
							// A failed copy returns at once, so the remaining selected files, the
							// attribute update and the button refresh below are all skipped.
							return ;
						}
						
						// The list box gets the destination name, not the source path. A name
						// already listed in any letter case is not added twice.
						AddFileToListBox(DestinationFile(filename));
						
						// Inside the loop, so after a multi-file pick this holds the folder of the
						// last file processed.
						m_currentDataFilesFolder	= System.IO.Path.GetDirectoryName(filenameWithFullPath);
					}
				}
				// The attribute is written once for the whole batch, after all files are copied.
				UpdateRobotAttribute();
			}
			EnableDisableButtons();
		}
		
		//--------------------------------------------------------------------------	
		
		private void OnListKeyUpCb(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				RemoveSelectedFiles();
			}
		}
		
		//--------------------------------------------------------------------------	
		
		private void OnListMouseUpCb(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			EnableDisableButtons();
		}
		
		//--------------------------------------------------------------------------	
		
		private void OnMouseDoubleClickCb(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int idx	=	m_lbxDataFiles.IndexFromPoint(e.Location);
			// IndexFromPoint returns NoMatches when the double-click lands on empty space below
			// the last item.
			if (idx != System.Windows.Forms.ListBox.NoMatches)
			{
				string filename		= m_lbxDataFiles.Items[idx].ToString();
				string filenameWithFullPath	= System.IO.Path.Combine(DestinationFolder(m_app), filename);
				// This opens a modeless editor on the file in the destination folder. Its
				// constructor reports an error and throws FileNotFoundException when the file
				// cannot be read.
				CUiOlpUtilFileEditor	editor	= new CUiOlpUtilFileEditor(m_app, filenameWithFullPath);
				editor.Show();
			}			
		}
		//--------------------------------------------------------------------------	
		
		private void RemoveSelectedFiles()
		{
			System.Windows.Forms.ListBox.SelectedObjectCollection selectedItems		= m_lbxDataFiles.SelectedItems;

			StringCollection	toBeDeleted	= new StringCollection();
			
			//
			// We cant delete items during a loop through collection => collect first
			//
			foreach(object obj in selectedItems)
			{
				string 			str		= obj as string;
				toBeDeleted.Add(str);
			}

			//
			// Now delete
			//
			for (int idx=0; idx < toBeDeleted.Count; idx++)
			{
				string filename				= toBeDeleted[idx];
				// Items.Remove matches by string equality and removes only the first matching
				// entry.
				m_lbxDataFiles.Items.Remove(filename);
				// The attribute is rewritten after each single removal, before the disk prompt.
				// Declining deletion therefore still takes the name off the list.
				UpdateRobotAttribute();
				
				//
				// Ask, whether also to delete file
				//
				string fileAndPath	= System.IO.Path.Combine(DestinationFolder(m_app), filename);
				// Deletion is offered only for files that still exist, and it is asked separately
				// for each removed name.
				if (System.IO.File.Exists(fileAndPath))
				{
					string sMessage		= string.Format("{0}\n{1}", m_app.GetString("DO_YOU_ALSO_WANT_TO_REMOVE_FILE_FROM_DISK"), filename);
					if (System.Windows.Forms.MessageBox.Show(this, sMessage, m_app.GetString("CONFIRMATION"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) ==  System.Windows.Forms.DialogResult.Yes)
					{
						try
						{
							m_app.RobotSystem.DeleteFile(fileAndPath);
						}
						catch
						{
							// A failed delete is reported and the loop goes on with the next
							// selected name.
							m_app.ReportError("FILE_DELETE_FAILED", fileAndPath);
						}
					}
				}
				EnableDisableButtons();
			}
		}
		
		//--------------------------------------------------------------------------	
		
		private void UpdateRobotAttribute()
		{
			//
			// Store all items as StringCollection in attribute
			//
			if (m_lbxDataFiles.Items.Count == 0)
			{
				// An empty list is stored as null rather than as an empty collection.
				m_app.RobotSystem.ExplicitelyUploadedDataDefinitionFiles	= null;
			}
			else
			{
				StringCollection	sc		= new StringCollection();
				foreach(string item in m_lbxDataFiles.Items)
				{
					sc.Add(item);
				}
				m_app.RobotSystem.ExplicitelyUploadedDataDefinitionFiles	= sc;
			}
		}
		//--------------------------------------------------------------------------	

		private void AddFileToListBox(string	sNewFilename)
		{
			foreach (string filename in m_lbxDataFiles.Items)
			{
				// The case-insensitive check keeps names that differ only in letter case from
				// being listed twice.
				if (sNewFilename.ToLower() == filename.ToLower())
				{
					return ;
				}
			}
			
			m_lbxDataFiles.Items.Add(sNewFilename);
		}
		//--------------------------------------------------------------------------	
		
		protected virtual string DestinationFolder(COlpUtilApplicationLayer	app)
		{
			// By default files live in the robot system's private system-files folder. Loading,
			// copying, opening and deleting all resolve names against this value.
			return app.RobotSystem.SystemFilesPrivateFolder;
		}
		//--------------------------------------------------------------------------	
		
		protected virtual string DestinationFile(string sFileName)
		{
			// By default a file keeps its source name. An override here renames both the copy
			// target and the listed entry.
			return sFileName;
		}
	}
}
