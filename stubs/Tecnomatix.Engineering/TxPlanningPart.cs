// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning representation of a part.</summary>
    public class TxPlanningPart : TxPlanningObjectBase
    {
        public TxPlanningPart(string name, string planningType)
            : base(name, planningType)
        {
        }
    }
}
