using System;
using System.Drawing;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A slider with a numeric box for a decimal value between Min and Max.
    /// ValueChanged is raised whenever the value changes (from the slider, the box or Value).
    /// \endif
    public class CCtrlOlpUtilSlider : UserControl
    {
        /// \if EnglishDoc
        /// \brief Handler of ValueChanged: the slider and its new value.
        /// \endif
        public delegate void OlpUtilSliderValueChangedHandler(object slider, decimal dNewValue);

        /// \if EnglishDoc
        /// \brief Raised when the value changes.
        /// \endif
        public event OlpUtilSliderValueChangedHandler ValueChanged;

        private const int C_INT_TRACK_STEPS = 1000;

        private TrackBar m_trkValue;
        private NumericUpDown m_numValue;
        private bool m_bUpdating = false;

        public CCtrlOlpUtilSlider()
        {
            InitializeComponent();
        }

        #region Public members

        public decimal Min
        {
            get { return m_numValue.Minimum; }
            set
            {
                m_numValue.Minimum = value;
                if (m_numValue.Maximum < value)
                {
                    m_numValue.Maximum = value;
                }
                UpdateTrackBar();
            }
        }

        public decimal Max
        {
            get { return m_numValue.Maximum; }
            set
            {
                m_numValue.Maximum = value;
                if (m_numValue.Minimum > value)
                {
                    m_numValue.Minimum = value;
                }
                UpdateTrackBar();
            }
        }

        public decimal Value
        {
            get { return m_numValue.Value; }
            set { m_numValue.Value = Math.Max(m_numValue.Minimum, Math.Min(m_numValue.Maximum, value)); }
        }

        #endregion

        #region Implementation

        private void UpdateTrackBar()
        {
            bool bPreviousUpdating = m_bUpdating;
            m_bUpdating = true;
            decimal range = m_numValue.Maximum - m_numValue.Minimum;
            int pos = (range > 0) ? (int)Math.Round((m_numValue.Value - m_numValue.Minimum) * C_INT_TRACK_STEPS / range) : 0;
            m_trkValue.Value = Math.Max(0, Math.Min(C_INT_TRACK_STEPS, pos));
            m_bUpdating = bPreviousUpdating;
        }

        private void OnNumValueChangedCb(object sender, EventArgs e)
        {
            if (!m_bUpdating)
            {
                UpdateTrackBar();
            }
            if (ValueChanged != null)
            {
                ValueChanged(this, m_numValue.Value);
            }
        }

        private void OnTrackBarScrollCb(object sender, EventArgs e)
        {
            if (m_bUpdating)
            {
                return;
            }
            decimal range = m_numValue.Maximum - m_numValue.Minimum;
            m_bUpdating = true;
            m_numValue.Value = m_numValue.Minimum + range * m_trkValue.Value / C_INT_TRACK_STEPS;
            m_bUpdating = false;
        }

        private void InitializeComponent()
        {
            this.m_trkValue = new TrackBar();
            this.m_numValue = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_trkValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).BeginInit();
            this.SuspendLayout();
            //
            // m_trkValue
            //
            this.m_trkValue.Minimum = 0;
            this.m_trkValue.Maximum = C_INT_TRACK_STEPS;
            this.m_trkValue.TickStyle = TickStyle.None;
            this.m_trkValue.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_trkValue.Location = new Point(0, 0);
            this.m_trkValue.Size = new Size(150, 24);
            this.m_trkValue.Name = "m_trkValue";
            this.m_trkValue.ValueChanged += new EventHandler(this.OnTrackBarScrollCb);
            //
            // m_numValue
            //
            this.m_numValue.DecimalPlaces = 2;
            this.m_numValue.Minimum = -100000m;
            this.m_numValue.Maximum = 100000m;
            this.m_numValue.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.m_numValue.Location = new Point(154, 0);
            this.m_numValue.Size = new Size(76, 20);
            this.m_numValue.Name = "m_numValue";
            this.m_numValue.ValueChanged += new EventHandler(this.OnNumValueChangedCb);
            //
            // CCtrlOlpUtilSlider
            //
            this.Controls.Add(this.m_trkValue);
            this.Controls.Add(this.m_numValue);
            this.Name = "CCtrlOlpUtilSlider";
            this.Size = new Size(230, 26);
            ((System.ComponentModel.ISupportInitialize)(this.m_trkValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
