using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the robot cycle timer commands:
    /// "# Timer <name>, ON" or "# Timer <name>, <message>, <duration>, ON" starts a timer,
    /// "# Timer <name>, OFF" stops it.
    /// \endif
    public class CUiOlpUtilRobotCycleTimerCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private const string C_STR_TIMER = "Timer";

        private OlpUtilVoidDelegate m_okCallback;
        private EnumOlpUtilOnOff m_eTimerSwitch;
        private string m_sTimerName = string.Empty;
        private string m_sMessage = string.Empty;
        private int m_iDuration = 0;

        private Label m_lblName;
        private TextBox m_tbxName;
        private Label m_lblMessage;
        private TextBox m_tbxMessage;
        private Label m_lblDuration;
        private NumericUpDown m_numDuration;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        /// \if EnglishDoc
        /// \brief Creates a timer ON or a timer OFF command.
        /// \endif
        public CUiOlpUtilRobotCycleTimerCmdEditor(EnumOlpUtilOnOff eTimerSwitch, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_eTimerSwitch = eTimerSwitch;
            m_okCallback = okCallback;
            InitUi();
        }

        /// \if EnglishDoc
        /// \brief Edits the given "# Timer" command.
        /// \endif
        public CUiOlpUtilRobotCycleTimerCmdEditor(string sCommand, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_okCallback = okCallback;
            ParseCommand(sCommand ?? string.Empty);
            InitUi();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief Whether the command starts (ON) or stops (OFF) the timer.
        /// \endif
        public EnumOlpUtilOnOff TimerSwitch
        {
            get { return m_eTimerSwitch; }
        }

        /// \if EnglishDoc
        /// \brief The parts of the command that follow "# Timer" (strings of a composite command).
        /// \endif
        public ArrayList TimerCommandParameters
        {
            get
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(" " + m_sTimerName);
                if (m_eTimerSwitch == EnumOlpUtilOnOff.ON && m_sMessage.Length > 0)
                {
                    parameters.Add(", " + m_sMessage);
                    parameters.Add(", " + m_iDuration.ToString());
                }
                parameters.Add((m_eTimerSwitch == EnumOlpUtilOnOff.ON) ? ", ON" : ", OFF");
                return parameters;
            }
        }

        #endregion

        #region Implementation

        private void ParseCommand(string sCommand)
        {
            string[] tokens = sCommand.Split(',');
            string sName = tokens[0].Trim().TrimStart('#').Trim();
            if (sName.StartsWith(C_STR_TIMER, StringComparison.OrdinalIgnoreCase))
            {
                sName = sName.Substring(C_STR_TIMER.Length).Trim();
            }
            m_sTimerName = sName;

            m_eTimerSwitch = (tokens[tokens.Length - 1].Trim().ToUpperInvariant() == "OFF") ? EnumOlpUtilOnOff.OFF : EnumOlpUtilOnOff.ON;
            if (tokens.Length == 4)
            {
                m_sMessage = tokens[1].Trim();
                int iDuration;
                if (int.TryParse(tokens[2].Trim(), out iDuration))
                {
                    m_iDuration = iDuration;
                }
            }
        }

        private void InitUi()
        {
            bool bOn = (m_eTimerSwitch == EnumOlpUtilOnOff.ON);
            Text = C_STR_TIMER + (bOn ? "On" : "Off");
            m_tbxName.Text = m_sTimerName;
            m_tbxMessage.Text = m_sMessage;
            m_numDuration.Value = Math.Max(m_numDuration.Minimum, Math.Min(m_numDuration.Maximum, m_iDuration));
            m_tbxMessage.Enabled = bOn;
            m_numDuration.Enabled = bOn;
            EnableDisableOkButton();
        }

        private void EnableDisableOkButton()
        {
            string sName = m_tbxName.Text.Trim();
            m_btnOk.Enabled = sName.Length > 0 && sName.IndexOf(',') < 0 && m_tbxMessage.Text.IndexOf(',') < 0;
        }

        private void OnTextChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sTimerName = m_tbxName.Text.Trim();
            m_sMessage = m_tbxMessage.Text.Trim();
            m_iDuration = (int)m_numDuration.Value;
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblName = new Label();
            this.m_tbxName = new TextBox();
            this.m_lblMessage = new Label();
            this.m_tbxMessage = new TextBox();
            this.m_lblDuration = new Label();
            this.m_numDuration = new NumericUpDown();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDuration)).BeginInit();
            this.SuspendLayout();
            //
            // m_lblName
            //
            this.m_lblName.Location = new Point(12, 15);
            this.m_lblName.Size = new Size(80, 20);
            this.m_lblName.Text = "Timer name:";
            //
            // m_tbxName
            //
            this.m_tbxName.Location = new Point(98, 12);
            this.m_tbxName.Size = new Size(200, 20);
            this.m_tbxName.TabIndex = 0;
            this.m_tbxName.Name = "m_tbxName";
            this.m_tbxName.TextChanged += new EventHandler(this.OnTextChangedCb);
            //
            // m_lblMessage
            //
            this.m_lblMessage.Location = new Point(12, 43);
            this.m_lblMessage.Size = new Size(80, 20);
            this.m_lblMessage.Text = "Message:";
            //
            // m_tbxMessage
            //
            this.m_tbxMessage.Location = new Point(98, 40);
            this.m_tbxMessage.Size = new Size(200, 20);
            this.m_tbxMessage.TabIndex = 1;
            this.m_tbxMessage.Name = "m_tbxMessage";
            this.m_tbxMessage.TextChanged += new EventHandler(this.OnTextChangedCb);
            //
            // m_lblDuration
            //
            this.m_lblDuration.Location = new Point(12, 71);
            this.m_lblDuration.Size = new Size(80, 20);
            this.m_lblDuration.Text = "Duration:";
            //
            // m_numDuration
            //
            this.m_numDuration.Minimum = 0;
            this.m_numDuration.Maximum = 999999;
            this.m_numDuration.Location = new Point(98, 68);
            this.m_numDuration.Size = new Size(100, 20);
            this.m_numDuration.TabIndex = 2;
            this.m_numDuration.Name = "m_numDuration";
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(132, 104);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 3;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(218, 104);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 4;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilRobotCycleTimerCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblName, this.m_tbxName, this.m_lblMessage, this.m_tbxMessage,
                this.m_lblDuration, this.m_numDuration, this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilRobotCycleTimerCmdEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numDuration)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
