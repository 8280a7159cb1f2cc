// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>What the path editor shows when it shows operations: the operations, in order.</summary>
    public interface ITxPathEditorViewableOperations
    {
        TxObjectList<ITxOperation> Operations { get; }
    }
}
