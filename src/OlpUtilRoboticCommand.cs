using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using EngineeringInternalExtension;
using System.Collections.Generic;

namespace TxEuOlpUtil
{
	using StringCollection = System.Collections.Specialized.StringCollection;
    using System.Text.RegularExpressions;
    using System.Text;
    using System.Collections;

    /// <summary>
    /// wrapper for robotic command
    /// </summary>
    [Serializable]
	public class COlpUtilRoboticCommand : IOlpUtilSimulationStep, ISerializable
	{
        /// <summary>
        /// Spaces are allowed around '#' and the keyword, in any case. For example, "  #  weld "
        /// matches, but "# Weld 1" does not.
        /// </summary>
        public static readonly Regex C_REGEX_DEFAULT_CONTROLLER_WELD = new Regex(@"^\s*\#\s*Weld\s*$", RegexOptions.IgnoreCase);
        public static readonly Regex C_REGEX_DEFAULT_CONTROLLER_GUN_TO_STATE = new Regex(@"^\s*\#\s*GunToState\s*$", RegexOptions.IgnoreCase);
        public static readonly Regex C_REGEX_DEFAULT_CONTROLLER_OPEN_PAINT_GUN = new Regex(@"^\s*#\s*OpenPaintGun\s*$", RegexOptions.IgnoreCase);
        public static readonly Regex C_REGEX_DEFAULT_CONTROLLER_CLOSE_PAINT_GUN = new Regex(@"^\s*#\s*ClosePaintGun\s*$", RegexOptions.IgnoreCase);
        #region simulation layer constants
        internal const string C_STR_NOTIFY_SUB_OPERATION_EXECUTION_STARTED_DEFAULT_COMMAND = "# NotifySubOperationExecutionStarted";
        internal const string C_STR_NOTIFY_SUB_OPERATION_EXECUTION_ENDED_DEFAULT_COMMAND = "# NotifySubOperationExecutionEnded";
        internal const string C_STR_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND = "# NotifyMovingToTargetEnded";
        internal const string C_STR_NOTIFY_PROCESSING_TARGET_ENDED_DEFAULT_COMMAND = "# NotifyProcessingTargetEnded";

        // simulation view in the sim program is not the same to what's downloaded to the controller
        internal const string C_STR_NOTIFY_SUB_OPERATION_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW = "Ending Operation ";
        internal const string C_STR_NOTIFY_PROCESSING_OPERATION_COMMANDS_ENDED_DEFAULT_COMMAND = "# NotifyProcessingOperationCommandsEnded";

        private const string C_STR_NOTIFY_SUB_OPERATION_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW = "Starting Operation ";
		private const string C_STR_NOTIFY_PROCESSING_TARGET_ENDED_DEFAULT_COMMAND_VIEW = "Notify Processing Target Ended ";
        private const string C_STR_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND_VIEW = "Moving To Target Ended ";

        private const string C_STR_NOTIFY_CALL_PATH_EXECUTION_STARTED_DEFAULT_COMMAND = "# NotifyCallPathExecutionStarted";
        private const string C_STR_NOTIFY_CALL_PATH_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW = "Calling Operation ";
        private const string C_STR_NOTIFY_CALL_PATH_EXECUTION_ENDED_DEFAULT_COMMAND = "# NotifyCallPathExecutionEnded";
        private const string C_STR_NOTIFY_CALL_PATH_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW = "Returning from Operation ";

        private const string C_STR_NOTIFY_CALL_PROG_EXECUTION_STARTED_DEFAULT_COMMAND = "# NotifyCallProgExecutionStarted";
        private const string C_STR_NOTIFY_CALL_PROG_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW = "Starting Program ";
        private const string C_STR_NOTIFY_CALL_PROG_EXECUTION_ENDED_DEFAULT_COMMAND = "# NotifyCallProgExecutionEnded";
        private const string C_STR_NOTIFY_CALL_PROG_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW = "Ending Program ";

		private const string C_STR_NOTIFY_CALL_MACRO_EXECUTION_STARTED_DEFAULT_COMMAND = "# NotifyCallMacroExecutionStarted";
		private const string C_STR_NOTIFY_CALL_MACRO_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW = "Starting Macro ";
		private const string C_STR_NOTIFY_CALL_MACRO_EXECUTION_ENDED_DEFAULT_COMMAND = "# NotifyCallMacroExecutionEnded";
		private const string C_STR_NOTIFY_CALL_MACRO_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW = "Ending Macro ";

