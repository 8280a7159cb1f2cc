// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning representation of a compound operation.</summary>
    public class TxPlanningCompoundOperation : TxPlanningOperation
    {
        public TxPlanningCompoundOperation(ITxObject engineeringRepresentation, string planningType)
            : base(engineeringRepresentation, planningType)
        {
        }
    }
}
