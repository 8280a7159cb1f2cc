using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using OlpUtilExample;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class UploadTests
    {
        // A study whose file line names DIR/p.prg, holding PROGRAM (no file when null).
        private static Study Load(string program, out string file)
        {
            string dir = Path.Combine(Path.GetTempPath(), "UploadTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "p.prg");
            if (program != null)
                File.WriteAllText(file, program);
            File.WriteAllText(Path.Combine(dir, "study.txt"), "robot R1 Default\nfile p.prg\n");
            Host.CloseFormsWhenShown();
            return Study.Load(Path.Combine(dir, "study.txt"));
        }

        [Fact]
        public void JobShowsTheRefusalThenCreatesOperationsLocationsAndCommands()
        {
            string file;
            Study study = Load("; c\nPROGRAM Op1\n# Start\nMOVE A 800 200 600 180 0 90 ; x\n\n# WaitSignal start 1\nEND Op1\nPROGRAM Op2\nMOVE B 1 2 3 0 0 0\n", out file);
            string output = TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Upload.Run(study, Path.GetDirectoryName(file))); });
                        Assert.Contains("Failed to check out license OLP_EXAMPLE", output);
            Assert.Contains("  operation Op1\n    command # Start\n    location A at 800, 200, 600 mm, 180, 0, 90 deg\n      command # WaitSignal start 1\n" +
                            "  operation Op2\n    location B at 1, 2, 3 mm, 0, 0, 0 deg\nrobotic program p: 2 elements", output);
        }

        [Fact]
        public void RefusedLicenceStaysRefusedAndAFileThatCannotBeReadFailsTheUpload()
        {
            string file;
            Study study = Load(null, out file);
            UploadController upload = new UploadController();
            Assert.False(upload.Init(study.Robot));
            upload.App.InitLicensed(study.Robot);
            Assert.False(upload.Init(study.Robot));

            Assert.False(upload.Upload(file, null));
            Assert.Equal(new[] { "Error in file p.prg: Cannot open file " + file + " for reading.", "Error in file p.prg: Upload of p.prg failed." },
                         upload.App.Reports.Cast<string>());
            while (Application.OpenForms.Count > 0)
                Application.OpenForms[0].Close();
        }

        [Fact]
        public void ReadersSkipCommentsAndBlankLinesAndStopAtTheEnd()
        {
            COlpUtilFileReader reader = new COlpUtilFileReader(new UploadApp(), new Regex(";.*"));
            Assert.False(reader.OpenFile(Path.Combine(Path.GetTempPath(), "UploadTests", "none.prg")));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "  A ; x\r\n\n; only\n\tB\n  \n");
            Assert.True(reader.OpenFile(file));
            Assert.Equal("A", reader.NextCleanLine);
            Assert.Equal("B", reader.NextCleanLine);
            Assert.Null(reader.NextCleanLine);
            reader.Close();

            COlpUtilStringReader re = new COlpUtilStringReader(new Regex(";.*"), "A\r\n; x\nB");
            re.Pos = 99;
            Assert.Null(re.NextCleanLine);
            re.Pos = -1;
            Assert.Equal("A", re.NextCleanLine);
            Assert.Equal("B", re.NextCleanBlock);
            Assert.Null(re.NextLine);
            Assert.Null(new COlpUtilStringReader((string)null).NextCleanLine);
        }
    }
}
