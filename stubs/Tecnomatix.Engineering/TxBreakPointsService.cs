// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The break points set on the objects a robot simulates.
    /// </summary>
    public class TxBreakPointsService
    {
        private readonly Dictionary<ITxObject, TxBreakPoint> m_breakPoints = new Dictionary<ITxObject, TxBreakPoint>();

        /// <summary>The break point set on the object, or null.</summary>
        public TxBreakPoint HasBreakPoint(ITxObject obj)
        {
            TxBreakPoint breakPoint;
            return obj != null && m_breakPoints.TryGetValue(obj, out breakPoint) ? breakPoint : null;
        }
    }
}
