// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxOperation : ITxObject
    {
        string Description { get; set; }

        double Duration { get; set; }

        bool CanBeDeleted { get; }

        TxObjectList IncomingLinks { get; }

        TxObjectList OutgoingLinks { get; }

        void MoveChildOperationToEnd(ITxOperation child);
    }
}
