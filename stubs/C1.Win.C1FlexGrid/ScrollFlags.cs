// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace C1.Win.C1FlexGrid
{
    /// <summary>How the grid scrolls.</summary>
    [Flags]
    public enum ScrollFlags
    {
        None = 0,
        AlwaysVisible = 1
    }
}
