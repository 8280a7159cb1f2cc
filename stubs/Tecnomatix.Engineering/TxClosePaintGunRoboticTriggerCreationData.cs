// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a trigger that closes the paint gun is created from.</summary>
    public class TxClosePaintGunRoboticTriggerCreationData : TxRoboticTriggerCreationData
    {
        public TxClosePaintGunRoboticTriggerCreationData(string name, TxTransformation absoluteLocation)
            : base(name, absoluteLocation)
        {
        }

        internal override TxRoboticPaintTrigger CreateTrigger()
        {
            return new TxClosePaintGunRoboticTrigger(this);
        }
    }
}
