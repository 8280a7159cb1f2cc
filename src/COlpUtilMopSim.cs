/*
 * Drives the step-by-step simulation of a robot program and reacts to engine callbacks. Start
 * returns early if an earlier step set the failure flag. Otherwise it rebuilds the
 * global-variable, parallel-task and interrupt handlers after a reset, then calls
 * SimulateNextStep. Signal, global-variable, pose and location callbacks then decide what happens
 * next: trigger interrupt trap routines, keep waiting on m_currentWaitingExpression, or run the
 * pending delegate, whose returned status either advances, stops or fails the run. Clear
 * unsubscribes from the robot's signals before releasing the robot system and resetting the shared
 * wait, notification and traversal state for the next Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Ui.BrowseServices;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;

using PunchListData;

using EngineeringInternalExtension;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
	public abstract partial class COlpUtilMopSim: COlpUtilOperationEditor
	{
		#region Constants
		private const string C_STR_DUMMY_REL_MOVE = "DummyRelMove";
		
		private const string C_STR_CRT_DUMMY_LOCATION = "Dummy";
		private const string C_STR_CRT_FULL_ARRIVAL = "FullArrival";
		
		private const int C_INT_NUM_DUMMY_DYNAMIC_TCPS = 2;
		private const int C_INT_NUM_DUMMY_DYNAMIC_REMOTE_TCPS = 2;
		private const string C_STR_SIM_DUMMY_DYNAMIC_REMOTE_TCP = "DummyDynamicRemoteTcp";
		private const string C_STR_SIM_DUMMY_DYNAMIC_TCP = "DummyDynamicTcp";
		
		private const int C_INT_INVALID_INSTRUCTION_NUMBER_MAX = 10;
		#endregion
				
		#region Fields
		protected TxRobotSimulationEngineServicesProvider m_engineServices;
		
		protected ITxObject m_simulationRoot;
		
		/// <summary>
		/// Time-reached callbacks grouped by event key. When a wait on signals or variables ends,
		/// the entry for the time-out notification is looked up, the first callback's
		/// WaitTimeDuration is read for the report, and the whole key is removed. Clear empties the
		/// dictionary.
		/// </summary>
		private Dictionary<COlpUtilTimeReachedEventKey, List<COlpUtilOnTimeReachedEventDelegateData>> m_onTimeReachedDelegates 
			= new Dictionary<COlpUtilTimeReachedEventKey, List<COlpUtilOnTimeReachedEventDelegateData>>();
		
		protected COlpUtilPerformance m_perfo = new COlpUtilPerformance();
		
		protected ArrayList m_pendingOnLocationReachDelegateDataArray = new ArrayList();
		
		private Stack<COlpUtilLocationsAndCommandsTraverser> m_stkLocationsAndCommandsTraversers = new Stack<COlpUtilLocationsAndCommandsTraverser>(); // LIFO container holding the Traversers with their current position
		private List<COlpUtilRobotSystemRoboticOperation> m_calledOperationsStack = new List<COlpUtilRobotSystemRoboticOperation>();
	
		protected COlpUtilDefaultCommandExecutor m_commandExecutor;
		/// <summary>
		/// UNDEFINED is a third state besides true and false. Clear puts it back so the next Init
		/// works the value out again.
		/// </summary>
		private EnumOlpUtilBool m_bIsLineSimulation = EnumOlpUtilBool.UNDEFINED;				// Indicates if the current simulation is located on the Line. If the current simulation is a Robot OLP program simulation, this flag should be set to false. If the current simulation is a GLT program simulation, this flag should be set to true.
		private EnumOlpUtilBool m_bIsSimulationFromSequenceEditor = EnumOlpUtilBool.UNDEFINED;
		private EnumOlpUtilBool m_bIsSimulationFromPathEditor = EnumOlpUtilBool.UNDEFINED;
		private bool m_bIsStatusBarEnabled = true;
		private List<string> m_variblesWithEnumRepresentation = new List<string>();
		
		protected COlpUtilMopMotionParamsHandler m_mopMotionParamsHandler;
		
		protected COlpUtilLocation m_currentSimulatedLoc;
		/// <summary>
		/// The location or command that owns the instruction being simulated.
		/// </summary>
		internal IOlpUtilMotionParametrizableObjectWithCommands m_currentSimulatedObject;
		protected COlpUtilLocation m_currentCircViaLoc;
		protected COlpUtilRoboticCommand m_currentSimulatedCommand;
		protected COlpUtilRoboticCommand m_prevSimulatedCommand;
		
		protected COlpUtilOnLocationReachedDelegateData m_onLocationReachedDelegateData;
		protected COlpUtilOnTuneEventDelegateData m_onSignalsChangedDelegateData;
		private COlpUtilOnTuneEventDelegateData m_onSignalCrossedValueDelegateData;
		
		/// <summary>
		/// Condition text of the wait currently in progress; null means no wait. It is tested
		/// through ShouldWaitForSignals each time a watched signal or global variable changes, and
		/// set back to null once the condition no longer needs waiting.
		/// </summary>
		protected string m_currentWaitingExpression;
		protected bool m_bInMotion;
		protected bool m_currentSimulatedLocForcedToFullArrival;
		
		/// <summary>
		/// Starts at the same -99999 marker used for "no notification" by the time-out id below.
		/// </summary>
		protected Int32 m_currentBreakPointRrsEventId = -99999;
		
		/// <summary>
		/// Set to true again by Clear, so the next Init can tell the state was reset.
		/// </summary>
		internal bool m_bSimulationHasBeenResetSinceLastInit = true;
		protected bool m_bSimulationHasBeenResetSinceLastStart = true;
		
		protected TxBreakPoint m_currentBreakPoint;
		protected bool m_bSkipToOccured = false;
		
		/// <summary>
		/// Start checks this flag and returns without simulating anything while it is set.
		/// </summary>
		internal bool m_bSimulationProcessFailed = false;
	
		private IOlpUtilSimulationStep m_currentBreakPointSimulationStep = null;
		
		/// <summary>
		/// Pairs each watched signal or variable name with the engine notification id registered
		/// for it. Interrupt handling and pending waits add to these lists; the signal list is
		/// unregistered and cleared once a wait ends.
		/// </summary>
		private COlpUtilSignalChangedNotificationList m_currentSignalChangedNotificationList;
		private COlpUtilGlobalVariableChangedNotificationList m_currentGlobVarChangedNotificationList;
		private COlpUtilSignalChangedNotificationList m_currentSignalCrossedValueNotificationList;
		private COlpUtilPendingMessageList m_pendingMessagesList;
		/// <summary>
		/// Id of the time-out notification for the active wait. It is reset to -99999 and tested
		/// with "&gt; 0", so any non-positive value means no time-out is registered.
		/// </summary>
		private int m_currentWaitSignalTimeOutNotificationId = -99999;
		
		private COlpUtilGun m_activeGun;
		/// <summary>
		/// Name of a boolean program variable. When the wait condition is met before the time-out,
		/// the variable is assigned false and this field is set back to null.
		/// </summary>
		private string m_sCurrentTimeOutFlag;
		
		private List<COlpUtilLocation> m_dummyRelMoveLocations = new List<COlpUtilLocation>();
		private int m_iDummyRelMoveLocationIndex;
		private COlpUtilCompoundOperation m_dummyRelMoveCompoundOperation;
		
		private COlpUtilDeviceReachedPoseNotificationList m_currentDeviceReachedPoseNotificationList;
		private ITxRoboticLocationOperation m_storedServoWeldLoc;
		private COlpUtilLocationList m_processingStartedLocations;
		private int m_iStartLocationIndex = -1;
		
		private EnumOlpUtilRobotCooperationMode m_cooperationMode = EnumOlpUtilRobotCooperationMode.NONE;
		private List<tOlpUtilRobotAndRole> m_participantRobotsAndRoles;
		private Dictionary<COlpUtilRobot, COlpUtilMopMotionParamsHandler> m_dicMopMotionParamsHandler;
		private COlpUtilMultiRobotMotionStep m_currentMultiRobotMotionStep;
		private bool m_bAtOperationLevel = true;
		private COlpUtilLocation m_pendingExitWayPoint;
		
		private List<TxFrame> m_dummyDynamicTcps = new List<TxFrame>();
		private List<TxFrame> m_dummyDynamicRemoteTcps = new List<TxFrame>();
		private int m_iDummyDynamicTcpIndex;
		private int m_iDummyDynamicRemoteTcpIndex;
		
		protected bool m_bDisplayCpuTime;
		protected string m_sRobotName;
		private string m_sMsgWithCurrentTarget;
		
		private COlpUtilRobotSystemRoboticOperation m_opCache;
		private string m_sOpCacheName;
		private ITxLocationOperation m_locCache;
		private string m_sLocCacheName;
		private COlpUtilLocation m_currentSimulatedLocCache;
		private string m_sCurrentSimulatedLocCacheName;
		
		private TxBreakPointsService m_breakPointsService;
		private bool m_bMissingPaintGunErrorAlreadyReported;
		private TxRoboticCommand m_CustomizedCommandLastParent;
		
		private bool m_bStopped;
		private bool m_bDeleteWaitOnStop;
		private bool m_bStoppedByProgramInstruction;
		
		private bool m_hasParallelTasks;
		private COlpUtilParallelTask m_parallelTask;
		private COlpUtilSimGlobalVariableHandler m_globVariablesHandler;
		private COlpUtilSimParallelTaskOperandsHandler m_parallelTaskOperandsHandler;
		private bool m_bParallelTaskRegisteredOperandsHaveChanged;
		/// <summary>
		/// When true, an operand change restarts the parallel task immediately. When false, the
		/// change is only recorded in m_bParallelTaskRegisteredOperandsHaveChanged.
		/// </summary>
		private bool m_bParallelTaskIsWaitingForActivation;
		private COlpUtilSimInterruptsHandler m_interruptsHandler;
		
		/// <summary>
		/// Both pause flags are cleared in Clear at the same point where the handlers on the
		/// matching robot signals are removed.
		/// </summary>
		private bool m_bMotionPausedByEmergencyStopSignal;
		private bool m_bMotionPausedByProgramPauseSignal;
		private TxRobotSimulationControllerFacadeService m_controllerFacadeService;
		#endregion
		
		#region Methods
		/// <summary>
		/// Creates the notification lists and the location list with this instance as owner. Engine
		/// services and the simulation root stay null until Init provides them.
		/// </summary>
		public COlpUtilMopSim()
		{
			m_engineServices = null;
			m_simulationRoot = null;
			m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this, false);
			m_currentSignalChangedNotificationList = new COlpUtilSignalChangedNotificationList(this);
			m_currentGlobVarChangedNotificationList = new COlpUtilGlobalVariableChangedNotificationList(this);
			m_currentSignalCrossedValueNotificationList = new COlpUtilSignalChangedNotificationList(this);
			m_currentDeviceReachedPoseNotificationList = new COlpUtilDeviceReachedPoseNotificationList(this);
			m_processingStartedLocations = new COlpUtilLocationList(this);
			m_pendingMessagesList = new COlpUtilPendingMessageList(this);
		}
		
		public abstract void Init( ITxObject simulationRoot , TxRobotSimulationEngineServicesProvider engineServices );
		/// <summary>
		/// Any value other than false on the failure flag makes Start a no-op, so the run is not
		/// started over a partly built state.
		/// </summary>
		public virtual void Start()
		{
			this.ReportDebugNote("Start");
			if (m_bSimulationProcessFailed)
			{
				this.ReportDebugNote("Start skipped since Init failed");
				return;
			}
			
			// The "as" cast gives null for a robot system that is not a single robot. Sync signals
			// are therefore set up only for a robot that belongs to a multi-robot system.
			COlpUtilRobot simulatedRobot = m_robotSystem as COlpUtilRobot;
            if (simulatedRobot != null && simulatedRobot.ParentMultiRobotSystem != null)
            {
                // For multi robot system, when passing "sync" MOP, need to pass sync signal between all the robots.
                m_commandExecutor.InitSyncSignals();
            }
			
			// Handlers and the command executor are rebuilt only after a reset. When the flag is
			// false, their existing state is kept and stepping carries on from it.
			if (HasSimulationBeenResetSinceLastStart)
			{
				if (COlpUtilMisc.IsParallelRobotTasksGlobalVariablesFeatureToggledOn && this.HasParallelTasks)
				{
					// Each handler is created only when its feature toggle is on; the first two
					// also need the program to have parallel tasks. A handler whose condition is
					// false keeps its previous value, which can be null.
					m_globVariablesHandler = COlpUtilSimGlobalVariableHandler.GetHandler(RobotSystem.Robot);
				}
				// If DELMIA or Fanuc internal parallel tasks variables are monitored, register to their change
				if (COlpUtilMisc.IsFanucParallelTasksPerformanceFeatureToggledOn && this.HasParallelTasks)
				{
					m_parallelTaskOperandsHandler = COlpUtilSimParallelTaskOperandsHandler.GetHandler(RobotSystem.Robot);
				}
				// Kuka Interrupts
				if (COlpUtilMisc.IsKukaInterruptFeatureToggledOn)
				{
					m_interruptsHandler = new COlpUtilSimInterruptsHandler();
				}
				
				CommandExecutor.Init();
			}
			
			// The stop flags are cleared before the first step so the step logic sees a running
			// simulation.
			m_bStopped = false;
			m_bDeleteWaitOnStop = false;
			m_bStoppedByProgramInstruction = false;
			
			SimulateNextStep();
		}
		
		/// <summary>
		/// Resets every piece of per-run state so a later Init starts fresh. The order matters:
		/// signal handlers and parallel-task signals are removed while m_robotSystem is still set,
		/// and the field is set to null only afterwards.
		/// </summary>
		public virtual void Clear()
		{
			// For a line simulation the conveyors keep their position, and nothing is moved when
			// the robot system is null.
			if (!IsLineSimulation						// Do not clear position when simulating line
				&& RobotSystem != null)					// RobotSystem is Null if previous initialization failed (keep last position in this situation)
			{
				InitConveyorsPositions(); // Move the conveyors to 0, because will evaluate the predicted position each time
			}
			
			// Unsubscribes from the robot's emergency-stop and program-pause signals so a cleared
			// simulation no longer gets their ValueChanged events. The pause flags are reset
			// alongside.
			if (m_robotSystem != null)
			{
				m_robotSystem.UnRegisterToDataDefinitionsReloadNotification();
				m_robotSystem.TraverserCallbacksEnabled = false;
				m_bMotionPausedByEmergencyStopSignal = false;
				if (RobotSystem.TxRobot.EmergencyStopSignal != null)
				{
					RobotSystem.TxRobot.EmergencyStopSignal.ValueChanged -= this.OnEmergencyStopSignalValueChanged;
				}				
				m_bMotionPausedByProgramPauseSignal = false;
				if (RobotSystem.TxRobot.ProgramPauseSignal != null)
				{
					RobotSystem.TxRobot.ProgramPauseSignal.ValueChanged -= this.OnProgramPauseSignalValueChanged;
				}
			}
			
			// Parallel-task signals can only be unregistered while the robot system is known, but
			// the handler is deleted in either case.
			if (m_parallelTaskOperandsHandler != null)
			{
				if (m_robotSystem != null)
				{
					m_parallelTaskOperandsHandler.UnregisterAllParallelTaskSignals(this);
				}
				m_parallelTaskOperandsHandler.Delete();
			}
			
			// From here on, fields go back to their constructor or initial values. The time-out id
			// returns to -99999 and the start index to -1.
			m_robotSystem = null;
			m_sRobotName = null;
			m_bIsLineSimulation = EnumOlpUtilBool.UNDEFINED;
			m_bIsSimulationFromSequenceEditor = EnumOlpUtilBool.UNDEFINED;
			m_bIsSimulationFromPathEditor = EnumOlpUtilBool.UNDEFINED;
			m_engineServices = null;
			this.CurrentSimulatedLocation = null;
			m_currentCircViaLoc = null;
			m_currentSimulatedCommand = m_prevSimulatedCommand = null;
			m_currentMultiRobotMotionStep = null;
			m_onLocationReachedDelegateData = null;
			m_onTimeReachedDelegates.Clear();
			m_onSignalsChangedDelegateData = null;
			m_onSignalCrossedValueDelegateData = null;
			m_currentWaitingExpression = null;
			m_bInMotion = false;
			m_pendingOnLocationReachDelegateDataArray.Clear();
			m_currentSimulatedLocForcedToFullArrival = false;
			this.ClearCurrentLocationsAndCommandsTraverser();
			m_calledOperationsStack.Clear();
			m_currentWaitSignalTimeOutNotificationId = -99999;
			m_currentSignalChangedNotificationList.Clear();
			m_currentGlobVarChangedNotificationList.Clear();
			m_currentSignalCrossedValueNotificationList.Clear();
			m_sCurrentTimeOutFlag = null;
			m_currentDeviceReachedPoseNotificationList.Clear();
			m_iStartLocationIndex = -1;
			m_storedServoWeldLoc = null;
			m_processingStartedLocations.Clear();
			m_pendingExitWayPoint = null;
			m_bMissingPaintGunErrorAlreadyReported = false;
			m_parallelTask = null;
			// Marks that a reset has happened since the last Init.
			m_bSimulationHasBeenResetSinceLastInit = true;
			
			if(m_globVariablesHandler != null)
			{
				m_globVariablesHandler.Delete();				
			}
			
			// Only the declared interrupts are emptied here; the handler object itself stays in
			// place.
			if (m_interruptsHandler != null && m_interruptsHandler.AllDeclaredInterrupts != null && m_interruptsHandler.AllDeclaredInterrupts.Count > 0)
			{
				m_interruptsHandler.AllDeclaredInterrupts.Clear();				
			}
			
			m_controllerFacadeService = null;
			
			m_activeGun = null;
			
			this.DeleteDummySimulationObjects(); 
			
			// The executor may not have been assigned, so it is cleared only when it exists.
			if(m_commandExecutor != null)
			{
				m_commandExecutor.Clear();
			}
			
			// Force all pending messages to disappear:
			ClearAllPendingMessages();
		}
		
		protected abstract void WrapMopMotionParamsHandler( ref COlpUtilMopMotionParamsHandler mopMotionParamsHandler );
		
		/// <summary>
		/// Records the stop and drops any request to delete the wait on stop.
		/// </summary>
		public virtual void OnStopped()
		{
			ReportNote("SIM_SIMULATION_STOPPED");
			
			NotifyRPVRefresh();
			m_bStopped = true;
			m_bDeleteWaitOnStop = false;
		}
		
		/// <summary>
		/// With a signal name, the method first checks for interrupts linked to that signal. If
		/// there are any, it listens to the signal again, may queue trap routine calls, and returns
		/// without evaluating the pending wait expression. Otherwise, and when the name is null, it
		/// re-checks m_currentWaitingExpression. A wait that is still unsatisfied keeps listening;
		/// a satisfied one cancels its time-out, reports the event and resumes the simulation.
		/// </summary>
		public virtual void OnSignalChanged( string signalName )
		{
			if (signalName != null)
			{
	            ReportDebugNote("OnSignalChanged: " + signalName);
				List<COlpUtilSimInterrupt> interrupts = null;
				if (InterruptsHandler != null)
				{
					// Should be only one interrupt in the list but to be safe an error is not thrown in case there's more (if somewhere behind some data were corrupted).
					interrupts = InterruptsHandler.GetInterruptsLinkedToSignal(signalName);
				}
				// Registering again keeps the interrupt signal watched for later changes.
				if (interrupts != null && interrupts.Count > 0)
				{
					int notificationId = m_engineServices.RegisterToSignalChangedNotification(signalName);
					m_currentSignalChangedNotificationList.Add(signalName, notificationId);
					
					foreach (COlpUtilSimInterrupt interrupt in interrupts)
					{
						if (interrupt.IsActive)
						{
							// ShouldWaitForSignals returning false means the trigger condition
							// already holds, so the interrupt fires now.
							if (!ShouldWaitForSignals(interrupt.TriggCondition)) // Don't consider delay for interrupts
							{
								if (interrupt.IsEnabled)
								{
									// Check if there's nested trap execution
									if (CurrentLocationsAndCommandsTraverser.IsInterrupt)
									{
										// A lower Id is treated as higher priority. Example: a
										// trap with Id 2 is running. Interrupt 5 is marked
										// IsPendingPerPrio and skipped, interrupt 1 is queued, and
										// interrupt 2 ends the whole method with return.
										if (CurrentLocationsAndCommandsTraverser.CurrentInterrupt.Id < interrupt.Id)
										{
											// Don't call the interrupt now, wait for higher priority interrupt to finish
											interrupt.IsPendingPerPrio = true;
											continue;
										}
										else if (CurrentLocationsAndCommandsTraverser.CurrentInterrupt.Id == interrupt.Id)
										{
											// Interrupt instances can't be nested with themselves
											return;
										}
									}
									
									// Check if this interrupt has already been triggered at this TI
									if (interrupt.LastTriggeringTimeInterval != m_engineServices.CurrentSimulationTime)
									{	
										// LastTriggeringTimeInterval is set after queuing, so the
										// same interrupt is added at most once per simulation time
										// value even if several notifications arrive at that time.
										CommandExecutor.AddTrapRoutineCallToTraverser(interrupt);
										interrupt.LastTriggeringTimeInterval = m_engineServices.CurrentSimulationTime;
									}
								}
								else
								{
									// Keep track of pending interrupt calls when interrupt is disabled
									interrupt.IsPending = true;									
								}
							}
						}
					}
					
					// Interrupt signals are not part of the ordinary wait, so the wait-expression
					// logic below is skipped.
					return;
				}
				else
				{
					// Not an interrupt
					m_currentSignalChangedNotificationList.Remove(signalName);
				}
			}
			else
			{
	            ReportDebugNote("OnSignalChanged");
			}
			// While the condition still needs waiting, the changed signal is registered again so
			// the next change is reported.
			if (ShouldWaitForSignals(m_currentWaitingExpression))
			{
				if (signalName != null)
				{
					// If several signals have changed values at the same time (integration of multiple for loops count for instance)
					// Continue to listen to signals needed.
					
					int notificationId = m_engineServices.RegisterToSignalChangedNotification(signalName);
					
					if (signalName != null)
					{
						m_currentSignalChangedNotificationList.Add(signalName, notificationId);
					}
				}
			}
			else
			{
				// Placeholder duration passed to the report message when no time-out is
				// registered.
				double iWaitTimeDuration = -999999.270471;
				
				// A time-out is pending: it is cancelled, its duration is read from the first
				// registered callback, and its entry is removed. Resetting the id to -99999 marks
				// that no time-out remains.
				if (m_currentWaitSignalTimeOutNotificationId > 0)
				{
                   	ReportDebugNote("Unregister Time Reached notification");
	                m_engineServices.UnRegisterNotification(m_currentWaitSignalTimeOutNotificationId);
					COlpUtilTimeReachedEventKey eventKey = FindTimeReachedEventKeyByNotificationId(m_currentWaitSignalTimeOutNotificationId);
					List<COlpUtilOnTimeReachedEventDelegateData> callBacksList = m_onTimeReachedDelegates[eventKey];
					if (callBacksList.Count > 0)
					{
						iWaitTimeDuration = callBacksList[0].WaitTimeDuration;
					}
	                m_onTimeReachedDelegates.Remove(eventKey);
	                m_currentWaitSignalTimeOutNotificationId = -99999;
					// Modify read flag if it was a waitsignals for
					if (m_sCurrentTimeOutFlag != null)
					{
						m_commandExecutor.SimulateBoolVariableAssignation(m_sCurrentTimeOutFlag, false);
						m_sCurrentTimeOutFlag = null;
					}
	 			}
				// Reports the satisfied wait to the CTR as Passed before the wait state is
				// cleared. The escaped parentheses in the expression are replaced first by the
				// command executor.
				string reportMsg = BuildWaitSignalsWithTimeOutReportMessageForCTR(this.m_commandExecutor.ReplaceEscapeParentheses(m_currentWaitingExpression), iWaitTimeDuration);
				TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.CTR_WAITSIGNALWITHTIMEOUT_ELAPSED, TxOlpCTREventStatus.Passed, reportMsg, RobotSystem.Robot.TxRobot, null);
				NotifySimulationEvent(eventInfo);
				m_currentWaitingExpression = null;
				// Drops every remaining signal notification that belonged to the finished wait.
				m_currentSignalChangedNotificationList.UnregisterAll();
				m_currentSignalChangedNotificationList.Clear();
				if (m_onSignalsChangedDelegateData != null)
				{
					// The delegate is copied to a local and the field set to null before the call.
					// A new delegate that the callback itself assigns is therefore not wiped out
					// afterwards.
					COlpUtilOnTuneEventDelegateData onSignalsChangedDelegateData = m_onSignalsChangedDelegateData;
					m_onSignalsChangedDelegateData = null;

	                ReportDebugNote("Call Delegate " + onSignalsChangedDelegateData.CallBack.Method.Name);
					// WAIT_CALLBACK leaves the simulation idle until another event arrives.
					// NOT_SIMULATED and PROCESS_NEXT_STEP advance. FAILURE calls
					// SimulationProcessFailed. Any other status does nothing.
					switch (onSignalsChangedDelegateData.CallBack(onSignalsChangedDelegateData.AdditionalParams))
					{
					  	case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
	   						break; // Stop
					  	case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
					  	case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
       						SimulateNextStep();
       						break;
					  	case EnumOlpUtilSimulationStatus.FAILURE:
							SimulationProcessFailed();
							break;
					}
				}
				else
				{
	           		// No delegate was pending, so the simulation simply advances.
	           		SimulateNextStep();
				}
			}
		}
		
		/// <summary>
		/// Same flow as OnSignalChanged, but the notification is registered through
		/// GlobalVariablesHandler. The entry for this variable and id is removed first, and is
		/// added back only when the variable is re-watched. If no wait expression is pending, a
		/// variable change that is not linked to an interrupt has no further effect.
		/// </summary>
		public virtual void OnGlobalVariableChanged( COlpUtilSimVariable globalVar , Int32 id)
		{
            if (globalVar != null)
			{
            	ReportDebugNote("OnGlobalVariableChanged: " + globalVar.Name + ": " + globalVar.ValueAsString);
				
				m_currentGlobVarChangedNotificationList.Remove(globalVar.Name, id);

				List<COlpUtilSimInterrupt> interrupts = null;
				if (InterruptsHandler != null)
				{
					// Should be only one interrupt in the list but to be safe an error is not thrown in case there's more (if somewhere behind some data were corrupted).
					interrupts = InterruptsHandler.GetInterruptsLinkedToGlobalVar(globalVar.Name);
				}
				if (interrupts != null && interrupts.Count > 0)
				{
					// Registering again keeps the interrupt variable watched for later changes.
					int notificationId = GlobalVariablesHandler.RegisterGlobalVariableToChangedNotification(globalVar.Name, this);
					m_currentGlobVarChangedNotificationList.Add(globalVar.Name, notificationId);

					foreach (COlpUtilSimInterrupt interrupt in interrupts)
					{
						if (interrupt.IsActive)
						{
							if (!ShouldWaitForSignals(interrupt.TriggCondition)) // Don't consider delay for interrupts
							{
								if (interrupt.IsEnabled)
								{
									// Check if there's nested trap execution
									if (CurrentLocationsAndCommandsTraverser.IsInterrupt)
									{
										// Same priority rule as for signals: a running trap with a
										// lower Id defers this interrupt, and an equal Id ends the
										// method.
										if (CurrentLocationsAndCommandsTraverser.CurrentInterrupt.Id < interrupt.Id)
										{
											// Don't call the interrupt now, wait for higher priority interrupt to finish
											interrupt.IsPendingPerPrio = true;
											continue;
										}
										else if (CurrentLocationsAndCommandsTraverser.CurrentInterrupt.Id == interrupt.Id)
										{
											// Interrupt instances can't be nested with themselves
											return;
										}
									}
									
									// Check if this interrupt has already been triggered at this TI
									if (interrupt.LastTriggeringTimeInterval != m_engineServices.CurrentSimulationTime)
									{	
										CommandExecutor.AddTrapRoutineCallToTraverser(interrupt);
										interrupt.LastTriggeringTimeInterval = m_engineServices.CurrentSimulationTime;
									}
								}
								else
								{
									// Keep track of pending interrupt calls when interrupt is disabled
									interrupt.IsPending = true;									
								}
							}
						}
					}
					return;
				}
			}
			else
			{
	            ReportDebugNote("OnGlobalVariableChanged");
			}
			// Without a pending wait expression there is nothing to re-evaluate.
			if (m_currentWaitingExpression != null)
			{
				if (ShouldWaitForSignals(m_currentWaitingExpression))
				{
					if (globalVar != null)
					{
						// If several variables have changed values at the same time (integration of multiple for loops count for instance)
						// Continue to listen to variables needed.
						int notificationId = GlobalVariablesHandler.RegisterGlobalVariableToChangedNotification(globalVar.Name, this);
						m_currentGlobVarChangedNotificationList.Add(globalVar.Name, notificationId);
					}
				}
				else
				{
					// Placeholder duration passed to the report message when no time-out is
					// registered.
					double iWaitTimeDuration = -999999.270471;
				
	                // The time-out is cancelled and its timeout flag variable is assigned false,
	                // exactly as in the signal path.
	                if (m_currentWaitSignalTimeOutNotificationId > 0)
	                {
	                   	ReportDebugNote("Unregister Time Reached notification");
	                    m_engineServices.UnRegisterNotification(m_currentWaitSignalTimeOutNotificationId);
						COlpUtilTimeReachedEventKey eventKey = FindTimeReachedEventKeyByNotificationId(m_currentWaitSignalTimeOutNotificationId);
						List<COlpUtilOnTimeReachedEventDelegateData> callBacksList = m_onTimeReachedDelegates[eventKey];
						if (callBacksList.Count > 0)
						{
							iWaitTimeDuration = callBacksList[0].WaitTimeDuration;
						}
						m_onTimeReachedDelegates.Remove(eventKey);
	                    m_currentWaitSignalTimeOutNotificationId = -99999;
						// Modify read flag if it was a waitsignals for
						if (m_sCurrentTimeOutFlag != null)
						{
							m_commandExecutor.SimulateBoolVariableAssignation(m_sCurrentTimeOutFlag, false);
							m_sCurrentTimeOutFlag = null;
						}
	 				}
					string reportMsg = BuildWaitSignalsWithTimeOutReportMessageForCTR(this.m_commandExecutor.ReplaceEscapeParentheses(m_currentWaitingExpression), iWaitTimeDuration);
					TxOlpCTREventInfo eventInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.CTR_WAITSIGNALWITHTIMEOUT_ELAPSED, TxOlpCTREventStatus.Passed, reportMsg, RobotSystem.Robot.TxRobot, null);
					NotifySimulationEvent(eventInfo);
					m_currentWaitingExpression = null;
                	// The delegate is taken out of the field before it is invoked, and its status
                	// is handled as in OnSignalChanged.
                	if (m_onSignalsChangedDelegateData != null)
					{
						COlpUtilOnTuneEventDelegateData onSignalsChangedDelegateData = m_onSignalsChangedDelegateData;
                    	m_onSignalsChangedDelegateData = null;
						ReportDebugNote("Call Delegate " + onSignalsChangedDelegateData.CallBack.Method.Name);
						switch (onSignalsChangedDelegateData.CallBack(onSignalsChangedDelegateData.AdditionalParams))
						{
							case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
		   						break; // Stop
						  	case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
						  	case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
	       						SimulateNextStep();
	       						break;
						  	case EnumOlpUtilSimulationStatus.FAILURE:
								SimulationProcessFailed();
								break;
						}
	                }
					else
					{
	               		SimulateNextStep();
					}
                }
			}
		}
	
		/// <summary>
		/// The sender is cast to a PLC signal. ParallelTaskStartModule is used as the task name for
		/// the change.
		/// </summary>
		internal void OnParallelTaskSignalChanged(object sender, TxPlcSignal_ValueChangedEventArgs e)
		{
			ITxPlcSignal plcSignal = sender as ITxPlcSignal;
			this.OnParallelTaskOperandChanged(plcSignal.Name, this.ParallelTaskStartModule);
		}

		/// <summary>
		/// Nothing happens without a parallel-task operands handler, or when the handler reports no
		/// value change for this operand and task.
		/// </summary>
		internal void OnParallelTaskOperandChanged(string operandName, string taskName)
		{
            if (this.ParallelTaskOperandsHandler == null)
            {
                return;
            }

            // The operand may be linked to one of the tasks registered in the ParallelTaskHandler by its name (PARALLEL_TASK_ACTIVATION_* or PARALLEL_TASK_*)
            // If so, register the handler as observer
            if (!this.ParallelTaskOperandsHandler.IsOperandValueChanged(operandName, taskName))
            {
                return;
            }
			
			// A task waiting for activation restarts at once. Otherwise the change is only flagged
			// for later use.
			if (m_bParallelTaskIsWaitingForActivation)
			{
				CommandExecutor.SimulateRestartParallelTask();
			}
            else
            {
            	m_bParallelTaskRegisteredOperandsHaveChanged = true;
            }
		}

		/// <summary>
		/// The reached value itself is ignored. The event runs through the same interrupt and wait
		/// handling as any signal change.
		/// </summary>
		public virtual void OnSignalReachedValue( string signalName , object value )
		{
			OnSignalChanged( signalName );
		}
		
		/// <summary>
		/// Forwards to the shared handler with the pose data argument set to null.
		/// </summary>
		public virtual void OnDeviceReachedPose(ITxDevice device, TxPose pose)
		{
			ReportDebugNote("OnDeviceReachedPose {0} {1}", device.Name, pose.Name);
			
			OnDeviceReachedPoseOrPoseData(device, pose, null);
		}
		
		/// <summary>
		/// Forwards to the shared handler with the pose argument set to null.
		/// </summary>
		public virtual void OnDeviceReachedPose(ITxDevice device, TxPoseData poseData)
		{
			ReportDebugNote("OnDeviceReachedPoseData {0} {1}", device.Name, COlpUtilMisc.PoseDataToString(poseData));
			
			OnDeviceReachedPoseOrPoseData(device, null, poseData);
		}
		
		/// <summary>
		/// The robot has arrived. With AutoTeach on, the reached pose is taught to the matching
		/// location: robot configuration, position, conveyor positions, carrier and part-holder
		/// robots. Then any pending on-location-reached delegate decides whether the simulation
		/// advances, waits or fails.
		/// </summary>
		public virtual void OnLocationReached()
		{
			ReportDebugNote("OnLocationReached");
			
			COlpUtilLocation callbackLoc = m_currentSimulatedLoc;
			// For a dummy relative move, teaching targets the instruction that produced it. That
			// is either a location itself, or a command's parent customized location; if the
			// command has no parent location, the dummy location is kept.
			if (AutoTeach && IsDummyRelMoveLocation(m_currentSimulatedLoc))
			{
				// Replace with the real one (only used here to teach estimated robot cfg in dummy relative moves)
				IOlpUtilSimulationStep activeInstruction = m_currentSimulatedLoc.DummyMoveActiveInstruction;
				if (activeInstruction is COlpUtilLocation)
				{
					callbackLoc = activeInstruction as COlpUtilLocation;
				}
				else if (activeInstruction is COlpUtilRoboticCommand)
				{
					COlpUtilRoboticCommand command = activeInstruction as COlpUtilRoboticCommand;
					if (command.ParentCustomizedLocation != null)
					{
						callbackLoc = command.ParentCustomizedLocation;
					}
				}
			}
			
			m_bInMotion = false;
			
			if (AutoTeach)
			{
				// Carrier joint values are taught before the robot configuration and position of
				// the same location.
				this.TeachUnsynchronizedCarrierJointsValues(callbackLoc);
			}
			
			if (AutoTeach)
			{
				callbackLoc.TxLocation.TeachCurrentRobotConfiguration();
				
				// Teach position for simulation to reset initial position before traversal, whatever position is. (To prevent pass on first "MoveRel #no" when previously simulated robot was moved.)
				callbackLoc.TxLocation.TeachPosition();
			}
			
			// Each conveyor's current position is stored on the location. A position exactly equal
			// to the constant below is skipped.
			if (AutoTeach && RobotSystem.Robot.NumConveyors > 0)
			{
				foreach (COlpUtilConveyor rConv in RobotSystem.Robot.Conveyors)
				{
					Double dblConveyorPos = rConv.CurrentPosition;
					if( dblConveyorPos != -999999.270471 ) // watch out Double precision
					{
						callbackLoc.SetTeachedConveyorPosition(rConv, dblConveyorPos);
					}
				}
			}
			
			if (AutoTeach)
			{
				// A single robot teaches only its own carrier. In cooperation mode, each
				// participant's carrier is taught at every location that the current multi-robot
				// step holds for that robot.
				if (m_cooperationMode == EnumOlpUtilRobotCooperationMode.NONE)
				{
					if (RobotSystem.Robot.CarrierRobot != null)
					{
						TeachCarrierRobotPosition(callbackLoc, RobotSystem.Robot.CarrierRobot);
					}
				}
				else
				{
					foreach (tOlpUtilRobotAndRole robAndRole in m_participantRobotsAndRoles)
					{
						if (robAndRole.Robot.CarrierRobot != null)
						{
							foreach (COlpUtilLocation loc in m_currentMultiRobotMotionStep.GetRobotLocations(robAndRole.Robot))
							{
								TeachCarrierRobotPosition(loc, robAndRole.Robot.CarrierRobot);
							}
						}
					}
				}
			}
			
			if (AutoTeach)
			{
				// Part-holder robots are taught per location. In cooperation mode this covers each
				// participant's locations in the current multi-robot step.
				if (m_cooperationMode == EnumOlpUtilRobotCooperationMode.NONE)
				{
					if (callbackLoc.PartHolderRobot != null)
					{
						TeachPartHolderRobotPosition(callbackLoc, callbackLoc.PartHolderRobot);
					}
				}
				else
				{
					foreach (tOlpUtilRobotAndRole robAndRole in m_participantRobotsAndRoles)
					{
						foreach (COlpUtilLocation loc in m_currentMultiRobotMotionStep.GetRobotLocations(robAndRole.Robot))
						{
							if (loc.PartHolderRobot != null)
							{
								TeachPartHolderRobotPosition(loc, loc.PartHolderRobot);
							}
						}
					}
				}
			}
                        
			// Takes the pending location-reached delegate, if any, which is then run with its
			// location and extra parameters.
			COlpUtilOnLocationReachedDelegateData onLocationReachedDelegateData =
				HandleAndExtractOnLocationReachedDelegate();

			if (onLocationReachedDelegateData != null)
			{
	            ReportDebugNote("Call Delegate " + onLocationReachedDelegateData.Location.Name + ": " + onLocationReachedDelegateData.CallBack.Method.Name);
				// Same status handling as the wait callbacks: WAIT_CALLBACK stops, NOT_SIMULATED
				// and PROCESS_NEXT_STEP advance, FAILURE fails the run.
				switch (onLocationReachedDelegateData.CallBack(onLocationReachedDelegateData.Location, onLocationReachedDelegateData.AdditionalParams))
				{
				  	case EnumOlpUtilSimulationStatus.WAIT_CALLBACK:
	       				break; // Stop
				  	case EnumOlpUtilSimulationStatus.NOT_SIMULATED:
				  	case EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP:
		       			SimulateNextStep();
		       			break;
				  	case EnumOlpUtilSimulationStatus.FAILURE:
						SimulationProcessFailed();
						break;
				}
			}
			else
			{
				SimulateNextStep();
			}
		}
		#endregion
	}	
}
