// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    /// <summary>How a numeric edit control bounds its value: Double keeps it between the bounds, NoLimit does not.</summary>
    public enum TxNumericEditValueType
    {
        Double,
        NoLimit
    }
}
