using System;
using System.Threading;
using RobotMonitoring;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>
    /// Robot monitoring: the package's logic behaviour connects the robot to the monitoring server named by the robot's
    /// attributes (the stand-in server refuses the connection), disconnects; then connects once more with the port
    /// attribute unset.
    /// </summary>
    public static class Monitoring
    {
        public static int Run(Study study, string outDir)
        {
            ControllerServicesApp app = new ControllerServicesApp();
            app.SilentReport = true;
            MonitoringRobot robot = new MonitoringRobot(new COlpUtilRobot(study.Robot, app));
            Console.WriteLine("monitoring server {0} port {1}", robot.ServerHostName, robot.ServerPortNumber);
            using (new RobotMonitoringServer(robot.ServerHostName, robot.ServerPortNumber))
            {
                robot.ConnectSignalValue = true;
                robot.Connected = robot.TcpClient.Connect();
                Console.WriteLine("connected: {0}", robot.Connected);
                bool bAlive = robot.Connected;
                for (int i = 0; i < 40 && bAlive; i++, Thread.Sleep(50))
                    bAlive = robot.TcpClient.IsConnectionAlive;
                Console.WriteLine("connection alive: {0}{1}", bAlive, bAlive ? "" : " (the monitoring server refused it)");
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
