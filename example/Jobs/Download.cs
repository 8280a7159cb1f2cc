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
    /// the user selects it in the program templates selector and merges it with the program's paths first. The study's
    /// own template (a `file NAME.tolp` line) is the one the user keeps and picks, else cases.tolp.
    /// </summary>
    public static class Download
    {
        private const string C_STR_SELECTED_TEMPLATE = "cases.tolp";

        public static int Run(Study study, string outDir)
        {
            string template = study.Robot != null ? CopyTemplates(study) : C_STR_SELECTED_TEMPLATE;
            ITxObject program = study.Program != null ? (ITxObject)study.Program : study.Operations[0];
            ExampleDownload download = new ExampleDownload();
            try
            {
                Console.WriteLine("Download({0}): the licence check", program.Name);
                download.Download(new TxObjectList { program });
                SelectAndMergeTemplate(download.App, template);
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

        /// <summary>
        /// The user's program templates (example/Templates/Programs, then the study's `file NAME.tolp` over them), kept
        /// in &lt;robot&gt;\Templates\Programs; answers the name of the one the user picks (the study's, else cases.tolp).
        /// </summary>
        public static string CopyTemplates(Study study)
        {
            string templates = Path.Combine(study.Robot.ComputePathName(), "Templates", "Programs");
            Directory.CreateDirectory(templates);
            foreach (string template in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Programs")))
                File.Copy(template, Path.Combine(templates, Path.GetFileName(template)), true);
            string own = study.Files.Find(file => file.EndsWith(".tolp"));
            if (own == null)
                return C_STR_SELECTED_TEMPLATE;
            if (File.Exists(own))
                File.Copy(own, Path.Combine(templates, Path.GetFileName(own)), true);
            return Path.GetFileName(own);
        }

        /// <summary>
        /// The user's program template chosen in the selector (OK); the merger opened on it links its first case
        /// to the first path (OK) and writes the merged template. A template that the merger doesn't list is left unlinked (OK).
        /// </summary>
        public static void SelectAndMergeTemplate(ExampleDownloadApp app, string sTemplate)
        {
            CUiOlpUtilProgramTemplatesSelector.tOlpUtilTemplateInfo[] info = CUiOlpUtilProgramTemplatesSelector.tOlpUtilTemplateInfo.InitNewArray(1);
            info[0].Name = "Template";
            info[0].RegexFilter = new Regex(@"\.tolp$");
            CUiOlpUtilProgramTemplatesSelector selector = new CUiOlpUtilProgramTemplatesSelector(app, info);
            Dialogs.Ok(selector, delegate { Dialogs.Get<CCtrlOlpUtilFileSelector>(selector, "m_ctrlFirstAsciiTemplate").SelectedFilename = sTemplate; });
            string template = app.RobotSystem.GetAsciiProgramTemplateName(0);
            Console.WriteLine("program template selected: {0}", template);

            // the merger shows itself as it is created: the user loads the template listed, links its first case to the first path, OK
            ExampleTemplateMerger merged;
            using (Host.WhenShown<ExampleTemplateMerger>(merger => Dialogs.Press(merger, delegate
                {
                    ComboBox templates = Dialogs.Get<ComboBox>(merger, "m_cbxTemplateFiles");
                    if (!templates.Items.Contains(template))
                        return;
                    templates.SelectedItem = template;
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
