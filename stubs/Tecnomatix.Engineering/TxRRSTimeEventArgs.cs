// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS event reached at a time (s) of the motion to the target.
    /// </summary>
    public class TxRRSTimeEventArgs : TxRRSEventArgs
    {
        public TxRRSTimeEventArgs(int targetId, double resolution, double time)
            : base(targetId, resolution)
        {
            Time = time;
        }

        public double Time { get; set; }
    }
}
