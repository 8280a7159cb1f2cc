// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>A customized data (a named controller data such as a tool or a speed table) a command refers to.</summary>
    public class TxOlpCustomizedData
    {
        private string m_sName;
        private string m_sType;

        public TxOlpCustomizedData(string name, string type)
        {
            m_sName = name ?? string.Empty;
            m_sType = type ?? string.Empty;
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value ?? string.Empty; }
        }

        /// <summary>The data type (as the commands' connected data types name it).</summary>
        public string Type
        {
            get { return m_sType; }
            set { m_sType = value ?? string.Empty; }
        }
    }
}
