// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>On Teamcenter: the part container a new manufacturing feature is exposed in (assigned to).</summary>
    public interface ITxTcExposedMfgFeatureData
    {
        ITxObject PartContainer { get; }
    }
}