        private const string C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_STARTED_DEFAULT_COMMAND = "# NotifyCallFunctionExecutionStarted";
		private const string C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW = "Starting Function ";
		private const string C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_ENDED_DEFAULT_COMMAND = "# NotifyCallFunctionExecutionEnded";
		private const string C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW = "Ending Function ";
        internal const string C_STR_SIM_KEYWORD_ACTIVE_GUN = "${ActiveGun}";
        internal const string C_STR_SIM_KEYWORD_ROBOT = "${Robot}";
		internal const string C_STR_SIM_KEYWORD_ACTIVE_GUN_MAIN_JOINT = "${ActiveGunMainJoint}";
		internal const string C_STR_SIM_KEYWORD_ACTIVE_GUN_BALANCING_JOINT = "${ActiveGunBalancingJoint}";
        internal const string C_STR_SIM_KEYWORD_ACTIVE_GRIPPER = "${ActiveGripper}";
		internal const string C_STR_SIM_KEYWORD_ROBOT_EXT_PREFIX = "${Robot.Ext";
		/// <summary>
		/// The braces are escaped for string.Format. For example, formatting with 3 gives
		/// "${Robot.Ext3}", and the PREFIX constant matches any such keyword.
		/// </summary>
		internal const string C_STR_SIM_KEYWORD_ROBOT_EXT_FMT = "${{Robot.Ext{0}}}";
		internal const string C_STR_SIM_KEYWORD_ROBOT_JOINT_PREFIX = "${Robot.J";
		/// <summary>
		/// For example, formatting with 3 gives "${Robot.J3}".
		/// </summary>
		internal const string C_STR_SIM_KEYWORD_ROBOT_JOINT_FMT = "${{Robot.J{0}}}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_X = "${Robot.Tcpf.X}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_Y = "${Robot.Tcpf.Y}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_Z = "${Robot.Tcpf.Z}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_RPY_RX = "${Robot.Tcpf.RPY_RX}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_RPY_RY = "${Robot.Tcpf.RPY_RY}";
        internal const string C_STR_SIM_KEYWORD_ROBOT_TCPF_RPY_RZ = "${Robot.Tcpf.RPY_RZ}";
        internal const string C_STR_SIM_KEYWORD_CONVEYOR_POSITION_SIGNAL = "${ConveyorPositionSignal}";
        internal const string C_STR_SIM_KEYWORD_IS_ACTIVE_GUN_TYPE_X = "${IsActiveGunTypeX}";
        /// <summary>
        /// Group 1 is the gun number. For example, "${Gun[2]}" gives "2".
        /// </summary>
        internal static readonly Regex C_REGEX_SIM_KEYWORD_GUN_BY_NUM = new Regex(@"\$\{Gun\[(\d+)\]\}", RegexOptions.IgnoreCase);
		internal static readonly Regex C_REGEX_SIM_KEYWORD_GUN_MAIN_JOINT_BY_NUM = new Regex(@"\$\{GunMainJoint\[(\d+)\]\}", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 1 is the process name and group 2 is the number. For example, "${Gun:Spot[1]}"
        /// gives "Spot" and "1".
        /// </summary>
        internal static readonly Regex C_REGEX_SIM_KEYWORD_GUN_BY_NUM_AND_PROC = new Regex(@"\$\{Gun\s*\:\s*(\w+)\s*\[(\d+)\]\}", RegexOptions.IgnoreCase);
		internal static readonly Regex C_REGEX_SIM_KEYWORD_GUN_MAIN_JOINT_BY_NUM_AND_PROC = new Regex(@"\$\{GunMainJoint\s*\:\s*(\w+)\s*\[(\d+)\]\}", RegexOptions.IgnoreCase);
		/// <summary>
		/// Group 1 is the word after the colon. For example, "${ActiveGunMainJointValue:Open}"
		/// gives "Open".
		/// </summary>
		internal static readonly Regex C_REGEX_SIM_KEYWORD_ACTIVE_GUN_MAIN_JOINT_VALUE = new Regex(@"\$\{ActiveGunMainJointValue\s*:\s*(\w+)\}", RegexOptions.IgnoreCase);
		internal static readonly Regex C_REGEX_SIM_KEYWORD_ACTIVE_GUN_BALANCING_JOINT_VALUE = new Regex(@"\$\{ActiveGunBalancingJointValue\s*:\s*(\w+)\}", RegexOptions.IgnoreCase);
		internal const string C_STR_DEFAULT_ENDWHILE = "# ENDWHILE";
		internal const string C_STR_DEFAULT_WHILE_FMT = "# WHILE {0} DO";
        internal const string C_STR_DEFAULT_START_PARALLEL_TASK_COMMAND = "# StartParallelTask";
        internal const string C_STR_DEFAULT_END_PARALLEL_TASK_COMMAND = "# EndParallelTask";
        #endregion

		#region constants
		private const string C_STR_CALL_ASYNC_OPERATION_DEFAULT_COMMAND = "# CallAsyncOperation";
		private const string C_STR_CALL_ASYNC_OPERATION_DEFAULT_COMMAND_VIEW = "Async Operation";
        private const string C_STR_CALL_RPS_OPERATION_DEFAULT_COMMAND = "# CallRPSOperation";
        private const string C_STR_CALL_RPS_OPERATION_DEFAULT_COMMAND_VIEW = "RPS Operation";
		private const string C_ATTR_CUSTOMIZED_COMMAND_DIALOG_NAME = "OLP_CUSTOMIZED_COMMAND_NAME";
		private const string C_ATTR_CUSTOMIZED_COMMAND_ID = "OLP_CUSTOMIZED_COMMAND_ID";
		/// <summary>
		/// This is applied to the first word after the leading '#' is removed.
		/// </summary>
		private static readonly Regex C_REGEX_STANDARD_COMMAND_NOTIFY = new Regex(@"^\s*Notify(.+)$", RegexOptions.IgnoreCase);
		private const string C_STR_SERIALIZE_TYPE = "Type";
		private const string C_STR_SERIALIZE_STRING_COMMAND = "StringCommand";
		private const string C_STR_SERIALIZE_COMPOSITE_COMMAND = "CompositeCommand";
		private const string C_STR_CUSTOMIZED_COMMAND_ID = "CustomizedCommandId";
		private const string C_STR_CUSTOMIZED_COMMAND_DIALOG_NAME = "CustomizedCommandDialogName";
		private const string C_STR_CUSTOMIZED_COMMAND_NAME = "CustomizedCommandName";
		private const string C_STR_SERIALIZE_TEXT = "Text";
		private const string C_STR_SERIALIZE_ELEMENTS_COUNT = "ElementsCount";
		/// <summary>
		/// Element keys are indexed per element, for example "EltType0", "EltTypeValue0" and
		/// "EltValue0".
		/// </summary>
		private const string C_STR_SERIALIZE_ELEMENT_TYPE_FMT = "EltType{0}";
		private const string C_STR_SERIALIZE_ELEMENT_TYPE_VALUE_FMT = "EltTypeValue{0}";
		private const string C_STR_SERIALIZE_ELEMENT_VALUE_FMT = "EltValue{0}";

		/// <summary>
		/// For example, "[Invalid] X" marks a command whose text could not be produced.
		/// </summary>
		private const string C_STR_INVALID_ROBOTIC_COMMAND_FMT = "[Invalid] {0}";
		private const string C_STR_INVALID_COMMAND_ELEMENT = "???";
		/// <summary>
		/// The doubled braces are escapes for string.Format. For example, formatting with 42 gives
		/// "{{TX_CMD ID42}}".
		/// </summary>
		private const string C_STR_DOWN_SIMULATION_MARKUP_FMT = "{{{{TX_CMD ID{0}}}}}";
		#endregion

		#region members
		private TxRoboticCommand m_txCommand;
		private TxRoboticCommandData m_txCommandData;
		private string m_stringCommand;
		private ArrayList m_cmdElements;
		private HybridDictionary m_dicSimKeyword = new HybridDictionary();
		private IOlpUtilMotionParametrizableObjectWithCommands m_parentOperation;
		private string m_customizedCommandId;
		private string m_customizedCommandDialogName;
		private string m_customizedCommandName;
		private string m_sTextCache;
		private bool m_bTextCacheEnable = false;
        private bool m_bCustomizedNameCache = false;
        private bool m_bCustomizedNameCacheEnable = false;
		private COlpUtilRoboticCommand m_oParentCustomizedCommand = null;
        /// <summary>
        /// -99999 marks a command that is not a line of a customized simulation layer.
        /// </summary>
        private int m_iCustomizedSimulationLayerLineIndex = -99999;
        private COlpUtilLocation m_oParentCustomizedLocation = null;
        private string m_sSimProgramView;
        private bool m_bForceDebugNote = false;
        private bool m_bForceSimProgramView = false;
        protected COlpUtilApplicationLayer m_app = null;
		#endregion
		
		/// <summary>
		/// constructor
		/// </summary>
        public COlpUtilRoboticCommand(TxRoboticCommand command, COlpUtilApplicationLayer app, IOlpUtilMotionParametrizableObjectWithCommands parentOperation)
		{
			m_txCommand = command;
			m_app = app;
			m_parentOperation = parentOperation;

			if (m_app is COlpUtilMopSim)
			{
				// In simulation the view is fixed from Text at construction time. This also fills
				// the text and customized-name caches before any SetSimKeyword call.
				m_sSimProgramView = this.Text;
			}
		}

        public COlpUtilRoboticCommand(TxRoboticCommandData commandData, COlpUtilApplicationLayer app)
        {
            m_txCommandData = commandData;
            m_app = app;
            // The view is the raw CommandText, while Text trims it.
            m_sSimProgramView = commandData.CommandText;
        }

        public COlpUtilRoboticCommand(string stringCommand, COlpUtilApplicationLayer app)
		{
			m_stringCommand = stringCommand;
			m_app = app;
            m_sSimProgramView = stringCommand;
		}

        /// <summary>
        /// The list is held by reference, and no simulation view is set.
        /// </summary>
        public COlpUtilRoboticCommand(ArrayList elements, COlpUtilApplicationLayer app)
        {
            m_cmdElements = elements;
            m_app = app;
        }

        public COlpUtilRoboticCommand(ArrayList elements, COlpUtilApplicationLayer app, IOlpUtilMotionParametrizableObjectWithCommands parentOperation)
            : this(elements, app)
        {
            m_parentOperation = parentOperation;
        }

        public COlpUtilRoboticCommand(COlpUtilRoboticCommand command)
        {
            m_app = command.m_app;
            m_txCommand = command.m_txCommand;
            m_txCommandData = command.m_txCommandData;
            m_dicSimKeyword = command.m_dicSimKeyword;
            m_sSimProgramView = command.SimProgramView;
            m_bForceDebugNote = command.ForceDebugNote;
            m_bForceSimProgramView = command.m_bForceSimProgramView;
            // The copy takes the already resolved Text as a plain string command. It shares the
            // keyword dictionary and, when non-empty, the element list with the source, so later
            // keyword or element changes are visible through both. Only the instance that calls
            // SetSimKeyword drops its own text cache.
            m_stringCommand =  command.Text;
            if (command.CompositeCommandElements.Count > 0)
            {
                m_cmdElements = command.CompositeCommandElements;
            }
            m_parentOperation = command.ParentOperation;
            m_customizedCommandId = command.CustomizedCommandId;
            m_customizedCommandDialogName = command.CustomizedCommandDialogName;
            m_customizedCommandName = command.CustomizedCommandName;
            m_oParentCustomizedCommand = command.ParentCustomizedCommand;
            m_oParentCustomizedLocation = command.ParentCustomizedLocation;
            m_iCustomizedSimulationLayerLineIndex = command.CustomizedSimulationLayerLineIndex;
        }

		/// <summary>
		/// constructor for deserialization
		/// </summary>
		protected COlpUtilRoboticCommand(SerializationInfo info, StreamingContext context)
		{
            // Only the two type tags written by GetObjectData are handled. Any other tag leaves
            // the command with neither text nor elements.
            string sCmdType = info.GetString(C_STR_SERIALIZE_TYPE);

			switch (sCmdType)
			{
				case C_STR_SERIALIZE_STRING_COMMAND:
					m_stringCommand = info.GetString(C_STR_SERIALIZE_TEXT);
					break;
				case C_STR_SERIALIZE_COMPOSITE_COMMAND:
                    int iNumberOfElements = info.GetInt32(C_STR_SERIALIZE_ELEMENTS_COUNT);
                    m_cmdElements = new ArrayList(iNumberOfElements);
                    // m_txCommand is null here, so these setters store into the private fields.
                    CustomizedCommandId = info.GetString(C_STR_CUSTOMIZED_COMMAND_ID);
                    CustomizedCommandDialogName = info.GetString(C_STR_CUSTOMIZED_COMMAND_DIALOG_NAME);
                    m_customizedCommandName = info.GetString(C_STR_CUSTOMIZED_COMMAND_NAME);
					for (int i = 0; i < iNumberOfElements; ++i)
					{
						string sTypeKey = string.Format(C_STR_SERIALIZE_ELEMENT_TYPE_FMT, i);
						string sTypeValueKey = string.Format(C_STR_SERIALIZE_ELEMENT_TYPE_VALUE_FMT, i);
						string sValueKey = string.Format(C_STR_SERIALIZE_ELEMENT_VALUE_FMT, i);
                        TxRoboticCompositeCommandElement elem = null;
						// Type tags are GetType().Name values written by GetObjectData, so
						// renaming an element class breaks reading older data. Tags not listed
						// here, and object elements whose id no longer resolves, are dropped. The
						// loaded list can therefore be shorter than ElementsCount, and later
						// indices shift down.
						sCmdType = info.GetString(sTypeKey);
						switch (sCmdType)
						{
							case "TxRoboticCompositeCommandBoolElement":
								elem = new TxRoboticCompositeCommandBoolElement(info.GetBoolean(sValueKey));
								break;
							case "TxRoboticCompositeCommandIntElement":
								elem = new TxRoboticCompositeCommandIntElement(info.GetInt32(sValueKey));
								break;
							case "TxRoboticCompositeCommandDoubleElement":
								elem = new TxRoboticCompositeCommandDoubleElement(info.GetDouble(sValueKey));
								break;
							case "TxRoboticCompositeCommandStringElement":
								elem = new TxRoboticCompositeCommandStringElement(info.GetString(sValueKey));
								break;
							case "TxRoboticCompositeCommandTxObjectElement":
								string sObjIdStr = info.GetString(sValueKey);
								ITxObject obj = TxEngineeringDataInternal.GetObjectFromIdString(sObjIdStr);
								if (obj != null)
								{
									elem = new TxRoboticCompositeCommandTxObjectElement(obj);
								}
								break;
						}
                        if (elem != null)
                        {
                            elem.Type = info.GetString(sTypeValueKey);
                            m_cmdElements.Add(elem);
                        }
					}
					break;
			}
		}

		/// <summary>
		/// implements the <code>ISerializable.GetObjectData</code>
		/// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			string sText = this.Text;
			if (IsComposite)
			{
				info.AddValue(C_STR_SERIALIZE_TYPE, C_STR_SERIALIZE_COMPOSITE_COMMAND);
                info.AddValue(C_STR_SERIALIZE_ELEMENTS_COUNT, this.CompositeCommandElementsCount);
                info.AddValue(C_STR_CUSTOMIZED_COMMAND_ID, this.CustomizedCommandId);
                info.AddValue(C_STR_CUSTOMIZED_COMMAND_DIALOG_NAME, this.CustomizedCommandDialogName);
                info.AddValue(C_STR_CUSTOMIZED_COMMAND_NAME, this.CustomizedCommandName);

                for (int i = 0; i < this.CompositeCommandElementsCount; ++i)
				{
                    TxRoboticCompositeCommandElement elem = this.CompositeCommandElements[i] as TxRoboticCompositeCommandElement;
					string sTypeKey = string.Format(C_STR_SERIALIZE_ELEMENT_TYPE_FMT, i);
					string sTypeValueKey = string.Format(C_STR_SERIALIZE_ELEMENT_TYPE_VALUE_FMT, i);
					string sValueKey = string.Format(C_STR_SERIALIZE_ELEMENT_VALUE_FMT, i);
					// Each element writes its class name and Type. A value is written only for the
					// five kinds the reader understands.
					info.AddValue(sTypeKey, elem.GetType().Name);
					info.AddValue(sTypeValueKey, elem.Type);
					if (elem is TxRoboticCompositeCommandBoolElement)
					{
						info.AddValue(sValueKey, this.GetBoolElement(i));
					}
					else if (elem is TxRoboticCompositeCommandIntElement)
					{
						info.AddValue(sValueKey, this.GetIntElement(i));
					}
					else if (elem is TxRoboticCompositeCommandDoubleElement)
					{
						info.AddValue(sValueKey, this.GetDoubleElement(i));
					}
					else if (elem is TxRoboticCompositeCommandStringElement)
					{
						info.AddValue(sValueKey, this.GetStringElement(i));
					}
					else if (elem is TxRoboticCompositeCommandTxObjectElement)
					{
						// Objects are stored as id strings and resolved again on load, so an
						// object deleted in between is lost on reload.
						string sObjStr = TxEngineeringDataInternal.GetIdStringFromObject(this.GetObjectElement(i));
						info.AddValue(sValueKey, sObjStr);
					}
				}
			}
			else
			{
				info.AddValue(C_STR_SERIALIZE_TYPE, C_STR_SERIALIZE_STRING_COMMAND);
				info.AddValue(C_STR_SERIALIZE_TEXT, this.Text);
			}
		}

