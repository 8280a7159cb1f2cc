// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxObjectCollection : ITxObject
    {
        void AddObject(ITxObject obj);

        bool CanBeAdded(ITxObject obj);

        TxObjectList GetDirectDescendants(ITxTypeFilter filter);

        TxObjectList GetAllDescendants(ITxTypeFilter filter);
    }
}
