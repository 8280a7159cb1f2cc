using System;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects one of the robot's programs, e.g. the program a "# CallProg" command calls.
    /// \endif
    public class CUiOlpUtilRoboticProgramSelector : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxRoboticProgram m_program;

        private CCtrlOlpUtilRoboticProgramSelector m_ctrlProgram;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilRoboticProgramSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given program.
        /// \endif
        public CUiOlpUtilRoboticProgramSelector(COlpUtilOperationEditor app, string sCaption, ITxRoboticProgram program, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_program = program;
            Text = sCaption;
            m_ctrlProgram.Init(sCaption, m_app.RobotSystem, new OlpUtilVoidDelegate(EnableDisableOkButton));
            m_ctrlProgram.SelectedProgram = program;
            EnableDisableOkButton();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The selected program.
        /// \endif
        public ITxRoboticProgram Program
        {
            get { return m_program; }
        }

        #endregion

        #region Implementation

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_ctrlProgram.SelectedProgram != null;
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_program = m_ctrlProgram.SelectedProgram;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void OnFormClosedCb(object sender, FormClosedEventArgs e)
        {
            m_ctrlProgram.LoseFocus();
        }

        private void InitializeComponent()
        {
            this.m_ctrlProgram = new CCtrlOlpUtilRoboticProgramSelector();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_ctrlProgram
            //
            this.m_ctrlProgram.Location = new Point(12, 12);
            this.m_ctrlProgram.Size = new Size(286, 50);
            this.m_ctrlProgram.TabIndex = 0;
            this.m_ctrlProgram.Name = "m_ctrlProgram";
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(132, 72);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(218, 72);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilRoboticProgramSelector
            //
            this.Controls.AddRange(new Control[] { this.m_ctrlProgram, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 108);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilRoboticProgramSelector";
            this.FormClosed += new FormClosedEventHandler(this.OnFormClosedCb);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