		/// <summary>
		/// static method - converts an list to new array
		/// </summary>
		public static COlpUtilRoboticCommand[] InitNewArray(ArrayList cmdList)
		{
            // Items that are not COlpUtilRoboticCommand become null entries, so the array length
            // always equals the list count.
            int iSize = cmdList.Count;
			COlpUtilRoboticCommand[] newArray = new COlpUtilRoboticCommand[iSize];
            for (int i = 0; i < iSize; ++i)
            {
                newArray[i] = cmdList[i] as COlpUtilRoboticCommand;
            }
			return newArray;
		}

        public IOlpUtilMotionParametrizableObjectWithCommands ParentOperation
        {
            get { return m_parentOperation; }
        }

        /// <summary>
        /// checks if it is a customized command
        /// </summary>
        public bool IsCustomizedCommand
        {
            get
            {
                // The customized flag is computed on first use and then reused in simulation.
                // Outside simulation it is recomputed on every call.
                if (m_app is COlpUtilMopSim && m_bCustomizedNameCacheEnable)
                {
                    return m_bCustomizedNameCache;
                }

                string sCustomizedName = this.CustomizedCommandName;
                m_bCustomizedNameCacheEnable = true;
                // A command is customized exactly when it has a non-empty customized name.
                m_bCustomizedNameCache = (sCustomizedName != null && sCustomizedName != string.Empty);
                return m_bCustomizedNameCache;
            }
        }

		/// <summary>
		/// retrieves the commands textual representation (usually without info for simulation)
		/// </summary>
		public string Text
		{
			get
			{
				// The cache is read only when running under COlpUtilMopSim but is refilled on
				// every call, null results included. Every SetSimKeyword overload clears
				// m_bTextCacheEnable so the next read reapplies the keywords.
				if (m_app is COlpUtilMopSim && m_bTextCacheEnable)
				{
					return m_sTextCache;
				}
				string sCmdTxt = null;
				try
				{
					if (m_txCommand != null && m_txCommand.IsValid())
					{
						// In simulation we don't want to get the macro command representation
						// because then the commands source line info will be changed to point to 
						// the macro and not to the original command instance
						if (!this.IsCustomizedCommand)
						{
							try
							{
								sCmdTxt = m_txCommand.Text;
							}
							catch
							{
								sCmdTxt = null;
							}
							if (sCmdTxt != null)
							{
								sCmdTxt = sCmdTxt.Trim();
							}
						}
						else
						{
							try
							{
								// in this case text will contain the command's full representation
								if (IsComposite)
								{
                                    // Each line of the customized text layer is followed by "\n",
                                    // so the joined text always ends with a newline.
                                    string[] aryCmdText = m_app.RobotSystem.GetCommandRepresentation(TxOlpCommandLayerRepresentation.TEXT, m_txCommand as TxRoboticCompositeCommand, m_parentOperation);
                                    if (aryCmdText != null)
                                    {
                                        sCmdTxt = string.Empty;
                                        foreach (string sPartialLine in aryCmdText)
                                        {
                                            sCmdTxt += sPartialLine + "\n";
                                        }
                                        // an empty customized representation is treated as no representation
                                        if (COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(sCmdTxt))
                                        {
                                            sCmdTxt = null;
                                        }
                                    }
								}
							}
							catch (TxOlpXMLMissingOlpConfigurationFileException)
							{
								sCmdTxt = null;
								m_app.ReportError("GET_CUSTOMIZED_OLP_COMMAND_REPRESENTATION_FAILED_MISSING_OLP_CONFIGURATION_FILE");
							}
							catch (Exception ex)
							{
								sCmdTxt = null;
								m_app.ReportError("GET_CUSTOMIZED_OLP_COMMAND_REPRESENTATION_FAILED_EXCEPTION", ex.Message);
							}
						}
					}
					else if (m_txCommandData != null)
					{
						// Command data text is trimmed like TxCommand text.
						sCmdTxt = m_txCommandData.CommandText.Trim();
					}
					else if (m_cmdElements != null && m_cmdElements.Count > 0)
					{
						// this is a composite command
						sCmdTxt = this.GetCommandStringFromElements(m_cmdElements);
					}
					else if (m_stringCommand != null)
					{
						// simple text command
						sCmdTxt = m_stringCommand;
					}
				}
				catch
				{
					sCmdTxt = null;
				}
				// fill in key words if needed
				if (sCmdTxt != null && sCmdTxt != string.Empty)
				{
					// Keys are replaced literally in the resolved text, and a null value removes
					// the key. HybridDictionary enumeration order is not specified, so a value
					// containing another key may or may not be replaced in turn.
					foreach (DictionaryEntry entry in m_dicSimKeyword)
					{
						if (entry.Key != null)
						{
							if (entry.Value != null)
							{
								sCmdTxt = sCmdTxt.Replace(entry.Key as string, entry.Value as string);
							}
							else
							{
								sCmdTxt = sCmdTxt.Replace(entry.Key as string, string.Empty);
							}
						}
					}
				}
				m_bTextCacheEnable = true;
				m_sTextCache = sCmdTxt;
				return sCmdTxt;
			}
		}

		/// <summary>
		/// returns the command representation in download layer - file as stringcollection
		/// with no error reporting
		/// </summary>
		public string[] DownloadRepresentationNoReport
		{
			get
			{
				return this.GetDownloadRepresentation(false);
			}
		}

		/// <summary>
		/// returns the command representation in download layer - file as stringcollection
		/// </summary>
		public string[] DownloadRepresentation
		{
			get
			{
				return this.GetDownloadRepresentation(true);
			}
		}

		/// <summary>
		/// returns the command representation in simulation layer
        /// the command representation is split to lines (to be indexed)
		/// </summary>
		public string[] SimulationRepresentation
		{
			get
			{
				if (!this.IsCustomizedCommand)
				{
                    // standard command representation
                    string[] aryRepr = new string[1];
					// A null Text is replaced by the "[Invalid] ..." element text, so callers
					// always get one non-null line.
					aryRepr[0] = this.Text;
					if (aryRepr[0] == null)
					{
						aryRepr[0] = GetInvalidPartialText(true);
					}
					return aryRepr;
				}

				// customized command,  representation taken from customized sim layer
                return m_app.RobotSystem.GetCommandRepresentation(TxOlpCommandLayerRepresentation.SIM, m_txCommand as TxRoboticCompositeCommand, m_parentOperation);
			}
		}

		/// <summary>
		/// sets/gets the txCommand
		/// </summary>
		public TxRoboticCommand TxCommand
		{
			get
			{
				return m_txCommand;
			}
			set
			{
				m_txCommand = value;
			}
		}

		/// <summary>
		/// returns the ArrayList of command elements (if composite)
		/// </summary>
		public ArrayList CompositeCommandElements
		{
			get
			{
				ArrayList list = new ArrayList();
                TxRoboticCompositeCommand txCommand = m_txCommand as TxRoboticCompositeCommand;
                // An invalid composite command falls back to the elements held locally, and an
                // empty list is returned if there are none.
                if (txCommand != null && txCommand.IsValid())
				{
					try
					{
						list = txCommand.Elements;
					}
					catch
					{
					}
				}
                else if (m_cmdElements != null)
                {
                    list = m_cmdElements;
                }
				return list;
			}
		}

		/// <summary>
		/// returns the number of composite command elements
		/// </summary>
		public int CompositeCommandElementsCount
		{
			get
			{
				// -99999 signals that the element list itself is null.
				if (this.CompositeCommandElements == null)
				{
					return -99999;
				}
				// Each count rebuilds the element list from the command, which matters inside
				// loops.
				return this.CompositeCommandElements.Count;
			}
		}

