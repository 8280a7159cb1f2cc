// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data of a controller message the user acknowledges with a button.</summary>
    public class TxControllerMessageAckCreationData : TxControllerMessageBaseCreationData
    {
        private string m_sAckText;

        public TxControllerMessageAckCreationData()
        {
            m_sAckText = string.Empty;
        }

        public TxControllerMessageAckCreationData(string messageText, string ackText, EnumControllerMessageType messageType, string robotName,
                                                  string moduleName, string messageTitle, int messageNum)
            : base(messageText, messageType, robotName, moduleName, messageTitle, messageNum)
        {
            m_sAckText = ackText;
        }

        public string AckText
        {
            get { return m_sAckText; }
            set { m_sAckText = value; }
        }
    }
}
