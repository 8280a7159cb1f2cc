using System;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{

	/// <summary>
	/// A general wrapper class for Tecnomatix Robotic Operations - provides simplified access and defaults for the more
	/// common operation types (Weld, Continuous, Via, Handling, Seam). 
	/// It only wraps the core Tecnomatix Robotic Operation interface, it is not a drop-in replacement of it.
	/// For example, not all methods of ITxWeldOperation are duplicated by this class.
	/// </summary>
	public class COlpUtilRobotSystemRoboticOperation : COlpUtilOperation, IOlpUtilMotionParametrizableObjectWithCommands, IOlpUtilCallableObject
	{
		private const string C_ATTR_XML_PROGRAM_TEMPLATE = "OLP_XML_DOWNLOAD_TEMPLATE";
		private const string C_ATTR_DYNAMIC_REFERENCE_FRAME = "DYNAMIC_REFERENCE_FRAME";
		#region Private Member Variables

		COlpUtilRobotSystem m_robotSystem;
		private System.Collections.Generic.List<COlpUtilProcedureParameter> m_lCachedArguments;
		private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();
		#endregion

		#region Public Constructors

		/// <summary>
		/// Create a new wrapper for the Tecnomatix.Engineering.ITxRoboticOperation operation - 
		/// it is used to provide simplified access and defaults for the more common Robotic Operation
		/// types (Weld, Continuous, Via, Handling, Seam).
		/// </summary>
		/// <param name="op">The Robot Works operation that this class will wrap. Should only conatin operations supported by this class, that is the any of the operaations referenced by the tests in IsContinuous, IsHandling, IsSeam and IsWeld method.</param>
		/// <param name="app"></param>
		public COlpUtilRobotSystemRoboticOperation(Tecnomatix.Engineering.ITxRoboticOperation op, COlpUtilApplicationLayer app)
			: base(op, app)
		{
			// no code necessary - simple forwarding
		}

		/// <summary>
		/// Create a new wrapper for the Tecnomatix.Engineering.ITxOrderedCompoundOperation operation - 
		/// it is used to provide simplified access and defaults for the more common Robotic Operation
		/// types (Composite operation).
		/// </summary>
		/// <param name="op">The Robot Works operation that this class will wrap. Should only conatin operations supported by this class, that is the any of the operaations referenced by the tests in IsContinuous, IsHandling, IsSeam and IsWeld method.</param>
		/// <param name="app"></param>
		public COlpUtilRobotSystemRoboticOperation(Tecnomatix.Engineering.ITxOrderedCompoundOperation op, COlpUtilApplicationLayer app)
			: base(op, app)
		{
			// no code necessary - simple forwarding
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="op"></param>
		public COlpUtilRobotSystemRoboticOperation(COlpUtilRobotSystemRoboticOperation op)
			: this(op.TxOperationAsRobotic, op.m_app)
		{
			m_robotSystem = op.m_robotSystem;
			m_roboticParametersHandler = op.m_roboticParametersHandler;
		}
		
		#endregion

		#region Static methods
		/// <summary>
		/// Checks if a EnumOlpUtilReturnType is supported by COlpUtilRobotSystemRoboticOperation.
		/// </summary>
		/// <param name="eReturnType"></param>
		/// <returns></returns>
		public static bool IsReturnTypeSupported(EnumOlpUtilReturnType eReturnType)
		{
			if (eReturnType == EnumOlpUtilReturnType.VOID)
			{
				return true;
			}
			else if (eReturnType == EnumOlpUtilReturnType.BOOL)
			{
				return true;
			}
			else if (eReturnType == EnumOlpUtilReturnType.INT)
			{
				return true;
			}
			else if (eReturnType == EnumOlpUtilReturnType.DOUBLE)
			{
				return true;
			}
			else if (eReturnType == EnumOlpUtilReturnType.STRING)
			{
				return true;
			}
			else if (eReturnType == EnumOlpUtilReturnType.DATA)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks that every COlpUtilProcedureParameter is supported by COlpUtilRobotSystemRoboticOperation.
		/// </summary>
		/// <param name="lArgs"></param>
		/// <returns></returns>
		public static bool IsAgumentListSupported(System.Collections.Generic.List<COlpUtilProcedureParameter> lArgs)
		{
			foreach (COlpUtilProcedureParameter arg in lArgs)
			{
				if (IsArgumentSupported(arg) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if a COlpUtilProcedureParameter is supported by COlpUtilRobotSystemRoboticOperation.
		/// </summary>
		/// <param name="arg"></param>
		/// <returns></returns>
		public static bool IsArgumentSupported(COlpUtilProcedureParameter arg)
		{
			return arg is COlpUtilProcedureBoolParameter || 
				arg is COlpUtilProcedureIntParameter   || 
				arg is COlpUtilProcedureDoubleParameter  || 
				arg is COlpUtilProcedureStringParameter ||
				arg is COlpUtilProcedureDataParameter ||
				arg is COlpUtilProcedureTransformationParameter ||
				arg is COlpUtilProcedureNoTypeParameter;
		}
		#endregion

		#region Static properties
		/// <summary>
		/// Indicates the types of objects that this class can wrap - Robot Works operation with commands,
		/// different types of motion operations with commands and more.
		/// </summary>
		/// <remarks>
		/// The returned types are: ITxRoboticOrderedCompoundOperation and ITxConcurrentRoboticOperation.
		/// </remarks>
		internal static TxTypeFilter TxTypeFiler
		{
			get
			{
				Type[] types = new Type[2];
				types[0] = typeof(ITxRoboticOrderedCompoundOperation);
				types[1] = typeof(ITxConcurrentRoboticOperation);
				return new TxTypeFilter(types);
			}
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Retrieves the robot that operates the passed operation
		/// </summary>
		/// <param name="op">The operation</param>
		/// <returns>The operating robot, or null if the passes operation is not one of the supported types</returns>
		internal static ITxRobot GetOperatingRobot(ITxRoboticOperation op)
		{
			if (op is ITxRoboticOrderedCompoundOperation)
			{
				return (op as ITxRoboticOrderedCompoundOperation).Robot;
			}

			if (op is ITxConcurrentRoboticOperation)
			{
				return (op as ITxConcurrentRoboticOperation).Robot;
			}
			
			return null;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The Robot System this object belongs to. 
		/// </summary>
		public COlpUtilRobotSystem RobotSystem
		{
			get
			{
				if (m_robotSystem == null)
				{
					return m_app.RobotSystem;
				}
				else
				{
					return m_robotSystem;
				}
			}

			set
			{
				m_robotSystem = value;
			}
		}

		/// <summary>
		/// The underlying Tecnomatix.Engineering.ITxRoboticOperation operation for this class. If this class is wrapping a 
		/// composite operation, the composite operation will be returned through this member.
		/// </summary>
		public ITxRoboticOperation TxOperationAsRobotic
		{
			get
			{
				return m_txObject as ITxRoboticOperation;
			}
		}

		/// <summary>
		/// The Dynamic Teach WCO
		/// </summary>
		public TxFrame TeachedReferenceFrame
		{
			get { return GetObjParameter(C_ATTR_DYNAMIC_REFERENCE_FRAME) as TxFrame; }
			set { SetObjParameter(C_ATTR_DYNAMIC_REFERENCE_FRAME, value); }
		}

		/// <summary>
		/// the XML download template name
		/// </summary>
		internal string XmlProgramTemplateName
		{
			get
			{
				return GetStringParameter(C_ATTR_XML_PROGRAM_TEMPLATE);
			}
			set
			{
				string prev = XmlProgramTemplateName;
				SetStringParameter(C_ATTR_XML_PROGRAM_TEMPLATE, value);
				if (prev != null && prev != value)
				{
					// remove recently used template file
					m_app.RobotSystem.XmlDownloadTemplateServices.ClearTemplateKeywords(prev, TxOperationAsRobotic);
					m_app.RobotSystem.XmlDownloadTemplateServices.ClearTemplateKeywords(prev, RobotSystem.Robot.TxRobot);
				}
			}
		}
		#endregion


		#region Additional Public Methods

		/// <summary>
		/// Downloads the operation - opens the file for editing
		/// </summary>
		/// <param name="sProgramFullPathFileName">full path file name</param>
		/// <param name="bDisplayGeneratedFiles">whether to display the generated file in teh editor</param>
		public void Download(string sProgramFullPathFileName, bool bDisplayGeneratedFiles)
		{
			ITxRoboticDownloader downloader = Robot.DownloaderInterface;
			if (downloader != null)
			{
				downloader.Download(this.TxObject, sProgramFullPathFileName, bDisplayGeneratedFiles);
			}
		}

		#region (Copy of Robot Works API names) To set\get Operation parameters

		/// <summary>
		/// Gets string operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public string GetStringParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetStringParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets string operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetStringParameter(string parameterName, string parameterVal)
		{
			m_roboticParametersHandler.SetStringParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets double operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public double GetDoubleParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetDoubleParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets double operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetDoubleParameter(string parameterName, double parameterVal)
		{
			m_roboticParametersHandler.SetDoubleParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets integer operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public int GetIntParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetIntParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets integer operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetIntParameter(string parameterName, int parameterVal)
		{
			m_roboticParametersHandler.SetIntParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets bool operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public bool GetBoolParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetBoolParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets bool operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetBoolParameter(string parameterName, bool parameterVal)
		{
			m_roboticParametersHandler.SetBoolParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets EnumOlpUtilBool operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetEnumOlpUtilBoolParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets EnumOlpUtilBool operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
		{
			m_roboticParametersHandler.SetEnumOlpUtilBoolParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets object operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public ITxObject GetObjParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetObjParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets object operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetObjParameter(string parameterName, ITxObject parameterVal)
		{
			m_roboticParametersHandler.SetObjParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		/// <summary>
		/// Gets transformation operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <returns></returns>
		public TxTransformation GetTransformationParameter(string parameterName)
		{
			return m_roboticParametersHandler.GetTransformationParameter(TxOperationAsRobotic, parameterName);
		}

		/// <summary>
		/// Sets transformation operation parameter - refer to Robot Works API documentation for further information
		/// </summary>
		/// <param name="parameterName"></param>
		/// <param name="parameterVal"></param>
		public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
		{
			m_roboticParametersHandler.SetTransformationParameter(TxOperationAsRobotic, parameterName, parameterVal);
		}

		#endregion

		#region Parameters
		/// <summary>
		/// collection of the Robot Works parameters attached to the operation. This provides low level access for the parameter of the underlying operation. Added for backward compatibility with prior versions of this class - it is recommended to use the other specific methods provided by this class for access to the operation parameters
		/// </summary>
		public System.Collections.ArrayList Parameters
		{
			get
			{
				if (TxOperationAsRobotic == null)
				{
					return null;
				}
				return TxOperationAsRobotic.Parameters;
			}
		}

		#endregion

		#region Parameters - commands

		/// <summary>
		/// returns the underlying operation raw commands
		/// </summary>
		[Obsolete("Commands property, which returns a list of TxRoboticCommand, is deprecated. Use RoboticCommands which returns a list of COlpUtilRoboticCommand instead.")]
		public TxObjectList Commands
		{
			get
			{
				return this.TxOperationAsRobotic.Commands;
			}
		}

		/// <summary>
		/// returns true if the underlying operation has any commands - it may return true yet have the commands null - the system is uncertain once way or another
		/// </summary>
		public bool HasCommands
		{
			get
			{
				if (TxOperationAsRobotic.Commands == null || TxOperationAsRobotic.Commands.Count == 0)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// removes all raw commands - This method is provided for future use and for expert programmers, it is not recommended to use this method (which is also deprecated)
		/// normal API users should generally use the other methods provide below (e.g. WeldGunCommands)
		/// </summary>
		public void ClearCommands()
		{
			foreach (TxRoboticCommand command in TxOperationAsRobotic.Commands)
			{
				RemoveCommand(command);
			}
		}
		/// <summary>
		/// Append a command at the end of the command sequence.
		/// </summary>
		/// <param name="strCommand"></param>
		/// <returns>A command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand AppendCommand(string strCommand)
		{
			TxRoboticCommandCreationData commandData = new TxRoboticCommandCreationData(strCommand);
			TxRoboticCommand command = TxOperationAsRobotic.CreateCommand(commandData);
			COlpUtilRoboticCommand res = null;
			if (command != null)
			{
				res = new COlpUtilRoboticCommand(command, m_app, this);
				res.TxCommand = command;
			}
			return res;
		}

		/// <summary>
		/// Appends a COlpUtilRoboticCommand at the end of the command sequence.     
		/// Note that the same 'action' on different OPs results with new COlpUtilRoboticCommand that are different from one another,
		/// so there is absolutely no constraint on the children array.
		/// </summary>
		/// <param name="command">The command to append</param>
		/// <returns></returns>
		public COlpUtilRoboticCommand AppendCommand(COlpUtilRoboticCommand command)
		{
			COlpUtilRoboticCommand res = null;
			if (command.IsComposite || command.IsCustomizedCommand)
			{
				TxRoboticCompositeCommandCreationData commandData = new TxRoboticCompositeCommandCreationData(command.CompositeCommandElements);
				if (command.IsCustomizedCommand)
				{
					commandData.Name = command.CustomizedCommandName;
				}
				try
				{
					res = new COlpUtilRoboticCommand(TxOperationAsRobotic.CreateCompositeCommand(commandData), m_app, this);
				}
				catch (Exception exp)
				{
					m_app.ReportError("EXCEPTION", exp.Message);
					return null;
				}
			}
			else
			{
				res = AppendCommand(command.Text);
			}
			if (res != null)
			{
				if (command.IsCustomizedCommand)
				{
					res.CustomizedCommandId = command.CustomizedCommandId;
					res.CustomizedCommandDialogName = command.CustomizedCommandDialogName;
				}
			}
			return res;
		} 

		/// <summary>
		/// insert a command at the specified location in the command sequence - the first command is index 0
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="strCommand"></param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand InsertCommandAt(int idx, string strCommand)
		{
			COlpUtilRoboticCommand newCommand = AppendCommand(strCommand);
			this.MoveLastCommandAt(idx);
			return newCommand;
		}

		/// <summary>
		/// Appends a composite command not of 'standard' format, where the name of the command is followed by comma separated arguments, 
		/// but a more complex command, defined in the template of the weld operation. e.g.
		/// 
		/// if the operation template includes the command:
		///		[Template.Command]
		///      Name = CF Reset Left
		///      &lt;command>{Operation Name} CF_RESET_LEFT;&lt;/command>
		///      &lt;customCommand>true&lt;/customCommand>
		///      &lt;customCommandId>CF_RESET_LEFT&lt;/customCommandId>
		///      &lt;customCommandDialogName>CF_DLG.ResetLeft&lt;/customCommandDialogName>
		///      &lt;customCommandIcon>Resources\GunComplianceReset.resx;GunComplianceReset_RESET_LEFT&lt;/customCommandIcon>            
		/// then this api can be used as follows:
		///		TxRoboticCompositeCommandCreationData oDataCommand = new TxRoboticCompositeCommandCreationData();
		///		oDataCommand.Elements = new object[1];
		///		oDataCommand.Elements[0] = new TxRoboticCompositeCommandStringElement("{Operation Name}");
		///		COlpUtilRoboticCommand oRoboticCommand = oOpGun.AppendCustomizedCommand(CCOlpUtilGunDefinitions.C_CF_RESET_LEFT, oDataCommand);
		/// </summary>
		/// <param name="sCustomizedCommandName"></param>
		/// <param name="oDataCommand"></param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand AppendCustomizedCommand(string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
		{
			TxRoboticCompositeCommandCreationData commandData = new TxRoboticCompositeCommandCreationData(oDataCommand.Elements);
			commandData.Name = sCustomizedCommandName;
			bool bIsFound = false;
			foreach (TxRoboticCompositeCommandElement oElem in oDataCommand.Elements)
			{
				if (oElem.Type == "CustomizedOLPName")
				{
					bIsFound = true;
					break;
				}
			}
			if (!bIsFound)
			{
				System.Collections.ArrayList aoNewElems = commandData.Elements;
				TxRoboticCompositeCommandStringElement strElem = new TxRoboticCompositeCommandStringElement(sCustomizedCommandName);
				strElem.Type = "CustomizedOLPName";
				aoNewElems.Add(strElem);
				commandData.Elements = aoNewElems;
			}

			try
			{
				return new COlpUtilRoboticCommand(TxOperationAsRobotic.CreateCompositeCommand(commandData), m_app, this);
			}
			catch (Exception exp)
			{
				m_app.ReportError("EXCEPTION", exp.Message);
				return null;
			}
		}

		/// <summary>
		/// insert a customized composite command at the specified location in the command sequence - the first command is index 0.
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="sCustomizedCommandName"></param>
		/// <param name="oDataCommand"></param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand InsertCustomizedCommandAt(int idx, string sCustomizedCommandName, TxRoboticCompositeCommandCreationData oDataCommand)
		{
			COlpUtilRoboticCommand newCommand = AppendCustomizedCommand(sCustomizedCommandName, oDataCommand);
			if (newCommand != null)
			{
				MoveLastCommandAt(idx);
			}
			return newCommand;
		}

		/// <summary>
		/// insert a command at the specified location in the command sequence - the first command is index 0.
		/// 
		/// Note that the same 'action' on different OPs results with new COlpUtilRoboticCommand that are different from one another,
		/// so there is absolutely no constraint on the children array.
		/// </summary>
		/// <param name="idx">the location to insert the command at</param>
		/// <param name="oRoboticCommand">instance of COlpUtilRoboticCommand - The command to insert.</param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand InsertCommandAt(int idx, COlpUtilRoboticCommand oRoboticCommand)
		{
			COlpUtilRoboticCommand newCommand = AppendCommand(oRoboticCommand);
			MoveLastCommandAt(idx);
			return newCommand;
		}

		/// <summary>
		/// this is an early version of the composite command api, the more complete version is the second version of this command - AppendCompositeCommandEx below - it is recommended
		/// to use the fuller version
		/// </summary>
		/// <param name="args"></param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand AppendCompositeCommand(params object[] args)
		{
			int totArgs = 0;
			foreach (object arg in args)
			{
				if (arg.GetType().Equals(typeof(System.Collections.ArrayList)))
				{
					totArgs += (arg as System.Collections.ArrayList).Count;
				}
				else
				{
					totArgs++;
				}
			}
			object[] elements = new object[totArgs];
			int j = 0;
			foreach (object arg in args)
			{
				if (arg.GetType().Equals(typeof(System.Collections.ArrayList)))
				{
					for (int i = 0; i < (arg as System.Collections.ArrayList).Count; i++)
					{
						elements[j] = (arg as System.Collections.ArrayList)[i];
						j++;
					}
				}
				else
				{
					elements[j] = arg;
					j++;
				}
			}
			System.Collections.ArrayList compCommandElements = new System.Collections.ArrayList();
			foreach (object element in elements)
			{
				Type elementType = element.GetType();
				if (element is ITxObject)
				{
					TxRoboticCompositeCommandTxObjectElement commandElement = new TxRoboticCompositeCommandTxObjectElement(element as ITxObject);
					compCommandElements.Add(commandElement);
				}
				else if (elementType.Equals(typeof(string)))
				{
					TxRoboticCompositeCommandStringElement commandElement = new TxRoboticCompositeCommandStringElement(element as string);
					compCommandElements.Add(commandElement);
				}
				else if (elementType.Equals(typeof(int)))
				{
					TxRoboticCompositeCommandIntElement commandElement = new TxRoboticCompositeCommandIntElement((int)element);
					compCommandElements.Add(commandElement);
				}
				else if (elementType.Equals(typeof(double)))
				{
					TxRoboticCompositeCommandDoubleElement commandElement = new TxRoboticCompositeCommandDoubleElement((double)element);
					compCommandElements.Add(commandElement);
				}
				else if (elementType.Equals(typeof(bool)))
				{
					TxRoboticCompositeCommandBoolElement commandElement = new TxRoboticCompositeCommandBoolElement((bool)element);
					compCommandElements.Add(commandElement);
				}
				else if (elementType.Equals(typeof(TxTransformation)))
				{
					TxRoboticCompositeCommandTransformationElement commandElement = new TxRoboticCompositeCommandTransformationElement(element as TxTransformation);
					compCommandElements.Add(commandElement);
				}
			}
			TxRoboticCompositeCommandCreationData commandData = new TxRoboticCompositeCommandCreationData(compCommandElements);
			return new COlpUtilRoboticCommand(TxOperationAsRobotic.CreateCompositeCommand(commandData), m_app, this);
		}

		/// <summary>
		/// insert a composite command at the specified location in the command sequence - the first command is index 0
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="args"></param>
		/// <returns>The new command wrapped in COlpUtilRoboticCommand</returns>
		public COlpUtilRoboticCommand InsertCompositeCommandAt(int idx, params object[] args)
		{
			COlpUtilRoboticCommand newCommand = AppendCompositeCommand(args);
			MoveLastCommandAt(idx);
			return newCommand;
		}

		/// <summary>
		/// removes the specified raw command
		/// </summary>
		/// <param name="command"></param>
		public void RemoveCommand(TxRoboticCommand command)
		{
			if (command != null)
			{
				command.Delete();
			}
		}

		/// <summary>
		/// removes the command at location idx, the first command is index 0
		/// </summary>
		/// <param name="idx"></param>
		public void RemoveCommandAt(int idx)
		{
			TxRoboticCommand command = null;
			try
			{
				command = TxOperationAsRobotic.GetCommandAt(idx);
			}
			catch
			{
				command = null;
			}
			RemoveCommand(command);
		}

		/// <summary>
		/// moves the command up one place in the command sequence - the first command is index 0
		/// </summary>
		/// <param name="idx"></param>
		public void MoveCommandUp(int idx)
		{
			if (idx >= 1 && idx < TxOperationAsRobotic.Commands.Count)
			{
				TxRoboticCommand command = TxOperationAsRobotic.GetCommandAt(idx);
				int prevIdx = idx - 2;
				TxRoboticCommand prevCommand = null;
				if (prevIdx >= 0)
					prevCommand = TxOperationAsRobotic.GetCommandAt(prevIdx);
				if (command != null)
					TxOperationAsRobotic.MoveCommandAfter(command, prevCommand);
			}
		}

		/// <summary>
		/// moves the command down one place in the command sequence - the first command is index 0
		/// </summary>
		/// <param name="idx"></param>
		public void MoveCommandDown(int idx)
		{
			if (idx >= 0 && idx < TxOperationAsRobotic.Commands.Count - 1)
			{
				TxRoboticCommand command = TxOperationAsRobotic.GetCommandAt(idx);
				TxRoboticCommand nextCommand = TxOperationAsRobotic.GetCommandAt(idx + 1);
				if (command != null && nextCommand != null)
					TxOperationAsRobotic.MoveCommandAfter(command, nextCommand);
			}
		}
		#endregion

		#region Methods for weldgun operations

		/// <summary>
		/// get the robot of this operation
		/// </summary>
		/// <returns></returns>
		public virtual COlpUtilRobot GetRobot()
		{
			return null; 
		}

		/// <summary>
		/// returns the current gun number (1 or 2) or the current servo gun index (1-8) if there is an active servo or rigid gun, 0 if no active gun, or -99999 if the operation cannot have a gun
		/// </summary>
		public virtual COlpUtilGun ActiveGun
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// returns the current gun number (1 or 2) or the current servo gun index (1-8) if there is an active servo gun, 0 if no active gun, or -99999 if the operation cannot have a gun
		/// </summary>
		public virtual COlpUtilGun SecondActiveGun
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets the current servo gun - setting it to null is equivalent to setting the gun number to zero
		/// </summary>
		public virtual COlpUtilServoGun ActiveServoGun
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// gets or sets the second servo gun - 
		/// </summary>
		public virtual COlpUtilServoGun SecondActiveServoGun
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// returns the current gun number (1 or 2) if there is an active gun, 0 if no active rigid gun, or -99999 if the operation cannot have a gun - settingthe gun number
		/// sets both guns to this type of gun
		/// </summary>
		public virtual int GunNumber
		{
			get
			{
				return -99999;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// returns the current servo gun index (1 through 8) if there is an active gun, 0 if no active servo gun, or -99999 if the operation cannot have a gun
		/// </summary>
		public virtual int SecondGunNumber
		{
			get
			{
				return -99999;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// returns the number of servo or rigid guns that are active - this permits multiple guns if such are available
		/// </summary>
		public virtual int NumberOfActiveGuns
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// returns the number of servo guns that are active - this permits multiple guns if such are available
		/// </summary>
		public virtual int NumberOfActiveServoGuns
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// true, iff at least one active active gun is a servo gun
		/// </summary>
		public virtual bool IsActiveGunAServoGun
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// true, iff the second active gun is a servo gun - this is used for guns with multiple active guns (e.g. Yaskawa MS175)
		/// </summary>
		public virtual bool IsSecondActiveGunAServoGun
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// gets the active gun type, retuning one of the enum values: EnumOlpUtilGunType.ALL, EnumOlpUtilGunType.RIGID, EnumOlpUtilGunType.SERVO, or EnumOlpUtilGunType.UNDEFINED.
		/// </summary>
		public virtual EnumOlpUtilGunType ActiveGunType
		{
			get
			{
				return EnumOlpUtilGunType.UNDEFINED;
			}
		}

		/// <summary>
		/// gets the second active gun type, retuning one of the enum values: EnumOlpUtilGunType.ALL, EnumOlpUtilGunType.RIGID, EnumOlpUtilGunType.SERVO, or EnumOlpUtilGunType.UNDEFINED.
		/// </summary>
		public virtual EnumOlpUtilGunType SecondActiveGunType
		{
			get
			{
				return EnumOlpUtilGunType.UNDEFINED;
			}
		}

		/// <summary>
		/// get the gripper
		/// </summary>
		public virtual TxGripper ActiveGripper
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// get and set the operation's Robot Works robot work tool - should normally be a gun with a single gun type (e.g. not all guns)
		/// </summary>
		public virtual TxRobotWorkTool WorkTool
		{
			get
			{
				return null;
			}
			set
			{
				return; 
			}
		}

		/// <summary>
		/// Gets or sets the operation's work tool or tool frame.
		/// </summary>
		public virtual COlpUtilWorkToolOrFrame WorkToolOrRrsToolFrame
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// Gets or sets the operation's work tool or mounted workpiece frame.
		/// </summary>
		public virtual COlpUtilWorkToolOrFrame WorkToolOrMountedWorkpieceFrame
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// returns the process type, returning one of the enum values: EnumOlpUtilProcess.ALL, EnumOlpUtilProcess.ARC, EnumOlpUtilProcess.PAINT, EnumOlpUtilProcess.POINT_AND_ARC, EnumOlpUtilProcess.SPOT, EnumOlpUtilProcess.UNDEFINED
		/// </summary>
		public virtual EnumOlpUtilProcess Process
		{
			get
			{
				return EnumOlpUtilProcess.SPOT;
			}
		}

		/// <summary>
		/// Get or set the speed data name - cutting speed
		/// </summary>
		public virtual string SpeedDataName
		{
			get
			{
				return m_roboticParametersHandler.GetSpeedDataName(TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSpeedDataName(TxOperationAsRobotic, value); 
			}
		}

		/// <summary>
		/// Get or set the comment associated with the operation - this is the Robot Works operation comemnt
		/// </summary>
		public virtual string Comment
		{
			get
			{
				string strComment = TxOperationAsRobotic.Description.Trim();
				// it seems that the comments are put with there a \r\n at the end of the comment so we don't want that to grab the comment
				strComment = strComment.Replace("\r\n", " ");
				if (string.IsNullOrEmpty(strComment))
				{
					strComment = null;
				}
				return strComment;
			}
			set
			{
				if (value == null)
				{
					TxOperationAsRobotic.Description = string.Empty;
				}
				else
				{
					TxOperationAsRobotic.Description = value;
				}

				m_roboticParametersHandler.SetComment(TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the positioners program number or a legacy special value meaning no inforamtion
		/// </summary>
		public virtual int ProgramNumber
		{
			get
			{
				return m_roboticParametersHandler.GetProgramNumber(TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetProgramNumber(TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// get or set the orientation contraol key for RRS nativa platform - this is a keyword that is equal(!= null) iff this program is a RRS nativa program, and also provides defaults for settings for the RRS orientation interpolation
		/// </summary>
		public string OrientationDataName
		{
			get
			{
				return m_roboticParametersHandler.GetOrientationDataName(TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetOrientationDataName(TxOperationAsRobotic, value);
			}
		}

		#endregion


		#region Methods for operation types

		/// <summary>
		/// Whether the underlying operation is a Weld operation
		/// </summary>
		public bool IsWeld
		{
			get
			{
				return m_txObject is ITxWeldOperation;
			}
		}

		/// <summary>
		/// Whether the underlying operation is a Continuous Process operation
		/// </summary>
		public bool IsContinuous
		{
			get
			{
				return m_txObject is Tecnomatix.Engineering.ITxContinuousOperation;
			}
		}

		/// <summary>
		/// Gets or sets a eContinuousProcessLocationType
		/// </summary>
		public EnumOlpUtilContinuousProcessLocType ContinuousProcessLocType
		{
			get
			{
				return EnumOlpUtilContinuousProcessLocType.DEFAULT_MIDDLE;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// Whether this operation is a seam operation
		/// </summary>
		public bool IsSeam
		{
			get
			{
				return this.m_txObject as Tecnomatix.Engineering.TxRoboticSeamOperation != null;
			}
		}

		/// <summary>
		/// Whether this operation is a seam-start operation
		/// </summary>
		public bool IsSeamStart
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether this operation is a seam-end operation
		/// </summary>
		public bool IsSeamEnd
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether this operation is a seam-middle operation
		/// </summary>
		public bool IsSeamMiddle
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// is true iff this is a seam single point operation, that is an operation that has only a single point and not many points as normal seam operations
		/// </summary>
		public bool IsSeamSingle
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether this operation is a robotic handling (pick & place) operation
		/// </summary>
		public bool IsHandling
		{
			get
			{
				TxGenericRoboticOperation op = this.m_txObject as TxGenericRoboticOperation;
				if (op == null)
				{
					return false;
				}

				if(op.ProcessType == "PICK_AND_PLACE_OPERATION")
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Whether this operation is not weld, seam, or handling.
		/// </summary>
		public bool IsVia
		{
			get
			{
				return (IsWeld == false) && (IsContinuous == false) && (IsSeam == false) && (IsHandling == false);
			}
		}

		/// <summary>
		/// whether this operation is a circular via
		/// </summary>
		public bool IsCircularVia
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether this operation is a robot-translated-centered
		/// </summary>
		public bool IsRtcp
		{
			get
			{
				return TxOperationAsRobotic.IsMountedWorkpieceOperation;
			}
		}

		/// <summary>
		/// Whether the RRS motion typeis defined for this motion. Refer to RrsMotionType documentation for further information
		/// </summary>
		public bool IsRrsMotionTypeDefined
		{
			get
			{
				return m_roboticParametersHandler.IsRrsMotionTypeDefined(TxOperationAsRobotic);
			}
		}

		/// <summary>
		/// Whether the operation is defined by user custom work flow (and using the olp manager service to manage these operations).
		/// </summary>
		public bool IsCustomized
		{
			get
			{
				if (m_app.RobotSystem.OlpMotionCommandServices == null)
					return false;
				return m_app.RobotSystem.OlpMotionCommandServices.IsProcessTypeCustomized(TxOperationAsRobotic);
			}
		}

		#endregion

		#region Parameters - Motion and pick & place

		/// <summary>
		/// RRS motion type, GET and SET, one of MOTION_TYPE_JOINT, MOTION_TYPE_LINEAR, 
		/// MOTION_TYPE_CIRCULAR., MOTION_TYPE_CIRCULAR_2 ..MOTION_TYPE_CIRCULAR_10.
		/// If IsRrsMotionTypeDefined is false, GET may cause an exception since it does not exist; so call IsRrsMotionTypeDefined first.
		/// If IsRrsMotionTypeDefined is false, SET will set it as the defult type.
		/// </summary>
		public TxRRSMotionType RrsMotionType
		{
			get
			{
				return m_roboticParametersHandler.GetRrsMotionType(TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsMotionType(TxOperationAsRobotic, value); 
			}
		}

		/// <summary>
		/// Gets or sets the download coordinate type available for specific operations, valid only for handling 
		/// and standard motions operations. Currently apply to Yaskawa and Comau robots.
		/// </summary>
		public EnumOlpUtilDownloadCoordType DownloadCoordType
		{
			set
			{
				m_roboticParametersHandler.SetDownloadCoordType(this.TxOperationAsRobotic, value);
			}
			get
			{
				return m_roboticParametersHandler.GetDownloadCoordType(this.TxOperationAsRobotic);
			}
		}

		/// <summary>
		/// Gets or sets the TxFrame defining the additional frame attached to the BASEA/BASEC of the object
		/// </summary>
		public TxFrame RrsObjectOffsetFrame
		{
			get
			{
				return m_roboticParametersHandler.GetRrsObjectOffsetFrame(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsObjectOffsetFrame(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the TxFrame defining the displacement between the base of KR program and last joint device in robot chain.
		/// </summary>
		public TxFrame RrsObjectFrame
		{
			get
			{
				return m_roboticParametersHandler.GetRrsObjectFrame(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsObjectFrame(this.TxOperationAsRobotic, value);
			}
		}


		/// <summary>
		/// Gets or sets the TxFrame that is attached to a robot tool, used for explicit work tool.
		/// </summary>
		public TxFrame RrsToolFrame
		{
			get
			{
				return m_roboticParametersHandler.GetRrsToolFrame(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsToolFrame(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the Mounted workpiece frame (part).
		/// This value may also be retrieved by the ExplicitMountedWorkpieceFrame to prevent any automatic defaults.
		/// </summary>
		public TxFrame MountedWorkpieceFrame
		{
			get
			{
				return m_roboticParametersHandler.GetMountedWorkpieceFrame(this.TxOperationAsRobotic, this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetMountedWorkpieceFrame(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets the Mounted workpiece frame (part) if one is explicitly defined
		/// </summary>
		public TxFrame ExplicitMountedWorkpieceFrame
		{
			get
			{
				return m_roboticParametersHandler.GetMountedWorkpieceFrame(this.TxOperationAsRobotic, null);
			}
		}



		/// <summary>
		/// gets or sets the motion joint speed (obosolete)
		/// </summary>
		public double RrsJointSpeed
		{
			get
			{
				return m_roboticParametersHandler.GetRrsJointSpeed(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsJointSpeed(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the motion joint accelartion (obosolete)
		/// </summary>
		public double RrsJointAcceleration
		{
			get
			{
				return m_roboticParametersHandler.GetRrsJointAcceleration(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsJointAcceleration(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets gets or sets the cartesian motion speed - measured in millimeters/second (obosolete)
		/// </summary>
		public double RrsCartesianPositionSpeed
		{
			get
			{
				return m_roboticParametersHandler.GetRrsCartesianPositionSpeed(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsCartesianPositionSpeed(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gtes or sets the cartesian motion acceleration - measured in millimeters/second^2 (obosolete)
		/// </summary>
		public double RrsCartesianPositionAcceleration
		{
			get
			{
				return m_roboticParametersHandler.GetRrsCartesianPositionAcceleration(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsCartesianPositionAcceleration(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the cartesian orientation speed - measured in degrees/second (obosolete)
		/// </summary>
		public double RrsCartesianOrientationSpeed
		{
			get
			{
				return m_roboticParametersHandler.GetRrsCartesianOrientationSpeed(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsCartesianOrientationSpeed(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or set the cartesian orientation acceleration - measured in degrees/second^2 (obosolete)
		/// </summary>
		public double RrsCartesianOrientationAcceleration
		{
			get
			{
				return m_roboticParametersHandler.GetRrsCartesianOrientationAcceleration(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsCartesianOrientationAcceleration(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the RRS zone name
		/// </summary>
		public string RrsZoneName
		{
			get
			{
				return m_roboticParametersHandler.GetRrsZoneName(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsZoneName(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS override speed percentage. Valid values: Integer values from 0 to 100.
		/// </summary>
		public double RrsOverrideSpeed
		{
			get
			{
				return m_roboticParametersHandler.GetRrsOverrideSpeed(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsOverrideSpeed(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS motion time. Valid values: Non negative real values.
		/// </summary>
		public double RrsMotionTime
		{
			get
			{
				return m_roboticParametersHandler.GetRrsMotionTime(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsMotionTime(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS override acceleration percentage. Valid values: Integer values from 0 to 100.
		/// </summary>
		public double RrsOverrideAcceleration
		{
			get
			{
				return m_roboticParametersHandler.GetRrsOverrideAcceleration(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsOverrideAcceleration(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS override Deceleration percentage. Valid values: Integer values from 0 to 100.
		/// </summary>
		public double RrsOverrideDeceleration
		{
			get
			{
				return m_roboticParametersHandler.GetRrsOverrideDeceleration(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsOverrideDeceleration(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS linear (cartesian) orientation interpolation mode. Valid values: Add, Recto or Combined.
		/// </summary>
		public EnumOlpUtilRrsOrientationInterpolationMode RrsOrientationInterpolationMode
		{
			get
			{
				return m_roboticParametersHandler.GetRrsOrientationInterpolationMode(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsOrientationInterpolationMode(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// Gets or sets the RRS configuration string - if not null or empty, this string is added to the commands
		/// </summary>
		public string RrsConfigString
		{
			get
			{
				return m_roboticParametersHandler.GetRrsConfigString(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetRrsConfigString(this.TxOperationAsRobotic, value);
			}
		}

		#endregion

		#region Parameters - weldgun operations

		/// <summary>
		/// Gets or sets the welding time, an expert programmer sets this value directly only if he so desires, instead it is recomened that the default mechanism is used where first the time is set to default then a time appropriate for the operation is used.
		/// If you don't check the default mechanism you may find that some of the methods of this class may not work and give errors if applied to operations with no weld time being defined. You can set it yourself using this property to the default for that method or use the Default mechanism to set all weld operations to have a default weld time applies to all operations which do no yet have a weld time - something like

		///  double def = 1;
		///  TxOperation[] ops = TxApplication.ActiveDocument.GetAllOperations();
		///  foreach (TxOperation txop in ops)
		///  {
		///     if (txop is TxRoboticWeldGunOperation)
		///     {
		///         TxRoboticWeldGunOperation op = txop as TxRoboticWeldGunOperation;
		///         if (op.SwTimeOnPt == 0 || op.SwTimeOnPt < 0)
		///         {
		///             op.SwTimeOnPt = def;
		///         }
		///     }
		/// }
		/// This value is used to set a parameter on the operation. As such, setting it to 0 for a weld operation which has not else time defined - for example a pure via operation already defined and assigned to a weld gun - will also make this operation be assigned as a weld operation - there is no way to undo this afterwards. Make sure that you set this value to a valid value only when this value is relevant to the operation - that is do not set it to zero or a negative number to try to remove the weld gun attribute - as this may not be what you desire and may not have the intended impact.
		/// </summary>
		public double SwTimeOnPt
		{
			get
			{
				return m_roboticParametersHandler.GetSwTimeOnPt(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSwTimeOnPt(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// returns the weld time - same as SwTimeOnPt - it is recommended that this name is used as it is more appealing 
		/// than SwTimeOnPt whose name is related to the Robot Works API and not necessarily to the meaning of the weld time
		/// </summary>
		public double SwWeldTime
		{
			get
			{
				return this.SwTimeOnPt;
			}
			set
			{
				this.SwTimeOnPt = value;
			}
		}

		/// <summary>
		/// gets or sets the cooldown time, an expert programmer should not set this value directly - it is recommended to use
		/// the other SwCooldown methods to access this value, as this is a the value of a weld operation parameter if a parameter
		/// with this value exists - otherwise this is the default value for this operation - getting the value will set the default value for this operation parameter is it does
		/// not exist
		/// </summary>
		public double SwWaitTime
		{
			get
			{
				return m_roboticParametersHandler.GetSwWaitTime(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSwWaitTime(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// returns the cooldown time - same as SwWaitTime - it is recommended that this name is used as it is more appealing 
		/// than SwWaitTime - whose name is considered by some to be wrong (should be SwCoolDownTime)
		/// </summary>
		public double SwCoolDownTime
		{
			get
			{
				return this.SwWaitTime;
			}
			set
			{
				this.SwWaitTime = value;
			}
		}

		/// <summary>
		/// gets or sets the gun state prior to the execution of the motion, possible values for this: SPOT_CLOSE.SPOT_OPEN.
		/// </summary>
		public EnumOlpUtilSwGunState SwGunState
		{
			get
			{
				return m_roboticParametersHandler.GetSwGunState(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSwGunState(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the gun state prior to the execution of the motion if using multiple guns (e.g. Yaskawa MS175), possible values for this: SPOT_CLOSE.SPOT_OPEN.
		/// </summary>
		public EnumOlpUtilSwGunState SecondSwGunState
		{
			get
			{
				return m_roboticParametersHandler.GetSecondSwGunState(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSecondSwGunState(this.TxOperationAsRobotic, value);
			}
		}

		/// <summary>
		/// gets or sets the gun wait - if this value is TRUE the motion must wait for the weld time to finish before allowing
		/// for the motion to end and the point to be attained. valid values: EnumOlpUtilBool.TRUE, EnumOlpUtilBool.FALSE
		/// </summary>
		public EnumOlpUtilBool SwGunWait
		{
			get
			{
				return m_roboticParametersHandler.GetSwGunWait(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSwGunWait(this.TxOperationAsRobotic, value); 
			}
		}

		/// <summary>
		/// gets or sets teh gun position in the operation
		/// </summary>
		public double SwGunPosition
		{
			get
			{
				return m_roboticParametersHandler.GetSwGunPosition(this.TxOperationAsRobotic);
			}
			set
			{
				m_roboticParametersHandler.SetSwGunPosition(this.TxOperationAsRobotic, value); 
			}
		}

		/// <summary>
		/// gets or sets the value of the rail joint, if not MIN_DOUBLE
		/// </summary>
		public double RailValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets the value of the swingarm joint, if not MIN_DOUBLE
		/// </summary>
		public double SwingArmValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets the value of the gantry joint, if not NULL.
		/// The array contains the gantry values for devices defined as GANTRY_0, GANTRY_1, GANTRY_2. Theses 
		/// values will be filled and retrieved accordingly to the defined devices inside the robot chain. 
		/// Setting this value has no effect if no gantry device was defined in the robot chain.
		/// </summary>
		public double[] GantryValue
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets teh value of the electrode joint, if not MIN_DOUBLE
		/// </summary>
		public double ServoGunValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets the secodn electrode joint value, if not MIN_DOUBLE
		/// </summary>
		public double SecondServoGunValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets teh departure distance for the electrode, if not MIN_DOUBLE
		/// </summary>
		public double ServoGunDepartureValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets teh departure distance for the secodn electrode, if not MIN_DOUBLE
		/// </summary>
		public double SecondServoGunDepartureValue
		{
			get
			{
				return -999999.270471;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets an array of values for the external joint, if not NULL.
		/// using this method is a bit complex - for teh most part it is recommended that custom templates be used to force 
		/// appropriate values for these parameters.
		/// This property may be applied only when there are less than or equal to 8 devices in the robot chain which
		/// are mo greater than eight (the maximal number of allowed Servo Gun devices). Setting it in any other case is
		/// ignored. For the most part it is recommended to use the methods which are created for this - GetServoGunValue,
		/// SetServoGunValue, GetServoGunDepartureValue, SetServoGunDepartureValue, SetExternal - these methods apply to
		/// devices of the signature type -
		/// SERVO_GUN_JOINT_1 ... SERVO_GUN_JOINT_8
		/// SERVO_GUN_DEPARTURE_JOINT_1 ... SERVO_GUN_DEPARTURE_JOINT_8
		/// MSGA_GUN_JOINT...
		/// MSGA_GUN_DEPARTURE_JOINT_1 ... MSGA_GUN_DEPARTURE_JOINT_12
		/// SEALER_JOINT..
		/// SEALER_DEPARTURE_JOINT_1 ... SEALER_DEPARTURE_JOINT_4
		///
		/// the array is expected to be
		/// index 0 ...1 : SERVO_GUN_JOINT_2 ... SERVO_GUN_JOINT_1
		/// index 2 ...3 : SERVO_GUN_DEPARTURE_JOINT_1 ... SERVO_GUN_DEPARTURE_JOINT_8
		/// </summary>
		public double[] Externals
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets or sets the robot pose target - this is old style commands and is not used with the newer RRS native programs
		/// A pose is a specific robot configuration, it does not always relate directly to a location in space, to set this 
		/// create a TxPose and put that there - the documentation for TxPose is beyond the scope of this documentation
		/// </summary>
		public TxPose PoseTarget
		{
			set
			{
				return;
			}
		}

		/// <summary>
		/// gets the robot pose target name, and returns null if the poss target is not defined, if defined returns the pose name as defined in the robot system
		/// </summary>
		public string PoseTargetName
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region Parameters - RRS motion parameters

		/// <summary>
		/// gets or sets the RRS motion parameter value - this is a user defined value that is programmed at specified places in the command stream - these parameters have no meaning nor pre-defined values, when none is defined 
		/// a value of GlbDef.C_INVALID_VALUE is given
		/// </summary>
		/// <param name="parameterNumber">must be an integer with the following values: 1, 2, 3, 4.</param>
		/// <returns></returns>
		public double GetRrsFlybyParameter(int parameterNumber)
		{
			return m_roboticParametersHandler.GetRrsFlybyParameter(this.TxOperationAsRobotic, parameterNumber);
		}

		/// <summary>
		/// Sets the RRS motion parameter value - this is a user defined value that is programmed at specified places in the command stream - these parameters have no meaning nor pre-defined values, when none is defined a value of GlbDef.C_INVALID_VALUE is given so that the Robot Program may know about its lack of existence
		/// </summary>
		/// <param name="parameterNumber">must be an integer with the following values: 1, 2, 3, 4.</param>
		/// <param name="val">the parameter value to set</param>
		public void SetRrsFlybyParameter(int parameterNumber, double val)
		{
			m_roboticParametersHandler.SetRrsFlybyParameter(this.TxOperationAsRobotic, parameterNumber, val);
		}

		#endregion

		#region Parameter specific remove methods

		/// <summary>
		/// deletes the current RRS motion type
		/// </summary>
		public void RemoveRrsMotionType()
		{
			m_roboticParametersHandler.RemoveRrsMotionType(this.TxOperationAsRobotic);
		}

		/// <summary>
		/// deletes a coordinated download settings for this motion
		/// </summary>
		public void RemoveDownloadCoordType()
		{
			m_roboticParametersHandler.RemoveDownloadCoordType(this.TxOperationAsRobotic);
		}

		/// <summary>
		/// deletes the weld wait parameter for this operation
		/// </summary>
		public void RemoveSwGunWait()
		{
			m_roboticParametersHandler.RemoveSwGunWait(this.TxOperationAsRobotic);
		}

		#endregion

		#region Parameters - Methods

		/// <summary>
		/// Sets the RobCad configuration and turn values to commands as follows
		/// 
		/// If config != null append the command 'Config = config' as the last command
		/// If turn != null append the command 'Turn = turn' as the last command
		/// 
		/// In RobCad these commands were set and not appended - in this API they are appended and not set, as more than 
		/// two commands are allowed for this purpose
		/// </summary>
		/// <param name="config"></param>
		/// <param name="turn"></param>
		public void SetRobcadConfigAndTurn(string config, string turn)
		{
			// Do nothing - the function itself is unrelevant to the controller:
			// The underline Robot-Works function does nothing.
		}

		/// <summary>
		/// sets electrode joint value
		/// </summary>
		/// <param name="idx">the index of the electorde joint, 1..8</param>
		/// <param name="val"></param>
		public void SetServoGunValue(int idx, double val)
		{
			return;
		}

		/// <summary>
		/// gets electrode joint value
		/// </summary>
		/// <param name="iServoGunIdx">index of the electrode joint, 1..8</param>
		/// <returns></returns>
		public double GetServoGunValue(int iServoGunIdx)
		{
			return -999999.270471;
		}

		/// <summary>
		/// gets departure distance for the electrode joint
		/// </summary>
		/// <param name="iServoGunIdx"></param>
		/// <returns></returns>
		public double GetServoGunDepartureValue(int iServoGunIdx)
		{
			return -999999.270471;
		}

		/// <summary>
		/// sets the departure distance for the electrode joint
		/// </summary>
		/// <param name="idx">index of the departure value, 1..8</param>
		/// <param name="val">value to set</param>
		public void SetServoGunDepartureValue(int idx, double val)
		{
			return;
		}

		/// <summary>
		/// sets a value for an external device - this method will attempt to find the reserved servo weld device that is entered and set this value to teh reserved servo weld command for this device to the operation.
		/// 
		/// For instance, for the MSG Nat servo gun - then assuming the device is indeed defined, a motion to your program will look as follows:
		/// LMOV MOTOR_01_RESERVE (Name of the array to hold the axis values)
		/// LMOV_RRS MOTOR_01_RESERVE IP0016 -- IMMOBILE
		/// End
		/// You can use this byitself or the other methods; using this method you will define the devices as: SERVO_GUN_JOINT_1 ... SERVO_GUN_JOINT_8 and SERVO_GUN_DEPARTURE_JOINT_1 ... SERVO_GUN_DEPARTURE_JOINT_8 accessed by all the other methods. 
		/// using the SetExternal method with device==null, or joint==null or dVal==GlbDef.C_INVALID_VALUE will have no effect. 
		/// This function was added after the intital release.
		/// </summary>
		/// <param name="device">must be a device of the following types: SERVO_GUN_JOINT_1 ... SERVO_GUN_JOINT_8 and SERVO_GUN_DEPARTURE_JOINT_1 ... SERVO_GUN_DEPARTURE_JOINT_8</param>
		/// <param name="joint">must be a device joint that is either a revolute or prismatic joint. This functionality is not supported for devices of other joint kinds.</param>
		/// <param name="dVal">the joint value to set for this device</param>
		public void SetExternal(ITxDevice device, TxJoint joint, double dVal)
		{
			return;
		}

		#endregion

		#region Other information about the operation

		/// <summary>
		/// gets whather some commands in this operation support via gun motion
		/// </summary>
		public bool IsViaLocationWithGunMotion
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Gets or sets the customized process type name.
		/// </summary>
		public string CustomizedProcessType
		{
			get
			{
				return null;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// Returns all the available customized process types in the system (these values might differ from one operation to another by the content of the customized operations file).
		/// </summary>
		public string[] AvailableCustomizedProcessTypes
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// gets or sets wheter or not this via operation is a paint operation
		/// </summary>
		public bool IsViaPaint
		{
			get
			{
				return false;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// Whether this motion is circular via start. If so, this operation will be followed by two other operations - circular mid and circular end.
		/// </summary>
		public bool IsCircularStart
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// positions are used to identify a given command in the command stream - similar to program lines in RAPID programs
		/// </summary>
		public int PositionNumber
		{
			get
			{
				return -99999;
			}
		}

		/// <summary>
		/// weld positions are used to identify a given weld command in the command stream - similar to program lines in RAPID programs that have welding - colloquailly called weld points
		/// </summary>
		public int WeldPositionNumber
		{
			get
			{
				return -99999;
			}
		}

		/// <summary>
		/// returns the positions actual number of commands in the position
		/// </summary>
		public int OlpCommandsCount
		{
			get
			{
				return this.RoboticCommands.Length;
			}
		}

		/// <summary>
		/// gets or sets the payload number
		/// </summary>
		public int PayloadNumber
		{
			get
			{
				return -99999;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// default cooldown time (seconds), used to set the SwCooldownTime to this default value if it does not already exist in the operation,
		/// and returned as the default value if the SwCooldownTime operation parameter does not exist
		/// </summary>
		public double DefSwCoolDownTime
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// default gun state, used to set the GunState to this default value if it does not already exist in the operation,
		/// and returned as the default value if the GunState operation parameter does not exist
		/// </summary>
		public EnumOlpUtilSwGunState DefSwGunState
		{
			get
			{
				return EnumOlpUtilSwGunState.OPEN;
			}
		}

		/// <summary>
		/// default gun wait (one of EnumOlpUtilBool.TRUE and EnumOlpUtilBool.FALSE), used to set the GunWait to this default value if it does not already exist in the operation,
		/// and returned as the default value if the GunWait operation parameter does not exist
		/// </summary>
		public EnumOlpUtilBool DefSwGunWait
		{
			get
			{
				return EnumOlpUtilBool.FALSE;
			}
		}

		/// <summary>
		/// default servo gun value, used to set the ServoGunValue to this default value if it does not already exist in the operation,
		/// and returned as the default value if the PoseTargetName operation parameter does not exist
		/// </summary>
		public double DefServoGunValue
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// default weld time value, used to set the SwWeldTime and related SwTimeOnPt to this default value if it does not already exist in the operation,
		/// and returned as the default value if the SwWeldTime operation parameter does not exist. 
		/// see notes on SwTimeOnPt or SwWeldTime for usage and caveats
		/// </summary>
		public double DefSwWeldTime
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// default servo gun value, used to set the SevoGunDepartureValue to this default value if it does not already exist in the operation,
		/// and returned as the default value if the SevoGunDepartureValue operation parameter does not exist
		/// </summary>
		public double DefServoGunDepartureValue
		{
			get
			{
				return 0;
			}
		}
		
		/// <summary>
		/// gets a collection of the parts assigned to this operation
		/// </summary>
		public Tecnomatix.Engineering.TxObjectList AssignedParts
		{
			get
			{
				return null;
			}
		}

		#endregion


		#region CPP Procedure

		/// <summary>
		/// gets or sets the argument list of this operation - it is the list of parmaters to the calling procejure
		/// </summary>
		public System.Collections.Generic.List<COlpUtilProcedureParameter> Arguments
		{
			get
			{
				if (m_lCachedArguments == null)
				{
					m_lCachedArguments = new System.Collections.Generic.List<COlpUtilProcedureParameter>();
					foreach (TxRoboticOperationArgument arg in TxOperationAsRobotic.Arguments)
					{
						COlpUtilProcedureParameter newArg = null;
						EnumOlpUtilParameterDirection eDir = EnumOlpUtilParameterDirection.UNDEFINED;
						switch (arg.Direction)
						{
							case TxRoboticOperationArgumentDirection.IN:
								eDir = EnumOlpUtilParameterDirection.IN;
								break;
							case TxRoboticOperationArgumentDirection.INOUT:
								eDir = EnumOlpUtilParameterDirection.INOUT;
								break;
							case TxRoboticOperationArgumentDirection.OUT:
								eDir = EnumOlpUtilParameterDirection.OUT;
								break;
						}
						if (arg is TxRoboticOperationBoolArgument)
						{
							newArg = new COlpUtilProcedureBoolParameter(arg.Name, eDir, arg.IsOptional, EnumOlpUtilBool.UNDEFINED);
						}
						else if (arg is TxRoboticOperationIntArgument)
						{
							newArg = new COlpUtilProcedureIntParameter(arg.Name, eDir, arg.IsOptional, -99999);
						}
						else if (arg is TxRoboticOperationDoubleArgument)
						{
							newArg = new COlpUtilProcedureDoubleParameter(arg.Name, eDir, arg.IsOptional, -999999.270471);
						}
						else if (arg is TxRoboticOperationStringArgument)
						{
							newArg = new COlpUtilProcedureStringParameter(arg.Name, eDir, arg.IsOptional, null);
						}
						else if (arg is TxRoboticOperationStructArgument)
						{
							TxRoboticOperationStructArgument structArg = arg as TxRoboticOperationStructArgument;
							newArg = new COlpUtilProcedureDataParameter(structArg.Name, eDir, structArg.StructName, structArg.IsOptional);
						}

						if (newArg == null)
						{
							throw new COlpUtilInternalErrorException("COlpUtilRobotSystemRoboticOperation.Arguments[get] unsupported argument type " + arg.ToString());
						}
						else
						{
							m_lCachedArguments.Add(newArg);
						}
					}
				}

				return m_lCachedArguments; 
			}
			set
			{
				m_lCachedArguments = value;

				if (m_lCachedArguments == null)
				{
					return;
				}

				System.Collections.ArrayList newArguments = new System.Collections.ArrayList();


				foreach (COlpUtilProcedureParameter arg in m_lCachedArguments)
				{
					TxRoboticOperationArgument newArg = null;
					TxRoboticOperationArgumentDirection eDir = TxRoboticOperationArgumentDirection.IN;
					switch (arg.Direction)
					{
						case EnumOlpUtilParameterDirection.IN:
							eDir = TxRoboticOperationArgumentDirection.IN;
							break;
						case EnumOlpUtilParameterDirection.INOUT:
							eDir = TxRoboticOperationArgumentDirection.INOUT;
							break;
						case EnumOlpUtilParameterDirection.OUT:
							eDir = TxRoboticOperationArgumentDirection.OUT;
							break;
					}
					if (arg is COlpUtilProcedureBoolParameter)
					{
						newArg = new TxRoboticOperationBoolArgument(arg.Name, eDir, arg.IsOptional);
					}
					else if (arg is COlpUtilProcedureIntParameter)
					{
						newArg = new TxRoboticOperationIntArgument(arg.Name, eDir, arg.IsOptional);
					}
					else if (arg is COlpUtilProcedureDoubleParameter)
					{
						newArg = new TxRoboticOperationDoubleArgument(arg.Name, eDir, arg.IsOptional);
					}
					else if (arg is COlpUtilProcedureStringParameter)
					{
						newArg = new TxRoboticOperationStringArgument(arg.Name, eDir, arg.IsOptional);
					}
					else if (arg is COlpUtilProcedureDataParameter)
					{
						COlpUtilProcedureDataParameter asTxData = arg as COlpUtilProcedureDataParameter;
						newArg = new TxRoboticOperationStructArgument(arg.Name, eDir, asTxData.DataTypeName, arg.IsOptional); 
					}

					if (newArg == null)
					{
						throw new COlpUtilInternalErrorException("COlpUtilRobotSystemRoboticOperation.Arguments[set] unsupported argument type " + arg.ToString());
					}
					else
					{
						newArguments.Add(newArg);
					}
				}

				TxOperationAsRobotic.Arguments = newArguments;
			}
		}

		/// <summary>
		/// gets or sets return type
		/// </summary>
		public EnumOlpUtilReturnType ReturnType
		{
			get 
			{
				switch (TxOperationAsRobotic.ReturnType)
				{
					case TxRoboticOperationReturnType.VOID:
						return EnumOlpUtilReturnType.VOID;
					case TxRoboticOperationReturnType.BOOL:
						return EnumOlpUtilReturnType.BOOL;
					case TxRoboticOperationReturnType.INT:
						return EnumOlpUtilReturnType.INT;
					case TxRoboticOperationReturnType.DOUBLE:
						return EnumOlpUtilReturnType.DOUBLE;
					case TxRoboticOperationReturnType.STRING:
						return EnumOlpUtilReturnType.STRING;
					case TxRoboticOperationReturnType.DATA:
						return EnumOlpUtilReturnType.DATA;
				}

				return EnumOlpUtilReturnType.VOID;
			}
			set 
			{ 
				switch (value)
				{
					case EnumOlpUtilReturnType.VOID:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.VOID;
						break;
					case EnumOlpUtilReturnType.BOOL:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.BOOL;
						break;
					case EnumOlpUtilReturnType.INT:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.INT;
						break;
					case EnumOlpUtilReturnType.DOUBLE:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.DOUBLE;
						break;
					case EnumOlpUtilReturnType.STRING:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.STRING;
						break;
					case EnumOlpUtilReturnType.DATA:
						TxOperationAsRobotic.ReturnType = TxRoboticOperationReturnType.DATA;
						break;
					default:
						throw new COlpUtilInternalErrorException("COlpUtilRobotSystemRoboticOperation.ReturnType[set] called for unsupported type " + value.ToString());
				}
			}
		}

		/// <summary>
		/// Gets the number of arguments defined for this operation (returns Arguments.Count)
		/// </summary>
		public int ArgumentCount
		{
			get { return Arguments.Count; }
		}

		/// <summary>
		/// Gets the number of arguments defined for this operation that are not optional
		/// </summary>
		public int MandatoryArgumentCount
		{
			get
			{
				int nMandatory = 0;
				foreach (COlpUtilProcedureParameter arg in Arguments)
				{
					if (arg.IsOptional == false)
					{
						nMandatory++;
					}
				}
				return nMandatory;
			}
		}


		/// <summary>
		/// Returns whether the arg in the specified parameter idx is bool or numeric
		/// </summary>
		public bool IsBoolOrNumericArgument(int iParamIdx)
		{
			if (iParamIdx >= this.ArgumentCount)
			{
				return false;
			}

			if (Arguments[iParamIdx] is COlpUtilProcedureDoubleParameter || 
				Arguments[iParamIdx] is COlpUtilProcedureIntParameter ||
				Arguments[iParamIdx] is COlpUtilProcedureBoolParameter)
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Returns whether the arg in the specified parameter idx is transformation 
		/// </summary>
		public bool IsTransformationArgument(int iParamIdx)
		{
			if (iParamIdx >= this.ArgumentCount)
			{
				return false;
			}

			return Arguments[iParamIdx] is COlpUtilProcedureTransformationParameter;
		}
		#endregion

		#endregion

		internal virtual COlpUtilRobot Robot
		{
			get
			{
				return GetRobot();
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// Returns all the applicative commands in the operation
		/// </summary>
		public virtual COlpUtilRoboticCommand[] RoboticCommands
		{
			get
			{
				COlpUtilRoboticCommand[] res;
				res = new COlpUtilRoboticCommand[TxOperationAsRobotic.Commands.Count];
				int i = 0;
				foreach (TxRoboticCommand command in TxOperationAsRobotic.Commands)
				{
					res[i++] = new COlpUtilRoboticCommand(command, m_app, this);
				}
				return res;
			}
		}
		/// <summary>
		/// move the last command to the specified location in the command sequence. 
		/// </summary>
		/// <param name="idx"></param>
		void MoveLastCommandAt(int idx)
		{
			int count = TxOperationAsRobotic.Commands.Count - 1;
			if (idx >= 0 && idx < count)
			{
				TxRoboticCommand command = TxOperationAsRobotic.GetCommandAt(count);
				TxRoboticCommand prevCommand = null;
				if (idx > 0)
					prevCommand = TxOperationAsRobotic.GetCommandAt(idx - 1);
				if (command != null)
					TxOperationAsRobotic.MoveCommandAfter(command, prevCommand);
			}
		}

        internal virtual void ResetCacheActiveGuns()
        { }
	}
}
