/*
 * Turns robot-controller instructions into simulation actions on m_sim: jumping conveyors and
 * devices, driving or waiting on device poses, blanking or displaying objects and paths, gripping,
 * and switching timers. Most commands run in two stages. A first method parses and checks the
 * command, packs what the action needs into an ArrayList, and hands it with a Step2 callback to
 * m_sim.PerformActionAtLocation or PerformActionAfterFullArrival. The Step2 method reads that list
 * in the same order and re-checks its count and element types before acting, so both stages must
 * change together. Failures are reported through m_sim and return PROCESS_NEXT_STEP so the
 * simulation goes on; the jump-device and wait-device steps read the shared m_currDestination
 * field as their device.
 */
namespace TxEuOlpUtil
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Text.RegularExpressions;

  using Tecnomatix.Engineering;
  using Tecnomatix.Engineering.Olp;

  public partial class COlpUtilDefaultCommandExecutor
  {
    /// <summary>
    /// Parses a conveyor jump instruction with C_REGEX_JUMPCONVEYOR and schedules
    /// SimulateJumpConveyorStep2 to set the conveyor position. When the instruction does not match,
    /// or line simulation is active, nothing is done and the next step is processed without any
    /// error.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpConveyor(COlpUtilLocation loc, String sInstruction)
    {
      if (!this.m_sim.IsLineSimulation)
      {
        Match regexMatch = C_REGEX_JUMPCONVEYOR.Match(sInstruction);
        if (regexMatch != null && regexMatch.Success)
        {
          // !LINESIMULATION: This only works in Robot-Sim mode - jumping a movable conveyor during line simulation is not supported.

          String sConvName = this.ReplaceVariables(regexMatch.Groups[2].Value.Trim());
          // The text of regex group 2, after variable replacement, is evaluated as an arithmetic
          // expression, and the result is the conveyor's target position.
          double dTargetValue = (Double)this.EvaluateArithmeticExpression(sConvName);

          COlpUtilConveyor[] convList = m_sim.RobotSystem.Robot.Conveyors;

          // A robot with no conveyor array cannot be jumped, so the instruction is reported and
          // skipped rather than indexing a null array.
          if (convList == null)
          {
            m_sim.ReportError("CONVEYOR_NOT_FOUND", sInstruction);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
          }

          // Conveyor ids are 1-based, and conveyor 1 is used when group 1 is empty. A parsed id of
          // 3 selects convList[2], while 0 or any id above convList.Length is rejected before
          // indexing.
          int iConvId = 1;
          if (regexMatch.Groups[1].Value != "")
          {
            // Only the characters after the first four of group 1 are parsed as the conveyor
            // number.
            iConvId = COlpUtilMisc.StringToInt(regexMatch.Groups[1].Value.Substring(4).TrimEnd());
            if (iConvId > convList.Length || iConvId <= 0)
            {
              m_sim.ReportError("CONVEYOR_NOT_FOUND", sInstruction);
              return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
          }
          COlpUtilConveyor conveyor = convList[iConvId - 1];

          if (conveyor != null)
          {
            // The list order, conveyor then target value, is the order SimulateJumpConveyorStep2
            // reads at indexes 0 and 1.
            ArrayList actionParams = new ArrayList();
            actionParams.Add(conveyor);
            actionParams.Add(dTargetValue);

            return m_sim.PerformActionAfterFullArrival(loc, this.SimulateJumpConveyorStep2, actionParams);
          }
          else
          {
            m_sim.ReportError("CONVEYOR_NOT_FOUND", sInstruction);
          }
        }
      }
      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Runs after full arrival at the location and sets the conveyor's CurrentPosition directly to
    /// the target, with no motion in between.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpConveyorStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 2)
      {
        m_sim.ReportInternalError("SimulateJumpConveyorStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      COlpUtilConveyor conveyor = actionParams[0] as COlpUtilConveyor;
      double dTargetDimension = COlpUtilMisc.ObjectToDouble(actionParams[1]);

      // A null conveyor, or a converted target equal to the constant checked here, is treated as a
      // wrong parameter type and no position is set.
      if (conveyor == null || dTargetDimension == -999999.270471)
      {
        m_sim.ReportInternalError("SimulateJumpConveyorStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      m_sim.ReportDebugNote("Jump Conveyor {0} to value {1}", conveyor.Name, COlpUtilMisc.DoubleToString(dTargetDimension));
      conveyor.CurrentPosition = dTargetDimension;

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Schedules a jump of the current destination device to the named pose at this location; the
    /// pose name is looked up only later, in the step.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpDevice(COlpUtilLocation loc, String poseName)
    {
      ArrayList actionParams = new ArrayList();
      actionParams.Add(poseName);
      return m_sim.PerformActionAtLocation(loc, this.SimulateJumpDeviceStep2, actionParams);
    }

    /// <summary>
    /// Looks up poseName among the poses of m_currDestination and assigns that pose's data as the
    /// device's current pose, which is an instant jump. A missing device or an unknown pose is
    /// reported, and the device stays where it is.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpDeviceStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateJumpDeviceStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      string poseName = actionParams[0] as string;
      if (poseName == null)
      {
        m_sim.ReportInternalError("SimulateJumpDeviceStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      if (m_currDestination != null)
      {
        TxPose currPose = COlpUtilMisc.GetPoseByName(m_currDestination, poseName);
        if (currPose != null)
        {
          m_currDestination.CurrentPose = currPose.PoseData;
        }
        else
        {
          this.m_sim.ReportError("SIM_JUMPDEVICE_FAILED_NO_VALID_POSE", poseName);
        }
      }
      else
      {
        this.m_sim.ReportError("SIM_JUMPDEVICE_FAILED_NO_DESTINATION");
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Packs the command object and its split text elements, in that order, for
    /// SimulateJumpDeviceJointsStep2, which resolves the device and joint values only when the
    /// action runs at the location.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpDeviceJoints(COlpUtilLocation loc, COlpUtilRoboticCommand cmd, string[] commandElements)
    {
      ArrayList actionParams = new ArrayList();
      actionParams.Add(cmd);
      actionParams.Add(commandElements);
      return m_sim.PerformActionAtLocation(loc, this.SimulateJumpDeviceJointsStep2, actionParams);
    }

    /// <summary>
    /// Resolves the device and target joint values through ExtractDriveDeviceJointsParameters and
    /// assigns them as the device pose at once. SimulateDriveDeviceJoints shares the same parsing
    /// but passes the result on to SimulateDriveDevice.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateJumpDeviceJointsStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 2)
      {
        m_sim.ReportInternalError("SimulateJumpDeviceJointsStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      COlpUtilRoboticCommand controllerCommand = actionParams[0] as COlpUtilRoboticCommand;
      string[] commandElements = actionParams[1] as string[];
      if (controllerCommand == null || commandElements == null)
      {
        m_sim.ReportInternalError("SimulateJumpDeviceJointsStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      ITxDevice device;
      TxPoseData targetPoseData;
      // Failure reasons are already reported inside the extractor, so this method only stops here.
      if (!ExtractDriveDeviceJointsParameters(loc, controllerCommand, commandElements, out device, out targetPoseData))
      {
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      m_sim.ReportDebugNote("Jump Device {0} to pose data {1}", device.Name, COlpUtilMisc.PoseDataToString(targetPoseData));
      device.CurrentPose = targetPoseData;

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Finds the device and builds its target pose data from a composite command, which holds
    /// objects and typed elements, or from plain text elements. In both forms, element 1 names the
    /// device and elements from index 2 give joint values. It returns false after reporting an
    /// error, in which case the out values must not be used.
    /// </summary>
    private bool ExtractDriveDeviceJointsParameters(
      COlpUtilLocation loc,
      COlpUtilRoboticCommand controllerCommand,
      string[] commandElements,
      out ITxDevice device,
      out TxPoseData targetPoseData)
    {
      device = null;
      targetPoseData = null;

      #region OlpCommand
      if (controllerCommand.IsComposite) // jump command with objects
      {
        try
        {
          // An exception while reading object element 1 is treated like a missing device, so the
          // null check below reports it.
          device = controllerCommand.GetObjectElement(1) as ITxDevice;
        }
        catch
        {
          device = null;
        }
      }
      else
      {
        // With fewer than two text elements there is no device name, so the device stays null and
        // an error is reported below.
        if (commandElements.Length >= 2) // jump command with 2/3 fields (object, position[,joints])
        {
          string deviceName = ReplaceVariables(commandElements[1]);
          device = GetDeviceByName(loc, deviceName);
        }
        else
        {
          device = null;
        }
      }

      if (device == null)
      {
        m_sim.ReportError("SIM_DRIVE_DEVICE_JOINTS_FAILED_INVALID_DEVICE");
        return false;
      }

      // Starts from the pose data returned by the device's CurrentPose and changes only the joints
      // the command lists; every other joint keeps the value it held.
      targetPoseData = device.CurrentPose;
      if (controllerCommand.IsComposite)
      {
        // A string element is a name:value pair. Any other element is read as a double and applied
        // by position, so element i sets joint index i - 2. For example, element 3 sets joint 1.
        for (int i = 2; i < controllerCommand.CompositeCommandElementsCount; i++)
        {
          string jointString = controllerCommand.GetStringElement(i);
          if (jointString != null)
          {
            String jointName = Regex.Split(jointString, ":")[0];
            double jointValue = COlpUtilMisc.StringToDouble(Regex.Split(jointString, ":")[1]);

            int jointIndex = COlpUtilMisc.GetJointIndexByName(device, jointName);
            // The index returned for an unknown joint name is compared with this constant. One bad
            // name aborts the whole command and leaves no partial result.
            if (jointIndex == -99999)
            {
              m_sim.ReportError("SIM_DRIVE_DEVICE_JOINTS_FAILED_INVALID_JOINT", jointName);
              return false;
            }
            var j = device.DrivingJoints[jointIndex] as TxJoint;
            // Values for revolute joints are given in degrees and converted to radians; for
            // example, 90 becomes about 1.5708. Values for other joint types are used as given.
            if (j != null && j.Type == TxJoint.TxJointType.Revolute)
            {
              jointValue = COlpUtilMath.DegToRad(jointValue);
            }
            COlpUtilMisc.UpdateJointValueInPoseData(targetPoseData, jointIndex, jointValue);
          }
          else
          {
            double jointValue = controllerCommand.GetDoubleElement(i);
            COlpUtilMisc.UpdateJointValueInPoseData(targetPoseData, i - 2, jointValue);
          }
        }
      }
      else
      {
        // Text elements split on ':' into exactly two parts are read as name:value. Both parts
        // pass through variable replacement, and the value is evaluated as an arithmetic
        // expression. For example, "j1:45" on a revolute joint sets joint j1 to 45 degrees in
        // radians.
        for (int i = 2; i < commandElements.Length; i++)
        {
          string jointName = string.Empty;
          string jointValueStr = string.Empty;
          String[] tokens = Regex.Split(commandElements[i], ":");
          if (tokens.Length == 2)
          {
            jointName = tokens[0];
            jointValueStr = tokens[1];

            jointName = ReplaceVariables(jointName);
            jointValueStr = ReplaceVariables(jointValueStr);
            // An empty value after variable replacement cannot be evaluated, so it is reported
            // with the joint name and aborts the command.
            if (jointValueStr.Trim() == string.Empty)
            {
              m_sim.ReportError("SIM_DRIVE_DEVICE_JOINTS_FAILED_INVALID_JOINT_VALUE", jointValueStr, jointName);
              return false;
            }
            double jointValue = (Double)EvaluateArithmeticExpression(jointValueStr);

            int jointIndex = COlpUtilMisc.GetJointIndexByName(device, jointName);
            if (jointIndex == -99999)
            {
              m_sim.ReportError("SIM_DRIVE_DEVICE_JOINTS_FAILED_INVALID_JOINT", jointName);
              return false;
            }
            var j = device.DrivingJoints[jointIndex] as TxJoint;
            if (j != null && j.Type == TxJoint.TxJointType.Revolute)
            {
              jointValue = COlpUtilMath.DegToRad(jointValue);
            }
            COlpUtilMisc.UpdateJointValueInPoseData(targetPoseData, jointIndex, jointValue);
          }
          else
          {
            // Any element that does not split into exactly two parts is positional: its first part
            // is parsed as a plain number, with no variable replacement, expression evaluation or
            // degree conversion, and it sets joint i - 2.
            jointValueStr = tokens[0];
            double jointValue = COlpUtilMisc.StringToDouble(jointValueStr);

            COlpUtilMisc.UpdateJointValueInPoseData(targetPoseData, i - 2, jointValue);
          }
        }
      }
      #endregion OlpCommand

      return true;
    }

    /// <summary>
    /// Drives one device toward the joint values parsed from the command, and passes
    /// synchWithRobotMotion on to SimulateDriveDevice. A parse failure skips the command after the
    /// extractor has reported it.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDriveDeviceJoints(
      COlpUtilLocation loc,
      bool synchWithRobotMotion,
      COlpUtilRoboticCommand controllerCommand,
      string[] commandElements)
    {
      ITxDevice device;
      TxPoseData targetPoseData;
      if (!ExtractDriveDeviceJointsParameters(loc, controllerCommand, commandElements, out device, out targetPoseData))
      {
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      return SimulateDriveDevice(loc, device, targetPoseData, synchWithRobotMotion, null, null);
    }

    /// <summary>
    /// Collects device:pose pairs from element 1 onward and drives all the devices together through
    /// the list-based SimulateDriveDevices overload. The device and pose lists stay index-aligned,
    /// because each pair is added to both lists or to neither.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDriveDevices(
      COlpUtilLocation loc,
      bool synchWithRobotMotion,
      COlpUtilRoboticCommand controllerCommand,
      string[] commandElements)
    {
      List<ITxDevice> devList = new List<ITxDevice>();
      List<TxPose> posList = new List<TxPose>();

      for (int i = 1; i < commandElements.Length; i++)
      {
        string[] deviceAndPoseNames = Regex.Split(commandElements[i], ":");
        // Elements that do not split into exactly two parts are skipped silently; if no element
        // qualifies, empty lists are passed on.
        if (deviceAndPoseNames.Length == 2)
        {
          string deviceName = deviceAndPoseNames[0];
          string poseName = deviceAndPoseNames[1];
          ITxDevice dev = GetDeviceByName(loc, deviceName);
          // A single unknown device or pose aborts the whole command, so no device in the
          // instruction is driven.
          if (dev == null)
          {
            m_sim.ReportError("SIM_DRIVE_DEVICES_FAILED_DEVICE_NOT_FOUND", deviceName);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
          }

          TxPose pos = COlpUtilMisc.GetPoseByName(dev, poseName);
          if (pos == null)
          {
            m_sim.ReportError("SIM_DRIVE_DEVICES_FAILED_POSE_DEVICE_NOT_FOUND", deviceName, poseName);
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
          }

          devList.Add(dev);
          posList.Add(pos);
        }
      }

      return SimulateDriveDevices(loc, devList, posList, synchWithRobotMotion, null, null);
    }

    /// <summary>
    /// Schedules the wait-device step to run after full arrival at the location; the pose is looked
    /// up only when that step runs.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateWaitDevice(COlpUtilLocation loc, String poseName)
    {
      ArrayList actionParams = new ArrayList();
      actionParams.Add(poseName);
      return m_sim.PerformActionAfterFullArrival(loc, this.SimulateWaitDeviceStep2, actionParams);
    }

    /// <summary>
    /// Subscribes to a notification that m_currDestination has reached the named pose and returns
    /// WAIT_CALLBACK, so the simulation holds here until that notification arrives. A missing
    /// device or an unknown pose is reported, and the simulation moves on without waiting.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateWaitDeviceStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateDriveDeviceStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      String poseName = actionParams[0] as string;
      if (poseName == null)
      {
        m_sim.ReportInternalError("SimulateDriveDeviceStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      if (m_currDestination != null)
      {
        TxPose poseToWaitFor = COlpUtilMisc.GetPoseByName(m_currDestination, poseName);
        if (poseToWaitFor != null)
        {
          OlpUtilOnTuneEventDelegate onTuneStart = null;
          ArrayList tuneStartParams = null;

          // PerformActionsBeforeWaitDevice may fill in a tune-start callback and its parameters by
          // ref. Otherwise both stay null and are registered as null.
          PerformActionsBeforeWaitDevice(loc, ref onTuneStart, ref tuneStartParams);

          m_sim.RegisterToDeviceReachedPoseNotification(m_currDestination, poseToWaitFor, onTuneStart, tuneStartParams);
          return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }
        else
        {
          this.m_sim.ReportError("SIM_WAITDEVICE_FAILED_NO_VALID_POSE", poseName);
        }
      }
      else
      {
        this.m_sim.ReportError("SIM_WAITDEVICE_FAILED_NO_DESTINATTION");
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Takes the object to hide from composite object element 1, or from the third
    /// whitespace-separated token of the command text, which is looked up as a Robcad id after
    /// variable replacement. Any failure to find the object leaves disp null, and the overload
    /// reports it.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateBlank(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
    {
      ITxDisplayableObject disp = null;
      if (controllerCommand.IsComposite) // blank command with object
      {
        disp = controllerCommand.GetObjectElement(1) as ITxDisplayableObject;
      }
      else
      {
        string[] tokens = Regex.Split(controllerCommand.Text, "\\s+");
        if (tokens.Length >= 3) // blank command with 3 fields (object)
        {
          disp = COlpUtilMisc.FindDisplayableObjectByRobcadIdInCell(ReplaceVariables(tokens[2]));
        }
      }

      return SimulateBlank(loc, disp);
    }

    /// <summary>
    /// Checks the object before scheduling: a null object, or one whose visibility is
    /// Uninitialized, is reported and not queued. Otherwise SimulateBlankStep2 hides it at the
    /// location.
    /// </summary>
    protected internal EnumOlpUtilSimulationStatus SimulateBlank(COlpUtilLocation loc, ITxDisplayableObject obj)
    {
      if (obj == null)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_BLANK_NAME);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      if (obj.Visibility == TxDisplayableObjectVisibility.Uninitialized)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE_BLANK_OBJECT_CANNOT_BE_BLANKED", obj.Name);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      ArrayList actionParams = new ArrayList();
      actionParams.Add(obj);

      return m_sim.PerformActionAtLocation(loc, this.SimulateBlankStep2, actionParams);
    }

    /// <summary>
    /// Hides the object through the engine services. Any exception is reported as a failed blank
    /// instead of stopping the simulation.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateBlankStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateBlankStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      ITxDisplayableObject disp = actionParams[0] as ITxDisplayableObject;
      if (disp == null)
      {
        m_sim.ReportInternalError("SimulateBlankStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      try
      {
        m_sim.ReportSimulationViewMessage("Blanking {0}", disp.Name);
        m_sim.EngineServices.Blank(disp);
      }
      catch
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_BLANK_NAME);
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Picks the manufacturing feature of this location to hide. For a weld location it is the weld
    /// point, but a seam location with a parent seam operation uses that operation's seam feature
    /// instead, because the seam check runs second.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateBlankMfg(COlpUtilLocation loc)
    {
      ITxDisplayableObject obj = null;
      TxWeldLocationOperation wld = loc.TxLocation as TxWeldLocationOperation;
      if (wld != null)
      {
        obj = wld.WeldPoint;
      }
      if (loc.IsSeam && loc.ParentSeamOperation != null)
      {
        obj = loc.ParentSeamOperation.SeamMfgFeature as ITxDisplayableObject;
      }

      if (obj == null)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_BLANK_MFG_NAME);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      return SimulateBlank(loc, obj);
    }

    /// <summary>
    /// Element 1 names a robotic operation in the cell, and its object is hidden at this location.
    /// Commands without a name are reported and skipped.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateBlankPath(COlpUtilLocation loc, String[] saCmdElts)
    {
      if (saCmdElts.Length < 2)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_BLANK_PATH);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      String sCalledOpName = saCmdElts[1];
      COlpUtilRobotSystemRoboticOperation calledRop = GetCalledOperationByNameInCell(sCalledOpName);
      if (calledRop == null)
      {
        m_sim.ReportError("SIM_INSTRUCTION_FAILED_OPERATION_NOT_FOUND", C_STR_BLANK_PATH);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      ArrayList actionParams = new ArrayList();
      actionParams.Add(calledRop);

      return m_sim.PerformActionAtLocation(loc, this.SimulateBlankPathStep2, actionParams);
    }

    /// <summary>
    /// Hides the operation's TxObject cast to a displayable object. An exception from the engine is
    /// reported as a failed blank path.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateBlankPathStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateBlankPathStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      COlpUtilRobotSystemRoboticOperation rob = actionParams[0] as COlpUtilRobotSystemRoboticOperation;
      if (rob == null)
      {
        m_sim.ReportInternalError("SimulateBlankPathStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      try
      {
        m_sim.ReportSimulationViewMessage("Blanking {0}", rob.Name);
        m_sim.EngineServices.Blank(rob.TxObject as ITxDisplayableObject);
      }
      catch
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_BLANK_PATH);
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Mirrors SimulateBlank. The object to show comes from composite object element 1, or from the
    /// third whitespace token looked up as a Robcad id after variable replacement.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDisplay(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
    {
      ITxDisplayableObject disp = null;
      if (controllerCommand.IsComposite) // display command with object
      {
        disp = controllerCommand.GetObjectElement(1) as ITxDisplayableObject;
      }
      else
      {
        string[] tokens = Regex.Split(controllerCommand.Text, "\\s+");
        if (tokens.Length >= 3) // display command with 3 fields (object)
        {
          disp = COlpUtilMisc.FindDisplayableObjectByRobcadIdInCell(ReplaceVariables(tokens[2]));
        }
      }

      return SimulateDisplay(loc, disp);
    }

    /// <summary>
    /// A null object, or one whose visibility is Uninitialized, is reported and not queued;
    /// otherwise SimulateDisplayStep2 shows it at the location.
    /// </summary>
    protected internal EnumOlpUtilSimulationStatus SimulateDisplay(COlpUtilLocation loc, ITxDisplayableObject obj)
    {
      if (obj == null)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DISPLAY_NAME);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      if (obj.Visibility == TxDisplayableObjectVisibility.Uninitialized)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE_DISPLAY_OBJECT_CANNOT_BE_DISPLAYED", obj.Name);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      ArrayList actionParams = new ArrayList();
      actionParams.Add(obj);

      return m_sim.PerformActionAtLocation(loc, this.SimulateDisplayStep2, actionParams);
    }

    /// <summary>
    /// Shows the object through the engine services and reports any exception as a failed display.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDisplayStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateDisplayStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      ITxDisplayableObject disp = actionParams[0] as ITxDisplayableObject;
      if (disp == null)
      {
        m_sim.ReportInternalError("SimulateDisplayStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      try
      {
        m_sim.ReportSimulationViewMessage("Displaying {0}", disp.Name);
        m_sim.EngineServices.Display(disp);
      }
      catch
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DISPLAY_NAME);
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Same feature choice as SimulateBlankMfg: the weld point for weld locations, replaced by the
    /// parent seam operation's feature when the location is a seam.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDisplayMfg(COlpUtilLocation loc)
    {
      ITxDisplayableObject obj = null;
      TxWeldLocationOperation wld = loc.TxLocation as TxWeldLocationOperation;
      if (wld != null)
      {
        obj = wld.WeldPoint;
      }
      if (loc.IsSeam && loc.ParentSeamOperation != null)
      {
        obj = loc.ParentSeamOperation.SeamMfgFeature as ITxDisplayableObject;
      }
      if (obj == null)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DISPLAY_MFG_NAME);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      return SimulateDisplay(loc, obj);
    }

    /// <summary>
    /// Element 1 names the robotic operation whose object is shown at this location; a missing name
    /// or operation is reported.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDisplayPath(COlpUtilLocation loc, String[] saCmdElts)
    {
      if (saCmdElts.Length < 2)
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DISPLAY_PATH);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      String sCalledOpName = saCmdElts[1];
      COlpUtilRobotSystemRoboticOperation calledRop = GetCalledOperationByNameInCell(sCalledOpName);
      if (calledRop == null)
      {
        m_sim.ReportError("SIM_INSTRUCTION_FAILED_OPERATION_NOT_FOUND", C_STR_DISPLAY_PATH);
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      ArrayList actionParams = new ArrayList();
      actionParams.Add(calledRop);

      return m_sim.PerformActionAtLocation(loc, this.SimulateDisplayPathStep2, actionParams);
    }

    /// <summary>
    /// Shows the operation's TxObject through the engine services and reports any exception as a
    /// failed display path.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateDisplayPathStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 1)
      {
        m_sim.ReportInternalError("SimulateDisplayPathStep2 - wrong parameter number");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      COlpUtilRobotSystemRoboticOperation rob = actionParams[0] as COlpUtilRobotSystemRoboticOperation;
      if (rob == null)
      {
        m_sim.ReportInternalError("SimulateDisplayPathStep2 - wrong parameter type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      try
      {
        m_sim.ReportSimulationViewMessage("Displaying {0}", rob.Name);
        m_sim.EngineServices.Display(rob.TxObject as ITxDisplayableObject);
      }
      catch
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_DISPLAY_PATH);
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }


    /// <summary>
    /// Finds the gripper and the frame to grip with, then schedules SimulateGripStep2 after full
    /// arrival. The gripper starts as the location's active gripper, but a gripper owning the
    /// resolved frame takes precedence over it.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateGrip(COlpUtilLocation loc, COlpUtilRoboticCommand controllerCommand)
    {
      TxGripper gripper = null;
      try
      {
        gripper = this.GetActiveGripper(loc);
      }
      catch
      {
        m_sim.ReportError("SIM_GRIP_FAILED_WRONG_TOOL_TYPE");
      }

      if (gripper == null)
      {
        m_sim.ReportError("SIM_GRIP_FAILED_NO_VALID_GRIPPER");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      TxFrame gripFrame = null;
      if (controllerCommand.IsComposite) // grip command with objects
      {
        gripFrame = controllerCommand.GetObjectElement(1) as TxFrame;
      }
      #region OlpCommand
      else
      {
        string[] tokens = Regex.Split(controllerCommand.Text, "\\s+");
        // The frame name is the third whitespace-separated token. It is looked up first under the
        // active gripper and then in the whole cell.
        if (tokens.Length >= 3) // grip command with 2/3 fields (frame[,duration])
        {
          String sFrameName = tokens[2];
          gripFrame = COlpUtilMisc.GetFrameByName(gripper, sFrameName);
          if (gripFrame == null) // in some cases IK fails when tool is changed, and only finds the frame as a child of the "world".
          {
            gripFrame = COlpUtilMisc.GetFrameByNameInCell(sFrameName);
          }
        }
      }
      #endregion OlpCommand

      if (gripFrame != null)
      {
        TxGripper gripperFromGrippingFrame = COlpUtilMisc.GetGripperFromGrippingFrame(gripFrame);
        if (gripperFromGrippingFrame != null)
        {
          gripper = gripperFromGrippingFrame;
        }
      }

      // A command that yields no frame falls through to a generic grip failure, so only a gripper
      // and frame pair is ever queued.
      if (gripper != null && gripFrame != null)
      {
        ArrayList actionParams = new ArrayList();
        actionParams.Add(gripper);
        actionParams.Add(gripFrame);
        return m_sim.PerformActionAfterFullArrival(loc, SimulateGripStep2, actionParams);
      }
      m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_GRIP_NAME);
      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Grips through the engine services with the queued gripper and frame. Only a missing gripper
    /// is rejected here, and the frame may be null. Engine exceptions are reported as a failed
    /// grip.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateGripStep2(COlpUtilLocation loc, ArrayList actionParams)
    {
      if (actionParams.Count != 2)
      {
        m_sim.ReportInternalError("SimulateGripStep2 : wrong number of parameters");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      TxGripper gripper = actionParams[0] as TxGripper;
      TxFrame frame = actionParams[1] as TxFrame;
      if (gripper == null)
      {
        m_sim.ReportInternalError("SimulateGripStep2 : wrong params type");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      try
      {
        if (frame != null)
        {
          m_sim.ReportSimulationViewMessage("Gripping with gripper {0} and frame {1}", gripper.Name, frame.Name);
        }
        else
        {
          m_sim.ReportSimulationViewMessage("Gripping with gripper {0}", gripper.Name);
        }

        m_sim.EngineServices.Grip(gripper, frame);
      }
      catch
      {
        m_sim.ReportError("SIM_FAILED_TO_EXECUTE", C_STR_GRIP_NAME);
      }

      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
    }

    /// <summary>
    /// Splits the timer instruction on commas. It accepts two fields, name and state, or four
    /// fields, name, message, duration and state. The state field turns the timer on or off.
    /// </summary>
    private EnumOlpUtilSimulationStatus SimulateTimer(COlpUtilLocation loc, String instruction)
    {
      String sTimerName = "";
      String sMessage = "";
      int iDuration = -1;

      int iCurIndex = -1;

      string[] tokens = Regex.Split(instruction, ",");
      if (tokens.Length != 2 && tokens.Length != 4)
      {
        m_sim.ReportError("SIM_TIMER_WRONG_NUMBER_OF_PARAMETERS");
        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      // The name field loses surrounding '#' characters and whitespace, then a leading "TIMER" in
      // any case. For example, "#Timer 3" becomes "3".
      sTimerName = tokens[0].Trim(new char[] { '#' }).Trim();
      if (sTimerName.ToUpperInvariant().StartsWith("TIMER"))
      {
        sTimerName = sTimerName.Substring(5).Trim();
      }

      iCurIndex = 1;

      // If message exists, the state is the last field
      if (tokens.Length == 4)
      {
        sMessage = tokens[1].Trim();
        iDuration = COlpUtilMisc.StringToInt(tokens[2].Trim());
        iCurIndex = 3;
      }

      // Only the state ON, in any case and ignoring surrounding spaces, starts the timer with the
      // message and duration; every other value switches it off. For example, "#TIMER 3, ON"
      // starts timer "3" with an empty message and duration -1, while "#TIMER A, msg, 10, OFF"
      // switches timer "A" off and does not use the message or the duration.
      if (tokens[iCurIndex].Trim().ToUpperInvariant() == "ON")
      {
        return this.SimulateTimerOn(loc, sTimerName, sMessage, iDuration);
      }

      return SimulateTimerOff(loc, sTimerName);
    }
  }
}
