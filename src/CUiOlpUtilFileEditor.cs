using System;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This dialog can be used to read, show and edit files.
    /// </summary>
    /// <!-- Version
    /// $Revision: 1.10 $, $Date: 2009/05/07 13:19:43 $
    /// -->
    public class CUiOlpUtilFileEditor : CUiOlpUtilTextEditor
    {
		private string	m_sFilename;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public CUiOlpUtilFileEditor(COlpUtilApplicationLayer app, string filename)
            : base(app)
        {
            InitializeComponent();

			m_sFilename						= filename;
			Text								= System.IO.Path.GetFileName(filename);

			// A null result means the file could not be read. The error is reported and the
			// constructor throws, so the caller never gets an editor without content.
			string		text					= COlpUtilMisc.ReadFullFile(app, m_sFilename);
			if (text == null)
			{
				m_app.ReportError("CANNOT_OPEN_FILE_FOR_READING", m_sFilename);
				throw new System.IO.FileNotFoundException();
			}
			SetText(text);
				
			// The Save handler is attached only after loading succeeds.
			m_btnSave.Click					+= new System.EventHandler(SaveClickCb);
        }
        public CUiOlpUtilFileEditor(COlpUtilApplicationLayer app, string filename, string title)
            : this(app, filename)
        {
            // This replaces the file-name caption set by the chained constructor.
            Text								= title;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilFileEditor));
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            // 
            // CUiOlpUtilFileEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CUiOlpUtilFileEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

		
		
		
		//--------------------------------------------------------------------------	
		
		/// <summary>
		/// Save the text to disk
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SaveClickCb(object sender, System.EventArgs e)
		{
			// The text is written back to the same path it was read from. A false result is
			// reported as a write error, and the editor stays open.
			if (!m_app.RobotSystem.WriteFullFile(m_sFilename, CurrentText))
			{
				m_app.ReportError("CANNOT_OPEN_FILE_FOR_WRITING", m_sFilename);
			}
		}
    }
    //-------------------------------------------------------------------------	
}
