using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a device of the cell (other than the robot), e.g. the destination of the following device commands.
    /// \endif
    public class CUiOlpUtilDeviceSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxDevice m_device;

        private Label m_lblDevice;
        private ComboBox m_cbxDevice;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilDeviceSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given device.
        /// \endif
        public CUiOlpUtilDeviceSelector(COlpUtilOperationEditor app, string sCaption, ITxObject device, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_device = device as ITxDevice;
            m_okCallback = okCallback;
            InitUi(sCaption);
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

        #endregion

        #region Implementation

        private void InitUi(string sCaption)
        {
            Text = sCaption;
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
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxDevice.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_device = m_cbxDevice.SelectedItem as ITxDevice;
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
            this.m_cbxDevice.Sorted = false;
            this.m_cbxDevice.Location = new Point(98, 12);
            this.m_cbxDevice.Size = new Size(200, 21);
            this.m_cbxDevice.TabIndex = 0;
            this.m_cbxDevice.Name = "m_cbxDevice";
            this.m_cbxDevice.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(132, 48);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(218, 48);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilDeviceSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblDevice, this.m_cbxDevice, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilDeviceSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
