using System.Collections.Specialized;
using System.Globalization;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The package's downloader, which Process Simulate creates for the robot's controller.</summary>
    [TxRoboticProgramDownloader("Default")]
    public class ExampleDownload : CCoOlpUtilDownload
    {
        public ExampleDownload()
        {
            m_app = new ExampleDownloadApp();
        }

        public ExampleDownloadApp App
        {
            get { return (ExampleDownloadApp)m_app; }
        }
    }

    /// <summary>One program file through the active program template: per location a MOVE line, then its OLP commands.</summary>
    public class ExampleDownloadApp : COlpUtilDownload
    {
        private readonly StringCollection m_body = new StringCollection();

        public ExampleDownloadApp() : base(EnumOlpUtilSimulationEngine.MOP)
        {
        }

        /// <summary>What OpenForm does behind a passed licence check, once the user picked the file in the save dialog.</summary>
        public void DownloadTo(string sFile)
        {
            m_mainProgramFile = sFile;
            ExecuteDownload();
        }

        protected override string MainProgramFileFilter
        {
            get { return "Example programs (*.prg)|*.prg"; }
        }

        protected override string MainProgramFileDefaultExtension
        {
            get { return "prg"; }
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        protected override void DownloadPathInformation(COlpUtilRoboticOperation op)
        {
            m_body.Add("; operation " + op.Name);
        }

        protected override void DownloadLocationInformation(COlpUtilLocation loc)
        {
            TxVector p = loc.AbsoluteLocation.Translation, r = COlpUtilMath.RadToDeg(loc.AbsoluteLocation.RotationRPY_XYZ);
            m_body.Add(string.Format(CultureInfo.InvariantCulture, "MOVE {0} {1:0.###} {2:0.###} {3:0.###} {4:0.###} {5:0.###} {6:0.###}",
                                     loc.Name, p.X, p.Y, p.Z, r.X, r.Y, r.Z));
            foreach (COlpUtilRoboticCommand command in loc.RoboticCommands)
                m_body.AddRange(command.DownloadRepresentation);
        }

        protected override bool WriteProgramFilesToDisk()
        {
            COlpUtilProgramTemplate template = GetActiveProgramTemplate(0, MainProgramFileDefaultExtension, "default.tolp");
            if (template != null)
                template.WriteTag(COlpUtilProgramTemplate.C_STR_TAG_PROG_MAIN_BODY, m_body);
            m_body.Clear();
            if (template == null)
                return false;
            m_generatedTabsAndFiles.Add(new CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile(MainProgramBaseName, MainProgramFileName, true));
            return template.WriteProgramToDisk(MainProgramFileName);
        }
    }
}
