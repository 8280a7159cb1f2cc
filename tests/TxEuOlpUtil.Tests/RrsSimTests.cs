using System;
using System.IO;
using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class RrsSimTests
    {
        private const string C_STUDY = "robot R1 Default\nsignal gripClosed out\noperation Op1\nlocation Home 700 0 900 180 0 0\n" +
            "command # SetSignal gripClosed 1\nlocation Pick 800 200 600 180 0 0\ncommand # WaitSignal gripClosed 1\n";

        private static Study Load(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), "RrsSimTests-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, text);
            return Study.Load(file);
        }

        // The RRS simulation behind the (refused) licence check, as the example starts it.
        private static TxRobotSimulationRRSServicesProvider Start(Study study, out RrsSimController controller)
        {
            controller = new RrsSimController();
            controller.Init(study.Operations[0], new TxRobotSimulationEngine(new TxRobotSimulationRRSServicesProvider(study.Robot)));
            TxRobotSimulationRRSServicesProvider services = new TxRobotSimulationRRSServicesProvider(study.Robot);
            controller.App.InitBehindLicenceCheck(services);
            return services;
        }

        [Fact]
        public void ExampleShowsTheRefusalThenHandsTheFirstTargetToTheRefusingRcsModule()
        {
            Study study = Load(C_STUDY);
            StringWriter console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            try
            {
                Assert.Equal(0, OlpUtilExample.Jobs.RrsSim.Run(study, Path.GetTempPath()));
            }
            finally
            {
                Console.SetOut(previous);
            }
            string output = console.ToString();
            Assert.Contains("[Error] (Op1): Failed to check out license OLP_EXAMPLE.", output);
            Assert.True(output.IndexOf("Moving toward location Home") < output.IndexOf("Motion failed: The RCS module refused target 1 (Home)"));
            Assert.DoesNotContain("Sending gripClosed", output);
            Assert.Contains("simulation failed", output);
            Assert.Contains("multi-arm controller, active arm R1: simulation failed", output);
        }

        [Fact]
        public void MessagesAreReportedByTheirSeverityAndAnErrorFailsTheSimulation()
        {
            RrsSimController controller;
            TxRobotSimulationRRSServicesProvider services = Start(Load(C_STUDY), out controller);
            controller.OnMessagesSent(new TxRRSMessage[] { new TxRRSMessage("speed reduced", TxMessageSeverity.MessageWarning),
                new TxRRSMessage("  ", TxMessageSeverity.MessageError), new TxRRSMessage("at 1 s", TxMessageSeverity.MessageNotSpecified) });
            Assert.False(services.HasFailed);
            controller.OnMessagesSent(new TxRRSMessage[] { new TxRRSMessage("joint 3 limit", TxMessageSeverity.MessageError) });
            Assert.True(services.HasFailed);
            string messages = string.Join("\n", services.Errors);
            Assert.Contains("[Warning] (Op1): RRS: speed reduced", messages);
            Assert.Contains("[Note] (Op1): RRS: at 1 s", messages);
            Assert.Contains("[Error] (Op1): RRS: joint 3 limit", messages);
        }
    }
}
