/*
 * Shows a dialog where the user picks a gripper, a frame, and optionally a pose, and hands the
 * choices to a callback. The gripper combo is filled with the grippers of the operation's robot
 * system. Each gripper change rebuilds the frame and pose lists from the chosen gripper, then
 * re-evaluates whether OK is enabled. The public properties return the constructor's values until
 * OK copies the control contents into the fields, just before the callback runs, so the callback
 * reads the accepted choices. Cancel closes without changing the fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using DN.SoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
  public class CUiOlpUtilGripReleaseCmdEditor : CUiOlpUtilTxForm
  {
    /// <summary>
    /// Constructor for a new command: nothing is preselected and drive-to-pose starts on.
    /// </summary>
    public CUiOlpUtilGripReleaseCmdEditor(COlpUtilOperationEditor app, string caption,
      string selectFrameStr, OlpUtilVoidDelegate okCallback)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_app = app;
      m_okCallback = okCallback;
      m_bDriveToPose = true;
      InitUi(caption, selectFrameStr);
    }
    /// <summary>
    /// Constructor for an existing command. The drive-to-pose checkbox starts checked only when a
    /// pose name is given, so a null pose name means the command had no pose.
    /// </summary>
    public CUiOlpUtilGripReleaseCmdEditor(COlpUtilOperationEditor app, string caption, 
      string selectFrameStr, TxGripper gripper, TxFrame frame,
      string poseName, OlpUtilVoidDelegate okCallback)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_app = app;
      m_gripper = gripper;
      m_frame = frame;
      m_poseName = poseName;
      m_okCallback = okCallback;
      m_bDriveToPose = (m_poseName != null);
      InitUi(caption, selectFrameStr);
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
    public TxGripper Gripper
    {
      get { return this.m_gripper; }
    }
    public TxFrame Frame
    {
      get { return this.m_frame; }
    }
    public string PoseName
    {
      get { return this.m_poseName; }
    }
    public bool WithDriveToPose
    {
      get { return this.m_bDriveToPose; }
    }
    #region Implementation methods
    /// <summary>
    /// Order matters: the gripper must be selected before RebuildAvailableFrames and
    /// RebuildAvailablePoses, because both read m_cbxGripper.Object. The stored frame and pose can
    /// only be restored after their lists exist. Selection failures are swallowed, so the dialog
    /// still opens with that field empty.
    /// </summary>
    private void InitUi(string caption, string selectFrameStr)
    {
      this.Text = caption;
      m_lblFrame.Text = selectFrameStr;

      COlpUtilMisc.InitializeGripperComboWithAllRobotGrippers(ref m_cbxGripper, m_app.RobotSystem);
      // add the current gripper into the gripper couple combo
      if (m_gripper != null)
      {
        // A gripper that is not among the robot's grippers is appended, so the existing command's
        // value can still be shown.
        if (!m_cbxGripper.Items.Contains(m_gripper))
          m_cbxGripper.AddItem(m_gripper.Name, m_gripper);
        try
        {
          m_cbxGripper.SelectObject(m_gripper as ITxObject);
        }
        catch
        {
        }

      }
      RebuildAvailableFrames();
      if (m_frame != null)
      {
        try
        {
          m_cbxFrame.Object = m_frame;
        }
        catch
        {
        }
      }
      m_chkDriveToPose.Checked = m_bDriveToPose;
      RebuildAvailablePoses();
      if (m_poseName != null)
      {
        try
        {
          int index = m_cbxPose.FindStringExact(m_poseName);
          // A pose name missing from the rebuilt list leaves nothing selected, which keeps OK
          // disabled while drive-to-pose is checked.
          if (index >= 0)
          {
            m_cbxPose.SelectedIndex = index;
          }
        }
        catch
        {
        }
      }
      m_cbxGripper.Focus();
      EnableDisableButtons();
    }
    /// <summary>
    /// OK needs both a gripper object and a frame object, plus non-empty pose text when
    /// drive-to-pose is checked. The pose combo is editable only while the checkbox is checked.
    /// Pose selection changes also reach this method, because the designer wires
    /// SelectedIndexChanged to the checkbox handler.
    /// </summary>
    private void EnableDisableButtons()
    {
      bool bEnable = true;
      if (m_cbxGripper.Object == null ||
         m_cbxFrame.Object == null)
      {
        bEnable = false;
      }
      if (m_chkDriveToPose.Checked)
      {
        if (m_cbxPose.Text == "")
        {
          bEnable = false;
        }
      }
      this.m_btnOk.Enabled = bEnable;
      if (m_chkDriveToPose.Checked)
      {
        m_cbxPose.Enabled = true;
      }
      else
      {
        m_cbxPose.Enabled = false;
      }
    }
    private void RebuildAvailableFrames()
    {
      // The frame text is cleared first, so a frame belonging to the previous gripper does not
      // stay displayed.
      this.m_cbxFrame.Text = "";
      COlpUtilMisc.InitializeFrameComboWithAllAvailableFrames(ref m_cbxFrame, m_cbxGripper.Object as ITxObjectCollection);
    }
    private void RebuildAvailablePoses()
    {
      // Keeps the pose across gripper changes when the new list has an exact name match. For
      // example, if "OPEN" was selected and the new gripper also has "OPEN", it stays selected;
      // otherwise nothing is selected.
      string oldSelectedText = m_cbxPose.Text;
      COlpUtilMisc.InitializePoseComboWithAllAvailableDevicePoses(ref m_cbxPose, m_cbxGripper.Object as ITxDevice);
      int index = m_cbxPose.FindStringExact(oldSelectedText);
      if (index >= 0)
      {
        m_cbxPose.SelectedIndex = index;
      }
    }

    #endregion

    #region Events implementation
    private void m_cbxGripperPickedCb(object sender, TxObjComboBoxCtrl_PickedEventArgs args)
    {
      // A pick that is not a gripper empties the gripper text and clears the dependent frame and
      // pose lists, so no stale entries remain.
      if ((args.Obj as TxGripper) == null)
      {
        m_cbxGripper.Text = "";
        m_cbxFrame.Clear();
        m_cbxPose.Items.Clear();
      }
      else
      {
        RebuildAvailableFrames();
        RebuildAvailablePoses();
        m_cbxFrame.Focus();
      }
      EnableDisableButtons();
    }
    private void m_cbxGripperSelectionChangedCb(object sender, System.EventArgs e)
    {
      RebuildAvailableFrames();
      RebuildAvailablePoses();
      EnableDisableButtons();
    }
    private void m_cbxGripperTypeInvalid(object sender, EventArgs e)
    {
      // The error popup is hidden only for an empty field; non-empty invalid text keeps it.
      if (m_cbxGripper.Text == "")
      {
        m_cbxGripper.HideErrorWindow();
      }
      m_cbxFrame.Clear();
      m_cbxPose.Items.Clear();
      EnableDisableButtons();
    }
    private void m_cbxGripperTypeValid(object sender, EventArgs e)
    {
      RebuildAvailableFrames();
      RebuildAvailablePoses();
      EnableDisableButtons();
    }

    private void m_cbxFramePickedCb(object sender, TxObjComboBoxCtrl_PickedEventArgs args)
    {
      if ((args.Obj as TxFrame) == null)
      {
        m_cbxFrame.Text = "";
      }
      EnableDisableButtons();
    }

    private void m_cbxFrameSelectionChangedCb(object sender, EventArgs e)
    {
      EnableDisableButtons();
    }

    private void m_cbxFrameTypeInvalid(object sender, EventArgs e)
    {
      if (m_cbxFrame.Text == "")
      {
        m_cbxFrame.HideErrorWindow();
      }
      EnableDisableButtons();
    }
    private void m_cbxFrameTypeValid(object sender, EventArgs e)
    {
      EnableDisableButtons();
    }

    private void m_chkDriveToPose_CheckedChanged(object sender, System.EventArgs e)
    {
      EnableDisableButtons();
    }

    /// <summary>
    /// Fields are copied before the callback, because the callback reads them through the
    /// properties. PoseName takes the pose text even when drive-to-pose is unchecked.
    /// </summary>
    private void m_btnOkClickCb(object sender, System.EventArgs e)
    {
      m_gripper = m_cbxGripper.Object as TxGripper;
      m_frame = m_cbxFrame.Object as TxFrame;
      m_bDriveToPose = m_chkDriveToPose.Checked;
      m_poseName = m_cbxPose.Text;

      m_okCallback();

      this.Close();
    }

    private void m_btnCancelClickCb(object sender, System.EventArgs e)
    {
      this.Close();
    }
    /// <summary>
    /// Runs on close for both OK and Cancel, releasing focus from the two object combos.
    /// </summary>
    private void FormClosedCb(object sender, System.EventArgs e)
    {
      m_cbxGripper.LoseFocus();
      m_cbxFrame.LoseFocus();
    }
    #endregion

    #region Class Members
    private COlpUtilOperationEditor m_app;
    private OlpUtilVoidDelegate m_okCallback;
    private TxGripper m_gripper;
    private TxFrame m_frame;
    private string m_poseName;
    private bool m_bDriveToPose = true;

    private Button m_btnCancel;
    private Button m_btnOk;
    private Label Label1;
    private CheckBox m_chkDriveToPose;
    private TxObjComboBoxCtrl m_cbxFrame;
    private ComboBox m_cbxPose;
    private Label m_lblFrame;
    private TxObjComboBoxCtrl m_cbxGripper;
    private System.ComponentModel.Container components;
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilGripReleaseCmdEditor));
      this.m_btnOk = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_cbxGripper = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
      this.m_cbxFrame = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
      this.m_chkDriveToPose = new System.Windows.Forms.CheckBox();
      this.m_cbxPose = new System.Windows.Forms.ComboBox();
      this.Label1 = new System.Windows.Forms.Label();
      this.m_lblFrame = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_btnOk
      // 
      resources.ApplyResources(this.m_btnOk, "m_btnOk");
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Click += new System.EventHandler(this.m_btnOkClickCb);
      // 
      // m_btnCancel
      // 
      resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancelClickCb);
      // 
      // m_cbxGripper
      // 
      resources.ApplyResources(this.m_cbxGripper, "m_cbxGripper");
      this.m_cbxGripper.DropDownHeight = 106;
      this.m_cbxGripper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.m_cbxGripper.ListenToPick = true;
      this.m_cbxGripper.Name = "m_cbxGripper";
      this.m_cbxGripper.Object = null;
      this.m_cbxGripper.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Application;
      this.m_cbxGripper.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.SimRobotGripper;
      this.m_cbxGripper.SelectionChanged += new System.EventHandler(this.m_cbxGripperSelectionChangedCb);
      this.m_cbxGripper.TypeInvalid += new System.EventHandler(this.m_cbxGripperTypeInvalid);
      this.m_cbxGripper.TypeValid += new System.EventHandler(this.m_cbxGripperTypeValid);
      this.m_cbxGripper.Picked += new TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxGripperPickedCb);
      // 
      // m_cbxFrame
      // 
      resources.ApplyResources(this.m_cbxFrame, "m_cbxFrame");
      this.m_cbxFrame.DropDownHeight = 106;
      this.m_cbxFrame.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.m_cbxFrame.ListenToPick = true;
      this.m_cbxFrame.Name = "m_cbxFrame";
      this.m_cbxFrame.Object = null;
      this.m_cbxFrame.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Application;
      this.m_cbxFrame.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.SimFrame;
      this.m_cbxFrame.SelectionChanged += new System.EventHandler(this.m_cbxFrameSelectionChangedCb);
      this.m_cbxFrame.TypeInvalid += new System.EventHandler(this.m_cbxFrameTypeInvalid);
      this.m_cbxFrame.TypeValid += new System.EventHandler(this.m_cbxFrameTypeValid);
      this.m_cbxFrame.Picked += new TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxFramePickedCb);
      // 
      // m_chkDriveToPose
      // 
      this.m_chkDriveToPose.Checked = true;
      this.m_chkDriveToPose.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.m_chkDriveToPose, "m_chkDriveToPose");
      this.m_chkDriveToPose.Name = "m_chkDriveToPose";
      this.m_chkDriveToPose.CheckedChanged += new System.EventHandler(this.m_chkDriveToPose_CheckedChanged);
      // 
      // m_cbxPose
      // 
      resources.ApplyResources(this.m_cbxPose, "m_cbxPose");
      this.m_cbxPose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_cbxPose.Name = "m_cbxPose";
      this.m_cbxPose.SelectedIndexChanged += new System.EventHandler(this.m_chkDriveToPose_CheckedChanged);
      // 
      // Label1
      // 
      resources.ApplyResources(this.Label1, "Label1");
      this.Label1.Name = "Label1";
      // 
      // m_lblFrame
      // 
      resources.ApplyResources(this.m_lblFrame, "m_lblFrame");
      this.m_lblFrame.Name = "m_lblFrame";
      // 
      // CUiOlpUtilGripReleaseCmdEditor
      // 
      this.AcceptButton = this.m_btnOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.m_btnCancel;
      this.Controls.Add(this.m_cbxGripper);
      this.Controls.Add(this.m_cbxFrame);
      this.Controls.Add(this.m_chkDriveToPose);
      this.Controls.Add(this.m_cbxPose);
      this.Controls.Add(this.m_btnOk);
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.Label1);
      this.Controls.Add(this.m_lblFrame);
      this.Name = "CUiOlpUtilGripReleaseCmdEditor";
      this.Closed += new System.EventHandler(this.FormClosedCb);
      this.ResumeLayout(false);

    }
    #endregion

    }
}
