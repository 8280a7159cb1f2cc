// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>The messages of one robot's controller; Messages lists those created, in order.</summary>
    public class TxControllerMessagesServiceForController : ITxControllerMessagesServiceForController
    {
        private readonly List<TxControllerMessage> m_messages = new List<TxControllerMessage>();

        public IList<TxControllerMessage> Messages
        {
            get { return m_messages.AsReadOnly(); }
        }

        public ITxControllerMessageBase CreateStatusMessage(TxControllerMessageBaseCreationData data)
        {
            return Add(new TxControllerMessage(data));
        }

        public ITxControllerMessageBase CreateAckMessage(TxControllerMessageAckCreationData data)
        {
            return Add(new TxControllerMessage(data));
        }

        public ITxControllerMessageSelection CreateSelectionMessage(TxControllerMessageSelectionCreationData data)
        {
            return Add(new TxControllerMessageSelection(data));
        }

        public ITxControllerMessageValueSelection CreateValueSelectionMessage<T>(TxControllerMessageValueSelectionCreationData<T> data)
        {
            return Add(new TxControllerMessageValueSelection<T>(data));
        }

        private TMessage Add<TMessage>(TMessage message) where TMessage : TxControllerMessage
        {
            m_messages.Add(message);
            return message;
        }
    }
}
