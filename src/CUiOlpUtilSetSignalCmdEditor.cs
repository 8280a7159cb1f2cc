using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# SetSignal <signal> = <expression>" command: gives an output signal
    /// of the robot the value of an expression. The signal is one of the robot's output signals
    /// (SignalObj) or any signal name typed in (SignalObj is then null).
    /// \endif
    public class CUiOlpUtilSetSignalCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxObject m_signalObj;
        private string m_sSignalName = string.Empty;
        private string m_sSignalExpression = string.Empty;
        private Dictionary<string, ITxObject> m_signalsByName = new Dictionary<string, ITxObject>();

        private Label m_lblSignal;
        private ComboBox m_cbxSignal;
        private Label m_lblExpression;
        private CCtrlOlpUtilExpressionEditor m_ctrlExpression;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilSetSignalCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            InitUi();
        }

        public CUiOlpUtilSetSignalCmdEditor(COlpUtilOperationEditor app, ITxObject signal, string sSignalExpression, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_signalObj = signal;
            if (signal != null)
            {
                m_sSignalName = COlpUtilMisc.GetSignalPrivateName(signal);
            }
            m_sSignalExpression = sSignalExpression ?? string.Empty;
            InitUi();
        }

        public CUiOlpUtilSetSignalCmdEditor(COlpUtilOperationEditor app, string sSignalName, string sSignalExpression, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_sSignalName = sSignalName ?? string.Empty;
            m_sSignalExpression = sSignalExpression ?? string.Empty;
            InitUi();
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The selected signal object, null when the signal is only a name.
        /// \endif
        public ITxObject SignalObj
        {
            get { return m_signalObj; }
        }

        public string SignalName
        {
            get { return m_sSignalName; }
        }

        public string SignalExpression
        {
            get { return m_sSignalExpression; }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            COlpUtilRobotSystem robotSystem = m_app.RobotSystem;
            AddSignals(robotSystem.BooleanOutputSignals);
            AddSignals(robotSystem.NumericOutputSignals);
            m_cbxSignal.Text = m_sSignalName ?? string.Empty;

            List<CCtrlOlpUtilExpressionEditor.ParamConst> parameters = new List<CCtrlOlpUtilExpressionEditor.ParamConst>();
            parameters.AddRange(robotSystem.BoolInSignalPatterns);
            parameters.AddRange(robotSystem.NumInSignalPatterns);
            parameters.AddRange(robotSystem.BoolOutSignalPatterns);
            parameters.AddRange(robotSystem.NumOutSignalPatterns);
            m_ctrlExpression.SetParameters(parameters);
            m_ctrlExpression.Expression = m_sSignalExpression;

            EnableDisableOkButton();
        }

        private void AddSignals(TxObjectList signals)
        {
            if (signals == null)
            {
                return;
            }
            foreach (ITxObject signal in signals)
            {
                string sName = COlpUtilMisc.GetSignalPrivateName(signal);
                if (sName != null && !m_signalsByName.ContainsKey(sName))
                {
                    m_signalsByName.Add(sName, signal);
                    m_cbxSignal.Items.Add(sName);
                }
            }
        }

        private void EnableDisableOkButton()
        {
            m_btnOk.Enabled = m_cbxSignal.Text.Trim().Length > 0 && m_ctrlExpression.Expression.Trim().Length > 0;
        }

        private void OnChangedCb(object sender, EventArgs e)
        {
            EnableDisableOkButton();
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            m_sSignalName = m_cbxSignal.Text.Trim();
            if (!COlpUtilMisc.IsSignalNameValid(m_sSignalName))
            {
                m_app.ReportError("INVALID_SIGNAL_NAME");
                return;
            }
            ITxObject signal;
            m_signalObj = m_signalsByName.TryGetValue(m_sSignalName, out signal) ? signal : null;
            m_sSignalExpression = m_ctrlExpression.Expression.Trim();
            m_okCallback();
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.m_lblSignal = new Label();
            this.m_cbxSignal = new ComboBox();
            this.m_lblExpression = new Label();
            this.m_ctrlExpression = new CCtrlOlpUtilExpressionEditor();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            this.SuspendLayout();
            //
            // m_lblSignal
            //
            this.m_lblSignal.Location = new Point(12, 15);
            this.m_lblSignal.Size = new Size(80, 20);
            this.m_lblSignal.Text = "Signal name:";
            //
            // m_cbxSignal
            //
            this.m_cbxSignal.DropDownStyle = ComboBoxStyle.DropDown;
            this.m_cbxSignal.Sorted = true;
            this.m_cbxSignal.Location = new Point(98, 12);
            this.m_cbxSignal.Size = new Size(260, 21);
            this.m_cbxSignal.TabIndex = 0;
            this.m_cbxSignal.Name = "m_cbxSignal";
            this.m_cbxSignal.TextChanged += new EventHandler(this.OnChangedCb);
            this.m_cbxSignal.SelectedIndexChanged += new EventHandler(this.OnChangedCb);
            //
            // m_lblExpression
            //
            this.m_lblExpression.Location = new Point(12, 43);
            this.m_lblExpression.Size = new Size(80, 20);
            this.m_lblExpression.Text = "Value:";
            //
            // m_ctrlExpression
            //
            this.m_ctrlExpression.Location = new Point(98, 40);
            this.m_ctrlExpression.Size = new Size(260, 50);
            this.m_ctrlExpression.TabIndex = 1;
            this.m_ctrlExpression.Name = "m_ctrlExpression";
            this.m_ctrlExpression.ExpressionChanged += new EventHandler(this.OnChangedCb);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new Point(192, 100);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new Point(278, 100);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilSetSignalCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblSignal, this.m_cbxSignal, this.m_lblExpression, this.m_ctrlExpression,
                this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(370, 136);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilSetSignalCmdEditor";
            this.Text = "SetSignal";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
