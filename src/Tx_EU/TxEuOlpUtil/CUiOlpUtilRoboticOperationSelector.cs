using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a robotic operation (path) of the study, e.g. the path a "# CallPath" command calls.
    /// \endif
    public class CUiOlpUtilRoboticOperationSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxRoboticOperation m_operation;

        private Label m_lblOperation;
        private ComboBox m_cbxOperation;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilRoboticOperationSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given operation.
        /// \endif
        public CUiOlpUtilRoboticOperationSelector(COlpUtilOperationEditor app, string sCaption, ITxRoboticOperation operation, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_operation = operation;
            m_okCallback = okCallback;
            InitUi(sCaption);
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The selected robotic operation.
        /// \endif
        public ITxRoboticOperation Operation
        {
            get { return m_operation; }
        }

        #endregion

        #region Implementation

        private void InitUi(string sCaption)
        {
            Text = sCaption;
            foreach (ITxObject obj in TxApplication.ActiveDocument.OperationRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxRoboticOrderedCompoundOperation))))
            {
                m_cbxOperation.Items.Add(obj);
            }
            if (m_operation != null)
            {
                m_cbxOperation.SelectedItem = m_operation;
            }
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxOperation.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_operation = m_cbxOperation.SelectedItem as ITxRoboticOperation;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblOperation = new Label();
            this.m_cbxOperation = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblOperation
            //
            this.m_lblOperation.Location = new Point(12, 15);
            this.m_lblOperation.Size = new Size(80, 20);
            this.m_lblOperation.Text = "Operation:";
            //
            // m_cbxOperation
            //
            this.m_cbxOperation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxOperation.DisplayMember = "Name";
            this.m_cbxOperation.Sorted = false;
            this.m_cbxOperation.Location = new Point(98, 12);
            this.m_cbxOperation.Size = new Size(200, 21);
            this.m_cbxOperation.TabIndex = 0;
            this.m_cbxOperation.Name = "m_cbxOperation";
            this.m_cbxOperation.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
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
            // CUiOlpUtilRoboticOperationSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblOperation, this.m_cbxOperation, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilRoboticOperationSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
