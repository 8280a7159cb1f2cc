using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Edits an expression of the robot language (e.g. the value given to a signal).
    /// Named constants (ParamConst, such as the robot system's signal patterns) can be
    /// inserted at the caret.
    /// \endif
    public class CCtrlOlpUtilExpressionEditor : UserControl
    {
        /// \if EnglishDoc
        /// \brief A named constant that can be inserted in an expression: Name is shown to the
        /// user, Value is the text inserted.
        /// \endif
        public class ParamConst
        {
            private string m_sName;
            private string m_sValue;

            public ParamConst(string sName, string sValue)
            {
                m_sName = sName;
                m_sValue = sValue;
            }

            public string Name
            {
                get { return m_sName; }
            }

            public string Value
            {
                get { return m_sValue; }
            }

            public override string ToString()
            {
                return m_sName;
            }
        }

        #region Members

        private TextBox m_tbxExpression;
        private ComboBox m_cbxParams;
        private Button m_btnInsert;

        /// \if EnglishDoc
        /// \brief Raised when the expression changes.
        /// \endif
        public event EventHandler ExpressionChanged;

        #endregion

        public CCtrlOlpUtilExpressionEditor()
        {
            InitializeComponent();
        }

        #region Public members

        /// \if EnglishDoc
        /// \brief The edited expression.
        /// \endif
        public string Expression
        {
            get { return m_tbxExpression.Text; }
            set { m_tbxExpression.Text = value ?? string.Empty; }
        }

        /// \if EnglishDoc
        /// \brief Sets the constants offered for insertion.
        /// \endif
        public void SetParameters(List<ParamConst> parameters)
        {
            m_cbxParams.Items.Clear();
            if (parameters != null)
            {
                foreach (ParamConst param in parameters)
                {
                    m_cbxParams.Items.Add(param);
                }
            }
            if (m_cbxParams.Items.Count > 0)
            {
                m_cbxParams.SelectedIndex = 0;
            }
            m_cbxParams.Enabled = m_btnInsert.Enabled = (m_cbxParams.Items.Count > 0);
        }

        #endregion

        #region Implementation

        private void OnInsertClickCb(object sender, EventArgs e)
        {
            ParamConst param = m_cbxParams.SelectedItem as ParamConst;
            if (param == null)
            {
                return;
            }
            int iCaret = m_tbxExpression.SelectionStart;
            m_tbxExpression.SelectedText = param.Value ?? string.Empty;
            m_tbxExpression.SelectionStart = iCaret + (param.Value ?? string.Empty).Length;
            m_tbxExpression.Focus();
        }

        private void OnExpressionChangedCb(object sender, EventArgs e)
        {
            if (ExpressionChanged != null)
            {
                ExpressionChanged(this, e);
            }
        }

        private void InitializeComponent()
        {
            this.m_tbxExpression = new TextBox();
            this.m_cbxParams = new ComboBox();
            this.m_btnInsert = new Button();
            this.SuspendLayout();
            //
            // m_tbxExpression
            //
            this.m_tbxExpression.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_tbxExpression.Location = new Point(0, 0);
            this.m_tbxExpression.Size = new Size(260, 20);
            this.m_tbxExpression.Name = "m_tbxExpression";
            this.m_tbxExpression.TabIndex = 0;
            this.m_tbxExpression.TextChanged += new EventHandler(this.OnExpressionChangedCb);
            //
            // m_cbxParams
            //
            this.m_cbxParams.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbxParams.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_cbxParams.Location = new Point(0, 26);
            this.m_cbxParams.Size = new Size(190, 21);
            this.m_cbxParams.Enabled = false;
            this.m_cbxParams.Name = "m_cbxParams";
            this.m_cbxParams.TabIndex = 1;
            //
            // m_btnInsert
            //
            this.m_btnInsert.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.m_btnInsert.Location = new Point(196, 25);
            this.m_btnInsert.Size = new Size(64, 23);
            this.m_btnInsert.Text = "Insert";
            this.m_btnInsert.Enabled = false;
            this.m_btnInsert.Name = "m_btnInsert";
            this.m_btnInsert.TabIndex = 2;
            this.m_btnInsert.Click += new EventHandler(this.OnInsertClickCb);
            //
            // CCtrlOlpUtilExpressionEditor
            //
            this.Controls.Add(this.m_tbxExpression);
            this.Controls.Add(this.m_cbxParams);
            this.Controls.Add(this.m_btnInsert);
            this.Name = "CCtrlOlpUtilExpressionEditor";
            this.Size = new Size(260, 50);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
