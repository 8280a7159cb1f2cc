// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A placed container of parts in the physical tree.</summary>
    public class TxCompoundPart : TxLocatableObjectBase, ITxObjectCollection
    {
        public TxCompoundPart(string name)
            : base(name)
        {
        }
    }
}
