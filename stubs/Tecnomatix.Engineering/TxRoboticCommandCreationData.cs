// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCommandCreationData
    {
        private string m_text;

        public TxRoboticCommandCreationData(string text)
        {
            m_text = text ?? string.Empty;
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }
}
