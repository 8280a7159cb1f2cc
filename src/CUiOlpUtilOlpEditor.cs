using System;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Ui implementation for olp editors.
  /// </summary>
  public class CUiOlpUtilOlpEditor : CUiOlpUtilTxForm
  {
    private System.Windows.Forms.Button m_btnClose;
    private CCtrlOlpUtilOperationBrowser m_ctrlOperationBrowser;
    
    /// <summary>
    /// Constructor.
    /// </summary>
    public CUiOlpUtilOlpEditor(COlpUtilOperationEditor app)
    {
      InitializeComponent();
      m_app = app;
      m_ctrlOperationBrowser.InitApp(app);

      //close the OLP Commands Editor in case the the model changed
      this.ShouldCloseOnDocumentUnloading = true;
    }


        /// <summary>
        /// Constructor for InstallationTests to use
        /// </summary>
        public CUiOlpUtilOlpEditor()
        {
        }

        /// <summary>
        /// gets the commands editor.
        /// </summary>
        public CCtrlOlpUtilCommandsEditor CommandsEditorControl
    {
      get { return m_ctrlCommandsEditor; }
    }

    /// <summary>
    /// gets the operation browser control.
    /// </summary>
    public CCtrlOlpUtilOperationBrowser OperationBrowserControl
    {
      get { return m_ctrlOperationBrowser; }
    }

    /// <summary>
    /// adds form controls.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_btnClose = new System.Windows.Forms.Button();
      this.m_ctrlOperationBrowser = new CCtrlOlpUtilOperationBrowser();
      this.SuspendLayout();
      // 
      // m_btnClose
      // 
      this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_btnClose.Location = new System.Drawing.Point(225, 252);
      this.m_btnClose.Name = "m_btnClose";
      this.m_btnClose.Size = new System.Drawing.Size(75, 23);
      this.m_btnClose.TabIndex = 0;
      this.m_btnClose.Text = "Close";
      this.m_btnClose.Click += new System.EventHandler(this.OnCloseClickCb);
      // 
      // m_ctrlOperationBrowser
      // 
      this.m_ctrlOperationBrowser.JumpToLocChecked = false;
      this.m_ctrlOperationBrowser.Location = new System.Drawing.Point(5, 0);
      this.m_ctrlOperationBrowser.Name = "m_ctrlOperationBrowser";
      this.m_ctrlOperationBrowser.Size = new System.Drawing.Size(128, 24);
      this.m_ctrlOperationBrowser.TabIndex = 10;
      // 
      // CUiOlpUtilOlpEditor
      // 
      this.ClientSize = new System.Drawing.Size(304, 282);
      this.Controls.Add(this.m_ctrlOperationBrowser);
      this.Controls.Add(this.m_btnClose);
      this.MinimumSize = new System.Drawing.Size(150, 235);
      this.Name = "CUiOlpUtilOlpEditor";
      this.SemiModal = false;
      this.Text = "OLPCommands Editor";
      this.ResumeLayout(false);

    }

    /// <summary>
    /// sets the operation browser and the command editor to generate wait cursor.
    /// </summary>
    public override void SetBusyCursor()
    {
      m_ctrlOperationBrowser.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      m_ctrlCommandsEditor.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      base.SetBusyCursor();
    }

    /// <summary>
    /// sets the operation browser and the command editor to generate origin cursor.
    /// </summary>
    /// <returns>the new/origin cursor.</returns>
    public override System.Windows.Forms.Cursor RestoreCursor()
    {
      System.Windows.Forms.Cursor origCursor = base.RestoreCursor();

      if (origCursor != null)
      {
        m_ctrlOperationBrowser.Cursor = origCursor;
        m_ctrlCommandsEditor.Cursor = origCursor;
      }

      return origCursor;
    }

    /// <summary>
    /// m_btnClose click callback.
    /// </summary>
    /// <param name="sender">actual sender.</param>
    /// <param name="e">event arguments.</param>
    protected virtual void OnCloseClickCb(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// event received when the form is about to be closed.
    /// </summary>
    /// <param name="sender">actual sender.</param>
    /// <param name="e">event arguments.</param>
    protected override void OnFormClosingCb(object sender, System.ComponentModel.CancelEventArgs e)
    {
      base.OnFormClosingCb(sender, e);

      m_ctrlOperationBrowser.Closing();
      m_ctrlCommandsEditor.Closing();
      if (m_app.RobotSystem != null)
      {
        m_app.RobotSystem.UnRegisterToDataDefinitionsReloadNotification();
      }
    }

    /// <summary>
    /// Application's commands editor.
    /// </summary>
    protected CCtrlOlpUtilCommandsEditor m_ctrlCommandsEditor;

    /// <summary>
    /// Application.
    /// </summary>
    protected COlpUtilOperationEditor m_app;
  }
}
