/*
 * Runs a robot program simulation one step at a time. Each call to SimulateOneStep first runs one
 * queued location-reached callback. If none is queued, it takes the next item from the traverser
 * on top of a stack of traversers and sends it to the location, command or multi-robot handling.
 * The rest of the class supports this: signal lookup, breakpoint checks, lazily built helper
 * frames, message prefixes and Init. Init must run first, because it resolves the robot system,
 * builds the command executor and pushes the root traverser that SimulateOneStep reads from.
 */
namespace TxEuOlpUtil
{
  using System;
  using System.Diagnostics;
  using System.Reflection;
  using System.Security.Cryptography.X509Certificates;
  using Tecnomatix.DnSoftwareAnalyticsServices;
  using EngineeringInternalExtension;
  using EMPAPPCLIENTMANAGERLib;
  using EMPTYPELIBRARYLib;
  using EMPUSERMGMTLib;
  using Microsoft.Win32;
  using Tecnomatix.Engineering;
  using Tecnomatix.Engineering.Olp;
  using Tecnomatix.Engineering.Olp.Optimizer;
  using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
  using Tecnomatix.Engineering.PrivateImplementationDetails;
  using TxEu.EngineeringExtensions;

  public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
  {
    /// <summary>
    /// Returns false when there is nothing to step: the simulation is not initialized, is waiting
    /// for a time, or has ended (the end also triggers cleanup). Otherwise it returns true and sets
    /// rc to the outcome of the one step it handled. Only one pending callback or one traverser
    /// item is handled per call.
    /// </summary>
    internal bool SimulateOneStep(out EnumOlpUtilSimulationStatus rc)
    {
      // Stays NOT_SIMULATED unless a handler below sets it. In particular, a pending entry that is
      // not COlpUtilOnLocationReachedDelegateData is still dequeued but leaves rc untouched.
      rc = EnumOlpUtilSimulationStatus.NOT_SIMULATED;

      bool bHandled = false;
      m_bSkipToOccured = false;
      // Queued location-reached callbacks are handled first-in first-out, one per call, before the
      // traverser is advanced.
      if (null != m_pendingOnLocationReachDelegateDataArray && m_pendingOnLocationReachDelegateDataArray.Count > 0)
      {
        COlpUtilOnLocationReachedDelegateData onLocReachDelegateData = m_pendingOnLocationReachDelegateDataArray[0] as COlpUtilOnLocationReachedDelegateData;
        m_pendingOnLocationReachDelegateDataArray.RemoveAt(0);
        if (null != onLocReachDelegateData)
        {
          bHandled = true;
          ReportDebugNote("Call Pending Delegate " + onLocReachDelegateData.Location.Name + ": " + onLocReachDelegateData.CallBack.Method.Name);
          rc = onLocReachDelegateData.CallBack(onLocReachDelegateData.Location, onLocReachDelegateData.AdditionalParams);
        }
      }

      if (!bHandled)
      {
        IOlpUtilSimulationStep simulationStep = null;

        // No traverser means Init has not pushed one yet, so there is nothing to simulate.
        if (null == CurrentLocationsAndCommandsTraverser) // Initial
          return false;
        else
          simulationStep = CurrentLocationsAndCommandsTraverser.NextItem();

        // When the top traverser is exhausted it is popped and the one below resumes. The bottom
        // traverser is never popped here, so Count > 1 keeps at least one on the stack.
        while (null == simulationStep && m_stkLocationsAndCommandsTraversers.Count > 1)
        {
          PopCurrentLocationsAndCommandsTraverser();
          simulationStep = CurrentLocationsAndCommandsTraverser.NextItem();
        }

        if (null == simulationStep)
        {
          // Time-based waits are still pending, so the end is not reached yet. Returning false
          // without cleanup lets a later call continue.
          if (IsWaitingForTimeReached)
            return false;

          // SimulationProcessEnded may start one last full-accuracy motion and return false. In
          // that case cleanup waits for a later call, when the forced flag makes it return true.
          if (SimulationProcessEnded())
          {
            // Each location that got a started notification gets a matching ended notification
            // before the list is cleared.
            foreach (COlpUtilLocation loc in m_processingStartedLocations)
            {
              NotifyProcessingTargetEnded(loc);
            }
            m_processingStartedLocations.Clear();
            
            UnregisterNotTriggeredGlobalInterrupts();

            if (null != m_engineServices)
            {
              ReportDebugNote("Simulation Process Ended");
              ReportSimulationViewMessage("Simulation completed");
              m_engineServices.SimulationProcessEnded();
            }
            // m_engineServices is cleared even when it was already null. The dummy objects,
            // traversers and file handles are then released in the same order on every end.
            m_engineServices = null;
            DeleteDummySimulationObjects();
            ClearCurrentLocationsAndCommandsTraverser();
            m_commandExecutor.CloseOpenFileHandles();
          }

          return false;
        }

        COlpUtilLocation position = simulationStep as COlpUtilLocation;
        if (null != position)
        {
          // When motion is forbidden the location is not consumed as a move. PROCESS_NEXT_STEP is
          // returned at once, so none of the motion setup below runs.
          if (CheckMotionForbidden())
          {
            rc = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            return true;
          }
          // When stepping into the location where a breakpoint paused, the stored circular via is
          // kept. Otherwise it is kept only if the previous location (CurrentSimulatedLocation
          // still holds it here) is a dummy relative-move location that is a circular via.
          if (!position.Equals(m_currentBreakPointSimulationStep))
          {
            if (!IsDummyRelMoveLocation(CurrentSimulatedLocation) || !CurrentSimulatedLocation.IsCircularVia)
              m_currentCircViaLoc = null;
          }
          CurrentSimulatedLocation = position;
          m_prevSimulatedCommand = null;
          // The location is wrapped through the robot system, which may replace
          // m_currentSimulatedLoc. The code below uses the field, not position.
          RobotSystem.WrapLocation(ref m_currentSimulatedLoc);

          TxRRSMotionType motionType = CurrentMotionType;
          if (AutoTeach && null != m_currentSimulatedLoc.PoseTargetName)
          {
            TxPose pose = RobotSystem.Robot.GetPoseByName(m_currentSimulatedLoc.PoseTargetName);
            if (null != pose)
              m_currentSimulatedLoc.PoseTarget = pose;
          }
          else if (AutoTeach && null != m_currentSimulatedLoc.CheckGetTaughtPoseData(false))
          {
            m_currentSimulatedLoc.SetTaughtPoseData(m_currentSimulatedLoc.CheckGetTaughtPoseData(false), true);
          }

          if (TxRRSMotionType.CircularVia == motionType
              || (TxRRSMotionType.Circular == motionType && m_currentSimulatedLoc.IsCircular)
             )
          {
            // In two-target mode a circular via location and the following circular location are
            // simulated as one step. The via is kept in m_currentCircViaLoc and the traverser
            // moves on to the next location. Customized locations and a resumed breakpoint
            // location skip this pairing.
            if (EnumOlpUtilCircularSimulationMode.WITH_TWO_TARGETS == this.CircularSimulationMode 
                && !m_currentSimulatedLoc.IsCustomized
                && !position.Equals(m_currentBreakPointSimulationStep)) // Locations that are traversed campus style are not executed but appear as a breakpoint position.
            {
              m_currentCircViaLoc = m_currentSimulatedLoc; // '.IsCircularVia' is bound to '.m_currentCircViaLoc' 
              // Read before NextLocation moves past any commands between the two locations. Those
              // commands are skipped and only a warning is given.
              bool nextIsCommand = CurrentLocationsAndCommandsTraverser.IsNextItemACommand;
              CurrentSimulatedLocation = CurrentLocationsAndCommandsTraverser.NextLocation();
              // The pairing needs a following circular location. A missing or non-circular one
              // fails the whole simulation and clears the via.
              if (null == m_currentSimulatedLoc || !m_currentSimulatedLoc.IsCircular)
              {
                ReportError("CIRCULAR_MOTIONS_MUST_CONSIST_OF_TWO_LOCATIONS");
                m_currentCircViaLoc = null;
                SimulationProcessFailed();
                return false;
              }
              
              RobotSystem.WrapLocation(ref m_currentSimulatedLoc);
              if (nextIsCommand)
              {
                ReportWarning("COMMANDS_IGNORED_ON_CIRC_VIA_LOCS");
              }
            }
          }

          CheckLocationCommands(m_currentSimulatedLoc);

          rc = SimulateCustomizedMotionLocation();
          
          // A default moving-to-target-ended notification is added after the current item only
          // when the program has no such instruction before the next location, the location is not
          // customized and the controller does not handle this notification itself. The via gets
          // its own notification.
          if (!DoesInstructionAppearBeforeNextLocation(C_REGEX_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND) 
            && !position.IsCustomized
            && !IsMovingToTargetNotificationControllerSpecific)
          {
            CurrentLocationsAndCommandsTraverser.AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(m_currentSimulatedLoc);
            if (m_currentCircViaLoc != null)
            {
              CurrentLocationsAndCommandsTraverser.AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(m_currentCircViaLoc);
            }
          }
          if (m_currentCircViaLoc != null)
          {
            // The via is announced before the endpoint. In that case it is flagged true, and the
            // endpoint is flagged false.
            NotifyProcessingTargetStarted(m_currentCircViaLoc, true);
          }
          NotifyProcessingTargetStarted(m_currentSimulatedLoc, false);

          // A current breakpoint pauses the simulation until a resume callback arrives. The paused
          // location is stored so that HasActiveBreakPoint skips it once on resume, instead of
          // stopping again.
          if (null != m_currentBreakPoint)
          {
            // Do not continue until resume callback is called.
            rc = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;

            m_currentBreakPointSimulationStep = m_currentSimulatedLoc; 
          }

          // Customized locations and paused steps leave the current view message unchanged. Dummy
          // relative-move locations go to the simulation view rather than the program view.
          if (!m_currentSimulatedLoc.IsCustomized && null == m_currentBreakPoint)
          {
            // Do not override message on pause.
            if (IsDummyRelMoveLocation(m_currentSimulatedLoc))
              ReportSimulationViewMessage(m_currentSimulatedLoc.SimProgramView);
            else
              ReportProgramViewMessage(m_currentSimulatedLoc.SimProgramView);
          }

          // A customized motion that returns NOT_SIMULATED falls back to the default location
          // simulation. The move message is only shown when no breakpoint is pausing.
          if (EnumOlpUtilSimulationStatus.NOT_SIMULATED == rc)
          {
            if (null == m_currentBreakPoint)
            {
              if (null != CurrentSimulatedOperation)
                DisplayMessage("MOVE_TO_OP_LOC", m_currentSimulatedLoc.Name, CurrentSimulatedOperation.Name);
              else
                DisplayMessage("MOVE_TO_LOC", m_currentSimulatedLoc.Name);
            }
            rc = SimulateLocation(EnumOlpUtilBool.UNDEFINED);
          }
        }
        else
        {
          COlpUtilRoboticCommand cmd = simulationStep as COlpUtilRoboticCommand;
          if (null != cmd)
          {
            // The previous command is only tracked across consecutive commands. The location and
            // multi-robot branches clear it.
            m_prevSimulatedCommand = m_currentSimulatedCommand;
            m_currentSimulatedCommand = cmd;
            rc = SimulateCommand();
            // Commands that no handler recognizes are not errors. They are logged as debug notes
            // and stepping goes on.
            if (EnumOlpUtilSimulationStatus.NOT_SIMULATED == rc)
            {
              ReportDebugNote("Unknown instruction \"{0}\" ignored", cmd.Text);
            }
          }
          else
          {
            COlpUtilMultiRobotSyncMotionStep multiRobotMotionStep = simulationStep as COlpUtilMultiRobotSyncMotionStep;
            if (null != multiRobotMotionStep)
            {
              // The notified location stands in for the whole synchronized step. It gets the same
              // end-notification insertion and start notification as a single location, and
              // becomes the current simulated location.
              m_currentMultiRobotMotionStep = multiRobotMotionStep;
              m_prevSimulatedCommand = null;

              // Add a 'command' to call this after the first location is simulated (= is reached).
              //     - The notification will be done just before moving to the next step.
              if (!IsMovingToTargetNotificationControllerSpecific)
                CurrentLocationsAndCommandsTraverser.AddNotifyMovingToTargetEndedDefaultCommandAfterCurrentItem(multiRobotMotionStep.SimNotifiedLocation);

              NotifyProcessingTargetStarted(multiRobotMotionStep.SimNotifiedLocation, false);
              CurrentSimulatedLocation = multiRobotMotionStep.SimNotifiedLocation;
              // A breakpoint pauses the multi-robot step before any motion. Otherwise cooperative
              // mode and synchronized mode each use their own simulation routine.
              if (null != m_currentBreakPoint)
              {
                // Do not continue until resume callback is called.
                rc = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
              }
              else if (EnumOlpUtilRobotCooperationMode.COOP == m_cooperationMode)
              {
                rc = SimulateMultiRobotCoopMotionStep(multiRobotMotionStep);
              }
              else
              {
                rc = SimulateMultiRobotSyncMotionStep(multiRobotMotionStep);
              }
            }
          }
        }
      }

      // Only FAILURE needs extra work here: it marks the whole process as failed. Every other
      // status still returns true, meaning a step was handled.
      switch (rc)
      {
        case EnumOlpUtilSimulationStatus.FAILURE:
          SimulationProcessFailed();
          break;
        case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
          break;
        case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
          break;
        case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
          break;
        default:
          break;
      }
      return true;
    }

    /// <summary>
    /// Signals are resolved along one of three paths. A group alias defined as an int yields a bool
    /// from the group. A bool-list alias yields an int assembled from its member signals. Any other
    /// name is mapped to an alias group name or a private signal name and then read from the engine
    /// services. The message reports bools as integers, but the returned object keeps its original
    /// type.
    /// </summary>
    internal object GetSignalValue(string signalName)
    {
      string groupNameIfAlias = null;
      string originalAliasName = null;
      object signalValue = null;

      IOlpUtilGroupSignal olpUtilGroupSignal = null;
      if (m_robotSystem.IsSignalAlias(signalName, out olpUtilGroupSignal))
      {
        COlpUtilGroupSignalDefinedAsInt plcGroupSignal = olpUtilGroupSignal as COlpUtilGroupSignalDefinedAsInt;
        if (null != plcGroupSignal)
        {
          // An UNDEFINED group value leaves signalValue null. For this alias path the engine
          // services are not queried.
          EnumOlpUtilBool aliasGroupSignalValue = plcGroupSignal.GetSignalValue(this, signalName);
          originalAliasName = signalName;
          signalName = plcGroupSignal.GroupSignalName;
          if (aliasGroupSignalValue != EnumOlpUtilBool.UNDEFINED)
            signalValue = (aliasGroupSignalValue == EnumOlpUtilBool.TRUE);
        }
        else
        {
          COlpUtilGroupSignalDefinedAsBoolList boolListGroupSignal = olpUtilGroupSignal as COlpUtilGroupSignalDefinedAsBoolList;
          if (null != boolListGroupSignal)
          {
            int aliasGroupSignalValue = boolListGroupSignal.GetSignalValue(this);
            originalAliasName = signalName;
            // The reported name spans the first and last member signals, written as
            // "first...last". For example, members A, B and C give "A...C".
            signalName = boolListGroupSignal.BoolSignalNames[0] + "..." + boolListGroupSignal.BoolSignalNames[boolListGroupSignal.BoolSignalCount - 1];
            // The group returns -99999 in place of a value, and then signalValue stays null.
            if (aliasGroupSignalValue != -99999)
              signalValue = aliasGroupSignalValue;
          }
        }
      }
      else
      {
        // This overload of IsSignalAlias gives back only the group name. The value is then read
        // from the engine under that name.
        if (m_robotSystem.IsSignalAlias(signalName, out groupNameIfAlias))
        {
          originalAliasName = signalName;
          signalName = groupNameIfAlias;
        }
        else
        {
          // Robot controller supports custom group names (isn't just an alias)
          ITxPlcSignal plcSignal = RobotSystem.GetSignalByName(signalName);
          if (null != plcSignal)
            signalName = COlpUtilMisc.GetSignalPrivateName(plcSignal);
        }
        // The engine is queried with the resolved name, either the group name or the private
        // signal name, not the name the caller passed in.
        signalValue = EngineServices.GetSignalValue(signalName);
      }
      
      object rc = signalValue;
      
      // Report boolean values as integers.
      if (rc is bool)
        rc = COlpUtilMisc.BoolToInt((bool)rc);
      
      if (null != originalAliasName)
        ReportSimulationViewMessage("Evaluate signal {0} ({1}): {2}", signalName, originalAliasName, rc);
      else
        ReportSimulationViewMessage("Evaluate signal {0}: {1}", signalName, rc);

      return signalValue;
    }

    /// <summary>
    /// Returns the enabled breakpoint on the location's object, or null. When the location is the
    /// one where the last breakpoint paused, that marker is cleared and null is returned once, so
    /// resuming continues past it.
    /// </summary>
    internal TxBreakPoint HasActiveBreakPoint(COlpUtilLocation loc)
    {
      if (null == loc || null == m_breakPointsService || IgnoreBreakPoints)
        return null;

      if (loc.Equals(m_currentBreakPointSimulationStep))
      {
        m_currentBreakPointSimulationStep = null;
        return null;
      }

      TxBreakPoint breakPoint = m_breakPointsService.HasBreakPoint(loc.TxObject);
      if (null != breakPoint && breakPoint.IsEnabled)
        return breakPoint;

      return null;
    }

    /// <summary>
    /// Get the enabled break point of the command.
    /// If the command is part of a customized command, the break point of its most outer customized parent is returned.
    /// </summary>
    internal TxBreakPoint HasActiveBreakPoint(COlpUtilRoboticCommand cmd)
    {
      if (null == cmd || null == m_breakPointsService || IgnoreBreakPoints)
        return null;
      
      // Same one-time skip as for locations. The marker clears on the first check of the paused
      // step.
      if (cmd.Equals(m_currentBreakPointSimulationStep))
      {
        m_currentBreakPointSimulationStep = null;
        return null;
      }
      
      TxBreakPoint breakPoint = null;

      COlpUtilRoboticOperation subOperationEnded;
      // A command that ends a sub-operation is checked against the breakpoint on that operation.
      // Its own object is never checked.
      if (cmd.IsNotifySubOperationEndedCommand(out subOperationEnded))
      {
        breakPoint = m_breakPointsService.HasBreakPoint(subOperationEnded.TxObject);
        if (null != breakPoint && breakPoint.IsEnabled)
          return breakPoint;

        return null;
      }
      
      // In case the command is a customized command, 
      // the breakpoints service only returns break points on the most outer parent of the command
      COlpUtilRoboticCommand firstCustomizedCommandParent = cmd.ParentCustomizedCommand;
      // m_CustomizedCommandLastParent remembers the customized parent that was last checked. Later
      // non-customized children of that same parent return null, so the parent's breakpoint stops
      // only once. A non-customized command with no customized parent resets the memory.
      if (null != firstCustomizedCommandParent && firstCustomizedCommandParent.IsCustomizedCommand)
      {
        if (m_CustomizedCommandLastParent == firstCustomizedCommandParent.TxCommand && !cmd.IsCustomizedCommand)
          return null;
        breakPoint = m_breakPointsService.HasBreakPoint(firstCustomizedCommandParent.TxCommand);
        m_CustomizedCommandLastParent = firstCustomizedCommandParent.TxCommand;
      }
      else
      {
        m_CustomizedCommandLastParent = null;
        
        // Commands without an underlying object cannot carry a breakpoint.
        if (cmd.TxCommand == null)
          return null;
        
        breakPoint = m_breakPointsService.HasBreakPoint(cmd.TxCommand);
      }

      if (null != breakPoint && breakPoint.IsEnabled)
        return breakPoint;

      return null;
    }

    /// <summary>
    /// A timeout of zero or less returns the expression unchanged. A positive timeout appends the
    /// formatted seconds in brackets.
    /// </summary>
    internal string BuildWaitSignalsWithTimeOutReportMessageForCTR(string sWaitExpression, double dTimeOut)
    {
      string res = sWaitExpression;
      if (dTimeOut > 0)
        res += string.Format(" [TimeOut {0}sec]", COlpUtilMisc.DoubleToString(dTimeOut));

      return res;
    }

    /// <summary>
    /// Update trigger value of CTR var monitoring, if needed (trigger function is called only when var value has really changed
    /// </summary>
    internal void NotifyVariableValueChanged(COlpUtilSimVariable var)
    {
      if (null != var && null != ControllerFacadeService)
      {
        // An enum representation, when one exists, replaces the raw string. The facade then
        // compares the value and fires its trigger only on a real change.
        string newValue = var.ValueAsString;
        string enumRepr = GetSimulationVariableEnumRepresentation(var);
        if (null != enumRepr)
          newValue = enumRepr;

        ControllerFacadeService.TriggerValueChangedIfNeeded(var.Name, newValue);
      }
    }

    internal bool Stopped { get { return m_bStopped; } }
    internal bool DeleteWaitOnStop { get { return m_bDeleteWaitOnStop; } set { m_bDeleteWaitOnStop = value; } }
    internal bool StoppedByProgramInstruction { set { m_bStoppedByProgramInstruction = value; } }

    internal COlpUtilDefaultCommandExecutor CommandExecutor { get { return m_commandExecutor; } }

    /// <summary>
    /// Empty for null or for an object that is neither a location nor a robotic operation.
    /// </summary>
    internal string CurrentSimulatedObjectName
    {
      get
      {
        string name = string.Empty;
        if (m_currentSimulatedObject is COlpUtilLocation)
        {
          name = (m_currentSimulatedObject as COlpUtilLocation).Name;
        }
        else if (m_currentSimulatedObject is COlpUtilRoboticOperation)
        {
          name = (m_currentSimulatedObject as COlpUtilRoboticOperation).Name;
        }
        return name;
      }
    }

    internal COlpUtilLocation CurrentSimulatedLocation
    {
      get
      {
        return m_currentSimulatedLoc;
      }
      // Setting a location also makes it the current simulated object and marks the simulation as
      // below operation level.
      set
      {
        m_currentSimulatedLoc = value;
        m_currentSimulatedObject = value;
        m_bAtOperationLevel = false;
      }
    }

    internal COlpUtilLocation PreviousSimulatedLocation { get { return m_commandExecutor.PreviousSimulatedLocation; } }

    internal bool IsAtOperationLevel { get { return m_bAtOperationLevel; } }

    /// <summary>
    /// Collects the operations on the call stack, then adds operations from the simulation root. A
    /// compound or concurrent root adds itself, a program adds its direct child operations, and a
    /// location root adds its parent operation. Any other root adds nothing.
    /// </summary>
    internal COlpUtilRoboticOperationList CurrentSimulatedOperations
    {
      get
      {
        TxObjectList ol = new TxObjectList();
        foreach (COlpUtilRobotSystemRoboticOperation op in m_calledOperationsStack)
        {
          ol.Add(op.TxOperation);
        }

        if (m_simulationRoot is ITxOrderedCompoundOperation || m_simulationRoot is ITxConcurrentRoboticOperation)
        {
          ol.Add(m_simulationRoot);
        }
        else if (m_simulationRoot is ITxRoboticProgram)
        {
          foreach (ITxRoboticOperation op in (m_simulationRoot as ITxRoboticProgram).GetDirectChildElements(COlpUtilRobotSystemRoboticOperation.TxTypeFiler))
          {
            ol.Add(op);
          }
        }
        else if (m_simulationRoot is ITxRoboticLocationOperation)
        {
          // The location is wrapped only to find its parent operation.
          COlpUtilLocation loc = new COlpUtilLocation(m_simulationRoot as ITxRoboticLocationOperation, this, null);
          ol.Add(loc.ParentOperation.TxOperation);
        }

        return new COlpUtilRoboticOperationList(ol, this);
      }
    }

    /// <summary>
    /// True while any time-reached delegate is pending. SimulateOneStep then refuses to end the
    /// simulation.
    /// </summary>
    internal bool IsWaitingForTimeReached { get { return (m_onTimeReachedDelegates.Count > 0); } }

    internal ITxRoboticLocationOperation StoredServoWeldLoc { get { return m_storedServoWeldLoc; } set { m_storedServoWeldLoc = value; } }

    internal bool IgnoreLogic { get { return TxApplication.Options.Simulation.IgnoreRobotLogic; } }

    internal COlpUtilLocationList ProcessingStartedLocations { get { return m_processingStartedLocations; } }

    /// <summary>
    /// Hands out two blanked system frames in turn. Both are created again if either is null or
    /// invalid. After a rebuild the index is set to the last slot, so the next increment wraps to
    /// 0. Calls therefore return frame 0, then 1, then 0 again.
    /// </summary>
    internal TxFrame DummyDynamicRemoteTcp
    {
      get
      {
        bool createDynTcps = true;
        if (m_dummyDynamicRemoteTcps.Count > 0)
        {
          createDynTcps = false;
          foreach (TxFrame dummy in m_dummyDynamicRemoteTcps)
          {
            if (null == dummy || !dummy.IsValid())
            {
              createDynTcps = true;
              break;
            }
          }
        }
        if (createDynTcps)
        {
          m_dummyDynamicRemoteTcps.Clear();
          for (int index = 0; index < 2; index++)
          {
            TxFrame dummy = m_robotSystem.GetCreateSystemFrame(C_STR_SIM_DUMMY_DYNAMIC_REMOTE_TCP + (index + 1).ToString(), null);
            dummy.Blank();
            m_dummyDynamicRemoteTcps.Add(dummy);
          }
          m_iDummyDynamicRemoteTcpIndex = m_dummyDynamicRemoteTcps.Count - 1;
        }
        m_iDummyDynamicRemoteTcpIndex++;
        if (m_iDummyDynamicRemoteTcpIndex >= m_dummyDynamicRemoteTcps.Count)
        {
          m_iDummyDynamicRemoteTcpIndex = 0;
        }
        return m_dummyDynamicRemoteTcps[m_iDummyDynamicRemoteTcpIndex];
      }
    }

    /// <summary>
    /// Works like DummyDynamicRemoteTcp, with a round-robin of two frames, but these frames are
    /// attached to the robot flange.
    /// </summary>
    internal TxFrame DummyDynamicTcp
    {
      get
      {
        bool createDynTcps = true;
        if (m_dummyDynamicTcps.Count > 0)
        {
          createDynTcps = false;
          foreach (TxFrame dummy in m_dummyDynamicTcps)
          {
            if (null == dummy || !dummy.IsValid())
            {
              createDynTcps = true;
              break;
            }
          }
        }
        if (createDynTcps)
        {
          m_dummyDynamicTcps.Clear();
          for (int index = 0; index < 2; index++)
          {
            TxFrame dummy = m_robotSystem.GetCreateSystemFrame(C_STR_SIM_DUMMY_DYNAMIC_TCP + (index + 1).ToString(), null);
            dummy.AttachTo(m_robotSystem.Robot.Flange as ITxLocatableObject);
            dummy.Blank();
            m_dummyDynamicTcps.Add(dummy);
          }
          m_iDummyDynamicTcpIndex = m_dummyDynamicTcps.Count - 1;
        }
        m_iDummyDynamicTcpIndex++;
        if (m_iDummyDynamicTcpIndex >= m_dummyDynamicTcps.Count)
        {
          m_iDummyDynamicTcpIndex = 0;
        }
        return m_dummyDynamicTcps[m_iDummyDynamicTcpIndex];
      }
    }

    /// <summary>
    /// Null when the simulation is not running a parallel task.
    /// </summary>
    internal string ParallelTaskStartModule { get { return (null != m_parallelTask) ? m_parallelTask.Module : null; } }

    /// <summary>
    /// Need to refresh it due to RPV update
    /// As ActiveInstruction has changed
    /// </summary>
    internal void NotifyRPVRefresh()
    {
      // Skip for RRS - In case of RRS an RPV Refresh has no relevance.
      if (this is COlpUtilVrcSim)
        return;

      // Only the main task refreshes the program view, and only while the OLP debugger is active.
      if (!IsOlpDebuggerActive || IsParallelTask)
        return;

      ITxActiveInstruction activeInstruction = GetActiveInstruction();
      TxOlpCTREventInfo olpCTREventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.EnumsEventUpdateProgramCtr,
                                                                TxOlpCTREventStatus.TxOlpCtrProgramCTREvent_UpdateProgramCTR,
                                                                activeInstruction,
                                                                RobotSystem.Robot.TxRobot,
                                                                null);
      NotifySimulationEvent(olpCTREventInfo);
    }

