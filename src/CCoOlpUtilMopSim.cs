using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
		/// <summary>
		/// Main interface for the simulation engine, any simulation script should use this class as its RobotControlBehaviorInit function's 
		/// return value, this class handles all after startup operations
		/// MOP simulation specialization.
		/// </summary>
	public abstract class CCoOlpUtilMopSim : ITxRobotSimulationController, ITxSkippableRobotSimulationController, ITxParallelTaskRobotSimulationController, ITxVariableAccessController
	{
		/// <summary>
		/// Set once by Start and never cleared in this class, so OnSimulationCleared treats every
		/// clear after the first Start as a clear of a started simulation.
		/// </summary>
		private bool m_bAlreadyStart = false;
		protected COlpUtilMopSim m_app = null;
		protected TxRobotSimulationEngineServicesProvider m_engineServices = null;
		/// <summary>
		/// Makes sure only the first early LocationReached in an exact-reach segment is absorbed;
		/// any later event is passed on to m_app.
		/// </summary>
		private bool m_bGetNextStepLoopAlreadyContinuedForExactReach = false;

		private bool m_bRegisterToSimulationClearedEvent;

		protected CCoOlpUtilMopSim() : this(true) {}

		/// <summary>
		/// Unloading is always subscribed, but SimulationCleared only when the flag is set;
		/// OnActiveDocumentUnloading checks the same flag so the add and remove stay paired.
		/// </summary>
		protected CCoOlpUtilMopSim(bool bRegisterToSimulationClearedEvent)
		{
			TxApplication.ActiveDocument.Unloading += new TxDocument_UnloadingEventHandler(OnActiveDocumentUnloading);

			m_bRegisterToSimulationClearedEvent = bRegisterToSimulationClearedEvent;
			if (bRegisterToSimulationClearedEvent)
			{
				TxApplication.ActiveDocument.SimulationPlayer.SimulationCleared += new TxSimulationPlayer_SimulationClearedEventHandler(OnSimulationCleared);
			}
		}

		/// <summary>
		/// Removing a new delegate built from the same method detaches the one added in the
		/// constructor, because delegates compare equal by target and method.
		/// </summary>
		~CCoOlpUtilMopSim()
		{
			TxApplication.ActiveDocument.Unloading -= new TxDocument_UnloadingEventHandler(OnActiveDocumentUnloading);
		}

		/// <summary>
		/// Initialize the simulation script with a root for simulation and an engine object;
		/// Use this function from aC# script.
		/// The function may be called multiple times during the lifetime of a script object
		/// in the case that the ITxRobotSimulationController.Start() function has not been called,
		/// otherwise an exception is thrown.
		/// </summary>
		/// <param name="simulationRoot"></param>
		/// <param name="engine"></param>
		public void Init(ITxObject simulationRoot, TxRobotSimulationEngine engine)
		{
			// -1 is passed as the start location index when the caller gives none.
			Init(simulationRoot,-1,engine);
		}

		/// <summary>
		/// Use iStartLocationIndex instead debug "Move to Location" and "Move along path" features
		/// </summary>
		/// <param name="simulationRoot"></param>
		/// <param name="iStartLocationIndex">the index of the first location to be executed by the simulation manager</param>
		/// <param name="engine"></param>
		public void Init(ITxObject simulationRoot, int iStartLocationIndex, TxRobotSimulationEngine engine)
		{
			m_engineServices = engine.GetSimulationServicesProvider();
			// Must be set before m_app.Init so that Init sees the requested start index.
			m_app.StartLocationIndex = iStartLocationIndex;

			m_app.Init(simulationRoot,m_engineServices);
			// if simulation has started and has been cleared, we need to reset the ControllerFacade Service because at the previous Init
			// we unregistered the controller facade from the ControllerFacade Service in OnSimulationCleared
			if (m_app.HasSimulationBeenResetSinceLastStart && null != m_app.ControllerFacadeService)
			{
				// OnSimulationCleared set the facade's controller to null, so it has to be set
				// back here or the facade is left with no controller.
				m_app.ControllerFacadeService.RobotSimulationControllerInstance = this;
			}

			// After a failed run the reset flag is left as it is; it is only cleared on a
			// successful Init.
			if (!m_app.m_bSimulationProcessFailed)
			{
				m_app.m_bSimulationHasBeenResetSinceLastInit = false;
			}
		}

		public void InitWithProgramElementNumber(TxRoboticProgram program, int elementNumber, TxRobotSimulationEngine engine)
		{
			ITxRoboticProgramElement programElement = COlpUtilMisc.GetProgramElementFromProgramAndElementNumber(program,elementNumber);
			if (null != programElement)
			{
				Init(programElement, engine);
			}
			else
			{
				// The simulation is not initialized here; the engine is told the process failed
				// instead.
				string sErrorText = "Failed to initialize simulation - invalid program element number.";
				m_engineServices.ReportError(sErrorText);
				m_engineServices.SimulationProcessFailed();
			}
		}

		/// <summary>
		/// Start the simulation, can be called only after Init has been called.
		/// </summary>
		public void Start()
		{
			if (!m_bAlreadyStart)
			{
				m_bAlreadyStart = true;
			}
			m_app.Start();
		}

		/// <summary>
		/// You may override this functions to add more clear functionality,
		/// i.e. remove a behavior object from a device.
		/// </summary>
		public virtual void Clear()
		{
		}

		/// <summary>
		///  Internal - called by the engine after this object is being removed 
		///  * NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void Reset()
		{
			m_app.ReportDebugNote("Resetting simulation data");
			m_app.Clear();
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnStopped()
		{
			m_app.OnStopped();
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnContinued()
		{
			m_app.OnContinued();
		}

		// SIGNALS CHANGES EVENTS
		// **********************
		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnSignalChanged(string signalName)
		{
			m_app.OnSignalChanged(signalName);
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnSignalReachedValue(string signalName, object value)
		{
			m_app.OnSignalReachedValue(signalName,value);
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnSignalCrossedValue(string signalName, object value)
		{
			m_app.OnSignalCrossedValue(signalName, value);
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnDeviceReachedPose(ITxDevice device, TxPose pose)
		{
			m_app.OnDeviceReachedPose(device, pose);
		}

		/// <summary>
		///  Internal - called by the engine *DO NOT CALL THIS FUNCTION*
		///</summary>
		public void OnDeviceReachedPose(ITxDevice device, TxPoseData poseData)
		{
			m_app.OnDeviceReachedPose(device, poseData);
		}

		// LOCATION REACHED EVENTS
		// ***********************
		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnLocationReached()
		{
			// special case: in RRS true motion, the commands for exact reach (accuracy 0) typically use "changed" events, but we still need
			// the locationReached events to make sure the simulation passed the target - in this case we don't clear FlagNewInstructionScheduled!
			if (m_app is COlpUtilRrsSim)
			{
				COlpUtilRrsSim rrsSim = m_app as COlpUtilRrsSim;
				// Absorbs only the first event that arrives while GetNextStep still needs data;
				// the flag stops this from looping on later events.
				if (!m_bGetNextStepLoopAlreadyContinuedForExactReach &&
					rrsSim.CurrentRegisteredTargetReachAccuracy == TxRobotTargetReachAccuracy.exact_reach &&
					rrsSim.CurrentRrsGetNextStepStatus == EnumOlpUtilRrsGetNextStepStatus.NEED_MORE_DATA)
				{
					// workaround to continue GetNextStep loop if this is the first exact reach is this segment:
					// motion params are always changed before moving since RF provides the motion params only to GetNextStep
					// and not GetFirstStep, but RFActions always uses Non-exact locations for GetFirstStep, so LocationReached will
					// be triggered EARLIER than expected
					// IMPORTANT - we do not clear FlagNewInstructionScheduled, LocationReached should do that anyway
					m_app.ReportDebugNote("OnLocationReached received for GetNextStep 1 while Exact Reach was requested, continuing GetNextStep loop");
					// Starts motion again without forwarding the event, so
					// FlagNewInstructionScheduled stays set for the real exact-reach event.
					rrsSim.RrsEngineServices.StartMotion();
					// must register again to location reached with exact accuracy or we won't get the next event
					rrsSim.RrsEngineServices.RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.exact_reach);
					m_bGetNextStepLoopAlreadyContinuedForExactReach = true;
					// Returning here keeps m_app.OnLocationReached from seeing the early event.
					return;
				}
			}

			// Any event that is passed on ends the exact-reach workaround for this segment, so the
			// next segment can use it again.
			m_bGetNextStepLoopAlreadyContinuedForExactReach = false;

			m_app.OnLocationReached();
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnTimeReached(double time)
		{
			m_app.OnTimeReached(time);
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public ITxLocationOperation GetCurrentTargetLocation()
		{
			COlpUtilLocation currLoc = m_app.GetCurrentTargetLocation();
			if (null != currLoc)
			{
				return currLoc.TxLocation;
			}
			// Null when m_app has no current target.
			return null;
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void OnCalledAsyncOperationFinished(ITxRoboticOperation operation)
		{
			m_app.OnCalledAsyncOperationFinished(operation);
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public bool CanSkipTo(ITxSkippableObject obj)
		{
			// VRC simulations never allow skipping, whatever the feature toggle says.
			if (this is CCoOlpUtilVrcSim) 
			{
				return false;
			}

			return (COlpUtilMisc.IsOnLineChangesFeatureToggledOn && (m_app.CanSkipTo(obj as ITxObject)));
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public void SkipTo(ITxSkippableObject obj)
		{
			// Does nothing when on-line changes are toggled off, matching CanSkipTo, which then
			// returns false.
			if (COlpUtilMisc.IsOnLineChangesFeatureToggledOn)
			{
				m_app.SkipTo(obj as ITxObject);
			}
		}

		/// <summary>
		///  Internal - called by the engine *NEVER EVER CALL THIS FUNCTION!!!*
		///</summary>
		public ITxActiveInstruction GetActiveInstruction()
		{
			return COlpUtilMisc.IsOnLineChangesFeatureToggledOn ? m_app.GetActiveInstruction() : null;
		}

		// Extra calls to support OLP Util features
		// with unique _sim type
		//**********************
		public void Init(string sModule, string sProc, TxRobotSimulationEngine engine, ITxRobot robot)
		{
			m_engineServices = engine.GetSimulationServicesProvider();
			m_app.Init(sModule, sProc, m_engineServices,robot);
		}

		/// <summary>
		/// Returns the module that should be executed in the Parallel Task generic Task command.
		/// </summary>
		public string ModuleName
		{
			get { return m_app.ParallelTaskStartModule; }
		}

		/// <summary>
		/// Gets whether a simulation variable is writable.
		/// </summary>
		public bool IsSimulationVariableWritable(string sVarName)
		{
			return m_app.IsSimulationVariableWritable(sVarName);
		}

		
		/// <summary>
		/// Gets the value of a simulation variable.
		/// </summary>
		public string GetSimulationVariableValueAsString(string sVarName)
		{
			return m_app.GetSimulationVariableValueAsString(sVarName);
		}

		
		/// <summary>
		/// Sets the value of a simulation variable.
		/// </summary>
		public void SetSimulationVariableValueAsString(string sVarName, string sVarValue)
		{
			m_app.SetSimulationVariableValueAsString(sVarName, sVarValue);
		}
		
		protected virtual void OnActiveDocumentUnloading(object sender, TxDocument_UnloadingEventArgs args)
		{
			if (m_bRegisterToSimulationClearedEvent)
			{
				TxApplication.ActiveDocument.SimulationPlayer.SimulationCleared -= new TxSimulationPlayer_SimulationClearedEventHandler(OnSimulationCleared);
			}
		}

		private void OnSimulationCleared(object sender, TxSimulationPlayer_SimulationClearedEventArgs args)
		{
			// Clears that happen before the first Start are ignored.
			if (m_bAlreadyStart)
			{
				// unregister the controller
				if (null != m_app.ControllerFacadeService)
				{
					// Init restores this when HasSimulationBeenResetSinceLastStart is set.
					m_app.ControllerFacadeService.RobotSimulationControllerInstance = null;
				}

				// cleanup for the next simulation
				m_app.Clear();
				// m_bAlreadyStart is not reset here, we want the simulation to complete completely before entering the next Start()
			}

		}
	}

}
