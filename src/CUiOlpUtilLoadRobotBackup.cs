/*
 * A base dialog for loading robot backups, holding the robot setup object passed to its
 * constructor. When the form closes, it tells the robot system to have all applications reload
 * data definitions, then unregisters from that notification unless the dialog was invoked from the
 * teach pendant. The OK and Cancel helpers set the dialog result before closing. The zip helper
 * shows an open-file dialog in the last backup folder and returns the chosen zip path or an empty
 * string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Tecnomatix.Engineering;
using EMPTYPELIBRARYLib;
using Tecnomatix.Engineering.Ui;
using EngineeringUi=Tecnomatix.Engineering.Ui;
using Tecnomatix.Ui.Controls;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Base dialog for loading a robot backup.
	/// </summary>
	public class CUiOlpUtilLoadRobotBackup : CUiOlpUtilTxForm
	{
		/// <summary>
		/// Supplies the robot system, robot path and teach-pendant flag; it is set only by the
		/// constructor that takes it.
		/// </summary>
		protected	COlpUtilRobotSetup						m_app;

		private System.ComponentModel.Container components = null;	

		public CUiOlpUtilLoadRobotBackup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public CUiOlpUtilLoadRobotBackup( COlpUtilRobotSetup app)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_app = app;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilLoadRobotBackup));
            this.SuspendLayout();
            // 
            // CUiOlpUtilLoadRobotBackup
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CUiOlpUtilLoadRobotBackup";
            this.ResumeLayout(false);

        }
        #endregion
		
		
		protected override void OnFormClosingCb(object sender, CancelEventArgs e)
		{
			base.OnFormClosingCb(sender, e);
			// This runs on every close, whether the result is OK or Cancel.
			m_app.RobotSystem.NotifyAllApplicationsToReloadDataDefinitions();
			// When invoked from the teach pendant, the reload registration is left in place.
			if(!m_app.IsInvokedFromTeachPendant)
			{
				m_app.RobotSystem.UnRegisterToDataDefinitionsReloadNotification();
			}
		}

		protected void OnCancelClick()
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected void OnOkClick()
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// sLastRobotBackupFolder is in/out: when null it starts at the robot path, and after a
		/// valid pick it becomes the zip's folder, so the next call opens there.
		/// </summary>
		protected string SelectRobotBackupZipFile(ref string sLastRobotBackupFolder)
		{
			CUiOlpUtilOpenFileDialog dlgBackupFolder = new CUiOlpUtilOpenFileDialog(m_app);
			dlgBackupFolder.CheckFileExists = true;
			dlgBackupFolder.Multiselect = false;
			dlgBackupFolder.Filter = "Zip file (*.zip)|*.zip";
			dlgBackupFolder.RestoreDirectory = true;

			if( sLastRobotBackupFolder==null)
				sLastRobotBackupFolder = m_app.RobotPathName;
			// If the folder does not exist, the dialog falls back to its default initial
			// directory.
			if( System.IO.Directory.Exists(sLastRobotBackupFolder))
				dlgBackupFolder.InitialDirectory = sLastRobotBackupFolder;
			string sSelectedZipFile = "";
			if( dlgBackupFolder.ShowDialog() == DialogResult.OK)
			{	
				sSelectedZipFile = dlgBackupFolder.FileName;
				// Only an existing file ending in .zip, in any case, is accepted; for example
				// "C:\b\R1.ZIP" sets the folder to "C:\b". Anything else returns "" and leaves the
				// folder unchanged.
				if( sSelectedZipFile!=null && sSelectedZipFile!="" && File.Exists(sSelectedZipFile) && sSelectedZipFile.ToLower().EndsWith( ".zip"))
				{
					sLastRobotBackupFolder = Path.GetDirectoryName(sSelectedZipFile);
				}
				else
				{
					sSelectedZipFile = "";
				}
			}
			// The result is an empty string both on cancel and on a rejected selection.
			return sSelectedZipFile;
		}
	}
}
