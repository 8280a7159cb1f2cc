// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    /// <summary>Which level of the picked object's structure a pick delivers.</summary>
    public enum TxPickLevel
    {
        Normal,
        Object,
        Entity,
        TopLevel,
        Application,
        Level4,
        TxPickObject,
        TxPickLevelResource,
        TxPickLevelProduct
    }
}
