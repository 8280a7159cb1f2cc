// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The kind of location an uploaded motion command creates.</summary>
    public enum TxOlpLocationType
    {
        Via,
        Weld,
        SeamStart,
        SeamMiddle,
        SeamEnd,
        SeamSingle,
        Pick,
        Place,
        ExtendedParameters
    }
}
