// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>A named value read by the upload of a customized command (a parameter the robot or location gets).</summary>
    public class TxOlpDynamicParameter
    {
        private string m_sName;
        private string m_sValue;

        public TxOlpDynamicParameter(string name, string value)
        {
            m_sName = name ?? string.Empty;
            m_sValue = value ?? string.Empty;
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value ?? string.Empty; }
        }

        public string Value
        {
            get { return m_sValue; }
            set { m_sValue = value ?? string.Empty; }
        }
    }
}
