// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a weld point is created from.</summary>
    public interface ITxWeldPointCreationData
    {
        string Name { get; set; }
    }
}
