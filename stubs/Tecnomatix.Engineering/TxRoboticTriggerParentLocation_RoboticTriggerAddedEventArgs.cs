// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The trigger that was added (to / from the location).</summary>
    public class TxRoboticTriggerParentLocation_RoboticTriggerAddedEventArgs : EventArgs
    {
        private readonly ITxRoboticTrigger m_trigger;

        public TxRoboticTriggerParentLocation_RoboticTriggerAddedEventArgs(ITxRoboticTrigger trigger)
        {
            m_trigger = trigger;
        }

        public ITxRoboticTrigger Trigger
        {
            get { return m_trigger; }
        }
    }
}
