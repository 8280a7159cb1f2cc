// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>Hands out the per-robot debugging services: controller messages, break points, simulation controller.</summary>
    public class TxDebugServicesManager
    {
        private static readonly TxDebugServicesManager s_instance = new TxDebugServicesManager();

        private readonly Dictionary<TxRobot, TxControllerMessagesServiceForController> m_messageServices =
            new Dictionary<TxRobot, TxControllerMessagesServiceForController>();
        private readonly Dictionary<TxRobot, TxBreakPointsService> m_breakPointsServices =
            new Dictionary<TxRobot, TxBreakPointsService>();
        private readonly Dictionary<TxRobot, TxRobotSimulationControllerFacadeService> m_simulationControllerServices =
            new Dictionary<TxRobot, TxRobotSimulationControllerFacadeService>();

        private TxDebugServicesManager()
        {
        }

        public static TxDebugServicesManager Instance
        {
            get { return s_instance; }
        }

        public ITxControllerMessagesServiceForController GetControllerMessagesServiceForController(TxRobot robot)
        {
            TxControllerMessagesServiceForController service;
            if (!m_messageServices.TryGetValue(robot, out service))
            {
                service = new TxControllerMessagesServiceForController();
                m_messageServices.Add(robot, service);
            }
            return service;
        }

        public TxBreakPointsService GetBreakPointsService(TxRobot robot)
        {
            TxBreakPointsService service;
            if (!m_breakPointsServices.TryGetValue(robot, out service))
            {
                service = new TxBreakPointsService();
                m_breakPointsServices.Add(robot, service);
            }
            return service;
        }

        public TxRobotSimulationControllerFacadeService GetSimulationControllerService(TxRobot robot)
        {
            TxRobotSimulationControllerFacadeService service;
            if (!m_simulationControllerServices.TryGetValue(robot, out service))
            {
                service = new TxRobotSimulationControllerFacadeService();
                m_simulationControllerServices.Add(robot, service);
            }
            return service;
        }
    }
}
