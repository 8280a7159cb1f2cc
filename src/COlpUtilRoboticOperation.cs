using System.Windows.Forms;
using System;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.DataTypes;
using Tecnomatix.Planning;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class represents olp robotic operations.
    /// </summary>
	public class COlpUtilRoboticOperation : COlpUtilRobotSystemRoboticOperation
	{
        /// <summary>
        /// The custom attribute that identifies the second gun of an operation.
        /// </summary>
        private const string C_ATTR_ACTIVE_GUN2 = "OLP_ACTIVE_GUN2";
        
        /// <summary>
        /// The custom attribute that identifies the parent waypoint of an operation.
        /// </summary>
        private const string C_ATTR_PARENT_WAYPOINT = "WAYPOINT_PARENT";

        /// <summary>
        /// The custom attribute that identifies the dummy process of an operation.
        /// </summary>
        private const string C_ATTR_DUMMY_PROCESS = "OLP_DUMMY_PROCESS";

        /// <summary>
        /// The object that handles the robotic parameters of an operation.
        /// </summary>
        private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();

		/// <summary>
		/// The list of locations that belong to an operation.
		/// </summary>
        private COlpUtilLocationList m_lstCacheLocationList = null;
		
		/// <summary>
		/// The robot to which an operation belongs.
		/// </summary>
		private COlpUtilRobot m_robot = null;

        /// <summary>
        /// The robot that grips the part in a synchronized multi-robot.
        /// </summary>
        private COlpUtilRobot m_partHolderRobot = null;

        /// <summary>
        /// A setting that defines whether the part holder robot has already been computed.
        /// </summary>
        private bool m_bPartHolderRobotComputed = false;

        /// <summary>
        /// The current active gun of an operation.
        /// </summary>
        private COlpUtilGun m_gunCacheActiveGun = null;

        /// <summary>
        /// The current second active gun of an operation.
        /// </summary>
        private COlpUtilGun m_gunCacheSecondActiveGun = null;

        /// <summary>
        /// A setting that defines whether to cache the current active gun of an operation.
        /// </summary>
        private bool m_bCacheActiveGun = false;
        
        /// <summary>
        /// A setting that defines whether to cache the current second active gun of an operation.
        /// </summary>
        private bool m_bCacheSecondActiveGun = false;

        /// <summary>
        /// The creation data for the via location.
        /// </summary>
        private TxRoboticViaLocationOperationCreationData m_viaLocCreationData = null;
        
        /// <summary>
		/// Initializes the robotic operation.
		/// </summary>
		/// <param name="op">	
		/// The Tecnomatix operation that is represented by this class.
		/// </param>
		/// <param name="app">									
		/// The calling application.
		/// </param>
		/// <param name="robot">									
		/// The robot to which this operation belongs.
		/// </param>
		public COlpUtilRoboticOperation(ITxOrderedCompoundOperation op, COlpUtilApplicationLayer app, COlpUtilRobot robot = null) : base (op, app)
		{
			if (robot != null)
			{
				Robot = robot;
			}
		}

		/// <summary>
        /// Intializes a new operation as a copy of an existing one.
        /// </summary>
        /// <param name="op">
        /// The existing operation.
        /// </param>
        public COlpUtilRoboticOperation(COlpUtilRoboticOperation op) : this(op.TxOperationAsOrderedCompound, op.m_app, null)
		{
            m_lstCacheLocationList = op.m_lstCacheLocationList;
            m_robot = op.m_robot;
            m_partHolderRobot = op.m_partHolderRobot;
            m_bPartHolderRobotComputed = op.m_bPartHolderRobotComputed;
		}

		/// <summary>
		/// Gets the Tecnomatix operation as an ITxOrderedCompoundOperation object.
		/// </summary>
		public ITxOrderedCompoundOperation TxOperationAsOrderedCompound
		{
			get
			{
				return m_txObject as ITxOrderedCompoundOperation;
			}
		}
		
		/// <summary>
		/// Gets the list of locations that belong to this operation.
		/// </summary>
		public COlpUtilLocationList LocationList
		{
			get
			{
                bool bChacheActive = (m_app is COlpUtilDownload || m_app is COlpUtilMopSim
                    || (m_app is COlpUtilOlpEditor && (m_app as COlpUtilOlpEditor).CacheMode));
                if (bChacheActive && m_lstCacheLocationList != null)
                {
                    return m_lstCacheLocationList;
                }
                TxObjectList totLocations;
				if (IsContinuous)
				{
                    TxObjectList totDescendants = TxOperationAsOrderedCompound.GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticOperation)));
                    totLocations = new TxObjectList();
                    foreach (ITxRoboticOperation currDescendant in totDescendants)
                    {
                        TxRoboticSeamOperation seam = currDescendant as TxRoboticSeamOperation;
                        if (seam != null)
                        {
                            foreach (TxRoboticSeamLocationOperation currLoc in seam.GetDirectDescendants(new TxTypeFilter(typeof(TxRoboticSeamLocationOperation))))
                            {
                                totLocations.Add(currLoc);
                            }
                        }
                        else
                        {
                            totLocations.Add(currDescendant);
                        }
                    }
                }
                else
				{
					totLocations = TxOperationAsOrderedCompound.GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticLocationOperation)));
                }
                COlpUtilLocationList ret = new COlpUtilLocationList(totLocations, m_robot, m_app);
				
				if (m_robot != null)
				{
					foreach(COlpUtilLocation loc in ret)
					{
						loc.Robot = m_robot;
					}
				}
                if (bChacheActive)
                {
                    m_lstCacheLocationList = ret;
                }
                return ret;
			}
		}
		
		/// <summary>
		/// Gets the first location.
		/// </summary>
		public COlpUtilLocation FirstLocation
		{
			get
			{
				COlpUtilLocationList lstLocations = LocationList;
				if (lstLocations.Count == 0)
				{
					return null;
				}
				return lstLocations[0];
			}
		}
		
		/// <summary>
		/// Gets the last location.
		/// </summary>
		public COlpUtilLocation LastLocation
		{
			get
			{
				COlpUtilLocationList lstLocations = LocationList;
				if (lstLocations.Count == 0)
				{
					return null;
				}
				return lstLocations[lstLocations.Count - 1];
			}
		}
		
		/// <summary>
		/// Gets the list of seam operations.
		/// </summary>
		public COlpUtilRoboticOperationList SeamOperationList
		{
			get
			{
				if (!IsContinuous)
				{
					return null;
				}
				TxObjectList totSeams = TxOperationAsOrderedCompound.GetDirectDescendants(new TxTypeFilter(typeof(TxRoboticSeamOperation)));
				COlpUtilRoboticOperationList ret = new COlpUtilRoboticOperationList(totSeams, m_app);
				return ret;
			}
		}
		
		/// <summary>
		/// Gets the gun explicitly assigned to an operation.
		/// </summary>
		public COlpUtilGun ExplicitActiveGun
		{
			get
			{
				ITxWeldOperation weldOperation = m_txObject as ITxWeldOperation;
				ITxContinuousOperation continuousOperation = m_txObject as ITxContinuousOperation;
                TxGenericRoboticOperation roboticOp = m_txObject as TxGenericRoboticOperation;

				if(weldOperation != null && weldOperation.Gun != null)
				{
					return COlpUtilGun.WrapGun(weldOperation.Gun, m_app);
				}
				else if(continuousOperation != null && continuousOperation.Tool is ITxGun)
				{
					return COlpUtilGun.WrapGun(continuousOperation.Tool as ITxGun, m_app);
				}
                else if (roboticOp != null && roboticOp.Tool is ITxGun)
                {
                    return COlpUtilGun.WrapGun(roboticOp.Tool as ITxGun, m_app);
                }
				else
				{
					return null;
				}
			}
		}
		
		/// <summary>
		/// Sets or gets the robot to which an operation belongs.
		/// </summary>
		internal override COlpUtilRobot Robot
		{
			get
			{
				return GetRobot();
			}
			set
			{
				m_robot = value;
				
				// Asign the locations of an operation to the robot.
				if (m_robot != null && m_lstCacheLocationList != null)
				{
					foreach (COlpUtilLocation loc in m_lstCacheLocationList)
					{
						loc.Robot = m_robot;
					}
				}
			}
		}

        /// <summary>
        /// Gets the robot with which the operation currently works.
        /// </summary>
        public COlpUtilRobot GetOperatingRobot()
        {
            TxRobot txRobot = GetOperatingTxRobot();
            if (txRobot == null)
            {
                return null;
            }

            if (m_app.RobotSystem != null && m_app.RobotSystem.TxRobot == txRobot)
            {
                return m_app.RobotSystem as COlpUtilRobot;
            }
            else if (m_app.RobotSystem is COlpUtilMultiRobotSystem)
            {
                foreach (COlpUtilRobot currRobot in (m_app.RobotSystem as COlpUtilMultiRobotSystem).Robots)
                {
                    if (currRobot.TxRobot == txRobot)
                    {
                        return currRobot;
                    }
                }

            }
            COlpUtilRobotSystem robotSys = new COlpUtilRobot(txRobot, m_app);
            m_app.WrapRobotSystem(ref robotSys); // creates a new "robot system" based on the robot
            robotSys.Init();
            return robotSys as COlpUtilRobot;
        }

        public bool IsScheduler()
        {
            TxGenericRoboticOperation currOperation = this.TxOperation as TxGenericRoboticOperation;
            if (currOperation != null && currOperation.ProcessType == "SCHEDULER_OPERATION")
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Creates and appends a new weld location with the specified name and location to the end of an operation.
		/// </summary>
		/// <param name="locationName">	
		/// The new location name.
		/// </param>
		/// <param name="process">	
		/// Specifies the process of the location.
		/// </param>
		/// <param name="absoluteLocation">	
		/// The absolute location of the new location.
		/// </param>
		/// <param name="robot">	
		/// The robot to which this location belongs.
		/// </param>
		/// <returns>
		/// The new location.
		/// </returns>
		public COlpUtilLocation CreateAndAppendWeldLocation(
			string locationName,
			EnumOlpUtilProcess process,
			TxTransformation absoluteLocation,
			COlpUtilRobot robot = null)
		{
			if ( COlpUtilMisc.IsRobotExpertPlatform )
			{
				m_app.ReportInternalError("COlpUtilRoboticOperation.CreateAndAppendWeldLocation: " +
						"attempt to create a weld location in RobotExpert context");
				return null;
			}
			
			if ( !COlpUtilMisc.IsCreateWeldOperationAllowed() )
			{
				m_app.ReportInternalError("COlpUtilRoboticOperation.CreateAndAppendWeldLocation: " +
						"attempt to create a weld location in VCLite context");
				return null;
			}

            if (COlpUtilMisc.IsTeamCenterPlatform && m_app.IsMfgExposedOnTC(process) && m_app.MasterPartContainer == null)
            {
                if (!m_app.UseMasterPartContainer)
                {
                    return null;
                }

                CUiOlpUtilCompoundPartSelector dlg = new CUiOlpUtilCompoundPartSelector(m_app);
                dlg.Show();
                while (dlg.Visible)
                {
                    Application.DoEvents();
                }

                m_app.MasterPartContainer = dlg.SelectedCompoundPart;
                if (m_app.MasterPartContainer == null)
                {
                    m_app.UseMasterPartContainer = false;
                    m_app.ReportWarning("NO_WELD_CONTAINER_FOR_WELD_LOCATION");
                    return null;
                }
            }

            COlpUtilLocation ret = null;

			ITxWeldPointCreationData weldPtCreationData = TxMfgCreationDataFactory.CreateWeldPointCreationData(locationName, absoluteLocation.Translation);
            bool bSetProcessType = false;
			if (weldPtCreationData is TxWeldPointCreationData && COlpUtilMisc.IsProcessSupported(process))
            {
				(weldPtCreationData as TxWeldPointCreationData).PlanningType = COlpUtilMisc.GetMfgPlanningTypeByProcess(process);
                bSetProcessType = true;
            }
			
			using (TxWeldLocationOperationCreationData creationData = new TxWeldLocationOperationCreationData(locationName))
			{
                if (COlpUtilMisc.IsTeamCenterPlatform && m_app.MasterPartContainer != null) 
                {
                    try
                    {
                        ITxTcExposedMfgFeatureData oExposureData = TxMfgCreationDataFactory.CreateTcExposedMfgData(m_app.MasterPartContainer);
                        weldPtCreationData =
                            TxMfgCreationDataFactory.CreateTcExposedWeldPointCreationData(weldPtCreationData, oExposureData);
                    }
                    catch
                    {
                        m_app.ReportError("FAILED_TO_ASSIGN_PART_TO_MFG", m_app.MasterPartContainer.Name, creationData.WeldPointCreationData.Name);
                    }
                }
				creationData.WeldPointCreationData = weldPtCreationData;
				creationData.ProjectedLocation = absoluteLocation;
				ITxWeldLocationOperationCreation txWeldCreation = m_txObject as ITxWeldLocationOperationCreation;

				if(txWeldCreation != null && txWeldCreation.CanCreateWeldLocationOperation(creationData))
				{
					TxWeldLocationOperation newTxLocation = txWeldCreation.CreateWeldLocationOperation(creationData);
					ret = new COlpUtilLocation(newTxLocation, m_app, robot);
					ret.ClearCommands();

                    // return point type for mfg planning
                    newTxLocation.WeldPoint.ProcessType = COlpUtilMisc.GetMfgProcessTypeByProcess(process);
				}
			}
            if (ret != null && !bSetProcessType && process != EnumOlpUtilProcess.SPOT)
            {
                ret.DummyProcess = process;
            }
            return ret;
		}

        /// <summary>
        /// Creates a via location.
        /// IMPORTANT: The location properties must be set after the call to CreateAndAppendViaLocation.
        /// </summary>
        /// <param name="locationName">	
        /// The new location name.
        /// </param>
        /// <param name="absoluteLocation">	
        /// The absolute location of the new location.
        /// </param>
        /// <param name="robot">	
        /// The robot to which this location belongs.
        /// </param>
        /// <returns>
        /// The new location.
        /// </returns>
        public COlpUtilLocation CreateAndAppendViaLocation(
            string locationName,
            TxTransformation absoluteLocation,
            COlpUtilRobot robot = null)
        {
            COlpUtilLocation ret = null;
            m_viaLocCreationData = new TxRoboticViaLocationOperationCreationData(locationName);
            ITxRoboticViaLocationOperationCreation operationAsVia = m_txObject as ITxRoboticViaLocationOperationCreation;
            if (operationAsVia != null &&
                operationAsVia.CanCreateRoboticViaLocationOperation(m_viaLocCreationData))
            {
                ret =
                    new COlpUtilLocation(
                        operationAsVia.CreateRoboticViaLocationOperation(m_viaLocCreationData),
                        m_app,
                        robot);
                ret.AbsoluteLocation = absoluteLocation;
            }

            return ret;
        }

        /// <summary>
        /// Creates and appends a pick location at a specified position.
        /// </summary>
        /// <param name="locationName">	
        /// The new location name.
        /// </param>
        /// <param name="absoluteLocation">	
        /// The absolute location of the new location.
        /// </param>
        /// <param name="robot">	
        /// The robot to which this location belongs.
        /// </param>
        /// <returns>
        /// The new pick location.
        /// </returns>
        public COlpUtilLocation CreateAndAppendPickLocation(
            string locationName,
            TxTransformation absoluteLocation,
            COlpUtilRobot robot = null)
        {
            COlpUtilLocation ret = null;
            TxPickAndPlaceRoboticLocationOperationCreationData creationData = new TxPickAndPlaceRoboticLocationOperationCreationData(locationName);
            creationData.AbsoluteLocation = absoluteLocation;
            creationData.LocationType = "PICK_OPERATION_TYPE";
            creationData.ProcessType = "PICK_OPERATION_TYPE";
            creationData.PoseName = "HOME";
            TxGenericRoboticOperation operation = m_txObject as TxGenericRoboticOperation;
            if (operation != null &&
                operation.CanCreateGenericRoboticLocationOperation(creationData))
            {
                try
                {
                    ret = new COlpUtilLocation(
                        operation.CreatePickRoboticLocationOperation(creationData),
                        m_app,
                        robot);
                }
                catch
                {
                    return null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Creates and appends a place location at a specified position.
        /// </summary>
        /// <param name="locationName">	
        /// The new location name.
        /// </param>
        /// <param name="absoluteLocation">	
        /// The absolute location of the new location.
        /// </param>
        /// <param name="robot">	
        /// The robot to which this location belongs.
        /// </param>
        /// <returns>
        /// The new place location.
        /// </returns>
        public COlpUtilLocation CreateAndAppendPlaceLocation(
            string locationName,
            TxTransformation absoluteLocation,
            COlpUtilRobot robot = null)
        {
            COlpUtilLocation ret = null;
            TxPickAndPlaceRoboticLocationOperationCreationData creationData = new TxPickAndPlaceRoboticLocationOperationCreationData(locationName);
            creationData.AbsoluteLocation = absoluteLocation;
            creationData.LocationType = "PLACE_OPERATION_TYPE";
            creationData.ProcessType = "PLACE_OPERATION_TYPE";
            creationData.PoseName = "HOME";
            TxGenericRoboticOperation operation = m_txObject as TxGenericRoboticOperation;
            if (operation != null &&
                operation.CanCreateGenericRoboticLocationOperation(creationData))
            {
                try
                {
                    ret = new COlpUtilLocation(
                        operation.CreatePlaceRoboticLocationOperation(creationData),
                        m_app,
                        robot);
                }
                catch
                {
                    return null;
                }
            }
            return ret;
        }
		
		/// <summary>
		/// Creates and appends a new seam operation with the specified name to the end of the continuous operation.
		/// </summary>
		/// <param name="seamOpName">	
		/// The name of the new seam operation.
        /// </param>
        /// <param name="process">	
        /// The process of the seam mfg feature.
        /// </param>
		/// <returns>
		/// The new seam operation.
		/// </returns>
		public COlpUtilRoboticOperation CreateAndAppendSeamOperation(string seamOpName, EnumOlpUtilProcess process)
		{
            if (COlpUtilMisc.IsTeamCenterPlatform && m_app.IsMfgExposedOnTC(process) && m_app.MasterPartContainer == null)
            {
                if (!m_app.UseMasterPartContainer)
                {
                    return null;
                }

                CUiOlpUtilCompoundPartSelector dlg = new CUiOlpUtilCompoundPartSelector(m_app);
                dlg.Show();
                while (dlg.Visible)
                {
                    Application.DoEvents();
                }

                m_app.MasterPartContainer = dlg.SelectedCompoundPart;
                if (m_app.MasterPartContainer == null)
                {
                    m_app.UseMasterPartContainer = false;
                    m_app.ReportWarning("NO_WELD_CONTAINER_FOR_SEAM_OPERATION");
                    return null;
                }
            }

            return CreateAndAppendSeamOperation(seamOpName, process, m_app.MasterPartContainer);
        }

        /// <summary>
        /// Creates and appends a new seam operation with the specified name to the end of the continuous operation.
        /// </summary>
        /// <param name="seamOpName">	
        /// The name of the new seam operation.
        /// </param>
        /// <param name="process">	
        /// The process of the seam mfg feature.
        /// </param>
        /// <param name="oMasterPart">	
        /// The master part.
        /// </param>
        /// <returns>
        /// The new seam operation.
        /// </returns>
        public COlpUtilRoboticOperation CreateAndAppendSeamOperation(string seamOpName, EnumOlpUtilProcess process, TxCompoundPart oMasterPart)
        {
            ITxContinuousOperation continuousOp = m_txObject as ITxContinuousOperation;
            if (continuousOp == null)
            {
                return null;
            }

            if (process == EnumOlpUtilProcess.PAINT && !(m_app is COlpUtilButtonCommand))
            {
                return this;
            }

            TxSeamMfgFeature seamMfg = CreateSeamMfgFeature(seamOpName, process, oMasterPart);
            if (seamMfg == null)
            {
                m_app.ReportError("FAILED_TO_CREATE_SEAM_MFG_FOR_OPERATION", seamOpName);
                return null;
            }


            TxRoboticSeamOperationCreationData creationData = new TxRoboticSeamOperationCreationData(seamOpName);
            creationData.SeamMfgFeature = seamMfg;

            if (!continuousOp.CanCreateRoboticSeamOperation(creationData))
            {
                return null;
            }
            return
                new COlpUtilRoboticOperation(
                    continuousOp.CreateRoboticSeamOperation(creationData),
                    m_app,
                    null);
        }

		/// <summary>
		/// Creates and appends a new seam location with the specified name to the end of the continuous operation.
		/// </summary>
		/// <param name="locationName">	
		/// The name of the new seam location.
		/// </param>
		/// <param name="absoluteLocation">	
		/// The absolute location of the new seam location.
		/// </param>
		public COlpUtilLocation CreateAndAppendSeamLocation(string locationName, TxTransformation absoluteLocation)
		{
            TxRoboticSeamLocationOperationCreationData creationData = new TxRoboticSeamLocationOperationCreationData(locationName);
			creationData.AbsoluteLocation = absoluteLocation;
			creationData.ProjectedLocation = absoluteLocation;
			TxRoboticSeamOperation seamOperation = m_txObject as TxRoboticSeamOperation;

			if (seamOperation == null || ! seamOperation.CanCreateRoboticSeamLocationOperation(creationData))
			{
				return null;
			}
			return new COlpUtilLocation(seamOperation.CreateRoboticSeamLocationOperation(creationData), m_app);
		}

        /// <summary>
        /// Creates and appends a new seam location (of type via for paint operations) with the specified name to the end of the continuous operation.
        /// </summary>
        /// <param name="locationName">	
        /// The name of the new seam location.
        /// </param>
        /// <param name="absoluteLocation">	
        /// The absolute location of the new seam location.
        /// </param>
        /// <param name="process">	
        /// The opertation's process.
        /// </param>
        public COlpUtilLocation CreateAndAppendSeamLocation(string locationName, TxTransformation absoluteLocation, EnumOlpUtilProcess process)
        {
            if (process == EnumOlpUtilProcess.PAINT)
            {
                COlpUtilLocation ret = CreateAndAppendViaLocation(locationName, absoluteLocation);
                ret.IsViaPaint = true;
                return ret;
            }
            else
            {
                return CreateAndAppendSeamLocation(locationName, absoluteLocation);
            }
        }
        
		/// <summary>
        /// Appends a new location to this operation.
        /// </summary>
        /// <param name="loc">
        /// The new location.
        /// </param>
        public void AppendLocation(COlpUtilLocation loc)
        {
            if (loc.IsSeam)
            {
                if (loc.IsSeamStart)
                {
                    TxOperationAsOrderedCompound.AddObject(loc.ParentSeamOperation);
                }
                else
                {
                    return;
                }
            }
            else
            {
                TxOperationAsOrderedCompound.AddObject(loc.TxLocation);
            }
        }

        /// <summary>
        /// Gets the previous or the next weld location.
        /// </summary>
        /// <param name="viaLoc">
        /// A via location.
        /// </param>
        /// <returns>
        /// The previous or the next weld location.
        /// </returns>
        public COlpUtilLocation GetPreviousOrNextWeldLocation(COlpUtilLocation viaLoc)
        {
            COlpUtilLocationList oLocationList = LocationList;
            COlpUtilLocation ret = oLocationList.GetPreviousWeldLocation(viaLoc);
            if (ret != null)
            {
                return ret;
            }
            return oLocationList.GetNextWeldLocation(viaLoc);
        }

        /// <summary>
        /// Gets the previous or the next seam location.
        /// </summary>
        /// <param name="viaLoc">
        /// A via location.
        /// </param>
        /// <returns>
        /// The previous or the next seam location.
        /// </returns>
        public COlpUtilLocation GetPreviousOrNextSeamLocation(COlpUtilLocation viaLoc)
        {
            COlpUtilLocationList oLocationList = LocationList;
            COlpUtilLocation ret = oLocationList.GetPreviousSeamLocation(viaLoc);
            if (ret != null)
            {
                return ret;
            }
            return oLocationList.GetNextSeamLocation(viaLoc);
        }

        /// <summary>
        /// Gets the previous location within this operation (without crossing an operation boundary).
        /// </summary>
        /// <param name="loc">
        /// The location.				
        /// </param>
        /// <returns>
        /// The previous location within this operation (without
        /// crossing an operation boundary) or null if the location is the
        /// first meaningful location.
        /// </returns>
        public COlpUtilLocation GetPreviousLocation(COlpUtilLocation loc)
        {
            return LocationList.GetPreviousOrNextLocation(loc, -1);
        }	
		
		/// <summary>
        /// Gets the next location within this operation (without crossing an operation boundary).
        /// </summary>
        /// <param name="loc">
        /// The location.				
        /// </param>
        /// <returns>
        /// The next location within this operation (without
        /// crossing an operation boundary) or null if the location is the
        /// last meaningful location.
        /// </returns>
        public COlpUtilLocation GetNextLocation(COlpUtilLocation loc)
        {
			return LocationList.GetPreviousOrNextLocation(loc, 1);
        }	

        /// <summary>
        /// Gets the previous or next location within this operation (without crossing an operation boundary).
        /// </summary>
        /// <param name="loc">
        /// The location.				
        /// </param>
        /// <param name="iRelIdx">
        /// The relative index of the desired location.
        /// -1 returns the previous location.
        /// 1 returns the next location.				
        /// </param>
        /// <returns>
        /// The previous/next location within this operation (without
        /// crossing an operation boundary) or null if the location is the
        /// first/last meaningful location.
        /// </returns>
        public COlpUtilLocation GetPreviousOrNextLocation(COlpUtilLocation loc, int iRelIdx)
        {
            return LocationList.GetPreviousOrNextLocation(loc, iRelIdx);
        }	

        /// <summary>
        /// Gets a dynamic parameter from the dynamic parameters handler object of the current robot system
        /// </summary>
        /// <param name="sParameter">
        /// The attribute whose value should be returned.
        /// </param>
        /// <param name="eLayer">
        /// Specifies the requested representation.
        /// </param>
        public string GetDynamicParameter(string sParameter, TxOlpCommandLayerRepresentation eLayer)
        {
            //  Check that the current robot system exists and supports the dynamic low level parameters handler
            ITxOlpRobotControllerParametersHandler oDynamicParamsHandler = m_app.RobotSystem.DynamicParametersHandlerInterface;
            if (oDynamicParamsHandler != null)
            {
                //  Check that the parameter exist and has a complex value
                if (oDynamicParamsHandler.HasComplexRepresentation(sParameter, TxOperation, eLayer))
                {
                    return oDynamicParamsHandler.GetComplexRepresentation(sParameter, TxOperation, eLayer);
                }
            }

            return null;
        }


        /// <summary>
        /// Sets a dynamic parameter using the dynamic parameters handler object of the current robot system
        /// </summary>
        /// <param name="sParameter">
        /// The attribute whose value should be modified.
        /// </param>
        /// <param name="sValue">
        /// The new value of the attribute.
        /// </param>
        /// <param name="eLayer">
        /// Specifies the requested representation.
        /// </param>
        public void SetDynamicParameter(string sParameter, string sValue, TxOlpCommandLayerRepresentation eLayer)
        {
            //  Check that the current robot system exists and supports the dynamic low level parameters handler
            ITxOlpRobotControllerParametersHandler oDynamicParamsHandler = m_app.RobotSystem.DynamicParametersHandlerInterface;
            if (oDynamicParamsHandler != null)
            {
                //  Check that the parameter exist and has a complex value
                if (oDynamicParamsHandler.HasComplexRepresentation(sParameter, TxOperation, eLayer))
                {
                    oDynamicParamsHandler.OnComplexValueChanged(sParameter, sValue, TxOperation);
                }
            }
        }

        /// <summary>
        /// Replaces an old command within this operation with a new one.
        /// </summary>
        /// <param name="cmdOld">
        /// The command that will be replaced.
        /// </param>
        /// <param name="cmdNew">
        /// The new command.
        /// </param>
        /// <returns>
        /// The new command if it was successfully added (should be cmdNew), otherwise null.
        /// </returns>
        public COlpUtilRoboticCommand ReplaceCommand(COlpUtilRoboticCommand cmdOld, COlpUtilRoboticCommand cmdNew)
        {
            int iCommands = TxOperationAsRobotic.Commands.Count;
            if (iCommands == 0)
            {
                return null;
            }

            TxRoboticCommand txLastCommand;

            //  Locate the command to replace.
            TxRoboticCommand txCmdToReplace = cmdOld.TxCommand;
            int i = 0;
            for (; i < iCommands; i++)
            {
                if (TxOperationAsRobotic.GetCommandAt(i) == txCmdToReplace)
                {
                    break;
                }
            }
            if (i >= iCommands)
            {
                //  The command wa snot found
                return null;
            }
            
            //  Create the new command
            cmdNew = AppendCommand(cmdNew);

            if (i < iCommands)
            {
                //  Move the new command were the old command was
                txLastCommand = TxOperationAsRobotic.GetCommandAt(iCommands);
                TxOperationAsRobotic.MoveCommandAfter(txLastCommand, txCmdToReplace);
            }

            //  Remove the old command
            RemoveCommand(txCmdToReplace);
            return cmdNew;
        }

        /// <summary>
		/// Creates a new instance of the COlpUtilRobotOperation class and initializes it with a specified array of objects.
		/// </summary>
		/// <param name="opList">The initial objects that are stored in the array.</param>
		/// <param name="app">The calling application.</param>
        public static COlpUtilRoboticOperation[] InitNewArray(TxObjectList opList, COlpUtilApplicationLayer app)
		{
			int iOpCount = opList.Count;
			COlpUtilRoboticOperation[] lstOperations = new COlpUtilRoboticOperation[iOpCount];

			for (int i = 0; i < iOpCount; i++)
			{
				lstOperations[i] = new COlpUtilRoboticOperation(opList[i] as ITxOrderedCompoundOperation, app);
			}
			return lstOperations;
		} 
        
        /// <summary>
        /// Indicates whether at least one of the locations of this operation is multirobot-synchronized.
        /// </summary>
        public virtual bool IsMultiRobotSynchronized
        {
            get
            {
                COlpUtilLocationList oLocationList = LocationList;
                if (oLocationList == null)
                {
                    return false;
                }
                foreach (COlpUtilLocation oCurrLocation in oLocationList)
                {
                    if (oCurrLocation.IsMultiRobotSynchronized)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override COlpUtilRobot GetRobot()
        {
            if (m_robot == null)
            {
                if (m_app.RobotSystem != null)
                {
                    return m_app.RobotSystem.Robot;
                }
                else
                {
                    m_robot = GetOperatingRobot();
                }
            }
            return m_robot;
        }

        /// <summary>
        /// Gets or sets the gun number of the active gun.
        /// </summary>
        public override int GunNumber
        {
            get
            {
                COlpUtilGun currGun = ActiveGun;
                if (currGun != null)
                {
                    int iGunNum = Robot.GetGunNumberFromActiveGun(currGun);
                    if (iGunNum != -99999)
                    {
                        return iGunNum;
                    }
                }
                return m_roboticParametersHandler.GetGunNumber(TxOperationAsRobotic);
            }

            set
            {
                COlpUtilGun currGun = Robot.GetGunFromNumber(value);
                if (currGun != null)
                {
                    ActiveGun = currGun;
                }
                else
                {
                    m_roboticParametersHandler.SetGunNumber(TxOperationAsRobotic, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the second gun number of the active gun.
        /// </summary>
        public override int SecondGunNumber
        {
            get
            {
                COlpUtilGun currGun = SecondActiveGun;
                if (currGun != null)
                {
                    int iGunNum = Robot.GetGunNumberFromActiveGun(currGun);
                    if (iGunNum != -99999)
                    {
                        return iGunNum;
                    }
                }
                return m_roboticParametersHandler.GetSecondGunNumber(TxOperationAsRobotic);
            }

            set
            {
                COlpUtilGun currGun = Robot.GetGunFromNumber(value);
                if (currGun != null)
                {
                    SecondActiveGun = currGun;
                }
                else
                {
                    m_roboticParametersHandler.SetSecondGunNumber(TxOperationAsRobotic, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the active gun of an operation.
        /// </summary>
        public override COlpUtilGun ActiveGun
        {
            get
            {
                if (m_app is COlpUtilMopSim && m_bCacheActiveGun)
                {
                    return m_gunCacheActiveGun;
                }

                COlpUtilGun activeGun = null;

                // Get the gun that is explicitly assigned to the operation.
                activeGun = ExplicitActiveGun;

                // If no specific gun is assigned to the operation, get the default mounted gun.
                if (activeGun == null)
                {
                    activeGun = Robot.MountedGun;
                }

                // If no mounted gun is found, get the default servo gun.
                if (activeGun == null)
                {
                    activeGun = Robot.ServoGun;
                }

                // If no default servo gun is found, get a gun only if there is only one gun in the robot.
                if (activeGun == null)
                {
                    bool bOneGunFound = false;
                    for (int i = 1; i < Robot.MaxGunNumber; i++)
                    {
                        COlpUtilGun oGun = Robot.GetGunFromNumber(i);
                        if (oGun != null)
                        {
                            if (bOneGunFound)
                            {
                                activeGun = null;
                                break;
                            }
                            bOneGunFound = true;
                            activeGun = oGun;
                        }
                    }
                }
                m_gunCacheActiveGun = activeGun;
                m_bCacheActiveGun = true;
                return activeGun;
            }

            set
            {
                ITxGun txNewGun = null;
                if (value != null)
                {
                    txNewGun = value.TxGun;
                }
                m_bCacheActiveGun = false;

                ITxWeldOperation weldOpertaion = m_txObject as ITxWeldOperation;
                if (weldOpertaion != null)
                {
                    weldOpertaion.Gun = txNewGun;
                    return;
                }

                ITxContinuousOperation continuousOperation = m_txObject as ITxContinuousOperation;
                if (continuousOperation != null)
                {
                    continuousOperation.Tool = txNewGun;
                    return;
                }

                TxGenericRoboticOperation roboticOp = m_txObject as TxGenericRoboticOperation;
                if (roboticOp != null)
                {
                    roboticOp.Tool = txNewGun as ITxComponent;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets or sets the second active gun of an operation.
        /// </summary>
        public override COlpUtilGun SecondActiveGun
        {
            get
            {
                if (m_app is COlpUtilMopSim && m_bCacheSecondActiveGun)
                {
                    return m_gunCacheSecondActiveGun;
                }

                COlpUtilGun ret = null;
                
                // Get the second gun that is explicitly assigned to the operation.
                // Check if we have a second gun on this operation
                ITxGun explicitSecondGun = GetObjParameter(C_ATTR_ACTIVE_GUN2) as ITxGun;
                if (explicitSecondGun != null)
                {
                    //  Check if we have this gun in the current robot.
                    ret = COlpUtilGun.WrapGun(explicitSecondGun, m_app);
                }

                m_gunCacheSecondActiveGun = ret;
                m_bCacheSecondActiveGun = true;
                return ret;
            }

            set
            {
                m_bCacheSecondActiveGun = false;
                if (value == null)
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN2, null);
                }
                else
                {
                    SetObjParameter(C_ATTR_ACTIVE_GUN2, value.TxGun);
                }
            }
        }

        /// <summary>
        /// Gets the active servo gun of an operation.
        /// </summary>
        public override COlpUtilServoGun ActiveServoGun
        {
            get
            {
                COlpUtilServoGun oActiveGun = ActiveGun as COlpUtilServoGun;

                // If no specific gun is assigned to the operation, get the default servo gun.
                if (oActiveGun == null)
                {
                    oActiveGun = Robot.ServoGun;
                }
                return oActiveGun;
            }
        }

        /// <summary>
        /// Gets the second active servo gun of an operation.
        /// </summary>
        public override COlpUtilServoGun SecondActiveServoGun
        {
            get
            {
                return SecondActiveGun as COlpUtilServoGun;
            }
        }

        /// <summary>
        /// Gets the gun type of the gun that is assigned to an operation.
        /// </summary>
        public override EnumOlpUtilGunType ActiveGunType
        {
            get
            {
                return Robot.GetGunType(ActiveGun);
            }
        }

        /// <summary>
        /// Gets the gun type of the second gun that is assigned to an operation.
        /// </summary>
        public override EnumOlpUtilGunType SecondActiveGunType
        {
            get
            {
                return Robot.GetGunType(SecondActiveGun);
            }
        }

        /// <summary>
        /// Indicates whether the gun that is assigned to an operation is a servo gun.
        /// </summary>
        public override bool IsActiveGunAServoGun
        {
            get
            {
                if (ActiveGunType == EnumOlpUtilGunType.SERVO_GUN)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the second gun that is assigned to an operation is a servo gun.
        /// </summary>
        public override bool IsSecondActiveGunAServoGun
        {
            get
            {
                if (SecondActiveGunType == EnumOlpUtilGunType.SERVO_GUN)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the number of guns that are assigned to an operation.
        /// </summary>
        public override int NumberOfActiveGuns
        {
            get
            {
                int ret = 0;
                if (ActiveGun != null)
                {
                    ret++;
                }
                if (SecondActiveGun != null)
                {
                    ret++;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the number of servo guns that are assigned to an operation.
        /// </summary>
        public override int NumberOfActiveServoGuns
        {
            get
            {
                int ret = 0;
                if (ActiveGun != null && ActiveGun.Type == EnumOlpUtilGunType.SERVO_GUN)
                {
                    ret++;
                }
                if (SecondActiveGun != null && SecondActiveGun.Type == EnumOlpUtilGunType.SERVO_GUN)
                {
                    ret++;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the active gripper of an operation.
        /// </summary>
        public override TxGripper ActiveGripper
        {
            get
            {
                TxGripper gripper = null;
                TxGenericRoboticOperation op = m_txObject as TxGenericRoboticOperation;
                ITxContinuousOperation citem = m_txObject as ITxContinuousOperation;
                if (op != null && op.Tool as TxGripper != null)
                {
                    gripper = op.Tool as TxGripper;
                }
                else if (citem != null && citem.Tool as TxGripper != null)
                {
                    gripper = citem.Tool as TxGripper;
                }
                if (gripper == null)
                {
                    gripper = Robot.MountedGripper;
                }
                return gripper;
            }
        }

        /// <summary>
        /// Gets the work tool of the operation.
        /// If no work tool exists, gets the mounted workpiece frame.
        /// </summary>
        public override COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
        {
            get
            {
                TxRobotWorkTool workTool = WorkTool;
                if (workTool != null)
                {
                    return new COlpUtilWorkToolOrFrame(Robot, workTool);
                }
                TxFrame frame = MountedWorkpieceFrame;
                if (frame != null)
                {
                    return new COlpUtilWorkToolOrFrame(Robot, frame);
                }
                return null;
            }

            set
            {
                if (value == null)
                {
                    WorkTool = null;
                    MountedWorkpieceFrame = null;
                }
                else
                {
                    WorkTool = value.WorkTool;
                    MountedWorkpieceFrame = value.Frame;
                }
            }
        }

        /// <summary>
        /// Gets or sets the work tool of the operation.
        /// </summary>
        public override TxRobotWorkTool WorkTool
        {
            get
            {
                return m_roboticParametersHandler.GetWorkTool(TxOperationAsRobotic, Robot);
            }
            set
            {
                m_roboticParametersHandler.SetWorkTool(TxOperationAsRobotic, value);
            }
        }

        /// <summary>
        /// Gets the work tool of the operation.
        /// If no work tool exists, gets the RRS tool frame.
        /// </summary>
        public override COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
        {
            get
            {
                TxRobotWorkTool workTool = WorkTool;
                if (workTool != null)
                {
                    return new COlpUtilWorkToolOrFrame(Robot, workTool);
                }
                TxFrame frame = RrsToolFrame;
                if (frame != null)
                {
                    return new COlpUtilWorkToolOrFrame(Robot, frame);
                }
                return null;
            }

            set
            {
                if (value == null)
                {
                    WorkTool = null;
                    RrsToolFrame = null;
                }
                else
                {
                    WorkTool = value.WorkTool;
                    RrsToolFrame = value.Frame;
                }
            }
        }

        /// <summary>
        /// Gets the operation process.
        /// </summary>
        public override EnumOlpUtilProcess Process
        {
            get
            {
                if (IsSeam)
                {
                    ITxPlanningObject planning = ((TxSeamMfgFeature)
                        ((m_txObject as TxRoboticSeamOperation).SeamMfgFeature as TxSeamMfgFeature)).PlanningRepresentation;
                    string sMfgType = planning.PlanningType;
                    if (planning is TxPlanningContinuousMfgFeature)
                    {
                        string processType = ((TxPlanningContinuousMfgFeature)planning).ProcessType;
                        if (processType != null && processType != string.Empty)
                        {
                            sMfgType = processType;
                        }
                    }
                    EnumOlpUtilProcess ret = COlpUtilMisc.GetProcessByMfgProcessType(sMfgType);
                    if (ret != EnumOlpUtilProcess.UNDEFINED)
                    {
                        return ret;
                    }
                    else
                    {
                        if (DummyProcess != EnumOlpUtilProcess.UNDEFINED)
                        {
                            return DummyProcess;
                        }
                        else
                        {
                            return Robot.DefaultContinuousProcess;
                        }
                    }
                }
                else if (IsContinuous)
                {
                    COlpUtilLocation firstSeamLoc = LocationList.GetFirstSeamLocation();
                    if (firstSeamLoc != null)
                    {
                        return firstSeamLoc.Process;
                    }
                    else
                    {
                        return Robot.DefaultContinuousProcess;
                    }
                }
                else if (IsWeld)
                {
                    COlpUtilLocation firstLoc = LocationList.GetFirstWeldLocation();
                    if (firstLoc != null)
                    {
                        return firstLoc.Process;
                    }
                    else
                    {
                        return EnumOlpUtilProcess.SPOT;
                    }
                }
                else if (IsHandling)
                {
                    return EnumOlpUtilProcess.HANDLING;
                }
                else
                {
                    return EnumOlpUtilProcess.UNDEFINED;
                }
            }
        }

        internal EnumOlpUtilProcess DummyProcess
        {
            get
            {
                return (EnumOlpUtilProcess)GetIntParameter(C_ATTR_DUMMY_PROCESS);
            }
            set
            {
                SetIntParameter(C_ATTR_DUMMY_PROCESS, (int)value);
            }
        }

        /// <summary>
        /// Gets or sets the parent waypoint location.
        /// </summary>
        internal COlpUtilLocation EntryWayPoint
        {
            get
            {
                ITxRoboticLocationOperation waypointLoc = GetObjParameter(C_ATTR_PARENT_WAYPOINT) as ITxRoboticLocationOperation;
                if (waypointLoc == null)
                {
                    return null;
                }
                COlpUtilLocation ret = new COlpUtilLocation(waypointLoc, m_app);
                Robot.WrapLocation(ref ret);
                return ret;
            }
            set
            {
                if (value == null)
                {
                    SetObjParameter(C_ATTR_PARENT_WAYPOINT, null);
                }
                else
                {
                    SetObjParameter(C_ATTR_PARENT_WAYPOINT, value.TxLocation);
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent waypoint for the exit location.
        /// </summary>
        internal COlpUtilLocation ExitWayPoint
        {
            get
            {
                return EntryWayPoint;
            }
            set
            {
                EntryWayPoint = value;
            }
        }

        /// <summary>
        /// Gets the robot that handles the part in a synchronized multi-robot.
        /// </summary>
        internal COlpUtilRobot PartHolderRobot
        {
            get
            {
                if (!m_bPartHolderRobotComputed)
                {
                    // Find the robot to which the current robot is teachde
                    TxFrame currPartHolderTool = TeachedReferenceFrame;
                    if (currPartHolderTool != null && Robot != null && Robot.ParentMultiRobotSystem != null)
                    {
                        foreach (COlpUtilRobot currRobot in Robot.ParentMultiRobotSystem.Robots)
                        {
                            if (!this.Equals(Robot) && currPartHolderTool == currRobot.Toolframe)
                            {
                                m_partHolderRobot = currRobot;
                                break;
                            }
                        }
                    }
                    m_bPartHolderRobotComputed = true;
                }
                return m_partHolderRobot;
            }
        }


        /// <summary>
        /// Gets the first seam opration of this operation if it's continuous, otherwise, returns null.
        /// </summary>
        internal COlpUtilRoboticOperation FirstSeamOperation
        {
            get
            {
                if (!IsContinuous)
                {
                    return null;
                }

                TxObjectList totDescendants = TxOperationAsOrderedCompound.GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticOperation)));
                foreach (ITxRoboticOperation currDescendant in totDescendants)
                {
                    TxRoboticSeamOperation seam = currDescendant as TxRoboticSeamOperation;
                    if (seam != null)
                    {
                        return new COlpUtilRoboticOperation(seam, m_app);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the continuous operation that is the parent of the current seam operation.
        /// </summary>
        internal COlpUtilRoboticOperation ParentContinuousOperation
        {
            get
            {
                if (!IsSeam)
                {
                    return null;
                }
                ITxOrderedCompoundOperation parentOp = TxOperation.Collection as ITxOrderedCompoundOperation;
                if (parentOp == null)
                {
                    return null;
                }
                return new COlpUtilRoboticOperation(parentOp, m_app);
            }
        }

        /// <summary>
        /// Resets the cached list of locations that belong to an operation.
        /// </summary>
        internal void ResetLocationListCache()
        {
            m_lstCacheLocationList = null;
        }

        /// <summary>
        /// Updates the flag that specifies whether the operation is a mounted workpiece operation
        /// </summary>
        internal void UpdateMountedWorkpieceProperty()
        {
            foreach (COlpUtilLocation currLoc in LocationList)
            {
                if (currLoc.IsRtcp)
                {
                    TxOperationAsRobotic.IsMountedWorkpieceOperation = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves Circular Via SeamStartLocations before their corresponding seams.
        /// For a given SeamStartLocation, in the beginning a new ViaLocation is created before its
        /// corresponding seam, and the SeamStartLocation is moved after the corresponding seam.
        /// </summary>
        internal void MoveCircularViaSeamStartLocationBeforeSeams()
        {
            if (!(TxOperation is ITxContinuousOperation))
            {
                return;
            }

            foreach (COlpUtilLocation currLoc in LocationList)
            {
                if (currLoc.TxLocation is TxRoboticSeamLocationOperation)
                {
                    if (currLoc.IsSeamStart && currLoc.IsCircularVia)
                    {
                        COlpUtilLocation newVia = CreateAndAppendViaLocation(currLoc.Name, currLoc.AbsoluteLocation);
                        newVia.CopyPosition(currLoc);
                        newVia.CopyParameters(currLoc);
                        foreach (COlpUtilRoboticCommand currCommand in currLoc.RoboticCommands)
                        {
                            newVia.AppendCommand(currCommand);
                        }

                        COlpUtilRoboticOperation parentOp = currLoc.ParentOperation;
                        TxOperationAsOrderedCompound.MoveChildAfter(newVia.TxLocation, parentOp.TxOperation);
                        TxOperationAsOrderedCompound.MoveChildAfter(parentOp.TxOperation, newVia.TxLocation);

                        currLoc.TxLocation.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the robot with which the operation currently works.
        /// </summary>
        internal TxRobot GetOperatingTxRobot()
        {
            TxRobot txRobot = null;
            ITxRoboticOrderedCompoundOperation co = m_txObject as ITxRoboticOrderedCompoundOperation;
            if (co != null)
            {
                if (co.Robot == null)
                {
                    return null;
                }
                txRobot = co.Robot as TxRobot;
            }
            else
            {
                ITxContinuousOperation parent = m_txObject.Collection as ITxContinuousOperation;
                if (parent == null)
                {
                    m_app.ReportInternalError("No parent continuous operation was found for the seam operation \"" + m_txObject.Name + "\"");
                    return null;
                }
                if (parent.Robot == null)
                {
                    return null;
                }
                txRobot = parent.Robot as TxRobot;
            }
            return txRobot;
        }

        /// <summary>
        /// Gets the next seam opration after seamOperation if this operation is continuous, otherwise, returns null.
        /// </summary>
        internal COlpUtilRoboticOperation GetNextSeamOperation(COlpUtilRoboticOperation seamOperation)
        {
            if (!IsContinuous)
            {
                return null;
            }

            TxObjectList totDescendants = TxOperationAsOrderedCompound.GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticOperation)));
            bool bReturnNextSeam = false;
            foreach (ITxRoboticOperation currDescendant in totDescendants)
            {
                TxRoboticSeamOperation seam = currDescendant as TxRoboticSeamOperation;
                if (seam != null)
                {
                    if (seam == (ITxRoboticOperation)seamOperation.TxOperation)
                    {
                        bReturnNextSeam = true;
                        continue;
                    }
                    if (bReturnNextSeam)
                    {
                        return new COlpUtilRoboticOperation(seam, m_app);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the location with a given name, regardless of their cases.
        /// </summary>
        /// <param name="sLocName">
        /// The name of the location.
        /// </param>
        /// <returns>
        /// The location which its name is sLocName, regardless of their cases.
        /// </returns>
        internal COlpUtilLocation GetLocationByName(string sLocName)
        {
            if (m_app.RobotSystem.IsControllerLanguageCaseSensitive)
            {

                foreach (COlpUtilLocation currLoc in LocationList)
                {
                    if (currLoc.Name == sLocName)
                    {
                        return currLoc;
                    }
                }
            }
            else
            {
                foreach (COlpUtilLocation currLoc in LocationList)
                {
                    if (currLoc.Name.Equals(sLocName, StringComparison.OrdinalIgnoreCase))
                    {
                        return currLoc;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the cache of the identifies the active guns.
        /// </summary>
        internal override void ResetCacheActiveGuns()
        {
            m_bCacheActiveGun = m_bCacheSecondActiveGun = false;
        }

        /// <summary>
        /// Creates new seam mfg for a continuous operation.
        /// </summary>
        /// <param name="seamName">
        /// The name of the COlpUtilRoboticOperation to create.
        /// </param>
        /// <param name="process">
        /// The process of the seam.
        /// </param>
        /// <param name="oMasterPart">
        /// The root part of a compound product part.
        /// If not null it is attached to the new TxMfgGroup.
        /// </param>
        private TxSeamMfgFeature CreateSeamMfgFeature(string seamName, EnumOlpUtilProcess process, TxCompoundPart oMasterPart)
        {
            TxMfgRoot root = TxApplication.ActiveDocument.MfgRoot;
            return m_app.CreateSeamMfgFeature(root, seamName, process, this, oMasterPart);
        }
	}
}
