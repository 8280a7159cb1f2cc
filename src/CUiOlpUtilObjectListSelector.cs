using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Base of the dialogs that select one object of the study among those of a type: the objects are listed
    /// in a combo box, OK (enabled once one is selected) keeps it and calls the OK callback.
    /// \endif
    public abstract class CUiOlpUtilObjectListSelector : CUiOlpUtilTxForm
    {
        #region Members

        private OlpUtilVoidDelegate m_okCallback;
        private ITxObject m_selectedObject;

        private Label m_lblSelectedObject;
        private ComboBox m_cbxSelectedObject;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief Lists the objects of objectType under root (those isListed accepts, all when it is null), starting
        /// from obj (none when null).
        /// \endif
        protected CUiOlpUtilObjectListSelector(string sCaption, string sLabel, ITxObjectCollection root, Type objectType,
            Predicate<ITxObject> isListed, ITxObject obj, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent(sLabel);
            m_selectedObject = obj;
            m_okCallback = okCallback;
            Text = sCaption;
            foreach (ITxObject candidate in root.GetAllDescendants(new TxTypeFilter(objectType)))
            {
                if (isListed == null || isListed(candidate))
                {
                    m_cbxSelectedObject.Items.Add(candidate);
                }
            }
            if (m_selectedObject != null)
            {
                m_cbxSelectedObject.SelectedItem = m_selectedObject;
            }
            EnableDisableOkButton();
        }

        #endregion

        #region Implementation

        /// \if EnglishDoc
        /// \brief The object kept by OK.
        /// \endif
        protected ITxObject SelectedTxObject
        {
            get { return m_selectedObject; }
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxSelectedObject.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_selectedObject = m_cbxSelectedObject.SelectedItem as ITxObject;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent(string sLabel)
        {
            this.m_lblSelectedObject = new Label();
            this.m_cbxSelectedObject = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblSelectedObject
            //
            this.m_lblSelectedObject.Location = new Point(12, 15);
            this.m_lblSelectedObject.Size = new Size(80, 20);
            this.m_lblSelectedObject.Text = sLabel;
            //
            // m_cbxSelectedObject
            //
            this.m_cbxSelectedObject.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxSelectedObject.DisplayMember = "Name";
            this.m_cbxSelectedObject.Sorted = false;
            this.m_cbxSelectedObject.Location = new Point(98, 12);
            this.m_cbxSelectedObject.Size = new Size(200, 21);
            this.m_cbxSelectedObject.TabIndex = 0;
            this.m_cbxSelectedObject.Name = "m_cbxSelectedObject";
            this.m_cbxSelectedObject.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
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
            // the dialog
            //
            this.Controls.AddRange(new Control[] { this.m_lblSelectedObject, this.m_cbxSelectedObject, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = GetType().Name;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
