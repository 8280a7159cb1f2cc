// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a seam is created from.</summary>
    public interface ITxSeamMfgFeatureCreationData
    {
        string Name { get; set; }

        string PlanningType { get; set; }

        string ProcessType { get; set; }
    }
}
