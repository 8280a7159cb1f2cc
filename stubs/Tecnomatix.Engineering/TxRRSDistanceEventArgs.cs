// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS event reached at a distance (mm) along the motion to the target.
    /// </summary>
    public class TxRRSDistanceEventArgs : TxRRSEventArgs
    {
        public TxRRSDistanceEventArgs(int targetId, double resolution, double distance)
            : base(targetId, resolution)
        {
            Distance = distance;
        }

        public double Distance { get; set; }
    }
}
