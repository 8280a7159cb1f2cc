/*
 * Models a robot system made of several robots, and the devices it holds, found among one parent
 * robot's descendants. The first robot found acts as master, and a separate active robot is what
 * Robot returns. Init must run before the robots are used. It lets the application wrap each
 * robot, links each robot back to this system, and initialises each one while it is the
 * application's current robot system. Settings such as the RCS flag, tool and external-axis
 * refreshes are passed on to every robot.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
  public class COlpUtilMultiRobotSystem : COlpUtilRobotSystem
  {
    /// <summary>
    /// Descendant robots in discovery order; index 0 is the master, and the indices used by
    /// GetRobotIndex and GetRobot(int) refer to this order.
    /// </summary>
    private List<COlpUtilRobot> m_robots;
    private List<ITxDevice> m_devices;
    /// <summary>
    /// The robot returned by Robot, which is not necessarily the master.
    /// </summary>
    private COlpUtilRobot m_activeRobot;

    public COlpUtilMultiRobotSystem(ITxRobot multiRobotSystem, COlpUtilApplicationLayer app) : base((multiRobotSystem as TxRobot), app)
    {
      m_robots = new List<COlpUtilRobot>();
      m_devices = new List<ITxDevice>();
      foreach (ITxRobot txRob in (multiRobotSystem as ITxObjectCollection).GetAllDescendants(new TxTypeFilter(typeof(ITxRobot))))
      {
        m_robots.Add(new COlpUtilRobot(txRob as TxRobot, app));
      }

      // Without a childRobot, the first descendant robot becomes the active robot.
      m_activeRobot = m_robots[0];

      foreach (ITxDevice txDevice in (multiRobotSystem as ITxObjectCollection).GetAllDescendants(new TxTypeFilter(typeof(ITxDevice))))
      {
        m_devices.Add(txDevice);
      }

      if (RobotCount < 1)
      {
        throw new COlpUtilInternalErrorException("This is not a Multi Robot System");
      }
    }

    public COlpUtilMultiRobotSystem(ITxRobot multiRobotSystem, COlpUtilRobot childRobot, COlpUtilApplicationLayer app) : base((multiRobotSystem as TxRobot), app)
    {
      m_robots = new List<COlpUtilRobot>();
      m_devices = new List<ITxDevice>();
      foreach (ITxRobot txRob in (multiRobotSystem as ITxObjectCollection).GetAllDescendants(new TxTypeFilter(typeof(ITxRobot))))
      {
        // The given child robot is matched against each descendant and kept as is, so the caller's
        // wrapper stays in the list and becomes the active robot.
        if (!childRobot.Equals(txRob))
        {
          m_robots.Add(new COlpUtilRobot(txRob as TxRobot, app));
        }
        else
        {
          m_robots.Add(childRobot);
        }
      }

      m_activeRobot = childRobot;

      foreach (ITxDevice txDevice in (multiRobotSystem as ITxObjectCollection).GetAllDescendants(new TxTypeFilter(typeof(ITxDevice))))
      {
        m_devices.Add(txDevice);
      }

      if (RobotCount < 1)
      {
        throw new COlpUtilInternalErrorException("This is not a Multi Robot System");
      }
    }

    public COlpUtilMultiRobotSystem(COlpUtilMultiRobotSystem multiRobotSystem) : base(multiRobotSystem)
    {
      if (multiRobotSystem.RobotCount < 1)
      {
        throw new COlpUtilInternalErrorException("This is not a Multi Robot System");
      }
      // The copy shares the robot and device list objects with the source, so changes to one list,
      // such as Init replacing robots, show in both.
      m_robots = multiRobotSystem.Robots;
      m_devices = multiRobotSystem.Devices;
      m_activeRobot = multiRobotSystem.Robot;
    }

    public List<COlpUtilRobot> Robots
    {
      get
      {
        return m_robots;
      }
    }

    public List<ITxDevice> Devices
    {
      get
      {
        return m_devices;
      }
    }

    public int RobotCount
    {
      get
      {
        return m_robots.Count;
      }
    }

    public COlpUtilRobot MasterRobot
    {
      get
      {
        // The master is the first robot found among the descendants.
        return m_robots[0];
      }
    }

		/// <summary>
		/// Empty hooks; a derived system can override them and replace the passed object through
		/// the ref argument.
		/// </summary>
		public virtual void WrapMultiRobotRoboticOperation(ref COlpUtilMultiRobotConcurrentRoboticOperation op)
		{
		}

    public virtual void WrapMotionStep(ref COlpUtilMultiRobotSyncMotionStep step)
    {
    }

    public virtual void WrapMultiRobotProgram(ref COlpUtilMultiRobotProgram prog)
    {
    }

    public COlpUtilRobot GetRobot(string sRobotName)
    {
      int iIndex = 0;

      // Only the argument is trimmed; robot names are compared exactly, and null is returned if
      // none matches.
      sRobotName = sRobotName.Trim();
      foreach (COlpUtilRobot robot in m_robots)
      {
        if (robot.Name == sRobotName)
        {
          return robot;
        }
        iIndex++;
      }
      return null;
    }

    public int GetRobotIndex(COlpUtilRobot robot)
    {
      if (robot == null)
      {
        // -99999 is the sentinel for a null robot or a robot not in this system.
        return -99999;
      }
      else
      {
        return GetRobotIndex(robot.TxRobot);
      }
    }

    public int GetRobotIndex(ITxRobot robot)
    {
      int iIndex = 0;

      foreach (COlpUtilRobot olpRobot in m_robots)
      {
        // Compares object references, not names, after casting both sides to ITxObject.
        if (olpRobot.TxRobot == (ITxObject)robot)
        {
          return iIndex;
        }
        iIndex++;
      }
      return -99999;
    }

    public override COlpUtilRobot Robot
    {
      get
      {
        return m_activeRobot;
      }
    }

    public override COlpUtilRobot GetRobot(int iRobotIdx)
    {
      if (iRobotIdx < 0 || iRobotIdx >= m_robots.Count)
      {
        // Out-of-range indices give null instead of throwing.
        return null;
      }
      return m_robots[iRobotIdx];
    }

    internal override bool RCSTemporarilyTurnedOff
    {
      get
      {
        return m_bRCSTemporarilyTurnedOff;
      }
      set
      {
        // Robots are updated only when the value actually changes, and every robot gets the same
        // value.
        if (m_bRCSTemporarilyTurnedOff != value)
        {
          m_bRCSTemporarilyTurnedOff = value;
          for (int i = 0; i < m_robots.Count; i++)
          {
            m_robots[i].RCSTemporarilyTurnedOff = value;
          }
        }
      }
    }

    protected internal override Encoding ProgramFilesEncoding
    {
      get
      {
        // Program files of the whole system use the master robot's encoding.
        return MasterRobot.ProgramFilesEncoding;
      }
    }

    internal override void RefreshMountedToolsInfo()
    {
      foreach (COlpUtilRobot robot in m_robots)
      {
        robot.RefreshMountedToolsInfo();
      }
    }

    public override void RefreshExternalAxesInfo()
    {
      foreach (COlpUtilRobot robot in m_robots)
      {
        robot.RefreshExternalAxesInfo();
      }
    }

    protected internal override void Init()
    {
      for (int i = 0; i < m_robots.Count; i++)
      {
        COlpUtilRobotSystem robotSys = m_robots[i];
        // Only robots on the active robot's controller are offered for wrapping, and only when the
        // application has no robot system yet or its controller name matches too.
        if (robotSys.Controller.Name == Robot.Controller.Name)
        {
          if (m_app.RobotSystem == null || robotSys.Controller.Name == m_app.RobotSystem.Controller.Name)
          {
            m_app.WrapRobotSystem(ref robotSys);
          }
        }
        // Whatever wrapper the application returns must still be a COlpUtilRobot, because it is
        // stored back into m_robots.
        if (!(robotSys is COlpUtilRobot))
        {
          throw new COlpUtilInternalErrorException("COlpUtilRobot is wrongly wrapped");
        }
        m_robots[i] = robotSys as COlpUtilRobot;
        m_robots[i].ParentMultiRobotSystem = this;
      }
      // Wrapping and parent links are finished for all robots before any robot is initialised, so
      // Init runs on the final wrapper objects.
      for (int i = 0; i < m_robots.Count; i++)
      {
        // In RRS simulation, robots on this system's controller share its services provider,
        // unless RCS is turned off for non-simulation actions.
        if (m_app is COlpUtilRrsSim && TxRobot.Controller.Name == m_robots[i].Controller.Name && !TxRobot.IsRCSTurnedOffForNonSimulationActions)
        {
          m_robots[i].SetRrsServicesProvider(RrsServicesProvider);
        }
        // Each robot is initialised while it is the application's current robot system; the
        // previous value is restored afterwards.
        COlpUtilRobotSystem temp = m_app.RobotSystem;
        m_app.RobotSystem = m_robots[i];
        m_robots[i].Init();
        m_app.RobotSystem = temp;
      }
    }

    protected virtual  EnumOlpUtilMultiRobotRoboticCommandsMode RoboticCommandsMode
    {
      get
      {
        // The default mode issues robotic commands per motion step; derived systems may override
        // it.
        return EnumOlpUtilMultiRobotRoboticCommandsMode.PER_MOTION_STEP;
      }
    }

    public static bool IsMultiRobotSystem(ITxRobot robot)
    {
      // Only an equipment component can be a multi-robot system, and a null robot never is.
      if ((robot == null) || !((robot as ITxComponent).IsEquipment))
      {
        return false;
      }
      // See if there are robots as descendants of this component:
      TxObjectList rChildRobots = (robot as ITxObjectCollection).GetAllDescendants(new TxTypeFilter(typeof(ITxRobot)));
      // Any descendant robot at all is enough; a null descendant list is treated as none.
      if ((rChildRobots != null) && (rChildRobots.Count > 0))
      {
        return true;
      }
      else
      {
        return false;
      }
    }
  }
} // end of namespace TxEuOlpUtil
