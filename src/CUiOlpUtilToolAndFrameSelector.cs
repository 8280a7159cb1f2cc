using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a tool of the cell and a frame, for the "# Mount <tool> <frame>" and
    /// "# UnMount <tool> <frame>" commands.
    /// \endif
    public class CUiOlpUtilToolAndFrameSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxTool m_tool;
        private TxFrame m_frame;

        private Label m_lblTool;
        private ComboBox m_cbxTool;
        private Label m_lblFrame;
        private ComboBox m_cbxFrame;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilToolAndFrameSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given tool and frame.
        /// \endif
        public CUiOlpUtilToolAndFrameSelector(COlpUtilOperationEditor app, string sCaption, ITxTool tool, TxFrame frame, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_tool = tool;
            m_frame = frame;
            Text = sCaption;
            InitUi();
        }

        #endregion

        #region Public members

        public ITxTool Tool
        {
            get { return m_tool; }
        }

        public TxFrame Frame
        {
            get { return m_frame; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            ITxObjectCollection physicalRoot = TxApplication.ActiveDocument.PhysicalRoot;
            foreach (ITxObject obj in physicalRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxTool))))
            {
                m_cbxTool.Items.Add(obj);
            }
            foreach (ITxObject obj in physicalRoot.GetAllDescendants(new TxTypeFilter(typeof(TxFrame))))
            {
                m_cbxFrame.Items.Add(obj);
            }
            if (m_tool != null)
            {
                m_cbxTool.SelectedItem = m_tool;
            }
            if (m_frame != null)
            {
                m_cbxFrame.SelectedItem = m_frame;
            }
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxTool.SelectedItem != null && m_cbxFrame.SelectedItem != null;
        }

        private void OnSelectionChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_tool = m_cbxTool.SelectedItem as ITxTool;
            m_frame = m_cbxFrame.SelectedItem as TxFrame;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblTool = new Label();
            this.m_cbxTool = new ComboBox();
            this.m_lblFrame = new Label();
            this.m_cbxFrame = new ComboBox();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblTool
            //
            this.m_lblTool.Location = new Point(12, 15);
            this.m_lblTool.Size = new Size(80, 20);
            this.m_lblTool.Text = "Tool:";
            //
            // m_cbxTool
            //
            this.m_cbxTool.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxTool.DisplayMember = "Name";
            this.m_cbxTool.Location = new Point(98, 12);
            this.m_cbxTool.Size = new Size(200, 21);
            this.m_cbxTool.TabIndex = 0;
            this.m_cbxTool.Name = "m_cbxTool";
            this.m_cbxTool.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
            //
            // m_lblFrame
            //
            this.m_lblFrame.Location = new Point(12, 43);
            this.m_lblFrame.Size = new Size(80, 20);
            this.m_lblFrame.Text = "Frame:";
            //
            // m_cbxFrame
            //
            this.m_cbxFrame.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxFrame.DisplayMember = "Name";
            this.m_cbxFrame.Location = new Point(98, 40);
            this.m_cbxFrame.Size = new Size(200, 21);
            this.m_cbxFrame.TabIndex = 1;
            this.m_cbxFrame.Name = "m_cbxFrame";
            this.m_cbxFrame.SelectedIndexChanged += new EventHandler(this.OnSelectionChangedCb);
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
            // CUiOlpUtilToolAndFrameSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblTool, this.m_cbxTool, this.m_lblFrame, this.m_cbxFrame,
                this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilToolAndFrameSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
