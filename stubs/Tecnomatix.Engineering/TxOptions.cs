// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The application options the library reads.</summary>
    public class TxOptions
    {
        private readonly TxMotionOptions m_motion = new TxMotionOptions();
        private readonly TxSimulationOptions m_simulation = new TxSimulationOptions();
        private readonly TxUnitsOptions m_units = new TxUnitsOptions();

        public TxMotionOptions Motion
        {
            get { return m_motion; }
        }

        public TxSimulationOptions Simulation
        {
            get { return m_simulation; }
        }

        public TxUnitsOptions Units
        {
            get { return m_units; }
        }
    }
}
