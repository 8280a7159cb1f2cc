// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>The data of a controller message that offers a list of choices.</summary>
    public class TxControllerMessageSelectionCreationData : TxControllerMessageBaseCreationData
    {
        private StringCollection m_listOfChoices;
        private string m_sDefaultChoice;

        public TxControllerMessageSelectionCreationData(string messageText, StringCollection listOfChoices, string defaultChoice,
                                                        EnumControllerMessageType messageType, string robotName, string moduleName,
                                                        string messageTitle, int messageNum)
            : base(messageText, messageType, robotName, moduleName, messageTitle, messageNum)
        {
            m_listOfChoices = listOfChoices;
            m_sDefaultChoice = defaultChoice;
        }

        public StringCollection ListOfChoices
        {
            get { return m_listOfChoices; }
            set { m_listOfChoices = value; }
        }

        public string DefaultChoice
        {
            get { return m_sDefaultChoice; }
            set { m_sDefaultChoice = value; }
        }
    }
}
