using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// The robot's virtual robot controller (a stand-in on this machine at the port of the robot's VRC_PORT_NUMBER
    /// setting, reached at its VRC_HOST_NAME): download to it, its services, a simulation stepped by hand from the
    /// robot's pose at the study's first location, upload of its programs back into the study.
    /// </summary>
    public static class Vrc
    {
        /// <summary>The X keysym of the number pad's 1 key.</summary>
        public const int C_X11_KEYSYM_KP_1 = 0xFFB1;

        public static int Run(Study study, string outDir)
        {
            Download.CopyTemplates(study);
            study.Robot.IsVRC = true;
            TxObjectList paths = new TxObjectList { study.Program != null ? (ITxObject)study.Program : study.Operations[0] };
            VrcDownload download = new VrcDownload();
            Console.WriteLine("CanDownloadToVrc: {0}", download.CanDownloadToVrc(paths[0]));
            COlpUtilRobotSystem robot = download.App.RobotSystem;
            Console.WriteLine("VRC at {0} port {1}", robot.VrcHostName, robot.VrcPortNumber);
            using (new TxVRCServer(robot.VrcPortNumber))
            {
                Console.WriteLine("DownloadToVrc: {0}", download.DownloadToVrc(paths));
                // the user presses "Send to VRC" of the download results once they are shown (before the host closes them)
                using (Host.WhenShown<CUiOlpUtilMultiFilesViewer>(view => { Host.Picture(view); Dialogs.Get<Button>(view, "m_btnSendToVrc").PerformClick(); }))
                    Console.WriteLine("behind the check, sent: {0}", download.App.DownloadToVrcLicensed());
                Print(download.App.Reports);

                Console.WriteLine("CheckConnection:");
                Print(new VrcServices().CheckConnection(study.Robot));
                VrcServices services = new VrcServices();
                services.App.Init(study.Robot, false, true);
                services.App.SilentReport = true;
                Console.WriteLine("behind the check, VRC connection valid: {0}", services.App.RobotSystem.ValidateVrcConnection());
                Print(services.App.GetAllErrorWarningNotes());
                List<TxVRCProgram> programs = services.App.RobotSystem.GetAvailableProgramsFromVrc() ?? new List<TxVRCProgram>();
                Console.WriteLine("programs of the VRC: [{0}]", string.Join(", ", programs.ConvertAll(p => p.Name)));

                VrcSimController refused = new VrcSimController();
                double msStep;
                double[] pose;
                refused.Init(study.Robot);
                Console.WriteLine("simulation Init refused, next position: {0}", refused.GetNextRobotPosition(out msStep, out pose));
                Console.WriteLine("jump to {0}: {1}", study.Locations[0].Name,
                    services.JumpToLocation(study.Locations[0], services.App.JumpToLocEngine.CreateDefaultJumpToLocationData()));
                VrcSimController sim = new VrcSimController();
                sim.App.InitLicensed(study.Robot);
                sim.Init(study.Operations[0], new TxRobotSimulationEngine(new TxRobotSimulationRRSServicesProvider(study.Robot)));
                sim.Start();
                Console.WriteLine("behind the check, next position: {0}, pose {1}", sim.GetNextRobotPosition(out msStep, out pose), Joints(pose));
                PressKey(C_X11_KEYSYM_KP_1, true);
                Console.WriteLine("number pad 1 held, next position: {0}, pose {1}", sim.GetNextRobotPosition(out msStep, out pose), Joints(pose));
                PressKey(C_X11_KEYSYM_KP_1, false);
                sim.Clear();

                VrcUpload upload = new VrcUpload();
                Console.WriteLine("upload Init: {0}", upload.Init(study.Robot));
                upload.App.InitLicensed(study.Robot);
                foreach (ITxObject created in upload.UploadFromVrc(programs.ConvertAll(p => (ITxVRCProgramOrProcedure)p)))
                    Console.WriteLine("behind the check, uploaded from the VRC: {0}", created == null ? "nothing" : created.Name);
                Print(upload.App.Reports);
                Upload.Print(upload.App.RootUploadCompoundOperation);
            }
            Host.WaitForFormsClosed(); // the host pictures the reports shown
            return 0;
        }

        /// <summary>The user presses (or lets go of) the key of the X keysym, on the X display the forms show on.</summary>
        public static void PressKey(int iKeysym, bool bDown)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XTestFakeKeyEvent(display, XKeysymToKeycode(display, (IntPtr)iKeysym), bDown, UIntPtr.Zero);
            XCloseDisplay(display);
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr displayName);

        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool bIsPress, UIntPtr delay);

        private static string Joints(double[] pose)
        {
            return pose == null ? "-" : string.Join(" ", Array.ConvertAll(pose, v => v.ToString("0.0000")));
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
