// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A paint gun: open or closed, with its active brush.
    /// </summary>
    public class TxPaintGun : TxToolDevice, ITxPaintGun
    {
        public TxPaintGun(string name)
            : base(name)
        {
        }

        public string ActiveBrush { get; set; }
    }
}
