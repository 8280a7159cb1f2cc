// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A PLC signal: its name in the PLC, its name in the robot program (private name), type and value.</summary>
    public abstract class TxPlcSignalBase : TxObjectBase, ITxPlcSignal
    {
        private TxPlcSignalDataType m_dataType;
        private string m_sPrivateName;
        private TxPlcValue m_value = new TxPlcValue();

        protected TxPlcSignalBase(string name, TxPlcSignalDataType dataType)
            : base(name)
        {
            m_dataType = dataType;
        }

        public event TxPlcSignal_ValueChangedEventHandler ValueChanged;

        public TxPlcSignalDataType DataType
        {
            get { return m_dataType; }
            set { m_dataType = value; }
        }

        /// <summary>The signal's name in the robot program; the signal name when none is given.</summary>
        public string PrivateName
        {
            get { return string.IsNullOrEmpty(m_sPrivateName) ? Name : m_sPrivateName; }
            set { m_sPrivateName = value; }
        }

        public TxPlcValue Value
        {
            get { return new TxPlcValue(m_value.RealValue); }
            set
            {
                double newValue = value == null ? 0.0 : value.RealValue;
                if (newValue != m_value.RealValue)
                {
                    m_value = new TxPlcValue(newValue);
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new TxPlcSignal_ValueChangedEventArgs());
                    }
                }
            }
        }
    }
}
