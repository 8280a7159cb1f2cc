// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The study that is open.</summary>
    public class TxStudy : TxObjectBase
    {
        public TxStudy(string name)
            : base(name)
        {
        }
    }
}
