// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The simulation player: time step, modes, and the events of a running simulation.</summary>
    public class TxSimulationPlayer
    {
        private double m_dTimeInterval = 0.1;
        private double m_dCurrentTime;
        private bool m_bRefreshMode = true;
        private bool m_bAutoTeach;
        private bool m_bIsLineSimulation;
        private bool m_bPlaying;

        /// <summary>Fired each time the simulation time advances by TimeInterval.</summary>
        public event TxSimulationPlayer_TimeIntervalReachedEventHandler TimeIntervalReached;

        /// <summary>Fired when the simulation is reset.</summary>
        public event TxSimulationPlayer_SimulationClearedEventHandler SimulationCleared;

        /// <summary>The simulation time step, in seconds.</summary>
        public double TimeInterval
        {
            get { return m_dTimeInterval; }
            set { m_dTimeInterval = value; }
        }

        /// <summary>The simulation time, in seconds.</summary>
        public double CurrentTime
        {
            get { return m_dCurrentTime; }
        }

        /// <summary>Whether the viewers are refreshed while simulating.</summary>
        public bool RefreshMode
        {
            get { return m_bRefreshMode; }
            set { m_bRefreshMode = value; }
        }

        /// <summary>Whether reached locations are taught while simulating.</summary>
        public bool AutoTeach
        {
            get { return m_bAutoTeach; }
            set { m_bAutoTeach = value; }
        }

        /// <summary>Whether the simulation is a line (PLC) simulation.</summary>
        public bool IsLineSimulation
        {
            get { return m_bIsLineSimulation; }
            set { m_bIsLineSimulation = value; }
        }

        /// <summary>True when the simulation stands at its start (time zero).</summary>
        public bool IsSimulationReset()
        {
            return m_dCurrentTime == 0.0 && !m_bPlaying;
        }

        public void Play()
        {
            m_bPlaying = true;
        }

        public void Pause()
        {
            m_bPlaying = false;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        /// <summary>Brings the simulation back to its start.</summary>
        public void Rewind()
        {
            m_bPlaying = false;
            m_dCurrentTime = 0.0;
            if (SimulationCleared != null)
            {
                SimulationCleared(this, new TxSimulationPlayer_SimulationClearedEventArgs());
            }
        }
    }
}
