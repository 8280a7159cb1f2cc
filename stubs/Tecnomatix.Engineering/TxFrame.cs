// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A frame: a named, locatable, displayable coordinate system.</summary>
    public class TxFrame : TxLocatableObjectBase
    {
        public TxFrame()
        {
        }

        public TxFrame(string name)
            : base(name)
        {
        }
    }
}
