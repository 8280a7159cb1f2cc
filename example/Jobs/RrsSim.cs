using System;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// RRS simulation of the study's first operation, through a single-arm and a multi-arm controller: the targets
    /// handed one by one to the RCS module stand-in, which moves the robot to each of them.
    /// </summary>
    public static class RrsSim
    {
        public static int Run(Study study, string outDir)
        {
            RrsSimController controller = new RrsSimController();
            TxRobotSimulationRRSServicesProvider refused = new TxRobotSimulationRRSServicesProvider(study.Robot);
            controller.Init(study.Operations[0], new TxRobotSimulationEngine(refused));
            Print(refused);
            if (controller.App.RobotSystem == null)
                return 1;

            // Behind the check, on a new run of the engine.
            TxRobotSimulationRRSServicesProvider services = new TxRobotSimulationRRSServicesProvider(study.Robot);
            controller.App.InitBehindLicenceCheck(services);
            bool bEnded = new TxRobotSimulationEngine(services).Run(controller, 1000);
            Print(services);

            // Once more through a multi-arm controller: the engine selects the arm its following calls are for.
            MultiArmRrsSimController multiArm = new MultiArmRrsSimController();
            multiArm.Init(study.Operations[0], new TxRobotSimulationEngine(new TxRobotSimulationRRSServicesProvider(study.Robot)));
            services = new TxRobotSimulationRRSServicesProvider(study.Robot);
            multiArm.App.InitBehindLicenceCheck(services);
            bool bArmEnded = new TxRobotSimulationEngine(services).Run(multiArm, 1000);
            Console.WriteLine("multi-arm controller: {0}", services.Errors[services.Errors.Count - 1]);
            return bEnded && bArmEnded ? 0 : 1;
        }

        public static void Print(TxRobotSimulationEngineServicesProvider services)
        {
            foreach (string message in services.Errors)
                Console.WriteLine(message);
        }
    }
}
