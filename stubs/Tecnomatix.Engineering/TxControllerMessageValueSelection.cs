// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Globalization;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller message asking for a value of type T; the user enters it with SelectValue.</summary>
    public class TxControllerMessageValueSelection<T> : TxControllerMessage, ITxControllerMessageValueSelection
    {
        private readonly TxValueConstraintsSizeLimit<T> m_constraints;
        private T m_selectedValue;

        public TxControllerMessageValueSelection(TxControllerMessageValueSelectionCreationData<T> data)
            : base(data)
        {
            m_constraints = data.ValueConstraints ?? new TxValueConstraintsSizeLimit<T>();
            if (m_constraints.HasDefault)
            {
                m_selectedValue = m_constraints.DefaultValue;
            }
        }

        public event TxControllerMessage_EventHandler ValueSelected;

        public TxValueConstraintsSizeLimit<T> ValueConstraints
        {
            get { return m_constraints; }
        }

        public string SelectedValueAsString
        {
            get { return m_selectedValue == null ? string.Empty : Convert.ToString(m_selectedValue, CultureInfo.InvariantCulture); }
        }

        /// <summary>The user enters a value.</summary>
        public void SelectValue(T value)
        {
            m_selectedValue = value;
            if (ValueSelected != null)
            {
                ValueSelected(this, new TxControllerMessage_EventArgs(Id));
            }
        }
    }
}
