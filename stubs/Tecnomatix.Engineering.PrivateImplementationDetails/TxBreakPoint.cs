// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.PrivateImplementationDetails
{
    /// <summary>
    /// A simulation break point set on an object (operation, location or command); it stops the simulation there
    /// while enabled.
    /// </summary>
    public class TxBreakPoint
    {
        public TxBreakPoint(ITxObject obj)
        {
            Object = obj;
            IsEnabled = true;
        }

        public ITxObject Object { get; private set; }

        public string ObjectId
        {
            get { return Object.Id; }
        }

        public bool IsEnabled { get; set; }
    }
}
