// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>The image a notification bar shows beside its text.</summary>
    public enum TxNotificationBarImageType
    {
        Warning
    }
}
