using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class MopSimTests
    {
        private const string C_ROBOT = "robot R1 Default\nsignal start in\nsignal out1 out\noperation Op1\nlocation L1 700 0 900 180 0 0\n";

        // Simulates one location with the commands behind the (refused) licence check, as the example does.
        private static TxRobotSimulationEngine Simulate(out MopSimController controller, out bool bEnded, params string[] commands)
        {
            return Simulate(TestStudy.Load(C_ROBOT + "command " + string.Join("\ncommand ", commands) + "\n"), out controller, out bEnded);
        }

        private static TxRobotSimulationEngine Simulate(Study study, out MopSimController controller, out bool bEnded)
        {
            controller = new MopSimController();
            controller.Init(study.Operations[0], new TxRobotSimulationEngine(new TxRobotSimulationMOPServicesProvider(study.Robot)));
            TxRobotSimulationMOPServicesProvider services = new TxRobotSimulationMOPServicesProvider(study.Robot);
            TxRobotSimulationEngine engine = new TxRobotSimulationEngine(services);
            controller.App.InitBehindLicenceCheck(services);
            bEnded = engine.Run(controller, 1000);
            return engine;
        }

        private static string Messages(TxRobotSimulationEngine engine)
        {
            return string.Join("\n", engine.GetSimulationServicesProvider().Errors);
        }

        // Runs the example's job on the study; output gets what it printed.
        internal static int RunJob(Func<Study, string, int> job, Study study, out string output)
        {
            int rc = 0;
            output = TestStudy.Output(delegate { rc = job(study, Path.GetTempPath()); });
            return rc;
        }

        // Asserts that the TCP the library noted ("# Note TCP at LOC: \"tcp\"") is at x, y, z (mm).
        internal static void AssertTcpNoted(string output, string sLocation, double x, double y, double z)
        {
            string[] tcp = Regex.Match(output, "TCP at " + sLocation + @": TR\{\{([^}]*)\}").Groups[1].Value.Split(',');
            Assert.Equal(x, double.Parse(tcp[0], CultureInfo.InvariantCulture), 3);
            Assert.Equal(y, double.Parse(tcp[1], CultureInfo.InvariantCulture), 3);
            Assert.Equal(z, double.Parse(tcp[2], CultureInfo.InvariantCulture), 3);
        }

        [Fact]
        public void ExampleShowsTheRefusalThenSimulatesTheProgramToItsEnd()
        {
            Study study = TestStudy.Load("robot R1 Default\nsignal start in\nsignal gripClosed out\noperation Op1\n" +
                          "location Home 700 0 900 180 0 0\ncommand # SetVariable count 0\ncommand # For i From 1 To 3 Do\n" +
                          "command # SetVariable count count + i\ncommand # EndFor\nlocation Pick 800 200 600 180 0 0\n" +
                          "command # TransformationInitFromRobotSystemFrame tcp TCPF\ncommand # Note TCP at Pick: \"tcp\"\n" +
                          "command # If count > 5 Then\ncommand # SetSignal gripClosed = 1\ncommand # Endif\n" +
                          "command # WaitSignal start 1\ncommand # WaitTime 0.5\n");
            string output;
            Assert.Equal(0, RunJob(OlpUtilExample.Jobs.MopSim.Run, study, out output));
            Assert.Contains("[Error] (Op1): Failed to check out license OLP_EXAMPLE.", output);
            Assert.True(output.IndexOf("Reached location Home") < output.IndexOf("Reached location Pick"));
            AssertTcpNoted(output, "Pick", 800, 200, 600);
            Assert.Contains("Sending gripClosed = 1", output);
            Assert.True(output.IndexOf("Waiting for start == 1") < output.IndexOf("host: input signal start = 1"));
            Assert.Contains("variable count = 6", output);
            Assert.Contains("Simulation completed", output);
            Assert.Contains("simulation ended at 0.5 s", output);
        }

        [Fact]
        public void ExampleStopsOnTheLibrarysMessageForAnOperationWithNoRobot()
        {
            string output;
            Assert.Equal(1, RunJob(OlpUtilExample.Jobs.MopSim.Run, TestStudy.Load("operation Op1\nlocation L1 700 0 900 180 0 0\n"), out output));
            Assert.EndsWith("[Error] (Op1): No robot found.\n", output);
        }

        [Fact]
        public void LoopsRunTheirBodyAsTheirBoundsConditionAndBreakSay()
        {
            MopSimController controller;
            bool bEnded;
            Simulate(out controller, out bEnded, "# SetVariable n 0", "# For k From 1 To 7 Step 3 Do", "# SetVariable n n + k", "# EndFor",
                "# While n > 0 Do", "# SetVariable n n - 5", "# If n < 5 Then", "# Break", "# Endif", "# EndWhile",
                "# While n > 100 Do", "# SetVariable n 0", "# EndWhile");
            Assert.True(bEnded);
            Assert.Equal("2", controller.GetSimulationVariableValueAsString("n"));
            Assert.Equal("10", controller.GetSimulationVariableValueAsString("k"));
        }

        [Fact]
        public void ConditionsTakeTheFirstMatchingBranch()
        {
            MopSimController controller;
            bool bEnded;
            Simulate(out controller, out bEnded, "# SetVariable a 2",
                "# If a > 5 Then", "# SetVariable r 1", "# Elsif a == 2 Then", "# SetVariable r 2", "# Else", "# SetVariable r 3", "# Endif",
                "# Switch a + 5", "# Case 1,7", "# SetVariable s 17", "# Case 2", "# SetVariable s 2", "# Default", "# SetVariable s 0", "# EndSwitch",
                "# Switch a", "# Case 9", "# SetVariable d 9", "# Default", "# SetVariable d 1", "# EndSwitch");
            Assert.True(bEnded);
            Assert.Equal("2", controller.GetSimulationVariableValueAsString("r"));
            Assert.Equal("17", controller.GetSimulationVariableValueAsString("s"));
            Assert.Equal("1", controller.GetSimulationVariableValueAsString("d"));
        }

        [Fact]
        public void WaitsHoldTheProgramUntilTheSignalHasItsValueAndTheTimeIsReached()
        {
            MopSimController controller;
            bool bEnded;
            TxRobotSimulationEngine engine = Simulate(out controller, out bEnded, "# WaitSignal start 1", "# SetSignal out1 = 1", "# WaitTime 0.25 + 0.25");
            TxRobotSimulationEngineServicesProvider services = engine.GetSimulationServicesProvider();
            Assert.False(bEnded);
            services.SendSignal("start", 2);
            Assert.False(engine.Continue(controller, 1000));
            Assert.Equal(0, services.GetSignalValue("out1"));
            services.SendSignal("start", 1);
            Assert.True(engine.Continue(controller, 1000));
            Assert.Equal(1, services.GetSignalValue("out1"));
            Assert.Equal(0.5, services.CurrentSimulationTime, 6);
        }

        [Fact]
        public void ASetSignalMadeByTheEditorsDialogSendsItsExpression()
        {
            Study study = TestStudy.Load(C_ROBOT);
            study.Locations[0].CreateCompositeCommand(new TxRoboticCompositeCommandCreationData(
                new System.Collections.ArrayList { new TxRoboticCompositeCommandStringElement("# SetSignal "), new TxRoboticCompositeCommandTxObjectElement(study.Signals[1]),
                    new TxRoboticCompositeCommandStringElement(" = "), new TxRoboticCompositeCommandStringElement("1 + 1") }));
            MopSimController controller;
            bool bEnded;
            TxRobotSimulationEngine engine = Simulate(study, out controller, out bEnded);
            Assert.True(bEnded);
            Assert.Equal(2, engine.GetSimulationServicesProvider().GetSignalValue("out1"));
        }

        [Fact]
        public void VariablesAreSetFromExpressionsAndReachableByTheHost()
        {
            MopSimController controller;
            bool bEnded;
            Simulate(out controller, out bEnded, "# SetVariable a 3", "# SetVariable b a * 2 + 1", "# SetVariable t \"ok\"", "# StrChr r 1 abc ab TRUE");
            Assert.Equal("7", controller.GetSimulationVariableValueAsString("b"));
            Assert.Equal("3", controller.GetSimulationVariableValueAsString("r")); // the first character not in the set
            Assert.Equal("\"ok\"", controller.GetSimulationVariableValueAsString("t"));
            controller.SetSimulationVariableValueAsString("a", "5");
            Assert.Equal("5", controller.GetSimulationVariableValueAsString("a"));
            Assert.Throws<TxControllerVariableDoesNotExistException>(() => controller.GetSimulationVariableValueAsString("nope"));
        }

        [Fact]
        public void ARelativeMoveIsSimulatedAsAJointOrALinearMove()
        {
            MopSimController controller;
            bool bEnded;
            Simulate(out controller, out bEnded, "# WaitTime 0");
            COlpUtilLocation location = controller.App.CurrentSimulatedLocation;
            COlpUtilMopMotionParamsHandler handler = controller.App.MopMotionParamsHandler;
            handler.Init(new List<COlpUtilLocation> { location });
            location.RrsMotionType = TxRRSMotionType.move_rel_j;
            TxRoboticLocationOperationMotionParameters motionParams = handler.GetMotionParams(false);
            Assert.Equal(TxMotionType.JOINT, motionParams.MotionType);
            Assert.Equal(TxMotionControlType.JOINT_SPEED, motionParams.MotionControlType);
            location.RrsMotionType = TxRRSMotionType.move_rel_l;
            Assert.Equal(TxMotionType.LINEAR, handler.GetMotionParams(false).MotionType);
        }

        [Fact]
        public void ADeviceJumpToAJointTheDeviceLacksReportsTheJoint()
        {
            Study study = TestStudy.Load("robot R1 Default\ndevice D1\noperation Op1\nlocation L1 700 0 900 180 0 0\ncommand # JumpDeviceJoints D1 j9:10\n");
            MopSimController controller;
            bool bEnded;
            TxRobotSimulationEngine engine = Simulate(study, out controller, out bEnded);
            Assert.Contains("Drive device joints failed: invalid joint j9.", Messages(engine));
        }

        [Fact]
        public void EvaluatorComputesWhatTheSimulationAsksAndRejectsAMalformedExpression()
        {
            MopSimController controller;
            bool bEnded;
            TxRobotSimulationEngine engine = Simulate(out controller, out bEnded, "# SetVariable x 6", "# SetVariable bad (x +", "# WaitSignal start 1");
            Assert.False(bEnded);
            Assert.Contains("Failed to evaluate expression (6 +.", Messages(engine));
            COlpUtilSignalsExpressionsEvaluator evaluator = new COlpUtilSignalsExpressionsEvaluator(controller.App);
            Assert.Equal(14m, evaluator.EvaluateArithmeticExpression("2 + 3 * 4"));
            Assert.Equal(20m, evaluator.EvaluateArithmeticExpression("(2 + 3) * 4"));
            Assert.Equal(3m, evaluator.EvaluateArithmeticExpression("7 DIV 2"));
            Assert.Equal(1m, evaluator.EvaluateArithmeticExpression("3 >= 3"));
            Assert.Equal(0m, evaluator.EvaluateArithmeticExpression("2 <> 2"));
            Assert.Equal(2m, evaluator.EvaluateArithmeticExpression("6 & 3"));
            Assert.Equal(7m, evaluator.EvaluateArithmeticExpression("6 | 1"));
            Assert.Equal(8m, evaluator.EvaluateArithmeticExpression("1 << 3"));
            Assert.Equal(13m, evaluator.EvaluateArithmeticExpression("x * 2 + 1"));
            Assert.Equal(-12m, evaluator.EvaluateArithmeticExpression("x * -2"));
            Assert.Equal(-3m, evaluator.EvaluateArithmeticExpression("x / -2"));
            Assert.Equal(-3m, evaluator.EvaluateArithmeticExpression("x DIV -2"));
            Assert.Equal(1m, evaluator.EvaluateArithmeticExpression("x ** 0"));
            Assert.Equal(-999999.270471m, evaluator.EvaluateArithmeticExpression("(x * 2"));
            Assert.Contains("Failed to evaluate expression (x * 2.", Messages(engine));
        }
    }
}
