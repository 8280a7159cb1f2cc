using System;
using System.Drawing;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil.RobotSetup
{
    /// \if EnglishDoc
    /// \brief Control of the gun definition dialog: picks a gun number of the robot, the gun of
    /// the cell to give that number and how the gun is mounted (flange or pedestal).
    /// UpdateUi is called whenever the user changes one of them.
    /// \endif
    public class CCtrlOlpUtilGunDefinition : UserControl
    {
        #region Members

        private COlpUtilRobotSetup m_app;
        private EventHandler m_updateUi;
        private bool m_bFillingUi = false;

        private Label m_lblGunNumber;
        private ComboBox m_cbxGunNumber;
        private Label m_lblGun;
        private ComboBox m_cbxGun;
        private Label m_lblMountType;
        private ComboBox m_cbxMountType;

        #endregion

        #region Constructor

        public CCtrlOlpUtilGunDefinition(COlpUtilRobotSetup app)
        {
            InitializeComponent();
            m_app = app;
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief Called when the selected gun number, gun or mount type changes.
        /// \endif
        public EventHandler UpdateUi
        {
            get { return m_updateUi; }
            set { m_updateUi = value; }
        }

        /// \if EnglishDoc
        /// \brief The selected gun number, -99999 when none.
        /// \endif
        public int GunNumber
        {
            get
            {
                if (m_cbxGunNumber.SelectedItem == null)
                {
                    return COlpUtilMisc.C_INT_UNDEFINED_VALUE;
                }
                return (int)m_cbxGunNumber.SelectedItem;
            }
        }

        /// \if EnglishDoc
        /// \brief The selected gun, null when none.
        /// \endif
        public ITxGun Gun
        {
            get { return m_cbxGun.SelectedItem as ITxGun; }
        }

        /// \if EnglishDoc
        /// \brief The description of the selected mount type (see EnumOlpUtilMountType), null when none.
        /// \endif
        public string MountType
        {
            get { return m_cbxMountType.SelectedItem as string; }
        }

        /// \if EnglishDoc
        /// \brief Fills the control from the robot and the cell, keeping the selected gun number.
        /// \endif
        public void InitUi()
        {
            int nSelectedNumber = GunNumber;

            m_bFillingUi = true;
            m_cbxGunNumber.Items.Clear();
            for (int i = 1; i <= m_app.RobotSystem.Robot.MaxGunNumber; i++)
            {
                m_cbxGunNumber.Items.Add(i);
            }

            m_cbxGun.Items.Clear();
            foreach (ITxObject gun in TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxGun))))
            {
                m_cbxGun.Items.Add(gun);
            }

            m_cbxMountType.Items.Clear();
            foreach (EnumOlpUtilMountType eMountType in Enum.GetValues(typeof(EnumOlpUtilMountType)))
            {
                if (eMountType != EnumOlpUtilMountType.UNDEFINED)
                {
                    m_cbxMountType.Items.Add(COlpUtilMisc.GetDescription(eMountType));
                }
            }
            m_bFillingUi = false;

            if (m_cbxGunNumber.Items.Count > 0)
            {
                int idx = m_cbxGunNumber.Items.IndexOf(nSelectedNumber);
                m_cbxGunNumber.SelectedIndex = (idx >= 0) ? idx : 0;
            }
            ShowGunOfSelectedNumber();
        }

        #endregion

        #region Implementation

        /// \if EnglishDoc
        /// \brief Selects the gun (and its mount type) that the robot has under the selected number.
        /// \endif
        private void ShowGunOfSelectedNumber()
        {
            m_bFillingUi = true;
            COlpUtilGun gun = (GunNumber != COlpUtilMisc.C_INT_UNDEFINED_VALUE) ? m_app.RobotSystem.Robot.GetGunFromNumber(GunNumber) : null;
            if (gun != null)
            {
                m_cbxGun.SelectedItem = gun.TxGun;
                m_cbxMountType.SelectedItem = COlpUtilMisc.GetDescription(gun.MountType);
            }
            else
            {
                m_cbxGun.SelectedIndex = -1;
                m_cbxMountType.SelectedIndex = (m_cbxMountType.Items.Count > 0) ? 0 : -1;
            }
            m_bFillingUi = false;
            NotifyUpdateUi();
        }

        private void NotifyUpdateUi()
        {
            if (!m_bFillingUi && m_updateUi != null)
            {
                m_updateUi(this, EventArgs.Empty);
            }
        }

        private void OnGunNumberChangedCb(object sender, EventArgs e)
        {
            if (!m_bFillingUi)
            {
                ShowGunOfSelectedNumber();
            }
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            NotifyUpdateUi();
        }

        private void InitializeComponent()
        {
            this.m_lblGunNumber = new Label();
            this.m_cbxGunNumber = new ComboBox();
            this.m_lblGun = new Label();
            this.m_cbxGun = new ComboBox();
            this.m_lblMountType = new Label();
            this.m_cbxMountType = new ComboBox();
            this.SuspendLayout();
            //
            // m_lblGunNumber
            //
            this.m_lblGunNumber.Location = new Point(3, 6);
            this.m_lblGunNumber.Size = new Size(90, 20);
            this.m_lblGunNumber.Text = "Gun number:";
            this.m_lblGunNumber.Name = "m_lblGunNumber";
            //
            // m_cbxGunNumber
            //
            this.m_cbxGunNumber.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxGunNumber.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_cbxGunNumber.Location = new Point(96, 3);
            this.m_cbxGunNumber.Size = new Size(180, 21);
            this.m_cbxGunNumber.Name = "m_cbxGunNumber";
            this.m_cbxGunNumber.SelectedIndexChanged += new EventHandler(this.OnGunNumberChangedCb);
            //
            // m_lblGun
            //
            this.m_lblGun.Location = new Point(3, 34);
            this.m_lblGun.Size = new Size(90, 20);
            this.m_lblGun.Text = "Gun:";
            this.m_lblGun.Name = "m_lblGun";
            //
            // m_cbxGun
            //
            this.m_cbxGun.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxGun.DisplayMember = "Name";
            this.m_cbxGun.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_cbxGun.Location = new Point(96, 31);
            this.m_cbxGun.Size = new Size(180, 21);
            this.m_cbxGun.Name = "m_cbxGun";
            this.m_cbxGun.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // m_lblMountType
            //
            this.m_lblMountType.Location = new Point(3, 62);
            this.m_lblMountType.Size = new Size(90, 20);
            this.m_lblMountType.Text = "Mount type:";
            this.m_lblMountType.Name = "m_lblMountType";
            //
            // m_cbxMountType
            //
            this.m_cbxMountType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxMountType.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_cbxMountType.Location = new Point(96, 59);
            this.m_cbxMountType.Size = new Size(180, 21);
            this.m_cbxMountType.Name = "m_cbxMountType";
            this.m_cbxMountType.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // CCtrlOlpUtilGunDefinition
            //
            this.Controls.Add(this.m_lblGunNumber);
            this.Controls.Add(this.m_cbxGunNumber);
            this.Controls.Add(this.m_lblGun);
            this.Controls.Add(this.m_cbxGun);
            this.Controls.Add(this.m_lblMountType);
            this.Controls.Add(this.m_cbxMountType);
            this.Name = "CCtrlOlpUtilGunDefinition";
            this.Size = new Size(280, 86);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
