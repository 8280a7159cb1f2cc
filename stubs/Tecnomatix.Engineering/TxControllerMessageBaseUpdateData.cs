// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The new text of a controller message.</summary>
    public class TxControllerMessageBaseUpdateData
    {
        private readonly string m_sMessageText;

        public TxControllerMessageBaseUpdateData(string messageText)
        {
            m_sMessageText = messageText;
        }

        public string MessageText
        {
            get { return m_sMessageText; }
        }
    }
}
