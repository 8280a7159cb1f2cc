// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public delegate void TxSimulationPlayer_TimeIntervalReachedEventHandler(object sender, TxSimulationPlayer_TimeIntervalReachedEventArgs args);
}
