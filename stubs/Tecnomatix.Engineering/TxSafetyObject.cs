// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A safety object (interference region); its shape is kept in its attributes.</summary>
    public class TxSafetyObject : TxLocatableObjectBase, ITxSafetyObject
    {
        public TxSafetyObject(string name)
            : base(name)
        {
        }
    }
}
