using System;
using System.Collections.Generic;

using Tecnomatix.Engineering;
using Tecnomatix.DnSoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
	/// <summary>
	/// This class is responsible for the simulation of VRC Robots.
	/// It derives from COlpUtilMop (which makes it EventHandler-based, as opposed to function-based).
	/// In addition, it also ultimately derives from COlpUtilApplicationLayer, 
	/// which makes it a rich OLP util class.
	/// </summary>
	public abstract class COlpUtilVrcSim : COlpUtilMopSim
	{
		#region Constants

		const int C_INT_NUM_AXES = 6;
		/// <summary>
		/// The default interval in milliseconds when the simulation needs to 
		/// evaluate the next position of the robot.
		/// </summary>
		const double C_DBL_TIME_INTERVAL = 8;

		/// <summary>
		/// The default increment angle for joy stick functionality.
		/// </summary>
		const double C_DBL_ANGLE_INCREMENT = 0.01;

		#endregion

		#region Privates

		bool m_bLicenseCheckFailed = false;

		/// <summary>
		/// Contains the current pose - when running manually - 
		/// in a format that can be sent to the VRC engine.
		/// </summary>
		List<double> m_vrcCurrentPose = new List<double>();

		/// <summary>
		/// Contains a list of all robot VrcSim (input) signals of the wrapped robot.
		/// </summary>
		List<TxPlcToRobotSignal> m_robotInputSignals = new List<TxPlcToRobotSignal>();

		/// <summary>
		/// Contains a list of all robot VrcSim (output) signals of the wrapped robot.
		/// </summary>
		List<TxPlcFromRobotSignal> m_robotOutputSignals = new List<TxPlcFromRobotSignal>();

		/// <summary>
		/// Contains a list of input signals that their values were changed.
		/// Used as a cache, reset from time to time.
		/// </summary>
		List<TxPlcToRobotSignal> m_changedRobotInputSignals = new List<TxPlcToRobotSignal>();
		
		#endregion privates

		#region Public constructor

		/// <summary>
		/// The public constructor.
		/// </summary>
		public COlpUtilVrcSim(string messageResource, System.Reflection.Assembly assembly)
		{
			this.m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
			InitMessageHandler(messageResource, assembly);
		}

		#endregion // Public Constructor

		#region Internal methods
		internal bool Init(TxRobot robot)
		{
			// Check out license.
			string sLicenseGranted = LicenseKey;
			if (!COlpUtilMisc.CheckOutControllerLicense(ref sLicenseGranted, RobotExpertLicenseKeyPrefix))
			{
				ReportError("CHECK_LICENSE_FAILED", sLicenseGranted);
				m_bLicenseCheckFailed = true;
				return false;
			}
			m_bLicenseCheckFailed = false;

			return InitLicensed(robot);
		}

		/// <summary>
		/// What Init(robot) does once the licence is checked out: wraps the robot, ready to simulate.
		/// </summary>
		internal bool InitLicensed(TxRobot robot)
		{
			// Init robot and store object normally
			// (COlpUtilVrcSim assumes that a robot is defined for the robot configuration of the robot).
			// We can safely re-init the robot system if the player was re-played or reset.
			if ((m_robotSystem == null) ||
				(!m_robotSystem.IsValid()) ||
				(!m_robotSystem.Equals(robot)))
			{
				m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
				this.WrapRobotSystem(ref m_robotSystem);

				m_robotSystem.Init();
			}

			// used for sending analytics
			TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Start simulation");
			msg.addProperty("Motion Planner", "VRC");
			COlpUtilAnalytics.Instance.WriteRobotLog(m_robotSystem, msg);

			m_bSimulationHasBeenResetSinceLastStart = true;

			// Ready, continue
			return true;
		}

		#endregion

		#region Public MOP methods -- Essential methods

		/// <summary>
		/// Use this method to perform a resource-specific initializations (for example: Create a COlpUtilRobotSystem, get selected tool, ...).
		/// See further instructions in the inline documentation of the base class (COlpUtilMopSim).
		/// </summary>
		public override void Init(
			ITxObject simulationRoot,
			TxRobotSimulationEngineServicesProvider engineServices)
		{
			m_bSimulationProcessFailed = false;

			m_engineServices = engineServices;

			m_simulationRoot = simulationRoot;
			m_sRobotName = RobotSystem.Name;

			// Check CPU Time Enabled
			int nCpuTimeEnabled = COlpUtilMisc.GetTecnomatixIntSimulationOptionFromRegistry("CPUTime");
			if (nCpuTimeEnabled == 1)
			{
				m_bDisplayCpuTime = true;
				m_perfo.Start();
			}
			else
			{
				m_bDisplayCpuTime = false;
			}

			m_reportDebug = m_robotSystem.SimulationTraceMode;

			// Set signals
			InitSignals();

			ReportDebugNote("Init {0}", (simulationRoot == null ? "VRC" : simulationRoot.Name));
		}


		/// <summary>
		/// This method is invoked (by Process Simulate's OlpUtil wrapper object of the IMopSim interface = CMopSimulation)
		/// when the simulation engine is active and the game is on. This event can be used for initialization routines
		/// or for anything else which is to be performed before the first call to Evaluate().
		/// </summary>
		public override void Start()
		{
			ReportDebugNote("Start");
			// sync with current robot position 
			if (m_robotSystem != null)
				m_vrcCurrentPose = m_robotSystem.CurrentPoseWithExternals;

			// Inform the VRC about game is starting
			if (m_engineServices is TxRobotSimulationRRSServicesProvider)
				(m_engineServices as TxRobotSimulationRRSServicesProvider).StartMotion();

			m_bSimulationHasBeenResetSinceLastStart = false;
		}

		#endregion // Public MOP methods -- Essential methods

		#region Virtual simulation events -- Message handling
		
		/// <summary>
		/// Invoked when the simulation is continued, typically by selecting 
		/// the "Play" command from the "Simulate" menu.
		/// </summary>
		protected internal override void OnContinued()
		{
			ReportNote("SIM_SIMULATION_CONTINUED");
		}

		/// <summary>
		/// Called automatically by the Simulation Engine when inputs changes. 
		/// This function is invoked by the Simulation Engine only if the OlpUtil is registered for events
		/// by calling this.EngineServices.RegisterToSignalChangedNotification
		/// </summary>
		/// <param name="signalName">string that identifies evaluated signal</param>
		public override void OnSignalChanged(
			string      signalName)
		{
			ReportDebugNote("OnSignalChanged: " + signalName);
			// Get the signal's instance by name
			TxPlcToRobotSignal rsi = m_robotSystem.GetInputSignalByName(signalName);

			if (rsi == null)
			{
				ReportInternalError("COlpUtilVrcSim.OnSignalChanged: Signal not found: ", signalName);
				return;
			}

			if (!m_changedRobotInputSignals.Contains(rsi))
			{
				m_changedRobotInputSignals.Add(rsi);
			}

			EngineServices.RegisterToSignalChangedNotification(signalName);
		}

		#endregion // Virtual simulation events

		#region Virtual simulation events -- Vrc-specific implementaion

		/// <summary>
		/// A callback implementation from the remote VRC. Used to log messages back and forth.
		/// </summary>
		/// <param name="msg">contains one message from VRC</param>
		public void ReportVrcMessage(tOlpUtilSimulationMessage msg)
		{
			switch (msg.Severity)
			{
				case EnumOlpUtilSimulationMessageSeverity.ERROR:
					ReportError("VRC_MESSAGE", msg.Message);
					break;

				case EnumOlpUtilSimulationMessageSeverity.WARNING:
					ReportWarning("VRC_MESSAGE", msg.Message);
					break;

				case EnumOlpUtilSimulationMessageSeverity.NOTE:
					ReportNote("VRC_MESSAGE", msg.Message);
					break;

				case EnumOlpUtilSimulationMessageSeverity.PROGRAM_VIEW:
					ReportProgramViewMessage(msg.Message);
					break;

				case EnumOlpUtilSimulationMessageSeverity.SIMULATION_VIEW:
					ReportSimulationViewMessage(msg.Message);
					break;

				case EnumOlpUtilSimulationMessageSeverity.DEBUG:
					ReportDebugNote(msg.Message);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Invoked when an interval as passed. Not invoked when an interval has not passed.
		/// </summary>
		/// <remarks> An interval is counted only from the moment that the Evaluate() was called.
		/// Start counting from the last Evaluate.
		/// So if there are 2 sec between calling Eval(), and the interval is 0.1 then we will get
		/// 20 calls (notifications) from the player.</remarks>
		protected internal virtual void OnTimeIntervalReached()
        {
		}

		/// <summary>
		/// Called from the EventHandler wrapper method "GetNextRobotPosition".
		/// Normally, when simulating an actual robot system,
		/// this method should evaluate the position of the robot at the current simulation time
		/// and return its axes values in degrees.
		/// 
		/// However, in VRC we have no way to know the simulation-time of the simulation,
		/// or to know the next simulation time - that's the reason that we override
		/// this method  and call it only when manually stepping.
		/// </summary>
		/// <param name="nextPose">contains the jointpositions and external axes, as defined in the robot system</param>
		/// <param name="msStepTime">Empty (already defined when loading)</param>
		/// <returns></returns>
		protected internal virtual bool GetNextRobotPosition(out double msStepTime, out double[] nextPose)
		{
			msStepTime = C_DBL_TIME_INTERVAL;
			nextPose = new double[m_vrcCurrentPose.Count];
			// die setting
			if (m_bLicenseCheckFailed)
			{
				return false;
			}

			// Check vrc manuel stepping state
			int nVrcManuelStepFlag = 1;
			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_LCONTROL)
				|| COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_RCONTROL))
			{
				nVrcManuelStepFlag = -1;
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD1)
				&& (m_vrcCurrentPose.Count > 0))
			{
				m_vrcCurrentPose[0] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD2)
				&& (m_vrcCurrentPose.Count > 1))
			{
				m_vrcCurrentPose[1] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD3)
				&& (m_vrcCurrentPose.Count > 2))
			{
				m_vrcCurrentPose[2] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD4)
				&& (m_vrcCurrentPose.Count > 3))
			{
				m_vrcCurrentPose[3] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD5)
				&& (m_vrcCurrentPose.Count > 4))
			{
				m_vrcCurrentPose[4] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD6)
				&& (m_vrcCurrentPose.Count > 5))
			{
				m_vrcCurrentPose[5] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD7)
				&& (m_vrcCurrentPose.Count > 6))
			{
				m_vrcCurrentPose[6] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD8)
				&& (m_vrcCurrentPose.Count > 7))
			{
				m_vrcCurrentPose[7] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			if (COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_NUMPAD9)
				&& (m_vrcCurrentPose.Count > 8))
			{
				m_vrcCurrentPose[8] += (C_DBL_ANGLE_INCREMENT * nVrcManuelStepFlag);
			}

			m_vrcCurrentPose.CopyTo(nextPose, 0);

			return true;
		}

		/// <summary>
		/// Override this method in derived classes to replace the 
		/// mop motion params handler with a resource-specific mop motion params handler.
		/// COlpUtilVrcSim instances are assumed to have a mop motion params handler.
		/// </summary>
		/// <param name="mopMotionParamsHandler"></param>
		protected override void WrapMopMotionParamsHandler(
			ref COlpUtilMopMotionParamsHandler mopMotionParamsHandler)
		{
		}

		#endregion

		#region Protected accessors

		/// <summary>
		/// Gets a collection of all robot input signals in the robot system
		/// as TxPlcToRobotSignal objects.
		/// </summary>
		protected System.Collections.Generic.List<TxPlcToRobotSignal> AllRobotInputSignals
		{
			get { return m_robotInputSignals;  }
		}

		/// <summary>
		/// Gets a collection of all robot output signals in the robot system
		/// as TxPlcFromRobotSignal objects.
		/// </summary>
		protected System.Collections.Generic.List<TxPlcFromRobotSignal> AllRobotOutputSignals
		{
			get { return m_robotOutputSignals; }
		}

		/// <summary>
		/// Gets the last seen position in a format that can be 
		/// passed over the VRC.
		/// Note that this is normally the last valid position of the 
		/// robot, while the current position may be invalid.
		/// </summary>
		protected internal System.Collections.Generic.List<double> LastValidVrcPose
		{
			get { return m_vrcCurrentPose; }
		}

		/// <summary>
		/// Called from the Evaluate() method.
		/// Gets all VrcSim input signals that were changed (stored in a cache)
		/// since the last call to this method.
		/// Resets the cache if bReset is true;
		/// </summary>
		/// <param name="bReset">true if cache should be reset, false otherwise</param>
		/// <returns>List of signals (may be empty).</returns>
		protected System.Collections.Generic.List<TxPlcToRobotSignal> GetChangedRobotInputSignals(bool bReset)
		{
			System.Collections.Generic.List<TxPlcToRobotSignal> rv = new System.Collections.Generic.List<TxPlcToRobotSignal>(m_changedRobotInputSignals);
			if (bReset)
			{
				m_changedRobotInputSignals.Clear();
			}

			return rv;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Stores an external (robot) pose -- for example, a pose received by the VRC engine.
		/// </summary>
		/// <param name="pose"></param>
		internal void StoreVrcPose(double[] pose)
		{
			for (int i = 0; i < pose.Length && i < m_vrcCurrentPose.Count; ++i)
			{
				m_vrcCurrentPose[i] = pose[i];
			}
		}

		#endregion

		/// <summary>
		/// Stores all robot input and output signals in a list.
		/// and registers for the 'signal changed' event for 
		/// all robot input signals.
		/// </summary>
		private void InitSignals()
		{
			// Again: Init only those related to the VRC engine.
			// also not the character string signals becaue they are not supported
			m_robotInputSignals.Clear();
			foreach (TxPlcToRobotSignal boolSig in m_robotSystem.BooleanInputSignals)
			{
				m_robotInputSignals.Add(boolSig);
			}
			foreach (TxPlcToRobotSignal numSig in m_robotSystem.NumericInputSignals)
			{
				m_robotInputSignals.Add(numSig);
			}

			foreach (TxPlcToRobotSignal rs in m_robotInputSignals)
			{
				EngineServices.RegisterToSignalChangedNotification(rs.PrivateName);
			}

			// MOP sims don't read from output signals, but maintain a cache for such cases
			m_robotOutputSignals.Clear();
			foreach (TxPlcFromRobotSignal boolSig in m_robotSystem.BooleanOutputSignals)
			{
				m_robotOutputSignals.Add(boolSig);
			}
			foreach (TxPlcFromRobotSignal numSig in m_robotSystem.NumericOutputSignals)
			{
				m_robotOutputSignals.Add(numSig);
			}
		}
	}
}
