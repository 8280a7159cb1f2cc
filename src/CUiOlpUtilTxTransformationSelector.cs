using System;
using System.Drawing;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog that edits an absolute location: X, Y, Z in millimetres and the RPY (X, Y, Z)
    /// rotations in degrees. OK stores SelectedAbsoluteLocation and calls the OK callback.
    /// \endif
    public class CUiOlpUtilTxTransformationSelector : CUiOlpUtilTxForm
    {
        #region Members

        private OlpUtilVoidDelegate m_okCallback;
        private TxTransformation m_selectedAbsoluteLocation;

        private NumericUpDown[] m_numValues = new NumericUpDown[6];
        private Label[] m_lblValues = new Label[6];
        private Button m_btnOk;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        /// \if EnglishDoc
        /// \brief sCaption: the dialog's title, absoluteLocation: the location to start from.
        /// \endif
        public CUiOlpUtilTxTransformationSelector(string sCaption, TxTransformation absoluteLocation, OlpUtilVoidDelegate okCallback)
        {
            InitializeComponent();

            Text = sCaption;
            m_okCallback = okCallback;
            m_selectedAbsoluteLocation = (absoluteLocation != null) ? new TxTransformation(absoluteLocation) : new TxTransformation();

            TxVector translation = m_selectedAbsoluteLocation.Translation;
            TxVector rotation = m_selectedAbsoluteLocation.RotationRPY_XYZ;
            SetValue(0, translation.X);
            SetValue(1, translation.Y);
            SetValue(2, translation.Z);
            SetValue(3, COlpUtilMath.RadToDeg(rotation.X));
            SetValue(4, COlpUtilMath.RadToDeg(rotation.Y));
            SetValue(5, COlpUtilMath.RadToDeg(rotation.Z));
        }

        #endregion

        #region Public members

        /// \if EnglishDoc
        /// \brief The location edited by the user (valid once OK was pressed).
        /// \endif
        public TxTransformation SelectedAbsoluteLocation
        {
            get { return m_selectedAbsoluteLocation; }
        }

        #endregion

        #region Implementation

        private void SetValue(int idx, double dValue)
        {
            NumericUpDown num = m_numValues[idx];
            decimal dec = (decimal)Math.Max((double)num.Minimum, Math.Min((double)num.Maximum, dValue));
            num.Value = Math.Round(dec, num.DecimalPlaces);
        }

        private void OnOkClickCb(object sender, EventArgs e)
        {
            TxVector translation = new TxVector((double)m_numValues[0].Value, (double)m_numValues[1].Value, (double)m_numValues[2].Value);
            TxVector rotation = new TxVector(COlpUtilMath.DegToRad((double)m_numValues[3].Value),
                                             COlpUtilMath.DegToRad((double)m_numValues[4].Value),
                                             COlpUtilMath.DegToRad((double)m_numValues[5].Value));
            m_selectedAbsoluteLocation = new TxTransformation(translation, rotation, TxTransformation.TxRotationType.RPY_XYZ);
            if (m_okCallback != null)
            {
                m_okCallback();
            }
            Close();
        }

        private void OnCancelClickCb(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            string[] labels = new string[] { "X (mm):", "Y (mm):", "Z (mm):", "RX (deg):", "RY (deg):", "RZ (deg):" };
            this.SuspendLayout();
            for (int i = 0; i < 6; i++)
            {
                Label lbl = new Label();
                lbl.Location = new Point(12, 15 + i * 28);
                lbl.Size = new Size(70, 20);
                lbl.Text = labels[i];
                lbl.Name = "m_lblValue" + i;
                m_lblValues[i] = lbl;

                NumericUpDown num = new NumericUpDown();
                num.DecimalPlaces = (i < 3) ? 2 : 3;
                num.Minimum = (i < 3) ? -1000000m : -360m;
                num.Maximum = (i < 3) ? 1000000m : 360m;
                num.Location = new Point(88, 12 + i * 28);
                num.Size = new Size(120, 20);
                num.TabIndex = i;
                num.Name = "m_numValue" + i;
                m_numValues[i] = num;

                this.Controls.Add(lbl);
                this.Controls.Add(num);
            }
            //
            // m_btnOk
            //
            this.m_btnOk = new Button();
            this.m_btnOk.Location = new Point(46, 186);
            this.m_btnOk.Size = new Size(80, 24);
            this.m_btnOk.Text = "OK";
            this.m_btnOk.TabIndex = 6;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new EventHandler(this.OnOkClickCb);
            //
            // m_btnCancel
            //
            this.m_btnCancel = new Button();
            this.m_btnCancel.Location = new Point(132, 186);
            this.m_btnCancel.Size = new Size(80, 24);
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Click += new EventHandler(this.OnCancelClickCb);
            //
            // CUiOlpUtilTxTransformationSelector
            //
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.AcceptButton = this.m_btnOk;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(224, 222);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUiOlpUtilTxTransformationSelector";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
