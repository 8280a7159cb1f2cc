// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A trigger that opens the paint gun.</summary>
    public class TxOpenPaintGunRoboticTrigger : TxRoboticPaintTrigger
    {
        public TxOpenPaintGunRoboticTrigger(TxOpenPaintGunRoboticTriggerCreationData data)
            : base(data)
        {
        }
    }
}
