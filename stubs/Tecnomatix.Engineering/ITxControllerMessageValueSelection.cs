// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller message that asks the user for a value.</summary>
    public interface ITxControllerMessageValueSelection : ITxControllerMessageBase
    {
        string SelectedValueAsString { get; }

        event TxControllerMessage_EventHandler ValueSelected;
    }
}
