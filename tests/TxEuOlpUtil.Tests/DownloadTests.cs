using System;
using System.IO;
using System.Windows.Forms;
using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class DownloadTests
    {
        private const string C_STUDY = "robot R1 Default\nsignal start in\nprogram P1\noperation Op1\nlocation Home 700 0 900 180 0 0\n" +
                                       "command # SetSignal out1 = 1\nlocation Pick 800 200 600 180 0 0\ncommand # WaitSignal start 1\n";

        private static Study Load(string text, out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), "DownloadTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "study.txt"), text);
            Host.CloseFormsWhenShown();
            return Study.Load(Path.Combine(dir, "study.txt"));
        }

        private static string Read(string dir, string name)
        {
            string file = Path.Combine(dir, name);
            return File.Exists(file) ? File.ReadAllText(file).Replace("\r", "") : null;
        }

        // Downloads the programs behind the (refused) licence check into DIR, with the user's templates NAME=CONTENTS.
        private static void Download(Study study, string dir, string selected, params string[] templates)
        {
            string folder = Path.Combine(study.Robot.ComputePathName(), "Templates", "Programs");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            for (int i = 0; i < templates.Length; i += 2)
                File.WriteAllText(Path.Combine(folder, templates[i]), templates[i + 1]);
            ExampleDownload download = new ExampleDownload();
            TxObjectList programs = new TxObjectList();
            foreach (ITxObject program in TxApplication.ActiveDocument.RoboticProgramRoot.DirectChildPrograms)
                programs.Add(program);
            download.Download(programs);
            if (selected != null)
                download.App.RobotSystem.SetStringParameter("OLP_SELECTED_PROGRAM_TEMPLATE_0", selected);
            download.App.DownloadTo(Path.Combine(dir, "P1.prg"));
            while (Application.OpenForms.Count > 0)
                Application.OpenForms[0].Close();
        }

        [Fact]
        public void JobShowsTheRefusalThenWritesProgramAndLogThroughTheStudysTemplateSelectedAndMerged()
        {
            string dir;
            Study study = Load(C_STUDY + "file spray.tolp\n", out dir);
            File.WriteAllText(Path.Combine(dir, "spray.tolp"), "SPRAY <ProgName>\nCASE Coat\n<MainBody>\nENDCASE\n");
            string output = TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Download.Run(study, dir)); });
            Assert.Contains("Failed to check out license OLP_EXAMPLE", output);
            Assert.Contains("program template selected: spray.tolp\n", output);
            Assert.Contains("CASE Coat\n<MainBody path=\"Op1\">\nENDCASE", output);
            Assert.Equal("SPRAY P1\nCASE Coat\n; operation Op1\nMOVE Home 700 0 900 180 0 0\n# SetSignal out1 = 1\n" +
                         "MOVE Pick 800 200 600 180 0 0\n# WaitSignal start 1\nENDCASE\n", Read(dir, "P1.prg"));
            Assert.Contains("Note: Using selected program template spray.tolp.", Read(dir, "P1.log"));

            // a template that doesn't exist: the merger doesn't list it, the download answers "not found" and uses its default
            study = Load(C_STUDY + "file lost.tolp\n", out dir);
            output = TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Download.Run(study, dir)); });
            Assert.DoesNotContain("path linked", output);
            Assert.Contains("Error: Program template lost.tolp not found.\nWarning: Using default program template default.tolp.", Read(dir, "P1.log"));
        }

        [Fact]
        public void ActiveTemplateIsTheSelectedOneElseTheDefaultElseTheDownloadFails()
        {
            string dir;
            Study study = Load(C_STUDY, out dir);
            Download(study, dir, "mine.tolp", "mine.tolp", "MINE <ProgName>\n<Speed default=\"v100\">\n<Nothing>\n<MainBody>", "default.tolp", "DEF");
            Assert.StartsWith("MINE P1\nv100\n; operation Op1\n", Read(dir, "P1.prg"));
            Assert.Contains("Note: Using selected program template mine.tolp.\nWarning: Tags \"Nothing\" are not defined", Read(dir, "P1.log"));

            Download(study, dir, "lost.tolp", "default.tolp", "DEF <MainBody>");
            Assert.StartsWith("DEF ; operation Op1\n", Read(dir, "P1.prg"));
            Assert.Contains("Error: Program template lost.tolp not found.\nWarning: Using default program template default.tolp.", Read(dir, "P1.log"));

            File.Delete(Path.Combine(dir, "P1.prg"));
            Download(study, dir, null);
            Assert.Null(Read(dir, "P1.prg"));
            Assert.Contains("Error: Default program template default.tolp not found.\nError: Download failed.", Read(dir, "P1.log"));
        }

        [Fact]
        public void EachProgramOfTheScheduleGoesToItsOwnFile()
        {
            string dir;
            Study study = Load(C_STUDY + "program P2\noperation Op2\nlocation Place 800 -200 600 180 0 0\n", out dir);
            Download(study, dir, null, "default.tolp", "<MainBody>");
            Assert.Equal("; operation Op1\nMOVE Home 700 0 900 180 0 0\n# SetSignal out1 = 1\nMOVE Pick 800 200 600 180 0 0\n# WaitSignal start 1\n", Read(dir, "P1.prg"));
            Assert.Equal("; operation Op2\nMOVE Place 800 -200 600 180 0 0\n", Read(dir, "P2.prg"));
        }
    }
}
