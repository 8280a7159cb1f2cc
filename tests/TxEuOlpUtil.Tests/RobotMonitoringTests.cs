using System.IO;
using System.Text.RegularExpressions;
using OlpUtilExample;
using Xunit;

namespace TxEuOlpUtil.Tests
{
    [Collection("Study")]
    public class RobotMonitoringTests
    {
        private static Study Load(string attributes)
        {
            return TestStudy.Load("robot R1 Default\n" + attributes + "operation Op1\nlocation Home 700 0 900 180 0 0\nlocation Pick 800 200 600 180 0 0\n");
        }

        private static string Run(Study study)
        {
            return TestStudy.Output(delegate { Assert.Equal(0, OlpUtilExample.Jobs.Monitoring.Run(study, Path.GetTempPath())); });
        }

        [Fact]
        public void ExampleSendsTheJointsAtTwoLocationsAndReceivesThemBackThenReportsTheUnsetPort()
        {
            string output = Run(Load("attribute OLP_ROBOT_MONITORING_SERVER_HOST localhost\nattribute OLP_ROBOT_MONITORING_SERVER_PORT 47814\n"));
            Assert.Contains("connected: True\nconnection alive: True\n", output);
            MatchCollection messages = Regex.Matches(output, "sent: (.+) \\(SendMessage: True\\)\nreceived: (.+)\n");
            Assert.Equal(2, messages.Count);
            Assert.Equal(messages[0].Groups[1].Value, messages[0].Groups[2].Value);
            Assert.Equal(messages[1].Groups[1].Value, messages[1].Groups[2].Value);
            Assert.NotEqual(messages[0].Groups[1].Value, messages[1].Groups[1].Value);
            Assert.Contains("connected: False\nport attribute unset: connected: False\n  MessageError: TCP/IP connection failed: host or port not set.", output);
        }

        [Fact]
        public void ExampleLeavesAPortThatIsNoNumberToTheLibrarysCheck()
        {
            string output = Run(Load("attribute OLP_ROBOT_MONITORING_SERVER_HOST localhost\nattribute OLP_ROBOT_MONITORING_SERVER_PORT abc\n"));
            Assert.StartsWith("monitoring server localhost port -99999\nconnected: False\n", output);
            Assert.Contains("  MessageError: TCP/IP connection failed: host or port not set.", output);
        }

        [Fact]
        public void ConnectReportsAnUnsetHostAndARefusedConnection()
        {
            ControllerServicesApp app = new ControllerServicesApp();
            app.SilentReport = true;
            Study study = Load("attribute OLP_ROBOT_MONITORING_SERVER_PORT 47813\n");
            Assert.False(new MonitoringRobot(new COlpUtilRobot(study.Robot, app)).TcpClient.Connect());
            study = Load("attribute OLP_ROBOT_MONITORING_SERVER_HOST localhost\nattribute OLP_ROBOT_MONITORING_SERVER_PORT 47813\n");
            Assert.False(new MonitoringRobot(new COlpUtilRobot(study.Robot, app)).TcpClient.Connect());
            var notes = app.GetAllErrorWarningNotes();
            Assert.Equal(2, notes.Count);
            Assert.Equal("TCP/IP connection failed: host or port not set.", notes[0].Message);
            Assert.StartsWith("TCP/IP connection failed: ", notes[1].Message);
            Assert.NotEqual(notes[0].Message, notes[1].Message);
        }
    }
}
