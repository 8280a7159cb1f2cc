using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog shown during the simulation when a robot program asks the operator to choose one of
    /// several numbered options: the question, a list of "number - text" options, OK and Cancel.
    /// \endif
    public class CUiOlpUtilSimComboValueSelector : CUiOlpUtilTxForm
    {
        private Label m_lblQuestion;
        private ComboBox m_cmbOptions;
        private Button m_btnOk;
        private Button m_btnCancel;

        /// \if EnglishDoc
        /// \brief Creates the dialog with its title, the question, the variable that gets the choice, the options
        /// and the option selected first (null: the first one).
        /// \endif
        public CUiOlpUtilSimComboValueSelector(string sTitle, string sQuestion, string sResultVarName, List<COlpUtilIntAndString> options, COlpUtilIntAndString defaultOption)
        {
            m_lblQuestion = new Label();
            m_lblQuestion.AutoSize = false;
            m_lblQuestion.Location = new Point(12, 12);
            m_lblQuestion.Size = new Size(300, 40);
            m_lblQuestion.Text = sQuestion;

            m_cmbOptions = new ComboBox();
            m_cmbOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cmbOptions.Location = new Point(12, 58);
            m_cmbOptions.Size = new Size(300, 21);
            if (options != null)
            {
                foreach (COlpUtilIntAndString option in options)
                {
                    m_cmbOptions.Items.Add(option);
                }
            }
            if (defaultOption != null && m_cmbOptions.Items.Contains(defaultOption))
            {
                m_cmbOptions.SelectedItem = defaultOption;
            }
            else if (m_cmbOptions.Items.Count > 0)
            {
                m_cmbOptions.SelectedIndex = 0;
            }

            m_btnOk = new Button();
            m_btnOk.Location = new Point(156, 92);
            m_btnOk.Size = new Size(75, 23);
            m_btnOk.Text = "OK";
            m_btnOk.DialogResult = DialogResult.OK;
            m_btnOk.Enabled = m_cmbOptions.Items.Count > 0;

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
            this.Controls.Add(m_cmbOptions);
            this.Controls.Add(m_btnOk);
            this.Controls.Add(m_btnCancel);
        }

        /// \if EnglishDoc
        /// \brief The option chosen (null when there is none).
        /// \endif
        public COlpUtilIntAndString IntAndString
        {
            get
            {
                return m_cmbOptions.SelectedItem as COlpUtilIntAndString;
            }
        }
    }
}
