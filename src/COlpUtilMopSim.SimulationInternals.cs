using System;

using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using EngineeringInternalExtension;

using Tecnomatix.Engineering.PrivateImplementationDetails;
using DnSoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
public abstract partial class COlpUtilMopSim : COlpUtilOperationEditor
{
   private static readonly Regex C_REGEX_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND = new Regex(@"#\s*NotifyMovingToTargetEnded", RegexOptions.IgnoreCase);

   #region Virtual Functions

   protected virtual bool UseRrsEventMechanismForLocationReached
   {
      get { return false; }
   }

	protected virtual string SimulationModePrefixForStatusBar
	{
		get { return "MOP"; }
	}


	protected virtual void CheckLocationCommands(COlpUtilLocation loc)
	{
		// Check Weld Command

		if (loc.IsWeld && loc.Process != EnumOlpUtilProcess.MEASUREMENT)
		{
			if (!m_commandExecutor.DoesWeldInstructionAppearBeforeNextLocation(CurrentLocationsAndCommandsTraverser)) 
			{
				if (!loc.IsCustomized)
				{
					CurrentLocationsAndCommandsTraverser.AddWeldDefaultCommandAfterCurrentItem();
				}
			}
		}

		// Check Gun To State Command
		if (loc.IsViaLocationWithGunMotion)
		{
			if (!m_commandExecutor.DoesGunToStateInstructionAppearBeforeNextLocation(CurrentLocationsAndCommandsTraverser)) 
			{
				if (!loc.IsCustomized)
				{
					CurrentLocationsAndCommandsTraverser.AddGunToStateDefaultCommandAfterCurrentItem();
				}
			}
		}
	}


	protected virtual void DeleteDummySimulationObjects()
	{
		if (m_dummyRelMoveCompoundOperation != null  &&  m_dummyRelMoveCompoundOperation.IsValid()) {
			m_dummyRelMoveCompoundOperation.TxOperation.Delete();
		}
		m_dummyRelMoveCompoundOperation = null;
		foreach (COlpUtilLocation oLoc in m_dummyRelMoveLocations) {
			oLoc.DummyMoveActiveInstruction = null;
		}
		m_dummyRelMoveLocations.Clear();

		foreach (TxFrame fr in m_dummyDynamicTcps) {
			if (fr != null  &&  fr.IsValid()) {
				fr.Delete();
			}
		}
		m_dummyDynamicTcps.Clear();

		foreach (TxFrame fr in m_dummyDynamicRemoteTcps) {
			if (fr != null  &&  fr.IsValid()) {
				fr.Delete();
			}
		}
		m_dummyDynamicRemoteTcps.Clear();
	}
	#endregion

	#region some properties

	internal protected bool HasSimulationBeenResetSinceLastStart
   {
      get { return m_bSimulationHasBeenResetSinceLastStart; }
   }

   protected bool HasSimulationBeenResetSinceLastInit
   {
      get { return m_bSimulationHasBeenResetSinceLastInit; }
   }

	internal protected TxRRSMotionType CurrentMotionType
	{
      get
      {
         if (m_currentSimulatedLoc == null)
         {
            return TxRRSMotionType.Joint;
         }
         TxRRSMotionType mt = m_currentSimulatedLoc.RrsMotionType;
         if (mt == TxRRSMotionType.Circular || mt == TxRRSMotionType.Spline)
         {
            if (AutoTeach || IsMotionToSingleLocation)
            {
               ReportDebugNote("Circular or Spline motion type forced to linear in AutoTeach or MoveToLocation mode");
               mt = TxRRSMotionType.Linear;
            }
         }
         return mt;
      }
   }

   #endregion

	#region ReportErrorInMessageBox

	protected void ReportErrorInMessageBox(string messageFormat, params object[] args)
   {
      string sMessage = string.Format(GetString(messageFormat), args);
      TxMessageBox.Show(sMessage, GetString("ERROR_TITLE"), 
	                    MessageBoxButtons.OK, MessageBoxIcon.Error);
   }

   #endregion

   #region Init/Run

   internal int StartLocationIndex
   {
      set { m_iStartLocationIndex = value; }
   }

   internal bool MissingPaintGunErrorAlreadyReported
   {
      get { return m_bMissingPaintGunErrorAlreadyReported; }
      set { m_bMissingPaintGunErrorAlreadyReported = value; }
   }

