// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The trace the RCS module writes to its debug file.
    /// </summary>
    public enum TxRRSDebugOption
    {
        Off,
        /// <summary>Same as Off.</summary>
        TXRRS_NONE_TRACE_OPTION = Off
    }
}
