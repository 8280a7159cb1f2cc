// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>A timer of the cycle time report switched on or off: name, display time (s) and start time (s).</summary>
    public class TxOlpCTRTimerEventInfo : TxOlpCTREventInfo
    {
        private readonly int m_nDisplayTime;
        private readonly string m_sTimerName;
        private readonly double m_dTime;

        public TxOlpCTRTimerEventInfo(string eventName, TxOlpCTREventStatus status, object eventObject, TxRobot robot, int displayTime, string timerName, double time)
            : base(eventName, status, eventObject, robot)
        {
            m_nDisplayTime = displayTime;
            m_sTimerName = timerName ?? string.Empty;
            m_dTime = time;
        }

        public int DisplayTime
        {
            get { return m_nDisplayTime; }
        }

        public string TimerName
        {
            get { return m_sTimerName; }
        }

        public double Time
        {
            get { return m_dTime; }
        }
    }
}
