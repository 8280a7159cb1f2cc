// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The data an operation is created from: name, description and duration (seconds).
    public class TxOperationCreationData : TxObjectCreationData
    {
        private string m_description = string.Empty;
        private double m_duration;

        public TxOperationCreationData()
        {
        }

        public TxOperationCreationData(string name)
            : base(name)
        {
        }

        public TxOperationCreationData(string name, double duration, string description)
            : base(name)
        {
            m_duration = duration;
            m_description = description ?? string.Empty;
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value ?? string.Empty; }
        }

        public double Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }
    }
}
