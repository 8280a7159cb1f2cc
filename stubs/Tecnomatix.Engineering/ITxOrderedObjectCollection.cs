// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A collection whose children keep an order.</summary>
    public interface ITxOrderedObjectCollection : ITxObjectCollection
    {
        int Count { get; }

        ITxObject GetChildAt(int index);
    }
}
