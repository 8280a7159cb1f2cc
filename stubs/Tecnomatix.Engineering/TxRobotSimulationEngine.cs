// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The simulation engine of one robot: hands its services provider to the controller and runs the controller,
    /// calling it back for what it registered (location reached, device poses, signals, time).
    /// </summary>
    public class TxRobotSimulationEngine
    {
        private readonly TxRobotSimulationEngineServicesProvider m_servicesProvider;

        public TxRobotSimulationEngine(TxRobotSimulationEngineServicesProvider servicesProvider)
        {
            m_servicesProvider = servicesProvider;
        }

        public TxRobotSimulationEngineServicesProvider GetSimulationServicesProvider()
        {
            return m_servicesProvider;
        }

        /// <summary>
        /// Starts the controller and dispatches its notifications until the simulation ends, fails or nothing is
        /// left to wait for (at most maxSteps callbacks). Returns true when the simulation ended.
        /// </summary>
        public bool Run(ITxRobotSimulationController controller, int maxSteps)
        {
            controller.Start();
            return Continue(controller, maxSteps);
        }

        /// <summary>
        /// Goes on dispatching the controller's notifications after Run stopped with nothing left to wait for
        /// (e.g. once the host changed a signal the controller waits for). Returns true when the simulation ended.
        /// </summary>
        public bool Continue(ITxRobotSimulationController controller, int maxSteps)
        {
            for (int i = 0; i < maxSteps && !m_servicesProvider.HasEnded && !m_servicesProvider.HasFailed; i++)
            {
                if (!m_servicesProvider.DispatchNext(controller))
                {
                    break;
                }
            }
            return m_servicesProvider.HasEnded;
        }
    }
}
