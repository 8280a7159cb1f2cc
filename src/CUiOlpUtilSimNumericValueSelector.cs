using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog shown during the simulation when a robot program asks the operator for a number:
    /// the question, a field for the value, OK and Cancel.
    /// \endif
    public class CUiOlpUtilSimNumericValueSelector : CUiOlpUtilTxForm
    {
        private Label m_lblQuestion;
        private TextBox m_txtValue;
        private Button m_btnOk;
        private Button m_btnCancel;

        /// \if EnglishDoc
        /// \brief Creates the dialog with its title, the question, the variable that gets the value and the
        /// value shown first (null: empty field).
        /// \endif
        public CUiOlpUtilSimNumericValueSelector(string sTitle, string sQuestion, string sResultVarName, string sDefaultValue)
        {
            m_lblQuestion = new Label();
            m_lblQuestion.AutoSize = false;
            m_lblQuestion.Location = new Point(12, 12);
            m_lblQuestion.Size = new Size(300, 40);
            m_lblQuestion.Text = sQuestion;

            m_txtValue = new TextBox();
            m_txtValue.Location = new Point(12, 58);
            m_txtValue.Size = new Size(300, 20);
            m_txtValue.Text = sDefaultValue ?? string.Empty;
            m_txtValue.TextChanged += new EventHandler(OnValueChanged);

            m_btnOk = new Button();
            m_btnOk.Location = new Point(156, 92);
            m_btnOk.Size = new Size(75, 23);
            m_btnOk.Text = "OK";
            m_btnOk.DialogResult = DialogResult.OK;

            m_btnCancel = new Button();
            m_btnCancel.Location = new Point(237, 92);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;

            this.Text = string.IsNullOrEmpty(sResultVarName) ? sTitle : string.Format("{0} ({1})", sTitle, sResultVarName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(324, 127);
            this.AcceptButton = m_btnOk;
            this.CancelButton = m_btnCancel;
            this.Controls.Add(m_lblQuestion);
            this.Controls.Add(m_txtValue);
            this.Controls.Add(m_btnOk);
            this.Controls.Add(m_btnCancel);

            OnValueChanged(this, EventArgs.Empty);
        }

        /// \if EnglishDoc
        /// \brief The number typed, or -99999 when the field does not hold a number.
        /// \endif
        public double NumValue
        {
            get
            {
                double dValue;
                string sText = m_txtValue.Text.Trim();
                if (double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)
                    || double.TryParse(sText, NumberStyles.Float, CultureInfo.CurrentCulture, out dValue))
                {
                    return dValue;
                }
                return COlpUtilMisc.C_INT_UNDEFINED_VALUE;
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            m_btnOk.Enabled = NumValue != COlpUtilMisc.C_INT_UNDEFINED_VALUE;
        }
    }
}
