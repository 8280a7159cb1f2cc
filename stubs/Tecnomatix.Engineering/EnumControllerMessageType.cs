// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    public enum EnumControllerMessageType
    {
        LOWEST,
        INFORMATION,
        MSG_NOTIFY,
        MSG_STATUS,
        MSG_WAIT,
        MGS_QUIT,
        VALUE_SELECT,
        VALUE_SELECT_DOUBLE
    }
}