    /// <summary>
    /// Get all recent called operations and reset their ActiveGun cache.
    /// </summary>
    internal void ResetAllCacheActiveGuns()
    {
      // The stack is copied to an array before it is iterated.
      COlpUtilRobotSystemRoboticOperation[] calledOperation = m_calledOperationsStack.ToArray();
      foreach (COlpUtilRobotSystemRoboticOperation op in calledOperation)
        op.ResetCacheActiveGuns();
    }

    /// <summary>
    /// Null by default. Subclasses supply a key, and the license checkout may replace it through
    /// ref.
    /// </summary>
    protected virtual string LicenseKey { get { return null; } }

    /// <summary>
    /// Error numbers for the messaging terminations. Subclasses may override them; the default for
    /// user input is 0.
    /// </summary>
    public virtual int MessagingTerminatedByTimeoutErrorNumber { get { return 1078; } }

    public virtual int MessagingTerminatedBySignalErrorNumber { get { return 1079; } }

    public virtual int MessagingTerminatedByUserInputErrorNumber { get { return 0; } }

    /// <summary>
    /// Produces "[robot][time]", or "[robot/module][time]" for a parallel task. Without a robot
    /// system the name is empty, and without engine services the time is 0.
    /// </summary>
    protected string RobotMessagePrefix
    {
      get
      {
        string robotName = string.Empty;
        if (null != m_robotSystem)
          robotName = m_sRobotName;
        if (null != m_parallelTask)
          robotName = robotName + "/" + m_parallelTask.Module;

        double simulationTime = 0;
        if (null != m_engineServices)
          simulationTime = m_engineServices.CurrentSimulationTime;

        string format = "g";
        string timeAsString = COlpUtilMisc.DoubleToString(simulationTime, format, false);
        return string.Format("[{0}][{1}]", robotName, timeAsString);
      }
    }

