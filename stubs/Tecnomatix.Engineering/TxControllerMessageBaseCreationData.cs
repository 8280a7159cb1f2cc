// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data of a controller status message.</summary>
    public class TxControllerMessageBaseCreationData
    {
        private string m_sMessageText;
        private EnumControllerMessageType m_messageType;
        private string m_sRobotName;
        private string m_sModuleName;
        private string m_sMessageTitle;
        private int m_nMessageNum;

        public TxControllerMessageBaseCreationData()
            : this(string.Empty, EnumControllerMessageType.LOWEST, string.Empty, string.Empty, string.Empty, -1)
        {
        }

        public TxControllerMessageBaseCreationData(string messageText, EnumControllerMessageType messageType, string robotName,
                                                   string moduleName, string messageTitle, int messageNum)
        {
            m_sMessageText = messageText;
            m_messageType = messageType;
            m_sRobotName = robotName;
            m_sModuleName = moduleName;
            m_sMessageTitle = messageTitle;
            m_nMessageNum = messageNum;
        }

        public string MessageText
        {
            get { return m_sMessageText; }
            set { m_sMessageText = value; }
        }

        public EnumControllerMessageType MessageType
        {
            get { return m_messageType; }
            set { m_messageType = value; }
        }

        public string RobotName
        {
            get { return m_sRobotName; }
            set { m_sRobotName = value; }
        }

        public string ModuleName
        {
            get { return m_sModuleName; }
            set { m_sModuleName = value; }
        }

        public string MessageTitle
        {
            get { return m_sMessageTitle; }
            set { m_sMessageTitle = value; }
        }

        public int MessageNum
        {
            get { return m_nMessageNum; }
            set { m_nMessageNum = value; }
        }
    }
}