		/// <summary>
		/// returns true if this is a composite command
		/// </summary>
		public bool IsComposite
		{
			get
			{
                // Any TxRoboticCompositeCommand counts as composite, even when it is invalid or
                // empty. Local elements count only when the list is non-empty.
                return ((m_txCommand as TxRoboticCompositeCommand) != null) || ((m_cmdElements != null) && (m_cmdElements.Count > 0));
			}
		}

		/// <summary>
		/// returns true if the simulation command is from the default controller
		/// </summary>
		public bool IsSimulationCommandFromDefaultController
		{
			get
			{
                string sCmdStr = null;
                if (this.IsComposite)
				{
                    // For composite commands the keyword is the first string element. If element 0
                    // is not a string element, the result is null, which gives false.
                    sCmdStr = this.GetStringElement(0);
				}
				else 
				{
					sCmdStr = this.Text;
				}
				return IsSimulationCommandStringFromDefaultController(sCmdStr);
			}
		}

		public bool IsNotifySimulationCommandFromDefaultController
		{
			get
			{
                string sCmdStr;
                if (this.IsComposite)
				{
                    sCmdStr = this.GetStringElement(0);
				}
				else 
				{
					sCmdStr = this.Text;
				}
				// This tests for '#' followed by a word starting with NOTIFY, in any case, and
				// ignores spaces after the '#'. For example, "#  notifyX" gives true.
				return (sCmdStr != null && sCmdStr.StartsWith("#") && sCmdStr.TrimStart('#').Trim().ToUpperInvariant().StartsWith("NOTIFY"));
			}
		}

		public bool IsWeldCommandFromDefaultController
		{
			get
			{
				string sCmdStr = this.Text;
				// Only the exact word WELD after the '#' counts. For example, "# weld" gives true
				// and "# Weld 1" gives false.
				return (sCmdStr != null && sCmdStr.StartsWith("#") && sCmdStr.TrimStart('#').Trim().ToUpperInvariant() == "WELD");
			}
		}

        /// <summary>
        /// If the robot command is customized (coded in C#) and you implemented IOlpCommandServices
        /// then you can return here a list of PRAGMA data types needed for this command - see
        /// sample in RoboticMacroActive sample project
        /// </summary>
        public List<string> ConnectedCustomizedDataTypes
        {
            get
            {
                if (!this.IsCustomizedCommand)
                {
                    return null;
                }

                try
                {
                    return OlpCommandServices_GetConnectedDataTypes();
                }
                catch (Exception ex)
                {
                    if (ex is System.MissingMethodException)
                    {
                        // Only MissingMethodException is reported, as a controller/version
                        // mismatch. Any other failure quietly yields null.
                        m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
                    }
                    return null;
                }
            }
        }

        public string DownSimulationMarkup
        {
            get
            {
                if (m_txCommand == null)
                {
                    return null;
                }
                // The markup exists only for commands backed by a TxRoboticCommand. For example,
                // id 42 gives "{{TX_CMD ID42}}".
                return string.Format(C_STR_DOWN_SIMULATION_MARKUP_FMT, m_txCommand.Id);
            }
        }

        /// <summary>
        /// return connected data types of customized commands (RoboticMacroActive sample project)
        /// </summary>
        private List<string> OlpCommandServices_GetConnectedDataTypes()
        {
            if (m_app.RobotSystem.OlpCommandServices != null)
            {
                return m_app.RobotSystem.OlpCommandServices.GetConnectedDataTypes(this.TxCommand.Name);
            }
            return null;
        }

