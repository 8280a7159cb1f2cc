// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>The host's collector of the robot simulation's events: each notified event is handed to the listeners.</summary>
    public static class TxOlpRoboticSimulationEvents
    {
        public static event EventHandler<TxOlpRoboticSimulationEventArgs> SimulationEventNotified;

        public static void NotifySimulationEvent(TxOlpCTREventInfo eventInfo)
        {
            EventHandler<TxOlpRoboticSimulationEventArgs> handler = SimulationEventNotified;
            if (handler != null)
            {
                handler(null, new TxOlpRoboticSimulationEventArgs(eventInfo));
            }
        }
    }
}
