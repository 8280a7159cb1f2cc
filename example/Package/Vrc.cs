using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using TxEuOlpUtil;
using Tecnomatix.Engineering;

namespace OlpUtilExample
{
    /// <summary>The package's robot: its VRC is reached over TCP at the robot's VRC_HOST_NAME / VRC_PORT_NUMBER settings.</summary>
    public class VrcRobot : COlpUtilRobot, IOlpUtilVrcTecnomatixServiceHandler
    {
        private COlpUtilTcpClient m_tcp;

        public VrcRobot(COlpUtilRobot robot) : base(robot)
        {
        }

        /// <summary>Connects to the VRC; null (reported) when it can't be reached or resets the connection.</summary>
        public override IOlpUtilVrcTecnomatixServiceHandler InitVrcClient()
        {
            m_tcp = new COlpUtilTcpClient(App, VrcHostName, VrcPortNumber);
            if (!m_tcp.Connect())
                return null;
            bool bAlive = true;
            for (int i = 0; i < 20 && bAlive; i++, Thread.Sleep(50))
                bAlive = m_tcp.IsConnectionAlive;
            if (bAlive)
                return this;
            m_tcp.Disconnect();
            App.ReportError("TCP_IP_CONNECTION_FAILED_EXCEPTION", "the VRC reset the connection");
            return null;
        }

        public override bool ValidateVrcConnection()
        {
            IOlpUtilVrcTecnomatixServiceHandler client = InitVrcClient();
            if (client != null)
                client.Disconnect();
            return client != null;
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

        /// <summary>What DownloadToVrc does behind a passed licence check, the user sending the files to the VRC.</summary>
        public bool DownloadToVrcBehindLicenceCheck()
        {
            m_mainProgramFile = Path.Combine(COlpUtilMisc.CreateUniqueTempDir(), m_tunePrograms.First.Name + "." + MainProgramFileDefaultExtension);
            ExecuteDownload();
            UpdateGeneratedTabsAndFiles();
            Dictionary<string, StringCollection> files;
            using (CUiOlpUtilMultiFilesViewer view = new CUiOlpUtilMultiFilesViewer(this, "", m_generatedTabsAndFiles, EnumOlpUtilMultiFileMode.DOWNLOAD_WITH_SEND_TO_VRC))
            {
                view.VrcPostDownloadAction();
                files = view.FileNamesFileContents;
            }
            ResetReports();
            IOlpUtilVrcTecnomatixServiceHandler vrcClient = m_robotSystem.InitVrcClient();
            if (vrcClient == null)
            {
                ShowVrcDownloadReports();
                return false;
            }
            bool bRet = true;
            foreach (KeyValuePair<string, StringCollection> item in files)
            {
                if (Path.GetExtension(item.Key).ToUpperInvariant() != ".LOG")
                    bRet = SendProgramFileToVrc(vrcClient, item.Key, item.Value);
            }
            vrcClient.Disconnect();
            return bRet;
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

    /// <summary>The package's VRC simulation layer: at each time interval of the player, the VRC is reached.</summary>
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

        protected internal override void OnTimeIntervalReached()
        {
            // the VRC (always refusing here) would give the pose to StoreVrcPose; no pose protocol is written for it
            IOlpUtilVrcTecnomatixServiceHandler client = RobotSystem == null ? null : RobotSystem.InitVrcClient();
            if (client != null)
                client.Disconnect();
        }

        /// <summary>What Init(robot) does once the licence check passed.</summary>
        public void InitBehindLicenceCheck(TxRobot robot)
        {
            m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
            WrapRobotSystem(ref m_robotSystem);
            m_robotSystem.Init();
            m_bSimulationHasBeenResetSinceLastStart = true;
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
    }
}
