/*
 * Defines the exception types of the OLP utility and the abstract application layer that concrete
 * UIs extend. Subclasses supply message reporting, cursor handling, the simulation engine and
 * robot-system wrapping. The base class resolves the robot system for a motion object, looks up
 * localized strings, creates placeholder weld and continuous operations, and builds seam
 * manufacturing features with library, JT-path and Teamcenter variants. It also sets the active
 * selection and converts a via location into a weld location by copying its data and deleting the
 * original. COlpUtilOperationEditor narrows the layer to a dialog that edits one operation.
 */
using System;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.DataTypes;
using System.IO;
using System.Windows.Forms;
using EngineeringInternalExtension;
using System.Reflection;
using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
	// Exceptions
	public class COlpUtilControllerServiceCalledWithoutInitializingRobotException : Exception
	{
		public COlpUtilControllerServiceCalledWithoutInitializingRobotException() : base () { }

		/// <summary>
		/// The message is fixed text; no constructor accepts a custom one.
		/// </summary>
		public override string Message
		{
			get
			{
				return "A controller service was called without initializing the robot object via the Init(TxRobot) method";
			}
		}
	}

	public class COlpUtilInternalErrorException : Exception
	{
		public COlpUtilInternalErrorException() : base() { }

		public COlpUtilInternalErrorException(string sMessage) : base(sMessage) {}
	}

	public class COlpUtilMopInvokationInRrsContextException : Exception
	{
		public COlpUtilMopInvokationInRrsContextException(): base() { }
	}

	public class COlpUtilRobotMacroDoesNotExistException : Exception
	{
		public COlpUtilRobotMacroDoesNotExistException(): base() { }
	}

	public class COlpUtilRobotMacroFileInvalidException : Exception
	{
		public COlpUtilRobotMacroFileInvalidException(): base() { }
	}

	public class COlpUtilRobotMacroNoOlpCommandsException : Exception
	{
		public COlpUtilRobotMacroNoOlpCommandsException() : base() { }
	}

	public class COlpUtilRobotMacrosDoNotExistException : Exception
	{
		public COlpUtilRobotMacrosDoNotExistException() : base() { }
	}

	public class COlpUtilRrsInvokationInMopContextException : Exception
	{
		public COlpUtilRrsInvokationInMopContextException(): base() { }
	}

	public class COlpUtilUnableToSetJointLimitsException : Exception
	{
		public COlpUtilUnableToSetJointLimitsException() : base() { }
		public COlpUtilUnableToSetJointLimitsException(string sMessage) : base(sMessage) { }
	}


	public class COlpUtilUnableToSetJointLimitsBeyondHardLimitsException : Exception
	{
		public COlpUtilUnableToSetJointLimitsBeyondHardLimitsException() : base() { }
		public COlpUtilUnableToSetJointLimitsBeyondHardLimitsException(string sMessage) : base(sMessage) { }
	}

	public class COlpUtilWrongStringFormatException : Exception
	{
		public COlpUtilWrongStringFormatException(): base() { }
	}

	public class COlpUtilWrongToolTypeException : Exception
	{
		public COlpUtilWrongToolTypeException(): base() { }
	}

	/// <summary>
	/// abstract class
	/// extend this class to implement specific UI
	/// </summary>
	public abstract class COlpUtilApplicationLayer
	{
		private const string C_STR_PRD_ROBOTEXPERT_OLP_PREFIX = "prd_robotexpert_olp";
		protected const string C_STR_PRD_RE_OLP_PREFIX = "prd_re_olp";

		/// <summary>
		/// Holds the robot system last resolved by GetRobotFromMotionObject or assigned through
		/// RobotSystem; the dummy-operation creators use its Robot.
		/// </summary>
		protected COlpUtilRobotSystem m_robotSystem;
		protected bool m_reportDebug;
		protected COlpUtilJumpToLocEngine m_jumpToLocEngine;
		/// <summary>
		/// Created by InitMessageHandler, or lazily with default resources by GetString.
		/// </summary>
		private COlpUtilMessageHandler m_msgHandler;
		private TxCompoundPart m_masterPartContainer;
		private bool m_useMasterPartContainer = true;
        /// <summary>
        /// Last creation data built by CreateSeamMfgFeature; it is null when that build failed.
        /// </summary>
        private ITxSeamMfgFeatureCreationData m_seamMfgFeatureCreationData;

		// Constructors and public properties
		protected COlpUtilApplicationLayer()
		{
		}

		public COlpUtilRobotSystem RobotSystem
		{
			get { return m_robotSystem; }
			// The setter assigns directly, bypassing the wrapping and Init that
			// GetRobotFromMotionObject performs.
			set { m_robotSystem = value; }
		}

		public COlpUtilJumpToLocEngine JumpToLocEngine
		{
			get { return m_jumpToLocEngine; }
			set { m_jumpToLocEngine = value; }
		}

		// Abstract methods

		public abstract void ReportError(string messageFormat, params object[] args);
		public abstract void ReportInternalError(string messageFormat, params object[] args);
		public abstract void ReportWarning(string messageFormat, params object[] args);
		public abstract void ReportNote(string messageFormat, params object[] args);
		public abstract void ReportDebugNote(string messageFormat, params object[] args); //external user messages
		public abstract void DisplayMessage(string messageFormat, params object[] args); //progress messages
		public abstract void ClearMessage();
		public abstract void SetBusyCursor();
		public abstract System.Windows.Forms.Cursor RestoreCursor();
		public abstract EnumOlpUtilSimulationEngine SimulationEngine { get;  }

		/// <summary>
		/// Takes ref because it may replace the passed instance; GetRobotFromMotionObject relies on
		/// this to keep the wrapped object.
		/// </summary>
		protected internal abstract void	WrapRobotSystem(ref COlpUtilRobotSystem robotSystem);

		// Methods used by all implementation layers - external code to work with TxObjects

		/// <summary>
		/// sets the robotSystem according to the given motion object (actual type of TxOperation or TxLocation or TxCompoundOperation)
		/// also uses initialized flag to call robotSystem.Init() only if needed
		/// calls WrapRobotSystem when needed
		/// </summary>
		/// <param name="motionObject"></param>
		/// <returns>true on success
		///          false otherwise</returns>
		public bool GetRobotFromMotionObject(ITxObject motionObject)
		{
			// When no robot system is found for the object, the call fails and the current system
			// is left unchanged.
			COlpUtilRobotSystem curr = COlpUtilMisc.GetRobotSystemFromSimulationRoot(motionObject, this);
			if (curr == null)
			{
				return false;
			}
			else if (curr.Equals(m_robotSystem)) //object reference comparison - do not use ==
			{
				return true;
			}
			else
			{
				// A different system is stored first and then wrapped, and only the wrapped
				// instance is initialized; Init therefore runs once per change of system and not
				// again when the same system is found.
				m_robotSystem = curr;
				WrapRobotSystem(ref m_robotSystem);
				m_robotSystem.Init();
				return true;
			}
		}

		public bool AddResourceToMessageHandler(string messageResource, Assembly assembly)
		{
			// Does not create the handler; InitMessageHandler or GetString must have run first,
			// otherwise m_msgHandler is still null.
			return m_msgHandler.AddResourceManager(messageResource, assembly);
		}

		public string GetString(string stringCode)
		{
			if (m_msgHandler == null)
			{
				// Falls back to a default handler built without a resource when none was set up.
				m_msgHandler = new COlpUtilMessageHandler();
			}
			return m_msgHandler.String(stringCode);
		}

		public COlpUtilRoboticOperation CreateDummyWeldOperation(string sName)
		{
			// Both dummy creators build a new compound named sName, add one operation with the
			// same name for the current robot, and return null after reporting which step failed;
			// RobotSystem must already be set.
			COlpUtilCompoundOperation compound = COlpUtilCompoundOperation.CreateCompoundOperation(sName, null, this);
			if (compound == null)
			{
				ReportError("FAILED_TO_CREATE_COMPOUND_OPERATION", sName);
				return null;
			}
			// The weld operation is always created for the spot process.
			COlpUtilRoboticOperation weldOp = compound.CreateAndAppendWeldOperation(sName, RobotSystem.Robot, EnumOlpUtilProcess.SPOT);
			if (weldOp == null)
			{
				ReportError("FAILED_TO_CREATE_WELD_OPERATION", sName);
				return null;
			}
			return weldOp;
		}

		public COlpUtilRoboticOperation CreateDummyContinuousOperation(string sName)
		{
			COlpUtilCompoundOperation compound = COlpUtilCompoundOperation.CreateCompoundOperation(sName, null, this);
			if (compound == null)
			{
				ReportError("FAILED_TO_CREATE_COMPOUND_OPERATION", sName);
				return null;
			}
			COlpUtilRoboticOperation contOp = compound.CreateAndAppendContinuousOperation(sName, RobotSystem.Robot);
			if (contOp == null)
			{
				ReportError("FAILED_TO_CREATE_CONTINUOUS_OPERATION", sName);
				return null;
			}
			return contOp;
		}

        public TxSeamMfgFeature CreateSeamMfgFeature(ITxMfgFeatureCreation root, string seamName, EnumOlpUtilProcess process, COlpUtilRoboticOperation contOp, TxCompoundPart masterPart, ITx1Dimensional oGeometry, string sJtFilePath)
        {
            // The build reports its own errors, so a null result simply ends the call here.
            m_seamMfgFeatureCreationData = BuildSeamMfgFeatureCreationData(root, seamName, process, contOp, masterPart, oGeometry, sJtFilePath);
			if (m_seamMfgFeatureCreationData == null)
			{
				return null;
			}

			TxSeamMfgFeature seam = null;
			TxMfgRoot mfgRoot = root as TxMfgRoot;
            // The JT route needs geometry, a path and a root that is a TxMfgRoot; any other
            // combination creates the seam from the creation data alone.
            if (oGeometry != null && sJtFilePath != null && mfgRoot != null)
            {
                // A path that changes when made absolute and is not rooted counts as relative and
                // is placed under the system root's LIBRARIES folder; e.g. "Seams" becomes
                // <SystemRoot>\LIBRARIES\Seams. In either case the folder is created if it is
                // missing.
                if (string.Compare(sJtFilePath.Trim(), Path.GetFullPath(sJtFilePath), true) != 0 && !Path.IsPathRooted(sJtFilePath))
                {
                    string str = Path.Combine(TxApplication.SystemRootDirectory, "LIBRARIES");
                    str = Path.Combine(str, sJtFilePath);
                    if (!Directory.Exists(str))
                    {
                        m_robotSystem.CreateDirectory(str);
                    }
                    sJtFilePath = str;
                }
                else
                {
                    if (!Directory.Exists(sJtFilePath))
                    {
                        m_robotSystem.CreateDirectory(sJtFilePath);
                    }
                }

                try
                {
                    // Exceptions from the platform are reported with their message and become a
                    // null result.
                    seam = mfgRoot.CreateSeamMfgFeature(oGeometry, m_seamMfgFeatureCreationData, sJtFilePath);
                }
                catch (Exception e)
                {
                    ReportError("FAILED_TO_CREATE_SEAM_MFG", seamName, e.Message);
                    return null;
                }
            }
            else
            {
                try
                {
                    seam = root.CreateSeamMfgFeature(m_seamMfgFeatureCreationData);
                }
                catch (Exception e)
                {
                    ReportError("FAILED_TO_CREATE_SEAM_MFG", seamName, e.Message);
                    return null;
                }
            }

			// On Teamcenter, a seam whose scope is local has its scope copied to the revision.
			if (COlpUtilMisc.IsTeamCenterPlatform)
			{
				TxSeamMfgFeatureEx seamEx = new EngineeringInternalExtension.TxSeamMfgFeatureEx(seam);
				if (seamEx.IsLocal)
				{
					seamEx.CopyScopeToRevision();
				}
			}

			try
			{
				// Setting the process type can throw; that case is reported in the same way as a
				// creation failure.
				seam.ProcessType = COlpUtilMisc.GetMfgProcessTypeByProcess(process);
			}
			catch (Exception e)
			{
				ReportError("FAILED_TO_CREATE_SEAM_MFG", seamName, e.Message);
				return null;
			}

			return seam;
		}

		public TxSeamMfgFeature CreateSeamMfgFeature(ITxMfgFeatureCreation root, string seamName, ITx1Dimensional oGeometry, string sJtFilePath)
		{
			// No parent operation is passed, so on Teamcenter the build reports an internal error
			// and this returns null.
			return CreateSeamMfgFeature(root, seamName, EnumOlpUtilProcess.UNDEFINED, null, null, oGeometry, sJtFilePath);
		}

		public void ActiveSelect()
		{
			// Clears the active selection without selecting anything.
			TxApplication.ActiveSelection.Clear();
		}

		public void ActiveSelect(ITxObject obj)
		{
			TxApplication.ActiveSelection.Clear();
			TxObjectList list = new TxObjectList();
			// A null object leaves the selection empty after the clear.
			if (obj != null)
			{
				list.Add(obj);
			}
			TxApplication.ActiveSelection.SetItems(list);
		}

		public void ActiveSelect(TxRobotWorkTool wkTool)
		{
			// Forwards the tool as a plain object; if the cast yields null, the selection ends up
			// empty.
			ActiveSelect(wkTool as ITxObject);
		}

		public void ActiveSelect(COlpUtilWorkToolOrFrame wkTool)
		{
			TxApplication.ActiveSelection.Clear();
			TxObjectList list = new TxObjectList();
			if (wkTool != null)
			{
				// A work tool contributes its TCP frame if it is a physical-frame tool and its
				// tool object otherwise; a frame is added as well when IsFrame is set, so both can
				// end up selected.
				if (wkTool.IsWorkTool)
				{
					if (wkTool.IsPhysicalFrameWorkTool)
					{
						list.Add(wkTool.PhysicalFrameWorkTool.TCPF);
					}
					else
					{
						list.Add(wkTool.WorkTool.Tool);
					}
				}
				if (wkTool.IsFrame)
				{
					list.Add(wkTool.Frame);
				}
			}
			TxApplication.ActiveSelection.SetItems(list);
		}

		public COlpUtilLocation ConvertViaLocationToWeldLocation(COlpUtilRoboticOperation oWeldOp, COlpUtilLocation oViaLoc, EnumOlpUtilProcess eProcess)
		{
			// The weld location takes the via's name and absolute location and is appended to the
			// weld operation; CopyInformationAndReplaceLocation later moves it next to the via.
			COlpUtilLocation spotLoc = oWeldOp.CreateAndAppendWeldLocation(oViaLoc.Name, eProcess, oViaLoc.AbsoluteLocation, null);
			if (spotLoc == null)
			{
				ReportError("FAILED_TO_CREATE_WELD_LOCATION", oViaLoc.Name, oWeldOp.Name);
				return null;
			}
			
			// Takes ref, so the wrapped object may replace spotLoc, and that object is the one
			// that receives the copied data and is returned.
			RobotSystem.WrapLocation(ref spotLoc);

			// Its result is not checked. After this call the via's TxLocation has been deleted,
			// unless it was a weld location that could not be deleted.
			CopyInformationAndReplaceLocation(oWeldOp, oViaLoc, spotLoc);
			return spotLoc;
		}

		public virtual bool IsMultiRobotSystemSupported
		{
			get
			{
				// Single-robot by default; subclasses override this to accept multi-robot systems.
				return false;
			}
		}

		/// <summary>
		/// Returns the assembly in which this class is implemented.
		/// </summary>
		protected internal virtual Assembly MainAssembly
		{
			get 
			{
				// GetType returns the runtime subclass, so this is the assembly of the concrete
				// layer rather than of this base class.
				return this.GetType().Assembly; 
			}
		}

		protected internal virtual string RobotExpertLicenseKeyPrefix
		{
			get 
			{
				return C_STR_PRD_ROBOTEXPERT_OLP_PREFIX; 
			}
		}
		
		/// <summary>
		/// Creates the default message handler that is allocated during the COlpUtilDownload application. Always has as its base the messages of the main assembly.
		/// </summary>
		/// <param name="messageResource">resource containing the messages. Must contain all messages defined in the TxOlpUtilConstants class</param>
		/// <param name="assembly">Assembly in which the resource is embedded</param>
		protected void InitMessageHandler(string messageResource, Assembly assembly)
		{
			// Replaces any handler created earlier, including a lazy default one from GetString.
			m_msgHandler = new COlpUtilMessageHandler(messageResource, assembly);
		}

        internal TxSeamMfgFeature CreateSeamMfgFeature(ITxMfgFeatureCreation root, string seamName, EnumOlpUtilProcess process, COlpUtilRoboticOperation contOp, TxCompoundPart masterPart)
        {
            return CreateSeamMfgFeature(root, seamName, process, contOp, masterPart, null, null);
        }

        private ITxSeamMfgFeatureCreationData BuildSeamMfgFeatureCreationData(ITxMfgFeatureCreation root, string seamName, EnumOlpUtilProcess process, COlpUtilRoboticOperation contOp, TxCompoundPart masterPart, ITx1Dimensional oGeometry, string sJtFilePath)
        {
			string name = seamName;

            TxMfgRoot mfgRoot = root as TxMfgRoot;
			TxLibraryData libData = null;
            // The JT route gets no library data; the empty branch only marks that case.
            if (oGeometry != null && sJtFilePath != null && mfgRoot != null)
            {
            }
            else
            {
                // All other cases store the seam in the LIBRARIES\MFG library under the seam name.
                libData = new TxLibraryData("LIBRARIES\\MFG", name);
            }
            ITxSeamMfgFeatureCreationData creationData;
            if (libData != null)
            {
                creationData = TxMfgCreationDataFactory.CreateSeamMfgFeatureCreationData(name, libData);
            }
            else
            {
                creationData = TxMfgCreationDataFactory.CreateSeamMfgFeatureCreationData(name);
            }
			//set the Planning Type
			creationData.PlanningType = COlpUtilMisc.GetMfgPlanningTypeByProcess(process);

			// The planning type set above applies on every platform; the Teamcenter branch then
			// wraps the data and sets the process type.
			if (COlpUtilMisc.IsTeamCenterPlatform)
			{
				// Teamcenter seam data is tied to a continuous operation, so a null operation is
				// reported as an internal error and yields null.
				if (contOp == null)
				{
					ReportInternalError("COlpUtilApplicationLayer.BuildSeamMfgFeatureCreationData: null parent continuous operation is not allowed on Teamcenter");
					return null;
				}

				// Exposed data is used only when a master part is given and the planning type is
				// exposed; otherwise plain Teamcenter seam data is built.
				if ((masterPart != null) && IsMfgExposedOnTC(process))
				{
					try
					{
						ITxTcExposedMfgFeatureData	exposeData = TxMfgCreationDataFactory.CreateTcExposedMfgData(masterPart);

						// Outside the JT route, the existing creation data, which carries the
						// library data, is wrapped; on the JT route new data is built from the
						// name alone.
						if (oGeometry == null || sJtFilePath == null || mfgRoot == null)
						{
							creationData = TxMfgCreationDataFactory.CreateTcExposedSeamMfgFeatureCreationData(creationData, 
																												(contOp.TxOperation as ITxContinuousOperation), 
																												exposeData) as ITxSeamMfgFeatureCreationData;
						}
						else
						{
							creationData = TxMfgCreationDataFactory.CreateTcExposedSeamMfgFeatureCreationData(name, 
																												(contOp.TxOperation as ITxContinuousOperation), 
																												exposeData);
						}

					}
					catch
					{
						// On failure the error is reported and the earlier, non-exposed creation
						// data is kept and returned.
						ReportError("FAILED_TO_ASSIGN_PART_TO_MFG", masterPart.Name, creationData.Name);
					}
				}
				else
				{
					if (oGeometry == null || sJtFilePath == null || mfgRoot == null)
					{
						creationData = TxMfgCreationDataFactory.CreateTcSeamMfgFeatureCreationData(creationData, 
																													(contOp.TxOperation as ITxContinuousOperation));
					}
					else
					{
						creationData = TxMfgCreationDataFactory.CreateTcSeamMfgFeatureCreationData(name, 
																													(contOp.TxOperation as ITxContinuousOperation));
					}
				}

				//set the Process Type
				creationData.ProcessType = COlpUtilMisc.GetMfgProcessTypeByProcess(process);
			}

			return creationData;
		}

		internal bool IsMfgExposedOnTC(EnumOlpUtilProcess process)
		{
			// Treats the active document's provider as a Teamcenter provider. The type counts as
			// exposed until the planning-type metadata is initialized; after that, a private
			// object type is not exposed.
			string sPlanningType = COlpUtilMisc.GetMfgPlanningTypeByProcess(process);

			bool isOn = true;
			ITxTcAnyGlobalServicesProvider tcGlobalProvider = TxApplication.ActiveDocument.PlatformGlobalServicesProvider as ITxTcAnyGlobalServicesProvider;
			if (tcGlobalProvider.IsPlanningTypeMetaDataInitialized())
			{
				isOn = !tcGlobalProvider.IsPrivateObjectType(sPlanningType);  
			}

			return isOn;
		}

        /// <summary>
        /// The container of the master part, used to create the expose mfg features.
        /// The container of the part is chosen from the operation through which the mfg is created.
        /// If it is set then it is used instead of the operation and allows to create the mfg of a different part than the one that
        /// through which the mfg is created.
        /// </summary>
        internal TxCompoundPart MasterPartContainer
        {
            get { return m_masterPartContainer; }
            set { m_masterPartContainer = value; }
        }

		/// <summary>
		/// If true the part container will be the master part when creating expose mfg
		/// If false the part container will be the the one that the mfg is created through
		/// </summary>
		internal bool UseMasterPartContainer
		{
			get	{ return m_useMasterPartContainer; }
			set	{ m_useMasterPartContainer = value; }
		}

		//copies all parameters from one Op to another
		private bool CopyInformationAndReplaceLocation(COlpUtilRoboticOperation oParentOp, COlpUtilLocation oOriLoc, COlpUtilLocation oNewLoc)
		{
			// The steps run in order and stop at the first failure; both copy helpers as shown
			// always return true.
			if (!CopyLocationInformation(oOriLoc, oNewLoc))
			{
				return false;
			}

			if (!CopyTriggers(oOriLoc, oNewLoc))
			{
				return false;
			}

			foreach (COlpUtilRoboticCommand command in oOriLoc.RoboticCommands)
			{
				// Commands are appended to the new location in their original order.
				oNewLoc.AppendCommand(command);
			}

			// Moving the new location right after the original keeps its place in the operation
			// once the original is deleted.
			oParentOp.TxOperationAsOrderedCompound.MoveChildAfter(oNewLoc.TxOperation, oOriLoc.TxOperation);

			if (oOriLoc.IsWeld)
			{
				//remove the existing location, and potentially other unused stuff
				TxWeldPoint weldPt = ((TxWeldLocationOperation)oOriLoc.TxOperation).WeldPoint;
				// Whether the weld point serves only this location is read before deletion,
				// because the count changes afterwards.
				bool bOnePoint = false;
				if ((weldPt != null) && (weldPt.WeldLocationOperations.Count == 1))
				{
					bOnePoint = true;
				}
				if (oOriLoc.TxLocation.CanBeDeleted)
				{
					oOriLoc.TxLocation.Delete();
				}
				// IsValid guards against the weld point having been removed together with the
				// location.
				if (bOnePoint && weldPt.IsValid())
				{
					weldPt.Delete();
				}
			}
			else
			{
				oOriLoc.TxLocation.Delete(); //there's no point in keeping the via location if we remain with a non circular location
			}

			return true;
		}

		private bool CopyLocationInformation(COlpUtilLocation source, COlpUtilLocation target)
		{
			//attach parent
			ITxLocatableObject parent = (source.TxLocation as ITxLocatableObject).AttachmentParent;
			// The new location is attached to the same parent as the source, when the source has
			// one.
			if (parent != null)
			{
				target.AttachTo(parent);
			}
			
			//external axes
			target.TxLocation.RobotExternalAxesData = source.TxLocation.RobotExternalAxesData;
			target.TxLocation.RobotDepartureExternalAxesData = source.TxLocation.RobotDepartureExternalAxesData;
			target.TxLocation.RobotConfigurationData = source.TxLocation.RobotConfigurationData;

			//parameters
			foreach (TxRoboticParam param in source.Parameters)
			{
				target.TxLocation.SetParameter(param);
			}

			//duration
			target.TxLocation.Duration = source.TxLocation.Duration;

			//color/visibility
			ITxDisplayableObject oriDObj = source.TxLocation as ITxDisplayableObject;
			ITxDisplayableObject newDObj = target.TxLocation as ITxDisplayableObject;
			newDObj.Color = oriDObj.Color;
			// Any visibility other than Visible results in Blank.
			if (oriDObj.Visibility == TxDisplayableObjectVisibility.Visible)
			{
				newDObj.Display();
			}
			else
			{
				newDObj.Blank();
			}

			return true;
		}

		private bool CopyTriggers(COlpUtilLocation source, COlpUtilLocation target)
		{
			foreach (COlpUtilRoboticTrigger trigger in source.RoboticTriggers)
			{
				// Triggers are moved, not duplicated: each one gets the target as its parent
				// location.
				trigger.ParentLocation = target;
			}

			return true;
		}
	}


	/// <summary>
	/// The operation editor describes the functionality of a single dialog that performs at least the robot system's service GetEditor();
	/// When the dialog is loaded, it uses the Init methods in order to create the look of the dialog
	/// When the support is inserted, the Save methods are used in order to insert the final data.
	/// </summary>
	public abstract class COlpUtilOperationEditor : COlpUtilApplicationLayer
	{
		/// <summary>
		/// Settings key under which the jump-to-location check state is stored.
		/// </summary>
		protected const string C_APP_SETTINGS_JUMP_TO_LOC_CHECKED = "JumpToLocChecked";

		public abstract COlpUtilRobotSystemRoboticOperation CurrOperation
		{
			get;
		}

		public abstract bool JumpToLocChecked
		{
			get;
		}
	}
}
