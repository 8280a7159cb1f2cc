// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Where the RCS module keeps a datum: with the robot (RCS files) or in memory only.
    /// </summary>
    public enum TxRRSStorageType
    {
        RCS,
        /// <summary>Same as RCS.</summary>
        RRS_STORAGE_TYPE_ROBOT = RCS,
        TxRRSStorageTempInRamOnly,
        /// <summary>Same as TxRRSStorageTempInRamOnly.</summary>
        TXRRS_SYSTEM_MEMORY = TxRRSStorageTempInRamOnly
    }
}
