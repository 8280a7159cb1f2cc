// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxOrderedCompoundOperation : ITxOperation, ITxObjectCollection
    {
        int Count { get; }

        ITxObject GetChildAt(int index);

        void MoveChildAfter(ITxObject child, ITxObject after);
    }
}
