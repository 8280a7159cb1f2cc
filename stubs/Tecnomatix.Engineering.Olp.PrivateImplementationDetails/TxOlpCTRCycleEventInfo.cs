// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>The robot's cycle switched on (started) or off (ended) for the cycle time report.</summary>
    public class TxOlpCTRCycleEventInfo : TxOlpCTREventInfo
    {
        public TxOlpCTRCycleEventInfo(TxOlpCTREventStatus status, TxRobot robot)
            : base("Cycle", status, null, robot)
        {
        }
    }
}
