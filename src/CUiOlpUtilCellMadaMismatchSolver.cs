using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Asks the user how to solve a mismatch between the cell and the robot data (MADA):
    /// "Update Cell" closes the dialog with DialogResult.Yes, "Update Robot Data" with
    /// DialogResult.No, Cancel with DialogResult.Cancel. Derived dialogs set the title and
    /// the question (m_tbxQuestion).
    /// \endif
    public class CUiOlpUtilCellMadaMismatchSolver : CUiOlpUtilTxForm
    {
        #region Members

        protected COlpUtilApplicationLayer m_app;
        protected TextBox m_tbxQuestion;
        protected Button m_btnUpdateCell;
        protected Button m_btnUpdateMada;
        protected Button m_btnCancel;

        #endregion

        #region Constructor

        public CUiOlpUtilCellMadaMismatchSolver(COlpUtilApplicationLayer app)
        {
            InitializeComponent();
            m_app = app;
        }

        #endregion

        #region Windows Form code

        private void InitializeComponent()
        {
            this.m_tbxQuestion = new TextBox();
            this.m_btnUpdateCell = new Button();
            this.m_btnUpdateMada = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_tbxQuestion
            //
            this.m_tbxQuestion.Multiline = true;
            this.m_tbxQuestion.ReadOnly = true;
            this.m_tbxQuestion.BorderStyle = BorderStyle.None;
            this.m_tbxQuestion.BackColor = SystemColors.Control;
            this.m_tbxQuestion.TabStop = false;
            this.m_tbxQuestion.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.m_tbxQuestion.Location = new Point(12, 12);
            this.m_tbxQuestion.Size = new Size(376, 60);
            this.m_tbxQuestion.Name = "m_tbxQuestion";
            //
            // m_btnUpdateCell
            //
            this.m_btnUpdateCell.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.m_btnUpdateCell.DialogResult = DialogResult.Yes;
            this.m_btnUpdateCell.Location = new Point(62, 84);
            this.m_btnUpdateCell.Size = new Size(100, 24);
            this.m_btnUpdateCell.Text = "Update Cell";
            this.m_btnUpdateCell.Name = "m_btnUpdateCell";
            //
            // m_btnUpdateMada
            //
            this.m_btnUpdateMada.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.m_btnUpdateMada.DialogResult = DialogResult.No;
            this.m_btnUpdateMada.Location = new Point(168, 84);
            this.m_btnUpdateMada.Size = new Size(134, 24);
            this.m_btnUpdateMada.Text = "Update Robot Data";
            this.m_btnUpdateMada.Name = "m_btnUpdateMada";
            //
            // m_btnCancel
            //
            this.m_btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.Location = new Point(308, 84);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Name = "m_btnCancel";
            //
            // CUiOlpUtilCellMadaMismatchSolver
            //
            this.Controls.Add(this.m_tbxQuestion);
            this.Controls.Add(this.m_btnUpdateCell);
            this.Controls.Add(this.m_btnUpdateMada);
            this.Controls.Add(this.m_btnCancel);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(400, 120);
            this.MinimumSize = new Size(400, 150);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CUiOlpUtilCellMadaMismatchSolver";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
