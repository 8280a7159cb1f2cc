using System;
using System.Drawing;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil.Ui
{
    /// \if EnglishDoc
    /// \brief One row of the "drive device to values" dialog: a check box telling whether the
    /// joint is used, with the joint's name, and the value to drive it to (degrees for a
    /// revolute joint, millimetres for a prismatic one).
    /// \endif
    public class CCtrlOlpUtilJointValueEditor : UserControl
    {
        #region Members

        private TxJoint m_joint;
        private OlpUtilVoidDelegate m_isControlUsedChanged;

        private CheckBox m_chkUsed;
        private NumericUpDown m_numValue;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief Edits the joint, starting from its current value; not used yet.
        /// \endif
        public CCtrlOlpUtilJointValueEditor(TxJoint joint)
        {
            InitializeComponent();
            Joint = joint;
            if (joint != null)
            {
                m_chkUsed.Text = joint.Name;
                double val = joint.CurrentValue;
                if (joint.Type == TxJoint.TxJointType.Revolute)
                {
                    val = COlpUtilMath.RadToDeg(val);
                }
                Value = val;
            }
        }

        /// \if EnglishDoc
        /// \brief Edits the joint named sJointName of the device, starting from dValue (already in
        /// degrees or millimetres).
        /// \endif
        public CCtrlOlpUtilJointValueEditor(string sJointName, double dValue, ITxDevice device)
        {
            InitializeComponent();
            m_chkUsed.Text = sJointName;
            if (device != null)
            {
                foreach (TxJoint joint in device.DrivingJoints)
                {
                    if (joint.Name == sJointName)
                    {
                        Joint = joint;
                        break;
                    }
                }
            }
            Value = dValue;
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The edited joint.
        /// \endif
        public TxJoint Joint
        {
            get { return m_joint; }
            set
            {
                m_joint = value;
                if (m_joint != null)
                {
                    m_chkUsed.Text = m_joint.Name;
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Whether the joint is to be driven.
        /// \endif
        public bool IsUsed
        {
            get { return m_chkUsed.Checked; }
            set
            {
                m_chkUsed.Checked = value;
                m_numValue.Enabled = value;
            }
        }

        /// \if EnglishDoc
        /// \brief The value to drive the joint to (degrees or millimetres).
        /// \endif
        public double Value
        {
            get { return (double)m_numValue.Value; }
            set
            {
                double dValue = Math.Max((double)m_numValue.Minimum, Math.Min((double)m_numValue.Maximum, value));
                m_numValue.Value = (decimal)dValue;
            }
        }

        /// \if EnglishDoc
        /// \brief Called when the user checks or unchecks the joint.
        /// \endif
        public OlpUtilVoidDelegate IsControlUsedChanged
        {
            get { return m_isControlUsedChanged; }
            set { m_isControlUsedChanged = value; }
        }

        #endregion

        #region Implementation

        private void OnUsedCheckedChangedCb(object sender, EventArgs e)
        {
            m_numValue.Enabled = m_chkUsed.Checked;
            if (m_isControlUsedChanged != null)
            {
                m_isControlUsedChanged();
            }
        }

        private void InitializeComponent()
        {
            this.m_chkUsed = new CheckBox();
            this.m_numValue = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).BeginInit();
            this.SuspendLayout();
            //
            // m_chkUsed
            //
            this.m_chkUsed.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_chkUsed.Location = new Point(0, 2);
            this.m_chkUsed.Size = new Size(150, 20);
            this.m_chkUsed.Name = "m_chkUsed";
            this.m_chkUsed.CheckedChanged += new EventHandler(this.OnUsedCheckedChangedCb);
            //
            // m_numValue
            //
            this.m_numValue.DecimalPlaces = 2;
            this.m_numValue.Minimum = -100000m;
            this.m_numValue.Maximum = 100000m;
            this.m_numValue.Enabled = false;
            this.m_numValue.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.m_numValue.Location = new Point(154, 2);
            this.m_numValue.Size = new Size(90, 20);
            this.m_numValue.Name = "m_numValue";
            //
            // CCtrlOlpUtilJointValueEditor
            //
            this.Controls.Add(this.m_chkUsed);
            this.Controls.Add(this.m_numValue);
            this.Name = "CCtrlOlpUtilJointValueEditor";
            this.Size = new Size(246, 24);
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
