using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// MOP simulation of the study's first operation with its OLP commands: the host plays the simulation engine
    /// and, when the robot waits for an input signal, the PLC that sets it.
    /// </summary>
    public static class MopSim
    {
        public static int Run(Study study, string outDir)
        {
            MopSimController controller = new MopSimController();
            TxRobotSimulationMOPServicesProvider refused = new TxRobotSimulationMOPServicesProvider(study.Robot);
            controller.Init(study.Operations[0], new TxRobotSimulationEngine(refused));
            int nPrinted = Print(refused, 0);
            if (controller.App.RobotSystem == null)
                return 1;

            // Behind the check, on a new run of the engine.
            TxRobotSimulationMOPServicesProvider services = new TxRobotSimulationMOPServicesProvider(study.Robot);
            TxRobotSimulationEngine engine = new TxRobotSimulationEngine(services);
            controller.App.InitBehindLicenceCheck(services);
            bool bEnded = engine.Run(controller, 1000);
            nPrinted = Print(services, 0);
            foreach (TxPlcSignalBase signal in study.Signals)
            {
                if (bEnded || services.HasFailed || !(signal is TxPlcToRobotSignal))
                    continue;
                Console.WriteLine("host: input signal {0} = 1", signal.Name);
                services.SendSignal(signal.Name, 1);
                bEnded = engine.Continue(controller, 1000);
                nPrinted = Print(services, nPrinted);
            }
            foreach (TxPlcSignalBase signal in study.Signals)
                Console.WriteLine("signal {0} = {1}", signal.Name, services.GetSignalValue(signal.Name));
            List<string> variables = new List<string>();
            foreach (TxRoboticViaLocationOperation location in study.Locations)
            {
                foreach (TxRoboticCommand command in location.Commands)
                {
                    Match match = Regex.Match(command.Text, @"^#\s*(SetVariable|For)\s+(\w+)", RegexOptions.IgnoreCase);
                    if (match.Success && !variables.Contains(match.Groups[2].Value))
                        variables.Add(match.Groups[2].Value);
                }
            }
            foreach (string name in variables)
                Console.WriteLine("variable {0} = {1}", name, Value(controller, name));
            Console.WriteLine("simulation {0} at {1} s", bEnded ? "ended" : services.HasFailed ? "failed" : "stopped", services.CurrentSimulationTime);
            return bEnded ? 0 : 1;
        }

        private static string Value(MopSimController controller, string sName)
        {
            try
            {
                return controller.GetSimulationVariableValueAsString(sName);
            }
            catch (TxControllerVariableDoesNotExistException)
            {
                return "(not set)";
            }
        }

        private static int Print(TxRobotSimulationEngineServicesProvider services, int nFrom)
        {
            for (int i = nFrom; i < services.Errors.Count; i++)
                Console.WriteLine(services.Errors[i]);
            return services.Errors.Count;
        }
    }
}
