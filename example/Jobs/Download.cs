using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>Downloads the study's program (else its first operation) into OUT/NAME.prg through the template the user keeps.</summary>
    public static class Download
    {
        public static int Run(Study study, string outDir)
        {
            if (study.Robot != null)
            {
                // the user's program template, kept in <robot>\Templates\Programs
                string templates = Path.Combine(study.Robot.ComputePathName(), "Templates", "Programs");
                Directory.CreateDirectory(templates);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Programs", "default.tolp"),
                          Path.Combine(templates, "default.tolp"), true);
            }
            ITxObject program = study.Program != null ? (ITxObject)study.Program : study.Operations[0];
            ExampleDownload download = new ExampleDownload();
            try
            {
                Console.WriteLine("Download({0}): the licence check", program.Name);
                download.Download(new TxObjectList { program });
                string file = Path.Combine(outDir, program.Name + ".prg");
                Console.WriteLine("behind the check: download to {0}", file);
                download.App.DownloadTo(file);
            }
            catch (Exception e)
            {
                Console.WriteLine("failed: {0}", e);
                return 1;
            }
            while (Application.OpenForms.Count > 0)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            foreach (string written in Directory.GetFiles(outDir))
            {
                if (written.EndsWith(".png"))
                    continue;
                Console.WriteLine("---- {0}", written);
                Console.WriteLine(File.ReadAllText(written));
            }
            return 0;
        }
    }
}
