using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Handles all motion parameters conversions for Move operations;
	/// Basic implementation is for Move operations only.		
	/// </summary>
	public class COlpUtilMopMotionParamsHandler
	{
		private StringCollection m_allowedZones = new StringCollection();

		private COlpUtilRobot m_robot		= null;

		//time in sec, mm/sec, percentage
		private double m_modalCartSpeed = -999999.270471; //Constants.MINF_DOUBLE - special value for ignored speed: try to use a default modal value
		private double m_modalJointSpeed = 1.0; //deg/sec, relative speed
		private double m_modalSpeedByTime = -999999.270471; //Constants.MINF_DOUBLE - special value for ignored speed: autodetect the most appropriate choice to execute locally
		
		protected const double C_DBL_CONTROL_PARAM_FULL_LINEAR_SPEED	= 0.0;
		/// <summary>
		/// default Zone for all Motion Parameters to be used if currZone is not valid;
		/// </summary>
		private const string C_STR_DEFAULT_ZONE = "fine";

		private EnumOlpUtilRobotCooperationRole	m_robotRole = EnumOlpUtilRobotCooperationRole.MASTER;
		private COlpUtilLocation				m_currentCircViaLoc = null;


		internal COlpUtilMopMotionParamsHandler(COlpUtilMopSim sim, COlpUtilRobot robot, EnumOlpUtilRobotCooperationRole role)
		{
			m_sim = sim;
			m_robot		= robot;
			m_robotRole = role;

			// init modal speed - get from robot Dot-E zone max speed - if error or open dialog, use default
			m_modalCartSpeed = m_robot.DotEMaxLinearSpeed;
			if (m_modalCartSpeed == -999999.270471) //Constants.MINF_DOUBLE
			{
				m_modalCartSpeed  = 2000;
			}

			InitAllowedZoneList();
		}

		protected COlpUtilMopMotionParamsHandler(COlpUtilMopMotionParamsHandler mopParamsHandler)
		{
			m_allowedZones = COlpUtilMisc.DuplicateStringCollection(mopParamsHandler.m_allowedZones);
			m_modalCartSpeed = mopParamsHandler.m_modalCartSpeed;
			m_modalJointSpeed =  mopParamsHandler.m_modalJointSpeed;
			m_modalSpeedByTime = mopParamsHandler.m_modalSpeedByTime;
			
			m_robot	= mopParamsHandler.m_robot;
			m_robotRole = mopParamsHandler.m_robotRole;
			m_currentCircViaLoc = mopParamsHandler.m_currentCircViaLoc;
			m_currentRemoteTcp = mopParamsHandler.m_currentRemoteTcp;
			m_sim = mopParamsHandler.m_sim;
			m_currentSimulatedLoc = mopParamsHandler.m_currentSimulatedLoc;
			m_currentZone = mopParamsHandler.m_currentZone;
		}

		/// <summary>
		///  Several DevExs r / nr
		/// </summary>
		public string FullArrivalZone
		{
			get { return C_STR_DEFAULT_ZONE; }
		}
	
		public virtual void Init(COlpUtilLocation currentLocation)
		{
			m_currentSimulatedLoc = currentLocation;
		}

		public virtual void SetFrames()
		{
			if (m_currentSimulatedLoc.IsRtcp)
			{
				COlpUtilWorkToolOrFrame wtfWorkTool = m_currentSimulatedLoc.WorkToolOrMountedWorkpieceFrame;
				if (null == wtfWorkTool)
				{
					wtfWorkTool = m_currentSimulatedLoc.ParentOperation.WorkToolOrMountedWorkpieceFrame;
				}
				if (null != wtfWorkTool)
				{
					TxFrame wft = null;
					if (wtfWorkTool.IsFrame)
					{
						wft = wtfWorkTool.Frame;
					}
					else if (wtfWorkTool.IsPhysicalFrameWorkTool)
					{
						wft = wtfWorkTool.PhysicalFrameWorkTool.TCPF;
					}
									
					if (null != wft)
					{
						m_currentRemoteTcp = wft;
					}
				}

				if (null != m_currentRemoteTcp)
				{
					m_sim.ReportDebugNote("SetMountedWorkpieceTcpf {0}",m_currentRemoteTcp.Name);
					m_sim.MopEngineServices.SetMountedWorkpieceTcpf(m_currentSimulatedLoc.TxLocation, m_currentRemoteTcp);
				}
			}
			else
			{
				COlpUtilWorkToolOrFrame currFrm = GetMountedTcpf();
				if (null != currFrm)
				{
					m_sim.ReportDebugNote("SetSimulatedRobotTcpf {0}",currFrm.Name);
					m_sim.MopEngineServices.SetSimulatedRobotTcpf(currFrm.AbsoluteLocation);
				}
			}
		}
		public virtual bool CurrFlyByMode
		{
			get { return (null == m_currentZone) || (C_STR_DEFAULT_ZONE == m_currentZone) ? false : true; }
		}

		internal protected virtual HybridDictionary GetWayPointMotionParams(COlpUtilLocation wayPoint)
		{
			return null;
		}
//******************
// motion values and attributes conversion from task to mop
		protected virtual TxMotionType MotionType
		{
			get 
			{
				switch (m_currentSimulatedLoc.RrsMotionType)		// set motion type
				{
					case (TxRRSMotionType.move_abs_j):
					case (TxRRSMotionType.move_rel_j):
						return TxMotionType.JOINT;
					case (TxRRSMotionType.move_l):
					case (TxRRSMotionType.move_rel_l):
					case (TxRRSMotionType.move_rel_orsie):
						return TxMotionType.LINEAR;
					case (TxRRSMotionType.move_c):
						return TxMotionType.CIRCLE;
					case (TxRRSMotionType.move_pr):
						return TxMotionType.LINEAR;
					case (TxRRSMotionType.move_rel_tool):
						return TxMotionType.LINEAR;
					default:
						return TxMotionType.JOINT;
				}
			}
		}

		protected virtual TxMotionControlType MotionControlType
		{
			get	
			{
				if (m_currentSimulatedLoc.RrsMotionTime != -999999.270471) //Constants.MINF_DOUBLE)
				{
					return TxMotionControlType.USER_SAID_SO_ONLY_1_SPEED_IS_CHOSEN;
				}

				// use default types
				TxMotionType mt = MotionType;
				if (mt == TxMotionType.JOINT)
				{
					return TxMotionControlType.JOINT_SPEED;
				}

				return TxMotionControlType.CARTECIAN_SPEED;
			}
		}

		protected virtual double GetControlParameter(TxMotionControlType controlType)
		{
			switch (controlType)
			{
				case (TxMotionControlType.USER_SAID_SO_ONLY_1_SPEED_IS_CHOSEN):
					return m_currentSimulatedLoc.RrsMotionTime;
				case (TxMotionControlType.JOINT_SPEED):
				default:
				{
					double dblRelativeSpeed = m_currentSimulatedLoc.RrsJointSpeed;
					if (dblRelativeSpeed != (-999999.270471)) //Constants.MINF_DOUBLE)
					{
						return dblRelativeSpeed / 100;
					}
					else
					{
						return (-999999.270471); //Constants.MINF_DOUBLE;
					}
				}
				case (TxMotionControlType.CARTECIAN_SPEED):
				{
					if (m_sim.CommandExecutor.ModalContinuousProcessSpeed != -999999.270471) //Constants.MINF_DOUBLE)
					{
						return m_sim.CommandExecutor.ModalContinuousProcessSpeed;
					}
					else
					{
						return m_currentSimulatedLoc.RrsCartesianPositionSpeed;
					}
				}
			}
		}

		protected virtual string Zone
		{
			get	{ return m_currentSimulatedLoc.RrsZoneName; }
		}

		protected virtual double GetAcceleration(TxMotionControlType controlType)
		{
			switch (controlType)
			{
				case (TxMotionControlType.CARTECIAN_SPEED):
				{
					return m_currentSimulatedLoc.RrsCartesianPositionAcceleration;
				}
				case (TxMotionControlType.JOINT_SPEED):
				{
					return m_currentSimulatedLoc.RrsJointAcceleration;
				}
			}
			return (-999999.270471); //Constants.MINF_DOUBLE;
		}

		protected virtual double GetDeceleration(TxMotionControlType controlType)
		{
			return GetAcceleration(controlType);
		}

		protected virtual TxRobotConfigurationData RobotConfiguration
		{
			get
			{
				return m_currentSimulatedLoc.ConfigurationData;
			}
		}
		
		protected virtual TxRobotExternalAxisData[] RobotExternalAxes
		{
			get
			{
				return m_currentSimulatedLoc.TxLocation.RobotExternalAxesData;
			}
		}

//***********************************
// utilities to be used by derived classes
		/// <summary>
		/// return the robot Dot-E speed parameters
		/// </summary>
		protected double MaxLinearSpeed
		{
			get
			{
				return m_robot.DotEMaxLinearSpeed;
			}
		}

		protected double MaxRotationalSpeed
		{
			get
			{
				return m_robot.DotEMaxRotationalSpeed;
			}
		}

		protected double MaxRotationalAcc
		{
			get
			{
				return m_robot.DotEMaxRotationalAcc;
			}
		}
		protected double MaxLinearAcc
		{
			get
			{
				return m_robot.DotEMaxLinearAcc;
			}

		}
		protected double MaxLinearDec
		{
			get
			{
				return m_robot.DotEMaxLinearDec;
			}
		}
		protected bool IsMopZoneAllowed(string sZoneName)
		{
			return m_allowedZones.Contains(sZoneName);
		}

		protected string FindClosestDefinedZone(int iZoneValue)
		{
			string closestZone = null;
			int closestDistance = 0;

			foreach(string zone in m_allowedZones)
			{
				int currentZoneValue = COlpUtilMisc.GetTrailingNumber(zone);

				if (currentZoneValue != -99999) // Constants.MINF_INT
				{
					int distance = Math.Abs(iZoneValue - currentZoneValue);

					if (null == closestZone || distance < closestDistance)
					{
						closestZone = zone;
						closestDistance = distance;
					}
				}
			}

			return closestZone;
		}

//***********************************
		protected TxFrame m_currentRemoteTcp = null;
		protected COlpUtilMopSim m_sim	= null;

		protected COlpUtilLocation	m_currentSimulatedLoc = null;
		protected string m_currentZone = null;

		internal void Init(List<COlpUtilLocation> locations)
		{
			if (null == locations || 0 == locations.Count)
			{
				m_currentSimulatedLoc = null;
				m_currentCircViaLoc = null;
				return;
			}

			m_currentSimulatedLoc = locations[locations.Count - 1];
			// until now only one sub move was supported along with the final sim location
			if (2 == locations.Count)
			{
				// we have two locations - interpret first one as CircViaLocation
				m_currentCircViaLoc = locations[0];
			}
			else
			{
				// just to be safe - in case this simulation is run for the second time
				m_currentCircViaLoc = null;
			}
		}

		/// <summary>
		/// return filled motion params structure for no sync motion
		/// </summary>
		/// <param name="bForceFullArrival"></param>
		/// <returns>synchronized motion parameters</returns>
		internal TxRoboticLocationOperationMotionParameters GetMotionParams(bool bForceFullArrival)
		{
			TxRoboticLocationOperationMotionParameters motionParams = new TxRoboticLocationOperationMotionParameters();
			FillMotionParams(motionParams, bForceFullArrival);

			return motionParams;
		}

		/// <summary>
		/// return filled motion params structure for synchronized motion
		/// </summary>
		/// <returns>synchronized motion parameters</returns>
		internal TxRoboticLocationOperationSynchronizedMotionParameters GetSynchronizedMotionParams()
		{
			TxRoboticLocationOperationSynchronizedMotionParameters syncMotionParams = new TxRoboticLocationOperationSynchronizedMotionParameters();
			FillSyncMotionParams(syncMotionParams);

			return syncMotionParams;
		}

		/// <summary>
		/// return filled motion params structure for cooperative motion
		/// </summary>
		/// <returns>cooperative motion parameters</returns>
		internal TxRoboticLocationOperationCooperativeMotionParameters GetCooperativeMotionParams()
		{
			TxRoboticLocationOperationCooperativeMotionParameters cooperativeMotionParams =
				new TxRoboticLocationOperationCooperativeMotionParameters(GetTxRobotRole(m_robotRole));

			if (m_robotRole == EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER)
			{
				cooperativeMotionParams.Robot                = m_robot.TxRobot;
			}
			else
			{
				FillSyncMotionParams(cooperativeMotionParams);
			}

			return cooperativeMotionParams;
		}

		private void InitAllowedZoneList()
		{
			m_allowedZones.Clear();
			m_allowedZones.Add(C_STR_DEFAULT_ZONE);
			m_allowedZones.Add("medium");
			m_allowedZones.Add("coarse");
			m_allowedZones.Add("nodecel");			// not really supported

			// we get a list of dot-e zones from the table - they are added in case they don't already exist
			HybridDictionary dotEZoneTable = m_sim.RobotSystem.Robot.AvailableDotEZones;
			if (null != dotEZoneTable)
			{
				foreach (string zoneName in dotEZoneTable.Keys)
				{
					if (!m_allowedZones.Contains(zoneName))
					{
						m_allowedZones.Add(zoneName);
					}
				}
			}
		}

		private void FillMotionParams(TxRoboticLocationOperationMotionParameters parms, bool bForceFullArrival)
		{
			parms.TargetLocation = m_currentSimulatedLoc.TxLocation;		// set target location
			parms.IsMountedWorkpiece = m_currentSimulatedLoc.IsRtcp;

			// set pose
			if (null != m_currentSimulatedLoc.PoseTargetName)
			{
				TxPoseData poseData = m_currentSimulatedLoc.PoseTargetData;
				if (null != poseData)
				{
					parms.TargetPose = poseData;
				}
			}
			// no defined pose - use LOCATION TAUGHT POSE for autoteach
			else
			{
				if (null != m_currentSimulatedLoc.CheckGetTaughtPoseData(true))			// force retrieving ONLY POSE TAUGHT oem data
				{
					parms.TargetPose = m_currentSimulatedLoc.CheckGetTaughtPoseData(false);
				}
			}
			
			// set MotionType
			TxMotionType motionType = MotionType;
			if (bForceFullArrival && motionType == TxMotionType.CIRCLE)
			{
				motionType = TxMotionType.LINEAR;
			}
			else if (m_sim.AutoTeach || m_sim.IsMotionToSingleLocation)
			{
				if (motionType == TxMotionType.CIRCLE)
				{
					m_sim.ReportDebugNote("Circular motion type forced to linear in AutoTeach or MoveToLocation mode");
					motionType = TxMotionType.LINEAR;
				}
			}

			m_sim.ReportDebugNote("Set MotionType {0}", motionType.ToString());
			parms.MotionType = motionType;

			// set MotionControlType
			TxMotionControlType mct = MotionControlType;
			m_sim.ReportDebugNote("Set MotionControlType {0}", mct.ToString());
			parms.MotionControlType = mct;

			double dblControlParam = GetControlParameter(mct);

			switch (mct)
			{
				case TxMotionControlType.JOINT_SPEED:
				{
					if (dblControlParam != -999999.270471) //Constants.MINF_DOUBLE)
					{
						m_modalJointSpeed = dblControlParam;
					}
					else if (m_modalJointSpeed != -999999.270471) //Constants.MINF_DOUBLE)
					{
						dblControlParam = m_modalJointSpeed;
					}
					break;
				}
				case TxMotionControlType.CARTECIAN_SPEED:
				{
					if (dblControlParam != -999999.270471) //Constants.MINF_DOUBLE)
					{
						m_modalCartSpeed = dblControlParam;
					}
					else if	(m_modalCartSpeed != -999999.270471) //Constants.MINF_DOUBLE)
					{
						dblControlParam = m_modalCartSpeed;
					}
					break;
				}
				case TxMotionControlType.USER_SAID_SO_ONLY_1_SPEED_IS_CHOSEN:
				{
					if (dblControlParam != -999999.270471) //Constants.MINF_DOUBLE)
					{
						m_modalSpeedByTime = dblControlParam;
					}
					else if (m_modalSpeedByTime != -999999.270471) //Constants.MINF_DOUBLE)
					{
						dblControlParam = m_modalSpeedByTime;
					}
					break;
				}
			}
			// set control parameter
			if (dblControlParam == 0.0)
			{
				m_sim.ReportDebugNote("Set ControlParameter FULL_LIN_SPEED");
			}
			else
			{
				m_sim.ReportDebugNote("Set ControlParameter {0}", dblControlParam.ToString());
			}
			parms.ControlParameter = dblControlParam;		// may be invalid in some cases

			// set zone - if no zone is defined for location, we were using 'fine'. However this may be not be according to the RL design
			// therefore we will next drop to the robot default (probably medium - even so, low precision)
			string robotZone = Zone;
			if (null != robotZone)
			{
				m_currentZone = robotZone;
			}

			if (bForceFullArrival)			// used in MoveToLocation simulation mode
			{
				m_currentZone = FullArrivalZone;
			}
			else if (m_sim.AutoTeach)
			{
				if (m_currentZone != FullArrivalZone)
				{
					m_sim.ReportDebugNote("Zone {0} forced to {1} in autoteach", m_currentZone, FullArrivalZone);
				}
				m_currentZone = FullArrivalZone;			// autoteach and full precision simulation must be 'fine'
			}

			if (null == m_currentZone || !IsMopZoneAllowed(m_currentZone))			// if zone is missing/illegal, use ***
			{
				m_sim.ReportWarning("MOP_SIM_INVALID_ZONE_USING_DEFAULT", m_currentZone, C_STR_DEFAULT_ZONE);
				m_currentZone = C_STR_DEFAULT_ZONE;
			}

			m_sim.ReportDebugNote("Set Zone {0}",m_currentZone.ToString());
			parms.Zone = m_currentZone;

			// set acceleration
			double dblAcc = GetAcceleration(mct);
			if (dblAcc != -999999.270471) //Constants.MINF_DOUBLE)
			{
				m_sim.ReportDebugNote("Set Acceleration {0}",dblAcc.ToString());
				parms.Acceleration = dblAcc;
			}
			// set deceleration
			double dblDec = GetDeceleration(mct);
			if (dblDec != -999999.270471) //Constants.MINF_DOUBLE)
			{
				m_sim.ReportDebugNote("Set Deceleration {0}",dblDec.ToString());
				parms.Deceleration = dblDec;
			}
			
			// set configuration
			TxRobotConfigurationData config = RobotConfiguration;
			if (null != config)
			{
				parms.RobotConfiguration = config;
			}
			
			// set external axes data
			TxRobotExternalAxisData[] externalData = RobotExternalAxes;
			if (null != externalData)
			{
				parms.RobotExternalAxes = externalData;
			}
		}

		private void FillSyncMotionParams(TxRoboticLocationOperationSynchronizedMotionParameters parms)
		{
			FillMotionParams(parms, false);

			parms.Robot = m_robot.TxRobot;						// set robot

			// set tcpf
			COlpUtilWorkToolOrFrame tcpfFrm = GetMountedTcpf();
			if (null != tcpfFrm)
			{
				m_sim.ReportDebugNote("Set TCPF {0}", tcpfFrm.Name);
				parms.TCPF = tcpfFrm.AbsoluteLocation;
			}

			// set circ via location
			if (null != m_currentCircViaLoc)
			{
				parms.SetCircularViaLocation(m_currentCircViaLoc.TxLocation);
			}
			return;
		}

		private COlpUtilWorkToolOrFrame GetMountedTcpf()
		{
			COlpUtilWorkToolOrFrame wtfWorkTool = m_currentSimulatedLoc.WorkToolOrRrsToolFrame;
			if (null == wtfWorkTool)
			{
				wtfWorkTool = m_currentSimulatedLoc.ParentOperation.WorkToolOrRrsToolFrame;
			}

			return wtfWorkTool;
		}
		private TxRobotRole GetTxRobotRole(EnumOlpUtilRobotCooperationRole role)
		{
			switch (role)
			{
				case EnumOlpUtilRobotCooperationRole.MASTER:
				{
					return TxRobotRole.MASTER;
				}
				case EnumOlpUtilRobotCooperationRole.SLAVE:
				{
					return TxRobotRole.SLAVE;
				}
				case EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER:
				{
					return TxRobotRole.SLAVE_FOLLOWER;
				}
			}
			return TxRobotRole.MASTER;
		}
	}
}
