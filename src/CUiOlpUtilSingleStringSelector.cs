using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Asks for a string (e.g. the name of a robotic program). OK closes the dialog with
    /// DialogResult.OK and calls the OK callback, if any.
    /// \endif
    public class CUiOlpUtilSingleStringSelector : CUiOlpUtilTxForm
    {
        #region Members

        private OlpUtilVoidDelegate m_okCallback;
        private string m_sString;

        private Label m_lblString;
        private TextBox m_tbxString;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        /// \if EnglishDoc
        /// \brief sCaption: the dialog's title, sLabelText: the label of the string,
        /// okCallback: called on OK (may be null).
        /// \endif
        public CUiOlpUtilSingleStringSelector(string sCaption, string sLabelText, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_okCallback = okCallback;
            Text = sCaption;
            m_lblString.Text = sLabelText;
            EnableDisableOkButton();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The string entered (valid once OK was pressed).
        /// \endif
        public string String
        {
            get { return m_sString; }
        }

        #endregion

        #region Implementation

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_tbxString.Text.Trim().Length > 0;
        }

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sString = m_tbxString.Text.Trim();
            DialogResult = DialogResult.OK;
            if (m_okCallback != null)
            {
                m_okCallback();
            }
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblString = new Label();
            this.m_tbxString = new TextBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblString
            //
            this.m_lblString.Location = new Point(12, 15);
            this.m_lblString.Size = new Size(120, 20);
            this.m_lblString.Name = "m_lblString";
            //
            // m_tbxString
            //
            this.m_tbxString.Location = new Point(138, 12);
            this.m_tbxString.Size = new Size(160, 20);
            this.m_tbxString.TabIndex = 0;
            this.m_tbxString.Name = "m_tbxString";
            this.m_tbxString.TextChanged += new EventHandler(this.OnTextChangedCb);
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
            // CUiOlpUtilSingleStringSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblString, this.m_tbxString, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CUiOlpUtilSingleStringSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
