// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>How the grid marks the cell that has the focus.</summary>
    public enum FocusRectEnum
    {
        None
    }
}
