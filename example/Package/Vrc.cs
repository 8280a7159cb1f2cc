using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using TxEuOlpUtil;
using Tecnomatix.Engineering;

namespace OlpUtilExample
{
    /// <summary>
    /// The package's robot: its VRC is reached over TCP at the robot's VRC_HOST_NAME / VRC_PORT_NUMBER settings, a request
    /// a line (PUT NAME COUNT and the program's lines, LIST, GET NAME), each answer closed by a line ".".
    /// </summary>
    public class VrcRobot : COlpUtilRobot, IOlpUtilVrcTecnomatixServiceHandler
    {
        private COlpUtilTcpClient m_tcp;

        public VrcRobot(COlpUtilRobot robot) : base(robot)
        {
        }

        /// <summary>Connects to the VRC; null (the library reports why) when it can't be reached.</summary>
        public override IOlpUtilVrcTecnomatixServiceHandler InitVrcClient()
        {
            m_tcp = new COlpUtilTcpClient(App, VrcHostName, VrcPortNumber);
            return m_tcp.Connect() ? this : null;
        }

        /// <summary>The connection is valid when the VRC lists its programs.</summary>
        public override bool ValidateVrcConnection()
        {
            return GetAvailableProgramsFromVrc() != null;
        }

        public override List<TxVRCProgram> GetAvailableProgramsFromVrc()
        {
            if (InitVrcClient() == null)
                return null;
            List<TxVRCProgram> programs = new List<TxVRCProgram>();
            foreach (string sName in Request("LIST"))
                programs.Add(new TxVRCProgram { Name = sName });
            Disconnect();
            return programs;
        }

        /// <summary>Sends the request line (and lines after it); the lines of the VRC's answer.</summary>
        public List<string> Request(string sRequest, params string[] lines)
        {
            m_tcp.SendMessage("{0}\n", sRequest);
            foreach (string sLine in lines)
                m_tcp.SendMessage("{0}\n", sLine);
            string sAnswer = "\n", sPart = null;
            while (!sAnswer.EndsWith("\n.\n") && sPart != "")
                sAnswer += sPart = m_tcp.ReceiveMessage(true);
            List<string> answer = new List<string>(sAnswer.Split('\n')); // "", the lines, ".", ""
            return answer.GetRange(1, Math.Max(answer.Count - 3, 0));
        }

        public void Disconnect()
        {
            m_tcp.Disconnect();
        }

        public static void Wrap(ref COlpUtilRobotSystem robotSystem)
        {
            if (robotSystem is COlpUtilRobot && !(robotSystem is VrcRobot))
                robotSystem = new VrcRobot((COlpUtilRobot)robotSystem);
        }
    }

    /// <summary>The package's VRC downloader: the example download, its program files for the VRC.</summary>
    public class VrcDownload : CCoOlpUtilVrcDownload
    {
        public VrcDownload()
        {
            m_app = new VrcDownloadApp();
        }

        public VrcDownloadApp App
        {
            get { return (VrcDownloadApp)m_app; }
        }
    }

    public class VrcDownloadApp : ExampleDownloadApp
    {
        protected internal override bool CanDownloadToVrc(ITxObject obj)
        {
            return RobotSystem != null && RobotSystem.UseVrcSimulation;
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
            VrcRobot.Wrap(ref robotSystem);
        }

        /// <summary>Sends the program file to the VRC: the file's name (no extension) and lines.</summary>
        protected override bool SendProgramFileToVrc(IOlpUtilVrcTecnomatixServiceHandler vrcClient, string sFullProgramFilePath, StringCollection content)
        {
            string[] lines = new string[content.Count];
            content.CopyTo(lines, 0);
            ((VrcRobot)vrcClient).Request(string.Format("PUT {0} {1}", Path.GetFileNameWithoutExtension(sFullProgramFilePath), lines.Length), lines);
            return true;
        }

        /// <summary>The errors, warnings and notes of the last download (the VRC download report).</summary>
        public StringCollection Reports
        {
            get { return m_errorsWarningsAndNotes; }
        }
    }

    /// <summary>The package's VRC simulation controller.</summary>
    public class VrcSimController : CCoOlpUtilVrcSim
    {
        public VrcSimController()
        {
            m_app = new VrcSimApp();
        }

        public VrcSimApp App
        {
            get { return (VrcSimApp)m_app; }
        }
    }

    /// <summary>The package's VRC simulation layer: the library steps the robot's pose by hand (the number-pad keys).</summary>
    public class VrcSimApp : COlpUtilVrcSim
    {
        public VrcSimApp() : base(null, typeof(VrcSimApp).Assembly)
        {
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
            VrcRobot.Wrap(ref robotSystem);
        }
    }

    /// <summary>The package's VRC controller services.</summary>
    public class VrcServices : CCoOlpUtilControllerVrcServices
    {
        public VrcServices()
        {
            m_app = new VrcServicesApp();
        }

        public VrcServicesApp App
        {
            get { return (VrcServicesApp)m_app; }
        }
    }

    public class VrcServicesApp : ControllerServicesApp
    {
        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
            VrcRobot.Wrap(ref robotSystem);
        }
    }

    /// <summary>The package's upload from the VRC: the example upload.</summary>
    public class VrcUpload : CCoOlpUtilUpload
    {
        public VrcUpload()
        {
            m_app = new VrcUploadApp();
        }

        public VrcUploadApp App
        {
            get { return (VrcUploadApp)m_app; }
        }
    }

    public class VrcUploadApp : UploadApp
    {
        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
            VrcRobot.Wrap(ref robotSystem);
        }

        /// <summary>Writes the VRC's program into the folder as NAME.prg, the file the upload reads; false if the VRC has none.</summary>
        protected override bool ExportFromVrc(IOlpUtilVrcTecnomatixServiceHandler vrcClient, TxVRCProgram prog, string sTmpProgramDir, out string sMainProgramFile)
        {
            List<string> lines = ((VrcRobot)vrcClient).Request("GET " + prog.Name);
            sMainProgramFile = Path.Combine(sTmpProgramDir, prog.Name + ".prg");
            File.WriteAllLines(sMainProgramFile, lines);
            return lines.Count > 0;
        }
    }
}
