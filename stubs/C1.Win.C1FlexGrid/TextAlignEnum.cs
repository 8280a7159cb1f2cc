// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>How the text sits in a cell.</summary>
    public enum TextAlignEnum
    {
        GeneralCenter,
        LeftCenter
    }
}
