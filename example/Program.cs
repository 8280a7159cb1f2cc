using System;
using System.IO;
using System.Reflection;
using Tecnomatix.Engineering;

namespace OlpUtilExample
{
    /// <summary>
    /// OlpUtilExample.exe JOB STUDY [OUT]: loads the study into the Process Simulate stand-in, then makes the calls
    /// that Process Simulate makes for the job, through a minimal robot package (example/Package/).
    /// Jobs: the classes of example/Jobs/, by name (download, ...).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: OlpUtilExample.exe JOB STUDY [OUT]");
                return 2;
            }
            MethodInfo run = FindJob(args[0]);
            if (run == null)
            {
                Console.WriteLine("unknown job '{0}'", args[0]);
                return 2;
            }
            Study study = Study.Load(args[1]);
            string outDir = Path.GetFullPath(args.Length > 2 ? args[2] : "out");
            Directory.CreateDirectory(outDir);
            Host.PictureFolder = outDir;
            Host.CloseFormsWhenShown();
            return (int)run.Invoke(null, new object[] { study, outDir });
        }

        /// <summary>The static Run(Study, string) of the job class OlpUtilExample.Jobs.NAME (case ignored).</summary>
        public static MethodInfo FindJob(string name)
        {
            foreach (Type type in typeof(Program).Assembly.GetTypes())
            {
                if (type.Namespace == "OlpUtilExample.Jobs" && string.Equals(type.Name, name, StringComparison.OrdinalIgnoreCase))
                    return type.GetMethod("Run", new Type[] { typeof(Study), typeof(string) });
            }
            return null;
        }
    }
}
