using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using OlpUtilExample;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class VrcTests
    {
        // The vrc job's output on a study whose robot names its VRC at HOST and a free port of this machine.
        private static string Run(string host)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Study study = TestStudy.Load("robot R1 Default\nattribute VRC_HOST_NAME " + host + "\nattribute VRC_PORT_NUMBER " + port + "\nprogram P1\n" +
                                          "operation Op1\nlocation Home 700 0 900 180 0 0\ncommand # SetSignal out1 = 1\nlocation Pick 800 200 600 180 0 0\n");
            return TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Vrc.Run(study, Path.GetTempPath())); });
        }

        [Fact]
        public void JobSendsTheProgramStepsTheStudysPoseByHandAndUploadsTheProgramBack()
        {
            string output = Run("localhost");
            Assert.Contains("DownloadToVrc: False", output);
            Assert.Contains("behind the check, sent: True\n", output);
            Assert.Contains("behind the check, VRC connection valid: True\nprograms of the VRC: [P1]\n", output);
            Match step = Regex.Match(output, @"jump to Home: Success\nbehind the check, next position: True, pose (\S+) (.+)\nnumber pad 1 held, next position: True, pose (\S+) \2\n");
            Assert.True(step.Success, output);
            Assert.NotEqual("0.0000 0.0000 0.0000 0.0000 0.0000", step.Groups[2].Value);
            Assert.Equal(double.Parse(step.Groups[1].Value) + 0.01, double.Parse(step.Groups[3].Value), 4);
            Assert.Contains("uploaded from the VRC: P1\n", output);
            Assert.Contains("  operation P1\n    location Home at 700, 0, 900 mm, 180, 0, 0 deg\n      command # SetSignal out1 = 1\n" +
                            "    location Pick at 800, 200, 600 mm, 180, 0, 0 deg\n", output);
        }

        [Fact]
        public void AVrcHostThatDoesNotResolveGetsTheLibrarysConnectionError()
        {
            string output = Run("no-such-vrc.invalid");
            string error = "TCP/IP connection failed: ";
            Assert.Contains("behind the check, sent: False\n  Error: " + error, output);
            Assert.Contains("VRC connection valid: False\n  MessageError: " + error, output);
            Assert.Contains("uploaded from the VRC: nothing\n  Error: " + error, output);
        }
    }
}
