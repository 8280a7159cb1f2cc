using System;
using System.Collections.Generic;
using System.IO;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// The robot's virtual robot controller (a stand-in on a port of this machine, the robot's VRC_PORT_NUMBER setting
    /// pointing at it), which always refuses: download to it, its services, a simulation with it, upload from it.
    /// </summary>
    public static class Vrc
    {
        public static int Run(Study study, string outDir)
        {
            // the user's program template, kept in <robot>\Templates\Programs
            string templates = Path.Combine(study.Robot.ComputePathName(), "Templates", "Programs");
            Directory.CreateDirectory(templates);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Programs", "default.tolp"), Path.Combine(templates, "default.tolp"), true);
            using (TxVRCServer vrc = new TxVRCServer())
            {
                study.Robot.IsVRC = true;
                study.Robot.SetParameter(new TxRoboticIntParam("VRC_PORT_NUMBER", vrc.Port));
                TxObjectList paths = new TxObjectList { study.Program != null ? (ITxObject)study.Program : study.Operations[0] };

                VrcDownload download = new VrcDownload();
                Console.WriteLine("CanDownloadToVrc: {0}", download.CanDownloadToVrc(paths[0]));
                Console.WriteLine("DownloadToVrc: {0}", download.DownloadToVrc(paths));
                Console.WriteLine("behind the check, sent: {0}", download.App.DownloadToVrcBehindLicenceCheck());
                Print(download.App.Reports);

                VrcServices services = new VrcServices();
                Console.WriteLine("CheckConnection:");
                Print(services.CheckConnection(study.Robot));
                services.App.Init(study.Robot, false, true);
                services.App.SilentReport = true;
                Console.WriteLine("behind the check, VRC connection valid: {0}", services.App.RobotSystem.ValidateVrcConnection());
                Print(services.App.GetAllErrorWarningNotes());

                VrcSimController refused = new VrcSimController();
                double msStep;
                double[] pose;
                refused.Init(study.Robot);
                Console.WriteLine("simulation Init refused, next position: {0}", refused.GetNextRobotPosition(out msStep, out pose));
                VrcSimController sim = new VrcSimController();
                sim.App.InitBehindLicenceCheck(study.Robot);
                TxRobotSimulationRRSServicesProvider engine = new TxRobotSimulationRRSServicesProvider(study.Robot);
                sim.Init(study.Operations[0], new TxRobotSimulationEngine(engine));
                sim.Start();
                TxApplication.ActiveDocument.SimulationPlayer.Step();
                RrsSim.Print(engine);
                Console.WriteLine("behind the check, next position: {0}, the robot's own pose {1} (none from the VRC)",
                    sim.GetNextRobotPosition(out msStep, out pose), string.Join(" ", Array.ConvertAll(pose, v => v.ToString("0.000"))));
                sim.Clear();

                VrcUpload upload = new VrcUpload();
                Console.WriteLine("upload Init: {0}", upload.Init(study.Robot));
                upload.App.InitBehindLicenceCheck(study.Robot);
                foreach (ITxObject created in upload.UploadFromVrc(new List<ITxVRCProgramOrProcedure> { new TxVRCProgram { Name = paths[0].Name } }))
                    Console.WriteLine("behind the check, uploaded from the VRC: {0}", created == null ? "nothing" : created.Name);
                Print(upload.App.Reports);
            }
            for (int i = 0; i < 20; i++) // the host pictures the report shown
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return 0;
        }

        private static void Print(System.Collections.Specialized.StringCollection reports)
        {
            foreach (string report in reports)
                Console.WriteLine("  " + report);
        }

        private static void Print(List<TxRCSParamResults> results)
        {
            foreach (TxRCSParamResults result in results ?? new List<TxRCSParamResults>())
                Console.WriteLine("  {0}: {1}", result.Severity, result.Message);
        }
    }
}
