// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning representation of a continuous manufacturing feature (a seam).</summary>
    public class TxPlanningContinuousMfgFeature : TxPlanningMfgFeature
    {
        public TxPlanningContinuousMfgFeature(TxSeamMfgFeature feature)
            : base(feature)
        {
        }
    }
}
