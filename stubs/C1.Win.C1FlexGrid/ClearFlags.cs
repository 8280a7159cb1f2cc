// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace C1.Win.C1FlexGrid
{
    /// <summary>What C1FlexGrid.Clear removes from a range of cells.</summary>
    [Flags]
    public enum ClearFlags
    {
        Content = 1,
        Style = 2,
        All = Content | Style
    }
}
