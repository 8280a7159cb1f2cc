using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects one item of a list of names (e.g. a robot macro). OK raises OkClick with the
    /// dialog's title and the selected name.
    /// \endif
    public class CUiOlpUtilSingleDataSelector : CUiOlpUtilTxForm
    {
        /// \if EnglishDoc
        /// \brief Handler of OkClick: the dialog's title and the selected name.
        /// \endif
        public delegate void OkClickHandler(string sTitle, string sName);

        /// \if EnglishDoc
        /// \brief Raised when the user confirms the selection.
        /// \endif
        public event OkClickHandler OkClick;

        #region Members

        private Label m_lblData;
        private ComboBox m_cbxData;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilSingleDataSelector(StringCollection data)
            : this(null, data)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts with sCurrent selected.
        /// \endif
        public CUiOlpUtilSingleDataSelector(string sCurrent, StringCollection data)
        {
            InitializeComponent();
            if (data != null)
            {
                foreach (string sItem in data)
                {
                    m_cbxData.Items.Add(sItem);
                }
            }
            if (sCurrent != null && m_cbxData.Items.Contains(sCurrent))
            {
                m_cbxData.SelectedItem = sCurrent;
            }
            else if (m_cbxData.Items.Count > 0)
            {
                m_cbxData.SelectedIndex = 0;
            }
            EnableDisableOkButton();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The label of the list.
        /// \endif
        public string LabelText
        {
            get { return m_lblData.Text; }
            set { m_lblData.Text = value; }
        }

        #endregion

        #region Implementation

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxData.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            string sName = m_cbxData.SelectedItem as string;
            if (OkClick != null)
            {
                OkClick(Text, sName);
            }
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblData = new Label();
            this.m_cbxData = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblData
            //
            this.m_lblData.Location = new Point(12, 15);
            this.m_lblData.Size = new Size(80, 20);
            this.m_lblData.Name = "m_lblData";
            //
            // m_cbxData
            //
            this.m_cbxData.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxData.Location = new Point(98, 12);
            this.m_cbxData.Size = new Size(200, 21);
            this.m_cbxData.TabIndex = 0;
            this.m_cbxData.Name = "m_cbxData";
            this.m_cbxData.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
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
            // CUiOlpUtilSingleDataSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblData, this.m_cbxData, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilSingleDataSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
