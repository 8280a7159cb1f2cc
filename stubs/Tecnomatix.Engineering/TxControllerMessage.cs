// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A controller message shown in the robot program viewer. Its timers run on the simulation player's time;
    /// its observed signals fire SignalObserved when they reach the awaited value. The user answers it through
    /// CloseByUser (and, for the derived kinds, Select / SelectValue).
    /// </summary>
    public class TxControllerMessage : ITxControllerMessageBase
    {
        private class Timer
        {
            public string Name;
            public string Group;
            public double EndTime;
        }

        private class Observation
        {
            public TxPlcSignalBase Signal;
            public bool OnActive;
            public string Group;
        }

        private static int s_nNextId = 1;

        private readonly int m_nId;
        private readonly TxControllerMessageBaseCreationData m_data;
        private string m_sMessageText;
        private bool m_bClosed;
        private readonly List<Timer> m_timers = new List<Timer>();
        private readonly List<Observation> m_observations = new List<Observation>();

        public TxControllerMessage(TxControllerMessageBaseCreationData data)
        {
            m_nId = s_nNextId++;
            m_data = data;
            m_sMessageText = data.MessageText;
        }

        public event TxControllerMessageBase_ClosedEventHandler Closed;

        public event TxControllerMessageBase_ClosedByUserEventHandler ClosedByUser;

        public event TxControllerMessageBase_TimerExpiredEventHandler TimerExpired;

        public event TxControllerMessageBase_SignalObservedEventHandler SignalObserved;

        public int Id
        {
            get { return m_nId; }
        }

        public int MessageNum
        {
            get { return m_data.MessageNum; }
        }

        public string MessageText
        {
            get { return m_sMessageText; }
        }

        public string MessageTitle
        {
            get { return m_data.MessageTitle; }
        }

        public EnumControllerMessageType MessageType
        {
            get { return m_data.MessageType; }
        }

        public string RobotName
        {
            get { return m_data.RobotName; }
        }

        public string ModuleName
        {
            get { return m_data.ModuleName; }
        }

        public bool IsClosed
        {
            get { return m_bClosed; }
        }

        public void Close(EnumControllerMessageCloseType closeType)
        {
            if (m_bClosed)
            {
                return;
            }
            m_bClosed = true;
            AbortAllTimersOfGroup(null);
            AbortAllSignalObservationsOfGroup(null);
            if (Closed != null)
            {
                Closed(this, new TxControllerMessageBase_ClosedEventArgs(m_nId));
            }
        }

        /// <summary>The user closes the message.</summary>
        public void CloseByUser()
        {
            if (m_bClosed)
            {
                return;
            }
            if (ClosedByUser != null)
            {
                ClosedByUser(this, new TxControllerMessageBase_ClosedByUserEventArgs(m_nId));
            }
            Close(EnumControllerMessageCloseType.USER_CLOSED);
        }

        public void Update(TxControllerMessageBaseUpdateData data)
        {
            m_sMessageText = data.MessageText;
        }

        public void StartTimer(double seconds, string timerName, string groupName)
        {
            TxSimulationPlayer player = TxApplication.ActiveDocument.SimulationPlayer;
            if (m_timers.Count == 0)
            {
                player.TimeIntervalReached += OnTimeIntervalReached;
            }
            m_timers.Add(new Timer { Name = timerName, Group = groupName, EndTime = player.CurrentTime + seconds });
        }

        public void AbortAllTimersOfGroup(string groupName)
        {
            m_timers.RemoveAll(t => groupName == null || t.Group == groupName);
            if (m_timers.Count == 0)
            {
                TxApplication.ActiveDocument.SimulationPlayer.TimeIntervalReached -= OnTimeIntervalReached;
            }
        }

        public void ObserveSignal(TxPlcSignalBase signal, bool onActive, string groupName)
        {
            m_observations.Add(new Observation { Signal = signal, OnActive = onActive, Group = groupName });
            signal.ValueChanged += OnSignalValueChanged;
        }

        public void AbortAllSignalObservationsOfGroup(string groupName)
        {
            foreach (Observation observation in m_observations.FindAll(o => groupName == null || o.Group == groupName))
            {
                observation.Signal.ValueChanged -= OnSignalValueChanged;
                m_observations.Remove(observation);
            }
        }

        private void OnTimeIntervalReached(object sender, TxSimulationPlayer_TimeIntervalReachedEventArgs args)
        {
            double now = ((TxSimulationPlayer)sender).CurrentTime;
            foreach (Timer timer in m_timers.FindAll(t => t.EndTime <= now + 1e-9))
            {
                m_timers.Remove(timer);
                if (TimerExpired != null)
                {
                    TimerExpired(this, new TxControllerMessageBase_TimerExpiredEventArgs(m_nId, timer.Name));
                }
            }
            if (m_timers.Count == 0)
            {
                ((TxSimulationPlayer)sender).TimeIntervalReached -= OnTimeIntervalReached;
            }
        }

        private void OnSignalValueChanged(object sender, TxPlcSignal_ValueChangedEventArgs args)
        {
            TxPlcSignalBase signal = sender as TxPlcSignalBase;
            Observation observation = m_observations.Find(o => o.Signal == signal);
            if (observation != null && signal.Value.BooleanValue == observation.OnActive && SignalObserved != null)
            {
                SignalObserved(this, new TxControllerMessageBase_SignalObservedEventArgs(m_nId, signal));
            }
        }
    }
}
