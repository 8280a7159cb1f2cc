using System;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>RRS simulation of the study's first operation: targets handed one by one to the RCS module stand-in, which refuses the motion.</summary>
    public static class RrsSim
    {
        public static int Run(Study study, string outDir)
        {
            RrsSimController controller = new RrsSimController();
            TxRobotSimulationRRSServicesProvider refused = new TxRobotSimulationRRSServicesProvider(study.Robot);
            controller.Init(study.Operations[0], new TxRobotSimulationEngine(refused));
            Print(refused);

            // Behind the check, on a new run of the engine.
            TxRobotSimulationRRSServicesProvider services = new TxRobotSimulationRRSServicesProvider(study.Robot);
            controller.App.InitBehindLicenceCheck(services);
            bool bEnded = new TxRobotSimulationEngine(services).Run(controller, 1000);
            Print(services);
            Console.WriteLine("last target {0}, robot joints {1}", services.GetCurrentTargetId(), Joints(study.Robot));
            Console.WriteLine("simulation {0}", bEnded ? "ended" : services.HasFailed ? "failed" : "stopped");

            // Once more through a multi-arm controller: the engine selects the arm its following calls are for.
            MultiArmRrsSimController multiArm = new MultiArmRrsSimController();
            multiArm.Init(study.Operations[0], new TxRobotSimulationEngine(new TxRobotSimulationRRSServicesProvider(study.Robot)));
            services = new TxRobotSimulationRRSServicesProvider(study.Robot);
            multiArm.App.InitBehindLicenceCheck(services);
            multiArm.SelectActiveArm(study.Robot);
            bool bArmEnded = new TxRobotSimulationEngine(services).Run(multiArm, 1000);
            Console.WriteLine("multi-arm controller, active arm {0}: simulation {1}, last target {2}", study.Robot.Name, bArmEnded ? "ended" : "failed", services.GetCurrentTargetId());
            return 0;
        }

        public static void Print(TxRobotSimulationEngineServicesProvider services)
        {
            foreach (string message in services.Errors)
                Console.WriteLine(message);
        }

        public static string Joints(TxRobot robot)
        {
            string text = "";
            foreach (object value in robot.CurrentPose.JointValues)
                text += string.Format("{0:0.0} ", Convert.ToDouble(value) * 180.0 / Math.PI);
            return text.Trim();
        }
    }
}
