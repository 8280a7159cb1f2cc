#region Imported Type

using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

#endregion

namespace TxEuOlpUtil
{
	public class COlpUtilProcessParametersEditor
	{
		#region Constants

		public const string C_STR_PROCESS_PARAM = "Process";
		public const string C_STR_IS_WELD_PARAM = "IsWeld";

        public const string C_STR_ACTIVE_GUN_PARAM = "Active Gun";
        public const string C_STR_GUN_STATE_PARAM = "Gun State";
        public const string C_STR_GUN_STATE_OPEN = "Open";
        public const string C_STR_GUN_STATE_SEMIOPEN = "SemiOpen";
        public const string C_STR_GUN_STATE_CLOSE = "Close";
        public const string C_STR_GUN_STATE_NO_CHANGE = "No Change";
        public const string C_STR_GUN_WAIT_PARAM = "Gun Wait";
        public const string C_STR_GUN_WAIT_TRUE = "Wait";
        public const string C_STR_GUN_WAIT_FALSE = "No Wait";

		public const string C_STR_WELD_TIME_PARAM = "Weld Time";
		internal const string C_STR_WELD_TIME_UNIT = "s";
		internal const double C_DBL_WELD_TIME_MIN = 0;
		internal const double C_DBL_WELD_TIME_MAX = 9999.9;

		public const string C_STR_COOL_DOWN_TIME_PARAM = "Cool Down Time";
		internal const string C_STR_COOL_DOWN_TIME_UNIT = "s";
		internal const double C_DBL_COOL_DOWN_TIME_MIN = 0;
		internal const double C_DBL_COOL_DOWN_TIME_MAX = 9999.9;
        private const double C_DBL_SERVOGUN_VALUE_DEFAULT_MIN = -9999.9;
        private const double C_DBL_SERVOGUN_VALUE_DEFAULT_MAX = 9999.9;

        public const string C_STR_SERVOGUN_VALUE_PARAM = "Servo Value";
        internal const string C_STR_SERVOGUN_VALUE_PARAM_MULTI = "Servo Value {0}";
        internal const string C_STR_SERVOGUN_VALUE_UNIT_MM = "mm";
        internal const string C_STR_SERVOGUN_VALUE_UNIT_DEG = "deg";
        internal const int C_SERVOGUN_VALUE_PRECISION = 2;

        public const string C_STR_SERVOGUNDEPARTURE_VALUE_PARAM = "Servo Departure Value";
        internal const string C_STR_SERVOGUNDEPARTURE_VALUE_PARAM_MULTI = "Servo Departure Value {0}";
        internal const string C_STR_SERVOGUNDEPARTURE_VALUE_UNIT_MM = "mm";
        internal const string C_STR_SERVOGUNDEPARTURE_VALUE_UNIT_DEG = "deg";
        internal const int C_SERVOGUNDEPARTURE_VALUE_PRECISION = 2;

        public const string C_STR_GUN_POSITION_PARAM = "Gun Position";
		internal const string C_STR_GUN_POSITION_UNIT_MM = "mm";
		internal const string C_STR_GUN_POSITION_UNIT_DEG = "deg";
		internal const int C_GUN_POSITION_PRECISION = 2;
        private const double C_DBL_GUN_POSITION_DEFAULT_MIN = -9999.9;
        private const double C_DBL_GUN_POSITION_DEFAULT_MAX = 9999.9;

        internal const string C_STR_CUSTOMIZED_MOTION_PARAM = "Customized Motion";
        public const string C_STR_PROCESS_TYPE_PARAM = "Process Type";
        public const string C_STR_PROCESS_TYPE_NONE = "";
        private const string C_STR_CUSTOMIZED_MOTION_SEP = " ,";

        private const string C_STR_CUSTOMIZED_DEBUG_PARAM = "Customized Debug";
		protected const string C_STR_SHOW_LAYERS = "Show Layers";
		private const string C_STR_UPLOAD_CHECKER = "Upload Checker";	   
		private const string C_STR_UPLOAD_DEBUGGER = "Upload Debugger";
		private const string C_STR_UPLOADED_SOFT_FIELDS = "Uploaded Soft Fields";

		private const string C_STR_DEFAULT_DATA_DOWNLOAD_LAYER = "default";

        internal const string C_STR_TRIGGER_PARAM_FMT = "Trigger {0}";

		private const string C_STR_TEMPLATE_PARAM = "Template";
		internal const string C_STR_SEAM_OP_NAME = "SeamOpName";
		internal const string C_STR_SEAM_MFG_NAME = "SeamMfgName";
		private const string C_STR_SEAM_MFG_ID = "SeamMfgId";
		private const string C_STR_SEAM_OP_ID = "SeamOpId";
		private const string C_STR_OP_NAME = "OpName";
		private const string C_STR_OP_ID = "OpId";
		private const string C_STR_DURATION = "Duration";

		public const string C_STR_WELDPOINT_DELTA_X_PARAM = "WeldPointDeltaX";
		public const string C_STR_WELDPOINT_DELTA_Y_PARAM = "WeldPointDeltaY";
		public const string C_STR_WELDPOINT_DELTA_Z_PARAM = "WeldPointDeltaZ";

		private const string C_STR_WELDPOINT_X_PARAM = "WeldPointX";
		private const string C_STR_WELDPOINT_Y_PARAM = "WeldPointY";
		private const string C_STR_WELDPOINT_Z_PARAM = "WeldPointZ";
		internal const string C_STR_WELDPOINT_NAME = "WeldPointName";

        private const string C_STR_JOINT_THICKNESS_PARAM = "Joint Thickness";
        private const string C_STR_UNIT_MM = "mm";

        protected const string C_STR_TRIGGER_EDIT = "Edit...";
		private const string C_STR_CONTROLLER_VERSION = "Controller Version";
		private const string C_STR_RCS_VERSION = "RCS Version";

		private const string C_STR_BLANK_ROW = "             ";
		private const string C_STR_GUN_PROCESS_SPOT = "SPOT";


		private static readonly Regex C_REGEX_ACTIVEGUN_VALUE =
												new Regex(@"^(\d+)", RegexOptions.IgnoreCase);
        private static readonly Regex C_REGEX_ACTIVEGUN_CUSTOM_PROC_VALUE =
                                                new Regex(@"^(\d+)\s*(-.*)?\:\s*(\w+)$",
                                                    RegexOptions.IgnoreCase);


    	private static readonly Regex C_REGEX_TRIGGER_PARAM = new Regex(@"Trigger\s+(\d+)", RegexOptions.Compiled);
        #endregion 
        #region Members

        private TxOlpCommandLayerRepresentation m_eLayerRepresentation;

        protected COlpUtilOperationEditor m_app;
        protected IOlpUtilMotionParametrizableObjectWithCommands m_motionObj;

		#endregion

		#region Constructor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="app"></param>
        public COlpUtilProcessParametersEditor(COlpUtilOperationEditor app)
        {
            m_app = app;
        }

		#endregion

		#region Public properties
        ///<summary>
        ///Gets/sets the motion object.
        ///</summary>
        internal IOlpUtilMotionParametrizableObjectWithCommands MotionObj
        {
            set { m_motionObj = value; }
            get { return m_motionObj; }
        }
		/// <summary>
		/// Gets/sets the layer representation attribute
		/// </summary>
		public TxOlpCommandLayerRepresentation LayerRepresentation
		{
			get { return m_eLayerRepresentation; }
			set { m_eLayerRepresentation = value; }
		}

		#endregion

		#region Representation methods

        /// <summary>
        /// Returns the customized motion location representation
        /// </summary>
        /// <returns>The customized motion params</returns>
        public virtual string GetCustomizedMotionRepresentation()
        {
            //motion object is null
            if (MotionObj == null)
            {
                return C_STR_BLANK_ROW;
            }

            //motion not customized
            if (!MotionObj.IsCustomized)
            {
                return C_STR_BLANK_ROW;
            }

            //via 
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location != null &&
                location.IsCircularVia)
            {
                return C_STR_BLANK_ROW;
            }

            //customized motion
            string retVal = null;
            if (null != MotionObj.CustomizedProcessType)
            {
                if (null == location)
                {
                    return null;
                }

                string[] motionDescr = null;

                try
                {

                    if (m_app.RobotSystem.OlpMotionCommandServices != null)
                    {
                        motionDescr = m_app.RobotSystem.OlpMotionCommandServices.GetCommandRepresentation(
                           TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE, location.TxLocation);

                    }
                    else { motionDescr = null; }
                }
                catch { motionDescr = null; }
                if (motionDescr != null)
                {
                    retVal = "";
                    foreach (string desc in motionDescr)
                    {
                        retVal += C_STR_CUSTOMIZED_MOTION_SEP + desc;
                    }
                    retVal = retVal.Substring(C_STR_CUSTOMIZED_MOTION_SEP.Length);
                }
            }
            return retVal;
        }
		/// <summary>
		/// Returns the customized debug location representation
		/// </summary>
		/// <returns>The customized debug params</returns>
		public virtual string GetCustomizedDebugRepresentation()
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			//motion not customized
			if (!MotionObj.IsCustomized)
				return C_STR_BLANK_ROW;

