// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The trigger that was removed (to / from the location).</summary>
    public class TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventArgs : EventArgs
    {
        private readonly ITxRoboticTrigger m_trigger;

        public TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventArgs(ITxRoboticTrigger trigger)
        {
            m_trigger = trigger;
        }

        public ITxRoboticTrigger Trigger
        {
            get { return m_trigger; }
        }
    }
}
