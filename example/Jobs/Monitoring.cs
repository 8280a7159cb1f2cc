using System;
using System.Net;
using RobotMonitoring;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// Robot monitoring: the package's logic behaviour connects the robot to the monitoring server named by the robot's
    /// attributes (the stand-in server sends back what it receives), sends the robot's joint values at two locations and
    /// reads the answers, disconnects; then connects once more with the port attribute unset.
    /// </summary>
    public static class Monitoring
    {
        public static int Run(Study study, string outDir)
        {
            ControllerServicesApp app = new ControllerServicesApp();
            app.SilentReport = true;
            MonitoringRobot robot = new MonitoringRobot(new COlpUtilRobot(study.Robot, app));
            Console.WriteLine("monitoring server {0} port {1}", robot.ServerHostName, robot.ServerPortNumber);
            // the stand-in server is started only where one can listen: the library checks the attributes itself
            bool bServer = !string.IsNullOrEmpty(robot.ServerHostName) && robot.ServerPortNumber > 0 && robot.ServerPortNumber <= IPEndPoint.MaxPort;
            using (bServer ? new RobotMonitoringServer(robot.ServerHostName, robot.ServerPortNumber) : null)
            {
                robot.ConnectSignalValue = true;
                robot.Connected = robot.TcpClient.Connect();
                Console.WriteLine("connected: {0}", robot.Connected);
                Console.WriteLine("connection alive: {0}", robot.Connected && robot.TcpClient.IsConnectionAlive);
                for (int i = 0; i < 2 && i < study.Locations.Count && robot.Connected; i++)
                {
                    Console.WriteLine("jump to {0}: {1}", study.Locations[i].Name, app.JumpToLocEngine.Jump(new COlpUtilLocation(study.Locations[i], app, robot)));
                    string sJoints = "";
                    foreach (double value in robot.CurrentPose.JointValues)
                        sJoints += string.Format(" {0:0.000}", COlpUtilMath.RadToDeg(value));
                    bool bSent = robot.TcpClient.SendMessage("{0}", sJoints.Trim());
                    Console.WriteLine("sent: {0} (SendMessage: {1})", sJoints.Trim(), bSent);
                    Console.WriteLine("received: {0}", robot.TcpClient.ReceiveMessage(true));
                }
                robot.ConnectSignalValue = false;
                robot.Connected = !robot.TcpClient.Disconnect();
                Console.WriteLine("connected: {0}", robot.Connected);
            }

            study.Robot.RemoveInstanceParameter("OLP_ROBOT_MONITORING_SERVER_PORT"); // the library keeps attributes it read as instance ones
            study.Robot.RemoveParameter("OLP_ROBOT_MONITORING_SERVER_PORT");
            robot = new MonitoringRobot(new COlpUtilRobot(study.Robot, app));
            Console.WriteLine("port attribute unset: connected: {0}", robot.TcpClient.Connect());
            foreach (TxRCSParamResults result in app.GetAllErrorWarningNotes())
                Console.WriteLine("  {0}: {1}", result.Severity, result.Message);
            return 0;
        }
    }
}
