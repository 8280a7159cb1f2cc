// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data of a controller message that asks for a value of type T.</summary>
    public class TxControllerMessageValueSelectionCreationData<T> : TxControllerMessageBaseCreationData
    {
        private string m_sSelectText = string.Empty;
        private TxValueConstraintsSizeLimit<T> m_valueConstraints = new TxValueConstraintsSizeLimit<T>();

        /// <summary>The text of the button that confirms the value.</summary>
        public string SelectText
        {
            get { return m_sSelectText; }
            set { m_sSelectText = value; }
        }

        public TxValueConstraintsSizeLimit<T> ValueConstraints
        {
            get { return m_valueConstraints; }
            set { m_valueConstraints = value; }
        }
    }
}
