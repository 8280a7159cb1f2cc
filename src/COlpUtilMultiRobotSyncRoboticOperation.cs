/*
 * Wraps a synchronized robotic operation and splits the participant robots' paths into multi-robot
 * motion steps. It first collects a path for each participant robot, in the order of
 * ParticipantRobots. Followers get an empty path, and every other robot gets its assigned
 * operation's locations, each wrapped by that robot. It then walks all paths in lockstep, one step
 * at a time, until the first robot's path is used up. Mismatched segment counts can be reported
 * through the application layer or only returned as a flag.
 */
using System;
using System.Collections.Generic;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
  public class COlpUtilMultiRobotSyncRoboticOperation : COlpUtilMultiRobotConcurrentRoboticOperation
  {
    public COlpUtilMultiRobotSyncRoboticOperation(ITxSynchronizedRoboticOperation compOperation, COlpUtilApplicationLayer app) : base(compOperation, app)
    {
    }

    public COlpUtilMultiRobotSyncRoboticOperation(COlpUtilMultiRobotSyncRoboticOperation compOperation) : base(compOperation.TxSyncOperation, compOperation.m_app)
    {

    }

    public List<COlpUtilMultiRobotSyncMotionStep> MotionSteps
    {
      get
      {
        bool b;
        // Reports errors; the consistency flag is discarded, so callers that need it must call
        // GetMotionSteps.
        return GetMotionSteps(true/*bReportError*/, out b);
      }
    }

    /// <summary>
    /// Returns the steps collected before the first error, so a partial list is possible;
    /// bConsistent tells whether every non-follower path was consumed exactly.
    /// </summary>
    internal List<COlpUtilMultiRobotSyncMotionStep> GetMotionSteps(bool bReportError, out bool bConsistent)
    {
      List<COlpUtilMultiRobotSyncMotionStep> mrsFullPath = new List<COlpUtilMultiRobotSyncMotionStep>();
      List<COlpUtilRobot> robots = ParticipantRobots;

      const bool bClone = false;
      List<COlpUtilLocationList> robotsFullPath = new List<COlpUtilLocationList>();
      List<COlpUtilRoboticOperation> robotsOp = new List<COlpUtilRoboticOperation>();
      foreach (COlpUtilRobot robot in robots)
      {
        // Followers get a null operation and an empty path so that all three lists stay
        // index-aligned with robots.
        if (GetRobotRole(robot) == EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER)
        {
          // This is a follower robot. Add an empty path
          robotsOp.Add(null);
          robotsFullPath.Add(new COlpUtilLocationList(this.m_app));
        }
        else
        {
          COlpUtilRoboticOperation op = GetRobotOperation(robot);
          if (op != null)
          {
            op.Robot = robot;
            // The ref argument lets the robot replace the operation with its own wrapper; the
            // replacement is the one stored and read.
            robot.WrapRoboticOperation(ref op);
            robotsOp.Add(op);
            int num = op.LocationList.Count;
            COlpUtilLocationList newLocList = new COlpUtilLocationList(m_app);
            for (int iLoc = 0; iLoc < num; iLoc++)
            {
              COlpUtilLocation loc = op.LocationList[iLoc];
              robot.WrapLocation(ref loc);
              newLocList.Add(loc, bClone);
            }
            robotsFullPath.Add(newLocList);
          }
          else
          {
            // A non-follower participant without an assigned operation aborts the whole
            // computation rather than reporting an inconsistency.
            throw new COlpUtilInternalErrorException(string.Format("COlpUtilMultiRobotCoupledRoboticOperation.MotionSteps[get], participant robot {0} has no assigned operation", robot.Name));
          }
        }
      }

      // Happens when there are no participant robots: no steps, not consistent.
      if (robotsFullPath.Count == 0)
      {
        bConsistent = false;
        return mrsFullPath;
      }

      bool bError = false;
      // One read cursor per robot path, all starting at zero. The first robot's path length drives
      // the loop.
      var iRobLocIdx = new int[robotsFullPath.Count];
      int nLocCount0 = robotsFullPath[0].Count;
      while (iRobLocIdx[0] < nLocCount0 && !bError)
      {
        List<List<COlpUtilLocation>> mrsMotStep = new List<List<COlpUtilLocation>>();
        // Each pass collects one step: a location list for every robot, left empty for followers.
        for (int iRobot = 0; iRobot < robots.Count; iRobot++)
        {
          List<COlpUtilLocation> robotMotStep = new List<COlpUtilLocation>();
          // this robot may be configured with different num of locations
          if (GetRobotRole(robots[iRobot]) != EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER)
          {
            int num = robotsFullPath[iRobot].Count;
            // Either this robot has no locations or it ran out before the first robot did, so the
            // paths have different segment counts.
            if (num == 0 || iRobLocIdx[iRobot] == num)
            {
              if (bReportError)
              {
                m_app.ReportError("INCONSISTENT_NUMBER_OF_MOTION_SEGMENTS", robotsOp[0].Name, robots[0].Name, robotsOp[iRobot].Name, robots[iRobot].Name);
              }
              bError = true;
            }
            else
            {
              // Reads the current location and advances this robot's cursor.
              COlpUtilLocation loc = robotsFullPath[iRobot][iRobLocIdx[iRobot]++];
              COlpUtilLocation loc2 = null;
              robotMotStep.Add(loc);
              // A circular location is paired with the next location of the same path in one step.
              // Example: paths [A, C1, C2, D] with C1 circular and [P, Q, R] give steps (A,P),
              // (C1+C2,Q), (D,R). Both cursors end at their path lengths, so the result is
              // consistent.
              if (loc.IsCircular)
              {
                // A circular location with nothing after it cannot form a complete segment.
                if (iRobLocIdx[iRobot] == num)
                {
                  if (bReportError)
                  {
                    if (iRobot == 0)
                    {
                      m_app.ReportError("INCONSISTENT_LAST_CIRCULAR_SEGMENT", robotsOp[iRobot].Name, robots[iRobot].Name);
                    }
                    else
                    {
                      m_app.ReportError("INCONSISTENT_NUMBER_OF_MOTION_SEGMENTS", robotsOp[0].Name, robots[0].Name, robotsOp[iRobot].Name, robots[iRobot].Name);
                    }
                  }
                  bError = true;
                }
                else
                {
                  loc2 = robotsFullPath[iRobot][iRobLocIdx[iRobot]++];
                  robotMotStep.Add(loc2);
                }
              }
            }
          }
          mrsMotStep.Add(robotMotStep);
        }

        // A step with an error is dropped, and the loop stops because bError is set.
        if (!bError)
        {
          // A complete Mrs Step was collected, now instantiate a COlpUtilMultiRobotSyncMotionStep class and add it to the return list
          mrsFullPath.Add(new COlpUtilMultiRobotSyncMotionStep(robots, mrsMotStep));
        }
      }

      // if all is Ok, the number of segments in each robot path (that has locations) should be the same
      if (!bError)
      {
        // Robot 0 bounded the loop, so each other robot must have consumed exactly its whole path.
        // Followers pass, because their cursor and count are both zero.
        for (int iRobot = 1; iRobot < robots.Count; iRobot++)
        {
          if (iRobLocIdx[iRobot] != robotsFullPath[iRobot].Count)
          {
            if (bReportError)
            {
              m_app.ReportError("INCONSISTENT_NUMBER_OF_MOTION_SEGMENTS", robotsOp[0].Name, robots[0].Name, robotsOp[iRobot].Name, robots[iRobot].Name);
            }
            bError = true;
          }
        }
      }

      // Return the results
      bConsistent = !bError;
      return mrsFullPath;
    }

    private ITxSynchronizedRoboticOperation TxSyncOperation
    {
      get
      {
        return m_txObject as ITxSynchronizedRoboticOperation;
      }
    }
  } // end of class COlpUtilMultiRobotSyncRoboticOperation
} // end of namespace TxEuOlpUtil
