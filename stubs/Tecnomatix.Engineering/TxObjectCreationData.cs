// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a study object is created from: at least its name.</summary>
    public class TxObjectCreationData : IDisposable
    {
        private string m_sName;

        public TxObjectCreationData()
            : this(string.Empty)
        {
        }

        public TxObjectCreationData(string name)
        {
            m_sName = name ?? string.Empty;
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value ?? string.Empty; }
        }

        public void Dispose()
        {
        }
    }
}