			return m_app.GetString("PE_CLICK_TO_DEBUG");
		}
		/// <summary>
		/// Returns the process location representation
		/// </summary>
		/// <returns>The process params</returns>
		public virtual string GetProcessRepresentation()
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			//in this layer representation a via location returns null, so the cell will be empty.
			if ((LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE) &&
				MotionObj.IsVia)
				return null;

			return COlpUtilMisc.GetDescription(MotionObj.Process);
		}

        /// <summary>
        /// Returns the cool down time location representation
        /// </summary>
        /// <returns>The cool down time params</returns>
        public virtual string GetCoolDownTimeRepresentation()
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            //Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

            //no this parameter in the number location types
            if (MotionObj.IsVia || MotionObj.IsHandling || MotionObj.IsSeam) return C_STR_BLANK_ROW;

            //sw location.cool down
            if (-999999.270471 != MotionObj.SwCoolDownTime)
                return COlpUtilMisc.DoubleToString(MotionObj.SwCoolDownTime, COlpUtilConst.TimeDoublePrecision);

            //locations list doesn't need to show default weld time
            if (MotionObj is COlpUtilLocationList) return null;

            //default
            string strReturn = COlpUtilMisc.DoubleToString(MotionObj.DefSwCoolDownTime, COlpUtilConst.TimeDoublePrecision);
            if ((LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION) &&
                (LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION_STD))
                //don't add "(def)" in hme and simulation  
            //cell in simulation. 
                strReturn += " (def)";
            return strReturn;
        }

        /// <summary>
        /// Returns the active gun location representation
        /// </summary>
        /// <returns>The active gun params</returns>
        public virtual string GetActiveGunRepresentation()
        {
            return GetActiveGunRepresentation(COlpUtilConst.C_INVALID_INTEGER);
        }

        /// <summary>
        /// Returns the active gun location representation
        /// </summary>
        /// <param name="iActiveGun"> active gun number</param>
        /// <returns>The active gun params</returns>
        public virtual string GetActiveGunRepresentation(int iActiveGun)
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            COlpUtilGun activeGun = null;
            if (iActiveGun == 1 || iActiveGun == COlpUtilConst.C_INVALID_INTEGER)
            {
                activeGun = MotionObj.ActiveGun;
            }
            else if (iActiveGun == 2)
            {
                if (m_app.RobotSystem.Robot.NumberOfGuns < 2)
                {
                    return C_STR_BLANK_ROW;
                }
                activeGun = MotionObj.SecondActiveGun;
            }

            //no active-gun in the location
            if (activeGun == null || activeGun.Name == null)
                return null;
            COlpUtilCustomizedGunConfiguration gunConfiguraion = m_app.RobotSystem.Robot.CustomizedGunConfigData;
            StringCollection customizedProcesses = null;
            if (gunConfiguraion != null)
            {
                // Get the list of available customized gun processed (or spot-processes)
                customizedProcesses = gunConfiguraion.AvailableCustomizedGunProcesses;
            }

            // Calculate standard limits
            int iMaxGunNbr = m_app.RobotSystem.Robot.MaxGunNumber;
            int iMinGunNbr = 1;
            string sGunName = activeGun.Name;
            COlpUtilGun gun;

            // Check each of the standard guns
            for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
            {
                gun = m_app.RobotSystem.Robot.GetGunFromNumber(iGunNumber);
                if (gun != null && gun.Name == sGunName)
                {
                    if (LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE)
                    {
                        return iGunNumber.ToString();
                    }
                    else
                    {
                        if (customizedProcesses == null || customizedProcesses.Count == 0)
                        {
                            return iGunNumber + " - " + sGunName;
                        }
                        else
                        {
                            return iGunNumber + " - " + sGunName + " : " + C_STR_GUN_PROCESS_SPOT;
                        }
                    }
                }
            }

            // Check each of the customized guns
            if (customizedProcesses != null && customizedProcesses.Count > 0)
            {
                foreach (string gunProcess in customizedProcesses)
                {
                    // Calculate customized limits
                    iMaxGunNbr = gunConfiguraion.GetMaxGunNumber(gunProcess);
                    iMinGunNbr = gunConfiguraion.GetMinGunNumber(gunProcess);

                    // Check each of the guns
                    for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
                    {
                        gun = m_app.RobotSystem.Robot.GetGunFromNumberAndProcess(gunProcess, iGunNumber);
                        if (gun != null && gun.Name == sGunName)
                        {
                            if (LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE)
                            {
                                return iGunNumber.ToString();
                            }
                            else
                            {
                                return iGunNumber + " - " + sGunName + " : " + gunProcess;
                            }
                        }
                    }
                }
            }

            // Gun not found
            return C_STR_BLANK_ROW;
        }
        
		/// <summary>
		/// Returns the gun state location representation
		/// </summary>
		/// <returns>The gun state params</returns>
		public virtual string GetGunStateRepresentation()
		{
            return GetStandardGunStateRepresentation(COlpUtilConst.C_INVALID_INTEGER);
		}

        /// <summary>
        /// Returns the gun state location representation
        /// </summary>
        /// <param name="iActiveGun"> active gun number</param>
        /// <returns>The gun state params</returns>
        public virtual string GetGunStateRepresentation(int iActiveGun)
        {
            return GetStandardGunStateRepresentation(iActiveGun);
        }

		/// <summary>
		/// Returns the gun wait location representation
		/// </summary>
		/// <returns>The gun wait params</returns>
		public virtual string GetGunWaitRepresentation()
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			//Roboting operation
			if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

			//no this parameter in the number location types
			if (MotionObj.IsSeam || MotionObj.IsActiveGunAServoGun) return C_STR_BLANK_ROW;

			//sw location.waitvalue
            if (MotionObj.SwGunWait != EnumOlpUtilBool.UNDEFINED)
            {
                if (MotionObj.SwGunWait != EnumOlpUtilBool.TRUE)
                {
                    return C_STR_GUN_WAIT_FALSE;
                }
                else
                {
                    return C_STR_GUN_WAIT_TRUE;
                }
            }

			//default
			if ((LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION) ||
				(LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION_STD))
			{
                if (MotionObj.DefSwGunWait != EnumOlpUtilBool.TRUE)
                {
                    return C_STR_GUN_WAIT_FALSE;
                }
                else
                {
                    return C_STR_GUN_WAIT_TRUE;
                }
            }

            return C_STR_BLANK_ROW;
		}

        /// <summary>
        /// Returns the process type location representation
        /// </summary>
        /// <returns>The process type params</returns>
        public virtual string GetProcessTypeRepresentation()
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            //Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

            //no this parameter in the number location types
            COlpUtilLocation locationAsSeam = MotionObj as COlpUtilLocation;
            if (locationAsSeam != null && locationAsSeam.IsCircularVia) return C_STR_BLANK_ROW;

            //sw location.processtype
            string strReturn = MotionObj.CustomizedProcessType;

            // Should return an empty string if no customized process has been chosen.
            if (strReturn == null)
            {
                return C_STR_PROCESS_TYPE_NONE;
            }
            else
            {
                return strReturn;
            }
        }

        /// <summary>
        /// Returns the servo gun value location representation
        /// </summary>
        /// <returns>The servo gun value params</returns>
        public virtual string GetServoGunValueRepresentation()
        {
            return GetServoGunValueRepresentation(COlpUtilConst.C_INVALID_INTEGER);
        }

        /// <summary>
        /// Returns the servo gun value location representation
        /// </summary>
        /// <returns>The servo gun value params</returns>
        public virtual string GetServoGunValueRepresentation(int iGunNumber)
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            //Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

            //no this parameter in not a servo gun
            if (!MotionObj.IsActiveGunAServoGun) return C_STR_BLANK_ROW;

            //no this parameter in not a servo gun
            if (m_app.RobotSystem.Robot != null && iGunNumber != COlpUtilConst.C_INVALID_INTEGER
                && m_app.RobotSystem.Robot.NumberOfServoGunsConnected < 2) return C_STR_BLANK_ROW;

            //sw location.servo_value
            double dValue;
            COlpUtilServoGun servoGun;
            if (iGunNumber == 2)
            {
                dValue = m_motionObj.SecondServoGunValue;
                servoGun = m_motionObj.SecondActiveServoGun;
            }
            else
            {
                dValue = m_motionObj.ServoGunValue;
                servoGun = m_motionObj.ActiveServoGun;

            }

            if (servoGun == null) return C_STR_BLANK_ROW;

            TxJoint mainJoint = servoGun.MainJoint;
            if (mainJoint == null) return C_STR_BLANK_ROW;

            string strPrecision = COlpUtilConst.DistanceDoublePrecision;
            if (mainJoint.Type == TxJoint.TxJointType.txJointTypeRevolute)
            {
                strPrecision = COlpUtilConst.AngleDoublePrecision;
            }

            string strValue = COlpUtilMisc.DoubleToString(dValue, strPrecision);

            if ((strValue != null) &&
                (LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE))
            {
                //adding unit.
                if (mainJoint.Type == TxJoint.TxJointType.txJointTypeRevolute)
                {
                    strValue += " " + C_STR_SERVOGUN_VALUE_UNIT_DEG;
                }
                else
                {
                    strValue += " " + C_STR_SERVOGUN_VALUE_UNIT_MM;
                }
            }
            return strValue;
        }
        /// <summary>
        /// Returns the servo gun departure location representation
        /// </summary>
        /// <returns>The servo gun value params</returns>
        public virtual string GetServoGunDepartureValueRepresentation()
        {
            return GetServoGunDepartureValueRepresentation(COlpUtilConst.C_INVALID_INTEGER);
        }

        /// <summary>
        /// Returns the servo gun departure location representation
        /// </summary>
        /// <returns>The servo gun value params</returns>
        public virtual string GetServoGunDepartureValueRepresentation(int iGunNumber)
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            //Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

            //no this parameter in not a servo gun
            if (!MotionObj.IsActiveGunAServoGun) return C_STR_BLANK_ROW;

            //sw location.servo_value
            double dDepartureValue;
            dDepartureValue = iGunNumber == 2 ? MotionObj.SecondServoGunDepartureValue : MotionObj.ServoGunDepartureValue;
            if (-999999.270471 == dDepartureValue)
                return null;

            string strValue = COlpUtilMisc.DoubleToString(dDepartureValue, COlpUtilConst.DistanceDoublePrecision);
            return strValue;
        }

        /// <summary>
		/// Returns the gun position location representation
		/// </summary>
		/// <returns>The gun position params</returns>
		public virtual string GetGunPositionRepresentation()
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			//Roboting operation
			if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

			//In this layer representation, we need to check if the location has no gun,
			//or has a servo gun with no main joint defined.
			if (LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE)
			{
				//For next check we need the active gun type
				if (MotionObj.ActiveGunType != EnumOlpUtilGunType.PNEUMATIC_SERVO)
					return C_STR_BLANK_ROW;

				//If the gun type is servo gun, we needto check if a main joint has been
				//defined for its joint definition
				COlpUtilPneumaticServoGun gun = MotionObj.ActiveGun as COlpUtilPneumaticServoGun;
                if ((gun == null) || (gun.MainJoint == null))
					return C_STR_BLANK_ROW;
			}

			//sw location.gun_position
			return COlpUtilMisc.DoubleToString(MotionObj.SwGunPosition, COlpUtilConst.DistanceDoublePrecision);
		}


		/// <summary>
		/// Returns the weld time location representation
		/// </summary>
		/// <returns>The weld time params</returns>
		public virtual string GetWeldTimeRepresentation()
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			//Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

			//no this parameter in the number location types
			if (MotionObj.IsVia || MotionObj.IsHandling || MotionObj.IsSeam) return C_STR_BLANK_ROW;

			//sw location.weldtime
            if (-999999.270471 != MotionObj.SwWeldTime) return COlpUtilMisc.DoubleToString(MotionObj.SwWeldTime, COlpUtilConst.TimeDoublePrecision);

			//locations list doesn't need to show default weld time
            if (MotionObj is COlpUtilLocationList) return null;

			//default
            string strReturn = COlpUtilMisc.DoubleToString(MotionObj.DefSwWeldTime, COlpUtilConst.TimeDoublePrecision);
			if ((LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION) &&
                (LayerRepresentation != TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION_STD))
					//don't add "(def)" in hme and simulation  
				//cell in simulation. 
				strReturn += " (def)";
			return strReturn;
		}

		/// <summary>
		/// Returns the controller version representation
		/// </summary>
		/// <returns>The controller version params</returns>
		public virtual string GetControllerVersionRepresentation()
		{
			return m_app.RobotSystem.StringControllerVersion;
		}


		#endregion

		#region General edit methods by column headers

		/// <summary>
		/// </summary>
		/// <param name="dNewValue"></param>
		public virtual void CoolDownTimeValueChanged(double dNewValue)
		{
			//motion object is null
			if (MotionObj == null)
				return;

			//sw location.cool_down_time
            MotionObj.SwCoolDownTime = dNewValue;
		}

		/// <summary>
		/// </summary>
		/// <param name="sNewValue"></param>
		public virtual void ActiveGunValueChanged(string sNewValue)
		{
			ActiveGunValueChanged(COlpUtilConst.C_FIRST_GUN, sNewValue);
		}

        /// <summary>
        /// </summary>
        /// <param name="sNewValue"></param>
        public virtual void ActiveGunValueChanged(int iActiveGunNumber, string sNewValue)
        {
            //motion object is null
            if (MotionObj == null)
                return;

            int iGunNumber = 0;
            string sGunProcess = string.Empty;
            COlpUtilGun gun = null;
            if (sNewValue == null)
            {
                // we really just use this line to mark this location as needing reupload
                MotionObj.ActiveGun = MotionObj.ActiveGun;
                if (iActiveGunNumber == COlpUtilConst.C_FIRST_GUN)
                {
                    MotionObj.ActiveGun = null;
                }
                else
                {
                    MotionObj.SecondActiveGun = null;
                    if (MotionObj is COlpUtilRoboticOperation)
                    {
                        RefreshPathEditorLocationCells();
                    }
                }
                RefreshPathEditorLocationCells();
                return;
            }

            // First try to see if the control matches format: number - process : gun name
            Match match = C_REGEX_ACTIVEGUN_CUSTOM_PROC_VALUE.Match(sNewValue);
            if (match != null && match.Success)
            {
                iGunNumber = COlpUtilMisc.StringToInt(match.Groups[1].Value);
                sGunProcess = match.Groups[3].Value;
            }
            else
            {
                // Otherwise try to see if the control matches format: number - gun name
                match = C_REGEX_ACTIVEGUN_VALUE.Match(sNewValue);
                if (match != null && match.Success)
                {
                    iGunNumber = COlpUtilMisc.StringToInt(match.Groups[1].Value);
                }
            }

            // If corresponding gun number is not found, the loop through guns by name for a matching one
            if (iGunNumber == 0)
            {
                int iLastGunNbr = m_app.RobotSystem.Robot.MaxGunNumber;
                for (iGunNumber = 1; iGunNumber <= iLastGunNbr; iGunNumber++)
                {
                    gun = m_app.RobotSystem.Robot.GetGunFromNumber(iGunNumber);
                    if (gun != null && gun.Name == sNewValue)
                    {
                        break;
                    }
                }
                if (iGunNumber > iLastGunNbr)
                {
                    gun = null;
                }
            }
            else
            {
                if (sGunProcess == string.Empty)
                {
                    // Get gun without having to specify process
                    gun = m_app.RobotSystem.Robot.GetGunFromNumber(iGunNumber);
                }
                else
                {
                    // Get gun based on its number & name
                    gun = m_app.RobotSystem.Robot.GetGunFromNumberAndProcess(sGunProcess, iGunNumber);
                }
            }

            // If gun is found, we use it
            if (gun != null)
            {
                if (iActiveGunNumber == COlpUtilConst.C_FIRST_GUN)
                {
                    MotionObj.ActiveGun = gun;
                }
                else
                {
                    MotionObj.SecondActiveGun = gun;
                }
            }

 			// refresh toolfactory mode cells in path editor
            RefreshPathEditorLocationCells();
        }

        /// <summary>
        /// gun state changed
        /// </summary>
        /// <param name="sNewValue">new gun state </param>
        public virtual void GunStateValueChanged(string sNewValue)
        {
            StandardGunStateValueChanged(sNewValue);
        }

        /// <summary>
        /// gun state changed
        /// </summary>
        /// <param name="sNewValue">new gun state </param>
        /// <param name="iActiveGun"> active gun number</param>
        public virtual void GunStateValueChanged(string sNewValue, int iActiveGun)
        {
            StandardGunStateValueChanged(sNewValue, iActiveGun);
        }

		/// <summary>
		/// </summary>
		/// <param name="sNewValue"></param>
        public virtual void GunWaitValueChanged(string sNewValue)
        {
            //motion object is null
            if (MotionObj == null)
                return;

            //sw gun wait
            switch (sNewValue)
            {
                case C_STR_GUN_WAIT_TRUE:
                    MotionObj.SwGunWait = EnumOlpUtilBool.TRUE;
                    break;
                case C_STR_GUN_WAIT_FALSE:
                    MotionObj.SwGunWait = EnumOlpUtilBool.FALSE;
                    break;
                case null:
                    MotionObj.RemoveSwGunWait();
                    break;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="sNewValue"></param>
        public virtual void ProcessTypeValueChanged(string sNewValue)
        {
            //motion object is null
            if (MotionObj == null)
                return;

            // Modified to handle the special value : C_STR_PROCESS_TYPE_NONE
            if (sNewValue == C_STR_PROCESS_TYPE_NONE)
            {
                sNewValue = null;
            }

            //sw location.process_type
            // First clear old process type parameters
            COlpUtilLocationList locations = null;
            if (MotionObj is COlpUtilLocation)
            {
                locations = new COlpUtilLocationList(m_app);
                locations.Add(MotionObj as COlpUtilLocation, false);
            }
            else if (MotionObj is COlpUtilLocationList)
            {
                locations = MotionObj as COlpUtilLocationList;
            }
            if (m_app.RobotSystem.OlpMotionCommandServices != null && locations != null)
            {
                foreach (COlpUtilLocation location in locations)
                {
                    string strProcessType = location.CustomizedProcessType;
                    if (strProcessType != null)
                    {

                        m_app.RobotSystem.OlpMotionCommandServices.ClearProcessTypeParameters(location.TxLocation, strProcessType);
                    }
                }
            }

            MotionObj.CustomizedProcessType = sNewValue;

            if (m_app.RobotSystem.OlpMotionCommandServices != null && locations != null)
            {
                foreach (COlpUtilLocation location in locations)
                {
                    m_app.RobotSystem.OlpMotionCommandServices.ForceRoboticParamValues(location.TxLocation);
                }
            }
         }

		/// <summary>
		/// </summary>
		/// <param name="dNewValue"></param>
		public virtual void WeldTimeValueChanged(double dNewValue)
		{
			//motion object is null
			if (MotionObj == null)
				return;

			//sw location.weldtime
			MotionObj.SwWeldTime = dNewValue;	
		}

        /// <summary>
        /// </summary>
        /// <param name="iGunNumber"></param>
        /// <param name="dNewValue"></param>
        public virtual void ServoGunValueChanged(int iGunNumber, double dNewValue)
        {
            //motion object is null
            if (MotionObj == null)
                return;

            // Set the mouse cursor to a busy state (it will call jump map refresh)
            m_app.SetBusyCursor();

            //sw location.servo_value
            if (iGunNumber == 2)
            {
                MotionObj.SecondServoGunValue = dNewValue;
            }
            else
            {
                MotionObj.ServoGunValue = dNewValue;
            }

            // Check jump map
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if ((location != null) && m_app.JumpToLocChecked)
            {
                m_app.JumpToLocEngine.Jump(location);
            }

            // Restore default mouse cursor state
            m_app.RestoreCursor();
        }

        /// <summary>
        /// </summary>
        /// <param name="iGunNumber"></param>
        /// <param name="dNewValue"></param>
        public virtual void ServoGunDepartureValueChanged(int iGunNumber, double dNewValue)
        {
            //motion object is null
            if (MotionObj == null)
                return;

            // Set the mouse cursor to a busy state (it will call jump map refresh)
            m_app.SetBusyCursor();

            //sw location.servo_value
            if (iGunNumber == 2)
            {
                MotionObj.SecondServoGunDepartureValue = dNewValue;
            }
            else
            {
                MotionObj.ServoGunDepartureValue = dNewValue;
            }

            // Check jump map
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if ((location != null) && m_app.JumpToLocChecked)
            {
                m_app.JumpToLocEngine.Jump(location);
            }

            // Restore default mouse cursor state
            m_app.RestoreCursor();
        }

        /// <summary>
        /// </summary>
        /// <param name="dNewValue"></param>
        public virtual void GunPositionValueChanged(double dNewValue)
		{
			//motion object is null
			if (MotionObj == null)
				return;

			//sw location.gun_position
			MotionObj.SwGunPosition = dNewValue;
		}




		/// <summary>
		/// To edit or display some complex object/stuff,	for example:
		///  a  complex street-a-like editor dialog.
		///  If some complex editor does not propduce the editing value simulatnounsly but after the	end of editing,
		///  it should do it manually(and return null in this case).
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <returns>a new edited value, or null</returns>
		public virtual string EditComplex(string columnHeader)
        {
			COlpUtilLocation location = null;
			try
			{
				switch (columnHeader)
				{
					case C_STR_CUSTOMIZED_MOTION_PARAM:
						if (MotionObj.IsCustomized && m_app.RobotSystem.OlpMotionCommandServices != null)
						{
							location = MotionObj as COlpUtilLocation;
							COlpUtilLocationList locations = MotionObj as COlpUtilLocationList;
							if (location != null)
							{
								m_app.RobotSystem.OlpMotionCommandServices.OpenMotionDialog(location.TxLocation);
							}
							else if (locations != null)
							{
								List<ITxRoboticOperation> TxLocations = new List<ITxRoboticOperation>();
								foreach (COlpUtilLocation l in locations)
									TxLocations.Add(l.TxLocation);

								m_app.RobotSystem.OlpMotionCommandServices.OpenMotionDialog(TxLocations);
							}
						}
						break;

					case C_STR_CUSTOMIZED_DEBUG_PARAM:
						location = MotionObj as COlpUtilLocation;
						if (location != null && location.IsCustomized)
						{
                            DisplayCustomizedLayers(location);
						}
						break;
				}
			}
			catch (TxOlpXMLException e)
			{
				string errorMsg = e.Message + "\n";
				if (e.XMLSource.Equals(""))
				{
					if (!e.PathInfo.Equals(""))
					{
						errorMsg += "PathInfo: " + e.PathInfo + "\n" + e.GetType().ToString();
						m_app.ReportError("XML_FILE_PATH_NOT_FOUND", errorMsg);
					}
				}
				else
				{
					errorMsg += "XML Source: " + e.XMLSource + "\n" + e.GetType().ToString();
					m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", errorMsg);
				}
			}
			return null;
        }

		/// <summary>
		/// Returns combo items for the specified column. 
		/// If the column does not contain combo, return null.
		/// If the combo has no items, e.g. it behaves like 'complex' editor,
		/// return an empty array.
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <returns>A list of combo items</returns>
		public virtual string[] GetComplexComboItems(string columnHeader)
        {
            //motion object is null
            if (MotionObj == null) 
				return null;

            int iComplexIndex = COlpUtilConst.C_INVALID_INTEGER;
            // If this is a multi-valued parameter : the value (if valid) is extracted
            string sParamName = columnHeader;
            Match match = COlpUtilConst.C_REGEX_MULTI_VALUE_PARAM.Match(columnHeader);
            if (match != null && match.Success)
            {
                sParamName = match.Groups[1].Value;
                iComplexIndex = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            }

            StringCollection scValues = new StringCollection();

            try
            {
				// Check on which type of parameter is it
				// Make sure the name contains no blanks at the beginning or end
				switch (sParamName.Trim())
				{
					case C_STR_ACTIVE_GUN_PARAM:
						{
							if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                            {
                                iComplexIndex = COlpUtilConst.C_FIRST_GUN;
                            }
                            // Look for single gun
                            if (iComplexIndex != COlpUtilConst.C_FIRST_GUN || MotionObj.WorkTool == null)
                            {
                                COlpUtilCustomizedGunConfiguration gunConfiguraion = m_app.RobotSystem.Robot.CustomizedGunConfigData;
                                StringCollection customizedProcesses = null;
                                if (gunConfiguraion != null)
                                {
                                    customizedProcesses = gunConfiguraion.AvailableCustomizedGunProcesses;
                                }

                                // Calculate standard limits
                                int iMaxGunNbr = m_app.RobotSystem.Robot.MaxGunNumber;
                                int iMinGunNbr = 1;
                                COlpUtilGun gun;
                                if (iComplexIndex == COlpUtilConst.C_FIRST_GUN)
                                {
                                    // Check each of the standard guns
                                    for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
                                    {
                                        gun = m_app.RobotSystem.Robot.GetGunFromNumber(iGunNumber);
                                        if (gun != null)
                                        {
                                            if (customizedProcesses == null || customizedProcesses.Count == 0)
                                            {
                                                scValues.Add(iGunNumber + " - " + gun.Name);
                                            }
                                            else
                                            {
                                                scValues.Add(iGunNumber + " - " + gun.Name + " : " + C_STR_GUN_PROCESS_SPOT);
                                            }
                                        }
                                    }
                                    if (customizedProcesses != null)
                                    {
                                        // Check each of the customized guns
                                        foreach (string gunProcess in customizedProcesses)
                                        {
                                            // Calculate customized limits
                                            iMinGunNbr = gunConfiguraion.GetMinGunNumber(gunProcess);
                                            iMaxGunNbr = gunConfiguraion.GetMaxGunNumber(gunProcess);

                                            // Check each of the guns
                                            for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
                                            {
                                                gun = m_app.RobotSystem.Robot.GetGunFromNumberAndProcess(gunProcess, iGunNumber);
                                                if (gun != null)
                                                {
                                                    scValues.Add(iGunNumber + " - " + gun.Name + " : " + gunProcess);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (iComplexIndex == COlpUtilConst.C_SECOND_GUN)
                                {
                                    // Initalizes the first gun
                                    Tecnomatix.Engineering.ITxGun txFirstGun = null;
                                    COlpUtilRoboticOperation roboticOperation = MotionObj as COlpUtilRoboticOperation;
                                    if (roboticOperation != null)
                                    {
                                        txFirstGun = roboticOperation.ActiveGun.TxGun as Tecnomatix.Engineering.ITxGun;
                                    }
                                    // Check each of the standard guns
                                    for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
                                    {
                                        gun = m_app.RobotSystem.Robot.GetGunFromNumber(iGunNumber);
                                        if ((gun != null) && (txFirstGun != gun.TxGun))
                                        {
                                            if (customizedProcesses == null || customizedProcesses.Count == 0)
                                            {
                                                scValues.Add(iGunNumber + " - " + gun.Name);
                                            }
                                            else
                                            {
                                                scValues.Add(iGunNumber + " - " + gun.Name + " : " + C_STR_GUN_PROCESS_SPOT);
                                            }
                                        }
                                    }
                                    if (customizedProcesses != null)
                                    {
                                        // Check each of the customized guns
                                        foreach (string gunProcess in customizedProcesses)
                                        {
                                            // Calculate customized limits
                                            iMinGunNbr = gunConfiguraion.GetMinGunNumber(gunProcess);
                                            iMaxGunNbr = gunConfiguraion.GetMaxGunNumber(gunProcess);

                                            // Check each of the guns
                                            for (int iGunNumber = iMinGunNbr; iGunNumber <= iMaxGunNbr; iGunNumber++)
                                            {
                                                gun = m_app.RobotSystem.Robot.GetGunFromNumberAndProcess(gunProcess, iGunNumber);
                                                if ((gun != null) && (txFirstGun != gun.TxGun))
                                                {
                                                    scValues.Add(iGunNumber + " - " + gun.Name + " : " + gunProcess);
                                                }
                                            }
                                        }
                                    }
                                }
                                if (scValues.Count > 0 &&
                                    !(iComplexIndex != COlpUtilConst.C_SECOND_GUN &&
                                      MotionObj.NumberOfActiveGuns == COlpUtilConst.C_TWO_GUNS &&
                                      MotionObj.SecondActiveGun != null))
                                {
                                    scValues.Insert(0, string.Empty);
                                }
                            }
                        }
						break;

					case C_STR_COOL_DOWN_TIME_PARAM:return null;

					case C_STR_GUN_STATE_PARAM:
						return GetStandardGunStateComboItems();

					case C_STR_GUN_WAIT_PARAM:
                        if (MotionObj is COlpUtilRoboticOperation)
                        {
                            return null;
                        }
                        else
                        {
                            return new string[] { C_STR_GUN_WAIT_TRUE, C_STR_GUN_WAIT_FALSE };
                        }

					case C_STR_PROCESS_TYPE_PARAM:
						return MotionObj.AvailableCustomizedProcessTypes;

					case C_STR_CUSTOMIZED_DEBUG_PARAM:
						return GetCustomizedDebugComplexComboItems(MotionObj);

                    case C_STR_TEMPLATE_PARAM:
                        return GetTemplateComplexComboItems(MotionObj);

					default:
						match = C_REGEX_TRIGGER_PARAM.Match(columnHeader);
						if (match != null && match.Success)
							return GetTriggerComplexComboItems(COlpUtilMisc.StringToInt(match.Groups[1].Value));
						else
							return null;
				}
            }
			catch (TxOlpXMLException e)
			{
				string errorMsg = e.Message + "\n";
				if (e.XMLSource.Equals(""))
				{
					if (!e.PathInfo.Equals(""))
					{
						errorMsg += "PathInfo: " + e.PathInfo + "\n" + e.GetType().ToString();
						m_app.ReportError("XML_FILE_PATH_NOT_FOUND", errorMsg);
					}
				}
				else
				{
					errorMsg += "XML Source: " + e.XMLSource + "\n" + e.GetType().ToString();
					m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", errorMsg);
				}
			}
			catch
			{
			}
            if (scValues.Count > 0)
            {
                string[] saValues = new string[scValues.Count];
                scValues.CopyTo(saValues, 0);
                return saValues;
            }
            return null;
        }

		/// <summary>
		/// Returns the min range for the column.
		/// For the columns with no min range, should be 'COlpUtilConst.C_INVALID_DOUBLE'
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <returns>the min range for the column</returns>
		public virtual double GetComplexMinRange(string columnHeader)
        {
            int iComplexIndex = COlpUtilConst.C_INVALID_INTEGER;
            // If this is a multi-valued parameter : the value (if valid) is extracted
            string sParamName = columnHeader;
            Match match = COlpUtilConst.C_REGEX_MULTI_VALUE_PARAM.Match(columnHeader);
            if (match != null && match.Success)
            {
                sParamName = match.Groups[1].Value;
                iComplexIndex = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            }

            // Make sure the name contains no blanks at the beginning or end
            switch (sParamName.Trim())
			{
				case C_STR_WELD_TIME_PARAM: return C_DBL_WELD_TIME_MIN;

				case C_STR_COOL_DOWN_TIME_PARAM: return C_DBL_COOL_DOWN_TIME_MIN;

				case C_STR_SERVOGUN_VALUE_PARAM:
				case C_STR_SERVOGUNDEPARTURE_VALUE_PARAM:
                    {
                        COlpUtilServoGun servoGun = null;
                        if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER || iComplexIndex == COlpUtilConst.C_FIRST_GUN)
                        {
                            servoGun = MotionObj.ActiveServoGun;
                        }
                        else
                        {
                            servoGun = MotionObj.SecondActiveServoGun;
                        }
                        if (servoGun == null || servoGun.MainJoint == null)
						    return C_DBL_SERVOGUN_VALUE_DEFAULT_MIN;
                        else
                            return servoGun.LowerSoftLimit;
                    }

				case C_STR_GUN_POSITION_PARAM:
					{
// special case checking for pneumatic servo gun with no navigation because you have a gun
// followed by a gun position location					

                        //For the next checks we need the gun definition
						COlpUtilPneumaticServoGun gun = MotionObj.ActiveGun as COlpUtilPneumaticServoGun;

                        // If the corresponding gun is not of servo type
                        if ((gun == null) || (gun.MainJoint == null))
							return C_DBL_SERVOGUN_VALUE_DEFAULT_MIN;
                        else
                            return gun.LowerSoftLimit;
					}
			}
			return COlpUtilConst.C_INVALID_DOUBLE;
		}

		/// <summary>
		/// Returns the max range for the column.
		/// For the columns with no max range, should be 'COlpUtilConst.C_INVALID_DOUBLE'
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <returns>The max range for the column</returns>
		public virtual double GetComplexMaxRange(string columnHeader)
        {
            int iComplexIndex = COlpUtilConst.C_INVALID_INTEGER;
            // If this is a multi-valued parameter : the value (if valid) is extracted
            string sParamName = columnHeader;
            Match match = COlpUtilConst.C_REGEX_MULTI_VALUE_PARAM.Match(columnHeader);
            if (match != null && match.Success)
            {
                sParamName = match.Groups[1].Value;
                iComplexIndex = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            }

            // Make sure the name contains no blanks at the beginning or end
            switch (sParamName.Trim())
			{
				case C_STR_WELD_TIME_PARAM: return C_DBL_WELD_TIME_MAX;

				case C_STR_COOL_DOWN_TIME_PARAM: return C_DBL_COOL_DOWN_TIME_MAX;

				case C_STR_SERVOGUN_VALUE_PARAM:
				case C_STR_SERVOGUNDEPARTURE_VALUE_PARAM:
                    {
                        COlpUtilServoGun servoGun = null;
                        if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER || iComplexIndex == COlpUtilConst.C_FIRST_GUN)
                        {
                            servoGun = MotionObj.ActiveServoGun;
                        }
                        else
                        {
                            servoGun = MotionObj.SecondActiveServoGun;
                        }
                        if (servoGun == null || servoGun.MainJoint == null)
                            return C_DBL_SERVOGUN_VALUE_DEFAULT_MAX;
                        else
                            return servoGun.UpperSoftLimit;

                    }

				case C_STR_GUN_POSITION_PARAM:
					{
// special case checking for pneumatic servo gun with no navigation because you have a gun
// followed by a gun position location					

                        //For the next checks we need the gun definition
                        COlpUtilPneumaticServoGun gun = MotionObj.ActiveGun as COlpUtilPneumaticServoGun;

						if ((gun == null) || (gun.MainJoint == null))
							return C_DBL_SERVOGUN_VALUE_DEFAULT_MAX;
                        else
                            return gun.UpperSoftLimit;
					}
			}
			return COlpUtilConst.C_INVALID_DOUBLE;
		}

		/// <summary>
		/// Returns the param value according to the column header
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <returns>The value</returns>
		public virtual string GetComplexRepresentation(string columnHeader)
		{
			//motion object is null
			if (MotionObj == null)
				return C_STR_BLANK_ROW;

			COlpUtilLocation location = MotionObj as COlpUtilLocation;

            int iComplexIndex = COlpUtilConst.C_INVALID_INTEGER;
            // If this is a multi-valued parameter : the value (if valid) is extracted
            string sParamName = columnHeader;

            Match match = COlpUtilConst.C_REGEX_MULTI_VALUE_PARAM.Match(columnHeader);
            if (match != null && match.Success)
            {
				sParamName = match.Groups[1].Value.Trim();
                iComplexIndex = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            }

            string sValue = null;
			try
			{
				// Make sure the name contains no blanks at the beginning or end
				switch (sParamName.Trim())
				{
					case C_STR_COOL_DOWN_TIME_PARAM:
						sValue = GetCoolDownTimeRepresentation();
						break;

					case C_STR_ACTIVE_GUN_PARAM:
                        if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                        {
                            sValue = GetActiveGunRepresentation();
                        }
                        else
                        {
                            sValue = GetActiveGunRepresentation(iComplexIndex);
                        }
						break;

					case C_STR_GUN_STATE_PARAM:
						if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                        {
                            sValue = GetGunStateRepresentation();
                        }
                        else
                        {
                            sValue = GetGunStateRepresentation(iComplexIndex);
                        }
						break;

					case C_STR_GUN_WAIT_PARAM:
						sValue = GetGunWaitRepresentation();
						break;

					case C_STR_IS_WELD_PARAM:
                        if (location != null)
                        {
                            sValue = location.IsWeld.ToString().ToUpperInvariant();
                        }
                        else
                        {
                            sValue = C_STR_BLANK_ROW;
                        }
						break;

					case C_STR_PROCESS_PARAM:
						sValue = GetProcessRepresentation();
						break;

					case C_STR_SERVOGUN_VALUE_PARAM:
                        if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                        {
                            sValue = GetServoGunValueRepresentation();
                        }
                        else
                        {
                            sValue = GetServoGunValueRepresentation(iComplexIndex);
                        }
						break;

					case C_STR_SERVOGUNDEPARTURE_VALUE_PARAM:
                        if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                        {
                            sValue = GetServoGunDepartureValueRepresentation();
                        }
                        else
                        {
                            sValue = GetServoGunDepartureValueRepresentation(iComplexIndex);
                        }
						break;
					case C_STR_GUN_POSITION_PARAM:
						sValue = GetGunPositionRepresentation();
						break;

					case C_STR_WELD_TIME_PARAM:
						sValue = GetWeldTimeRepresentation();
						break;

					case C_STR_CONTROLLER_VERSION:
						sValue = GetControllerVersionRepresentation();
						break;

                    case COlpUtilProcessParametersEditor.C_STR_RCS_VERSION:
                        sValue = GetRcsVersionRepresentation();
                        break;

					case C_STR_PROCESS_TYPE_PARAM:
						sValue = GetProcessTypeRepresentation();
						break;

					case C_STR_CUSTOMIZED_MOTION_PARAM:
						sValue = GetCustomizedMotionRepresentation();
						break;

					case C_STR_CUSTOMIZED_DEBUG_PARAM:
						sValue = GetCustomizedDebugRepresentation();
						break;

                    case C_STR_TEMPLATE_PARAM:
                        sValue = GetTemplateRepresentation();
                        break;

					case C_STR_SEAM_MFG_NAME:
						sValue = GetSeamMfgNameRepresentation();
						break;


					case C_STR_SEAM_OP_NAME:
						sValue = GetSeamOpNameRepresentation();
						break;

					case C_STR_SEAM_MFG_ID:
						sValue = GetSeamMfgIdRepresentation();
						break;

					case C_STR_SEAM_OP_ID:
						sValue = GetSeamOpIdRepresentation();
						break;

					case C_STR_OP_NAME:
						sValue = GetOpNameRepresentation();
						break;

					case C_STR_OP_ID:
						sValue = GetOpIdRepresentation();
						break;

					case C_STR_DURATION:
						sValue = GetDurationRepresentation();
						break;

					case C_STR_UPLOADED_SOFT_FIELDS:
						sValue = GetUploadedSoftFieldsRepresentation();
						break;



					case C_STR_WELDPOINT_X_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(
								COlpUtilMath.GetRelativeTransformation(location.ReframeForCoords.AbsoluteLocation,location.WeldPointAbsoluteLocation).Translation.X,
								COlpUtilConst.DistanceDoublePrecision);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_Y_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(
								COlpUtilMath.GetRelativeTransformation(location.ReframeForCoords.AbsoluteLocation,location.WeldPointAbsoluteLocation).Translation.Y,
								COlpUtilConst.DistanceDoublePrecision);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_Z_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(
								COlpUtilMath.GetRelativeTransformation(location.ReframeForCoords.AbsoluteLocation,location.WeldPointAbsoluteLocation).Translation.Z,
								COlpUtilConst.DistanceDoublePrecision);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_DELTA_X_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(location.WeldPointDelta.X);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_DELTA_Y_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(location.WeldPointDelta.Y);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_DELTA_Z_PARAM:
						if (location != null && location.IsWeld)
							sValue = COlpUtilMisc.DoubleToString(location.WeldPointDelta.Z);
						else
							sValue = C_STR_BLANK_ROW;
						break;

					case C_STR_WELDPOINT_NAME:
						if (location != null && location.IsWeld)
							sValue = location.WeldPointName;
						else
							sValue = C_STR_BLANK_ROW;
						break;

                    case C_STR_JOINT_THICKNESS_PARAM:
                        sValue = GetJointThicknessRepresentation();
                        break;

                    default:
						match = C_REGEX_TRIGGER_PARAM.Match(columnHeader);
						if (match != null && match.Success)
							sValue = GetTriggerRepresentation(COlpUtilMisc.StringToInt(match.Groups[1].Value));
						else
							return C_STR_BLANK_ROW;
						break;
				}
			}
			catch (TxOlpXMLException e)
			{
				string errorMsg = e.Message + "\n";
				if (e.XMLSource.Equals(""))
				{
					if (!e.PathInfo.Equals(""))
					{
						errorMsg += "PathInfo: " + e.PathInfo + "\n" + e.GetType().ToString();
						m_app.ReportError("XML_FILE_PATH_NOT_FOUND", errorMsg);
					}
				}
				else
				{
					errorMsg += "XML Source: " + e.XMLSource + "\n" + e.GetType().ToString();
					m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", errorMsg);
				}
				sValue = C_STR_BLANK_ROW;
			}
			catch
			{
				sValue = C_STR_BLANK_ROW;
			}
			return sValue;
		}

		/// <summary>
		/// </summary>
		/// <param name="columnHeader">The column header</param>
		/// <param name="sNewValue">The new value</param>
		/// <returns>True if the value changed, false otherwise</returns>
		public virtual bool OnComplexValueChanged(string columnHeader, string sNewValue)
		{
            int iComplexIndex = COlpUtilConst.C_INVALID_INTEGER;
            // If this is a multi-valued parameter : the value (if valid) is extracted
            string sParamName = columnHeader;
            COlpUtilLocation location = MotionObj as COlpUtilLocation;

            Match match = COlpUtilConst.C_REGEX_MULTI_VALUE_PARAM.Match(columnHeader);
            if (match != null && match.Success)
            {
                sParamName = match.Groups[1].Value;
                iComplexIndex = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            }
            try
			{
				// Make sure the name contains no blanks at the beginning or end
				switch (sParamName.Trim())
				{
					case C_STR_COOL_DOWN_TIME_PARAM:
						{
							CoolDownTimeValueChanged(COlpUtilMisc.StringToDouble(sNewValue));
							return true;
						}

					case C_STR_ACTIVE_GUN_PARAM:
						{
                            if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                            {
                                iComplexIndex = COlpUtilConst.C_FIRST_GUN;
                            }
                            ActiveGunValueChanged(iComplexIndex, sNewValue);
						}
						return true;

					case C_STR_GUN_STATE_PARAM:
						if (iComplexIndex == COlpUtilConst.C_INVALID_INTEGER)
                        {
                            GunStateValueChanged(sNewValue);
                        }
						else
						{
                            GunStateValueChanged(sNewValue, iComplexIndex);
                        }
                        return true;

					case C_STR_GUN_WAIT_PARAM:
						{
							GunWaitValueChanged(sNewValue);
						}
						return true;

					case C_STR_IS_WELD_PARAM:
						{
                            if (m_motionObj is COlpUtilLocation)
                            {
            				    (m_motionObj as COlpUtilLocation).IsDummyWeld = (sNewValue.ToUpperInvariant() == "TRUE" ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.FALSE);
                            }
						}
						return true;

					case C_STR_SERVOGUN_VALUE_PARAM:
                        ServoGunValueChanged(iComplexIndex, COlpUtilMisc.StringToDouble(sNewValue));
						return true;

					case C_STR_SERVOGUNDEPARTURE_VALUE_PARAM:
                        ServoGunDepartureValueChanged(iComplexIndex, COlpUtilMisc.StringToDouble(sNewValue));
						return true;

					case C_STR_GUN_POSITION_PARAM:
						GunPositionValueChanged(COlpUtilMisc.StringToDouble(sNewValue));
						return true;

					case C_STR_WELD_TIME_PARAM:
						WeldTimeValueChanged(COlpUtilMisc.StringToDouble(sNewValue));
						return true;

					case C_STR_PROCESS_TYPE_PARAM:
						ProcessTypeValueChanged(sNewValue);
						return true;

					case C_STR_CUSTOMIZED_DEBUG_PARAM:
						CustomizedDebugValueChanged(sNewValue);
						return true;

                    case C_STR_TEMPLATE_PARAM:
                        TemplateValueChanged(sNewValue);
                        return true;

					case C_STR_WELDPOINT_DELTA_X_PARAM:
						if (location != null && sNewValue != null)
						{
							TxVector txNewVector = location.WeldPointDelta;
							txNewVector.X = COlpUtilMisc.StringToDouble(sNewValue);
							location.WeldPointDelta = txNewVector;
						}
						return true;

					case C_STR_WELDPOINT_DELTA_Y_PARAM:
						if (location != null && sNewValue != null)
						{
							TxVector txNewVector = location.WeldPointDelta;
							txNewVector.Y = COlpUtilMisc.StringToDouble(sNewValue);
							location.WeldPointDelta = txNewVector;
						}
						return true;

					case C_STR_WELDPOINT_DELTA_Z_PARAM:
						if (location != null && sNewValue != null)
						{
							TxVector txNewVector = location.WeldPointDelta;
							txNewVector.Z = COlpUtilMisc.StringToDouble(sNewValue);
							location.WeldPointDelta = txNewVector;
						}
						return true;

					default:
						match = C_REGEX_TRIGGER_PARAM.Match(columnHeader);
						if (match != null && match.Success)
						{
							TriggerValueChanged(COlpUtilMisc.StringToInt(match.Groups[1].Value), sNewValue);
							return true;
						}
						return false;
				}
			}
			catch (TxOlpXMLException e)
			{
				string errorMsg = e.Message + "\n";
				if (e.XMLSource.Equals(""))
				{
					if (!e.PathInfo.Equals(""))
					{
						errorMsg += "PathInfo: " + e.PathInfo + "\n" + e.GetType().ToString();
						m_app.ReportError("XML_FILE_PATH_NOT_FOUND", errorMsg);
					}
				}
				else
				{
					errorMsg += "XML Source: " + e.XMLSource + "\n" + e.GetType().ToString();
					m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", errorMsg);
				}
			}
			catch
			{
			}
			return false;
		}
		#endregion

		#region Private/Protected methods

		/// <summary>
		/// Gets the customized motion complex combo items
		/// </summary>
		/// <param name="motionObj">The motion lo</param>
		/// <returns>The combo items</returns>
		protected virtual string[] GetCustomizedDebugComplexComboItems(
			IOlpUtilMotionParametrizableObjectWithCommands motionObj)
		{
			COlpUtilLocation location = motionObj as COlpUtilLocation;
			if (location != null && location.IsCustomized)
				return new string[] { C_STR_SHOW_LAYERS, C_STR_UPLOAD_CHECKER, C_STR_UPLOAD_DEBUGGER };
			return null;
		}

        /// <summary>
        /// gets the trigger combo items
        /// </summary>
        /// <param name="iTriggerNumber">the number of the trigger</param>
        /// <returns>combo items strings</returns>
        protected virtual string[] GetTriggerComplexComboItems(int iTriggerNumber)
        {
            return new string[] { C_STR_TRIGGER_EDIT };
        }

        /// <summary>
        /// paint trigger value changed
        /// </summary>
        /// <param name="trigger">the trigger that changed</param>
        /// <param name="sComboItem">the new trigger</param>
        protected virtual void PaintTriggerValueChanged(COlpUtilPaintTrigger trigger, string sComboItem)
        {
            switch (sComboItem)
            {
                case C_STR_TRIGGER_EDIT:
                    COlpUtilMisc.OpenEditPaintTriggerDialog(trigger);
                    break;
                case null:
                    // Delete the trigger
                    ((ITxObject)trigger.TxTrigger).Delete();
                    break;
            }    
        }


		/// <summary>
		/// Gets the gun state complex combo items
		/// </summary>
		/// <returns>The combo items</returns>
		protected virtual string[] GetStandardGunStateComboItems()
		{
			if (MotionObj.IsWeld)
			{
				return new string[]{string.Empty,C_STR_GUN_STATE_OPEN,C_STR_GUN_STATE_SEMIOPEN};
			}
            else if (MotionObj.IsVia)
            {
                return new string[] { string.Empty, C_STR_GUN_STATE_OPEN, C_STR_GUN_STATE_SEMIOPEN, C_STR_GUN_STATE_CLOSE };
            }
			return null;
		}

        /// <summary>
        /// Returns the standard gun state location representation with unspecified gun number
        /// </summary>
        /// <returns>The gun state params</returns>
        protected string GetStandardGunStateRepresentation()
        {
            return GetStandardGunStateRepresentation(COlpUtilConst.C_FIRST_GUN);
        }

        /// <summary>
        /// Returns the standard gun state location representation
        /// </summary>
        /// <returns>The gun state params</returns>
        protected string GetStandardGunStateRepresentation(int iActiveGun)
        {
            //motion object is null
            if (MotionObj == null)
                return C_STR_BLANK_ROW;

            //Roboting operation
            if (MotionObj is COlpUtilRoboticOperation) return C_STR_BLANK_ROW;

            EnumOlpUtilGunType gunType = iActiveGun == COlpUtilConst.C_SECOND_GUN ? MotionObj.SecondActiveGunType : MotionObj.ActiveGunType;
            //no this parameter in the number location types
            if (MotionObj.IsSeam || gunType == EnumOlpUtilGunType.SERVO_GUN || gunType == EnumOlpUtilGunType.PNEUMATIC_SERVO) return C_STR_BLANK_ROW;

            //sw location.gun_state
            EnumOlpUtilSwGunState swGunState = iActiveGun == COlpUtilConst.C_SECOND_GUN ? MotionObj.SecondSwGunState : MotionObj.SwGunState;
            switch (swGunState)
            {
                case EnumOlpUtilSwGunState.OPEN: return C_STR_GUN_STATE_OPEN;
                case EnumOlpUtilSwGunState.SEMI_OPEN: return C_STR_GUN_STATE_SEMIOPEN;
                case EnumOlpUtilSwGunState.CLOSE: return C_STR_GUN_STATE_CLOSE;
            }

            //default
            if ((LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION) ||
                (LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_SIMULATION_STD))
            {
                //don't add "(def)" in hme and simulation 
                //cell in simulation. 
                swGunState = MotionObj.DefSwGunState;
                switch (swGunState)
                {
                    case EnumOlpUtilSwGunState.OPEN: return C_STR_GUN_STATE_OPEN;
                    case EnumOlpUtilSwGunState.SEMI_OPEN: return C_STR_GUN_STATE_SEMIOPEN;
                    case EnumOlpUtilSwGunState.CLOSE: return C_STR_GUN_STATE_CLOSE;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gun state value changed
        /// </summary>
        /// <param name="sNewValue">new value</param>
        protected void StandardGunStateValueChanged(string sNewValue)
        {
            StandardGunStateValueChanged(sNewValue, COlpUtilConst.C_FIRST_GUN);
        }

        /// <summary>
        /// Gun state value changed
        /// </summary>
        /// <param name="sNewValue">new value</param>
        /// <param name="iActiveGun"> active gun number</param>
        protected void StandardGunStateValueChanged(string sNewValue, int iActiveGun)
        {
            if (MotionObj == null)
                return;

            EnumOlpUtilSwGunState gunState = EnumOlpUtilSwGunState.UNDEFINED;

            //sw location.gun_state
            switch (sNewValue)
            {
                case C_STR_GUN_STATE_OPEN:
                    {
                        gunState = EnumOlpUtilSwGunState.OPEN;
                    }
                    break;
                case C_STR_GUN_STATE_SEMIOPEN:
                    {
                        gunState = EnumOlpUtilSwGunState.SEMI_OPEN;
                    }
                    break;
                case C_STR_GUN_STATE_CLOSE:
                    {
                        gunState = EnumOlpUtilSwGunState.CLOSE;
                    }
                    break;
                case C_STR_GUN_STATE_NO_CHANGE:
                    {
                        gunState = EnumOlpUtilSwGunState.NO_CHANGE;
                    }
                    break;
            }
            if (iActiveGun == COlpUtilConst.C_SECOND_GUN)
            {
                MotionObj.SecondSwGunState = gunState;
            }
            else
            {
                MotionObj.SwGunState = gunState;
            }
        }

        private void CustomizedDebugValueChanged(string sNewValue)
        {
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location == null || !location.IsCustomized)
                return;

            switch (sNewValue)
            {
                case C_STR_SHOW_LAYERS:
                    DisplayCustomizedLayers(location);
                    break;
                case C_STR_UPLOAD_CHECKER:
                    {
                        try
                        {
                            InvokeCustomizedUploadChecker(location);
                        }
                        catch (MissingMethodException ex)
                        {
                            m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
                        }
                    }
                    break;
                case C_STR_UPLOAD_DEBUGGER:
                    {
                        try
                        {
                            InvokeCustomizedUploadDebugger(location);
                        }
                        catch (MissingMethodException ex)
                        {
                            m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
                        }
                    }
                    break;
            }
        }

        private void DisplayCustomizedLayers(COlpUtilLocation loc)
        {
            string sMessage = string.Empty;

            // SIMULATION LAYER
            sMessage += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_SIMULATION_LAYER + Environment.NewLine;
            foreach (string layerDesc in loc.CustomizedSimulationRepresentation)
            {
                sMessage += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, layerDesc) + Environment.NewLine;
            }
            sMessage += Environment.NewLine;

            // DOWNLOAD LAYER
            sMessage += CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_DOWNLOAD_LAYER + Environment.NewLine;
            if (loc.IsCustomized)
            {
                bool bNonEmptyDownloadLayer = false;
                List<string> aDownloadTypes = loc.ConnectedCustomizedDataTypes;
                if (aDownloadTypes != null && aDownloadTypes.Count > 0)
                {
                    foreach (string sDownloadType in aDownloadTypes)
                    {
                        string[] asDownloadValues = loc.GetCustomizedDataDownloadRepresentation(sDownloadType);
                        if (asDownloadValues != null && asDownloadValues.Length > 0)
                        {
                            bNonEmptyDownloadLayer = true;
                            if (asDownloadValues.Length == 1 && asDownloadValues[0].ToLower() == C_STR_DEFAULT_DATA_DOWNLOAD_LAYER)
                            {
                                sMessage += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, sDownloadType + ": " + asDownloadValues[0]) + Environment.NewLine;
                            }
                            else
                            {
                                foreach (string sDownloadValue in asDownloadValues)
                                {
                                    sMessage += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, sDownloadValue) + Environment.NewLine;
                                }
                            }
                        }
                    }
                }

                if (bNonEmptyDownloadLayer)
                {
                    sMessage += Environment.NewLine;
                }
            }

            // COMMON LAYER
            foreach (string commonLayerDesc in loc.CustomizedDownloadRepresentation)
            {
                sMessage += String.Format(CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_LINE_ITEM_FMT, commonLayerDesc) + Environment.NewLine;
            }

            CUiOlpUtilMessageViewer msgForm = new CUiOlpUtilMessageViewer(m_app, sMessage);

            msgForm.Text = CCtrlOlpUtilCommandsEditor.C_STR_SHOW_LAYER_TITLE;
            msgForm.Show();

            COlpUtilMisc.SetEmbeddedIcon(msgForm, "TxEuOlpUtil.Icons.ShowLayers.ico");
        }

        private void InvokeCustomizedUploadChecker(COlpUtilLocation loc)
        {
            TxOLPDownUpCheckerForm checker = new TxOLPDownUpCheckerForm();

            checker.BuildMotionTable(loc.TxLocation, m_app.RobotSystem.TxRobot);

        }

        private void InvokeCustomizedUploadDebugger(COlpUtilLocation loc)
        {
            TxOLPDebugForm debugger = new TxOLPDebugForm();

            debugger.DebugMotionCommand(loc.TxLocation, m_app.RobotSystem.TxRobot);
        }

        /// <summary>
        /// Gets the uploaded soft fields
        /// </summary>
        /// <returns>The uploaded soft fields string</returns>
        private string GetUploadedSoftFieldsRepresentation()
        {
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location == null) return C_STR_BLANK_ROW;

            return location.UploadedSoftFields;
        }

        /// <summary>
        /// Gets the trigger representation
        /// </summary>
        /// <param name="iTriggerNumber">the number of the trigger</param>
        /// <returns>The trigger string</returns>
        private string GetTriggerRepresentation(int iTriggerNumber)
        {
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location == null)
                return C_STR_BLANK_ROW;

            if (location.NumRoboticTriggers < iTriggerNumber)
                return C_STR_BLANK_ROW;

            return location.RoboticTriggers[iTriggerNumber - 1].ToString();
        }

        /// <summary>
        /// Trigger value changed
        /// </summary>
        /// <param name="iTriggerNumber">the number of the trigger</param>
        /// <param name="sComboItem">the value of the trigger</param>
        private void TriggerValueChanged(int iTriggerNumber, string sComboItem)
        {
            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location == null || location.NumRoboticTriggers < iTriggerNumber)
                return;

            COlpUtilPaintTrigger trigger = location.RoboticTriggers[iTriggerNumber - 1] as COlpUtilPaintTrigger;
            if (trigger != null)
            {
                PaintTriggerValueChanged(trigger, sComboItem);                
            }
        }

		/// <summary>
		/// Gets the template representation
		/// </summary>
		/// <returns>The template string</returns>
		private string GetTemplateRepresentation()
		{
			COlpUtilRoboticOperation roboticOp = MotionObj as COlpUtilRoboticOperation;
			if (roboticOp == null || roboticOp.IsSeam) 
				return C_STR_BLANK_ROW;
			return roboticOp.XmlProgramTemplateName;
		}



		///<summary>
		///Gets the seamMfgName of the location.
		///</summary>
		private string GetSeamMfgNameRepresentation()
		{
			COlpUtilLocation location = MotionObj as COlpUtilLocation;
			if (location == null || !location.IsSeam)
				return C_STR_BLANK_ROW;

			TxRoboticSeamOperation seamOperation = location.ParentSeamOperation;
			if (seamOperation == null)
				return C_STR_BLANK_ROW;

			return seamOperation.SeamMfgFeature.Name;
		}

		///<summary>
		///Gets the seamOpName of the location.
		///</summary>
		private string GetSeamOpNameRepresentation()
		{
			COlpUtilLocation location = MotionObj as COlpUtilLocation;
			if (location == null || !location.IsSeam)
				return C_STR_BLANK_ROW;

			return location.ParentOperation.Name;
		}

		///<summary>
		///Gets the opName of the opeperation or location that contains MotionObj
		///</summary>
		private string GetOpNameRepresentation()
		{
			COlpUtilRoboticOperation rOp = MotionObj as COlpUtilRoboticOperation;
			if (rOp == null)
			{
				COlpUtilLocation location = MotionObj as COlpUtilLocation;
				if (location != null)
					rOp = location.ParentNonSeamOperation;
			}
			else if (rOp.IsSeam)
				rOp = rOp.ParentContinuousOperation;

			if (rOp == null)
				return C_STR_BLANK_ROW;

			return rOp.Name;
		}

		///<summary>
		///Gets the opId of the opeperation or location that contains MotionObj
		///</summary>
		private string GetOpIdRepresentation()
		{
			string opName = GetOpNameRepresentation();

			if (opName == null)
				return null;
			return NameToId(opName);
		}

		///<summary>
		///Gets the duration of the opeperation or location that contains MotionObj
		///</summary>
		private string GetDurationRepresentation()
		{
			double dur = COlpUtilConst.C_INVALID_DOUBLE;

			if (MotionObj is COlpUtilLocation)
				dur = (MotionObj as COlpUtilLocation).TxLocation.Duration;
			else if (MotionObj is COlpUtilRobotSystemRoboticOperation)
				dur = (MotionObj as COlpUtilRobotSystemRoboticOperation).TxOperationAsRobotic.Duration;

			if (dur != COlpUtilConst.C_INVALID_DOUBLE)
				return COlpUtilMisc.DoubleToString(dur, COlpUtilConst.TimeDoublePrecision);

			return C_STR_BLANK_ROW;
		}

		///<summary>
		///Gets the Mfg Id of the location.
		///</summary>
		private string GetSeamMfgIdRepresentation()
		{
			string seamMfgName = GetSeamMfgNameRepresentation();

			if (seamMfgName == null)
				return null;
			return NameToId(seamMfgName);
		}

		///<summary>
		///Gets the Op Id of the location.
		///</summary>
		private string GetSeamOpIdRepresentation()
		{
			string seamOpName = GetSeamOpNameRepresentation();

			if (seamOpName == null)
				return null;
			return NameToId(seamOpName);
		}

		///<summary>
		///Returns the digital representation of a string
		///</summary>
		private string NameToId(string sName)
		{
			string id = string.Empty;
			for (int i = sName.Length - 1; i >= 0; i--)
			{
				char c = sName[i];
				if (Char.IsDigit(c))
				{
					id = c + id;
				}
				else if (id != string.Empty)
				{
					break;
				}
			}

			while (id.Length > 1 &&
				id.StartsWith("0"))
			{
				id = id.Remove(0, 1);
			}
			return id;
		}

		/// <summary>
		/// Gets the template combo items
		/// </summary>
		/// <param name="motionObj">The motion lo</param>
		/// <returns>The combo items</returns>
		private string[] GetTemplateComplexComboItems(IOlpUtilMotionParametrizableObjectWithCommands motionObj)
		{
			COlpUtilRoboticOperation roboticOp = motionObj as COlpUtilRoboticOperation;
			if (roboticOp == null)
				return null;

			List<string> templates = null;
			if (m_app.RobotSystem.XmlDownloadTemplateServices != null)
				templates = m_app.RobotSystem.XmlDownloadTemplateServices.GetAvailableOperationTemplates();

			if (templates == null)
				return null;

			templates.Insert(0, string.Empty);
			string currentTemplate = roboticOp.XmlProgramTemplateName;
			if (currentTemplate != null && !templates.Contains(currentTemplate))
				templates.Insert(1, currentTemplate);

			return templates.ToArray();
		}

		/// <summary>
		/// Changes the template value
		/// </summary>
		/// <param name="sNewValue">the new template</param>
		private void TemplateValueChanged(string sNewValue)
		{
			COlpUtilRoboticOperation roboticOp = MotionObj as COlpUtilRoboticOperation;
			if (roboticOp == null)
				return;

			if (sNewValue == string.Empty)
				sNewValue = null;

			roboticOp.XmlProgramTemplateName = sNewValue;
		}


        /// <summary>
        /// After change of gun tool type, preferred gun or preferred process should
        /// refresh toolfactory mode cells in path editor.
        /// </summary>
        private void RefreshPathEditorLocationCells()
        {
            COlpUtilRoboticOperation robOp = MotionObj as COlpUtilRoboticOperation;
            if (robOp == null)
            {
                return;
            }
            else
            {
// force set values in location object
                foreach (COlpUtilLocation l in robOp.LocationList)
                {
                    l.RrsMotionType = l.RrsMotionType;
                }
            }
        }

        /// <summary>
        /// Returns the RCS version representation
        /// </summary>
        /// <returns>The RCS version</returns>
        private string GetRcsVersionRepresentation()
        {
            return m_app.RobotSystem.RcsVersionString;
        }

        /// <summary>
        /// Gets the joint thickness location representation
        /// </summary>
        /// <returns>The joint thickness params</returns>
        private string GetJointThicknessRepresentation()
        {
            //motion object is null
            if (MotionObj == null || MotionObj is COlpUtilRoboticOperation)
                return C_STR_BLANK_ROW;

            COlpUtilLocation location = MotionObj as COlpUtilLocation;
            if (location == null)
            {
                return C_STR_BLANK_ROW;
            }

            string value = COlpUtilMisc.DoubleToString(location.JointThickness);

            if ((value!= null) &&
                (LayerRepresentation == TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE))
            {
                // Add unit.
                value += " " + C_STR_UNIT_MM;
            }
            return value;
        }
        #endregion
    }
}
