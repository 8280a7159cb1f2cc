// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An event defined for the RRS engine on the motion to a target, checked at the given resolution.
    /// </summary>
    public class TxRRSEventArgs : EventArgs
    {
        public TxRRSEventArgs(int targetId, double resolution)
        {
            TargetId = targetId;
            Resolution = resolution;
        }

        public int TargetId { get; set; }

        public double Resolution { get; set; }
    }
}
