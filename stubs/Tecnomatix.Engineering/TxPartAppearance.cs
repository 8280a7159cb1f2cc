// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>An appearance (placed occurrence) of a part in the study.</summary>
    public class TxPartAppearance : TxLocatableObjectBase
    {
        public TxPartAppearance(string name)
            : base(name)
        {
        }
    }
}
