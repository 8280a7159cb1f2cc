// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Creates the messages a robot's controller shows while simulating.</summary>
    public interface ITxControllerMessagesServiceForController
    {
        ITxControllerMessageBase CreateStatusMessage(TxControllerMessageBaseCreationData data);

        ITxControllerMessageBase CreateAckMessage(TxControllerMessageAckCreationData data);

        ITxControllerMessageSelection CreateSelectionMessage(TxControllerMessageSelectionCreationData data);

        ITxControllerMessageValueSelection CreateValueSelectionMessage<T>(TxControllerMessageValueSelectionCreationData<T> data);
    }
}
