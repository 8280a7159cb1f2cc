using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# WaitSignal <signal> <value>" command: the robot waits until an input
    /// signal has the value. The signal is one of the robot's input signals (SignalObj) or any
    /// signal name typed in (SignalObj is then null).
    /// \endif
    public class CUiOlpUtilWaitSignalCmdEditor : CUiOlpUtilTxForm
    {
        #region Members

        private COlpUtilOperationEditor m_app;
        private OlpUtilVoidDelegate m_okCallback;
        private ITxObject m_signalObj;
        private string m_sSignalName = string.Empty;
        private decimal m_signalValue = 1;
        private Dictionary<string, ITxObject> m_signalsByName = new Dictionary<string, ITxObject>();

        private Label m_lblSignal;
        private ComboBox m_cbxSignal;
        private Label m_lblValue;
        private NumericUpDown m_numValue;
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructors

        public CUiOlpUtilWaitSignalCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            InitUi();
        }

        public CUiOlpUtilWaitSignalCmdEditor(COlpUtilOperationEditor app, ITxObject signal, decimal signalValue, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_signalObj = signal;
            if (signal != null)
            {
                m_sSignalName = COlpUtilMisc.GetSignalPrivateName(signal);
            }
            m_signalValue = signalValue;
            InitUi();
        }

        public CUiOlpUtilWaitSignalCmdEditor(COlpUtilOperationEditor app, string sSignalName, decimal signalValue, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();
            m_app = app;
            m_okCallback = okCallback;
            m_sSignalName = sSignalName ?? string.Empty;
            m_signalValue = signalValue;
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

        /// \if EnglishDoc
        /// \brief The value waited for: an int, or a double when it has decimals.
        /// \endif
        public object SignalValue
        {
            get
            {
                if (m_signalValue == decimal.Truncate(m_signalValue) && Math.Abs(m_signalValue) <= int.MaxValue)
                {
                    return (int)m_signalValue;
                }
                return (double)m_signalValue;
            }
        }

        #endregion

        #region Implementation

        private void InitUi()
        {
            AddSignals(m_app.RobotSystem.BooleanInputSignals);
            AddSignals(m_app.RobotSystem.NumericInputSignals);
            m_cbxSignal.Text = m_sSignalName ?? string.Empty;
            if (m_signalValue != -99999m)
            {
                m_numValue.Value = Math.Max(m_numValue.Minimum, Math.Min(m_numValue.Maximum, m_signalValue));
            }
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
            m_btnOk.Enabled = m_cbxSignal.Text.Trim().Length > 0;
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
            m_signalValue = m_numValue.Value;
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
            this.m_lblValue = new Label();
            this.m_numValue = new NumericUpDown();
            this.m_btnOk = new Button();
            this.m_btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).BeginInit();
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
            this.m_cbxSignal.Size = new Size(200, 21);
            this.m_cbxSignal.TabIndex = 0;
            this.m_cbxSignal.Name = "m_cbxSignal";
            this.m_cbxSignal.TextChanged += new EventHandler(this.OnChangedCb);
            this.m_cbxSignal.SelectedIndexChanged += new EventHandler(this.OnChangedCb);
            //
            // m_lblValue
            //
            this.m_lblValue.Location = new Point(12, 43);
            this.m_lblValue.Size = new Size(80, 20);
            this.m_lblValue.Text = "Value:";
            //
            // m_numValue
            //
            this.m_numValue.DecimalPlaces = 5;
            this.m_numValue.Minimum = -2147483648m;
            this.m_numValue.Maximum = 2147483647m;
            this.m_numValue.Location = new Point(98, 40);
            this.m_numValue.Size = new Size(120, 20);
            this.m_numValue.TabIndex = 1;
            this.m_numValue.Name = "m_numValue";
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
            // CUiOlpUtilWaitSignalCmdEditor
            //
            this.Controls.AddRange(new Control[] { this.m_lblSignal, this.m_cbxSignal, this.m_lblValue, this.m_numValue,
                this.m_btnOk, this.m_btnCancel });
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(310, 112);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilWaitSignalCmdEditor";
            this.Text = "WaitSignal";
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
