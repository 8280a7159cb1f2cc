using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// implements the interface ITxRobotSetup.
  /// </summary>
  public abstract class CCoOlpUtilRobotSetup : ITxRobotSetup
  {
    /// <summary>
    /// default constructor.
    /// </summary>
    protected CCoOlpUtilRobotSetup()
    {
    }

    /// <summary>
    /// gets the robot's setup dialog.
    /// </summary>
    /// <param name="robot">current robot.</param>
    /// <returns>the dialog that holds the robot's setup.</returns>
    public System.Windows.Forms.Form GetRobotSetupForm(ITxRobot robot)
    {
      //Get the robot system wrapper
      COlpUtilRobotSystem robotSystem = COlpUtilRobotSystem.WrapRobot(robot, m_app);
      if (m_app.Init(robotSystem) == false) //show the Robot Setup Editor only in case we are initialized to selected robot
        return null; //if robot is on operation we don't want to show - same for Unknown concretizations (CALA robots)

      //Write to analytics
      Tecnomatix.DnSoftwareAnalyticsServices.TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Robot setup");
      COlpUtilAnalytics.Instance.WriteRobotLog(robotSystem, msg);

      return m_app.MainForm;
    }

    /// <summary>
    /// Robot setup application.
    /// </summary>
    protected COlpUtilRobotSetup m_app;
  }
}
