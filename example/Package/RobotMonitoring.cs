using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's robot for its robot monitoring logic behaviours.</summary>
    public class MonitoringRobot : COlpUtilRobotMonitoringFuncRobot
    {
        public MonitoringRobot(COlpUtilRobot robot) : base(robot)
        {
        }
    }
}
