using System;
using System.IO;
using OlpUtilExample;

namespace TxEuOlpUtil.Tests
{
    /// <summary>What the tests share: a study of their own loaded as the example loads one, and what a run printed.</summary>
    internal static class TestStudy
    {
        /// <summary>Writes the study text to a file of its own and loads it into the stand-in; the host closes the forms shown.</summary>
        internal static Study Load(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "TxEuOlpUtil.Tests-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, text);
            Host.CloseFormsWhenShown();
            return Study.Load(file);
        }

        /// <summary>What the action printed to the console (lines ended by "\n").</summary>
        internal static string Output(Action action)
        {
            StringWriter console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previous);
            }
            return console.ToString().Replace("\r", "");
        }
    }
}
