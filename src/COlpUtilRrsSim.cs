using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	public abstract class COlpUtilRrsSim : COlpUtilMopSim
	{
		#region Protected Member Variables

		protected COlpUtilRrsHandler	m_rrsHandler;
		protected uint					m_targetId;				// go from 1 to target_count-1
		protected uint					m_rrsCurrentTargetId;	// go from 1 to target_count
		/// <summary>
		/// Before Robcad 12.1, a Target with a flyby parameter would be reached while our callbacks are processed.
		/// We don't have access to the TargetId during this callback.
		/// However, we knew that the Target was reached before the newly set Target, so m_rrsCurrentTargetId was incremented only AFTER the callbacks were processed.
		/// In 12.1, this is no longer true as the callback is called after the Target is reached.
		/// To handle this and have access to the TargetId, while making sure the Activation/Deactivation are not processed twice, we need a new term.
		/// </summary>
		protected bool m_bIsAtFlyByTargetReachedEvent = false;

		#endregion

		#region Private Member Variables

		private const string	C_STR_SETJOINTTHRESHOLD_NAME		= "\"SetJointThreshold\"";
		private const string	C_STR_RESETJOINTTHRESHOLD_NAME		= "\"ResetJointThreshold\"";

		protected HybridDictionary	m_mapTargetIdToLocation					= new HybridDictionary();
		protected HybridDictionary	m_onLocationWithTargetIdReachedDelegateData	= new HybridDictionary();

		private uint				m_lastRegisteredTargetId			= 0;
		private HybridDictionary	m_mapRrsEventIdToTrigger			= new HybridDictionary();
		private HybridDictionary	m_mapRrsEventIdToCallbackData		= new HybridDictionary();
		private HybridDictionary	m_mapTargetReachedEventIdToTargetId	= new HybridDictionary();

		private EnumOlpUtilRrsGetNextStepStatus						m_eRrsGetNextStepStatus				= EnumOlpUtilRrsGetNextStepStatus.FINAL_STEP;
		private uint												m_iCachedCurrentTargetIdFromRCS		= 0;
		private double												m_dSimulationTimeForCachedCurrentTargetIdFromRCS = COlpUtilConst.C_DOUBLE_INIT;
		private TxRobotTargetReachAccuracy							m_eRegisteredTargetReachAccuracy	= TxRobotTargetReachAccuracy.Axis;
		private TxRRSMode											m_rrsSimulationMode;
		#endregion

		/// <summary>
		/// Constructor - called for every simulated action (Mainly COlpUtilMopSim-derived classes).
		/// </summary>
		public COlpUtilRrsSim()
		{
		}

		public override void Start()
		{
			if (HasSimulationBeenResetSinceLastStart && !IsParallelTask)
				SetRobotInitialPosition();
			base.Start();
		}

		public override void Clear()
		{
			base.Clear();
			m_targetId = 0;
			m_rrsCurrentTargetId = 0;
			m_mapTargetIdToLocation.Clear();
			m_onLocationWithTargetIdReachedDelegateData.Clear();
			m_lastRegisteredTargetId = 0;
			m_mapRrsEventIdToTrigger.Clear();
			m_mapRrsEventIdToCallbackData.Clear();
			m_mapTargetReachedEventIdToTargetId.Clear();
			m_bIsAtFlyByTargetReachedEvent = false;
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.FINAL_STEP;
			m_eRegisteredTargetReachAccuracy = TxRobotTargetReachAccuracy.Axis;
		}

		public override COlpUtilLocation GetCurrentTargetLocation()
		{
			uint iTargetId = GetCurrentRrsTargetId();
			if (0 >= iTargetId)
				iTargetId = m_rrsCurrentTargetId;
			else if (IsInMotion && !m_bIsAtFlyByTargetReachedEvent)
				++iTargetId;
			return GetLocationFromTargetId(iTargetId);
		}

		/// <summary>
		/// This function is used to register the simulation to some event notifications.
		/// For RRS simulation, those event notifications are the location reaching conditions. It is also the place where all the pending requests (delegates) are registered.
		/// </summary>
		/// <param name="accuracy">The conditions to which the location is expected to be reached. If no condition is registered to (TxRobotTargetReachAccuracy.Axis by default).</param>
		public override void RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy accuracy, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			m_eRegisteredTargetReachAccuracy = accuracy;
			base.RegisterToLocationReachedNotification(accuracy, callback, actionParams);
			// Update our ids
			m_lastRegisteredTargetId = m_targetId;
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.SUCCESS;
		}


		// Event Handlers
		public override void NotifyMovingToTargetEnded(COlpUtilLocation loc)
		{
			if (ShouldSimulateJointThreshold(loc))
				ResetActiveServoGunsJointThresold(loc);

			base.NotifyMovingToTargetEnded(loc);

			// Mark the Location complete in the Recorder if required
			if (COlpUtilMisc.IsRrsRecorderFeatureToggledOn && TxRRSMode.Recording == RrsSimulationMode)
				RrsEngineServices.NotifyMotionToLocationEndedForRRSRecording(loc.TxLocation, this.IsDummyRelMoveLocation(loc));
		}

		public override void NotifyMovingToTargetStarted(COlpUtilLocation loc)
		{
			//Do something specific if the location is a weld one

			// ServosGuns
			if (ShouldSimulateJointThreshold(loc))
				SetActiveServoGunsJointThresold(loc);

			base.NotifyMovingToTargetStarted(loc);
		}

		/// <summary>
		/// This function is called each time the RRS engine requests to go forward to the next step.
		/// However, the next step may or may not be possible (according to the setting of the callback functions).
		/// </summary>
		public virtual void OnNextTargetRequested()
		{
			// Destination not simulated yet
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.NEED_MORE_DATA;
		}

		/// <summary>
		/// This function is called each time the RRS engine reached the last position.
		/// A target may be reached either:
		/// - when the robot has actually reached its final destination.
		/// - when the robot has reached the 'transition point' with accuracy other than 'na'.
		/// </summary>
		public virtual void OnTargetReached()
		{
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.FINAL_STEP;
		}

		/// <summary>
		/// This function is called each time the RRS engine requests to display some message.
		/// </summary>
		/// <param name="messages">The list of messages.</param>
		public virtual void OnMessagesSent(TxRRSMessage[] messages)
		{
			foreach (TxRRSMessage message in messages)
			{
				if (!COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(message.Message))
				{
					switch (message.TxMessageSeverity)
					{
						case TxMessageSeverity.MessageError:
							ReportError("RRS_MESSAGE", message.Message);
							SimulationProcessFailed();
							break;
						case TxMessageSeverity.MessageWarning:
							ReportWarning("RRS_MESSAGE", message.Message);
							break;
						case TxMessageSeverity.MessageInformation:
						case TxMessageSeverity.MessageNotSpecified:
							ReportNote("RRS_MESSAGE", message.Message);
							break;
						default:
							continue;
					}
				}
			}
		}

		/// <summary>
		/// This function is called each time the RRS engine requests to execute some action:
		/// - on an event (for example: if condition axis 1 value >= 50 then activate the gun)
		/// - when a target is reached.
		/// </summary>
		/// <param name="eventId">The id of the event.</param>
		public virtual void OnEventReached(int eventId)
		{
			uint iTargetId = GetTargetIdFromTargetReachedEventId(eventId);
			if (iTargetId > 0)
				m_bIsAtFlyByTargetReachedEvent = true;

			ReportDebugNote("OnEventReached: {0}", eventId);

			// For RRS, we assume that clients do not specify target in RCS.
			// So the target is the current location
			if (m_mapRrsEventIdToTrigger.Contains(eventId))
			{
				// Robotic Trigger
				COlpUtilPaintTrigger trigger = m_mapRrsEventIdToTrigger[eventId] as COlpUtilRoboticTrigger as COlpUtilPaintTrigger;
				if (null != trigger)
					OnPaintTriggerReached(trigger);
				else
					ReportInternalError("COlpUtilRrsSim.OnEventReached: none paint triggers are not supported");
			}
			else if (m_mapRrsEventIdToCallbackData.Contains(eventId))
			{
				// Event Callback
				COlpUtilOnEventReachedDelegateData delegateData = m_mapRrsEventIdToCallbackData[eventId] as COlpUtilOnEventReachedDelegateData;
				ReportDebugNote("Call Delegate " + delegateData.Location.Name + ": " + delegateData.CallBack.Method.Name);
				EnumOlpUtilSimulationStatus eEnumOlpUtilSimulationStatus = delegateData.CallBack(delegateData.Location, delegateData.AdditionalParams);

				switch (eEnumOlpUtilSimulationStatus)
				{
					case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
						if (null != m_currentBreakPoint)
							m_currentBreakPointRrsEventId = eventId;
						else
							ReportInternalError("COlpUtilRrsSim.OnEventReached returned WAIT_CALLBACK");
						break;
					case EnumOlpUtilSimulationStatus.FAILURE:
						SimulationProcessFailed();
						break;
				}
			}
			else if (iTargetId > 0)
			{
				// Target Reached
				if (iTargetId < m_rrsCurrentTargetId)
					return;		//Why would this happen ?

				// On location reached
				m_rrsCurrentTargetId = iTargetId;
				COlpUtilOnLocationReachedDelegateData delegateData = HandleAndExtractOnLocationReachedDelegate();
				while (null != delegateData)
				{
					ReportDebugNote("Call Delegate " + delegateData.Location.Name + ": " + delegateData.CallBack.Method.Name);
					EnumOlpUtilSimulationStatus eEnumOlpUtilSimulationStatus = delegateData.CallBack(delegateData.Location, delegateData.AdditionalParams);

					switch (eEnumOlpUtilSimulationStatus)
					{
						case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
							if (null != m_currentBreakPoint)
							{
								m_currentBreakPointRrsEventId = eventId;
								m_onLocationWithTargetIdReachedDelegateData[m_rrsCurrentTargetId] = new ArrayList();
								(m_onLocationWithTargetIdReachedDelegateData[m_rrsCurrentTargetId] as ArrayList).Add(delegateData);

								// We need to Add or we could miss some callback already registered
								if (null != m_pendingOnLocationReachDelegateDataArray)
								{
									foreach (COlpUtilOnLocationReachedDelegateData onLocationReachDelegateData in m_pendingOnLocationReachDelegateDataArray)
										(m_onLocationWithTargetIdReachedDelegateData[m_rrsCurrentTargetId] as ArrayList).Add(onLocationReachDelegateData);
								}
								return;
							}
							else
								ReportInternalError("COlpUtilRrsSim.OnEventReached returned WAIT_CALLBACK");
							break;
						case EnumOlpUtilSimulationStatus.FAILURE:
							SimulationProcessFailed();
							break;
					}

					if (null != m_pendingOnLocationReachDelegateDataArray && m_pendingOnLocationReachDelegateDataArray.Count > 0)
					{
						delegateData = m_pendingOnLocationReachDelegateDataArray[0] as COlpUtilOnLocationReachedDelegateData;
						m_pendingOnLocationReachDelegateDataArray.RemoveAt(0);
					}
					else
						delegateData = null;
				}
				m_bIsAtFlyByTargetReachedEvent = false;
			}
		}

		/// <summary>
		/// This function is called in two cases:
		/// - either when an error is reported by the RRS Engine.
		/// - or when we cannot convert some 'Move-Type' action in the corresponding robot target type. Try increasing the precision in this case.
		/// No additional call will be available on event as soon as we have processed TxRobotErrorEventArgs.Message
		/// </summary>
		public virtual void OnMotionFailed(TxRRSErrorData errorData)
		{
			// Stop Motion
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.FATAL_ERROR;

			ReportError("MOTION_FAILED_ERROR_CODE", errorData.Message, errorData.StatusCode);
			SimulationProcessFailed();
		}

		public virtual bool IsRCSTurnedOffForNonSimulationActionsSupported()
		{
			return false;
		}

		/// <summary>
		/// Returns the simulation engine
		/// </summary>
		public override EnumOlpUtilSimulationEngine SimulationEngine
		{
			get
			{
				return EnumOlpUtilSimulationEngine.RRS;
			}
		}

		protected internal Tecnomatix.Engineering.TxRRSMode RrsSimulationMode
		{
			get
			{
				return m_rrsSimulationMode;
			}
		}

		public virtual void SelectActiveArm(ITxRobot arm)
		{
			// Useful only for Station simulation
		}

		/// <summary>
		/// This method stops a motion of a robot currently moving. The robot will be stopped at its current location.
		/// Should be overridden by derived classes.
		/// </summary>
		/// <returns>The success status of the operation</returns>
		public override bool StopMotion()
		{
			return false;
		}

		public void SetRobotInitialPosition()
		{
			SetRobotInitialPosition(true);
		}

		/// <summary>
		/// Set all robots equipped with RRS to their initial position. 
		/// This function MUST be called when a simulation is started if and only if we want the robots be restarted from their initial position. 
		/// By default, this function is NOT called by the client code in Start()
		/// This function must be called before any event to be executed. It also resets the Rcs Parameters
		/// </summary>
		public bool SetRobotInitialPosition(bool bAbortOnFailure)
		{
			ReportDebugNote("Set Robot Initial Position");
			try
			{
				if (RobotSystem as COlpUtilMultiRobotSystem != null)
				{
					foreach (COlpUtilRobot arm in (RobotSystem as COlpUtilMultiRobotSystem).Robots)
					{
						SelectActiveArm(arm);
						m_rrsHandler.SetRobotInitialPosition(arm);
					}
				}
				else
					m_rrsHandler.SetRobotInitialPosition(RobotSystem.Robot);
			}
			catch (Exception e)
			{
				string strMessage = m_robotSystem.GetRrsExceptionMessage(e);
				ReportError("FAILED_TO_SET_ROBOT_INIT_POS", strMessage);
				if (bAbortOnFailure)
					SimulationProcessFailed();

				return false;
			}

			return true;
		}

		/// <summary>
		/// Enables/Disables the client code to receive OnLocationReached event.
		/// This is the most generic 'OnPlaneReached' event. The client code can be notified for different conditions. For each one a delegate will be invoked.
		/// </summary>
		/// <param name="accuracy">The accuracy which is expected when the location is considered as reached. If no condition is registered for accuracy, RRS Engine will consider the destination is always reached.</param>
		/// <param name="targetId">The target id to which the conditions are checked. If 0 or negative, the conditions are checked on the next target of the RRS Engine.</param>
		public void RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy accuracy, uint targetId, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			//If the RegisterToLocationReachedNotification has not been explicitly already been chaired, we do it here so that all other notifications can be explicitly set in the simulation class
			if (targetId > m_lastRegisteredTargetId)
			{
				m_eRegisteredTargetReachAccuracy = accuracy;
				ReportDebugNote("RegisterToLocationReachedNotification {0} ", accuracy);
				m_engineServices.RegisterToLocationReachedNotification(accuracy);
				m_lastRegisteredTargetId = targetId;
			}

			if (null != callback)
				AddLocationReachedCallback(targetId, callback, actionParams);
			m_bInMotion = true;
			m_eRrsGetNextStepStatus = EnumOlpUtilRrsGetNextStepStatus.SUCCESS;
		}

		public void AddLocationReachedCallback(uint targetId, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			ReportDebugNote("AddLocationReachedCallback {0} (with Target Id : {1})", callback.Method.Name, targetId.ToString());

			ArrayList callbackDataArray = new ArrayList();
			if (m_onLocationWithTargetIdReachedDelegateData.Contains(targetId))
			{
				callbackDataArray = m_onLocationWithTargetIdReachedDelegateData[targetId] as ArrayList;
				m_onLocationWithTargetIdReachedDelegateData.Remove(targetId);
			}

			// sets the delegate data
			// only one callback is used here
			COlpUtilOnLocationReachedDelegateData onLocationReachDelegateData = new COlpUtilOnLocationReachedDelegateData(m_currentSimulatedLoc, callback, actionParams);

			callbackDataArray.Add(onLocationReachDelegateData);
			m_onLocationWithTargetIdReachedDelegateData.Add(targetId, callbackDataArray);

			// Make sure to override the callbacks already defined from the Abstract Class 
			m_onLocationReachedDelegateData = null;

		}

		/// <summary>
		/// Increments the RRS target id.
		/// </summary>
		/// <returns>The new target id.</returns>
		public uint IncrementRrsTargetId()
		{
			m_targetId += 1;
			return m_targetId;
		}

		public void MapTargetIdToLocation(uint targetId, COlpUtilLocation loc)
		{
			if (!m_mapTargetIdToLocation.Contains(targetId))
				m_mapTargetIdToLocation.Add(targetId, loc);
		}

		public bool RegisterToPaintEventReachedNotification(int iTargetId, double dResolution, EnumOlpUtilAxis axis, TxConditionType condition, double dConditionValue, EnumOlpUtilPaintAction paintAction, string sBrushName)
		{
			ArrayList actionParams = new ArrayList();
			actionParams.Add(paintAction);
			actionParams.Add(sBrushName);

			return RegisterToEventReachedNotification(iTargetId, dResolution, axis, condition, dConditionValue, new OlpUtilOnLocationReachedDelegate(OnPaintEventReached), actionParams);
		}

		public bool RegisterToPaintTimeEventReachedNotification(int iTargetId, double dResolution, double dTime, EnumOlpUtilPaintAction paintAction, string sBrushName)
		{
			ArrayList actionParams = new ArrayList();
			actionParams.Add(paintAction);
			actionParams.Add(sBrushName);

			return RegisterToTimeEventReachedNotification(iTargetId, dResolution, dTime, new OlpUtilOnLocationReachedDelegate(OnPaintEventReached), actionParams);
		}

		public bool RegisterToPaintDistanceEventReachedNotification(int iTargetId, double dResolution, double dDistance, EnumOlpUtilPaintAction paintAction, string sBrushName)
		{
			ArrayList actionParams = new ArrayList();
			actionParams.Add(paintAction);
			actionParams.Add(sBrushName);

			return RegisterToDistanceEventReachedNotification(iTargetId, dResolution, dDistance, new OlpUtilOnLocationReachedDelegate(OnPaintEventReached), actionParams);
		}

		/// <summary>
		/// This function is useful to remove from the map the target id corresponding to the specified location.
		/// The map is USED for RRS IMPORT so that all conditions are checked after the paths are successfully converted in RRS language.
		/// </summary>
		public void RemoveExistingTargetIdMap(COlpUtilLocation loc)
		{
			uint iTargetId = GetTargetIdFromLocation(loc);
			if (iTargetId > 0 && m_mapTargetIdToLocation.Contains(iTargetId))
				m_mapTargetIdToLocation.Remove(iTargetId);
		}

		public void SelectActiveArm(COlpUtilRobot arm)
		{
			if (null != arm)
				SelectActiveArm((ITxRobot)arm.TxRobot);
		}

		/// <summary>
		/// This is the wrapper for modifying arm data for RRS simulation ASPLanguage 
		/// </summary>
		/// <returns>TRUE if successfully modified rccsrc file from MOP</returns>
		public bool ModifyRcsData(string sParamId, string sParamContents)
		{
			ReportDebugNote("ModifyRcsData {0}, {1}", sParamId, sParamContents);

			try
			{
				RrsEngineServices.ModifyRCSData(TxRRSStorageType.RCS, sParamId, sParamContents);
			}
			catch (Exception e)
			{
				string strMessage = m_robotSystem.GetRrsExceptionMessage(e);
				// severity = error, possibly we should need to stop the RRS MOP simulation
				ReportError("RRS_MODIFY_RCS_DATA_FAILED", sParamId, sParamContents, strMessage);
				return false;
			}
			return true;
		}

		public bool ModifyRcsData(string sParamId, int iParamContents)
		{
			return ModifyRcsData(sParamId, iParamContents.ToString());
		}

		public bool ModifyRcsData(string sParamId, double dParamContents)
		{
			return ModifyRcsData(sParamId, COlpUtilMisc.DoubleToString(dParamContents));
		}

		/// <summary>
		/// This function is useful to set the current active servo guns joint threshold.
		/// </summary>
		public void SetActiveServoGunsJointThresold(COlpUtilLocation loc)
		{
			SetJointThreshold(loc, loc.ActiveGun, GetServoGunThickness(loc, 1));
			SetJointThreshold(loc, loc.SecondActiveGun, GetServoGunThickness(loc, 2));
		}

		/// <summary>
		/// This function is useful to reset the current active servo guns joint threshold.
		/// </summary>
		public void ResetActiveServoGunsJointThresold(COlpUtilLocation loc)
		{
			// For RRS, the thickness has always to been reseted
			ResetJointThreshold(loc, loc.ActiveGun, GetServoGunThickness(loc, 1));
			ResetJointThreshold(loc, loc.SecondActiveGun, GetServoGunThickness(loc, 2));
		}

		public TxRRSLocationTargetParameters CreateRrsLocationTarget(uint iTargetId, COlpUtilLocation loc, TxRRSRobotConfiguration config)
		{
			return new TxRRSLocationTargetParameters(iTargetId, loc.TxLocation, loc.IsRtcp)
			{
				RobotConfiguration = config
			};
		}

		public TxRobotSimulationRRSServicesProvider RrsEngineServices
		{
			get { return m_engineServices as TxRobotSimulationRRSServicesProvider; }
		}

		public uint LastRrsTargetId { get { return m_targetId; } }
		public bool CurrentLocationForcedToFullArrival { get { return m_currentSimulatedLocForcedToFullArrival; } }

		public COlpUtilRrsHandler RrsHandler { get { return m_rrsHandler; } }
		public EnumOlpUtilRrsGetNextStepStatus CurrentRrsGetNextStepStatus { get { return m_eRrsGetNextStepStatus; } }

		/// <summary>
		/// This function is called each time the client code should register a destination to be reached.
		/// The client code can change the destination coordinate if the external axis are activated. By default, the user values are directly used.
		/// </summary>
		public virtual COlpUtilLocation SetNextTarget(TxRobotExternalAxisData[] externals)
		{
			IncrementRrsTargetId();
			TxRRSExternalsTargetParameters targetParams = new TxRRSExternalsTargetParameters(m_targetId, externals);
			RrsEngineServices.SetNextTarget(targetParams);

			//Do not map externals location for now
			COlpUtilLocation loc = new COlpUtilLocation(m_currentSimulatedLoc);
			MapTargetIdToLocation(m_targetId, loc);
			return loc;
		}

		/// <summary>
		/// Simulates the current location through the RRS engine: the location is handed to the RCS module as the next
		/// target (with its motion type and configuration), mapped to its target id, and the motion to it is started.
		/// Unless told not to wait, the simulation goes on when the target is reached.
		/// </summary>
		/// <param name="bWaitReached">FALSE to go on without waiting for the target to be reached.</param>
		/// <returns>Status indicating whether the location was simulated or not</returns>
		public override EnumOlpUtilSimulationStatus SimulateLocation(EnumOlpUtilBool bWaitReached)
		{
			COlpUtilLocation loc = m_currentSimulatedLoc;
			try
			{
				RrsEngineServices.SelectMotionType(CurrentMotionType);
				SetInformationForRRSMotionKey(loc, loc.SimProgramView);
				IncrementRrsTargetId();
				RrsEngineServices.SetNextTarget(CreateRrsLocationTarget(m_targetId, loc, m_rrsHandler.GetRobotConfiguration(loc, AutoTeach)));
				MapTargetIdToLocation(m_targetId, loc);
				RrsStartMotion();
			}
			catch (Exception e)
			{
				ReportError("FAILED_TO_START_MOTION", m_robotSystem.GetRrsExceptionMessage(e));
				return EnumOlpUtilSimulationStatus.FAILURE;
			}

			if (EnumOlpUtilBool.FALSE == bWaitReached)
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
			RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.WithFullArrival, null, null);
			return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
		}

		/// <summary>
		/// The RCS module itself ends the motion to the last target: no motion to full arrival is forced here (the MOP
		/// one is made of MOP motion parameters).
		/// </summary>
		protected override bool SimulationProcessEnded()
		{
			return true;
		}

		/// <summary>
		/// The RCS module reaches each target with full arrival (see SimulateLocation): the action is performed at once.
		/// </summary>
		public override EnumOlpUtilSimulationStatus PerformActionAfterFullArrival(COlpUtilLocation loc, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			return null != callback ? callback(loc, actionParams) : EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
		}

		protected bool DoesCoreCompleteRrsGetNextStepLoopAutomatically
		{
			get
			{
				/// In Robcad 11, the loop is automatically sequenced by the Core. From Robcad 12, we now fully control this loop.
				return false;
			}
		}

		protected override string SimulationModePrefixForStatusBar
		{
			get
			{
				switch (RrsSimulationMode)
				{
					case Tecnomatix.Engineering.TxRRSMode.Recording:
						return "RRS-Recording";
					case Tecnomatix.Engineering.TxRRSMode.Recorded:
						return "RRS-Recorded";
					default:
						return "RRS";
				}
			}
		}

		protected override void Init(ITxObject simulationRoot, TxRobotSimulationEngineServicesProvider engineServices, string messageResource, Assembly messageResourceAssembly)
		{
			base.Init(simulationRoot, engineServices, messageResource, messageResourceAssembly);
			if (COlpUtilMisc.IsRrsRecorderFeatureToggledOn)
			{
				m_rrsSimulationMode = this.RrsEngineServices.GetRRSMode();
				if (RobotSystem != null)
				{
					//In some cases like cw fanuc there is a late call to SetRobot that breaks things if called again
					this.RrsEngineServices.SetRobot(RobotSystem.TxRobot);
				}
			}
				
			// This is important that the rrs handler is reset only after the simulation parameters are set
			if (HasSimulationBeenResetSinceLastStart)
			{
				m_rrsHandler = new COlpUtilRrsHandler(this);
			}
		}

		protected override void WrapMopMotionParamsHandler(ref COlpUtilMopMotionParamsHandler mopMotionParamsHandler)
		{
			// no wrapping necessary
		}

		protected internal override COlpUtilOnLocationReachedDelegateData HandleAndExtractOnLocationReachedDelegate()
		{
			// Handle new delegates
			COlpUtilOnLocationReachedDelegateData callbackDelegateData = null;

			if (m_onLocationWithTargetIdReachedDelegateData.Count > 0 && m_onLocationWithTargetIdReachedDelegateData.Contains(m_rrsCurrentTargetId))
			{
				System.Collections.ArrayList callbackDataArray = m_onLocationWithTargetIdReachedDelegateData[m_rrsCurrentTargetId] as System.Collections.ArrayList;

				if (callbackDataArray.Count > 0)
				{
					callbackDelegateData = callbackDataArray[0] as COlpUtilOnLocationReachedDelegateData;
					callbackDataArray.RemoveAt(0);

					if (callbackDataArray.Count > 0)
						m_pendingOnLocationReachDelegateDataArray = callbackDataArray;
				}

				m_onLocationWithTargetIdReachedDelegateData.Remove(m_rrsCurrentTargetId);
			}

			if (null == callbackDelegateData)
				callbackDelegateData = base.HandleAndExtractOnLocationReachedDelegate();

			return callbackDelegateData;
		}

		protected virtual uint GetCurrentRrsTargetId()
		{
			double dSimulationTime = COlpUtilConst.C_DOUBLE_INIT;

			if (null != m_engineServices)
			{
				dSimulationTime = m_engineServices.CurrentSimulationTime; // in miliseconds

				// If the simulation time is the same, it means that the data should be the same too ==> no need to call RCS
				// It allows to optimize the number of call on RRCS, typically in use cases when we use COlpUtilLocation.IsInterpolated()
				if (m_dSimulationTimeForCachedCurrentTargetIdFromRCS == dSimulationTime)
					return m_iCachedCurrentTargetIdFromRCS;
			}

			uint iTargetId = 0;
			try
			{
				iTargetId = RrsEngineServices.GetCurrentTargetId();
			}
			catch
			{
				iTargetId = 0;
			}

			m_iCachedCurrentTargetIdFromRCS = iTargetId;
			if (dSimulationTime != COlpUtilConst.C_DOUBLE_INIT)
				m_dSimulationTimeForCachedCurrentTargetIdFromRCS = dSimulationTime;

			return iTargetId;
		}

		protected virtual double GetServoGunThickness(COlpUtilLocation loc, int iThicknessNumber)
		{
			return COlpUtilConst.C_DOUBLE_INIT;
		}

		protected virtual bool ShouldSimulateJointThreshold(COlpUtilLocation loc)
		{
			return loc.IsWeld && loc.IsActiveGunAServoGun;
		}

		protected COlpUtilLocation GetLocationFromTargetId(uint targetId)
		{
			if (m_mapTargetIdToLocation.Contains(targetId))
				return m_mapTargetIdToLocation[targetId] as COlpUtilLocation;
			return null;
		}

		protected uint GetTargetIdFromLocation(COlpUtilLocation loc)
		{
			for (uint iTargetId = m_targetId; iTargetId > 0; --iTargetId)
			{
				if (loc == GetLocationFromTargetId(iTargetId))
					return iTargetId;
			}
			return 0;
		}

		protected bool RegisterToTriggerReachedNotification(int iTargetId, double dResolution, EnumOlpUtilAxis axis, TxConditionType condition, double dConditionValue, COlpUtilRoboticTrigger trigger)
		{
			TxAxis rrsAxis = TxAxis.X;

			switch (axis)
			{
				case EnumOlpUtilAxis.Y:
					rrsAxis = TxAxis.Y;
					break;
				case EnumOlpUtilAxis.Z:
					rrsAxis = TxAxis.Z;
					break;
			}

			TxRRSConditionEventArgs eventArgs = new TxRRSConditionEventArgs(iTargetId, dResolution, rrsAxis, condition, dConditionValue);
			return RegisterToTriggerReachedNotification(eventArgs, trigger);
		}

		protected bool RegisterToTriggerReachedNotification(TxRRSEventArgs eventArgs, COlpUtilRoboticTrigger trigger)
		{
			int iEventId = 0;
			try
			{
				iEventId = RrsEngineServices.DefineEvent(eventArgs);
			}
			catch (Exception e)
			{
				string strMessage = m_robotSystem.GetRrsExceptionMessage(e);
				ReportError("SIM_DEFINE_RRS_EVENT_FAILED", strMessage);
				return false;
			}

			if (eventArgs as TxRRSConditionEventArgs != null)
			{
				TxRRSConditionEventArgs txEventArgs = eventArgs as TxRRSConditionEventArgs;
				ReportDebugNote("DefineEvent {0} for trigger {1}: {2} {3} {4}", iEventId, trigger.Name, txEventArgs.Axis, txEventArgs.ConditionType, txEventArgs.ConditionValue);
			}
			else if (eventArgs as TxRRSTimeEventArgs != null)
			{
				TxRRSTimeEventArgs txEventArgs = eventArgs as TxRRSTimeEventArgs;
				ReportDebugNote("DefineEvent {0} for trigger {1}: Time = {2}", iEventId, trigger.Name, txEventArgs.Time);
			}

			if (!m_mapRrsEventIdToTrigger.Contains(iEventId))
			{
				m_mapRrsEventIdToTrigger.Add(iEventId, trigger);
			}
			else
			{
				ReportInternalError("COlpUtilRrsSim.RegisterToTriggerReachedNotification: eventId {0} already defined", iEventId);
				return false;
			}

			return true;
		}

		protected bool RegisterToEventReachedNotification(int iTargetId, double dResolution, EnumOlpUtilAxis axis, TxConditionType condition, double dConditionValue, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			TxAxis rrsAxis = TxAxis.X;

			switch (axis)
			{
				case EnumOlpUtilAxis.Y:
					rrsAxis = TxAxis.Y;
					break;
				case EnumOlpUtilAxis.Z:
					rrsAxis = TxAxis.Z;
					break;
			}

			TxRRSConditionEventArgs eventArgs = new TxRRSConditionEventArgs(iTargetId, dResolution, rrsAxis, condition, dConditionValue);
			return RegisterToEventReachedNotification(iTargetId, eventArgs, callback, actionParams);
		}

		protected bool RegisterToDistanceEventReachedNotification(int iTargetId, double dResolution, double dDistance, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			TxRRSDistanceEventArgs eventArgs = new TxRRSDistanceEventArgs(iTargetId, dResolution, dDistance);
			return RegisterToEventReachedNotification(iTargetId, eventArgs, callback, actionParams);
		}

		protected bool RegisterToTimeEventReachedNotification(int iTargetId, double dResolution, double dTime, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			TxRRSTimeEventArgs eventArgs = new TxRRSTimeEventArgs(iTargetId, dResolution, COlpUtilMath.MsToS(dTime));
			return RegisterToEventReachedNotification(iTargetId, eventArgs, callback, actionParams);
		}

		protected void MapTargetReachedEventIdToTargetId(int eventId, uint targetId)
		{
			if (!m_mapTargetReachedEventIdToTargetId.Contains(eventId))
				m_mapTargetReachedEventIdToTargetId.Add(eventId, targetId);
		}
		protected void IgnoreLastTargetReachedEventId()
		{
			IgnoreTargetReachedEventId(m_lastRegisteredTargetId);
			if (TxRRSMotionType.Relative == CurrentMotionType)
				IgnoreTargetReachedEventId(m_lastRegisteredTargetId - 1);
		}

		protected bool RegisterToDistanceTriggerReachedNotification(int iTargetId, double dResolution, double dDistance, COlpUtilRoboticTrigger trigger)
		{
			TxRRSDistanceEventArgs eventArgs = new TxRRSDistanceEventArgs(iTargetId, dResolution, dDistance);
			return RegisterToTriggerReachedNotification(eventArgs, trigger);
		}

		protected bool RegisterToTimeTriggerReachedNotification(int iTargetId, double dResolution, double dTime, COlpUtilRoboticTrigger trigger)
		{
			TxRRSTimeEventArgs eventArgs = new TxRRSTimeEventArgs(iTargetId, dResolution, COlpUtilMath.MsToS(dTime));
			return RegisterToTriggerReachedNotification(eventArgs, trigger);
		}

		protected void RrsStartMotion()
		{
			if (m_currentSimulatedLoc != null)
			{
				if (null != CurrentSimulatedOperation)
					DisplayMessage("MOVE_TO_OP_LOC", new object[] { m_currentSimulatedLoc.Name, CurrentSimulatedOperation.Name });
				else
					DisplayMessage("MOVE_TO_LOC", new object[] { m_currentSimulatedLoc.Name });
			}

			RrsEngineServices.StartMotion();
		}

		protected void SetInformationForRRSMotionKey(COlpUtilLocation loc, string sInfo)
		{
			if (COlpUtilMisc.IsRrsRecorderFeatureToggledOn)
			{
				RrsEngineServices.SetInformationForRRSMotionKey(loc.TxLocation, sInfo, this.IsDummyRelMoveLocation(loc));
				if (TxRRSMode.Recorded == RrsSimulationMode && !RrsEngineServices.IsRRSMotionKeyFound())
				{
					ReportWarning("SIM_RRS_MOTION_KEY_NOT_FOUND_SIMULATION_SWITCHED_TO_RECORDING_MODE");
					m_rrsSimulationMode = this.RrsEngineServices.GetRRSMode();
				}

			}
		}

		// Accessors for the simulated classes
		internal TxRobotTargetReachAccuracy CurrentRegisteredTargetReachAccuracy
		{
			get { return m_eRegisteredTargetReachAccuracy; }
		}

		#region PaintTrigger and Paint Event

		void OnPaintTriggerReached(COlpUtilPaintTrigger trigger)
		{
			// Context info
			COlpUtilLocation loc = trigger.ParentLocation;

			COlpUtilPaintGun activeGun = CommandExecutor.GetActiveGun(loc) as COlpUtilPaintGun;
			if (null == activeGun)
			{
				if (false == MissingPaintGunErrorAlreadyReported)
				{
					ReportError("SIM_PAINT_ACTION_FAILED_NO_GUN", trigger.Name);
					MissingPaintGunErrorAlreadyReported = true;
				}

				return;
			}

			switch (trigger.PaintAction)
			{
				case EnumOlpUtilPaintAction.OPEN:
					OnOpenPaintTriggerReached(trigger, loc, activeGun);
					break;
				case EnumOlpUtilPaintAction.CLOSE:
					OnClosePaintTriggerReached(trigger, loc, activeGun);
					break;
				case EnumOlpUtilPaintAction.CHANGE_BRUSH:
					OnChangeBrushTriggerReached(trigger, loc, activeGun);
					break;
			}
		}

		private EnumOlpUtilSimulationStatus OnPaintEventReached(COlpUtilLocation loc, ArrayList actionParams)
		{
			// Load params
			if (2 != actionParams.Count)
			{
				ReportInternalError("OnPaintEventReached: wrong number of parameters");
				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;	// never FAILURE
			}
			EnumOlpUtilPaintAction paintAction = (EnumOlpUtilPaintAction)actionParams[0];
			string sBrushName = actionParams[1] as string;

			COlpUtilPaintGun activeGun = CommandExecutor.GetActiveGun(loc) as COlpUtilPaintGun;
			if (null == activeGun)
			{
				if (false == MissingPaintGunErrorAlreadyReported)
				{
					ReportError("SIM_PAINT_ACTION_ON_LOC_FAILED_NO_GUN");
					MissingPaintGunErrorAlreadyReported = true;
				}

				return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;	// never FAILURE
			}

			// Apply
			switch (paintAction)
			{
				case EnumOlpUtilPaintAction.OPEN:
					CommandExecutor.OpenPaintGun(activeGun, loc.IsRtcp);
					break;
				case EnumOlpUtilPaintAction.CLOSE:
					CommandExecutor.ClosePaintGun(activeGun, loc.IsRtcp);
					break;
				case EnumOlpUtilPaintAction.CHANGE_BRUSH:
					CommandExecutor.ChangePaintBrush(activeGun, sBrushName, loc.IsRtcp);
					break;
			}

			return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;	// never FAILURE
		}

		#endregion

		private uint GetTargetIdFromTargetReachedEventId(int eventId)
		{
			if (m_mapTargetReachedEventIdToTargetId.Contains(eventId))
				return (uint)m_mapTargetReachedEventIdToTargetId[eventId];
			return 0;
		}

		private bool RegisterToEventReachedNotification(int iTargetId, TxRRSEventArgs eventArgs, OlpUtilOnLocationReachedDelegate callback, ArrayList actionParams)
		{
			int iEventId = 0;
			try
			{
				iEventId = RrsEngineServices.DefineEvent(eventArgs);
			}
			catch (Exception e)
			{
				string strMessage = m_robotSystem.GetRrsExceptionMessage(e);
				ReportError("SIM_DEFINE_RRS_EVENT_FAILED", strMessage);
				return false;
			}

			string strArgs = "";
			if (eventArgs as TxRRSConditionEventArgs != null)
				strArgs = string.Format("Axis= {0} {1} {2}", (eventArgs as TxRRSConditionEventArgs).Axis, (eventArgs as TxRRSConditionEventArgs).ConditionType, (eventArgs as TxRRSConditionEventArgs).ConditionValue);
			else if (eventArgs as TxRRSTimeEventArgs != null)
				strArgs = string.Format("Time= {0} s", (eventArgs as TxRRSTimeEventArgs).Time);
			else if (eventArgs as TxRRSDistanceEventArgs != null)
				strArgs = string.Format("Distance= {0} mm", (eventArgs as TxRRSDistanceEventArgs).Distance);

			ReportDebugNote("DefineEvent {0} for callback {1}: {2}", iEventId, callback.Method.Name, strArgs);

			COlpUtilOnEventReachedDelegateData callbackData = new COlpUtilOnEventReachedDelegateData(m_currentSimulatedLoc, callback, actionParams);
			if (!m_mapRrsEventIdToCallbackData.Contains(iEventId))
			{
				m_mapRrsEventIdToCallbackData.Add(iEventId, callbackData);
			}
			else
			{
				ReportInternalError("COlpUtilRrsSim.RegisterToEventReachedNotification: eventId {0} already defined", iEventId);
				return false;
			}

			return true;
		}

		private void SetJointThreshold(COlpUtilLocation loc, COlpUtilGun servoGun, double dThreshold)
		{
			if (COlpUtilConst.C_DOUBLE_INIT == dThreshold)
				return;

			COlpUtilKinematicGunWithMainJoint kinematicGunWMainJoint = servoGun as COlpUtilKinematicGunWithMainJoint;
			TxJoint joint = null;

			if (null == kinematicGunWMainJoint)
				return;

			// Get the joint
			joint = kinematicGunWMainJoint.MainJoint;

			if (joint == null)
				return;

			ReportDebugNote("SetJointThreshold {0}:{1} {2}", kinematicGunWMainJoint.Name, joint.Name, dThreshold);
			try
			{
				RrsEngineServices.SetJointThreshold(joint, dThreshold);
			}
			catch
			{
				ReportError("SIM_FAILED_TO_EXECUTE", C_STR_SETJOINTTHRESHOLD_NAME);
			}
		}

		private void ResetJointThreshold(COlpUtilLocation loc, COlpUtilGun servoGun, double dThreshold)
		{
			// if COlpUtilConst.C_DOUBLE_INIT, no reset is done for this gun and joint
			// mostly used for invalid fname thickness parameters
			if (COlpUtilConst.C_DOUBLE_INIT == dThreshold)
				return;

			COlpUtilKinematicGunWithMainJoint kinematicGunWMainJoint = servoGun as COlpUtilKinematicGunWithMainJoint;
			TxJoint joint = null;

			if (null == kinematicGunWMainJoint)
				return;

			// Get the joint
			joint = kinematicGunWMainJoint.MainJoint;

			if (joint == null)
				return;

			ReportDebugNote("ResetJointThreshold {0}:{1}", kinematicGunWMainJoint.Name, joint.Name);
			try
			{
				RrsEngineServices.ResetJointThreshold(joint);
			}
			catch
			{
				ReportError("SIM_FAILED_TO_EXECUTE", C_STR_RESETJOINTTHRESHOLD_NAME);
			}
		}

		private void IgnoreTargetReachedEventId(uint iTargetId)
		{
			int eventId = -99999;
			foreach (int iEventId in m_mapTargetReachedEventIdToTargetId.Keys)
			{
				if ((uint)m_mapTargetReachedEventIdToTargetId[iEventId] == iTargetId)
				{
					eventId = iEventId;
					break;
				}
			}
			if (-99999 != eventId)
			{
				m_mapTargetReachedEventIdToTargetId.Remove(eventId);
				//Problem if the current registered callbacks are associetd with a target Id greater than this (as the callbacks wont be executed)
				if (m_targetId > iTargetId && m_onLocationWithTargetIdReachedDelegateData.Contains(iTargetId))
				{
					ArrayList callbackDataArray = m_onLocationWithTargetIdReachedDelegateData[iTargetId] as ArrayList;
					if (m_onLocationWithTargetIdReachedDelegateData.Contains(m_targetId))
						(m_onLocationWithTargetIdReachedDelegateData[m_targetId] as ArrayList).InsertRange(0, callbackDataArray);
					else
						m_onLocationWithTargetIdReachedDelegateData[m_targetId] = callbackDataArray;
				}

			}
		}
	}
}
