// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxClosePaintGunActionData
    {
        public TxClosePaintGunActionData(ITxPaintGun paintGun)
        {
            PaintGun = paintGun;
        }

        public ITxPaintGun PaintGun { get; private set; }

        /// <summary>True when the gun acts on a workpiece the robot carries (remote TCP).</summary>
        public bool IsMountedWorkpieceOperation { get; set; }
    }
}
