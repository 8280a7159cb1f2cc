// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>The state an event of the cycle time report is in.</summary>
    public enum TxOlpCTREventStatus
    {
        NONE,
        Started,
        E_STARTED,
        START_EFFECTIVE,
        TxOlpCTREventStatus_Started,
        Completed,
        E_ENDED,
        TxOlpCTREventStatus_Finished,
        Departed,
        Arrived,
        Passed,
        On,
        Off,
        TxOlpCtrProgramCTREvent_UpdateProgramCTR
    }
}