	internal Tecnomatix.Engineering.Olp.PrivateImplementationDetails.TxRobotSimulationControllerFacadeService ControllerFacadeService
   {
      get
      {
         if (m_controllerFacadeService == null  &&  m_robotSystem != null)
         {
            m_controllerFacadeService = Tecnomatix.Engineering.Olp.PrivateImplementationDetails.TxDebugServicesManager.Instance.GetSimulationControllerService(m_robotSystem.TxRobot);
         }
         return m_controllerFacadeService;
      }
   }

   private bool IsSimulationFromPathEditor
   {
      get
      {
         if (m_bIsSimulationFromPathEditor == EnumOlpUtilBool.UNDEFINED)
         {
            m_bIsSimulationFromPathEditor = TxSimulationPlayerEx.IsCurrentSimulationPlayer(TxApplication.ActiveDocument.SimulationPlayer, TxSimulationPlayerSource.OperationEditors) ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.FALSE;
         }
         return m_bIsSimulationFromPathEditor == EnumOlpUtilBool.TRUE;
      }
   }

   private bool IsSimulationInBackground
   {
      get { return !IsSimulationFromSequenceEditor && !IsSimulationFromPathEditor; }
   }


   private string RobotMessagePrefixForStatusBar
   {
      get
      {
         string sRobotName = "";
         if (m_robotSystem != null)
         {
            sRobotName = m_sRobotName;
         }
      
			string sSimMode = SimulationModePrefixForStatusBar;

         string sPrefix = string.Format("[{0}][{1}]", sRobotName, sSimMode);

         return sPrefix;
      }
   }

   private bool ShouldToRobotSignalsBeSupported
   {
      get
      {
         return true;
      }
   }



   private bool IgnoreBreakPoints
   {
      get
      {
         if (IsOlpDebuggerActive)
         {
            if (!IsSimulationInBackground || IsInAutoTestMode)
            {
               // Breakpoints are only handled for motions to a single location; otherwise the
               // simulated instructions should continue to be evaluated without stopping.
               return (IsMotionToSingleLocation);
            }
         }
         return true;
      }
   }

   // NOTE: parallel tasks logic occures at top level. There should be no call to task evaluation
   //       from the command sequence of a location 

   private bool ShouldParallelTaskReportErrors
   {
      get
      {
         return TxSimulationPlayerEx.ShouldGetErrorsForParallelTasks;
      }
   }

   private bool ShouldReportError
   {
      get { return (!IsParallelTask  ||  ShouldParallelTaskReportErrors); }
   }



   #endregion

   #region Notif/Events

   // ------------------------------------------------------------------------------------------
   // caller --> Tecnomatix.Engineering.Internal.TxSimulationPlayerInternal.OnDeviceReachedPoseOrPoseData
   //       --> Tecnomatix.Engineering.Internal.TxRobotBasedSimulationPlayer.OnDeviceReachedPoseOrPoseData
   //             --> COlpUtilMopSim.OnDeviceReachedPose
   // ------------------------------------------------------------------------------------------
   private void OnDeviceReachedPoseOrPoseData(ITxDevice device, TxPose pose, TxPoseData poseData)
   {
      bool bIsNotificationDefined;

      if (pose != null)
      {
         bIsNotificationDefined = m_currentDeviceReachedPoseNotificationList.Contains(device, pose);
      }
      else
      {
         bIsNotificationDefined = m_currentDeviceReachedPoseNotificationList.Contains(device, poseData);        
      }

      COlpUtilOnTuneEventDelegateData callbackInfo = null;
      if (bIsNotificationDefined)
      {
         if (pose != null)
         {
            m_currentDeviceReachedPoseNotificationList.NotifyReach(device, pose, out callbackInfo);
         }
         else
         {
            m_currentDeviceReachedPoseNotificationList.NotifyReach(device, poseData, out callbackInfo);
         }
      }
      else
      {
         if (pose != null)
         {
            ReportInternalError("COlpUtilMopSim.OnDeviceReachedPoseOrPoseData device {0} and pose {1} not registered", device.Name, pose.Name);
         }
         else
         {
            ReportInternalError("COlpUtilMopSim.OnDeviceReachedPoseOrPoseData device {0} and poseData {1} not registered", device.Name, COlpUtilMisc.PoseDataToString(poseData));
         }
      }

      EnumOlpUtilSimulationStatus nextStep = EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.DeviceReachedPose, TxOlpCTREventStatus.Completed,
                                                             device, RobotSystem.Robot.TxRobot, pose);
      if (callbackInfo != null)
      {
         ReportDebugNote("Call Delegate " + callbackInfo.CallBack.Method.Name);
         NotifySimulationEvent(ctrEventInfo);
         nextStep = callbackInfo.CallBack(callbackInfo.AdditionalParams);
      }
      else
      {
         NotifySimulationEvent(ctrEventInfo);
         if (m_currentDeviceReachedPoseNotificationList.ContainsWaitDevice())
         {
            nextStep = EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
         }
      }

