using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a device of the cell and one of its poses, for the commands that drive a
    /// device to a pose, wait for it or make it jump there.
    /// \endif
    public class CUiOlpUtilDeviceAndPoseSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxDevice m_device;
        private string m_sPoseName;

        private Label m_lblDevice;
        private ComboBox m_cbxDevice;
        private Label m_lblPose;
        private ComboBox m_cbxPose;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief sCaption: the dialog's title, sAction: what is done with the pose (the pose's label).
        /// \endif
        public CUiOlpUtilDeviceAndPoseSelector(COlpUtilOperationEditor app, string sCaption, string sAction, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, sAction, null, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given device and pose.
        /// \endif
        public CUiOlpUtilDeviceAndPoseSelector(COlpUtilOperationEditor app, string sCaption, string sAction, ITxObject device, string sPoseName,
            OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_device = device as ITxDevice;
            m_sPoseName = sPoseName;
            Text = sCaption;
            m_lblPose.Text = sAction + ":";
            InitUi();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The selected device.
        /// \endif
        public ITxDevice Device
        {
            get { return m_device; }
        }

        /// \if EnglishDoc
        /// \brief The name of the selected pose.
        /// \endif
        public string PoseName
        {
            get { return m_sPoseName; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            foreach (ITxObject obj in TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxDevice))))
            {
                if (m_app.RobotSystem != null && m_app.RobotSystem.Equals(obj))
                {
                    continue;
                }
                m_cbxDevice.Items.Add(obj);
            }
            if (m_device != null)
            {
                m_cbxDevice.SelectedItem = m_device;
            }
            FillPoses();
            if (m_sPoseName != null)
            {
                m_cbxPose.SelectedItem = m_sPoseName;
            }
            EnableDisableOkButton();
        }

        private void FillPoses()
        {
            m_cbxPose.Items.Clear();
            ITxDevice device = m_cbxDevice.SelectedItem as ITxDevice;
            if (device == null)
            {
                return;
            }
            foreach (ITxObject pose in device.PoseList)
            {
                m_cbxPose.Items.Add(pose.Name);
            }
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxDevice.SelectedItem != null && m_cbxPose.SelectedItem != null;
        }

        private void OnDeviceChangedCb(object sender, EventArgs e)
        {
            FillPoses();
            EnableDisableOkButton();
        }

        private void OnPoseChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_device = m_cbxDevice.SelectedItem as ITxDevice;
            m_sPoseName = m_cbxPose.SelectedItem as string;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblDevice = new Label();
            this.m_cbxDevice = new ComboBox();
            this.m_lblPose = new Label();
            this.m_cbxPose = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblDevice
            //
            this.m_lblDevice.Location = new Point(12, 15);
            this.m_lblDevice.Size = new Size(80, 20);
            this.m_lblDevice.Text = "Device:";
            //
            // m_cbxDevice
            //
            this.m_cbxDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxDevice.DisplayMember = "Name";
            this.m_cbxDevice.Location = new Point(98, 12);
            this.m_cbxDevice.Size = new Size(200, 21);
            this.m_cbxDevice.TabIndex = 0;
            this.m_cbxDevice.Name = "m_cbxDevice";
            this.m_cbxDevice.SelectedIndexChanged += new EventHandler(this.OnDeviceChangedCb);
            //
            // m_lblPose
            //
            this.m_lblPose.Location = new Point(12, 43);
            this.m_lblPose.Size = new Size(80, 20);
            this.m_lblPose.Name = "m_lblPose";
            //
            // m_cbxPose
            //
            this.m_cbxPose.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxPose.Location = new Point(98, 40);
            this.m_cbxPose.Size = new Size(200, 21);
            this.m_cbxPose.TabIndex = 1;
            this.m_cbxPose.Name = "m_cbxPose";
            this.m_cbxPose.SelectedIndexChanged += new EventHandler(this.OnPoseChangedCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(132, 76);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(218, 76);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilDeviceAndPoseSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblDevice, this.m_cbxDevice, this.m_lblPose, this.m_cbxPose,
                this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilDeviceAndPoseSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
