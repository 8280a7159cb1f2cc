using System;
using System.IO;
using OlpUtilExample;
using Tecnomatix.Engineering;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class ControllerServicesTests
    {
        private const string C_STUDY = "robot R1 Kuka9 V8.3 KR16\ngun G1\ngripper Grip1\nmount G1\nmount Grip1\n" +
            "operation Op1\nlocation Home 700 0 900 180 0 0\n" +
            "location Pick 800 200 600 180 0 0\nlocation Far 2500 0 600 180 0 0\n";

        // The services of the study's robot, initialized past the licence check as the example does.
        private static ControllerServices Behind(Study study)
        {
            ControllerServices services = new ControllerServices();
            services.App.Init(study.Robot, false, true);
            return services;
        }

        [Fact]
        public void ExampleShowsTheRefusalThenJumpsChecksInversesAndValidates()
        {
            Study study = TestStudy.Load(C_STUDY);
            Host.CloseFormsWhenShown();
            string output = TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Services.Run(study, Path.GetTempPath())); });
            Assert.Contains("Failed to check out license OLP_EXAMPLE.", output);
            Assert.Contains("jump without licence: Failure", output);
            Assert.Contains("jump to Home: Success, robot joints [0.0 11.4 -104.7", output);
            Assert.Contains("jump to Pick: Success", output);
            Assert.Contains("inverse of Far: Error, 0 solution(s), joints -", output);
            Assert.Contains("active gun: G1, active gripper: Grip1", output);
            Assert.Contains("RCS parameters of controller Kuka9: valid", output);
        }

        [Fact]
        public void LocationBeyondTheJointLimitsIsUnreachableAndLeavesTheRobotWhereItIs()
        {
            Study study = TestStudy.Load(C_STUDY);
            ControllerServices services = Behind(study);
            TxJumpToLocationData data = services.App.JumpToLocEngine.CreateDefaultJumpToLocationData();
            Assert.Equal(TxJumpToLocationStatus.Success, services.JumpToLocation(study.Locations[0], data));
            TxPoseData home = study.Robot.CurrentPose;
            TxJoint joint1 = (TxJoint)study.Robot.DrivingJoints[0];
            joint1.LowerSoftLimit = -0.1; // Pick needs joint 1 at 14 or -166 degrees
            joint1.UpperSoftLimit = 0.1;
            TxPoseData solution;
            Assert.Equal(TxJumpToLocationStatus.Error, services.CheckInverse(study.Locations[1], data, TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR, out solution));
            Assert.Null(solution);
            Assert.Empty(services.CalculateInverseSolutions(study.Locations[1], data, TxRobotInverseData.TxInverseType.NEAREST_CIRCULAR));
            Assert.Equal(TxJumpToLocationStatus.Error, services.JumpToLocation(study.Locations[1], data));
            Assert.Equal(home.JointValues, study.Robot.CurrentPose.JointValues);
        }

        [Fact]
        public void JumpWithoutTaughtLocationsPutsTheTcpOnTheLocationsToolFrame()
        {
            Study study = TestStudy.Load(C_STUDY);
            ControllerServices services = Behind(study);
            TxFrame tip = new TxFrame("Tip");
            tip.AbsoluteLocation = study.Robot.Toolframe.AbsoluteLocation * new TxTransformation(new TxVector(0, 0, 150), new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            tip.AttachTo(study.Robot.Toolframe);
            study.Locations[1].SetParameter(new TxRoboticTxObjectParam("RRS_TOOL_FRAME", tip));
            TxJumpToLocationData data = services.App.JumpToLocEngine.CreateDefaultJumpToLocationData();
            data.UseTaughtLocations = false;
            Assert.Equal(TxJumpToLocationStatus.Success, services.JumpToLocation(study.Locations[1], data));
            TxVector tcp = study.Robot.TCPF.AbsoluteLocation.Translation;
            Assert.Equal(new[] { 800.0, 200.0, 600.0 }, new[] { Math.Round(tcp.X, 1), Math.Round(tcp.Y, 1), Math.Round(tcp.Z, 1) });
        }

        [Fact]
        public void StandardRcsParametersNeedAnRcsModuleUnlessRcsIsTurnedOff()
        {
            Study study = TestStudy.Load(C_STUDY);
            study.Robot.Controller = new TxRobotController("Default");
            ControllerServices services = Behind(study);
            Assert.False(services.App.ValidateStandardRCSParameters());
            study.Robot.IsRCSTurnedOffForNonSimulationActions = true;
            Assert.True(services.App.ValidateStandardRCSParameters());
        }
    }
}
