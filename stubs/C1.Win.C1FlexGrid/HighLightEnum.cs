// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>When the grid shows the selection highlighted.</summary>
    public enum HighLightEnum
    {
        Never
    }
}
