using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class RrsSimTests
    {
        private const string C_STUDY = "robot R1 Default\nsignal gripClosed out\noperation Op1\nlocation Home 700 0 900 180 0 0\n" +
            "command # SetSignal gripClosed = 1\nlocation Pick 800 200 600 180 0 0\ncommand # WaitSignal gripClosed 1\n" +
            "location Place 800 -200 600 180 0 0\ncommand # TransformationInitFromRobotSystemFrame tcp TCPF\ncommand # Note TCP at Place: \"tcp\"\n";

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
        public void ExampleShowsTheRefusalThenReachesEveryLocationSingleAndMultiArm()
        {
            string output;
            Assert.Equal(0, MopSimTests.RunJob(OlpUtilExample.Jobs.RrsSim.Run, TestStudy.Load(C_STUDY), out output));
            Assert.Contains("[Error] (Op1): Failed to check out license OLP_EXAMPLE.", output);
            int iHome = output.IndexOf("Reached location Home");
            Assert.True(iHome > 0 && iHome < output.IndexOf("Sending gripClosed = 1"));
            Assert.True(output.IndexOf("Evaluate signal gripClosed: 1") < output.IndexOf("Reached location Place"));
            MopSimTests.AssertTcpNoted(output, "Place", 800, -200, 600);
            Assert.Contains("(Place): Simulation completed\nmulti-arm controller: ", output);
            Assert.EndsWith("(Place): Simulation completed\n", output);
        }

        [Fact]
        public void AnUnreachableLocationFailsTheMotionAndAnOperationWithNoRobotStopsOnTheLibrarysMessage()
        {
            string output;
            Assert.Equal(1, MopSimTests.RunJob(OlpUtilExample.Jobs.RrsSim.Run, TestStudy.Load("robot R1 Default\noperation Op1\n" +
                          "location Home 700 0 900 180 0 0\nlocation Far 5000 0 900 180 0 0\ncommand # WaitTime 0.5\n"), out output));
            Assert.Contains("Reached location Home", output);
            Assert.Contains("(Far): Motion failed: No inverse solution for target 2 (Far) (error code 1)", output);
            Assert.DoesNotContain("Waiting 0.5 s", output);
            Assert.Equal(1, MopSimTests.RunJob(OlpUtilExample.Jobs.RrsSim.Run, TestStudy.Load("operation Op1\nlocation L1 700 0 900 180 0 0\n"), out output));
            Assert.EndsWith("[Error] (Op1): No robot found.\n", output);
        }

        [Fact]
        public void MessagesAreReportedByTheirSeverityAndAnErrorFailsTheSimulation()
        {
            RrsSimController controller;
            TxRobotSimulationRRSServicesProvider services = Start(TestStudy.Load(C_STUDY), out controller);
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
