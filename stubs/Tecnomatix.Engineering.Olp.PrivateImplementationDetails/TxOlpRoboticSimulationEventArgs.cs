// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>The event handed to the listeners of TxOlpRoboticSimulationEvents.</summary>
    public class TxOlpRoboticSimulationEventArgs : EventArgs
    {
        private readonly TxOlpCTREventInfo m_eventInfo;

        public TxOlpRoboticSimulationEventArgs(TxOlpCTREventInfo eventInfo)
        {
            m_eventInfo = eventInfo;
        }

        public TxOlpCTREventInfo EventInfo
        {
            get { return m_eventInfo; }
        }
    }
}
