// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>An event of the robot simulation for the cycle time report: its name, state, robot and the objects it is about.</summary>
    public class TxOlpCTREventInfo
    {
        private string m_sEventName;
        private TxOlpCTREventStatus m_status;
        private object m_eventObject1;
        private object m_eventObject2;
        private object m_eventObject3;
        private TxRobot m_robot;

        public TxOlpCTREventInfo(string eventName, TxOlpCTREventStatus status, object eventObject1, TxRobot robot)
            : this(eventName, status, eventObject1, robot, null, null)
        {
        }

        public TxOlpCTREventInfo(string eventName, TxOlpCTREventStatus status, object eventObject1, TxRobot robot, object eventObject2)
            : this(eventName, status, eventObject1, robot, eventObject2, null)
        {
        }

        public TxOlpCTREventInfo(string eventName, TxOlpCTREventStatus status, object eventObject1, TxRobot robot, object eventObject2, object eventObject3)
        {
            m_sEventName = eventName ?? string.Empty;
            m_status = status;
            m_eventObject1 = eventObject1;
            m_robot = robot;
            m_eventObject2 = eventObject2;
            m_eventObject3 = eventObject3;
        }

        public TxOlpCTREventInfo(TxOlpCTRInternalEvent internalEvent, TxOlpCTREventStatus status, object eventObject1, TxRobot robot)
            : this(internalEvent.ToString(), status, eventObject1, robot, null, null)
        {
        }

        public TxOlpCTREventInfo(TxOlpCTRInternalEvent internalEvent, TxOlpCTREventStatus status, object eventObject1, TxRobot robot, object eventObject2)
            : this(internalEvent.ToString(), status, eventObject1, robot, eventObject2, null)
        {
        }

        public TxOlpCTREventInfo(TxOlpCTRInternalEvent internalEvent, TxOlpCTREventStatus status, object eventObject1, TxRobot robot, object eventObject2, object eventObject3)
            : this(internalEvent.ToString(), status, eventObject1, robot, eventObject2, eventObject3)
        {
        }

        public string EventName
        {
            get { return m_sEventName; }
        }

        public TxOlpCTREventStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public object EventObject1
        {
            get { return m_eventObject1; }
        }

        public object EventObject2
        {
            get { return m_eventObject2; }
        }

        public object EventObject3
        {
            get { return m_eventObject3; }
        }

        public TxRobot Robot
        {
            get { return m_robot; }
            set { m_robot = value; }
        }
    }
}
