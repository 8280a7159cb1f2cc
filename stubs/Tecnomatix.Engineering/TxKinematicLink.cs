// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A link of a device, moved by the joint whose child it is.
    /// </summary>
    public class TxKinematicLink : TxObjectBase
    {
        public TxKinematicLink(string name, TxDevice device)
            : base(name)
        {
            Device = device;
        }

        public TxDevice Device { get; private set; }
    }
}
