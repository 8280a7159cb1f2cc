using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// Downloads the study's program (else its first operation) into OUT/NAME.prg through the template the user keeps:
    /// the user selects it in the program templates selector and merges it with the program's paths first.
    /// </summary>
    public static class Download
    {
        private const string C_STR_SELECTED_TEMPLATE = "cases.tolp";

        public static int Run(Study study, string outDir)
        {
            if (study.Robot != null)
                CopyTemplates(study.Robot);
            ITxObject program = study.Program != null ? (ITxObject)study.Program : study.Operations[0];
            ExampleDownload download = new ExampleDownload();
            try
            {
                Console.WriteLine("Download({0}): the licence check", program.Name);
                download.Download(new TxObjectList { program });
                SelectAndMergeTemplate(download.App);
                string file = Path.Combine(outDir, program.Name + ".prg");
                Console.WriteLine("behind the check: download to {0}", file);
                download.App.DownloadTo(file);
            }
            catch (Exception e)
            {
                Console.WriteLine("failed: {0}", e);
                return 1;
            }
            Host.WaitForFormsClosed();
            foreach (string written in Directory.GetFiles(outDir))
            {
                if (written.EndsWith(".png"))
                    continue;
                Console.WriteLine("---- {0}", written);
                Console.WriteLine(File.ReadAllText(written));
            }
            return 0;
        }

        /// <summary>The user's program templates (example/Templates/Programs), kept in &lt;robot&gt;\Templates\Programs.</summary>
        public static void CopyTemplates(TxRobot robot)
        {
            string templates = Path.Combine(robot.ComputePathName(), "Templates", "Programs");
            Directory.CreateDirectory(templates);
            foreach (string template in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Programs")))
                File.Copy(template, Path.Combine(templates, Path.GetFileName(template)), true);
        }

        /// <summary>
        /// The robot's program template chosen in the selector (OK); the merger opened on it links its first case
        /// to the first path (OK) and writes the merged template.
        /// </summary>
        public static void SelectAndMergeTemplate(ExampleDownloadApp app)
        {
            CUiOlpUtilProgramTemplatesSelector.tOlpUtilTemplateInfo[] info = CUiOlpUtilProgramTemplatesSelector.tOlpUtilTemplateInfo.InitNewArray(1);
            info[0].Name = "Template";
            info[0].RegexFilter = new Regex(@"\.tolp$");
            CUiOlpUtilProgramTemplatesSelector selector = new CUiOlpUtilProgramTemplatesSelector(app, info);
            Dialogs.Ok(selector, delegate { Dialogs.Get<CCtrlOlpUtilFileSelector>(selector, "m_ctrlFirstAsciiTemplate").SelectedFilename = C_STR_SELECTED_TEMPLATE; });
            string template = app.RobotSystem.GetAsciiProgramTemplateName(0);
            Console.WriteLine("program template selected: {0}", template);

            // the merger shows itself as it is created: the user loads the template, links its first case to the first path, OK
            ExampleTemplateMerger merged;
            using (Host.WhenShown<ExampleTemplateMerger>(merger => Dialogs.Press(merger, delegate
                {
                    Dialogs.Get<ComboBox>(merger, "m_cbxTemplateFiles").Text = template;
                    Dialogs.Get<Button>(merger, "m_btnLoad").PerformClick();
                    Dialogs.Get<ListBox>(merger, "m_lbxCases").SelectedIndex = 0;
                    Dialogs.Get<ListBox>(merger, "m_lbxPaths").SelectedIndex = 0;
                    Dialogs.Get<Button>(merger, "m_btnLink").PerformClick();
                }, "m_btnOK")))
                merged = new ExampleTemplateMerger(app);
            foreach (COlpUtilRoboticOperation linked in merged.SubstitutionInfo.RoboticOpLinked)
                Console.WriteLine("path linked: {0}", linked.Name);
            Console.WriteLine("merged template:{0}{1}", Environment.NewLine, File.ReadAllText(merged.SubstitutionInfo.TemplateFile));
            merged.DeleteTemporaryFiles();
        }
    }
}
