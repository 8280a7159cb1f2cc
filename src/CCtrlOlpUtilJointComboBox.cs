/*
 * Fills the combo box with the names of the joints given to Init and forwards each selection
 * change to the parameterless callback from the last Init call.
 */
using System;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{

  public class CCtrlOlpUtilJointComboBox : ComboBox
  {
    public CCtrlOlpUtilJointComboBox()
    {
      // The handler is hooked up in the constructor, so selection changes that happen before Init
      // find a null callback and do nothing.
      this.SelectedIndexChanged += new System.EventHandler(this.JointSelectionChangedCb);
    }

    public void Init(TxObjectList jointList, OlpUtilVoidDelegate jointSelectionChangedCb)
    {
      Items.Clear();
      this.BeginUpdate();
      foreach (TxJoint joint in jointList)
        Items.Add(joint.Name);
      this.EndUpdate();

      m_jointSelectionChangedCb = jointSelectionChangedCb;
    }

    void JointSelectionChangedCb(object sender, EventArgs e)
    {
      if (m_jointSelectionChangedCb != null)
        m_jointSelectionChangedCb();
    }

    void InitializeComponent()
    {
      this.SuspendLayout();
      this.ResumeLayout(false);
    }

    private OlpUtilVoidDelegate m_jointSelectionChangedCb;
  }
}
