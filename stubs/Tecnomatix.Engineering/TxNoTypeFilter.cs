// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Passes every object.</summary>
    public class TxNoTypeFilter : ITxTypeFilter
    {
        public bool DoesPassFilter(ITxObject obj)
        {
            return obj != null;
        }
    }
}
