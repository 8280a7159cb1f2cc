using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This abstract class represents an common API of a user logic behavior function.
    /// It is declared abstract, meaning that it cannot be instantiated itself, 
    /// but rather serves as a base class for deriving  classes that implements this API.
    /// 
    /// </summary>
    public abstract class COlpUtilUserLBFunc : COlpUtilApplicationLayer
	{
		#region Protected fields

		/// <summary>
		/// List of the inputs of the function.
		/// </summary>
		protected ArrayList m_aInputTypes = new ArrayList();

		/// <summary>
		/// List of the inputs of the function.
		/// </summary>
		protected ArrayList m_aInputNames = new ArrayList();

		/// <summary>
		/// Defines the expected return type of the function
		/// </summary>
		protected TxPlcSignalDataType m_returnValueType;

		/// <summary>
		/// The encapsulated COlpUtilCompoundEquipement
		/// </summary>
		protected COlpUtilCompoundEquipment m_compoundEquipment;

		#endregion // Protected fields

		#region Private fields

		// For busy cursor and display calls
		private int m_busyCursorLevel;
		
		// For busy cursor and display calls
		private Cursor m_originalCursor;

		// The name of the function.
		private string m_sName = null;

		// A COlpUtilRobotSystem cache that maps between an ITxRobot and its COlpUtilRobotSystem object.
		private Dictionary<ITxRobot, COlpUtilRobotSystem> m_mapActiveRobots = new Dictionary<ITxRobot, COlpUtilRobotSystem>();

		// A COlpUtilRobotSystem cache that maps between a TxDevice and its COlpUtilCompountEquipment robot object.
		private Dictionary<TxDevice, COlpUtilCompoundEquipment> m_mapActiveCompoundEquipments = new Dictionary<TxDevice, COlpUtilCompoundEquipment>();

		#endregion // Private fields
   
        #region Public constructors

        /// <summary>
        /// The public constructor.
        /// </summary>
        public COlpUtilUserLBFunc(string messageResource, Assembly assembly)
        {
            m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
            InitMessageHandler(messageResource, assembly);
            m_sName = GetUserLBFunctionName(assembly);
        }
		#endregion

		#region Public Overriden message methods

		/// <summary>
		/// Displays an error message box.
		/// </summary>
		/// <param name="messageFormat">Message string</param>
		/// <param name="args">Arguments that relate to the message string</param>
		public override void ReportError(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);
			string sTitle = BuildMessageTitle("ERROR_TITLE");

			MessageBox.Show(
				sMessage,
				sTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}

		/// <summary>
		/// Displays an internal error message box.
		/// </summary>
		/// <param name="messageFormat">Message string</param>
		/// <param name="args">Arguments that relate to the message string</param>
		public override void ReportInternalError(string messageFormat, params object[] args)
		{
			string sMessage = string.Format(messageFormat, args);
			string sTitle = BuildMessageTitle("ERROR_TITLE");
			MessageBox.Show(GetString("INTERNAL_ERROR") + sMessage,
				sTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}

		/// <summary>
		/// Displays a warning message box.
		/// </summary>
		/// <param name="messageFormat">Message string</param>
		/// <param name="args">Arguments that relate to the message string</param>
		public override void ReportWarning(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);
			string sTitle = BuildMessageTitle("WARNING_TITLE");

			MessageBox.Show(
				sMessage,
				sTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Displays a simple message box.
		/// </summary>
		/// <param name="messageFormat">Message string</param>
		/// <param name="args">Arguments that relate to the message string</param>
		public override void ReportNote(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);
			string sTitle = BuildMessageTitle("NOTE_TITLE");

			MessageBox.Show(
				sMessage,
				sTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
		}

		/// <summary>
		/// Displays a simple debug message box.
		/// </summary>
		/// <param name="messageFormat">Message string</param>
		/// <param name="args">Arguments that relate to the message string</param>
		public override void ReportDebugNote(string messageFormat, params object[] args)
		{
			if (!m_reportDebug)
			{
				return;
			}
			string sMessage = "[DBG] " + string.Format(messageFormat, args);
			string sTitle = BuildMessageTitle("NOTE_TITLE");

			MessageBox.Show(
				sMessage,
				sTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
		}

		/// <summary>
		/// Displays a message in the status bar (and clears previous one).
		/// For use by logic behaviors.
		/// </summary>
		/// <param name="messageFormat">Format string of the message</param>
		/// <param name="args">Arguments needed for the format string</param>
		public override void DisplayMessage(string messageFormat, params object[] args)
		{
			// NOTE: As opposed to messgae boxes, this method cannot rely on the calling assembly resources because the
			// TxApplication is not implemented in this assembly and therefore the string computation would fail.
			TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
		}

		/// <summary>
		/// Clears the message from the status bar.
		/// For use by logic behaviors.
		/// </summary>
		public override void ClearMessage()
		{
			TxApplication.StatusBarMessage = "";
		}

		/// <summary>
		/// For use by logic behaviors, sets a busy cursor
		/// (so the user knows that OLP utils are working for him).
		/// </summary>
		public override void SetBusyCursor()
		{
			if (m_busyCursorLevel == 0)
			{
				m_originalCursor = Cursor.Current;
			}

			Cursor.Current = Cursors.WaitCursor;
			m_busyCursorLevel++;
		}

		/// <summary>
		/// For use by logic behaviors.
		/// </summary>
		public override Cursor RestoreCursor()
		{
			m_busyCursorLevel--;
			if (m_busyCursorLevel < 0)
			{
				m_busyCursorLevel = 0;
			}

			if ((m_busyCursorLevel == 0) && (m_originalCursor != null))
			{
				Cursor.Current = m_originalCursor;
				return m_originalCursor;
			}
			return null;
		}

		/// <summary>
		/// Gets the simulation engine used by this deriving class.
		/// </summary>
		public override EnumOlpUtilSimulationEngine SimulationEngine
		{
			get { return EnumOlpUtilSimulationEngine.RRS; }
		}

		#endregion // Public Overriden message methods

		#region Public Properties

		/// <summary>
		/// Defines the expected return type of the function
		/// </summary>
		public TxPlcSignalDataType ReturnValueType
		{
			get { return m_returnValueType; }
		}

		#region Abstract Methods

		// These methods are abstract, meaning that zero  implementation is done in this class (only in the deriving classes).

		/// <summary>
		/// The main Evaluate method. Place your business logic in this method.
		/// </summary>
		/// <param name="parameters">List of 'TxPlcValue' object as received from Process Simulate.</param>
		/// <returns></returns>
		public abstract TxPlcValue Evaluate(ArrayList parameters);

		#endregion // Abstract Methods

		#endregion // Public Properties

        #region Protexted internal Methods

        /// <summary>
        /// Called from Init() to init this instance.
        /// May be overridden by deriving classes.
        /// </summary>
        /// <param name="robotSystem">The COlpUtilRobotSystem instance to wrap.</param>
        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        #endregion

        #region Internal methods

        /// <summary>
		/// Creates the internal wrapping robot system implementation of COlpUtilRobotSystem object.
		/// </summary>
		/// <param name="robot"></param>
		internal void Init(ITxRobot robot)
		{
			// Get value from cache, or create one and add to cache.
			if (m_mapActiveRobots.ContainsKey(robot))
			{
				m_robotSystem = m_mapActiveRobots[robot];
			}
			else
			{
				m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
				WrapRobotSystem(ref m_robotSystem);
				m_robotSystem.Init();
				m_mapActiveRobots.Add(robot, m_robotSystem);
			}

			// Reset this member
			m_compoundEquipment = null;
		}

		/// <summary>
		/// Creates the internal compound equipment wrapping object of COlpUtilCompoundEquipment object.
		/// </summary>
		/// <param name="equip"></param>
		internal void InitWithCompoundEquipment(TxDevice equip)
		{

			// Get value from cache, or create one and add to cache.
			if (m_mapActiveCompoundEquipments.ContainsKey(equip))
			{
				m_compoundEquipment = m_mapActiveCompoundEquipments[equip];
			}
			else
			{
				m_compoundEquipment = new COlpUtilCompoundEquipment(equip, this);
				WrapCompoundEquipment();
				m_mapActiveCompoundEquipments.Add(equip, m_compoundEquipment);
			}

			// Reset this member
			m_robotSystem = null;
		}

        /// <summary>
        /// Called from InitWithCompoundEquipment() to init the compound equipment instance.
        /// May be overridden by deriving classes.
        /// </summary>
		protected virtual void WrapCompoundEquipment()
		{
		}

        #endregion

        #region Internal methods used only by logic behaviors

        /// <summary>
        /// Gets the list of the inputs of the function.
        /// </summary>
        internal ArrayList ParametersTypes
		{
			get { return m_aInputTypes; }
		}

		/// <summary>
		/// Gets the list of the inputs of the function.
		/// </summary>
		internal ArrayList ParametersNames
		{
			get { return m_aInputNames; }
		}
		
		#endregion

		#region Private  methods

		/// <summary>
		/// Builds a message string to be shown to the user.
		/// </summary>
		/// <param name="messageFormat">The message string</param>
		/// <param name="args">arguments referenced by the message string</param>
		/// <returns>The build message string</returns>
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

		/// <summary>
		/// Builds a message box title string to be shown to the user.
		/// </summary>
		/// <param name="sStringCode">The message title string</param> 
		/// <returns>The build message title string</returns>
		string BuildMessageTitle(string sStringCode)
		{
			string sTitle = string.Empty;
			// add function name for easier debugging
			if (m_sName != null)
			{
				sTitle = sTitle + "[" + m_sName + "] ";
			}
			sTitle = sTitle + GetString(sStringCode);

			// add robot name for easier debugging
			if (m_robotSystem != null)
			{
				sTitle = sTitle + " (" + m_robotSystem.Name + ")";
			}
			else if (m_compoundEquipment != null)
			{
				sTitle = sTitle + " (" + m_compoundEquipment.Name + ")";
			}

			return sTitle;
		}
		
		/// <summary>
		/// Gets the user Logic Bheavior function name
		/// </summary>
		/// <param name="assembly">The assembly containing the function</param>
		/// <returns>function name</returns>
		string GetUserLBFunctionName(Assembly assembly)
		{
			Type[] types = assembly.GetExportedTypes();
			foreach (Type type in types)
			{
				try
				{
					if (type.GetInterface("ITxPlcLogicBehaviorInvokingResourceFunction") != null)
					{
						TxPlcLogicBehaviorFunctionAttribute attr = Attribute.GetCustomAttribute(type, typeof(TxPlcLogicBehaviorFunctionAttribute)) as TxPlcLogicBehaviorFunctionAttribute;
						if (attr != null)
							return attr.LogicBehaviorFunctionName;
					}
				}
				catch { }
			}
			return null;
		}

		#endregion // Private methods
	}
}
