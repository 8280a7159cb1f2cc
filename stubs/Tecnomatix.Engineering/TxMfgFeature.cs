// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    public class TxMfgFeature
    {
    }
}
