// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Why a controller message was closed.</summary>
    public enum EnumControllerMessageCloseType
    {
        Ok,
        Close,
        USER_CLOSED
    }
}
