// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A trigger that closes the paint gun.</summary>
    public class TxClosePaintGunRoboticTrigger : TxRoboticPaintTrigger
    {
        public TxClosePaintGunRoboticTrigger(TxClosePaintGunRoboticTriggerCreationData data)
            : base(data)
        {
        }
    }
}
