using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# Attach <object> <to object>" command: attaches an object of the
    /// cell to another one.
    /// \endif
    public class CUiOlpUtilAttachCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private IOlpUtilMotionParametrizableObjectWithCommands m_currObj;
        private ITxObject m_attachedObject;
        private ITxObject m_toObject;

        private Label m_lblAttachedObject;
        private ComboBox m_cbxAttachedObject;
        private Label m_lblToObject;
        private ComboBox m_cbxToObject;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilAttachCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback, IOlpUtilMotionParametrizableObjectWithCommands currObj)
            : this(app, null, null, okCallback, currObj)
        {
        }

        /// \if EnglishDoc
        /// \brief Edits an Attach command: attachedObject is its first object, toObject its second one.
        /// \endif
        public CUiOlpUtilAttachCmdEditor(COlpUtilOperationEditor app, ITxObject attachedObject, ITxObject toObject,
            OlpUtilVoidDelegate okCallback, IOlpUtilMotionParametrizableObjectWithCommands currObj)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_currObj = currObj;
            m_attachedObject = attachedObject;
            m_toObject = toObject;
            InitUi();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The object that is attached.
        /// \endif
        public ITxObject AttachedObject
        {
            get { return m_attachedObject; }
        }

        /// \if EnglishDoc
        /// \brief The object it is attached to.
        /// \endif
        public ITxObject ToObject
        {
            get { return m_toObject; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            foreach (ITxObject obj in TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxLocatableObject))))
            {
                m_cbxAttachedObject.Items.Add(obj);
                m_cbxToObject.Items.Add(obj);
            }
            if (m_attachedObject != null)
            {
                m_cbxAttachedObject.SelectedItem = m_attachedObject;
            }
            if (m_toObject != null)
            {
                m_cbxToObject.SelectedItem = m_toObject;
            }
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxAttachedObject.SelectedItem != null && m_cbxToObject.SelectedItem != null &&
                m_cbxAttachedObject.SelectedItem != m_cbxToObject.SelectedItem;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_attachedObject = m_cbxAttachedObject.SelectedItem as ITxObject;
            m_toObject = m_cbxToObject.SelectedItem as ITxObject;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblAttachedObject = new Label();
            this.m_cbxAttachedObject = new ComboBox();
            this.m_lblToObject = new Label();
            this.m_cbxToObject = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblAttachedObject
            //
            this.m_lblAttachedObject.Location = new Point(12, 15);
            this.m_lblAttachedObject.Size = new Size(80, 20);
            this.m_lblAttachedObject.Text = "Attach:";
            //
            // m_cbxAttachedObject
            //
            this.m_cbxAttachedObject.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxAttachedObject.DisplayMember = "Name";
            this.m_cbxAttachedObject.Location = new Point(98, 12);
            this.m_cbxAttachedObject.Size = new Size(200, 21);
            this.m_cbxAttachedObject.TabIndex = 0;
            this.m_cbxAttachedObject.Name = "m_cbxAttachedObject";
            this.m_cbxAttachedObject.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // m_lblToObject
            //
            this.m_lblToObject.Location = new Point(12, 43);
            this.m_lblToObject.Size = new Size(80, 20);
            this.m_lblToObject.Text = "To:";
            //
            // m_cbxToObject
            //
            this.m_cbxToObject.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxToObject.DisplayMember = "Name";
            this.m_cbxToObject.Location = new Point(98, 40);
            this.m_cbxToObject.Size = new Size(200, 21);
            this.m_cbxToObject.TabIndex = 1;
            this.m_cbxToObject.Name = "m_cbxToObject";
            this.m_cbxToObject.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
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
            // CUiOlpUtilAttachCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblAttachedObject, this.m_cbxAttachedObject, this.m_lblToObject, this.m_cbxToObject,
                this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilAttachCmdEditor";
            this.Text = "Attach";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
