// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>
    /// Three numeric edits side by side for the X, Y and Z of a vector. Each change of a value (typed or
    /// set in code) raises its ValueXChanged / ValueYChanged / ValueZChanged.
    /// </summary>
    public class Tx3DVectorCtrl : UserControl
    {
        private const int C_GAP = 4;
        private const int C_DECIMAL_PLACES = 2;

        private readonly NumericUpDown m_numX = new NumericUpDown();
        private readonly NumericUpDown m_numY = new NumericUpDown();
        private readonly NumericUpDown m_numZ = new NumericUpDown();
        private double m_dX;
        private double m_dY;
        private double m_dZ;
        private double m_dLowerBound = -1000000.0;
        private double m_dUpperBound = 1000000.0;
        private double m_dStepSize = 1.0;
        private TxNumericEditValueType m_valueType = TxNumericEditValueType.Double;
        private bool m_bListenToPick;
        private bool m_bInternalChange;

        public event EventHandler ValueXChanged;

        public event EventHandler ValueYChanged;

        public event EventHandler ValueZChanged;

        public Tx3DVectorCtrl()
        {
            foreach (NumericUpDown num in new NumericUpDown[] { m_numX, m_numY, m_numZ })
            {
                num.DecimalPlaces = C_DECIMAL_PLACES;
                num.ValueChanged += new EventHandler(OnNumValueChanged);
                Controls.Add(num);
            }
            ApplyLimits();
            LayoutEdits();
        }

        public double X
        {
            get { return m_dX; }
            set { SetValue(0, value); }
        }

        public double Y
        {
            get { return m_dY; }
            set { SetValue(1, value); }
        }

        public double Z
        {
            get { return m_dZ; }
            set { SetValue(2, value); }
        }

        /// <summary>The three values as a vector.</summary>
        public TxVector Value
        {
            get { return new TxVector(m_dX, m_dY, m_dZ); }
            set
            {
                TxVector vector = value ?? new TxVector();
                X = vector.X;
                Y = vector.Y;
                Z = vector.Z;
            }
        }

        public double LowerBound
        {
            get { return m_dLowerBound; }
            set
            {
                m_dLowerBound = value;
                ApplyLimits();
            }
        }

        public double UpperBound
        {
            get { return m_dUpperBound; }
            set
            {
                m_dUpperBound = value;
                ApplyLimits();
            }
        }

        public double StepSize
        {
            get { return m_dStepSize; }
            set
            {
                m_dStepSize = value;
                ApplyLimits();
            }
        }

        public TxNumericEditValueType ValueType
        {
            get { return m_valueType; }
            set
            {
                m_valueType = value;
                ApplyLimits();
            }
        }

        public bool ReadOnly
        {
            get { return m_numX.ReadOnly; }
            set
            {
                m_numX.ReadOnly = value;
                m_numY.ReadOnly = value;
                m_numZ.ReadOnly = value;
                m_numX.Increment = value ? 0 : ToDecimal(m_dStepSize);
                m_numY.Increment = m_numX.Increment;
                m_numZ.Increment = m_numX.Increment;
            }
        }

        public bool ListenToPick
        {
            get { return m_bListenToPick; }
            set { m_bListenToPick = value; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutEdits();
        }

        private void LayoutEdits()
        {
            int nWidth = Math.Max(10, (ClientSize.Width - 2 * C_GAP) / 3);
            m_numX.SetBounds(0, 0, nWidth, m_numX.Height);
            m_numY.SetBounds(nWidth + C_GAP, 0, nWidth, m_numY.Height);
            m_numZ.SetBounds(2 * (nWidth + C_GAP), 0, nWidth, m_numZ.Height);
        }

        /// <summary>Double keeps the values between the bounds; NoLimit lets any value in.</summary>
        private void ApplyLimits()
        {
            decimal dMin = m_valueType == TxNumericEditValueType.NoLimit ? decimal.MinValue : ToDecimal(m_dLowerBound);
            decimal dMax = m_valueType == TxNumericEditValueType.NoLimit ? decimal.MaxValue : ToDecimal(m_dUpperBound);
            m_bInternalChange = true;
            try
            {
                foreach (NumericUpDown num in new NumericUpDown[] { m_numX, m_numY, m_numZ })
                {
                    num.Minimum = Math.Min(dMin, dMax);
                    num.Maximum = dMax;
                    if (!num.ReadOnly)
                    {
                        num.Increment = ToDecimal(m_dStepSize);
                    }
                }
            }
            finally
            {
                m_bInternalChange = false;
            }
            if (m_valueType == TxNumericEditValueType.Double)
            {
                m_dX = (double)m_numX.Value;
                m_dY = (double)m_numY.Value;
                m_dZ = (double)m_numZ.Value;
            }
        }

        private void SetValue(int index, double value)
        {
            NumericUpDown num = index == 0 ? m_numX : (index == 1 ? m_numY : m_numZ);
            m_bInternalChange = true;
            try
            {
                num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, ToDecimal(value)));
            }
            finally
            {
                m_bInternalChange = false;
            }
            if (m_valueType == TxNumericEditValueType.Double)
            {
                value = (double)num.Value;
            }
            StoreValue(index, value);
        }

        private void OnNumValueChanged(object sender, EventArgs e)
        {
            if (m_bInternalChange)
            {
                return;
            }
            int index = sender == m_numX ? 0 : (sender == m_numY ? 1 : 2);
            StoreValue(index, (double)((NumericUpDown)sender).Value);
        }

        private void StoreValue(int index, double value)
        {
            EventHandler handler;
            if (index == 0)
            {
                if (m_dX == value)
                {
                    return;
                }
                m_dX = value;
                handler = ValueXChanged;
            }
            else if (index == 1)
            {
                if (m_dY == value)
                {
                    return;
                }
                m_dY = value;
                handler = ValueYChanged;
            }
            else
            {
                if (m_dZ == value)
                {
                    return;
                }
                m_dZ = value;
                handler = ValueZChanged;
            }
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static decimal ToDecimal(double value)
        {
            if (double.IsNaN(value))
            {
                return 0m;
            }
            if (value >= (double)decimal.MaxValue)
            {
                return decimal.MaxValue;
            }
            if (value <= (double)decimal.MinValue)
            {
                return decimal.MinValue;
            }
            return (decimal)value;
        }
    }
}