    protected bool IsSimulationFromSequenceEditor
    {
      get
      {
        // The player source is checked once and cached as TRUE or FALSE. The UNDEFINED state marks
        // it as not yet computed.
        if (EnumOlpUtilBool.UNDEFINED == m_bIsSimulationFromSequenceEditor)
        {
          m_bIsSimulationFromSequenceEditor = TxSimulationPlayerEx.IsCurrentSimulationPlayer(TxApplication.ActiveDocument.SimulationPlayer, TxSimulationPlayerSource.SequenceEditor)
                                              ? EnumOlpUtilBool.TRUE
                                              : EnumOlpUtilBool.FALSE;
        }
        return EnumOlpUtilBool.TRUE == m_bIsSimulationFromSequenceEditor;
      }
    }

    /// <summary>
    /// The robot system persists across runs. When it is still null, this is a first start: caches
    /// are reset, the robot system is resolved, signal handlers are hooked and the executor and
    /// breakpoint service are created. When it already exists, only the message handler, root and
    /// engine services are refreshed. In both cases the traverser stack is rebuilt, and the license
    /// check gates the last steps.
    /// </summary>
    protected virtual void Init(ITxObject simulationRoot, TxRobotSimulationEngineServicesProvider engineServices, string messageResource, Assembly messageResourceAssembly)
    {
      m_bSimulationProcessFailed = false;
      m_engineServices = engineServices;
      m_simulationRoot = simulationRoot;
      InitMessageHandler(messageResource, messageResourceAssembly);

      // The reset flag is true only when the robot system had to be resolved anew.
      if (null == m_robotSystem)
      {
        m_bSimulationHasBeenResetSinceLastStart = true;
        COlpUtilOperation.ResetCachedOperations();
        m_CustomizedCommandLastParent = null;
      }
      else
      {
        m_bSimulationHasBeenResetSinceLastStart = false;
      }

      if (null == m_robotSystem)
      {
        m_robotSystem = COlpUtilMisc.GetRobotSystemFromSimulationRoot(m_simulationRoot, this);
        // Without a robot system nothing else can run, so Init fails and stops here.
        if (null == m_robotSystem)
        {
          ReportError("NO_ROBOT_FOUND");
          SimulationProcessFailed();
          return;
        }
        m_sRobotName = RobotSystem.Name;
        RobotSystem.TraverserCallbacksEnabled = true;
        m_reportDebug = m_robotSystem.SimulationTraceMode;

        m_bMotionPausedByEmergencyStopSignal = false;
        if (null != RobotSystem.TxRobot.EmergencyStopSignal)
          RobotSystem.TxRobot.EmergencyStopSignal.ValueChanged += new TxPlcSignal_ValueChangedEventHandler(OnEmergencyStopSignalValueChanged);

        m_bMotionPausedByProgramPauseSignal = false;
        if (null != RobotSystem.TxRobot.ProgramPauseSignal)
          RobotSystem.TxRobot.ProgramPauseSignal.ValueChanged += new TxPlcSignal_ValueChangedEventHandler(OnProgramPauseSignalValueChanged);

        // A registry option value of 1 turns on CPU time display and starts the timer.
        if (1 == COlpUtilMisc.GetTecnomatixIntSimulationOptionFromRegistry("CPUTime"))
        {
          m_bDisplayCpuTime = true;
          m_perfo.Start();
        }
        else
        {
          m_bDisplayCpuTime = false;
        }

        // The robot system may be replaced by the wrap, so the name is read again and Init is
        // called on the wrapped instance.
        WrapRobotSystem(ref m_robotSystem);
        m_sRobotName = RobotSystem.Name;
        m_robotSystem.Init();
        ReportDebugNote("Init {0}", simulationRoot.Name);

        // Fails when the MOP engine would be used as a fallback for a controller that has an RRS
        // interface with RCS still active, and the option disabling that fallback is set.
        if (EnumOlpUtilSimulationEngine.MOP == SimulationEngine
            && null != m_robotSystem.RrsSimulationInterface
            && !m_robotSystem.TxRobot.IsRCSTurnedOffForSimulationActions
            && m_robotSystem.SimOptionDisableMopSimulationFallbackWhenRcsModuleFails)
        {
          ReportError("SIM_MOP_SIMULATION_FALLBACK_FOR_RRS_CONTROLLER_ABORTED", m_robotSystem.Controller.Name);
          SimulationProcessFailed();
          return;
        }

        if (IsLineSimulation)
          InitConveyorsPositions();

        // Created only on a first start and reused on re-init. A MOP motion params handler exists
        // only for the MOP engine.
        m_commandExecutor = new COlpUtilDefaultCommandExecutor(this);
        if (EnumOlpUtilSimulationEngine.MOP == SimulationEngine)
        {
          m_mopMotionParamsHandler = new COlpUtilMopMotionParamsHandler(this, RobotSystem.Robot, EnumOlpUtilRobotCooperationRole.NONE);
          WrapMopMotionParamsHandler(ref m_mopMotionParamsHandler);
        }
        m_calledOperationsStack.Clear();
        m_bIsStatusBarEnabled = !TxApplication.Options.Simulation.DisableStatusBarMessages;
        m_breakPointsService = TxDebugServicesManager.Instance.GetBreakPointsService(m_robotSystem.TxRobot);
        m_currentBreakPoint = null;
        m_currentBreakPointSimulationStep = null;
        m_bSkipToOccured = false;
        m_currentBreakPointRrsEventId = -99999;
      }
      else
      {
        ReportDebugNote("Init {0}", simulationRoot.Name);
      }

      if (null != RobotSystem.RobotModulesHandler)
        m_hasParallelTasks = (null != RobotSystem.RobotModulesHandler.GetLoadedParallelTaskModuleNames(m_robotSystem.Robot));

      // Any old traversers are dropped and a single root traverser is pushed. Synchronized or
      // cooperative roots are wrapped as multi-robot operations and started first.
      ClearCurrentLocationsAndCommandsTraverser();

      if (m_simulationRoot is ITxSynchronizedRoboticOperation || m_simulationRoot is ITxCooperativeRoboticOperation)
      {
        COlpUtilMultiRobotSyncRoboticOperation multiRobotOperation = COlpUtilOperation.WrapOperation(m_simulationRoot as ITxOperation, this) as COlpUtilMultiRobotSyncRoboticOperation;
        HandleMultiRobotOperationStart(multiRobotOperation);
        PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, multiRobotOperation));
      }
      else
      {
        PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, m_simulationRoot));
      }

      // A start index that cannot be reached is reported as an internal error, but Init carries
      // on.
      if (m_iStartLocationIndex >= 0
          && EnumOlpUtilSimulateGotoReturnValue.OK != CurrentLocationsAndCommandsTraverser.JumpBeforeNextLocation(m_iStartLocationIndex))
      {
        ReportInternalError("COlpUtilMopSim.Init: start location index {0} not found", m_iStartLocationIndex);
      }

      TxSoftwareAnalyticsServicesMsg analyticsMessage = COlpUtilAnalytics.Instance.CreateMessage("Start simulation");
      if (this is COlpUtilRrsSim)
        analyticsMessage.addProperty("Motion Planner", "RRS");
      else
        analyticsMessage.addProperty("Motion Planner", "MOP");
      COlpUtilAnalytics.Instance.WriteRobotLog(m_robotSystem, analyticsMessage);

      string licenseKey = LicenseKey;
      // A failed checkout stops Init before InitBehindLicenceCheck runs, so global interrupts are
      // not registered.
      if (!COlpUtilMisc.CheckOutControllerLicense(ref licenseKey, RobotExpertLicenseKeyPrefix))
      {
        ReportError("CHECK_LICENSE_FAILED", licenseKey);
        SimulationProcessFailed();
        return;
      }

      InitBehindLicenceCheck();
    }

    /// <summary>
    /// The steps of Init behind a passed licence check.
    /// </summary>
    internal void InitBehindLicenceCheck()
    {
      // Clears the wait expression and the forced-arrival flag, then registers the global
      // interrupts that have not yet fired. SimulateOneStep unregisters them at the end.
      m_currentWaitingExpression = null;
      m_currentSimulatedLocForcedToFullArrival = false;
      RegisterNotTriggeredGlobalInterrupts();
    }

    /// <summary>
    /// Returns true when the simulation may end. When the last location is in fly-by mode and has
    /// not been forced yet, it starts one more motion with full arrival accuracy and returns false.
    /// The flag it sets makes the next call return true.
    /// </summary>
    protected virtual bool SimulationProcessEnded()
    {
      bool rc = true;
      if (IsLastLocation
          && null != MopMotionParamsHandler
          && MopMotionParamsHandler.CurrFlyByMode
          && !m_currentSimulatedLocForcedToFullArrival)
      {
        // The forced-fine note is not shown when the root is a single location operation.
        if (!(m_simulationRoot is ITxLocationOperation))
          ReportNote("ZONE_FORCED_TO_FINE_ON_LAST_LOCATION");

        TxRoboticLocationOperationMotionParameters motionParams = MopMotionParamsHandler.GetMotionParams(true);
        RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.Full, null, null);
        MopEngineServices.StartMotionToTarget(motionParams);
        m_currentSimulatedLocForcedToFullArrival = true;
        rc = false;
      }
      ReportDebugNote("SimulationProcessEnded returned " + rc.ToString());
      return rc;
    }
  }

}
