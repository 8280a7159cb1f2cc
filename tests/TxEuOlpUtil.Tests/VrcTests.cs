using System;
using System.IO;
using OlpUtilExample;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class VrcTests
    {
        [Fact]
        public void ExampleEndsEachStartAtTheVrcRefusal()
        {
            string file = Path.Combine(Path.GetTempPath(), "VrcTests-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "robot R1 Default\nprogram MainProg\noperation Op1\nlocation Home 700 0 900 180 0 0\n");
            Study study = Study.Load(file);
            Host.CloseFormsWhenShown();
            StringWriter console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            try
            {
                Assert.Equal(0, OlpUtilExample.Jobs.Vrc.Run(study, Path.GetTempPath()));
            }
            finally
            {
                Console.SetOut(previous);
            }
            string output = console.ToString().Replace("\r", "");
            string refused = "TCP/IP connection failed: the VRC reset the connection";
            Assert.Contains("DownloadToVrc: False", output);
            Assert.Contains("behind the check, sent: False\n  Error: " + refused, output);
            Assert.Contains("CheckConnection:\n  MessageError: Failed to check out license OLP_EXAMPLE.", output);
            Assert.Contains("behind the check, VRC connection valid: False\n  MessageError: " + refused, output);
            Assert.Contains("simulation Init refused, next position: False", output);
            Assert.Contains("[Error] " + refused + "\nbehind the check, next position: True, the robot's own pose", output);
            Assert.Contains("upload Init: False", output);
            Assert.Contains("uploaded from the VRC: nothing\n  Error: " + refused, output);
        }
    }
}
