using System;
using System.Collections;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>Controller services: Process Simulate inits the robot's services, then jumps, checks inverses, ...</summary>
    public static class Services
    {
        public static int Run(Study study, string outDir)
        {
            ControllerServices services = new ControllerServices();
            services.Init(study.Robot);
            TxRCSParamResults refusal = services.ValidateRCSParametersSilently(study.Robot);
            Console.WriteLine("Init: {0}: {1}", refusal.Severity, refusal.Message);
            services.GetAvailableControllerVersions(study.Robot);
            Console.WriteLine("jump without licence: {0}", services.JumpToLocation(study.Locations[0], null));

            // Behind the check: the services of a robot whose Init ran past the licence check.
            services = new ControllerServices();
            services.App.Init(study.Robot, false, true);
            TxJumpToLocationData data = services.App.JumpToLocEngine.CreateDefaultJumpToLocationData();
            for (int i = 0; i < 2 && i < study.Locations.Count; i++)
            {
                TxJumpToLocationStatus status = services.JumpToLocation(study.Locations[i], data);
                Console.WriteLine("jump to {0}: {1}, robot joints {2}", study.Locations[i].Name, status, Joints(study.Robot.CurrentPose));
            }
            foreach (TxRoboticViaLocationOperation loc in study.Locations)
            {
                TxPoseData solution;
                TxJumpToLocationStatus status = services.CheckInverse(loc, data, TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR, out solution);
                ArrayList all = services.CalculateInverseSolutions(loc, data, TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR);
                Console.WriteLine("inverse of {0}: {1}, {2} solution(s), joints {3}", loc.Name, status, all.Count, Joints(solution));
            }
            services.CreateUpdateSystemFrames();
            Console.WriteLine("system frames after create/update: {0}", study.Robot.GetAllSystemFrames().Count);
            ITxObject gun = services.GetActiveGun(study.Locations[0]), gripper = services.GetActiveGripper(study.Locations[0]);
            Console.WriteLine("active gun: {0}, active gripper: {1}", gun == null ? "none" : gun.Name, gripper == null ? "none" : gripper.Name);
            Console.WriteLine("controller versions: [{0}]", string.Join(", ", services.GetAvailableControllerVersions(study.Robot)));
            Console.WriteLine("manipulator types: [{0}]", string.Join(", ", services.GetAvailableManipulatorTypes(study.Robot)));
            services.App.SilentReport = true;
            bool bValid = services.App.ValidateStandardRCSParameters() && services.App.ValidateControllerSpecificRCSParameters();
            Console.WriteLine("RCS parameters of controller {0}: {1}", study.Robot.Controller.Name, bValid ? "valid" : "rejected");
            foreach (TxRCSParamResults result in services.App.GetAllErrorWarningNotes())
                Console.WriteLine("  {0}: {1}", result.Severity, result.Message);
            return 0;
        }

        private static string Joints(TxPoseData pose)
        {
            if (pose == null)
                return "-";
            string text = "";
            foreach (double value in pose.JointValues)
                text += string.Format(" {0:0.0}", COlpUtilMath.RadToDeg(value));
            return "[" + text.Trim() + "]";
        }
    }
}
