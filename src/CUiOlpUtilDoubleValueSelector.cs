using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Asks for a number between Min and Max (e.g. the time of a "# WaitTime" command).
    /// \endif
    public class CUiOlpUtilDoubleValueSelector : CUiOlpUtilTxForm
    {
        #region Members

        private OlpUtilVoidDelegate m_okCallback;
        private double m_dValue;

        private Label m_lblParam;
        private NumericUpDown m_numValue;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief sCaption: the dialog's title, sParamName: the label of the value.
        /// \endif
        public CUiOlpUtilDoubleValueSelector(string sCaption, string sParamName, OlpUtilVoidDelegate okCallback)
            : this(sCaption, sParamName, 0, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from dValue.
        /// \endif
        public CUiOlpUtilDoubleValueSelector(string sCaption, string sParamName, double dValue, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_okCallback = okCallback;
            Text = sCaption;
            m_lblParam.Text = sParamName;
            m_dValue = dValue;
            SetUiValue(dValue);
        }

        #endregion

        #region Public members

        public double Min
        {
            get { return (double)m_numValue.Minimum; }
            set
            {
                m_numValue.Minimum = (decimal)value;
                SetUiValue(m_dValue);
            }
        }

        public double Max
        {
            get { return (double)m_numValue.Maximum; }
            set
            {
                m_numValue.Maximum = (decimal)value;
                SetUiValue(m_dValue);
            }
        }

        /// \if EnglishDoc
        /// \brief The value entered (valid once OK was pressed).
        /// \endif
        public double Value
        {
            get { return m_dValue; }
        }

        #endregion

        #region Implementation

        private void SetUiValue(double dValue)
        {
            double dClamped = Math.Max((double)m_numValue.Minimum, Math.Min((double)m_numValue.Maximum, dValue));
            m_numValue.Value = (decimal)dClamped;
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_dValue = (double)m_numValue.Value;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblParam = new Label();
            this.m_numValue = new NumericUpDown();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).BeginInit();
            this.SuspendLayout();
            //
            // m_lblParam
            //
            this.m_lblParam.Location = new Point(12, 15);
            this.m_lblParam.Size = new Size(160, 20);
            this.m_lblParam.Name = "m_lblParam";
            //
            // m_numValue
            //
            this.m_numValue.DecimalPlaces = 3;
            this.m_numValue.Minimum = -1000000m;
            this.m_numValue.Maximum = 1000000m;
            this.m_numValue.Location = new Point(178, 12);
            this.m_numValue.Size = new Size(120, 20);
            this.m_numValue.TabIndex = 0;
            this.m_numValue.Name = "m_numValue";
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
            // CUiOlpUtilDoubleValueSelector
            //
            this.Controls.AddRange(new Control[] { this.m_lblParam, this.m_numValue, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 84);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilDoubleValueSelector";
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
