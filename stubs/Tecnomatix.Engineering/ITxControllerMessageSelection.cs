// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller message that offers a list of choices.</summary>
    public interface ITxControllerMessageSelection : ITxControllerMessageBase
    {
        string SelectedItem { get; }

        int SelectionIndex { get; }

        event TxControllerMessageSelection_SelectedEventHandler Selected;
    }
}
