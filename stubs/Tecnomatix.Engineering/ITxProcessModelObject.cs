// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A study object that has a planning representation.</summary>
    public interface ITxProcessModelObject : ITxObject
    {
        ITxPlanningObject PlanningRepresentation { get; }
    }
}
