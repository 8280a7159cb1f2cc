// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>Which of rows and columns the user may drag to move them.</summary>
    public enum AllowDraggingEnum
    {
        None,
        Both
    }
}