		/// <summary>
		/// returns true if the simulation command string is from the default controller
		/// </summary>
        public static bool IsSimulationCommandStringFromDefaultController(string sCommandText)
		{
			if (sCommandText == null)
			{
				return false;
			}
			// Regex.Split always returns at least one item, so the command is from the default
			// controller when it starts with '#' and its first word is not Notify-prefixed. For
			// example, "# Move" gives true, "# NotifyProcessingTargetEnded" gives false, and
			// "Move" gives false.
			string[] aryParsed = Regex.Split(sCommandText.TrimStart('#').Trim(), @"\s+"); // we split the commands by space
			if (aryParsed.Length >= 1 && sCommandText.StartsWith("#") && !C_REGEX_STANDARD_COMMAND_NOTIFY.IsMatch(aryParsed[0]))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// returns true if the underlying command is valid (or there is none)
		/// </summary>
		public bool IsValid()
		{
			// An instance with no TxRoboticCommand counts as valid.
			return m_txCommand == null || m_txCommand.IsValid();
		}

		/// <summary>
		/// compares by the underlying command, the notified sub operation or the customized command line
		/// </summary>
		public override bool Equals(object obj)
		{
			COlpUtilRoboticOperation op;
			COlpUtilRoboticOperation otherOp;
			COlpUtilRoboticCommand otherCmd = obj as COlpUtilRoboticCommand;
			// Branch order matters: a command with a TxCommand is compared only by that command,
			// and the notify checks apply only when TxCommand is null.
			if (this.TxCommand != null)
			{
				if (otherCmd != null)
				{
					if (otherCmd.TxCommand != null && otherCmd.TxCommand == this.TxCommand)
					{
						return true;
					}
				}
				else if (obj is TxRoboticCommand && obj as TxRoboticCommand == this.TxCommand)
				{
					return true;
				}
			}
			else if (this.IsNotifySubOperationEndedCommand(out op))
			{
				if (otherCmd != null && otherCmd.IsNotifySubOperationEndedCommand(out otherOp) && op.Equals(otherOp))
				{
					return true;
				}
			}
			else if (this.IsNotifySubOperationStartedCommand(out op))
			{
				if (otherCmd != null && otherCmd.IsNotifySubOperationStartedCommand(out otherOp) && op.Equals(otherOp))
				{
					return true;
				}
			}
			else if (otherCmd != null && this.ParentCustomizedCommand != null && this.ParentCustomizedCommand.Equals(otherCmd.ParentCustomizedCommand) && m_app is COlpUtilMopSim && this.CustomizedSimulationLayerLineIndex == otherCmd.CustomizedSimulationLayerLineIndex)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Commands without a TxCommand hash by reference.
			if (this.TxCommand != null)
			{
				return this.TxCommand.GetHashCode();
			}
			return base.GetHashCode();
		}

		/// <summary>
		/// sets the application layer object
		/// </summary>
		internal void SetApplicationLayer(COlpUtilApplicationLayer app)
		{
			m_app = app;
		}

		/// <summary>
		/// sets the parent operation (when moved or inserted to new operation)
		/// </summary>
		internal void SetParentOperation(IOlpUtilMotionParametrizableObjectWithCommands obj)
		{
			m_parentOperation = obj;
		}

		/// <summary>
		/// returns the TX customized command name
		/// </summary>
		internal string CustomizedCommandName
		{
			get
			{
				TxRoboticCompositeCommand txCompCustoCommand = m_txCommand as TxRoboticCompositeCommand;
				if (txCompCustoCommand != null && txCompCustoCommand.IsValid())
				{
					// The customized name comes from the XML reference. If that is empty it falls
					// back to the command name.
					string sCustomizedCommandName = txCompCustoCommand.GetCustomizedXmlReference();
					if (sCustomizedCommandName == null || sCustomizedCommandName == string.Empty)
					{
						// the command was created with C# not TUNE
						sCustomizedCommandName = txCompCustoCommand.Name;
					}
					
					return sCustomizedCommandName;
				}
				return m_customizedCommandName;
			}
		}
		
		/// <summary>
		/// sets/gets the customized command's dialog name
		/// </summary>
		public string CustomizedCommandDialogName
		{
			get
			{
				TxRoboticCompositeCommand txCompCustoCommand = m_txCommand as TxRoboticCompositeCommand;
				if (txCompCustoCommand != null && txCompCustoCommand.IsValid())
				{
					return GetCustomAttribute(txCompCustoCommand, C_ATTR_CUSTOMIZED_COMMAND_DIALOG_NAME);
				}
				return m_customizedCommandDialogName;
			}
			set
			{
				TxRoboticCompositeCommand txCompCustoCommand = m_txCommand as TxRoboticCompositeCommand;
				if (txCompCustoCommand != null && txCompCustoCommand.IsValid())
				{
					SetCustomAttribute(txCompCustoCommand, C_ATTR_CUSTOMIZED_COMMAND_DIALOG_NAME, value);
				}
				else
				{
					m_customizedCommandDialogName = value;
				}
			}
		}

		/// <summary>
		/// sets/gets the customized command id for knowing the definition part (OLP.xml)
		/// </summary>
		public string CustomizedCommandId
		{
			get
			{
				TxRoboticCompositeCommand txCompCustoCommand = m_txCommand as TxRoboticCompositeCommand;
				if (txCompCustoCommand != null && txCompCustoCommand.IsValid())
				{
					return GetCustomAttribute(txCompCustoCommand, C_ATTR_CUSTOMIZED_COMMAND_ID);
				}
				return m_customizedCommandId;
			}
			set
			{
				TxRoboticCompositeCommand txCompCustoCommand = m_txCommand as TxRoboticCompositeCommand;
                if (txCompCustoCommand != null && txCompCustoCommand.IsValid())
				{
					SetCustomAttribute(txCompCustoCommand, C_ATTR_CUSTOMIZED_COMMAND_ID, value);
				}
				else
				{
					m_customizedCommandId = value;
				}
			}
		}

        public bool ForceSimProgramView
        {
            get 
            { 
                return m_bForceSimProgramView; 
            }
            set 
            { 
                m_bForceSimProgramView = value; 
            }
        }

		/// <summary>
		/// returns the text representation with invalid marker if CustomizedCommandName contains only part of the command
		/// </summary>
		internal string GetInvalidPartialText(bool bInsertInvalidPrefix)
		{
			string sTxt = string.Empty;
			if (m_txCommand as TxRoboticCompositeCommand != null)
			{
				try
				{
					sTxt = GetCommandStringFromElements((m_txCommand as TxRoboticCompositeCommand).Elements);
				}
				catch
				{
				}
			}
			if (bInsertInvalidPrefix)
			{
				return string.Format(C_STR_INVALID_ROBOTIC_COMMAND_FMT, sTxt);
			}
			return sTxt;
		}

		/// <summary>
		/// returns true if this command is a custom notification 
		/// in "# NotifySubOperationExecutionStarted" signature,
		/// extracting the relevant related operation
		/// </summary>
		internal bool IsNotifySubOperationStartedCommand(out COlpUtilRoboticOperation op)
		{
			op = null;
            if (IsComposite && GetStringElement(0) == COlpUtilRoboticCommand.C_STR_NOTIFY_SUB_OPERATION_EXECUTION_STARTED_DEFAULT_COMMAND)
			{
                ITxOrderedCompoundOperation subOp = GetObjectElement(1) as ITxOrderedCompoundOperation;
				if (subOp != null)
				{
					op = new COlpUtilRoboticOperation(subOp, m_app, null);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// returns true if this command is a custom notification 
		/// in "# NotifySubOperationExecutionEnded" signature,
		/// extracting the relevant related operation
		/// </summary>
		internal bool IsNotifySubOperationEndedCommand(out COlpUtilRoboticOperation op)
		{
			op = null;
			if (this.IsComposite && this.GetStringElement(0) == COlpUtilRoboticCommand.C_STR_NOTIFY_SUB_OPERATION_EXECUTION_ENDED_DEFAULT_COMMAND)
			{
                ITxOrderedCompoundOperation subOp = GetObjectElement(1) as ITxOrderedCompoundOperation;
				if (subOp != null)
				{
					op = new COlpUtilRoboticOperation(subOp, m_app, null);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// sets/gets the original parent customized command (in this command is internal)
		/// </summary>
		public COlpUtilRoboticCommand ParentCustomizedCommand
		{ 
			get
			{
				return m_oParentCustomizedCommand;
			}
			set
			{
				m_oParentCustomizedCommand = value;
			}
		}

		/// <summary>
		/// sets/gets the line index of this command in the customized simulation layer
		/// </summary>
		internal int CustomizedSimulationLayerLineIndex
		{ 
			get
			{
				return m_iCustomizedSimulationLayerLineIndex;
			}
			set
			{
				m_iCustomizedSimulationLayerLineIndex = value;
			}
		}

        /// <summary>
        /// sets/gets the location object that has this customized command
        /// </summary>
        internal COlpUtilLocation ParentCustomizedLocation
        {
            get
            {
                return m_oParentCustomizedLocation;
            }
            set
            {
                m_oParentCustomizedLocation = value;
            }
        }

        /// <summary>
        /// sets/gets the simulation program view string
        /// </summary>
        public string SimProgramView
        {
            get
            {
                return m_sSimProgramView;
            }
            set
            {
                m_sSimProgramView = value;
            }
        }

        internal bool ForceDebugNote
        {
            get
            {
                return m_bForceDebugNote;
            }
        }


        /// <summary>
		/// get the object value of a composite command element
		/// </summary>
		public ITxObject GetObjectElement(int idx)
		{
			if (!this.IsComposite)
			{
				return null;
			}
			ITxObject obj = null;
			// The upper bound is checked here. An index below zero throws inside the try and
			// yields the no-value result.
			if (this.CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandTxObjectElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandTxObjectElement;
					if (elem != null)
					{
						obj = elem.Value as ITxObject;
					}
				}
				catch
				{
					obj = null;
				}
			}
			return obj;
		}

		/// <summary>
		/// get the string value of a composite command element
		/// </summary>
		public string GetStringElement(int idx)
		{
			if (!this.IsComposite)
			{
				return null;
			}
			string sTxt = null;
			if (this.CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandStringElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandStringElement;
					if (elem != null)
					{
						sTxt = elem.Value as string;
					}
				}
				catch
				{
					sTxt = null;
				}
			}
			return sTxt;
		}

		/// <summary>
		/// get the int value of a composite command element
		/// </summary>
		public int GetIntElement(int idx)
		{
			if (!this.IsComposite)
			{
				return -99999;
			}
			// -99999 is the no-value result for integers, also returned for non-composites and
			// out-of-range indices.
			int iVal = -99999;
			if (this.CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandIntElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandIntElement;
					if (elem != null)
					{
						iVal = elem.Value;
					}
					else
					{
						// If the element is not an int element, its string form is parsed instead.
						string sVal = GetStringElement(idx);
						if (sVal != null)
						{
							iVal = COlpUtilMisc.StringToInt(sVal);
						}
					}
				}
				catch
				{
					iVal = -99999;
				}
			}
			return iVal;
		}

		/// <summary>
		/// get the double value of a composite command element
		/// </summary>
		public double GetDoubleElement(int idx)
		{
			if (!this.IsComposite)
			{
				return -999999.270471;
			}
			// -999999.270471 is the no-value result for doubles, and SetSimKeyword(string, double)
			// treats the same number as empty.
			double dVal = -999999.270471;
			if (this.CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandDoubleElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandDoubleElement;
                    if (elem != null)
                    {
                        dVal = elem.Value;
                    }
                    else
                    {
                        // If the element is not a double element, its string form is parsed
                        // instead.
                        string sVal = this.GetStringElement(idx);
                        if (sVal != null)
                        {
                            dVal = COlpUtilMisc.StringToDouble(sVal);
                        }
                    }

				}
				catch
				{
					dVal = -999999.270471;
				}
			}
			return dVal;
		}

		/// <summary>
		/// get the bool value of a composite command element
		/// </summary>
		public EnumOlpUtilBool GetBoolElement(int idx)
		{
			if (!this.IsComposite)
			{
				return EnumOlpUtilBool.UNDEFINED;
            }
			EnumOlpUtilBool eVal = EnumOlpUtilBool.UNDEFINED;
			if (this.CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandBoolElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandBoolElement;
                    if (elem != null)
                    {
                        eVal = elem.Value ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.FALSE;
                    }
                    else
                    {
						// If the element is not a bool element, its string form is converted
						// instead, and UNDEFINED means no value.
						string sVal = this.GetStringElement(idx);
						if (sVal != null)
						{
							eVal = COlpUtilMisc.StringToEnumOlpUtilBool(sVal);
						}
					}

				}
				catch
				{
					eVal = EnumOlpUtilBool.UNDEFINED;
				}
			}
			return eVal;
		}

        public decimal GetDecimalElement(int idx)
        {
            if (!IsComposite)
            {
                return -999999.270471m;
			}
			if (CompositeCommandElementsCount <= idx)
			{
				return -999999.270471m;
			}
			decimal dVal = -999999.270471m;
            // Matching is on the full type name, namespace included. There is no try block here,
            // so an index below zero or a failed conversion throws to the caller.
            switch (CompositeCommandElements[idx].GetType().ToString())
            {
            case "Tecnomatix.Engineering.TxRoboticCompositeCommandBoolElement":
					dVal = System.Convert.ToDecimal(GetBoolElement(idx));
                    break;
            case "Tecnomatix.Engineering.TxRoboticCompositeCommandDoubleElement":
					dVal = System.Convert.ToDecimal(GetDoubleElement(idx));
                break;
            case "Tecnomatix.Engineering.TxRoboticCompositeCommandIntElement":
					dVal = System.Convert.ToDecimal(GetIntElement(idx));
                    break;
            case "Tecnomatix.Engineering.TxRoboticCompositeCommandStringElement":
					dVal = System.Convert.ToDecimal(GetStringElement(idx));
                    break;
            case "Tecnomatix.Engineering.TxRoboticCompositeCommandObjectElement":
					dVal = System.Convert.ToDecimal(GetObjectElement(idx));
                    break;
            }
            return dVal;
        }

        /// <summary>
        /// returns the transformation value of a command's element
        /// </summary>
        public TxTransformation GetTransformationElement(int idx)
        {
            if (!IsComposite)
            {
                return null;
            }

            TxTransformation txTrans = null;
			if (CompositeCommandElementsCount > idx)
			{
				try
				{
                    TxRoboticCompositeCommandTransformationElement elem = this.CompositeCommandElements[idx] as TxRoboticCompositeCommandTransformationElement;
                    if (elem != null)
                    {
                        // A new TxTransformation is built from the element value, so the caller
                        // can change it without touching the element.
                        txTrans = new TxTransformation(elem.Value);
                    }
                }
				catch
				{
                    txTrans = null;
				}
			}
            return txTrans;
        }

		/// <summary>
		/// set the key word for simulation customized command replacements
		/// </summary>
		public void SetSimKeyword(string sKey, ITxObject obj)
		{
			if (obj != null)
			{
				m_dicSimKeyword[sKey] = obj.Name;
			}
			else
			{
				m_dicSimKeyword[sKey] = string.Empty;
			}
			// Clearing the flag makes the next Text read apply the new keyword value.
			m_bTextCacheEnable = false;
		}

		/// <summary>
		/// set the key word for simulation customized command replacements
		/// </summary>
		public void SetSimKeyword(string sKey, COlpUtilTxObject obj)
		{
			if (obj != null)
			{
				m_dicSimKeyword[sKey] = obj.Name;
			}
			else
			{
				m_dicSimKeyword[sKey] = string.Empty;
			}
			m_bTextCacheEnable = false;
		}

		/// <summary>
		/// set the key word with double for simulation customized command replacements
		/// </summary>
		public void SetSimKeyword(string sKey, double dVal)
		{
			// The no-value sentinel clears the keyword to empty instead of printing the number.
			if (dVal != -999999.270471)
			{
				m_dicSimKeyword[sKey] = COlpUtilMisc.DoubleToString(dVal);
			}
			else
			{
				m_dicSimKeyword[sKey] = string.Empty;
			}
			m_bTextCacheEnable = false;
		}
		
		/// <summary>
		/// set the key word with string for simulation customized command replacements
		/// </summary>
		public void SetSimKeyword(string sKey, string sVal)
		{
			if (sVal != null)
			{
				m_dicSimKeyword[sKey] = sVal;
			}
			else
			{
				m_dicSimKeyword[sKey] = string.Empty;
			}
			m_bTextCacheEnable = false;
		}

		/// <summary>
		/// set the key word with bool for simulation customized command replacements
		/// </summary>
		public void SetSimKeyword(string sKey, bool bVal)
		{
			// Bools are substituted as the literal words TRUE or FALSE.
			m_dicSimKeyword[sKey] = bVal ? "TRUE" : "FALSE";
			m_bTextCacheEnable = false;
		}

        /// <summary>
        /// return customized data name by giving the customized data type
        /// </summary>
        public string GetCustomizedDataName(string sDataType, ITxOperation robOp)
        {
            try
            {
                return OlpCommandServices_GetDataName(sDataType, robOp);
            }
            catch (Exception ex)
            {
                if (ex is System.MissingMethodException)
                {
                    m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
                }
                return null;
            }
        }

        /// <summary>
        /// return customized data download representation by giving the customized data type
        /// </summary>
        public string[] GetCustomizedDataDownloadRepresentation(string sDataType, ITxOperation robOp)
        {
            try
            {
                List<string> list = OlpCommandServices_GetDataDownloadRepresentation(sDataType, robOp);
                // When no command services exist the helper returns null, so list.Count throws.
                // That lands in the catch, and null is returned without a report.
                string[] aryStr = new string[list.Count];
                list.CopyTo(aryStr);
                return aryStr;
            }
            catch (Exception ex)
            {
                if (ex is System.MissingMethodException)
                {
                    m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", m_app.RobotSystem.Controller.Name, ex.Message);
                }
                return null;
            }
        }


		/// <summary>
		/// static method - creates and returns a simulation move command
		/// </summary>
		private static COlpUtilRoboticCommand CreateSimMoveCommand(COlpUtilApplicationLayer app, string sMoveCmd, COlpUtilLocation loc, HybridDictionary motionParams)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(sMoveCmd);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(loc.TxLocation);
			alCmdElts.Add(elt2);

			if (motionParams != null && motionParams.Count > 0)
			{
				string sParamsTxt = string.Empty;
				foreach (DictionaryEntry entry in motionParams)
				{
					string sParamName = entry.Key as string;
					string sParamValStr = entry.Value as string;
					// Each parameter becomes "[name = value]" with no separator. For example,
					// Speed = "100" and Zone = "fine" give "[Speed = 100][Zone = fine]".
					sParamsTxt += string.Format("[{0} = {1}]", sParamName, sParamValStr);
				}

				TxRoboticCompositeCommandStringElement elt3 = new TxRoboticCompositeCommandStringElement(sParamsTxt);
				alCmdElts.Add(elt3);
			}
			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

		/// <summary>
		/// static method - creates and returns a simulation move command
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimMoveCommand(COlpUtilApplicationLayer app, COlpUtilLocation loc, HybridDictionary motionParams)
		{
			return CreateSimMoveCommand(app, "# Move", loc, motionParams);
		}

		/// <summary>
		/// static method - creates and returns a simulation move command
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimMoveJCommand(COlpUtilApplicationLayer app, COlpUtilLocation loc, HybridDictionary motionParams)
		{
			return CreateSimMoveCommand(app, "# MoveJ", loc, motionParams);
		}

		/// <summary>
		/// static method - creates and returns a simulation move command
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimMoveLCommand(COlpUtilApplicationLayer app, COlpUtilLocation loc, HybridDictionary motionParams)
		{
			return CreateSimMoveCommand(app, "# MoveL", loc, motionParams);
		}

		/// <summary>
		/// static method - creates and returns a simulation connect command
		///  "# Connect " deviceobj jointobj [ idx ]
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimConnectCommand(COlpUtilApplicationLayer app, ITxDevice deviceObj, TxJoint jointObj, int idx)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement("# Connect ");
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(deviceObj);
			alCmdElts.Add(elt2);

			TxRoboticCompositeCommandTxObjectElement elt3 = new TxRoboticCompositeCommandTxObjectElement(jointObj);
			alCmdElts.Add(elt3);

			TxRoboticCompositeCommandIntElement elt4 = new TxRoboticCompositeCommandIntElement(idx);
			alCmdElts.Add(elt4);

			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

		/// <summary>
		/// static method - creates and returns a simulation disconnect command
		///  "# Disconnect " deviceobj
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimDisconnectCommand(COlpUtilApplicationLayer app, ITxDevice deviceObj)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement("# Disconnect ");
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(deviceObj);
			alCmdElts.Add(elt2);

			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

		/// <summary>
		/// static method - creates and returns a simulation attach command
		/// "# Attach " object parentobj
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimAttachCommand(COlpUtilApplicationLayer app, ITxObject fromObj, ITxObject toObj)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement("# Attach ");
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(fromObj);
			alCmdElts.Add(elt2);

			TxRoboticCompositeCommandTxObjectElement elt3 = new TxRoboticCompositeCommandTxObjectElement(toObj);
			alCmdElts.Add(elt3);

			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

		/// <summary>
		/// static method - creates and returns a simulation detach command
		/// "# Detach " object
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimDetachCommand(COlpUtilApplicationLayer app, ITxObject obj)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement("# Detach ");
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(obj);
			alCmdElts.Add(elt2);

			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

		/// <summary>
		/// static method - creates and returns a simulation wait signal command
		/// # WaitSignal SignalVariable Value
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimWaitSignalCommand(COlpUtilApplicationLayer app, string signalName, int signalVal)
		{
			return new COlpUtilRoboticCommand(string.Format("# WaitSignal {0} {1}", signalName, signalVal), app);
		}

		/// <summary>
		/// static method - creates and returns a simulation wait time command
		/// # WaitTime Time
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimWaitTimeCommand(COlpUtilApplicationLayer app, double dTime)
		{
			// The time is formatted with the current culture, so 0.5 may appear as "0,5".
			return new COlpUtilRoboticCommand(string.Format("# WaitTime {0}", dTime), app);
		}

		/// <summary>
		/// static method - creates and returns a simulation gun to state command
		/// # GunToState
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimGunToStateCommand(COlpUtilApplicationLayer app)
		{
			return new COlpUtilRoboticCommand("# GunToState", app);
		}

		/// <summary>
		/// static method - creates and returns a simulation send signal command
		/// # Send SignalVariable Value
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimSendSignalCommand(COlpUtilApplicationLayer app, string signalName, int signalVal)
		{
			return new COlpUtilRoboticCommand(string.Format("# Send {0} {1}", signalName, signalVal), app);
		}

		/// <summary>
		/// static method - creates and returns a simulation set variable command
		/// # SetVariable Name Expression"
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimSetVariableCommand(COlpUtilApplicationLayer app, string sVarName, string sExpr)
		{
			return new COlpUtilRoboticCommand(string.Format("# SetVariable {0} {1}", sVarName, sExpr), app);
		}

		/// <summary>
		/// static method - creates and returns a simulation set signal command
		/// # SetSignal Name Expression"
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimSetSignalCommand(COlpUtilApplicationLayer app, string sSignalName, string sExpr)
		{
			return new COlpUtilRoboticCommand(string.Format("# SetSignal {0} {1}", sSignalName, sExpr), app);
		}

		/// <summary>
		/// static method - creates and returns 2 or 3 simulation drive device commands
		/// 1st: "# Destination " gun
		/// 2nd: "# Drive " poseName
		/// 3rd: "# WaitDevice " poseName
		/// </summary>
		public static COlpUtilRoboticCommand[] CreateSimDriveDeviceCommands(COlpUtilApplicationLayer app, ITxDevice gun, string poseName, bool waitDevice)
		{
			// The array holds two commands, or three when waitDevice is true. The pose-name
			// element is shared by the Drive and WaitDevice commands.
			COlpUtilRoboticCommand[] aryDriveCmds = new COlpUtilRoboticCommand[waitDevice ? 3 : 2];

			ArrayList alCmdElts2 = new ArrayList();
			ArrayList alCmdElts3 = new ArrayList();
            ArrayList alCmdElts4 = new ArrayList();

			TxRoboticCompositeCommandStringElement elt2 = new TxRoboticCompositeCommandStringElement("# Destination ");
			alCmdElts2.Add(elt2);

			TxRoboticCompositeCommandTxObjectElement elt3 = new TxRoboticCompositeCommandTxObjectElement(gun);
			alCmdElts2.Add(elt3);

			aryDriveCmds[0] = new COlpUtilRoboticCommand(alCmdElts2, app);

			TxRoboticCompositeCommandStringElement elt4 = new TxRoboticCompositeCommandStringElement("# Drive ");
			alCmdElts3.Add(elt4);

			TxRoboticCompositeCommandStringElement elt5 = new TxRoboticCompositeCommandStringElement(poseName);
			alCmdElts3.Add(elt5);

			aryDriveCmds[1] = new COlpUtilRoboticCommand(alCmdElts3, app);

			if (waitDevice)
			{
				TxRoboticCompositeCommandStringElement elt6 = new TxRoboticCompositeCommandStringElement("# WaitDevice ");
				alCmdElts4.Add(elt6);

				alCmdElts4.Add(elt5);

				aryDriveCmds[2] = new COlpUtilRoboticCommand(alCmdElts4, app);
			}
			return aryDriveCmds;
		}

		/// <summary>
		/// static method - creates and returns a simulation call path command
		/// "# CallPath " Operation
		/// </summary>
		public static COlpUtilRoboticCommand CreateSimCallPathCommand(COlpUtilApplicationLayer app, COlpUtilRobotSystemRoboticOperation pathOp)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement("# CallPath ");
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(pathOp.TxOperation);
			alCmdElts.Add(elt2);

			return new COlpUtilRoboticCommand(alCmdElts, app);
		}

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallPathExecutionStarted" command 
        /// showing the user this is the start of a path (directed from AP 'Program Path')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallPathExecutionStartedCommand(COlpUtilApplicationLayer app, COlpUtilRobotSystemRoboticOperation pathOp)
        {
            ArrayList alCmdElts = new ArrayList();

            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_PATH_EXECUTION_STARTED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(pathOp.TxOperation);
            alCmdElts.Add(elt2);

            // The view is set after the constructor runs, because the elements constructor sets no
            // view. Forcing the view makes the simulation program show this text instead of the
            // command.
            return new COlpUtilRoboticCommand(alCmdElts, app)
                {
                    m_sSimProgramView = C_STR_NOTIFY_CALL_PATH_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW + pathOp.Name,
                    ParentCustomizedCommand = null,
                    m_bForceSimProgramView = true
                };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallPathExecutionEnded" command 
        /// showing the user this is the end of a path (directed from AP 'Return Path')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallPathExecutionEndedCommand(COlpUtilApplicationLayer app, COlpUtilRobotSystemRoboticOperation pathOp)
        {
            ArrayList alCmdElts = new ArrayList();

            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_PATH_EXECUTION_ENDED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(pathOp.TxOperation);
            alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_PATH_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW + pathOp.Name,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallProgExecutionStarted" command 
        /// showing the user this is the start of a program (directed from AP 'Call Program')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallProgExecutionStartedCommand(COlpUtilApplicationLayer app, COlpUtilRoboticProgram prog)
        {
            ArrayList alCmdElts = new ArrayList();
            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(C_STR_NOTIFY_CALL_PROG_EXECUTION_STARTED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(prog.TxProgram);
            alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_PROG_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW + prog.Name,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallProgExecutionEnded" command 
        /// showing the user this is the end of a program (directed from AP 'Return from Program')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallProgExecutionEndedCommand(COlpUtilApplicationLayer app, COlpUtilRoboticProgram prog)
        {
            ArrayList alCmdElts = new ArrayList();
            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(C_STR_NOTIFY_CALL_PROG_EXECUTION_ENDED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(prog.TxProgram);
            alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_PROG_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW + prog.Name,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

		/// <summary>
		/// static method - creates and returns a simulation no notification custom "# NotifyCallMacroExecutionStarted" command 
		/// showing the user this is the start of a macro (directed from AP 'call macro')
		/// </summary>
		internal static COlpUtilRoboticCommand CreateSimNotifyCallMacroExecutionStartedCommand(COlpUtilApplicationLayer app, string macro)
		{
			ArrayList alCmdElts = new ArrayList();
			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_MACRO_EXECUTION_STARTED_DEFAULT_COMMAND);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandStringElement elt2 = new TxRoboticCompositeCommandStringElement(macro);
			alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_MACRO_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW + macro,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
		}

		/// <summary>
		/// static method - creates and returns a simulation no notification custom "# NotifyCallMacroExecutionEnded" command 
		/// showing the user this is the end of a macro (directed from AP 'return name')
		/// </summary>
		internal static COlpUtilRoboticCommand CreateSimNotifyCallMacroExecutionEndedCommand(COlpUtilApplicationLayer app, string macro)
		{
			ArrayList alCmdElts = new ArrayList();
			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_MACRO_EXECUTION_ENDED_DEFAULT_COMMAND);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandStringElement elt2 = new TxRoboticCompositeCommandStringElement(macro);
			alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_MACRO_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW + macro,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallFunctionExecutionStarted" command 
        /// showing the user this is the start of a function (directed from AP 'Call Function')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallFunctionExecutionStartedCommand(COlpUtilApplicationLayer app, string func, string mod)
        {
            ArrayList alCmdElts = new ArrayList();
            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_STARTED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandStringElement elt2 = new TxRoboticCompositeCommandStringElement(func);
            alCmdElts.Add(elt2);

            TxRoboticCompositeCommandStringElement elt3 = new TxRoboticCompositeCommandStringElement(mod);
            alCmdElts.Add(elt3);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW + func + " " + mod,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyCallFunctionExecutionEnded" command 
        /// showing the user this is the end of a function (directed from AP 'return from function')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyCallFunctionExecutionEndedCommand(COlpUtilApplicationLayer app, string func, string mod)
        {
            ArrayList alCmdElts = new ArrayList();
            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_ENDED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandStringElement elt2 = new TxRoboticCompositeCommandStringElement(func);
            alCmdElts.Add(elt2);

            TxRoboticCompositeCommandStringElement elt3 = new TxRoboticCompositeCommandStringElement(mod);
            alCmdElts.Add(elt3);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_CALL_FUNCTION_EXECUTION_ENDED_DEFAULT_COMMAND_VIEW + func + " " + mod,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifySubOperationExecutionStarted" command to be added just before a custom command 
        /// showing the user this is the start of a sub operation part of a path (directed from AP 'Program Path')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifySubOperationExecutionStartedCommand(COlpUtilApplicationLayer app, COlpUtilOperation pathOp)
        {
            ArrayList alCmdElts = new ArrayList();

            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_SUB_OPERATION_EXECUTION_STARTED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(pathOp.TxOperation);
            alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_NOTIFY_SUB_OPERATION_EXECUTION_STARTED_DEFAULT_COMMAND_VIEW + pathOp.Name,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifySubOperationExecutionEnded" command
        /// showing the user this is the end of a sub operation part of a path (directed from AP 'Return Path')
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifySubOperationExecutionEndedCommand(COlpUtilApplicationLayer app, COlpUtilOperation pathOp)
        {
            ArrayList alCmdElts = new ArrayList();
            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_SUB_OPERATION_EXECUTION_ENDED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(pathOp.TxOperation);
            alCmdElts.Add(elt2);

            // No view text is set here, so SimProgramView stays null.
            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

		/// <summary>
		/// static method - creates and returns a simulation no notification custom "# NotifyProcessingTargetEnded" command to be added at the end of a operation
		/// showing the user this is the end of a target processing, directed from AP 'Move To' and AP 'Off-line coating (?)'
		/// </summary>
		internal static COlpUtilRoboticCommand CreateSimNotifyProcessingTargetEndedCommand(COlpUtilApplicationLayer app, COlpUtilLocation loc)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_PROCESSING_TARGET_ENDED_DEFAULT_COMMAND);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(loc.TxLocation);
			alCmdElts.Add(elt2);

			// A debug note is forced, but the view is not.
			return new COlpUtilRoboticCommand(alCmdElts, app)
                {
                    m_sSimProgramView = C_STR_NOTIFY_PROCESSING_TARGET_ENDED_DEFAULT_COMMAND_VIEW + loc.Name,
                    m_bForceDebugNote = true
                };
		}

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# NotifyProcessingOperationCommandsEnded" command to be added at the end of a operation
        /// showing the user this is the end of a operation, directed from user program operation
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimNotifyProcessingOperationCommandsEnded(COlpUtilApplicationLayer app, COlpUtilRoboticOperation op)
        {
            ArrayList alCmdElts = new ArrayList();

            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_PROCESSING_OPERATION_COMMANDS_ENDED_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(op.TxOperation);
            alCmdElts.Add(elt2);

            // The view is explicitly null. Only the debug note is forced.
            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = null,
                m_bForceDebugNote = true
            };
        }

		/// <summary>
		/// static method - creates and returns a simulation no notification custom "# NotifyMovingToTargetEnded" command to be added after a move command
		/// showing the user this is the end of a target move, directed from AP 'Move To' and AP 'Load Paint/Gun(?)'
		/// </summary>
		internal static COlpUtilRoboticCommand CreateSimNotifyMovingToTargetEndedCommand(COlpUtilApplicationLayer app, COlpUtilLocation loc)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(loc.TxLocation);
			alCmdElts.Add(elt2);

			return new COlpUtilRoboticCommand(alCmdElts, app)
                {
                    m_sSimProgramView = C_STR_NOTIFY_MOVING_TO_TARGET_ENDED_DEFAULT_COMMAND_VIEW + loc.Name,
                    m_bForceDebugNote = true
                };
		}

		/// <summary>
		/// static method - creates and returns a simulation no notification custom "# CallAsyncOperation" command 
		/// showing the user to stop the ability to pause/stop before/after calling async operation
		/// </summary>
		internal static COlpUtilRoboticCommand CreateSimCallAsyncOperationCommand(COlpUtilApplicationLayer app, COlpUtilMultiRobotAsyncRoboticOperation asyncOp)
		{
			ArrayList alCmdElts = new ArrayList();

			TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(COlpUtilRoboticCommand.C_STR_CALL_ASYNC_OPERATION_DEFAULT_COMMAND);
			alCmdElts.Add(elt1);

			TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(asyncOp.TxOperation);
			alCmdElts.Add(elt2);

			return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_CALL_ASYNC_OPERATION_DEFAULT_COMMAND_VIEW,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
		}

        /// <summary>
        /// static method - creates and returns a simulation no notification custom "# CallRPSOperation" command 
        /// showing the user to stop the ability to pause/stop before/after calling RPS operation
        /// </summary>
        internal static COlpUtilRoboticCommand CreateSimCallRPSOperationCommand(COlpUtilApplicationLayer app, ITxRoboticOperation op)
        {
            ArrayList alCmdElts = new ArrayList();

            TxRoboticCompositeCommandStringElement elt1 = new TxRoboticCompositeCommandStringElement(C_STR_CALL_RPS_OPERATION_DEFAULT_COMMAND);
            alCmdElts.Add(elt1);

            TxRoboticCompositeCommandTxObjectElement elt2 = new TxRoboticCompositeCommandTxObjectElement(op);
            alCmdElts.Add(elt2);

            return new COlpUtilRoboticCommand(alCmdElts, app)
            {
                m_sSimProgramView = C_STR_CALL_RPS_OPERATION_DEFAULT_COMMAND_VIEW,
                ParentCustomizedCommand = null,
                m_bForceSimProgramView = true
            };
        }

		#region private methods

		/// <summary>
		/// returns the command's download representation
		/// </summary>
		private string[] GetDownloadRepresentation(bool bReportError)
		{
			if (!this.IsCustomizedCommand)
			{
                // standard command representation
                string[] aryRepr = new string[1];
				aryRepr[0] = this.Text;
				if (aryRepr[0] == null)
				{
					aryRepr[0] = GetInvalidPartialText(true);
				}
				return aryRepr;
			}

			// customized command,  representation taken from customized download layer
            string[] sDownRepr = m_app.RobotSystem.GetCommandRepresentation(TxOlpCommandLayerRepresentation.DOWNLOAD, m_txCommand as TxRoboticCompositeCommand, m_parentOperation);
			// A missing download layer is replaced only for a COlpUtilDownload application, and
			// other applications get null. The error is reported before the replacement, and the
			// "[Invalid] name" line is emitted only when markups are inserted.
			if (sDownRepr == null && m_app is COlpUtilDownload)
			{
                if (bReportError)
                {
                    ((m_app as COlpUtilDownload)).ReportFatalError("DOWN_CUSTOMIZED_OLP_DOWNLOAD_LAYER_NOT_FOUND", CustomizedCommandName);
                }
                // when simulation markups are inserted, an invalid marker line is downloaded instead
                if ((m_app as COlpUtilDownload).InsertSimulationMarkups)
                {
                    sDownRepr = new string[1];
                    sDownRepr[0] = string.Format(C_STR_INVALID_ROBOTIC_COMMAND_FMT, CustomizedCommandName);
                }
			}
            return sDownRepr;
		}

		/// <summary>
		/// returns a commands full text by going over the elements and printing
		/// </summary>
		private string GetCommandStringFromElements(ArrayList commandElements)
		{
            if (commandElements == null)
            {
                return null;
            }

            string sCmdStr = "";
			foreach (object element in commandElements)
			{
				try
				{
					// Every element is followed by a space, so the result always ends with a
					// space, and string elements that already end in a space produce two. A
					// failing element is written as "???" so the rest still prints.
					sCmdStr += (element as TxRoboticCompositeCommandElement).Text();
				}
				catch
				{
					sCmdStr += C_STR_INVALID_COMMAND_ELEMENT;
				}
				sCmdStr += " ";
			}
			return sCmdStr;
		}

		/// <summary>
		/// extracts and returns a commands customized attribute
		/// 2 ways to store customized command attributes:
		/// 1. New way, we store a string with attribute in txCommand.Text(!) e.g.: OLP_CUSTOMIZED_COMMAND_NAME=My Tool
		/// 2. Old way, we store the attribute in txCommand.Attributes, but this doesnt get copied to macroinstance
		/// </summary>
		private string GetCustomAttribute(TxRoboticCompositeCommand txCompCustoCommand, string sAttr)
		{
			if (txCompCustoCommand == null)
			{
				return null;
			}

			// new way - command text
			string sTxtAttr = null;
			try
			{
				sTxtAttr = txCompCustoCommand.Text;
			}
			catch
			{
				sTxtAttr = null;
			}
			if (sTxtAttr != null)
			{
				// Attributes live in the command text as "NAME=value" pairs joined by ';'. For
				// example, in "OLP_CUSTOMIZED_COMMAND_ID=7;OLP_CUSTOMIZED_COMMAND_NAME=My Tool"
				// the ID lookup returns "7". An empty value does not match ("[^;]+" needs at least
				// one character), so the lookup falls through to the attribute store.
				Match match = GetNewCustomAttributeRegex(sAttr).Match(sTxtAttr);
				if (match != null && match.Success)
				{
					return match.Groups[1].Value;
				}
			}
			// old way - command attributes
			string sRetVal = GetOldCustomAttribute(txCompCustoCommand, sAttr);
			if (sRetVal != null)
			{
				// perform conversion from old to new
				try
				{
					// This moves an attribute found only in the attribute store into the text
					// format and removes it from the store. A failure here is swallowed, and the
					// value read is still returned.
					txCompCustoCommand.Text = AppendNewCustomAttribute(txCompCustoCommand.Text, sAttr, sRetVal);
					txCompCustoCommand.RemoveAttribute(sAttr);
				}
				catch
				{
				}
			}
			return sRetVal;
		}

		/// <summary>
		/// sets the customized attributes in TxRoboticCompositeCommand
		/// # Using new way to store custom command values (command's string texts instead of using attributes that don't copy to macro instance)
		/// </summary>
		private void SetCustomAttribute(TxRoboticCompositeCommand txCompCustoCommand, string sAttr, string sVal)
		{
			if (txCompCustoCommand == null)
			{
				return;
			}

			// new way - command text
			string sNewCompCustoCommandText = txCompCustoCommand.Text;
			// Existing attributes are kept only when the text already holds one of the two known
			// attribute names; otherwise the whole command text is replaced. Replace removes every
			// "attr=value" for this attribute, and Trim(';') only cleans the ends. For example,
			// "A=1;B=2" setting A gives ";B=2", then "B=2", then "B=new;A=..." order as
			// "B=2;A=new". Removing a middle entry leaves ";;", as in "A=1;;C=3;B=x", which the
			// reader regex still parses.
			if (sNewCompCustoCommandText.Contains(C_ATTR_CUSTOMIZED_COMMAND_DIALOG_NAME) || sNewCompCustoCommandText.Contains(C_ATTR_CUSTOMIZED_COMMAND_ID))
			{
				sNewCompCustoCommandText = this.GetNewCustomAttributeRegex(sAttr).Replace(txCompCustoCommand.Text, string.Empty);
				// remove possible succeeding semi-colons when removing attributes
				sNewCompCustoCommandText = sNewCompCustoCommandText.Trim(';');
			}
			else
			{
				// no attributes we can start fresh
				sNewCompCustoCommandText = string.Empty;
			}
			sNewCompCustoCommandText = this.AppendNewCustomAttribute(sNewCompCustoCommandText, sAttr, sVal);
			try
			{
				txCompCustoCommand.Text = sNewCompCustoCommandText;
			}
			catch
			{
				// If the text cannot be written, the value goes to the attribute store instead,
				// where GetCustomAttribute finds it on its fallback path.
				this.SetOldCustomAttribute(txCompCustoCommand, sAttr, sVal);
			}
		}

		/// <summary>
		/// gets a commands attribute using the old(!) unmanaged way (ComponentAttribute).
		/// this is the "old way" that does not work if command is to be copied inside the macro definition
		/// and so is to be avoided if writing new code.
		/// </summary>
		private string GetOldCustomAttribute(TxRoboticCompositeCommand txCompCustoCommand, string sAttr)
		{
			try
			{
                // This returns null when the attribute is missing or not a string attribute, and
                // also when the lookup throws.
                TxStringAttribute objAttr = txCompCustoCommand.GetAttribute(sAttr) as TxStringAttribute;
				if (objAttr == null)
				{
					return null;
				}

				return objAttr.Value;
            }
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// sets a commands customized attribute using the old(!) unmanaged way (ComponentAttribute)
		/// this is the "old way" that does not work if command is to be copied inside the macro definition
		/// and so is to be avoided if writing new code.
		/// </summary>
		private void SetOldCustomAttribute(TxRoboticCompositeCommand txCompCustoCommand, string sAttr, string sVal)
		{
			// this is the "old way" that does not work if command is to be copied inside the macro definition
			// and so is to be avoided if writing new code.
			TxAttribute txAttr = new TxStringAttribute(sAttr, sVal);
			// Important for commands creating on the fly to be copied for macro instances!
			// Needs to be set for copying to be performed (not default!)
			txAttr.ShouldBeCopiedAsInstanceAttribute = true;
			txCompCustoCommand.SetAttribute(txAttr);
		}

		/// <summary>
		/// utility attr method
		/// </summary>
		private string AppendNewCustomAttribute(string sText, string sAttr, string sVal)
		{
			// sText must not be null. For example, ("", "X", "1") gives "X=1", and ("A=1", "X",
			// "1") gives "A=1;X=1". A trailing ';' is not doubled.
			if (sText != string.Empty && !sText.EndsWith(";"))
			{
				sText += ';';
			}
			return sText + string.Format("{0}={1}", sAttr, sVal);
		}

		/// <summary>
		/// utility regex method
		/// </summary>
		private Regex GetNewCustomAttributeRegex(string sAttr)
		{
			// sAttr is placed in the pattern unescaped. The two attribute names used here contain
			// only letters and underscores, so they match literally. The pattern is not anchored,
			// so it matches anywhere in the text.
			return new Regex(string.Format(@"{0}=([^;]+)", sAttr));
		}

        /// <summary>
        /// return customized data download representation by giving the customized data type (RoboticMacroActive sample project)
        /// </summary>
        private List<string> OlpCommandServices_GetDataDownloadRepresentation(string sDataType, ITxOperation robOp)
        {
            if (m_app.RobotSystem.OlpCommandServices != null)
            {
                return m_app.RobotSystem.OlpCommandServices.GetDataDownloadRepresentation(sDataType, m_txCommand as TxRoboticCompositeCommand, robOp);
            }
            return null;
        }

        /// <summary>
        /// return customized data name by giving the customized data type (RoboticMacroActive sample project)
        /// </summary>
        private string OlpCommandServices_GetDataName(string sDataType, ITxOperation robOp)
        {
            if (m_app.RobotSystem.OlpCommandServices != null)
            {
                return m_app.RobotSystem.OlpCommandServices.GetDataName(sDataType, robOp, m_txCommand as TxRoboticCompositeCommand);
            }
            return null;
        }

        #endregion
    }
}