      switch (nextStep)
      {
         case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
            return;
         case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
         case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
            SimulateNextStep();
            return;
         case EnumOlpUtilSimulationStatus.FAILURE:
            SimulationProcessFailed();
            return;
      }
   }

   private bool ShouldWaitForSignals(string currWaitingExpression, bool bIsDefaultControllerInstruction = false)
   {
      // assume there should should be a waiting for the signals
      bool shouldWaitingSignal = true;

      try
      {
         StringCollection relatedSignals;
         if (m_commandExecutor.ShouldWaitForSignalsBeIgnored(currWaitingExpression, out relatedSignals, bIsDefaultControllerInstruction))
         {
            shouldWaitingSignal = false;
         }
         else
         {
            // check if the conditions are satisfied.
            if (m_commandExecutor.EvaluateConditionExpression(currWaitingExpression))
            {
               // don't wait, 
               shouldWaitingSignal = false;
            }
         }
      }
      catch (Exception) 
      {
         shouldWaitingSignal = false;
      }
      return shouldWaitingSignal;
   }

   #endregion


   #region messages
   private string BuildMessage(string messageFormat, params object[] args)
   {
      try
      {
         return string.Format(GetString(messageFormat), args);
      }
      catch 
      {
         return GetString(messageFormat);
      }
   }

   private string BuildReportMessage(string sSeverityTitle, string sBuiltMessage)
   {
      if (m_sMsgWithCurrentTarget == null)
      {
         m_sMsgWithCurrentTarget = GetString("SIM_MESSAGE_WITH_CURRENT_TARGET");
      }

      string sMessage;
      sMessage = sBuiltMessage.Trim();

		// retreive the name of the current procedure if any
		string sProcName = null;

		if (m_commandExecutor != null)
		{
			IOlpUtilSimulationCallStackElement oCallStackTop = m_commandExecutor.GetCurrentCallStackTopElement();
			if (oCallStackTop is COlpUtilRobotModuleProcedure  ||  oCallStackTop is COlpUtilRoboticMacro)
			{
				sProcName = oCallStackTop.Name;
			}
		}

      string sPrefix = RobotMessagePrefix + "[" + sSeverityTitle + "]";

      string sPrefix2 = "";

      string sSpaces;

      if (this is COlpUtilVrcSim)
      {
         sMessage = sPrefix + " " + sMessage;
      }
      else
      {
         // INTERRUPT
         if (CurrentLocationsAndCommandsTraverser != null  &&  CurrentLocationsAndCommandsTraverser.IsInterrupt)
         {
            sPrefix += " (INTERRUPT)" + GetEmbeddedInterruptPrefix(sProcName);
         }
         else
         {
            if (CurrentSimulatedOperation != null)
            {
               if (CurrentSimulatedOperation != m_opCache)
               {
                  m_opCache = CurrentSimulatedOperation;
                  m_sOpCacheName = m_opCache.Name;
               }
               sPrefix += " (" + m_sOpCacheName + ")";
            }

            if (m_currentSimulatedLoc != null  &&  !m_bAtOperationLevel)
            {
               COlpUtilLocation oLoc = GetCurrentTargetLocation();
               ITxLocationOperation txLoc = oLoc == null ? null : oLoc.TxLocation;

               if (m_currentSimulatedLoc != m_currentSimulatedLocCache)
               {
                  m_currentSimulatedLocCache = m_currentSimulatedLoc;
                  m_sCurrentSimulatedLocCacheName = m_currentSimulatedLocCache.Name;
               }

               if (txLoc == null)
               {
                  sPrefix += " (" + m_sCurrentSimulatedLocCacheName + ")";
               }
               else
               {
                  if (txLoc != m_locCache)
                  {
                     m_locCache = txLoc;
                     m_sLocCacheName = m_locCache.Name;
                  }

                  if (m_sLocCacheName == m_sCurrentSimulatedLocCacheName)
                  {
                     sPrefix += " (" + m_sCurrentSimulatedLocCacheName + ")";
                  }
                  else
                  {
                     sPrefix += " (" + m_sCurrentSimulatedLocCacheName + ")";
                     sPrefix2 = string.Format(m_sMsgWithCurrentTarget, m_sLocCacheName);
                  }
               }
            }

            if (sProcName != null)
            {
               sPrefix += " (" + sProcName + " )";
            }
         }

         sMessage = sPrefix + ": " + sMessage;
      }
      sSpaces = new string(' ', sPrefix.Length);

      sMessage = sMessage.Replace("\n", "\n" + sSpaces) + sPrefix2;

      if (m_bDisplayCpuTime)
      {
         m_perfo.Stop();
         sMessage += " [CPUTime=" + COlpUtilMisc.DoubleToString(m_perfo.Duration) + "ms]";
      }

      return sMessage;
   }

   private string GetEmbeddedInterruptPrefix(string procName)
   {
      string sPrefix = "";
      int oldInterruptId = 0;
      string sTrapRoutineName = "";
      bool procNameEqualTrapName = false;

      foreach (COlpUtilLocationsAndCommandsTraverser traverser in m_stkLocationsAndCommandsTraversers)
      {
         if (traverser.IsInterrupt  &&  traverser.CurrentInterrupt.Id != oldInterruptId)
         {
            sTrapRoutineName = m_commandExecutor.GetInterruptTrapRoutineName(traverser.CurrentInterrupt.RoutineCall);
            if (string.Compare(sTrapRoutineName, procName) == 0)
            {
               procNameEqualTrapName = true;
            }
            sPrefix = " (" + sTrapRoutineName + " )" + sPrefix;
            oldInterruptId = traverser.CurrentInterrupt.Id;
         }
      }
      if ( procName != null  &&  !String.IsNullOrEmpty(procName)  &&  !procNameEqualTrapName)
      {
         sPrefix = sPrefix + " (" + procName + " )";
      }
      return sPrefix;
   }

   #endregion

	#region Stack Management

   private void PushCalledOperationsStack(COlpUtilRobotSystemRoboticOperation op)
   {
      m_calledOperationsStack.Add(op);
   }

   private COlpUtilRobotSystemRoboticOperation PeekCalledOperationsStack()
   {
      if (m_calledOperationsStack.Count == 0)
      {
         return null;
      }
      else
      {
         return m_calledOperationsStack[m_calledOperationsStack.Count-1];
      }
   }

   private COlpUtilRobotSystemRoboticOperation PopCalledOperationsStack(COlpUtilRobotSystemRoboticOperation op)
   {
      int i;
      int idx = -99999;
      for (i = m_calledOperationsStack.Count-1; i >= 0; i--)
      {
         if (op.Equals(m_calledOperationsStack[i]))
         {
            idx = i;
            break;
         }
      }
      if (idx == -99999)
      {
         return null;
      }
      m_calledOperationsStack.RemoveAt(idx);
      return op;
   }
   #endregion

   #region Init

   private void InitConveyorsPositions()
   {
      if (RobotSystem.Robot.NumConveyors > 0)
      {
         foreach (COlpUtilConveyor conv in RobotSystem.Robot.Conveyors)
         {
            double dPos = conv.CurrentPosition;
            if (dPos != -999999.270471)
            {
               if (RobotSystem.Robot.ConveyorPositionMode == EnumOlpUtilConveyorPositionMode.ABSOLUTE)
               {
                  dPos -= conv.ConveyorSystemFrameOffset;
               }
               conv.SetConveyorMovingFrameOffset(dPos);
            }
         }
      }
   }
   #endregion

   #region Simulation

   // ********************************************************************************
   // ** Locations Handling
   // ********************************************************************************

   private void NotifyProcessingTargetStarted(COlpUtilLocation loc, bool bIsCircVia)
   {
      if (!bIsCircVia)
      {
         if (m_processingStartedLocations.Count > 0)
         {
            COlpUtilLocationList locationsToRemove = new COlpUtilLocationList(this);
            foreach (COlpUtilLocation prevLoc in m_processingStartedLocations)
            {
               if (CurrentLocationsAndCommandsTraverser.Contains(prevLoc))
               {
                  if (prevLoc != m_currentCircViaLoc)
                  {
                     m_commandExecutor.SimulateNotifyProcessingTargetEnded(prevLoc, prevLoc);
                     locationsToRemove.Add(prevLoc, false);
                  }
               }
            }

            foreach (COlpUtilLocation locToRemove in locationsToRemove)
            {
               m_processingStartedLocations.Remove(locToRemove);
            }
         }
      }

      ReportDebugNote("Processing Target Started {0}", loc.Name);

      m_engineServices.ProcessingTargetStarted(loc.TxLocation);

      m_processingStartedLocations.Add(loc, false);

      if (!loc.IsCustomized  &&  !IsMovingToTargetNotificationControllerSpecific)
      {
         m_commandExecutor.SimulateNotifyMovingToTargetStarted(loc);
      }

      if (IsOlpDebuggerActive)
      {
         ArrayList actionParams = new ArrayList();

         // The breakpoint check is performed at the previous location so that a breakpoint on a
         // subsequent motion instruction is shown after the current instruction has been simulated.
         actionParams.Add(loc);
         PerformActionAtLocation(PreviousSimulatedLocation, CheckLocationBreakPoint, actionParams);
      }
   }



   private EnumOlpUtilSimulationStatus PerformActionAfterFullArrivalStep2(COlpUtilLocation loc, ArrayList actionParams)
   {
      ReportSimulationViewMessage("Reached location {0} (full arrival)", loc.Name);

      // For NX
      TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.FullArrival, TxOlpCTREventStatus.Completed,
                                                             loc.TxLocation, RobotSystem.Robot.TxRobot, C_STR_CRT_FULL_ARRIVAL, CommandExecutor.GetActiveTxGun(loc));

      NotifySimulationEvent(ctrEventInfo);

      OlpUtilOnLocationReachedDelegate postAction = actionParams[0] as OlpUtilOnLocationReachedDelegate;
      ArrayList realParams = actionParams[1] as ArrayList;
      if (postAction != null)
      {
         EnumOlpUtilSimulationStatus nextStep = postAction(loc, realParams);
         
         if (m_currentBreakPoint != null)
         {
				m_currentBreakPointSimulationStep = realParams[0] as IOlpUtilSimulationStep;
         }
         return nextStep;
      }
      
      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
   }



   private void StartMotionToMultiTargets(List<TxRoboticLocationOperationSynchronizedMotionParameters> mopParams)
   {
      MopEngineServices.StartMotionToTarget(mopParams);
   }


   private void StartMotionToMultiTargets(List<TxRoboticLocationOperationCooperativeMotionParameters> mopParams)
   {
      MopEngineServices.StartMotionToTarget(mopParams);
   }



   private void TeachCarrierRobotPosition(COlpUtilLocation loc, COlpUtilRobot carrierRobot)
   {
      loc.CarrierRobotTaughtPoseData = carrierRobot.CurrentPose;
      loc.CarrierRobotTaughtExternalAxisData = carrierRobot.ExternalAxesData;
   }

   private void TeachPartHolderRobotPosition(COlpUtilLocation loc, COlpUtilRobot partHolderRobot)
   {
      loc.PartHolderRobotTaughtPoseData = partHolderRobot.CurrentPose;
      loc.PartHolderRobotTaughtExternalAxisData = partHolderRobot.ExternalAxesData;
   }


   private void TeachUnsynchronizedCarrierJointsValues(COlpUtilLocation loc)
   {
      List<double> joints = new List<double>();

      TxUnsynchronizedJointCollection uJoints = RobotSystem.Robot.UnsynchronisedCarrierJoints;
      if (uJoints != null)
      {
         foreach (TxJoint joint in uJoints)
         {
            joints.Add(joint.CurrentValue);
         }
      }
      loc.UnsynchronizedCarrierJointsTaugthValues = joints;
   }

	private List<COlpUtilRoboticCommand> CreateWayPointConnectionPath(COlpUtilLocation fromWayPoint, COlpUtilLocation toWayPoint)
	{
      COlpUtilLocationList orderedPathList = RobotSystem.Robot.GetWayPointPath(fromWayPoint, toWayPoint);
      if (orderedPathList == null  ||  orderedPathList.Count == 0)
      {
         return null;
      }

      List<COlpUtilRoboticCommand> orderedPathCommands = new List<COlpUtilRoboticCommand>(orderedPathList.Count); 
      foreach (COlpUtilLocation loc in orderedPathList)
      {
         HybridDictionary motionParams = m_mopMotionParamsHandler.GetWayPointMotionParams(loc);
         if (loc.RrsMotionType == TxRRSMotionType.Linear)
         {
            orderedPathCommands.Add(COlpUtilRoboticCommand.CreateSimMoveLCommand(this, loc, motionParams));
         }
         else
         {
            orderedPathCommands.Add(COlpUtilRoboticCommand.CreateSimMoveJCommand(this, loc, motionParams));
         }
      }
      return orderedPathCommands;
	}

   private COlpUtilTimeReachedEventKey FindTimeReachedEventKeyByTime(double dTime)
   {
      COlpUtilTimeReachedEventKey eventKey = null;
      foreach (COlpUtilTimeReachedEventKey key in m_onTimeReachedDelegates.Keys)
      {
         if (key.Time == dTime)
         {
            eventKey = key;
            break;
         }
      }
      return eventKey;
   }


   private COlpUtilTimeReachedEventKey FindTimeReachedEventKeyByNotificationId(int iNotificationId)
   {
      COlpUtilTimeReachedEventKey eventKey = null;
      foreach (COlpUtilTimeReachedEventKey key in m_onTimeReachedDelegates.Keys)
      {
         if (key.NotificationId == iNotificationId)
         {
            eventKey = key;
            break;
         }
      }
      return eventKey;
   }


   #region Breakpoints
   private EnumOlpUtilSimulationStatus NotifyRoboticCommandExecutionStarted(COlpUtilLocation loc, ArrayList actionParams)
   {
      COlpUtilRoboticCommand roboticCommand = actionParams[0] as COlpUtilRoboticCommand;

		Tecnomatix.Engineering.PrivateImplementationDetails.TxBreakPoint bp = HasActiveBreakPoint(roboticCommand);
      if (bp != null)
      {
         BreakSimulation(bp);
         if (UseRrsEventMechanismForLocationReached)
         {
            m_currentBreakPointSimulationStep = roboticCommand;
         }
         return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
      }

      if (roboticCommand.TxCommand != null)
      {
         if (roboticCommand.TxCommand.IsValid())
         {
            // NX
            TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ExecutingRobotInstruction, TxOlpCTREventStatus.Started,
               roboticCommand.TxCommand, RobotSystem.Robot.TxRobot);
            NotifySimulationEvent(ctrEventInfo);
         }
      }
			// NX
      else if (roboticCommand.ParentCustomizedCommand != null)
      {
         if (roboticCommand.ParentCustomizedCommand.TxCommand != null)
         {
            TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.ExecutingCustomizedRobotInstruction, TxOlpCTREventStatus.Started,
               roboticCommand.ParentCustomizedCommand.TxCommand, RobotSystem.Robot.TxRobot, roboticCommand.CustomizedSimulationLayerLineIndex);
            NotifySimulationEvent(ctrEventInfo);
         }
      }
      return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
   }


	private EnumOlpUtilSimulationStatus CheckLocationBreakPoint(COlpUtilLocation loc, ArrayList actionParams)
	{
		if (actionParams.Count != 1)
      {
         ReportInternalError("SimulateCheckLocationBreakPoint - wrong parameter number");
         return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }
      COlpUtilLocation tgtLoc = actionParams[0] as COlpUtilLocation;
      if (tgtLoc == null)
      {
         ReportInternalError("SimulateCheckLocationBreakPoint - wrong parameter type");
         return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      Tecnomatix.Engineering.PrivateImplementationDetails.TxBreakPoint bp = HasActiveBreakPoint(tgtLoc);
      if (bp == null)
      {
         return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
      }

      BreakSimulation(bp);
      if (UseRrsEventMechanismForLocationReached)
      {
         m_currentBreakPointSimulationStep = tgtLoc;
      }
      return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
	}



	private void BreakSimulation(Tecnomatix.Engineering.PrivateImplementationDetails.TxBreakPoint bp)
	{
      m_engineServices.SimulationBreakPointReached();
      TxOlpCTREventInfo ctrEventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SimulationBreakPointReached, TxOlpCTREventStatus.Started,
                                                             bp, RobotSystem.Robot.TxRobot);
      NotifySimulationEvent(ctrEventInfo);

      m_currentBreakPoint = bp;
	}
	#endregion



   private bool SkipToParse(ITxObject txTarget, bool bExecute)
   {
      if (txTarget == null)
      {
         return false;
      }

      if (m_bInMotion)
      {
         return false;
      }

      Regex startBlock = m_commandExecutor.ControllerStartBlock;
      Regex endBlock = m_commandExecutor.ControllerEndBlock;
		Regex[] tmpRegexArray = m_commandExecutor.ControllerInlineBlocks;
		Regex[] noSkipRegexArray = m_commandExecutor.ControllerNoSkips;
      if (m_stkLocationsAndCommandsTraversers.Count == 0)
      {
         return false;
      }

      COlpUtilLocationsAndCommandsTraverser currentTraverser = m_stkLocationsAndCommandsTraversers.Peek();

      string sProcName;
      int itrg = currentTraverser.FindTarget(txTarget, out sProcName);
      if (itrg < 0)
      {
         return false;
      }

      IOlpUtilSimulationStep nextStep = currentTraverser.Items[itrg];

      // SKIP TO should not be performed if a circular via is already in progress
      COlpUtilLocation nextLoc = nextStep as COlpUtilLocation;
      if (nextLoc != null)
      {
         if (nextLoc.RrsMotionType == TxRRSMotionType.Circular  &&  !nextLoc.IsCircularVia)
         {
            return false;
         }
      }

      COlpUtilRoboticCommand currentCommand;
      int iCurrentItemIndex = currentTraverser.CurrentItemIndex;

      if (iCurrentItemIndex == itrg)
      {
         if (bExecute)
         {
            m_bSkipToOccured = true;

						m_currentBreakPointSimulationStep = null;

            DeleteWaitEvents();
         }
         return true;
      }

      // Check skipping is not within an flt-flow control structure. These blocks cannot be "skipped". 

      currentCommand = nextStep as COlpUtilRoboticCommand;

      if (currentCommand != null  &&  noSkipRegexArray != null  &&  !currentCommand.IsComposite  &&  currentCommand.Text != null)
      {
         foreach (Regex noSkipRegex in noSkipRegexArray)
         {
            if (noSkipRegex.IsMatch(currentCommand.Text))
            {
               return false;
            }
         }
      }

      int startIndex, endIndex;
      if (itrg > iCurrentItemIndex)
      {
         startIndex = iCurrentItemIndex;
         endIndex = itrg;
      }
      else
      {
         startIndex = itrg;
         endIndex = iCurrentItemIndex;
      }
      int iNumberOfNestedScopedBlocks = 0;
      bool bStartBlockBeforeEnd = false;
      bool bIsInlineBlock = false;
      for (int iItem = startIndex; iItem < endIndex; iItem++)
      {
         currentCommand = currentTraverser.Items[iItem] as COlpUtilRoboticCommand;
         if (currentCommand != null)
         {
            if (!currentCommand.IsComposite)
            {
               string sCommandText = currentCommand.Text;
               if (sCommandText != null)
               {
                  if (COlpUtilDefaultCommandExecutor.C_REGEX_STARTBLOCK.IsMatch(sCommandText) || (startBlock != null && startBlock.IsMatch(sCommandText)))
                  {
                     // if there are tempRegexs, then check if whether 
                     if (tmpRegexArray != null)
                     {
                        bIsInlineBlock = false;

                        // according to inline tempRegexs detemine whether a startblock is an inline block,
                        foreach (Regex rx in tmpRegexArray)
                        {
                           if (rx.IsMatch(sCommandText))
                           {
                              bIsInlineBlock = true;
                              break;
                           }
                        }

                        // if this is an inlineBlock, there is no need to count it.
                        if (bIsInlineBlock)
                        {
                           continue;
                        }
                     }

                     iNumberOfNestedScopedBlocks++;
                  }
                  else if (COlpUtilDefaultCommandExecutor.C_REGEX_ENDBLOCK.IsMatch(sCommandText) || (endBlock != null && endBlock.IsMatch(sCommandText)))
                  {
                     if (--iNumberOfNestedScopedBlocks < 0)
                     {
                        bStartBlockBeforeEnd = true;
                     }
                  }
               }
            }
         }
      }
      if (itrg > iCurrentItemIndex  &&  iNumberOfNestedScopedBlocks > 0)
      {
         return false;
      }
      if (itrg < iCurrentItemIndex  &&  iNumberOfNestedScopedBlocks < 0)
      {
         return false;
      }
      if (iNumberOfNestedScopedBlocks == 0 && bStartBlockBeforeEnd)
      {
         return false;
      }
      if (iNumberOfNestedScopedBlocks < 0)
      {
         iNumberOfNestedScopedBlocks = -iNumberOfNestedScopedBlocks;
      }


      if (bExecute)
      {
         while (--iNumberOfNestedScopedBlocks >= 0)
         {
            m_commandExecutor.LoopAndConditionStack.Pop();
         }
         m_bSkipToOccured = true;

         IOlpUtilSimulationStep breakStep = m_currentBreakPointSimulationStep;
         if (breakStep == null)
         {
            currentTraverser.CurrentItemIndex = itrg;
         }

         DeleteWaitEvents();

         if (breakStep != null)
         {
            currentTraverser.CurrentItemIndex = itrg;
            m_currentBreakPointSimulationStep = null;
         }

         NotifyRPVRefresh();
      }
      return true;
   }

   private IOlpUtilSimulationStep GetNextSimulatedStep(int iStep)
   {
      COlpUtilLocationsAndCommandsTraverser traverser = m_stkLocationsAndCommandsTraversers.Peek();
      int iIndex = traverser.CurrentItemIndex + iStep;
      if (iIndex >= traverser.ItemsCount)
	   {
         return null;
      }

      COlpUtilRoboticCommand nextCommand = traverser.Items[iIndex] as COlpUtilRoboticCommand;
      if (nextCommand != null)
      {
         if (nextCommand.ParentCustomizedCommand != null)
         {
            return nextCommand;
         }

         string nextTxt = nextCommand.Text;
         // a processing-target-ended notification is skipped and the following step is returned
         if (nextTxt != null  &&  nextTxt.StartsWith("# NotifyProcessingTargetEnded"))
         {
            iIndex += iStep;
            if (iIndex >= traverser.ItemsCount)
            {
               return null;
            }
            return traverser.Items[iIndex];
         }
         return nextCommand;
      }

      return traverser.Items[iIndex] as COlpUtilLocation;
	}


	private COlpUtilRoboticCommand GetPreviousTxOrCustomizedCommand(out bool bLocStartFound)
	{
      COlpUtilLocationsAndCommandsTraverser[] traversers = m_stkLocationsAndCommandsTraversers.ToArray();
      int i;
      int j = 0;
      int iSizeTrav = traversers.Length;
      bLocStartFound = false;
		for ( ; j < iSizeTrav; j++)
		{
         COlpUtilLocationsAndCommandsTraverser traverser = traversers[j];
	      for (i = traverser.CurrentItemIndex; i > 0; i--)
	      {
            IOlpUtilSimulationStep currentStep = traverser.Items[i];
            COlpUtilRoboticCommand command;
            if (currentStep is COlpUtilRoboticCommand)
            {
               command = currentStep as COlpUtilRoboticCommand;
               if (command.TxCommand != null  ||  command.IsCustomizedCommand)
               {
                  return command;
               }
            }
            if (j == iSizeTrav-1  &&  currentStep is COlpUtilLocation)
            {
               bLocStartFound = true;
               return null;
            }
         } 
      }
      return null;
   }
   #endregion

   internal partial class COlpUtilSignalChangedNotificationList
   {
      private COlpUtilMopSim m_app;
      private HybridDictionary m_dicSignalToNotificationId = new HybridDictionary();

      public COlpUtilSignalChangedNotificationList(COlpUtilMopSim app)
      {
         m_app = app;
         m_dicSignalToNotificationId.Clear();
      }

      public int Count
      {
         get { return m_dicSignalToNotificationId.Count; }
      }

      public void Add(string signalName, int notificationId)
      {
         if (m_dicSignalToNotificationId.Contains(signalName))
         {
            m_dicSignalToNotificationId.Remove(signalName);
         }
         m_dicSignalToNotificationId.Add(signalName, notificationId);
      }

      public void Remove(string signalName)
      {
         if (m_dicSignalToNotificationId.Contains(signalName))
         {
            m_dicSignalToNotificationId.Remove(signalName);
         }
      }
   }
}
}
