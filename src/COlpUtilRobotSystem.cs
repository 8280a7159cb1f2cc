/*
 * Wraps a TxRobot and its owning COlpUtilApplicationLayer in one abstract base that the
 * application layers use for robot-level work. That work covers parameters, controller folders and
 * templates, PLC signals and aliases, system frames and work tools, file operations, and the RRS
 * services provider. Typed parameter getters and setters go through a small private layer
 * (GetParameter, SetParameter, RemoveParameter and their study variants). In that layer, fixed
 * sentinel values and null mean "not set", and writing them deletes the parameter. Several results
 * are cached lazily in fields: the signal dictionaries, the RRS provider and its failure flag, the
 * RRS XML info, the parent multi-robot system and the parameter list built from data definitions.
 * Callers therefore have to reset these through members such as ForceRCSValidityCheck when the
 * underlying robot changes. File and directory helpers call NotifyChangeInSystemFiles whenever the
 * touched path lies under the parent of the robot's folder.
 */
namespace TxEuOlpUtil
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;

using EngineeringInternalExtension;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.DataTypes;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.CustomizedTemplate;
using Tecnomatix.Engineering.Ui;

using TxEuOlpUtil.Ui.Controls;

/// <summary>
/// Instances are normally produced by WrapRobot, which picks a dual-arm, multi-robot or
/// single-robot subclass; the copy constructor lets a subclass share this object's handlers, reload
/// callback and RRS provider state.
/// </summary>
public abstract class COlpUtilRobotSystem : COlpUtilTxObject, IOlpUtilParametrizableObject
{
    /// <summary>
    /// Key of an RCS system-memory entry read and written by IsRcsSynchronizedWithCARTool; the
    /// string "1" there means true and anything else false.
    /// </summary>
    private const string C_STR_IS_RCS_SYNCHRONIZED_WITH_CAR_TOOL = "IsSynchronizedWithCARTool";
    /// <summary>
    /// Identifier returned by RrsWorldFrameId; the frame object itself comes from the overridable
    /// RrsWorldFrame.
    /// </summary>
    private const string C_STR_RRS_WORLD_FRAME_ID = "WORLD";

    /// <summary>
    /// Sentinel returned by the int getters when no integer parameter exists; SetIntParameter and
    /// SetIntStudyParameter delete the parameter instead of storing this value, so it can never be
    /// saved as real data.
    /// </summary>
    private const int    C_INT_INVALID_PARAM_VALUE    = -99999;
    /// <summary>
    /// Same convention for doubles: getters return this value when the parameter is missing, and
    /// the double setters compare against it exactly and remove the parameter on a match.
    /// </summary>
    private const double C_DOUBLE_INVALID_PARAM_VALUE = -999999.270471;

    /// <summary>
    /// Parameter names in this group are read and written through the instance-level accessors
    /// (GetStringParameter, SetIntParameter and so on), which fall back to study level and migrate
    /// the value on first read.
    /// </summary>
    private const string C_ATTR_UPLOAD_FOLDER                            = "OLP_UPLOAD_FOLDER";
    private const string C_ATTR_EXPLICITELY_UPLOADED_DATA_DEFINITION_FILES = "OLP_DATA_DEFINITION_FILES";
    private const string C_ATTR_LOCAL_DATA_DEFINITIONS                   = "OLP_LOCAL_DATA_DEFINITIONS";
    private const string C_ATTR_CONTROLLER_VERSION                       = "OLP_CONTROLLER_VERSION";
    /// <summary>
    /// Set and then removed at once by NotifyAllApplicationsToReloadDataDefinitions so that
    /// InstanceParameterSet fires with this name; OnInstanceParameterSet treats that as a reload
    /// request.
    /// </summary>
    private const string C_ATTR_FORCE_DATA_RELOAD                        = "OLP_FORCE_DATA_RELOAD";
    private const string C_ATTR_XML_PROGRAM_TEMPLATE                     = "OLP_XML_DOWNLOAD_TEMPLATE";
    /// <summary>
    /// Stored as an EnumOlpUtilBool integer; TraverserCallbacksEnabled writes TRUE or removes the
    /// parameter, so only the presence of TRUE enables it.
    /// </summary>
    private const string C_ATTR_TRAVERSER_CALLBACKS_ENABLED              = "OLP_TRAVERSER_CALLBACKS_ENABLED";

    /// <summary>
    /// The debug, trace, skip-weld and upload-option keys below are kept as study parameters
    /// through the *StudyParameter accessors; the folder, template, VRC and download-option keys go
    /// through the instance accessors.
    /// </summary>
    private const string C_ATTR_RRS_DEBUG_MODE           = "OLP_RRS_DEBUG_MODE";
    private const string C_ATTR_SIMULATION_TRACE_MODE    = "OLP_SIMULATION_TRACE_MODE";
    private const string C_ATTR_SKIP_WELD_SIMULATION     = "OLP_SKIP_WELD_SIMULATION";
    private const string C_ATTR_DOWNLOAD_TRACE_MODE      = "OLP_DOWNLOAD_TRACE_MODE";
    private const string C_ATTR_DOWNLOAD_FOLDER          = "OLP_DOWNLOAD_FOLDER";
    /// <summary>
    /// Formatted with a slot index from 0 to C_MAX_ASCII_PROGRAM_TEMPLATES - 1; index 2 gives
    /// "OLP_SELECTED_PROGRAM_TEMPLATE_2".
    /// </summary>
    private const string C_ATTR_SELECTED_PROGRAM_TEMPLATE_FMT = "OLP_SELECTED_PROGRAM_TEMPLATE_{0}";
    private const string C_ATTR_DOWN_OPTION_PATH_TO_FILE = "OLP_DOWN_OPTION_PATH_TO_FILE";
    private const string C_ATTR_TEMPLATE_MERGER_DEFAULT_FILENAME = "OLP_DOWN_TEMPLATE_MERGER_DEFAULT_FILENAME";
    private const string C_ATTR_UPLOAD_TRACE_MODE        = "OLP_UPLOAD_TRACE_MODE";
    private const string C_ATTR_UP_OPTION_SELECTIVE_UPLOAD        = "OLP_UP_OPTION_SELECTIVE_UPLOAD";
    private const string C_ATTR_UP_OPTION_CREATE_ROBOTIC_PROGRAM        = "OLP_UP_OPTION_CREATE_ROBOTIC_PROGRAM";
    private const string C_ATTR_MESSAGE_VIEWER_DEFAULT_FOLDER    = "OLP_MESSAGE_VIEWER_DEFAULT_FOLDER";
    private const string C_ATTR_OLP_VRC_NAME     = "OLP_VRC_NAME";
    private const string C_ATTR_VRC_HOST_NAME            = "VRC_HOST_NAME";
    private const string C_ATTR_VRC_PROTOCOL             = "VRC_PROTOCOL";
    private const string C_ATTR_VRC_PORT_NUMBER          = "VRC_PORT_NUMBER";
    private const string C_ATTR_VRC_PROGRAM_POINTER_NAME = "VRC_PROGRAM_POINTER_NAME";
    /// <summary>
    /// Fallbacks used by VrcHostName and VrcPortNumber when no host name or port parameter is
    /// stored.
    /// </summary>
    private const string C_STR_VRC_DEFAULT_HOST_NAME     = "localhost";
    private const int C_INT_VRC_DEFAULT_PORT_NUMBER  = 8523;
    private const string C_STR_DOWNLOAD_SETTINGS_DIR = "Settings";
    private const string C_ATTR_DOWN_OPTION_SCHEDULE_TYPE = "OLP_DOWN_OPTION_SCHEDULE_TYPE";
    private const string C_ATTR_DOWN_SIM_COMMAND_TYPE = "OLP_DOWN_SIMULATION_COMMAND_TYPE";

    private const string C_STR_CONTROLLER_ONLINE_HELP_SUBFOLDER = "Doc";
    /// <summary>
    /// Formatted with the lower-cased controller name after '-' is replaced by '_';
    /// ShowControllerOnlineHelp then tries each extension below in order and opens the first file
    /// that exists.
    /// </summary>
    private const string C_STR_CONTROLLER_ONLINE_HELP_ROOT_FILENAME_FMT = "{0}_user_manual";
    private static readonly string[] C_STR_CONTROLLER_ONLINE_HELP_EXTENSIONS = new string[] { ".pdf", ".html" };
    private const string C_STR_ROBOT_PROGRAM_VIEWER_CONFIGURATION_FOLDER = "RobotProgramViewerConfiguration";
    /// <summary>
    /// Formatted with Controller.Name to build the language file name looked up by LanguageXmlPath.
    /// </summary>
    private const string C_STR_CONTROLLER_LANGUAGE_XML_FILENAME_FMT = "Lang-{0}.xml";

    private COlpUtilRoboticParametersHandler m_roboticParametersHandler = new COlpUtilRoboticParametersHandler();

    /// <summary>
    /// Joins and splits the file list kept in OLP_DATA_DEFINITION_FILES; "a.xml;b.xml" round-trips
    /// as two entries.
    /// </summary>
    private const char  C_DATA_DEFINITION_FILES_SEPARATOR        = ';';

    // subfolders of RrsFolder
    private static readonly Regex C_REGEX_PATHNAME               = new Regex(@"^(\w:\\|\\\\)\\*(.*)$");
    /// <summary>
    /// Subfolder names appended to the private robot folder or to the controller's global folders
    /// by the folder properties below.
    /// </summary>
    private const string C_STR_SYSTEM_FILES_SUB_DIR              = "SystemFiles";
    private const string C_STR_TEMPLATES_SUB_DIR                 = "Templates";
    private const string C_STR_PROGRAMS_SUB_DIR                  = "Programs";
    private const string C_STR_TEMPLATE_MERGER_SUB_DIR                 = "TemplateMerger";
    private const string C_STR_ROBOT_PARAMETER_EDITOR_DIR        = "RobotParameterEditor";

    /// <summary>
    /// Default name given by CreateDummyFrame when the caller passes no name.
    /// </summary>
    private const string C_STR_DUMMY_FRAME_NAME                  = "DummyFrame";
    private const int    C_INT_MAX_DUMMY_FRAMES                  = 1000;

    /// <summary>
    /// Keys of the process-types map from OlpMotionCommandServices;
    /// GetLocationTypeFromCustomProcessType matches them exactly, including case and spaces, to
    /// pick an EnumOlpUtilLocType.
    /// </summary>
    private const string C_STR_XML_MOTION_LOCATION_TYPE_WELD        = "WELD";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_VIA         = "VIA";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_SEAM_START  = "Seam Start";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_SEAM_MIDDLE = "Seam Middle";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_SEAM_END    = "Seam End";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_SEAM_SINGLE = "Single Seam";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_PICK        = "Pick";
    private const string C_STR_XML_MOTION_LOCATION_TYPE_PLACE       = "Place";

    /// <summary>
    /// Pose name looked up by HomePose through Robot.GetPoseByName.
    /// </summary>
    internal const string C_STR_HOME_POSE                = "HOME";
    /// <summary>
    /// Number of ASCII template slots that XmlProgramTemplateName clears when an XML template is
    /// selected.
    /// </summary>
    internal const int    C_MAX_ASCII_PROGRAM_TEMPLATES  = 3;
    
    /// <summary>
    /// The three signal dictionaries stay null until the first signal lookup;
    /// BuildAvailableSignalsHashTable then fills all of them at once, keyed by private name
    /// (lower-cased when the controller language is case-insensitive).
    /// </summary>
    private Dictionary<string, TxPlcFromRobotSignal> m_outputSignals;
    private Dictionary<string, TxPlcToRobotSignal>   m_inputSignals;
    private Dictionary<string, TxPlcRobotPoseSensorSignal> m_poseSignals;
    /// <summary>
    /// Maps an alias name, lower-cased when names are case-insensitive, to the real signal; filled
    /// only by AddSignalAlias and read by IsSignalAlias.
    /// </summary>
    private Dictionary<string, ITxPlcSignal>         m_dicSignalAlias = new Dictionary<string, ITxPlcSignal>();

    /// <summary>
    /// Created on first access through GroupSignalHandler; the copy constructor shares it with the
    /// copy.
    /// </summary>
    private COlpUtilGroupSignalHandler               m_groupSignalHandler;
    /// <summary>
    /// Cached provider returned by RrsServicesProvider; cleared by ForceRCSValidityCheck,
    /// TerminateRcs and a failed RestartRcs.
    /// </summary>
    private TxRRSServicesProvider                    m_rrsServicesProvider;
    /// <summary>
    /// Manipulator type seen on the last provider request; a change forces a fresh provider, and
    /// the starting empty string makes the first request with a non-empty type reset the (still
    /// null) cache.
    /// </summary>
    private string                                   m_sRrsManipulatorType = string.Empty;
    /// <summary>
    /// Set after a provider constructor failure so that later requests return null without retrying
    /// or reporting again; ForceRCSValidityCheck, RestartRcs and TerminateRcs clear it.
    /// </summary>
    private bool                                     m_rcsInitializationFailed;
    /// <summary>
    /// Filled once by ReadRrsXmlFile on the first RrsXmlInfo read.
    /// </summary>
    private COlpUtilRrsXmlInfo                       m_rrsXmlInfo;
    
    // dataDefinitionsReload Callback
    private bool                                           m_bReloadDataDefinitionsDisabled;
    /// <summary>
    /// Passed on to the parent multi-robot wrapper in CalculateParentMultiRobotSystem, so set it
    /// before ParentMultiRobotSystem is first read.
    /// </summary>
    protected internal bool                                m_bRCSTemporarilyTurnedOff;
    /// <summary>
    /// Invoked by ReloadDataDefinitions unless m_bReloadDataDefinitionsDisabled is set; null when
    /// no screen has registered.
    /// </summary>
    private OlpUtilVoidDelegate                           m_dataDefinitionsReloadCallback;
    /// <summary>
    /// Kept so UnRegisterToDataDefinitionsReloadNotification can remove exactly the delegate that
    /// RegisterToDataDefinitionsReloadNotification added.
    /// </summary>
    private TxRobot_InstanceParameterSetEventHandler       TxRobotInstanceParameterSetEventHandler;
    // end dataDefinitionsReload Callback

    protected TxOlpControllerUtilities m_txOlpControllerUtilities = new TxOlpControllerUtilities();
    protected TxOLPUtilities m_txOlpUtilities = new TxOLPUtilities();
    protected TxRRSUtilities m_rrsUtilities = new TxRRSUtilities();
    /// <summary>
    /// Cached by OlpCommandServices, except in the operation editor, where each read builds a new
    /// instance.
    /// </summary>
    private TxOlpCommandServices m_olpCommandServices;
    /// <summary>
    /// Cached by OlpMotionCommandServices and rebuilt in the operation editor whenever the
    /// simulation is reset.
    /// </summary>
    private TxOlpMotionCommandServices m_olpMotionCommandServices;
    private bool m_bIsSaveDialog = true;
    /// <summary>
    /// Created lazily by RoboticParametersFromXml or FindMatchingRoboticParameter, or injected
    /// through ParamDefinitionsReader; all three share the same instance.
    /// </summary>
    private COlpUtilRobotParametersDataDefinitionReader m_paramDefinitionsReader;
    /// <summary>
    /// Cache behind AllSystemFrames; it is reused only while the application is a download or
    /// MopSim run and is refreshed on every read otherwise.
    /// </summary>
    private TxObjectList m_lstAllSystemFrames;
    /// <summary>
    /// Lazily computed parent wrapper; m_bParentMultiRobotSystemCalculated records that the search
    /// ran, so a null result is not searched again.
    /// </summary>
    protected COlpUtilMultiRobotSystem m_parentMultiRobotSystem;
    protected bool                     m_bParentMultiRobotSystemCalculated;
    /// <summary>
    /// No member of this class assigns m_drivingJoints; DrivingJoints returns it as is and
    /// RobotJointTypes dereferences it, so a subclass has to set it first.
    /// </summary>
    protected TxObjectList                   m_drivingJoints;
    /// <summary>
    /// Read without a null check by ExternalAxesData and ExternalJointTypes, so it must hold a list
    /// (possibly empty) before those are used.
    /// </summary>
    protected TxObjectList                   m_externalAxes;
    /// <summary>
    /// Cache filled once by RoboticParametersFromXml; nothing in this class clears it, so later
    /// parameter changes are not reflected.
    /// </summary>
    protected List<COlpUtilRoboticParameter>     m_roboticParametersFromXml;
    /// <summary>
    /// May stay null; AllRobotModuleNames then returns an empty collection and RobotModules returns
    /// null.
    /// </summary>
    protected COlpUtilRobotModulesHandler             m_robotModulesHandler;
    public abstract COlpUtilRobot Robot
    {
        get;
    }
    /// <summary>
    /// Hooks every concrete robot system supplies; Robot is also used here for pose, frame-prefix,
    /// work-tool and flange access.
    /// </summary>
    internal abstract void RefreshMountedToolsInfo();
    public abstract void RefreshExternalAxesInfo();
    public abstract COlpUtilRobot GetRobot(int iRobotIdx);

    /// <summary>
    /// Checked first by IsRCSTurnedOffForNonSimulationActions, which in turn gates
    /// RrsServicesProvider for non-MopSim applications.
    /// </summary>
    internal abstract bool RCSTemporarilyTurnedOff
    {
        get;
        set;
    }
    //-----------------------------------------------
    public COlpUtilRobotSystem(TxRobot robot, COlpUtilApplicationLayer app)
        : base(robot, app)
    {
    }
    //-----------------------------------------------
    public COlpUtilRobotSystem(COlpUtilRobotSystem robot)
        : base(robot)
    {
        // Copies references, so the new wrapper shares the source's module handler, parameter
        // handler, RRS provider and group signal handler; the signal dictionaries, alias
        // dictionary and other caches start fresh and are rebuilt on demand.
        m_robotModulesHandler = robot.m_robotModulesHandler;
        m_roboticParametersHandler = robot.m_roboticParametersHandler;
        m_rrsServicesProvider = robot.m_rrsServicesProvider;
        m_rcsInitializationFailed = robot.m_rcsInitializationFailed;
        m_dataDefinitionsReloadCallback = robot.m_dataDefinitionsReloadCallback;
        TxRobotInstanceParameterSetEventHandler = robot.TxRobotInstanceParameterSetEventHandler;
        m_bReloadDataDefinitionsDisabled = robot.m_bReloadDataDefinitionsDisabled;
        m_bRCSTemporarilyTurnedOff = robot.m_bRCSTemporarilyTurnedOff;
        m_sRrsManipulatorType = robot.m_sRrsManipulatorType;
        m_groupSignalHandler = robot.m_groupSignalHandler;
    }
    //-----------------------------------------------
    internal List<COlpUtilRoboticParameter> RoboticParametersFromXml
    {
        get
        {
            // Built on the first read: for each data definition the value is read with the getter
            // matching its declared type, and it is added only when present, meaning not null for
            // strings and vectors and not the sentinel for ints and doubles. A definition "Speed"
            // of type INTEGER with nothing stored is skipped, and a type outside the four handled
            // cases is ignored. Reads go through GetParameter, so a matching study parameter gets
            // moved to instance level as a side effect.
            if (m_roboticParametersFromXml == null)
            {
                m_roboticParametersFromXml = new List<COlpUtilRoboticParameter>();
                if (m_paramDefinitionsReader == null)
                {
                    // The reader is shared with FindMatchingRoboticParameter and
                    // ParamDefinitionsReader, so whichever runs first creates it.
                    m_paramDefinitionsReader = new COlpUtilRobotParametersDataDefinitionReader(m_app);
                }
                foreach (COlpUtilRobotParametersDataDefinition dataDefinition in m_paramDefinitionsReader.DataDefinitions)
                {
                    string        sName = dataDefinition.Name;
                    EnumOlpUtilParamDataType dataType = dataDefinition.Type;
                    switch (dataType)
                    {
                        case EnumOlpUtilParamDataType.STRING:
                            string sVal = GetStringParameter(sName);
                            if (sVal != null)
                            {
                                m_roboticParametersFromXml.Add(new COlpUtilStringRoboticParameter(sName, sVal));
                            }
                            break;
                        case EnumOlpUtilParamDataType.INTEGER:
                            int iVal = GetIntParameter(sName);
                            if (iVal != C_INT_INVALID_PARAM_VALUE)
                            {
                                m_roboticParametersFromXml.Add(new COlpUtilIntegerRoboticParameter(sName, iVal));
                            }
                            break;
                        case EnumOlpUtilParamDataType.DOUBLE:
                            double dVal = GetDoubleParameter(sName);
                            if (dVal != C_DOUBLE_INVALID_PARAM_VALUE)
                            {
                                m_roboticParametersFromXml.Add(new COlpUtilDoubleRoboticParameter(sName, dVal));
                            }
                            break;
                        case EnumOlpUtilParamDataType.VECTOR:
                            TxVector vVal = GetVectorParameter(sName);
                            if (vVal != null)
                            {
                                m_roboticParametersFromXml.Add(new COlpUtilVectorRoboticParameter(sName, vVal));
                            }
                            break;
                    }
                }
            }
            return m_roboticParametersFromXml;
        }
    }
    //-----------------------------------------------
    internal COlpUtilGroupSignalHandler GroupSignalHandler
    {
        get
        {
            // Lazily created with the current application layer; it also answers IsSignalAlias for
            // group and boolean-list aliases.
            if (m_groupSignalHandler == null)
            {
                m_groupSignalHandler = new COlpUtilGroupSignalHandler(m_app);
            }
            return m_groupSignalHandler;
        }
    }
    //-----------------------------------------------
    public override string Name
    {
        get
        {
            // Forwards to the wrapped engineering object, so renaming changes the robot itself and
            // the fallback names built from Name in GetSystemFrame and VrcName.
            return m_txObject.Name;
        }
        set
        {
            m_txObject.Name = value;
        }
    }
    //----------------------
    public COlpUtilApplicationLayer App
    {
        get
        {
            return m_app;
        }
    }
    //----------------------
    public TxRobotController Controller
    {
        get
        {
            return TxRobot.Controller;
        }
    }
    //----------------------
    public virtual TxTransformation AbsoluteLocation
    {
        get
        {
            return TxRobot.AbsoluteLocation;
        }
        set
        {
            TxRobot.AbsoluteLocation = value;
        }
    }
    //----------------------
    public TxFrame Baseframe
    {
        get
        {
            return TxRobot.Baseframe;
        }
    }
    //----------------------
    public TxFrame Toolframe
    {
        get
        {
            return TxRobot.Toolframe;
        }
    }
    //----------------------
    public TxFrame TCPF
    {
        get
        {
            return TxRobot.TCPF;
        }
    }
    //----------------------
    public TxObjectList PoseList
    {
        get
        {
            return TxRobot.PoseList;
        }
    }
    //----------------------
    public TxPoseData CurrentPose
    {
        get
        {
            return TxRobot.CurrentPose;
        }
        set
        {
            // A failed pose assignment is swallowed and the robot keeps its previous pose; callers
            // get no signal of the failure.
            try
            {
                TxRobot.CurrentPose = value;
            }
            catch
            {
            }
        }
    }

    public List<Double> CurrentPoseWithExternals
    {
        get
        {
            // Robot joint values come first, then each external axis value in ExternalAxes order;
            // six robot joints and two externals give eight values, with the externals at indices
            // 6 and 7. When ExternalAxesData yields null, because there are no axes or an axis
            // could not be resolved, only the robot joints are returned.
            List<Double> jointsList = new List<Double>();
            
            // add acis joints
            foreach( Double val in this.CurrentPose.JointValues )
            {
                jointsList.Add( val );
            }

            // add external axes
            TxRobotExternalAxisData[] externalsDescr = this.ExternalAxesData;
            if( externalsDescr != null )
            {
                foreach( TxRobotExternalAxisData externalDescr in externalsDescr )
                {
                    jointsList.Add( externalDescr.JointValue );
                }
            }

            return jointsList;
        }
    }

    /// <summary>
    /// Returns a list of all robot joint types.
    /// </summary>
    public List<TxJoint.TxJointType> RobotJointTypes
    {
        get
        {
            // Follows DrivingJoints order, so index i here describes the same joint as index i of
            // CurrentPose.JointValues.
            List<TxJoint.TxJointType> jointTypes = new List<TxJoint.TxJointType>( DrivingJoints.Count );
            foreach( TxJoint joint in DrivingJoints )
            {
                jointTypes.Add( joint.Type );
            }
            return jointTypes;
        }
    }

    /// <summary>
    /// Returns a list of all external joint types.
    /// </summary>
    public List<TxJoint.TxJointType> ExternalJointTypes
    {
        get
        {
            // ExternalAxes order matches the external part of CurrentPoseWithExternals.
            List<TxJoint.TxJointType> jointTypes = new List<TxJoint.TxJointType>( ExternalAxes.Count );
            foreach( TxJoint joint in ExternalAxes )
            {
                jointTypes.Add( joint.Type );
            }
            return jointTypes;
        }
    }

    /// <summary>
    /// Returns a list of all robot and external and joint types.
    /// </summary>
    public List<TxJoint.TxJointType> RobotAndExternalJointTypes
    {
        get 
        {
            // Robot types first, then external ones, in the same order as the values of
            // CurrentPoseWithExternals.
            return RobotJointTypes.Concat( ExternalJointTypes ).ToList(); 
        }
    }

    //----------------------
    public TxObjectList MountedTools
    {
        get
        {
            return TxRobot.MountedTools;
        }
    }
    //----------------------
    public TxObjectList RoboticPrograms
    {
        get
        {
            return TxRobot.RoboticPrograms;
        }
    }
    //----------------------
    public TxObjectList Links
    {
        get
        {
            return TxRobot.Links;
        }
    }

    //----------------------
    public TxRoboticProgram DefaultProgram
    {
        get
        {
            return TxRobot.DefaultProgram;
        }
    }
    //----------------------
    public bool AutoTeach
    {
        get
        {
            return TxRobot.AutoTeach;
        }
    }
    //----------------------
    public TxObjectList AllSystemFrames
    {
        get
        {
            // In download and MopSim runs the first result is kept for the object's lifetime, so
            // frames created later are not listed; GetSystemFrame then finds them only through its
            // by-name fallback. In every other application the list is re-queried on each read.
            if (m_lstAllSystemFrames == null || (!(m_app is COlpUtilDownload) && !(m_app is COlpUtilMopSim)))
            {
                m_lstAllSystemFrames = TxRobot.GetAllSystemFrames();
            }
            return m_lstAllSystemFrames;
        }
    }
    //----------------------
    internal string RobotPathName
    {
        get
        {
            // Reading this property creates the robot's folder if it does not exist yet;
            // RrsRobotPathName and the file helpers that test it inherit that side effect.
            string sRobotPathName = TxRobot.ComputePathName();
            if (!Directory.Exists(sRobotPathName))
            {
                Directory.CreateDirectory(sRobotPathName);
            }
            return sRobotPathName;
        }
    }
    //-----------------------------------------------
    public TxObjectList DrivingJoints
    {
        get
        {
            return m_drivingJoints;
        }
    }
    //-----------------------------------------------
    public TxObjectList ExternalAxes
    {
        get
        {
            return m_externalAxes;
        }
        set
        {
            m_externalAxes = value;
        }
    }
    //-----------------------------------------------
    public virtual TxRobotExternalAxisData[] ExternalAxesDataAtSimulationInit
    {
        get
        {
            return ExternalAxesData;
        }
    }
    //-----------------------------------------------
    public TxRobotExternalAxisData[] ExternalAxesData
    {
        get
        {
            // Returns null when there are no external axes, or at the first axis that is not a
            // TxJoint or has no owning device; in those cases an error is reported and no partial
            // array is returned. Element i describes ExternalAxes[i] and carries the joint's
            // current value.
            if (ExternalAxes.Count == 0)
            {
                return null;
            }
            TxRobotExternalAxisData[] externalsDescr = new TxRobotExternalAxisData[ExternalAxes.Count];
            for (int i = 0; i < ExternalAxes.Count; ++i)
            {
                TxJoint joint = ExternalAxes[i] as TxJoint;
                if (joint == null)
                {
                    // The reported index is one-based, so the first axis appears as 1 in the
                    // message.
                    m_app.ReportError("CANNOT_GET_ROBOT_EXTERNAL_JOINT", new object[] { i + 1 });
                    return null;
                }
                ITxDevice dvc = COlpUtilMisc.GetDeviceFromJoint(joint);
                if (dvc == null)
                {
                    m_app.ReportError("CANNOT_GET_DEVICE_FOR_EXTERNAL_JOINT", new object[] { joint.Name });
                    return null;
                }
                externalsDescr[i] = new TxRobotExternalAxisData();
                externalsDescr[i].Device = dvc;
                externalsDescr[i].Joint = joint;
                externalsDescr[i].JointValue = joint.CurrentValue;
            }
            return externalsDescr;
        }
        set
        {
            // Only entries whose joint belongs to ExternalAxes are applied. Processing stops at
            // the first joint whose device or joint index cannot be found, and entries applied
            // before that stay applied. Exceptions are reported, not rethrown.
            try
            {
                if (value != null)
                {
                    foreach (TxRobotExternalAxisData extData in value)
                    {
                        TxJoint Joint = extData.Joint;
                        if (ExternalAxes.Contains(Joint))
                        {
                            ITxDevice dvc = COlpUtilMisc.GetDeviceFromJoint(Joint);
                            if (dvc == null)
                            {
                                m_app.ReportError("CANNOT_GET_DEVICE_FOR_EXTERNAL_JOINT", new object[] { Joint.Name });
                                return;
                            }
                            int iJointIndex = COlpUtilMisc.GetJointIndexByJointId(dvc, Joint);
                            if (iJointIndex < 0)
                            {
                                return;
                            }
                            // Update device only if needed to help externals performances
                            TxPoseData deviceCurrentPoseData = dvc.CurrentPose;
                            // A difference of 0.00001 or less is treated as equal; current 10.0
                            // and requested 10.000005 leave the device untouched, while 10.0001
                            // updates it.
                            if (Math.Abs(extData.JointValue - (double)deviceCurrentPoseData.JointValues[iJointIndex]) > 0.00001)
                            {
                                COlpUtilMisc.UpdateJointValueInPoseData(deviceCurrentPoseData, iJointIndex, extData.JointValue);
                                dvc.CurrentPose = deviceCurrentPoseData;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                m_app.ReportError("CANNOT_SET_ROBOT_EXTERNALS", new object[] { x.Message });
            }
        }
    }
    /// <summary>
    /// Returns the current joint values of all carrier joints which are not synchronised with the corresponding carrier.
    /// </summary>
    public List<double> CurrentUnsynchronisedCarrierJointsValues
    {
        get
        {
            List<double> carrierJointsValue = new List<double>();

            // Reads the carrier joints of m_app.RobotSystem.Robot rather than of this wrapper, so
            // on a secondary wrapper the values belong to the application's main robot system.
            if (m_app.RobotSystem.Robot.UnsynchronisedCarrierJoints != null)
            {
                foreach (TxJoint Joint in m_app.RobotSystem.Robot.UnsynchronisedCarrierJoints)
                {
                    carrierJointsValue.Add(Joint.CurrentValue);
                }
            }
            return carrierJointsValue;
        }

        /// <summary>
        /// Sets the joint values of all carrier joints which are not synchronised with the corresponding carrier.
        /// </summary>
        set
        {
            // The value list must have at least one entry per unsynchronised carrier joint, in the
            // order the getter returns them; a shorter list throws partway and leaves earlier
            // joints already set.
            if (m_app.RobotSystem.Robot.UnsynchronisedCarrierJoints != null)
            {
                int index = 0;

                foreach (TxJoint Joint in m_app.RobotSystem.Robot.UnsynchronisedCarrierJoints)
                {
                    Joint.CurrentValue = value[index++];
                }
            }
        }
    }
    //--------------------------
    public string RrsModulePathName
    {
        get
        {
            // Null when the controller is not an RRS controller or when the module path is null or
            // matches C_REGEX_EMPTY_LINE; otherwise trailing slashes and backslashes are trimmed,
            // so "D:\mods\ctrl\" becomes "D:\mods\ctrl".
            TxRobotRRSController rrsCntrlr = Controller as TxRobotRRSController;
            if (rrsCntrlr == null)
            {
                return null;
            }
            string modulePathName = m_txOlpUtilities.GetControllerModulePathName(rrsCntrlr.Name, rrsCntrlr.Version);
            if (modulePathName == null || COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(modulePathName))
            {
                return null;
            }
            modulePathName = modulePathName.TrimEnd(new char[] { '/', '\\' });
            return modulePathName;
        }
    }
    //--------------------------
    public string RrsRobotPathName
    {
        get
        {
            // Goes through RobotPathName, so the robot folder is created if missing before the
            // path is normalised.
            string sRobotPathName = RobotPathName;
            if (sRobotPathName != null)
            {
                // Group 1 captures a drive root such as "C:\" or a UNC prefix "\\", any further
                // leading backslashes are consumed, and group 2 holds the rest. For C:\\\a\\b the
                // result is C:\ plus a\\b, and the Replace below turns it into C:\a\b.
                Match match = C_REGEX_PATHNAME.Match(sRobotPathName);
                if (match != null && match.Success)
                {
                    // Group 1 converts to its matched text in the concatenation, and only the
                    // remainder has doubled backslashes collapsed, so a UNC prefix keeps its two
                    // leading backslashes.
                    sRobotPathName = match.Groups[1] + match.Groups[2].ToString().Replace("\\\\", "\\");
                }
                return sRobotPathName;
            }
            return null;
        }
    }

    public bool IsSaveDialog
    {
        get { return m_bIsSaveDialog; }
        set { m_bIsSaveDialog = value; }
    }

    public string PrivateFolder
    {
        get
        {
            return RrsRobotPathName;
        }
    }
    //--------------------------
    public string SystemFilesPrivateFolder
    {
        get
        {
            // The SystemFiles subfolder is created through CreateDirectory, which also marks the
            // robot's path data as modified when it lies under the robot folder's parent.
            if (PrivateFolder == null)
            {
                return null;
            }
            string sPriFolder = Path.Combine(PrivateFolder, C_STR_SYSTEM_FILES_SUB_DIR);
            if (!Directory.Exists(sPriFolder))
            {
                CreateDirectory(sPriFolder);
            }
            return sPriFolder;
        }
    }
    //--------------------------
    public string ProgramTemplatesPrivateFolder
    {
        get
        {
            if (PrivateFolder == null)
            {
                return null;
            }
            // Builds <private folder>\Templates\Programs and creates it on demand, in the same way
            // as the system files folder.
            string sPriFolder = Path.Combine(PrivateFolder, C_STR_TEMPLATES_SUB_DIR);
            sPriFolder = Path.Combine(sPriFolder, C_STR_PROGRAMS_SUB_DIR);
            if (!Directory.Exists(sPriFolder))
            {
                CreateDirectory(sPriFolder);
            }
            return sPriFolder;
        }
    }
    //--------------------------
    public string ProgramCommonTemplatesGlobalFolder
    {
        get
        {
            // Depends on TemplatesGlobalFolder, so it already reflects the
            // customization-over-installation choice.
            return Path.Combine(TemplatesGlobalFolder, C_STR_PROGRAMS_SUB_DIR);
        }
    }
    //--------------------------
    public string TemplatesGlobalFolder
    {
        get
        {
            // Uses the controller's customization folder when one is set, falling back to the
            // installation folder. If the chosen root has no Templates subfolder, the installation
            // Templates path is returned without checking that it exists.
            string sTemplatesGlobalFolder = ControllerCustomizationFolder;
            if (sTemplatesGlobalFolder == null)
            {
                sTemplatesGlobalFolder = ControllerInstallationFolder;
            }
            string sVendorTemplatesGlobalFolder = Path.Combine(sTemplatesGlobalFolder, C_STR_TEMPLATES_SUB_DIR);
            if (!Directory.Exists(sVendorTemplatesGlobalFolder))
            {
                sVendorTemplatesGlobalFolder = Path.Combine(ControllerInstallationFolder, C_STR_TEMPLATES_SUB_DIR);
            }
            return sVendorTemplatesGlobalFolder;
        }
    }
    //--------------------------
    public string DefaultOlpTemplateGlobalFolder
    {
        get
        {
            // Starts at the common Programs folder and moves down only to folders that actually
            // hold a default.tolp. With controller version "V8" and RCS version "5.1",
            // Programs\V8\5.1 wins if its default.tolp exists, then Programs\V8 if it has one.
            // Otherwise the result stays Programs, even when Programs\V8 holds only subfolders.
            string sTemplatesGlobalFolder = ProgramCommonTemplatesGlobalFolder;
            string sControllerVersionFolderName = ControllerVersionFolderName;
            if (sControllerVersionFolderName != null && sControllerVersionFolderName != string.Empty)
            {                // Check existence of controller specific Program templates folder
                string sControllerSpecificProgramTemplatesGlobalFolder = Path.Combine(sTemplatesGlobalFolder, sControllerVersionFolderName);
                // The version folder qualifies when it has a default.tolp or any subdirectory;
                // nFileNb then decides whether the folder itself may be used as the fallback.
                if (Directory.Exists(sControllerSpecificProgramTemplatesGlobalFolder) &&
                    (Directory.GetFiles(sControllerSpecificProgramTemplatesGlobalFolder, "default.tolp").Length +
                    Directory.GetDirectories(sControllerSpecificProgramTemplatesGlobalFolder).Length) > 0)
                {
                    int nFileNb = Directory.GetFiles(sControllerSpecificProgramTemplatesGlobalFolder, "default.tolp").Length;
                    // Check existence of RCS specific Program templates folder
                    if (RcsVersionString != null && RcsVersionString != string.Empty)
                    {
                        string sRcsSpecificControllerProgramTemplatesGlobalFolder = Path.Combine(sControllerSpecificProgramTemplatesGlobalFolder, RcsVersionString);
                        if (Directory.Exists(sRcsSpecificControllerProgramTemplatesGlobalFolder) &&
                            Directory.GetFiles(sRcsSpecificControllerProgramTemplatesGlobalFolder, "default.tolp").Length > 0)
                        {
                            sTemplatesGlobalFolder = sRcsSpecificControllerProgramTemplatesGlobalFolder;
                        }
                        else if (nFileNb > 0)
                        {
                            sTemplatesGlobalFolder = sControllerSpecificProgramTemplatesGlobalFolder;
                        }
                    }
                    else if (nFileNb > 0)
                    {
                        sTemplatesGlobalFolder = sControllerSpecificProgramTemplatesGlobalFolder;
                    }
                }
            }
            return sTemplatesGlobalFolder;
        }
    }
    //--------------------------
    public string ProgramTemplatesGlobalFolder
    {
        get
        {
            // Follows the same cascade as DefaultOlpTemplateGlobalFolder, but any file counts
            // instead of default.tolp. The Templates root is used when no Programs folder exists.
            string sTemplatesGlobalFolder = ProgramCommonTemplatesGlobalFolder;
            if (!Directory.Exists(sTemplatesGlobalFolder))
            {
                sTemplatesGlobalFolder = TemplatesGlobalFolder;
            }
            string sControllerVersionFolderName = ControllerVersionFolderName;
            if (sControllerVersionFolderName != string.Empty && sControllerVersionFolderName != null)
            {
                // Check existence of controller specific Program templates folder
                string sControllerSpecificProgramTemplatesGlobalFolder = Path.Combine(sTemplatesGlobalFolder, sControllerVersionFolderName);
                if (Directory.Exists(sControllerSpecificProgramTemplatesGlobalFolder) &&
                    (Directory.GetFiles(sControllerSpecificProgramTemplatesGlobalFolder).Length +
                    Directory.GetDirectories(sControllerSpecificProgramTemplatesGlobalFolder).Length) > 0)
                {
                    // Counted separately so that a version folder holding only subfolders is
                    // accepted as a parent for the RCS folder but not returned itself.
                    int nFileNb = Directory.GetFiles(sControllerSpecificProgramTemplatesGlobalFolder).Length;
                    // Check existence of RCS specific Program templates folder
                    if (RcsVersionString != null && RcsVersionString != string.Empty)
                    {
                        string sRcsSpecificControllerProgramTemplatesGlobalFolder = Path.Combine(sControllerSpecificProgramTemplatesGlobalFolder, RcsVersionString);
                        if (Directory.Exists(sRcsSpecificControllerProgramTemplatesGlobalFolder) &&
                            Directory.GetFiles(sRcsSpecificControllerProgramTemplatesGlobalFolder).Length > 0)
                        {
                            sTemplatesGlobalFolder = sRcsSpecificControllerProgramTemplatesGlobalFolder;
                        }
                        else if (nFileNb > 0)
                        {
                            sTemplatesGlobalFolder = sControllerSpecificProgramTemplatesGlobalFolder;
                        }                        
                    }
                    else if (nFileNb > 0)
                    {
                        sTemplatesGlobalFolder = sControllerSpecificProgramTemplatesGlobalFolder;
                    }
                }
            }
            return sTemplatesGlobalFolder;
        }
    }
    //--------------------------
    public string TemplateMergerDefaultFileName
    {
        get
        {
            // The stored name is returned only while that file exists in
            // TemplateMergerGlobalFolder, which is created on demand; a stale name yields null but
            // stays stored. Setting null removes the parameter.
            string sFileName = GetStringParameter(C_ATTR_TEMPLATE_MERGER_DEFAULT_FILENAME);
            if (sFileName == null)
            {
                return null;
            }
            else if (!File.Exists(Path.Combine(TemplateMergerGlobalFolder, sFileName)))
            {
                sFileName = null;
            }
            return sFileName;
        }
        set
        {
            SetStringParameter(C_ATTR_TEMPLATE_MERGER_DEFAULT_FILENAME, value);
        }
    }
    //--------------------------
    public string RobotParametersEditorFolder
    {
        get
        {
            // Same customization-then-installation fallback as TemplatesGlobalFolder, applied to
            // the RobotParameterEditor subfolder.
            string sRREFolder = ControllerCustomizationFolder;
            if (sRREFolder == null)
            {
                sRREFolder = ControllerInstallationFolder;
            }
            string sVendorRREFolder = Path.Combine(sRREFolder, C_STR_ROBOT_PARAMETER_EDITOR_DIR);
            if (!Directory.Exists(sVendorRREFolder))
            {
                sVendorRREFolder = Path.Combine(ControllerInstallationFolder, C_STR_ROBOT_PARAMETER_EDITOR_DIR);
            }
            return sVendorRREFolder;
        }
    }
    //--------------------------
    public TxRRSDebugOption RrsDebugMode
    {
        get
        {
            // Stored as a study integer; a missing parameter comes back as the int sentinel and is
            // mapped to TXRRS_NONE_TRACE_OPTION, so callers never see the sentinel cast to the
            // enum.
            TxRRSDebugOption eRrsDebugMode;
            try
            {
                eRrsDebugMode = (TxRRSDebugOption)GetIntStudyParameter(C_ATTR_RRS_DEBUG_MODE);
            }
            catch
            {
                eRrsDebugMode = TxRRSDebugOption.TXRRS_NONE_TRACE_OPTION;
            }
            if ((int)eRrsDebugMode == C_INT_INVALID_PARAM_VALUE)
            {
                eRrsDebugMode = TxRRSDebugOption.TXRRS_NONE_TRACE_OPTION;
            }
            return eRrsDebugMode;
        }
        set
        {
            try
            {
                int iVal = (int)value;
                SetIntStudyParameter(C_ATTR_RRS_DEBUG_MODE, iVal);
            }
            catch (Exception x)
            {
                m_app.ReportError("FAILED_TO_SET_RRS_DEBUG_MODE", new object[] { x.Message });
            }
        }
    }
    //--------------------------

    // DC64688 prevents switching simulation trace on/off
    public bool SimulationTraceMode
    {
        get
        {
            return true;
        }
        set
        {
            int val = value? 1 : 0;
            SetIntStudyParameter(C_ATTR_SIMULATION_TRACE_MODE, val);
        }
    }
    //--------------------------
    public bool SimOptionSkipWeldSimulation
    {
        get
        {
            // Stored as a study integer, and any value above zero reads as true.
            return GetBoolStudyParameter(C_ATTR_SKIP_WELD_SIMULATION);
        }
        set
        {
            SetBoolStudyParameter(C_ATTR_SKIP_WELD_SIMULATION, value);
        }
    }
    //--------------------------
    public bool DownloadTraceMode
    {
        get
        {
            // Any positive study integer reads as true; a missing parameter returns the negative
            // sentinel and so reads as false.
            bool bDownTraceMode = false;
            try
            {
                if (GetIntStudyParameter(C_ATTR_DOWNLOAD_TRACE_MODE) > 0)
                {
                    bDownTraceMode = true;
                }
            }
            catch
            {
                bDownTraceMode = false;
            }
            return bDownTraceMode;
        }
        set
        {
            int val = value? 1 : 0;
            SetIntStudyParameter(C_ATTR_DOWNLOAD_TRACE_MODE, val);
        }
    }
    //--------------------------
    public bool UploadTraceMode
    {
        get
        {
            bool bUpTraceMode = false;
            try
            {
                if (GetIntStudyParameter(C_ATTR_UPLOAD_TRACE_MODE) > 0)
                {
                    bUpTraceMode = true;
                }
            }
            catch
            {
                bUpTraceMode = false;
            }
            return bUpTraceMode;
        }
        set
        {
            int val = value? 1 : 0;
            SetIntStudyParameter(C_ATTR_UPLOAD_TRACE_MODE, val);
        }
    }
    //--------------------------
    public string RrsWorldFrameId
    {
        get { return C_STR_RRS_WORLD_FRAME_ID; }
    }
    //--------------------------
    public string DownloadFolderLastSelected
    {
        get
        {
            // Null when no download folder has been stored or when reading it fails.
            string sFolder = null;
            try
            {
                sFolder = GetStringParameter(C_ATTR_DOWNLOAD_FOLDER);
            }
            catch
            {
                sFolder = null;
            }
            return sFolder;
        }
        set
        {
            // Trailing backslashes are stripped except for a bare drive, which keeps one:
            // "D:\out\" is stored as "D:\out", and "C:\" becomes "C:" and then "C:\" again. The
            // value must not be null.
            string sFolder = value.TrimEnd(new char[] { '\\' });
            if (sFolder.EndsWith(":"))
            {
                sFolder += "\\";
            }
            SetStringParameter(C_ATTR_DOWNLOAD_FOLDER, sFolder);
        }
    }
    //--------------------------
    public string DefaultDownloadFolder
    {
        get
        {
            // Takes the format from Robot.RrsXmlInfo and fills ${StudyFolder} and ${StudyName}.
            // With a final destination D:\studies\cell1.psz, the format
            // ${StudyFolder}\Robots\${StudyName} gives D:\studies\Robots\cell1. Without a
            // destination only ${StudyName} is replaced, using the current study's name. The
            // result stays null when no name is available. The folder is created if missing, and a
            // creation failure still returns the path.
            string sDefaultDownloadFolder = null;
            if (Robot.RrsXmlInfo != null)
            {
                string sDefaultDownloadFolderFormat = Robot.RrsXmlInfo.DefaultDownloadFolderFormat;
                if ( sDefaultDownloadFolderFormat != null)
                {
                        string sStudyName = TxApplication.ActiveDocument.CurrentStudy.Name;
                        string sStudyFolder = string.Empty;
                        string sFinalStudyDestination = TxApplication.ActiveDocument.FinalDestination;
                        if(sFinalStudyDestination != null && sFinalStudyDestination != string.Empty)
                        {
                            sStudyFolder = Path.GetDirectoryName(sFinalStudyDestination);
                            sStudyName = Path.GetFileNameWithoutExtension(sFinalStudyDestination);
                        }      
                        if(sStudyFolder != string.Empty)
                        {
                            sDefaultDownloadFolder = sDefaultDownloadFolderFormat.Replace("${StudyFolder}", sStudyFolder);
                            if(sStudyName != null && sStudyName != string.Empty)
                            {
                                 sDefaultDownloadFolder = sDefaultDownloadFolder.Replace("${StudyName}", sStudyName);
                            }
                        }
                        else if(sStudyName != null && sStudyName != string.Empty)
                        {
                            sDefaultDownloadFolder = sDefaultDownloadFolderFormat.Replace("${StudyName}", sStudyName);                           
                        }
                        try
                        {
                            if (sDefaultDownloadFolder != null && !Directory.Exists(sDefaultDownloadFolder))
                            {
                                CreateDirectory(sDefaultDownloadFolder);
                            }
                        }
                        catch
                        {
                            return sDefaultDownloadFolder;
                        }    
                }
            }
            return sDefaultDownloadFolder;
        }
    }
    //--------------------------
    public string UploadFolder
    {
        get
        {
            // The stored path is returned with a trailing backslash; when nothing is stored,
            // sFolder is null, the EndsWith call throws, and the catch turns that into a null
            // result.
            string sFolder = null;
            try
            {
                sFolder = GetStringParameter(C_ATTR_UPLOAD_FOLDER);
                if (!sFolder.EndsWith("\\"))
                {
                    sFolder += "\\";
                }
            }
            catch
            {
                sFolder = null;
            }
            return sFolder;
        }
        set
        {
            // Only a bare drive such as "E:" gets a backslash appended; other values are stored
            // exactly as given, and the value must not be null.
            string sFolder = value;
            if (sFolder.EndsWith(":"))
            {
                sFolder += "\\";
            }
            SetStringParameter(C_ATTR_UPLOAD_FOLDER, sFolder);
        }
    }
    //--------------------------
    public string DefaultMessageViewerFolder
    {
        get
        {
            string sFolder = null;
            try
            {
                // Read as an instance string parameter; null when not stored.
                sFolder = GetStringParameter(C_ATTR_MESSAGE_VIEWER_DEFAULT_FOLDER);
            }
            catch
            {
                sFolder = null;
            }
            return sFolder;
        }
        set
        {
            string sFolder = value;
            if (sFolder.EndsWith(":"))
            {
                sFolder += "\\";
            }
            SetStringParameter(C_ATTR_MESSAGE_VIEWER_DEFAULT_FOLDER, sFolder);
        }
    }
    //--------------------------
    public string VrcName
    {
        get
        {
            // Falls back to the robot's own Name when no VRC name is stored or the stored one is
            // empty.
            string sName = null;
            try
            {
                sName = GetStringParameter(C_ATTR_OLP_VRC_NAME);
            }
            catch
            {
                sName = null;
            }
            if (String.IsNullOrEmpty(sName))
            {
                sName = this.Name;
            }
            return sName;
        }
    }
    //--------------------------
    public string VrcHostName
    {
        get
        {
            // An empty or missing host name becomes C_STR_VRC_DEFAULT_HOST_NAME, so the getter
            // returns a non-empty value.
            string sName = null;
            try
            {
                sName = GetStringParameter(C_ATTR_VRC_HOST_NAME);
            }
            catch
            {
                sName = null;
            }
            if (String.IsNullOrEmpty(sName))
            {
                sName = C_STR_VRC_DEFAULT_HOST_NAME;
            }
            return sName;
        }
        set
        {
            SetStringParameter(C_ATTR_VRC_HOST_NAME, value);
        }
    }
    //--------------------------
    public int VrcPortNumber
    {
        get
        {
            // Uses the stored port if there is one, otherwise C_INT_VRC_DEFAULT_PORT_NUMBER;
            // writing the int sentinel through the setter removes the stored port.
            int iVal = GetExplicitVrcPortNumber();
            if (iVal == C_INT_INVALID_PARAM_VALUE)
            {
                iVal = C_INT_VRC_DEFAULT_PORT_NUMBER;
            }
            return iVal;
        }
        set
        {
            SetIntParameter(C_ATTR_VRC_PORT_NUMBER, value);
        }
    }
    //--------------------------
    public int GetExplicitVrcPortNumber()
    {
        // Returns the int sentinel when no port is stored, which lets callers tell an explicit
        // port from the default that VrcPortNumber substitutes.
        int iVal;
        try
        {
            iVal = GetIntParameter(C_ATTR_VRC_PORT_NUMBER);
        }
        catch
        {
            iVal = C_INT_INVALID_PARAM_VALUE;
        }
        return iVal;
    }
    //--------------------------
    public string VrcProgramPointer
    {
        get
        {
            string sVal = null;
            if ((int)COlpUtilConst.TuneVersion < -99956)
            {
                return null;
            }
            try
            {
                sVal = GetStringParameter(C_ATTR_VRC_PROGRAM_POINTER_NAME);
            }
            catch
            {
                sVal = null;
            }
            return sVal;
        }
        set
        {
            // An empty string is turned into null so that the setter removes the parameter instead
            // of storing "".
            if (string.IsNullOrEmpty(value))
            {
                value = null;
            }
            SetStringParameter(C_ATTR_VRC_PROGRAM_POINTER_NAME, value);
        }
    }
    //--------------------------
    public TxRRSServicesProvider RrsServicesProvider
    {
        // Checks run in order. A non-MopSim application gets null while RCS is turned off for
        // non-simulation actions. Null also comes back with no simulation engine, with a non-RRS
        // controller, or after an earlier failed start. A changed manipulator type first drops the
        // cached provider. The provider is then built once and cached; if its constructor throws,
        // the error is reported once and m_rcsInitializationFailed blocks further attempts.
        get
        {
            // Mutual exclusion controller versus RCS provider
            if (!(m_app is COlpUtilMopSim) && IsRCSTurnedOffForNonSimulationActions())
            {
                return null;
            }
            if (m_app.SimulationEngine == EnumOlpUtilSimulationEngine.NONE)
            {
                return null;
            }
            TxRobotRRSController rrsCntrlr = TxRobot.Controller as TxRobotRRSController;
            if (rrsCntrlr == null)
            {
                return null;
            }
            // Comparing with the last seen type makes a manipulator change on the controller take
            // effect without an explicit ForceRCSValidityCheck from callers.
            if (rrsCntrlr.ManipulatorType != m_sRrsManipulatorType)
            {
                ForceRCSValidityCheck();
                m_sRrsManipulatorType = rrsCntrlr.ManipulatorType;
            }
            if (m_rcsInitializationFailed)
            {
                return null;
            }
            if (m_rrsServicesProvider == null)
            {
                try
                {
                    m_rrsServicesProvider = new TxRRSServicesProvider(TxRobot);
                }
                catch (System.Exception e)
                {
                    m_rrsServicesProvider = null;
                    string sMsg = GetRrsExceptionMessage(e);
                    m_app.ReportError("RRS_RCS_NOT_INITIALIZED_WITH_ERROR_MESSAGE", new object[] { sMsg });
                }
                if (m_rrsServicesProvider == null)
                {
                    m_rcsInitializationFailed = true;
                }
                else
                {
                    m_rcsInitializationFailed = false;
                }
            }
            return m_rrsServicesProvider;
        }
    }
    //--------------------------
    public bool IsRcsSynchronizedWithCARTool
    {
        get
        {
            // False whenever no provider is available; otherwise true only when the system-memory
            // entry holds exactly "1".
            if (RrsServicesProvider == null)
            {
                return false;
            }
            return RrsServicesProvider.GetRCSData(TxRRSStorageType.TXRRS_SYSTEM_MEMORY, C_STR_IS_RCS_SYNCHRONIZED_WITH_CAR_TOOL).Contents == "1";
        }

        set
        {
            if (RrsServicesProvider == null)
            {
                return;
            }
            // Writes "1" or "0" into RCS system memory; with no provider the write is skipped
            // silently.
            string sVal = value? "1" : "0";
            RrsServicesProvider.ModifyRCSData(TxRRSStorageType.TXRRS_SYSTEM_MEMORY, C_STR_IS_RCS_SYNCHRONIZED_WITH_CAR_TOOL, sVal);
        }
    }
    //--------------------------
    public string RcsVersionString
    {
        get 
        { 
            // Null for controllers that are not RRS controllers; the template folder cascades then
            // skip the RCS-specific level.
            TxRobotRRSController rrsCntrlr = Controller as TxRobotRRSController;
            if (rrsCntrlr == null)
            {
                return null;
            }
            return rrsCntrlr.Version; 
        }
    }
    //-----------------------------------------------
    public TxPose HomePose
    {
        get
        {
            return Robot.GetPoseByName(C_STR_HOME_POSE);
        }
    }
    //-----------------------------------------------
    public List<TxPose> AvailablePoses
    {
        get
        {
            // Robot poses are listed first. Poses of the enclosing compound equipment follow only
            // when no robot pose has the same name, compared case-sensitively, so a robot HOME
            // hides an equipment HOME. Each PoseList entry is assumed to be a TxPose, because its
            // Name is read without a null check.
            List<TxPose> lstPoses = new List<TxPose>();
            StringCollection strCol = new StringCollection();            

            foreach (ITxObject obj in PoseList)
            {
                TxPose pose = obj as TxPose;
                lstPoses.Add(pose);
                strCol.Add(pose.Name);
            }
            COlpUtilCompoundEquipment parentCompoundEquipment = this.ParentCompoundEquipment;
            if (parentCompoundEquipment != null)
            {
                foreach (ITxObject obj in parentCompoundEquipment.PoseList)
                {
                    TxPose pose = obj as TxPose;
                    if (!strCol.Contains(pose.Name)) // In the case the pose is already added, the robot's will take precedence
                    {
                        lstPoses.Add(pose);
                    }
                }
            }
            return lstPoses;
        }
    }
    //--------------------------
    public COlpUtilRrsXmlInfo RrsXmlInfo
    {
        get
        {
            // ReadRrsXmlFile always assigns the field, even when rrs.xml is absent, so the file is
            // looked for only once per wrapper.
            if (m_rrsXmlInfo == null)
            {
                ReadRrsXmlFile();
            }
            return m_rrsXmlInfo;
        }
    }
    //--------------------------
    public StringCollection ExplicitelyUploadedDataDefinitionFiles
    {
        get
        {
            // A missing parameter gives an empty collection; "a.xml;b.xml" gives two entries, and
            // a stored empty string would give one empty entry.
            string sFiles = GetStringParameter(C_ATTR_EXPLICITELY_UPLOADED_DATA_DEFINITION_FILES);
            if (sFiles == null)
            {
                return new StringCollection();
            }
            StringCollection strCol = new StringCollection();
            strCol.AddRange(sFiles.Split(C_DATA_DEFINITION_FILES_SEPARATOR));
            return strCol;
        }
        set
        {
            // A null or empty collection removes the parameter rather than storing an empty
            // string.
            string sFiles = null;
            if (value == null || value.Count == 0)
            {
                sFiles = null;
            }
            else
            {
                sFiles = COlpUtilMisc.JoinStringCollection(C_DATA_DEFINITION_FILES_SEPARATOR, value);
            }
            SetStringParameter(C_ATTR_EXPLICITELY_UPLOADED_DATA_DEFINITION_FILES, sFiles);
        }
    }
    //-----------------------------------------------
    public string LocalDataDefinitions
    {
        get
        {
            return GetStringParameter(C_ATTR_LOCAL_DATA_DEFINITIONS);
        }
        set
        {
            SetStringParameter(C_ATTR_LOCAL_DATA_DEFINITIONS, value);
        }
    }

    //-----------------------------------------------
    public EnumOlpUtilSimCommandsDownloadType SimCommandsDownloadType
    {
        get
        {
            // Defaults to REMOVE when nothing is stored; any other stored integer is cast to the
            // enum unchecked.
            int val = GetIntParameter(C_ATTR_DOWN_SIM_COMMAND_TYPE);
            if (val == C_INT_INVALID_PARAM_VALUE)
            {
                val = (int)EnumOlpUtilSimCommandsDownloadType.REMOVE;
            }
            return (EnumOlpUtilSimCommandsDownloadType)val;
        }
        set
        {
            SetIntParameter(C_ATTR_DOWN_SIM_COMMAND_TYPE, (int)value);
        }
    }
    //----------------------
    public EnumOlpUtilDownloadOptionScheduleType DownOptionScheduleType
    {
        get
        {
            // While a download is inserting simulation markups, PROGRAM is forced regardless of
            // the stored value. Stored values other than PROGRAM and TEMPLATE_MERGER also read as
            // PROGRAM, and the setter stores PROGRAM for any other enum value.
            if (m_app is COlpUtilDownload && (m_app as COlpUtilDownload).InsertSimulationMarkups)
            {
                return EnumOlpUtilDownloadOptionScheduleType.PROGRAM;
            }
            switch (GetIntParameter(C_ATTR_DOWN_OPTION_SCHEDULE_TYPE))
            {
                case (int)EnumOlpUtilDownloadOptionScheduleType.PROGRAM:
                    return EnumOlpUtilDownloadOptionScheduleType.PROGRAM;
                case (int)EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER:
                    return EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER;
            }
            return EnumOlpUtilDownloadOptionScheduleType.PROGRAM;
        }
        set
        {
            switch (value)
            {
                case EnumOlpUtilDownloadOptionScheduleType.PROGRAM:
                    SetIntParameter(C_ATTR_DOWN_OPTION_SCHEDULE_TYPE, (int)EnumOlpUtilDownloadOptionScheduleType.PROGRAM);
                    break;
                case EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER:
                    SetIntParameter(C_ATTR_DOWN_OPTION_SCHEDULE_TYPE, (int)EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER);
                    break;
                default:
                    SetIntParameter(C_ATTR_DOWN_OPTION_SCHEDULE_TYPE, (int)EnumOlpUtilDownloadOptionScheduleType.PROGRAM);
                    break;
            }
        }
    }
    //-----------------------------------------------
    public string PrototypeFolder
    {
        get
        {
            // Delegates to COlpUtilMisc.GetPrototypeFolder for the wrapped robot.
            return COlpUtilMisc.GetPrototypeFolder(TxRobot);
        }
    }
    //-----------------------------------------------
    public ITxRoboticControllerServices ControllerServicesInterface
    {
        get
        {
            try
            {
                // Finds the controller assembly's implementation of ITxRoboticControllerServices
                // tagged with TxControllerAttribute for this controller name; any lookup failure
                // yields null. ControllerInstallationFolder then falls back to the OLP
                // installation path.
                return m_txOlpControllerUtilities.GetInterfaceImplementationFromController(Controller.Name, typeof(ITxRoboticControllerServices), typeof(TxControllerAttribute), "ControllerName") as ITxRoboticControllerServices;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    public StringCollection AllRobotModuleNames
    {
        get
        {
            StringCollection names = new StringCollection();
            if (m_robotModulesHandler != null)
            {
                // Asks the modules handler for the modules loaded for Robot; a null answer leaves
                // the returned collection empty.
                string[] loadedNames = m_robotModulesHandler.GetLoadedRobotModuleNames(this.Robot);
                if (loadedNames != null)
                {
                    names.AddRange(loadedNames);
                }
            }
            return names;
        }
    }
    //-----------------------------------------------
    public COlpUtilRobotParametersDataDefinitionReader ParamDefinitionsReader
    {
        get { return m_paramDefinitionsReader; }
        set { m_paramDefinitionsReader = value; }
    }
    //-----------------------------------------------
    public List<COlpUtilSafetyObject> SafetyObjects
    {
        get
        {
            // Null when the wrapped object is not a TxRobot; otherwise a new list with each safety
            // object wrapped against this App.
            if (null == TxRobot)
            {
                return null;
            }
            List<COlpUtilSafetyObject> lst = new List<COlpUtilSafetyObject>();
            foreach (ITxSafetyObject so in TxRobot.SafetyObjects)
            {
                lst.Add(COlpUtilSafetyObject.WrapSafetyVolume( so, this.App ));
            }
            return lst;
        }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    public virtual bool IsControllerLanguageCaseSensitive
    {
        get
        {
            // False by default, which makes program, signal, alias and frame name lookups in this
            // class case-insensitive; subclasses return true for controllers whose names are
            // case-sensitive.
            return false;
        }
    }
    //-----------------------------------------------
    public virtual EnumOlpUtilDownloadOptionPathToFile DownOptionPathToFile
    {
        get
        {
            // Simulation-markup downloads force SINGLE_FILE. Stored values other than SINGLE_FILE
            // and MULTIPLE_FILES read as UNDEFINED. The setter stores the int sentinel for any
            // other value, which removes the parameter.
            if (m_app is COlpUtilDownload && (m_app as COlpUtilDownload).InsertSimulationMarkups)
            {
                return EnumOlpUtilDownloadOptionPathToFile.SINGLE_FILE;
            }
            switch (GetIntParameter(C_ATTR_DOWN_OPTION_PATH_TO_FILE))
            {
                case (int)EnumOlpUtilDownloadOptionPathToFile.SINGLE_FILE:
                    return EnumOlpUtilDownloadOptionPathToFile.SINGLE_FILE;
                case (int)EnumOlpUtilDownloadOptionPathToFile.MULTIPLE_FILES:
                    return EnumOlpUtilDownloadOptionPathToFile.MULTIPLE_FILES;
            }
            return EnumOlpUtilDownloadOptionPathToFile.UNDEFINED;
            }
        set
        {
            switch (value)
            {
                case EnumOlpUtilDownloadOptionPathToFile.SINGLE_FILE:
                    SetIntParameter(C_ATTR_DOWN_OPTION_PATH_TO_FILE, (int)EnumOlpUtilDownloadOptionPathToFile.SINGLE_FILE);
                    break;
                case EnumOlpUtilDownloadOptionPathToFile.MULTIPLE_FILES:
                    SetIntParameter(C_ATTR_DOWN_OPTION_PATH_TO_FILE, (int)EnumOlpUtilDownloadOptionPathToFile.MULTIPLE_FILES);
                    break;
                default:
                    SetIntParameter(C_ATTR_DOWN_OPTION_PATH_TO_FILE, C_INT_INVALID_PARAM_VALUE);
                    break;
            }
        }
    }
    //-----------------------------------------------
    public virtual string TemplateMergerGlobalFolder
    {
        get
        {
            // The TemplateMerger subfolder of TemplatesGlobalFolder is created on demand, so
            // TemplateMergerDefaultFileName can rely on the folder existing.
            string sTemplatesGlobalFolder = TemplatesGlobalFolder;
            sTemplatesGlobalFolder = Path.Combine(sTemplatesGlobalFolder, C_STR_TEMPLATE_MERGER_SUB_DIR);
            if (!Directory.Exists(sTemplatesGlobalFolder))
            {
                CreateDirectory(sTemplatesGlobalFolder);
            }
            return sTemplatesGlobalFolder;
        }
    }
    //-----------------------------------------------
    public virtual Regex BooleanInputSignalRegex
    {
        get
        {
            // Default filters accept any private name containing at least one character other than
            // a newline; subclasses narrow them for controller naming rules. A new Regex is built
            // on every read.
            return new Regex(".+");
        }
    }
    //-----------------------------------------------
    public virtual Regex NumericInputSignalRegex
    {
        get
        {
            return new Regex(".+");
        }
    }
    //-----------------------------------------------
    public virtual Regex BooleanOutputSignalRegex
    {
        get
        {
            return new Regex(".+");
        }
    }
    //-----------------------------------------------
    public virtual Regex NumericOutputSignalRegex
    {
        get
        {
            return new Regex(".+");
        }
    }
    //-----------------------------------------------
    public virtual List<CCtrlOlpUtilExpressionEditor.ParamConst> BoolInSignalPatterns
    {
        get
        {
            // Empty by default; subclasses return the constant patterns offered by the expression
            // editor.
            return new List<CCtrlOlpUtilExpressionEditor.ParamConst>();
        }
    }
    //-----------------------------------------------
    public virtual List<CCtrlOlpUtilExpressionEditor.ParamConst> BoolOutSignalPatterns
    {
        get
        {
            return new List<CCtrlOlpUtilExpressionEditor.ParamConst>();
        }
    }
    //-----------------------------------------------
    public virtual List<CCtrlOlpUtilExpressionEditor.ParamConst> NumInSignalPatterns
    {
        get
        {
            return new List<CCtrlOlpUtilExpressionEditor.ParamConst>();
        }
    }
    //-----------------------------------------------
    public virtual List<CCtrlOlpUtilExpressionEditor.ParamConst> NumOutSignalPatterns
    {
        get
        {
            return new List<CCtrlOlpUtilExpressionEditor.ParamConst>();
        }
    }
    //-----------------------------------------------
    internal TxObjectList GetResourceSignals()
    {
        // Resource signals of the wrapped robot; it may return null, which every caller here
        // checks.
        return TxEngineeringDataInternal.GetResourceSignals(TxRobot);
    }
    //-----------------------------------------------
    public virtual TxObjectList NumericInputSignals
    {
        get
        {
            // Keeps PLC-to-robot signals whose data type is not Bit and whose private name passes
            // NumericInputSignalRegex; the regex property is evaluated once per signal.
            TxObjectList signals = GetResourceSignals();
            TxObjectList numericInSignals = new TxObjectList();
            if (signals != null)
            {
                foreach (ITxObject signalObj in signals)
                {
                    TxPlcToRobotSignal signal = signalObj as TxPlcToRobotSignal;
                    if (signal != null && signal.DataType != TxPlcSignalDataType.Bit)
                    {
                        if (NumericInputSignalRegex.IsMatch(signal.PrivateName))
                        {
                            numericInSignals.Add(signal);
                        }
                    }
                }
            }
            return numericInSignals;
        }
    }
    //-----------------------------------------------
    public virtual TxObjectList NumericOutputSignals
    {
        get
        {
            // Mirror of NumericInputSignals for robot-to-PLC signals, filtered by
            // NumericOutputSignalRegex.
            TxObjectList signals = GetResourceSignals();
            TxObjectList numericOutSignals = new TxObjectList();
            if (signals != null)
            {
                foreach (ITxObject signalObj in signals)
                {
                    TxPlcFromRobotSignal signal = signalObj as TxPlcFromRobotSignal;
                    if (signal != null && signal.DataType != TxPlcSignalDataType.Bit)
                    {
                        if (NumericOutputSignalRegex.IsMatch(signal.PrivateName))
                        {
                            numericOutSignals.Add(signal);
                        }
                    }
                }
            }
            return numericOutSignals;
        }
    }
    //-----------------------------------------------
    public virtual TxObjectList BooleanInputSignals
    {
        get
        {
            // PLC-to-robot signals of type Bit whose private name passes BooleanInputSignalRegex.
            TxObjectList signals = GetResourceSignals();
            TxObjectList booleanInSignals = new TxObjectList();
            if (signals != null)
            {
                foreach (ITxObject signalObj in signals)
                {
                    TxPlcToRobotSignal signal = signalObj as TxPlcToRobotSignal;
                    if (signal != null && signal.DataType == TxPlcSignalDataType.Bit)
                    {
                        if (BooleanInputSignalRegex.IsMatch(signal.PrivateName))
                        {
                            booleanInSignals.Add(signal);
                        }
                    }
                }
            }
            return booleanInSignals;
        }
    }
    //-----------------------------------------------
    public virtual TxObjectList BooleanOutputSignals
    {
        get
        {
            // Robot-to-PLC signals of type Bit whose private name passes BooleanOutputSignalRegex.
            TxObjectList signals = GetResourceSignals();
            TxObjectList booleanOutSignals = new TxObjectList();
            if (signals != null)
            {
                foreach (ITxObject signalObj in signals)
                {
                    TxPlcFromRobotSignal signal = signalObj as TxPlcFromRobotSignal;
                    if (signal != null && signal.DataType == TxPlcSignalDataType.Bit)
                    {
                        if (BooleanOutputSignalRegex.IsMatch(signal.PrivateName))
                        {
                            booleanOutSignals.Add(signal);
                        }
                    }
                }
            }
            return booleanOutSignals;
        }
    }
    //-----------------------------------------------
    public virtual TxFrame RrsWorldFrame
    {
        get
        {
            // Defaults to the robot base frame; MoveExistingSystemFrames and CreateSystemFrame use
            // this frame's folder as the home for system frames.
            return Baseframe;
        }
    }
    //-----------------------------------------------
    public virtual bool UpOptionSelectiveUpload
    {
        get
        {
            // Kept as a study integer, so it is not moved to instance level when read.
            return GetBoolStudyParameter(C_ATTR_UP_OPTION_SELECTIVE_UPLOAD);
        }
        set
        {
            SetBoolStudyParameter(C_ATTR_UP_OPTION_SELECTIVE_UPLOAD, value);
        }
    }
    //-----------------------------------------------
    public virtual EnumOlpUtilBool UpOptionCreateRoboticProgram
    {
        get
        {
            // Tri-state study value; UNDEFINED means nothing is stored, and writing UNDEFINED
            // removes the parameter.
            return GetEnumOlpUtilBoolStudyParameter(C_ATTR_UP_OPTION_CREATE_ROBOTIC_PROGRAM);
        }
        set
        {
            SetEnumOlpUtilBoolStudyParameter(C_ATTR_UP_OPTION_CREATE_ROBOTIC_PROGRAM, value);
        }
    }
    //-----------------------------------------------
    public virtual bool DefUpOptionCreateRoboticProgram
    {
        get
        {
            // Default used when UpOptionCreateRoboticProgram is UNDEFINED is decided by callers;
            // here it is true unless a subclass overrides it.
            return true;
        }
    }
    //-----------------------------------------------
    public virtual COlpUtilCompoundEquipment ParentCompoundEquipment
    {
        get
        {
            // Climbs from the robot's collection through devices marked IsEquipment and wraps the
            // first one whose own collection is not a TxDevice. The result is null when the
            // robot's direct collection is not an equipment device, or when the climb reaches a
            // device that is not equipment.
            COlpUtilCompoundEquipment parentCompoundEquipment = null;
            TxDevice parentDevice = this.TxRobot.Collection as TxDevice;

            while (parentDevice != null && parentDevice.IsEquipment)
            {
                TxDevice nextDevice = parentDevice.Collection as TxDevice;
                if (nextDevice == null || !parentDevice.IsEquipment)
                {
                    parentCompoundEquipment = new COlpUtilCompoundEquipment(parentDevice, this.App);
                    break;
                }
                parentDevice = nextDevice;
            };
            
            return parentCompoundEquipment;
        }
    }

    //-----------------------------------------------
    public List<COlpUtilRobotModule> RobotModules
    {
        get
        {
            // Null rather than empty when no modules handler has been assigned.
            if (m_robotModulesHandler == null)
            {
                return null;
            }
            return m_robotModulesHandler.GetRobotModules();
        }
    }

    public virtual bool IsNameOfDefinedData(string name)
    {
        // Hook for controllers that recognise names of their own data definitions; the base knows
        // none.
        return false;
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to process any specific aspect/translation of a robot location
    /// </summary>
    public virtual void WrapLocation(ref COlpUtilLocation loc)
    {
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to process any specific aspect/translation of a location list
    /// </summary>
    public virtual void WrapLocationList(ref COlpUtilLocationList locList)
    {
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to process any specific aspect/translation of a robot operation
    /// </summary>
    public virtual void WrapRoboticOperation(ref COlpUtilRoboticOperation robOp)
    {
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to get the list of available VRC programs for download
    /// </summary>
    public virtual List<TxVRCProgram> GetAvailableProgramsFromVrc()
    {
        // Hook; the base has no VRC connection and offers no programs.
        return new List<TxVRCProgram>();
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to get a handler to valid Vrc client
    /// </summary>
    public virtual IOlpUtilVrcTecnomatixServiceHandler InitVrcClient()
    {
        // Null means no VRC client is available for this controller.
        return null;
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to test VRC connection
    /// </summary>
    public virtual bool ValidateVrcConnection()
    {
        return false;
    }
    //-----------------------------------------------
    /// <summary>
    /// Provides a chance to the application layer to get the name of the Virtual Robot Controller (VRC) Software 
    /// </summary>
    /// <returns>Name of the Virtual Robot Controller (VRC) Software</returns>
    public virtual string GetVRCSoftwareName()
    {
        // Name shown to users for the virtual controller unless a subclass supplies the vendor's
        // own.
        return "VRC"; 
    }
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------
    public string GetStringParameter(string parameterName)
    {
        // Reads through GetParameter, so an instance parameter wins over a study parameter of the
        // same name. A missing parameter, or one stored with another type such as an int, yields
        // null.
        string val = null;
        TxRoboticStringParam param = GetParameter(parameterName) as TxRoboticStringParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetStringParameter(string parameterName, string parameterVal)
    {
        // Null removes the name from both instance and study parameters, so a later read also
        // returns null.
        if (parameterVal == null)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticStringParam param = new TxRoboticStringParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public double GetDoubleParameter(string parameterName)
    {
        // Returns the double sentinel when the parameter is missing or not a double.
        double val = C_DOUBLE_INVALID_PARAM_VALUE;
        TxRoboticDoubleParam param = GetParameter(parameterName) as TxRoboticDoubleParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetDoubleParameter(string parameterName, double parameterVal)
    {
        // Exact equality with the sentinel is required for removal; any other value, however
        // close, is stored.
        if (parameterVal == C_DOUBLE_INVALID_PARAM_VALUE)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticDoubleParam param = new TxRoboticDoubleParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public int GetIntParameter(string parameterName)
    {
        // Returns the int sentinel when the parameter is missing or not an int; callers compare
        // against C_INT_INVALID_PARAM_VALUE to detect absence.
        int val = C_INT_INVALID_PARAM_VALUE;
        TxRoboticIntParam param = GetParameter(parameterName) as TxRoboticIntParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetIntParameter(string parameterName, int parameterVal)
    {
        // Passing the sentinel deletes the parameter; VrcPortNumber and DownOptionPathToFile rely
        // on this to clear stored values.
        if (parameterVal == C_INT_INVALID_PARAM_VALUE)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticIntParam param = new TxRoboticIntParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public bool GetBoolParameter(string parameterName)
    {
        // There is no sentinel for booleans: a missing parameter and a stored false both read as
        // false.
        bool val = false;
        TxRoboticBoolParam param = GetParameter(parameterName) as TxRoboticBoolParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetBoolParameter(string parameterName, bool parameterVal)
    {
        // Always stores the value, false included; NotifyAllApplicationsToReloadDataDefinitions
        // relies on this to raise the parameter-set event.
        TxRoboticBoolParam param = new TxRoboticBoolParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
    {
        // Stored as an int and converted with IntToEnumOlpUtilBool; missing or non-int parameters
        // read as UNDEFINED.
        EnumOlpUtilBool val = EnumOlpUtilBool.UNDEFINED;
        TxRoboticIntParam param = GetParameter(parameterName) as TxRoboticIntParam;
        if (param != null)
        {
            val = COlpUtilMisc.IntToEnumOlpUtilBool(param.Value);
        }
        return val;
    }
    //-----------------------------------------------
    public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
    {
        // UNDEFINED deletes the parameter, keeping "not set" and UNDEFINED equivalent on both read
        // and write.
        if (parameterVal == EnumOlpUtilBool.UNDEFINED)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticIntParam param = new TxRoboticIntParam(parameterName, (int)parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public ITxObject GetObjParameter(string parameterName)
    {
        // Object parameters are never migrated to instance level by GetParameter, and SetParameter
        // routes them to study level, so they stay study parameters.
        ITxObject val = null;
        TxRoboticTxObjectParam param = GetParameter(parameterName) as TxRoboticTxObjectParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetObjParameter(string parameterName, ITxObject parameterVal)
    {
        if (parameterVal == null)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticTxObjectParam param = new TxRoboticTxObjectParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public TxTransformation GetTransformationParameter(string parameterName)
    {
        // Null when no transformation parameter is stored under the name.
        TxTransformation val = null;
        TxRoboticTransformationParam param = GetParameter(parameterName) as TxRoboticTransformationParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
    {
        if (parameterVal == null)
        {
            RemoveParameter(parameterName);
            return;
        }
        TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, parameterVal);
        SetParameter(param);
    }
    //-----------------------------------------------
    public TxVector GetVectorParameter(string parameterName)
    {
        // Vectors share storage with transformations: the translation of a stored transformation
        // is returned. A transformation parameter saved under the same name therefore also reads
        // as a vector.
        TxVector val = null;
        TxTransformation trf = GetTransformationParameter(parameterName);
        if (trf != null)
        {
            val = trf.Translation;
        }
        return val;
    }
    //-----------------------------------------------
    public void SetVectorParameter(string parameterName, TxVector parameterVal)
    {
        if (parameterVal == null)
        {
            RemoveParameter(parameterName);
            return;
        }
        // Stores the vector as the translation of a Cartesian transformation with zero rotation,
        // which GetVectorParameter unwraps.
        TxTransformation trf = new TxTransformation(parameterVal, new TxVector(), TxTransformation.TxRotationType.Cartesian);
        TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, trf);
        SetParameter(param);
    }
    //-----------------------------------------------
    public ArrayList Parameters
    {
        get
        {
            // Instance parameters only; study parameters that GetParameter has not yet migrated do
            // not appear here.
            return TxRobot.GetAllInstanceParameters();
        }
    }
    //-----------------------------------------------
    public bool UseVrcSimulation
    {
        get
        {
            return TxRobot.IsVRC;
        }
        set
        {
            TxRobot.IsVRC = value;
        }
    }
    //-----------------------------------------------
    public COlpUtilMultiRobotSystem ParentMultiRobotSystem
    {
        get
        {
            // The search runs only once per wrapper, even when it finds nothing. A non-null value
            // assigned through the setter is returned without searching; assigning null before the
            // first read leaves the flag unset, so the next read searches.
            if (m_parentMultiRobotSystem == null && !m_bParentMultiRobotSystemCalculated)
            {
                m_parentMultiRobotSystem = CalculateParentMultiRobotSystem();
                m_bParentMultiRobotSystemCalculated = true;
            }
            return m_parentMultiRobotSystem;
        }
        set
        {
            m_parentMultiRobotSystem = value;
        }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    public void RestartRcs()
    {
        // With a cached provider, the RCS is restarted in place; if that throws, the cache is
        // dropped and the exception is rethrown to the caller.
        if (m_rrsServicesProvider != null)
        {
            try
            {
                m_rrsServicesProvider.Restart();
            }
            catch (System.Exception e)
            {
                m_rrsServicesProvider = null;
                throw e;
            }
        }
        else
        {
            // Without a provider, the failure flag is cleared first so that reading
            // RrsServicesProvider tries to build one again; a failure there is reported rather
            // than thrown.
            m_rcsInitializationFailed = false;
            // cause access to rrsServicesProvider to re-create it
            TxRRSServicesProvider tmpProvider = RrsServicesProvider;
        }
    }
    //-----------------------------------------------
    public void TerminateRcs()
    {
        // Reading RrsServicesProvider here may create a provider just to terminate it. Afterwards
        // both cache and failure flag are reset, so the next request starts a fresh RCS.
        if (TxRRSServicesProvider.DoesRcsExist(TxRobot) && RrsServicesProvider != null)
        {
            RrsServicesProvider.Terminate();
            m_rrsServicesProvider = null;
            m_rcsInitializationFailed = false;
        }
    }
    //-----------------------------------------------
    public string GetRrsExceptionMessage(System.Exception e)
    {
        // RRS status exceptions are formatted as "message (code)", for example "Cannot load module
        // (12)"; wrong-parameter exceptions give their own message, and any other exception falls
        // back to Message. The checks run in the order shown, so the first matching cast decides.
        string sMsg;
        TxRRSCanNotInitializeRcsException ex0 = (e as TxRRSCanNotInitializeRcsException);
        TxRRSException ex1 = (e as TxRRSException);
        TxRRSWrongParameterException ex2 = (e as TxRRSWrongParameterException);
        if (ex1 != null)
        {
            sMsg = string.Format("{0} ({1})", ex1.StatusMessage, ex1.StatusCode);
        }
        else if (ex2 != null)
        {
            sMsg = ex2.WrongParameterMessage;
        }
        else if (ex0 != null)
        {
            sMsg = string.Format("{0} ({1})", ex0.StatusMessage, ex0.StatusCode);
        }
        else
        {
            sMsg = e.Message;
        }
        return sMsg;
    }
    //-----------------------------------------------
    public COlpUtilRoboticProgram GetRoboticProgramByName(string progName)
    {
        // Returns a new wrapper for the first program whose name matches, exactly or ignoring case
        // as IsControllerLanguageCaseSensitive dictates, and null when none matches.
        if (IsControllerLanguageCaseSensitive)
        {
            foreach (TxRoboticProgram robProg in RoboticPrograms)
            {
                if (robProg.Name == progName)
                {
                    return new COlpUtilRoboticProgram(robProg, m_app);
                }
            }
        }
        else
        {
            string sProgName = progName.ToUpperInvariant();
            foreach (TxRoboticProgram robProg in RoboticPrograms)
            {
                if (robProg.Name.ToUpper() == sProgName)
                {
                    return new COlpUtilRoboticProgram(robProg, m_app);
                }
            }
        }
        return null;
    }
    //-----------------------------------------------
    //-----------------------------------------------
    // __Signal_Methods__
    //-----------------------------------------------
    public TxPlcFromRobotSignal GetOutputSignalByName(string searchedSignalName)
    {
        // The first lookup through any of the three signal getters builds all three dictionaries;
        // nothing in this class clears them afterwards, so signals added to the robot later are
        // not found by this wrapper.
        if (m_outputSignals == null)
        {
            BuildAvailableSignalsHashTable();
        }
        if (!IsControllerLanguageCaseSensitive)
        {
            // Lower-casing the query matches how BuildAvailableSignalsHashTable keyed the
            // dictionary for case-insensitive controllers.
            searchedSignalName = searchedSignalName.ToLower();
        }
        if (m_outputSignals.ContainsKey(searchedSignalName))
        {
            return m_outputSignals[searchedSignalName];
        }
        return null;
    }
    //-----------------------------------------------
    public TxPlcToRobotSignal GetInputSignalByName(string searchedSignalName)
    {
        if (m_inputSignals == null)
        {
            BuildAvailableSignalsHashTable();
        }
        if (!IsControllerLanguageCaseSensitive)
        {
            searchedSignalName = searchedSignalName.ToLower();
        }
        if (m_inputSignals.ContainsKey(searchedSignalName))
        {
            return m_inputSignals[searchedSignalName];
        }
        return null;
    }
    //-----------------------------------------------
    public TxPlcRobotPoseSensorSignal GetPoseSignalByName(string searchedSignalName)
    {
        if (m_poseSignals == null)
        {
            BuildAvailableSignalsHashTable();
        }
        if (!IsControllerLanguageCaseSensitive)
        {
            searchedSignalName = searchedSignalName.ToLower();
        }
        if (m_poseSignals.ContainsKey(searchedSignalName))
        {
            return m_poseSignals[searchedSignalName];
        }
        return null;
    }
//-----------------------------------------------
    public ITxPlcSignal GetSignalByName(string searchedSignalName)
    {
        // Tries inputs, then outputs, then pose sensors; a name present in more than one table
        // resolves to the input signal.
        ITxPlcSignal result = null;
        result = GetInputSignalByName(searchedSignalName);
        if (result != null)
        {
            return result;
        }
        result = GetOutputSignalByName(searchedSignalName);
        if (result != null)
        {
            return result;
        }
        result = GetPoseSignalByName(searchedSignalName);
        return result;
    }
    //-----------------------------------------------
    public bool IsSignalName(string sSignalName)
    {
        // A plain alias is valid when its target exists. An int group alias needs its group
        // signal, and a boolean-list alias needs every listed signal. A list of "a" and "b" with
        // "b" missing gives false, while an empty list gives true. Names that are not aliases are
        // looked up directly.
        string sActualSignalName;
        if (IsSignalAlias(sSignalName, out sActualSignalName))
        {
            return GetSignalByName(sActualSignalName) != null;
        }
        IOlpUtilGroupSignal groupSignalDefinition;
        if (IsSignalAlias(sSignalName, out groupSignalDefinition))
        {
            COlpUtilGroupSignalDefinedAsInt group = groupSignalDefinition as COlpUtilGroupSignalDefinedAsInt;
            if (group != null)
            {
                return GetSignalByName(group.GroupSignalName) != null;
            }
            COlpUtilGroupSignalDefinedAsBoolList boolGroup = groupSignalDefinition as COlpUtilGroupSignalDefinedAsBoolList;
            if (boolGroup != null)
            {
                bool bRes = true;
                foreach (string sSigName in boolGroup.BoolSignalNames)
                {
                    bRes = bRes && (GetSignalByName(sSigName) != null);
                }
                return bRes;
            }
        }
        return GetSignalByName(sSignalName) != null;
    }
    //-----------------------------------------------
    /// <summary>
    /// Dynamic DataDefinitions changes are discovered through setting and unsetting
    /// force data refresh flag which triggers InstanceParameterSet event
    /// </summary>
    public void NotifyAllApplicationsToReloadDataDefinitions()
    {
        // The flag keeps this wrapper's own handler from invoking its reload callback while the
        // event it raises here is delivered; other listeners still reload.
        m_bReloadDataDefinitionsDisabled = true;
        // this will generate InstanceParameterSet event.
        SetBoolParameter(C_ATTR_FORCE_DATA_RELOAD, true);
        // When the value is 'false', InstanceParameterSet event will not be generated.
        // This is an artificial way to clear the same event in other open applications.
        RemoveParameter(C_ATTR_FORCE_DATA_RELOAD);
        // Cleared after the remove, so later InstanceParameterSet events reach this wrapper's
        // callback again.
        m_bReloadDataDefinitionsDisabled = false;
    }
    //-----------------------------------------------
    public bool IsRCSTurnedOffForNonSimulationActions()
    {
        // The temporary flag from the subclass takes precedence; otherwise the robot's own setting
        // is returned.
        if (RCSTemporarilyTurnedOff )
        {
            return true;
        }

        return TxRobot.IsRCSTurnedOffForNonSimulationActions;
    }
    //-----------------------------------------------
    public void ShowControllerOnlineHelp()
    {
        // Looks for the Doc folder under the customization root, then under the installation root.
        // The manual name is built from the controller name, so controller "Ab-Cd" leads to
        // ab_cd_user_manual.pdf and then ab_cd_user_manual.html. The first existing file is opened
        // with Process.Start, and if neither exists an error is reported.
        string sDocFolder = ControllerCustomizationFolder;
        if (sDocFolder == null)
        {
            sDocFolder = ControllerInstallationFolder;
        }
        sDocFolder = System.IO.Path.Combine(sDocFolder, C_STR_CONTROLLER_ONLINE_HELP_SUBFOLDER);
        if (!Directory.Exists(sDocFolder))
        {
            sDocFolder = System.IO.Path.Combine(ControllerInstallationFolder, C_STR_CONTROLLER_ONLINE_HELP_SUBFOLDER);
        }
        if (!Directory.Exists(sDocFolder))
        {
            App.ReportError("TP_CONTROLLER_ONLINE_HELP_NOT_FOUND");
            return;
        }
        string sManualFileNamePrefix = Controller.Name.ToLower();
        sManualFileNamePrefix = sManualFileNamePrefix.Replace("-", "_");
        sManualFileNamePrefix = string.Format(C_STR_CONTROLLER_ONLINE_HELP_ROOT_FILENAME_FMT, sManualFileNamePrefix);
        sManualFileNamePrefix = System.IO.Path.Combine(sDocFolder, sManualFileNamePrefix);
        foreach (string sExtension in C_STR_CONTROLLER_ONLINE_HELP_EXTENSIONS)
        {
            string sManualFileName = System.IO.Path.ChangeExtension(sManualFileNamePrefix, sExtension);
            if (File.Exists(sManualFileName))
            {
                Process.Start(sManualFileName);
                return;
            }
        }
        App.ReportError("TP_CONTROLLER_ONLINE_HELP_NOT_FOUND");
        return;    
    }
    //-----------------------------------------------
    public void CopyFile(string sSource, string sDest, bool bOverwrite)
    {
        // Silently does nothing when the source is missing or when both paths resolve to the same
        // file, compared case-insensitively. The destination folder is created, and a read-only
        // destination is made writable so an overwrite can succeed; with bOverwrite false an
        // existing destination makes File.Copy throw.
        if (!File.Exists(sSource))
        {
            return;
        }
        if (Path.GetFullPath(sSource).ToLower() == Path.GetFullPath(sDest).ToLower())
        {
            return;
        }
        string sDestFolder = Path.GetDirectoryName(sDest);

        if( !Directory.Exists( sDestFolder))
        {
            Directory.CreateDirectory(sDestFolder);
        }
        
        FileInfo fi = new FileInfo(sDest);
        if (fi.Exists && fi.IsReadOnly)
        {
            fi.Attributes -= FileAttributes.ReadOnly;
        }

        File.Copy(sSource, sDest, bOverwrite);
        // The test uses the parent of the robot folder: for robot path D:\study\Robots\R1 it
        // checks for "D:\study\Robots" inside the destination's directory, so any file under that
        // parent marks the robot's path data as modified.
        if (RrsRobotPathName != null && Path.GetDirectoryName(sDest).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    public void DeleteFile(string sFile)
    {
        // A missing file is a no-op; a read-only flag is cleared first so File.Delete does not
        // fail on it.
        FileInfo fi = new FileInfo(sFile);
        if (!fi.Exists)
        {
            return;
        }
        if (fi.IsReadOnly)
        {
            fi.Attributes -= FileAttributes.ReadOnly;
        }
        File.Delete(sFile);
        if (RrsRobotPathName != null && Path.GetDirectoryName(sFile).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    public void RenameFile(string sSource, string sDest)
    {
        // Renaming is a move with overwrite allowed, so an existing target is unlocked first.
        MoveFile(sSource, sDest, true);
    }
    //-----------------------------------------------
    public void MoveFile(string sSource, string sDest, bool bOverwrite)
    {
        // Identical, null or empty paths, a missing source, or two paths to the same file end the
        // call quietly. An existing destination with bOverwrite false also leaves both files
        // untouched. Read-only flags are cleared on destination and source before the move.
        if( sSource == sDest || sSource == null || sSource == "" || sDest == null || sDest == "") return;

        if (!File.Exists(sSource) )
        {
            return;
        }
        

        if (Path.GetFullPath(sSource).ToLower() == Path.GetFullPath(sDest).ToLower())
        {
            return;
        }

        string sDestFolder = Path.GetDirectoryName(sDest);
        
        FileInfo fi = new FileInfo(sDest);
        if (fi.Exists)
        {
            if (!bOverwrite)
            {
                return;
            }
            if (fi.IsReadOnly)
            {
                fi.Attributes -= FileAttributes.ReadOnly;
            }
        }

        fi = new FileInfo(sSource);
        if (fi.Exists && fi.IsReadOnly)
        {
            fi.Attributes -= FileAttributes.ReadOnly;
        }

        File.Move(sSource, sDest);
        if (RrsRobotPathName != null && Path.GetDirectoryName(sDest).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    public bool WriteFullFile(string filename, string contents)
    {
        // Uses ProgramFilesEncoding when a subclass supplies one and the StreamWriter default
        // otherwise, replacing any existing file. A writer that cannot be opened makes the method
        // return false, and null contents produce an empty file.
        StreamWriter stream = null;

        try
        {
            if (this.ProgramFilesEncoding == null)
            {
                stream = new StreamWriter(filename);
            }
            else
            {
                stream = new StreamWriter(filename, false, this.ProgramFilesEncoding);
            }
        }
        catch
        {
        }

        if (stream == null)
        {
            return false;
        }
        if (contents != null)
        {
            stream.Write(contents);
        }
        stream.Close();
        if (RrsRobotPathName != null && Path.GetDirectoryName(filename).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
        return true;
    }
    
    public bool WriteFullFile(string sFileName, StringCollection sColl, bool bToUnixFormat)
    {
        // Line handling and Unix conversion are done by COlpUtilMisc.WriteFullFile with the same
        // encoding; the change notification is sent only when that write succeeds.
        if (COlpUtilMisc.WriteFullFile(sFileName, sColl, bToUnixFormat, this.ProgramFilesEncoding))
        {
            if (RrsRobotPathName != null && Path.GetDirectoryName(sFileName).Contains(Path.GetDirectoryName(RrsRobotPathName)))
            {
                NotifyChangeInSystemFiles();
            }
            return true;
        }
        return false;
    }
    //-----------------------------------------------
    public bool BackupFile(string filename)
    {
        // Scans the folder for earlier backups of the file, compared case-insensitively, and
        // writes the next number. With a.src.old1 and a.src.old3 present, the copy becomes
        // a.src.old4; with none it is a.src.old1. Any exception, such as a missing source, gives
        // false instead of propagating.
        bool bRet = true;
        try
        {
            string sDir = Path.GetDirectoryName(filename);
            string fileNameOnly = Path.GetFileName(filename);

            string[] sFiles = Directory.GetFiles(sDir);
            Match match;
            Regex regex = new Regex(@"^" + Regex.Escape(fileNameOnly) + @".old(\d+)$", RegexOptions.IgnoreCase);
            int version = 0;
            for (int i = 0; i < sFiles.Length; i++)
            {
                string sItemName = Path.GetFileName(sFiles[i]);
                if ((match = regex.Match(sItemName)) != null && match.Success)
                {
                    int iItemVersion = COlpUtilMisc.StringToInt(match.Groups[1].Value);
                    if (version < iItemVersion)
                    {
                        version = iItemVersion;
                    }
                }
            }
            version++;
            string sBackupName = filename + ".old" + version.ToString();
            File.Copy(filename, sBackupName);
            if (RrsRobotPathName != null && Path.GetDirectoryName(sBackupName).Contains(Path.GetDirectoryName(RrsRobotPathName)))
            {
                NotifyChangeInSystemFiles();
            }
        }
        catch
        {
            bRet = false;
        }
        return bRet;
    }
    //-----------------------------------------------
    //-----------------------------------------------
    public void SaveRcsData()
    {
        // Requires an available provider, since the result of RrsServicesProvider is used without
        // a null check; the robot's path data is marked modified after saving.
        RrsServicesProvider.SaveRCSData();
        NotifyChangeInSystemFiles();
    }
    //-----------------------------------------------
    public void CreateDirectory(string sDir)
    {
        // Creates the whole path if needed and sends the change notification when the new folder's
        // parent lies under the robot folder's parent.
        Directory.CreateDirectory(sDir);
        if (RrsRobotPathName != null && Path.GetDirectoryName(sDir).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    public void DeleteDirectory(string sDir, bool recursive)
    {
        // Recursive deletion goes through DeleteDirectoryRecursively so that read-only files do
        // not block it; the non-recursive branch requires the folder to be empty.
        if (recursive)
        {
            DeleteDirectoryRecursively(sDir);
        }
        else
        {
            Directory.Delete(sDir, recursive);
        }
        if (RrsRobotPathName != null && Path.GetDirectoryName(sDir).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    public void CopyDirectory(string sourceDir, string destDir)
    {
        // Each file goes through CopyFile with overwrite, so each file may trigger its own
        // notification. A failure aborts the rest of this level after reporting FILES_COPY_FAILED.
        // A failure inside a nested folder is reported there, and the outer loop then continues
        // with the next subfolder.
        try
        {
            // Create destination directory if it doesn't exist...
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            // copy all files from source dir to dest dir
            foreach (string itemSrc in Directory.GetFiles(sourceDir))
            {
                string itemFileName = Path.GetFileName(itemSrc);
                string itemDest = Path.Combine(destDir, itemFileName);
                CopyFile(itemSrc, itemDest, true);
            }
            // copy all subdirectories of source dir to dest dir by recursive call...
            foreach (string itemSrc in Directory.GetDirectories(sourceDir))
            {
                string itemFolderName = Path.GetFileName(itemSrc);
                string itemDest = Path.Combine(destDir, itemFolderName);
                CopyDirectory(itemSrc, itemDest);
            }
        }
        catch (Exception x)
        {
            m_app.ReportError("FILES_COPY_FAILED", new object[] { x.Message });
            return;
        }

        // GetDirectoryName returns null for a root folder, so it is checked before Contains is
        // called.
        if (RrsRobotPathName != null && Path.GetDirectoryName(destDir) != null && Path.GetDirectoryName(destDir).Contains(Path.GetDirectoryName(RrsRobotPathName)))
        {
            NotifyChangeInSystemFiles();
        }
    }
    //-----------------------------------------------
    /// <summary>
    /// This function returns path of folder of settings folder.
    /// </summary>
    public string SettingsFolderPath
    {
        get
        {
            // Same customization-then-installation fallback as the other controller folders, for
            // the Settings subfolder.
            string sSettingsFolder = ControllerCustomizationFolder;
            if (sSettingsFolder == null)
            {
                sSettingsFolder = ControllerInstallationFolder;
            }
            string sVendorSettingsFolder = Path.Combine(sSettingsFolder, C_STR_DOWNLOAD_SETTINGS_DIR);
            if (!Directory.Exists(sVendorSettingsFolder))
            {
                sVendorSettingsFolder = Path.Combine(ControllerInstallationFolder, C_STR_DOWNLOAD_SETTINGS_DIR);
            }
            return sVendorSettingsFolder;
        }
    }
    //-----------------------------------------------
    public bool UploadCustomizedData(string[] asDefinition, out TxOlpUploadCustomizedDataDef dataDef)
    {
        // A MissingMethodException is reported as an incompatible controller installation; every
        // other failure, including unavailable data services, returns false with a null definition
        // and no message.
        try
        {
            return OlpDataServices_Upload(asDefinition, out dataDef);
        }
        catch (System.Exception x)
        {
            if (x is MissingMethodException)
            {
                m_app.ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE",
                                    new object[] { Controller.Name,
                                    x.Message});
            }
            dataDef = null;
            return false;
        }
    }
    //-----------------------------------------------
    public COlpUtilRoboticOperationList GetAllRoboticOperations()
    {
        // Scans every ordered compound robotic operation in the document and keeps those assigned
        // to this robot, so the cost grows with the whole operation tree.
        TxObjectList compound = TxApplication.ActiveDocument.OperationRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxRoboticOrderedCompoundOperation)));
        TxObjectList filteredOperations = new TxObjectList();
        foreach (ITxRoboticOrderedCompoundOperation txOperation in compound)
        {
            if (txOperation.Robot == this.TxRobot)
            {
                filteredOperations.Add(txOperation);
            }
        }
        return new COlpUtilRoboticOperationList(filteredOperations, m_app);
    }
    //-----------------------------------------------
    public COlpUtilLocationList GetAllLocations()
    {
        // Collects every robotic location operation below each of this robot's ordered compound
        // operations into one list.
        TxObjectList compound = TxApplication.ActiveDocument.OperationRoot.GetAllDescendants(new TxTypeFilter(typeof(ITxRoboticOrderedCompoundOperation)));
        TxTypeFilter filter = new TxTypeFilter(typeof(ITxRoboticLocationOperation));
        TxObjectList filteredLocList = new TxObjectList();
        foreach (ITxRoboticOrderedCompoundOperation txOperation in compound)
        {
            if (txOperation.Robot == this.TxRobot)
            {
                filteredLocList.AddRange(txOperation.GetAllDescendants(filter));
            }
        }
        return new COlpUtilLocationList(filteredLocList, m_app);
    }
    //-----------------------------------------------
    /// <summary>
    /// Register the application using the control (or window) 
    /// to get the event executed when data definitions is changed
    /// </summary>
    protected void RegisterToDataDefinitionsReloadNotification(OlpUtilVoidDelegate dataDefinitionsReloadCallback)
    {
        // Download, upload and robot-setup applications return before subscribing, so their
        // callback is never stored. When subscribing throws, the callback is still stored but no
        // event will call it.
        if (m_app is COlpUtilDownload || m_app is COlpUtilUpload || m_app is COlpUtilRobotSetup)
        {
            // Only olp data edit screens needs to support dynamic DataDefinition change notifications
            return;
        }
        try
        {
            TxRobotInstanceParameterSetEventHandler = new TxRobot_InstanceParameterSetEventHandler(OnInstanceParameterSet);
            TxRobot.InstanceParameterSet += TxRobotInstanceParameterSetEventHandler;
        }
        catch
        {
        }

        m_dataDefinitionsReloadCallback = dataDefinitionsReloadCallback;
    }
    //-----------------------------------------------
    /// <summary>
    /// unregister the data reload event before the application closes
    /// </summary>
    public void UnRegisterToDataDefinitionsReloadNotification()
    {
        // Removes the exact handler added at registration and clears the callback, so a later
        // parameter event does nothing for this wrapper.
        if (TxRobotInstanceParameterSetEventHandler != null)
        {
            TxRobot.InstanceParameterSet -= TxRobotInstanceParameterSetEventHandler;
            TxRobotInstanceParameterSetEventHandler = null;
        }
        m_dataDefinitionsReloadCallback = null;
    }
    //-----------------------------------------------
    public bool AddSignalAlias(string sSignal1, string sSignal2)
    {
        // Exactly one of the two names must resolve to an existing signal; the other name becomes
        // the alias key, lower-cased when names are case-insensitive. For an existing door_open
        // and an unknown DO_1, key "do_1" points at door_open. Both existing gives false, with an
        // error only under MopSim, and neither existing also gives false. An existing alias with
        // the same key is replaced.
        ITxPlcSignal signal1 = GetSignalByName(sSignal1);
        ITxPlcSignal signal2 = GetSignalByName(sSignal2);
        if (signal1 != null && signal2 != null)
        {
            // Cannot alias an alias
            if (m_app is COlpUtilMopSim)
            {
                m_app.ReportError("FAILED_TO_DEFINE_SIGNAL_ALIAS_BOTH_SIGNALS_ARE_DEFINED", new object[] { sSignal1, sSignal2 });
            }
            return false;
        }
        if (signal1 != null)
        {
            string sSig = sSignal2;
            if (!IsControllerLanguageCaseSensitive)
            {
                sSig = sSig.ToLower();
            }
            if (m_dicSignalAlias.ContainsKey(sSig))
            {
                m_dicSignalAlias.Remove(sSig);
            }
            m_dicSignalAlias[sSig] = signal1;
            return true;
        }
        else if (signal2 != null)
        {
            string sSig = sSignal1;
            if (!IsControllerLanguageCaseSensitive)
            {
                sSig = sSig.ToLower();
            }
            if (m_dicSignalAlias.ContainsKey(sSig))
            {
                m_dicSignalAlias.Remove(sSig);
            }
            m_dicSignalAlias[sSig] = signal2;
            return true;
        }
        return false;
    }
    //-----------------------------------------------
    public bool IsOutputSignalAlias(string sSignalName)
    {
        // Like IsSignalName, but only output signals count, and a name that is not an alias
        // returns false instead of being looked up directly.
        string sActualSignalName;
        if (IsSignalAlias(sSignalName, out sActualSignalName))
        {
            return GetOutputSignalByName(sActualSignalName) != null;
        }
        IOlpUtilGroupSignal groupSignalDefinition = null;
        if (IsSignalAlias(sSignalName, out groupSignalDefinition))
        {
            COlpUtilGroupSignalDefinedAsInt group = groupSignalDefinition as COlpUtilGroupSignalDefinedAsInt;
            if (group != null)
            {
                return GetOutputSignalByName(group.GroupSignalName) != null;
            }
            COlpUtilGroupSignalDefinedAsBoolList boolGroup = groupSignalDefinition as COlpUtilGroupSignalDefinedAsBoolList;
            if (boolGroup != null)
            {
                bool bRes = true;
                foreach (string sSigName in boolGroup.BoolSignalNames)
                {
                    bRes = bRes && (GetOutputSignalByName(sSigName) != null);
                }
                return bRes;
            }
        }
        return false;
    }
    //-----------------------------------------------
    public TxPoseData EliminateFollowFactorsFromPoseData(TxPoseData poseData)
    {
    	// Delegates to the robot, which removes follow-factor contributions from the joint values.
    	return TxRobot.EliminateFollowFactorsFromPoseData( poseData );
    }
    //-----------------------------------------------
    public TxPoseData AddFollowFactorsToPoseData(TxPoseData poseData)
    {
    	return TxRobot.AddFollowFactorsToPoseData( poseData );
    }
    //-----------------------------------------------
    public bool FindMatchingRoboticParameter(Regex matchingRegex)
    {
        // Returns true at the first data definition whose name matches the regex and that has a
        // stored value of its declared type. The checks use the same presence rules as
        // RoboticParametersFromXml, and reads may migrate study parameters to instance level.
        bool bRes = false;
        if (m_paramDefinitionsReader == null)
        {
            m_paramDefinitionsReader = new COlpUtilRobotParametersDataDefinitionReader(m_app);
        }
        foreach (COlpUtilRobotParametersDataDefinition dataDefinition in m_paramDefinitionsReader.DataDefinitions)
        {
            string sName = dataDefinition.Name;
            if (matchingRegex.IsMatch(sName))
            {
                switch (dataDefinition.Type)
                {
                    case EnumOlpUtilParamDataType.STRING:
                        if (GetStringParameter(sName) != null)
                        {
                            return true;
                        }
                        break;
                    case EnumOlpUtilParamDataType.INTEGER:
                        if (GetIntParameter(sName) != C_INT_INVALID_PARAM_VALUE)
                        {
                            return true;
                        }
                        break;
                    case EnumOlpUtilParamDataType.DOUBLE:
                        if (GetDoubleParameter(sName) != C_DOUBLE_INVALID_PARAM_VALUE)
                        {
                            return true;
                        }
                        break;
                    case EnumOlpUtilParamDataType.VECTOR:
                        if (GetVectorParameter(sName) != null)
                        {
                            return true;
                        }
                        break;
                }
            }
        }
        return bRes;
    }
    //-----------------------------------------------
    public bool AddGroupSignal(string sGroupSignalName, List<string> lsBoolSignalNames)
    {
        // Group definitions live in the shared GroupSignalHandler, where IsSignalAlias later finds
        // them.
        return GroupSignalHandler.AddGroupSignal(sGroupSignalName, lsBoolSignalNames);
    }
    //-----------------------------------------------
    //-----------------------------------------------
    protected TxFrame CreateRrsWorldFrame(string suffix)
    {
        // Asks the Frames main folder to create a folder named after Robot and registers a new
        // system frame in it; the frame is returned even if it could not be placed.
        TxMainFolder framesFolder = GetFramesMainFolder();
        TxFolderCreationData folderData = new TxFolderCreationData(Robot.Name);
        TxFolder r = framesFolder.CreateFolder(folderData) as TxFolder;
        TxFrame fr = CreateRobotSystemFrame(suffix);
        if (fr != null)
        {
            r.AddObject(fr);
        }
        return fr;
    }
    //-----------------------------------------------
    /// <summary>
    /// Allows overriding of sub-folder where the system frame should move to.
    /// Return null to leave it at the current place.
    /// </summary>
    /// <param name="systemFrame"></param>
    /// <returns></returns>
    protected virtual string GetSystemFrameSubFolder(TxFrame systemFrame)
    {
        // Returning a name sends the frame into a subfolder of that name under the robot's frames
        // folder during MoveExistingSystemFrames.
        return null;
    }
    //-----------------------------------------------
    public void MoveExistingSystemFrames()
    {
        // Acts only when the RRS world frame sits directly in the Frames main folder. It then
        // moves that frame and the robot's other system frames into a folder named after the
        // robot.
        TxFrame rrsWorldFrame = RrsWorldFrame;
        TxMainFolder framesFolder = GetFramesMainFolder();
        TxObjectList allItemsInFrames = framesFolder.GetDirectDescendants(new TxTypeFilter(typeof(TxFrame)));
        // If RRS world from the context does not exist, do nothing
        if (!allItemsInFrames.Contains(rrsWorldFrame))
        {
            return;
        }
        // Create robot folder
        TxFolderCreationData folderData = new TxFolderCreationData(Robot.Name);
        TxFolder robFolder = framesFolder.CreateFolder(folderData) as TxFolder;
        String s;
        var SharedFolder = new Dictionary<string, TxFolder>();
        // In download and MopSim runs this is the cached AllSystemFrames list, so removing the
        // world frame below also removes it from that cache.
        allItemsInFrames = AllSystemFrames;
        if (!robFolder.Contains(rrsWorldFrame))
        {
            robFolder.AddObject(rrsWorldFrame);
        }
        TxFolderCreationData subFolderData;
        TxFolder subFolder;
        // Sized before the world frame is removed, so it has one spare slot; slot i holds the
        // subfolder name for the i-th remaining frame.
        string[] keyArray = new string[allItemsInFrames.Count];
        if (allItemsInFrames.Contains(rrsWorldFrame))
        {
            allItemsInFrames.Remove(rrsWorldFrame);
        }

        int i = 0;
        // First pass: the hook is asked for every frame before any subfolder exists, and frames
        // without a subfolder go straight into the robot folder.
        foreach (TxFrame systemFrame in allItemsInFrames)
        {
            s = GetSystemFrameSubFolder(systemFrame);
            keyArray[i++] = s;
            if (s == null)
            {
                robFolder.AddObject(systemFrame);
            }
        }
        // Second pass: each distinct subfolder name is created once, with SharedFolder remembering
        // it, and every frame that named it is moved there.
        i = 0;
        foreach (TxFrame systemFrame in allItemsInFrames)
        {
            s = keyArray[i++];
            if (s != null)
            {
                if (SharedFolder.ContainsKey(s))
                {
                    subFolder = SharedFolder[s];
                }
                else
                {
                    subFolderData = new TxFolderCreationData(s);
                    subFolder = robFolder.CreateFolder(subFolderData) as TxFolder;
                    SharedFolder[s] = subFolder;
                }
                subFolder.AddObject(systemFrame);
            }
        }
    }
    //-----------------------------------------------
    public COlpUtilWorkToolOrFrame GetCreateWorkToolOrFrame(string sName, string subFolder)
    {
        // Looks up or creates the frame named by Robot.ToolFramePrefix plus sName; only when that
        // yields null on a case-insensitive controller is the upper-cased name tried.
        TxFrame f = GetCreateSystemFrame(Robot.ToolFramePrefix + sName, subFolder);
        if (f == null && !IsControllerLanguageCaseSensitive)
        {
            sName = sName.ToUpperInvariant();
            f = GetCreateSystemFrame(Robot.ToolFramePrefix + sName, subFolder);
        }

        return new COlpUtilWorkToolOrFrame(this.Robot, f);
    }
    //-----------------------------------------------
    public COlpUtilWorkToolOrFrame GetCreateUserFrame(string sName, string subFolder)
    {
        // Same lookup-or-create pattern as GetCreateWorkToolOrFrame, using Robot.UserFramePrefix.
        string sFrameName = Robot.UserFramePrefix + sName;
        TxFrame f = GetCreateSystemFrame(sFrameName, subFolder);
        if (f == null && !IsControllerLanguageCaseSensitive)
        {
            sName = sName.ToUpperInvariant();
            f = GetCreateSystemFrame(Robot.UserFramePrefix + sName, subFolder);
        }

        return new COlpUtilWorkToolOrFrame(this.Robot, f);
    }
    //------------------
    public TxFrame CreateDummyFrame(string sName = null)
    {
        // The frame is created in the physical root and is not registered as a system frame; the
        // creation data is disposed once the frame exists.
        if (sName == null)
        {
            sName = C_STR_DUMMY_FRAME_NAME;
        }
        using (TxFrameCreationData frmData = new TxFrameCreationData(sName))
        {
            return TxApplication.ActiveDocument.PhysicalRoot.CreateFrame(frmData);
        }
    }

    //-----------------------------------------------
    protected COlpUtilWorkToolOrFrame GetCreateWorkToolOrFrameFromDataDefinition(string dataName, TxTransformation frameCoords, TxFrame reframe, string frameSuffixFmt, bool frameIsRemote, string subfolder)
    {
        // An existing work tool named dataName is preferred; otherwise a system frame named by
        // frameSuffixFmt with the lower-cased data name is found or created. The target location
        // is reframe's absolute location times frameCoords, so frameCoords are read relative to
        // reframe.
        COlpUtilWorkToolOrFrame workToolOrFrame;
        TxRobotWorkTool robotWorkTool = Robot.GetWorkToolByName(dataName);
        if (robotWorkTool != null)
        {
            workToolOrFrame = new COlpUtilWorkToolOrFrame(Robot, robotWorkTool);
        }
        else
        {
            string frameName = string.Format(frameSuffixFmt, dataName.ToLower());
            TxFrame frame = GetCreateSystemFrame(frameName, subfolder);
            workToolOrFrame = new COlpUtilWorkToolOrFrame(Robot, frame);
        }

        TxTransformation frameAbsoluteLoc = reframe.AbsoluteLocation * frameCoords;
        // Frames are placed at the target, then attached to the flange when reframe is the robot's
        // Toolframe and detached otherwise. If placing fails, the error is reported and the frame
        // is returned with its attachment unchanged.
        if (workToolOrFrame.IsFrame)
        {
            TxFrame frame = workToolOrFrame.Frame;
            try
            {
                frame.AbsoluteLocation = frameAbsoluteLoc;
            }
            catch
            {
                m_app.ReportError("FAILED_TO_UPDATE_FRAME_POSITION", new object[] { frame.Name });
                return workToolOrFrame;
            }
            if (reframe == this.Toolframe)
            {
                workToolOrFrame.AttachToRobotFlange();
            }
            else
            {
                workToolOrFrame.Detach();
            }
        }
        else if (workToolOrFrame.IsWorkTool)
        {
            // Work tools are relocated by the robot, and the returned tool replaces the wrapper's
            // content.
            workToolOrFrame = new COlpUtilWorkToolOrFrame(Robot, Robot.RelocateWorkTool(workToolOrFrame.WorkTool, frameAbsoluteLoc, frameIsRemote));
        }
        return workToolOrFrame;
    }
    //-----------------------------------------------
    protected TxRobotWorkTool CreateUpdateWorkTool(string workToolName, TxTransformation frameCoords, TxFrame reframe, bool frameIsRemote)
    {
        // A missing tool is created as a virtual-frame work tool under a new GUID, attached to the
        // mounted gun, with frameCoords used as given. Any failure, for example no mounted gun, is
        // reported and null is returned.
        TxRobotWorkTool rtw = null;
        TxRobotWorkTool workTool = Robot.GetWorkToolByName(workToolName);
        if (workTool == null)
        {
            try
            {
                string guid = System.Guid.NewGuid().ToString();
                ITxComponent mainFlangeAttachment = Robot.MountedGun.TxGun as ITxComponent;
                TxRobotVirtualFrameWorkToolCreationData data = new TxRobotVirtualFrameWorkToolCreationData(guid, workToolName, String.Empty, mainFlangeAttachment, frameCoords);
                Robot.ToolBox.CreateTool(data);
                rtw = Robot.ToolBox.GetToolByGuid(guid);
            }
            catch
            {
            	m_app.ReportError("FAILED_TO_CREATE_WORK_TOOL", new object[] { workToolName });
            }
        }
        else
        {
            // An existing tool is instead moved to reframe's absolute location times frameCoords.
            TxTransformation frameAbsoluteLoc = reframe.AbsoluteLocation * frameCoords;
            rtw = Robot.RelocateWorkTool(workTool, frameAbsoluteLoc, frameIsRemote);
        }
        return rtw;
    }
    //-----------------------------------------------
    protected TxFrame GetCreateFrameFromDataDefinition(string dataName, TxTransformation frameCoords, TxFrame reframe, string frameSuffixFmt, string subfolder)
    {
        // Frame-only variant: the frame is placed at reframe times frameCoords, then follows the
        // flange when reframe is the Toolframe and is detached otherwise.
        string frameName = string.Format(frameSuffixFmt, dataName.ToLower());
        TxFrame frame = GetCreateSystemFrame(frameName, subfolder);
        try
        {
            frame.AbsoluteLocation = reframe.AbsoluteLocation * frameCoords;
        }
        catch
        {
            m_app.ReportError("FAILED_TO_UPDATE_FRAME_POSITION", new object[] { frame.Name });
            return frame;
        }
        if (reframe == this.Toolframe)
        {
            frame.AttachTo(Robot.Flange);
        }
        else
        {
            frame.Detach();
        }
        return frame;
    }
    //-----------------------------------------------
    protected TxFrame GetFrameFromDataName(string dataName, string frameSuffixFmt)
    {
        // Lookup only; unlike the GetCreate variants it returns null when no such frame exists.
        return GetSystemFrame(string.Format(frameSuffixFmt, dataName.ToLower()));
    }
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------
    internal TxRobot TxRobot
    {
        get
        {
            // Null when the wrapped object is not a TxRobot; most members use this without
            // checking.
            return m_txObject as TxRobot;
        }
    }


    //-----------------------------------------------
    internal COlpUtilRobotModulesHandler RobotModulesHandler
    {
        get
        {
            return m_robotModulesHandler;
        }
    }
    //-----------------------------------------------
    internal TxOlpCommandServices OlpCommandServices
    {
        // Cached after first creation, except in the operation editor, where each read builds a
        // new instance; a construction failure returns null.
        get
        {
            //  IDS_2133079
            if (m_olpCommandServices == null || m_app is COlpUtilOperationEditor)
            {
                try
                {
                    m_olpCommandServices = new TxOlpCommandServices(TxRobot);
                }
                catch
                {
                    return null;
                }
            }
            return m_olpCommandServices;
        }
    }
    //-----------------------------------------------
    internal string MainAssemblyVersion
    {
        get
        {
            Version version = m_app.MainAssembly.GetName().Version;
            string sVersion = version.Major.ToString() + "." + version.Minor.ToString();
            if (version.Build > 0)
            {
                sVersion = sVersion + "." + version.Build.ToString();
            }
            return sVersion;
        }
    }
    //-----------------------------------------------
    internal string MacroVendorFile
    {
        get
        {
            // Controller name, used as the key for the macro names returned by AvailableMacros.
            return Controller.Name;
        }
    }
    //-----------------------------------------------
    internal string ControllerExternalApplicationsFolder
    {
        get
        {
            // Same customization-then-installation fallback, for the ExternalApplications
            // subfolder.
            string sCtrlVendorFolder = ControllerCustomizationFolder;
            if (sCtrlVendorFolder == null)
            {
                sCtrlVendorFolder = ControllerInstallationFolder;
            }
            string sCtrlExtAppFolder = Path.Combine(sCtrlVendorFolder, "ExternalApplications");
            if (!Directory.Exists(sCtrlExtAppFolder))
            {
                sCtrlExtAppFolder = Path.Combine(ControllerInstallationFolder, "ExternalApplications");
            }
            return sCtrlExtAppFolder;
        }
    }
    //-----------------------------------------------
    internal string ManipulatorType
    {
        get
        {
            // Null for non-RRS controllers; RrsServicesProvider compares the live controller value
            // with its last seen type.
            TxRobotRRSController rrsCntrlr = Controller as TxRobotRRSController;
            if (rrsCntrlr == null)
            {
                return null;
            }
            return rrsCntrlr.ManipulatorType;
        }
    }
    //-----------------------------------------------
    internal bool TraverserCallbacksEnabled
    {
        get
        {
            // Only an explicit TRUE enables callbacks; setting false removes the parameter instead
            // of storing FALSE.
            return (GetEnumOlpUtilBoolParameter(C_ATTR_TRAVERSER_CALLBACKS_ENABLED) == EnumOlpUtilBool.TRUE);
        }
        set
        {
            SetEnumOlpUtilBoolParameter(C_ATTR_TRAVERSER_CALLBACKS_ENABLED, value ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.UNDEFINED);
        }
    }

    //-----------------------------------------------
    internal string XmlProgramTemplateName
    {
        get
        {
            // The XML template and the ASCII template slots exclude each other. Selecting an XML
            // template clears every ASCII slot, and SetAsciiProgramTemplateName with a name clears
            // the XML one. Clearing with null does not recurse, because the null branches do not
            // call back.
            return GetStringParameter(C_ATTR_XML_PROGRAM_TEMPLATE);
        }
        set
        {
            string oldValue = XmlProgramTemplateName;
            SetStringParameter(C_ATTR_XML_PROGRAM_TEMPLATE, value);
            if (value != null)
            {
                for (int i = 0; i < C_MAX_ASCII_PROGRAM_TEMPLATES; i++)
                {
                    SetAsciiProgramTemplateName(i, null);
                }
            }
            // Keywords of the previously selected XML template are cleared whenever the selection
            // changes, including when it is cleared to null.
            if (oldValue != null && oldValue != value)
            {
                XmlDownloadTemplateServices.ClearTemplateKeywords(oldValue, TxRobot);
            }
        }
    }
    //-----------------------------------------------
    internal StringCollection AvailableMacros
    {
        get
        {
            // Any failure while listing macros is swallowed, so the result may be partial or
            // empty.
            StringCollection strCol = new StringCollection();
            try
            {
                foreach (string sMacroName in m_txOlpUtilities.GetRobotMacroNames(MacroVendorFile))
                {
                    strCol.Add(sMacroName);
                }
            }
            catch
            {
            }
            return strCol;
        }
    }
    //-----------------------------------------------
    internal TxOlpDownloadTemplateServices XmlDownloadTemplateServices
    {
        get
        {
            // A new services object is built on each read; null when the controller does not
            // support it.
            TxOlpDownloadTemplateServices rdtScv = null;
            try
            {
                rdtScv = new TxOlpDownloadTemplateServices(Controller as ITxRobotController);
            }
            catch
            {
                rdtScv = null;
            }
            return rdtScv;
        }
    }
    //-----------------------------------------------
    internal TxOlpMotionCommandServices OlpMotionCommandServices
    {
        // Besides first use, a new instance is built in the operation editor whenever the
        // simulation player has been reset; a construction failure returns null.
        get
        {
            //  IDS_2133079
            if (m_olpMotionCommandServices == null || (m_app is COlpUtilOperationEditor && TxApplication.ActiveDocument.SimulationPlayer.IsSimulationReset()))
            {
                try
                {
                    m_olpMotionCommandServices = new TxOlpMotionCommandServices(TxRobot);
                }
                catch
                {
                    return null;
                }
            }
            return m_olpMotionCommandServices;
        }
    }
    //-----------------------------------------------
    internal TxOlpDataServices OlpDataServices
    {
        get
        {
            // Not cached: each read constructs new data services, or gives null on failure.
            try
            {
                TxOlpDataServices txOlpDataServices = new TxOlpDataServices(TxRobot);
                return txOlpDataServices;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    public ITxRoboticDownloader DownloaderInterface
    {
        get
        {
            try
            {
                // Looked up by controller name and TxControllerAttribute; any failure, including
                // no controller, gives null.
                return m_txOlpControllerUtilities.GetInterfaceImplementationFromController(Controller.Name, typeof(ITxRoboticDownloader), typeof(TxControllerAttribute), "ControllerName") as ITxRoboticDownloader;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    internal ITxOLPEditor OlpEditorInterface
    {
        get
        {
            try
            {
                return m_txOlpControllerUtilities.GetInterfaceImplementationFromController(Controller.Name, typeof(ITxOLPEditor), typeof(TxOLPEditorAttribute), "ControllerName") as ITxOLPEditor;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    internal ITxOlpRobotControllerParametersHandler DynamicParametersHandlerInterface
    {
        get
        {
            try
            {
                // The handler is initialised with this robot on every read. A lookup that finds
                // nothing makes Init throw, and that ends up as a null result.
                ITxOlpRobotControllerParametersHandler dynParamHandler = m_txOlpControllerUtilities.GetInterfaceImplementationFromController(Controller.Name, typeof(ITxOlpRobotControllerParametersHandler), typeof(TxOLPEditorAttribute), "ControllerName") as ITxOlpRobotControllerParametersHandler;
                dynParamHandler.Init(TxRobot);
                return dynParamHandler;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    internal ITxRRSController RrsSimulationInterface
    {
        get
        {
            try
            {
                // Resolved through TxRobotSimulationControllerAttribute rather than the controller
                // attribute used above.
                return m_txOlpControllerUtilities.GetInterfaceImplementationFromController(Controller.Name, typeof(ITxRRSController), typeof(TxRobotSimulationControllerAttribute), "ControllerName") as ITxRRSController;
            }
            catch
            {
                return null;
            }
        }
    }
    //-----------------------------------------------
    internal bool SimOptionDisableMopSimulationFallbackWhenRcsModuleFails
    {
        get { return m_txOlpUtilities.ShouldSimulationStopWhenRcsModuleIsUnavailable; }
    }
    //-----------------------------------------------
    internal bool IsOlpDebuggerActive
    {
        get { return m_txOlpControllerUtilities.SimulationMode == ControllerSimulationMode.OLP_Debugger_mode; }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    internal bool IsInAutoTestMode
    {
        get
        {
            return m_txOlpControllerUtilities.IsInAutoTestMode;
        }
    }
    //-----------------------------------------------
    //-----------------------------------------------
    protected internal string StringControllerVersion
    {
        get
        {
            // Changing it raises InstanceParameterSet, which OnInstanceParameterSet forwards to
            // OnControllerVersionChanged for registered wrappers; it also drives
            // ControllerVersionFolderName.
            return GetStringParameter(C_ATTR_CONTROLLER_VERSION);
        }
        //-----------------------------------------------
        set
        {
            SetStringParameter(C_ATTR_CONTROLLER_VERSION, value);
        }
    }
    //-----------------------------------------------
    protected internal string ControllerCustomizationFolder
    {
        get
        {
            // An empty customization path is turned into null so that every folder property can
            // fall back to ControllerInstallationFolder with a simple null test.
            string custPath = m_txOlpControllerUtilities.GetCustomizationPath(Controller);
            if (custPath == string.Empty)
            {
                custPath = null;
            }
            return custPath;
        }
    }
    //-----------------------------------------------
    // This routine retrives the file encoding attribute from the controller
    protected internal virtual Encoding ProgramFilesEncoding
    {
        get
        {
            // Null lets WriteFullFile use the StreamWriter default encoding; subclasses return the
            // controller's file encoding.
            return null;
        }
    }
    //-----------------------------------------------
    protected internal virtual string ControllerVersionFolderName
    {
        get
        {
            // The stored controller version names the subfolder that the template cascades look
            // for; null or empty skips that level.
            return StringControllerVersion;
        }
    }
    //-----------------------------------------------
    protected internal virtual bool HasRrsFrameSpecificToMountedGun
    {
        get
        {
            return true;
        }
    }
    //-----------------------------------------------
    protected internal virtual TxOlpTriggerPosition TriggerLogicalParentLocation
    {
        get
        {
            return TxOlpTriggerPosition.TriggerParent;
        }
    }
    //-----------------------------------------------
    protected internal virtual void Init()
    {
    }
    //-----------------------------------------------
    protected string ControllerInstallationFolder
    {
        get
        {
            // Uses the folder of the assembly implementing the controller services interface. When
            // that cannot be found, it uses the controller's name under the OLP installation
            // directory.
            string sInstallPath = null;
            ITxRoboticControllerServices svcInt = ControllerServicesInterface;
            if (svcInt != null)
            {
                sInstallPath = svcInt.GetType().Assembly.Location;
            }
            if (string.IsNullOrEmpty(sInstallPath))
            {
                return Path.Combine(m_txOlpUtilities.GetOLPInstallationDirectory(),                                    Controller.Name);
            }
            return Path.GetDirectoryName(sInstallPath);
        }
    }
    //-----------------------------------------------
    protected string RobotProgramViewerConfigurationFolder
    {
        get
        {
            // Null when neither the customization nor the installation root has the configuration
            // folder, and LanguageXmlPath then gives null too.
            string sConfFolder = ControllerCustomizationFolder;
            if (sConfFolder == null)
            {
                sConfFolder = ControllerInstallationFolder;
            }
            string sCustConfFolder = Path.Combine(sConfFolder, C_STR_ROBOT_PROGRAM_VIEWER_CONFIGURATION_FOLDER);
            if (!Directory.Exists(sCustConfFolder))
            {
                sCustConfFolder = Path.Combine(ControllerInstallationFolder, C_STR_ROBOT_PROGRAM_VIEWER_CONFIGURATION_FOLDER);
            }
            if (!Directory.Exists(sCustConfFolder))
            {
                return null;
            }
            return sCustConfFolder;
        }
    }
    //-----------------------------------------------
    protected internal virtual string LanguageXmlPath
    {
        get
        {
            // Null unless Lang-<controller name>.xml exists in the configuration folder.
            string sCustConfFolder = RobotProgramViewerConfigurationFolder;
            if (RobotProgramViewerConfigurationFolder == null)
            {
                return null;
            }
            string sLangFile = string.Format(C_STR_CONTROLLER_LANGUAGE_XML_FILENAME_FMT, Controller.Name);
            sLangFile = Path.Combine(sCustConfFolder, sLangFile);
            if (!File.Exists(sLangFile))
            {
                return null;
            }
            return sLangFile;
        }
    }
    //-----------------------------------------------
    protected internal virtual bool AreParallelTasksCyclic
    {
        get
        {
            return false;
        }
    }
    //-----------------------------------------------
    protected internal virtual void WrapSafetyObject(ref COlpUtilSafetyObject safetyObj)
    {
    }
    //-----------------------------------------------
    protected virtual void OnControllerVersionChanged()
    {
    }
    //-----------------------------------------------
    protected internal void SetAsciiProgramTemplateName(int templateIndex, string sTemplateFileName)
    {
        // An index of 1 writes OLP_SELECTED_PROGRAM_TEMPLATE_1. A null name removes that slot, and
        // a non-null name also clears the XML template selection.
        string sName = string.Format(C_ATTR_SELECTED_PROGRAM_TEMPLATE_FMT, templateIndex.ToString());
        SetStringParameter(sName, sTemplateFileName);
        if (sTemplateFileName != null)
        {
            XmlProgramTemplateName = null;
        }
    }
    //-----------------------------------------------
    protected internal TxFrame GetSystemFrame(string frameSuffix)
    {
        // The suffix is normalised to start with "_", and the name searched is the suffix with all
        // leading underscores removed, so "__uf1" looks for "uf1" among the system frames. If none
        // matches, the cell is searched for Name plus the suffix: robot "r1" with "uf1" gives
        // "r1_uf1", and with "__uf1" gives "r1__uf1".
        TxFrame frame = null;
        if (!frameSuffix.StartsWith("_"))
        {
            frameSuffix = "_" + frameSuffix;
        }
        string sFrameName = frameSuffix.TrimStart(new char[] { '_' });
        string sFrameNameLow = sFrameName.ToLowerInvariant();
        if (IsControllerLanguageCaseSensitive)
        {
            foreach (TxFrame fr in AllSystemFrames)
            {
                if (fr.Name == sFrameName)
                {
                    frame = fr;
                    break;
                }
            }
        }
        else
        {
            foreach (TxFrame fr in AllSystemFrames)
            {
                if (fr.Name.ToLowerInvariant() == sFrameNameLow)
                {
                    frame = fr;
                    break;
                }
            }
        }
        if (frame == null)
        {
            sFrameName = Name + frameSuffix;
            frame = COlpUtilMisc.GetFrameByNameInCell(sFrameName);
        }
        return frame;
    }
    //-----------------------------------------------
    protected internal TxFrame GetCreateSystemFrame(string frameSuffix, string subFolder)
    {
        // Creates the frame only when the lookup, including the cell-wide fallback, finds nothing.
        TxFrame frame = GetSystemFrame(frameSuffix);
        if (frame == null)
        {
            frame = CreateSystemFrame(frameSuffix, subFolder);
        }
        return frame;
    }
    //-----------------------------------------------
    protected internal TxFrame CreateSystemFrame(string suffix, string subFolder)
    {
        // New frames go into the folder holding RrsWorldFrame, or stay where creation put them
        // when that frame has no parent folder. A subFolder is matched case-insensitively against
        // every folder beneath that folder and the first match is used; otherwise it is created as
        // a direct child.
        TxFolder rrsWorldFolder = null;
        if (RrsWorldFrame != null)
        {
            rrsWorldFolder = COlpUtilMisc.GetParentFolder(RrsWorldFrame);
        }
        if (rrsWorldFolder == null)
        {
            return CreateRobotSystemFrame(suffix);
        }
        TxFrame sysFrm = CreateRobotSystemFrame(suffix);
        if (subFolder == null)
        {
            rrsWorldFolder.AddObject(sysFrm);
            return sysFrm;
        }
        foreach (ITxObject foldObj in rrsWorldFolder.GetAllDescendants(new TxTypeFilter((typeof(TxFolder)))))
        {
            TxFolder fold = (TxFolder)foldObj;
            if (fold.Name.ToUpper() == subFolder.ToUpper())
            {
                fold.AddObject(sysFrm);
                return sysFrm;
            }
        }
        TxFolder newFolder = CreateFolder(rrsWorldFolder, subFolder);
        newFolder.AddObject(sysFrm);
        return sysFrm;
    }
    //-----------------------------------------------
    internal static COlpUtilRobotSystem WrapRobot(ITxRobot robot, COlpUtilApplicationLayer app)
    {
        // Dual-arm detection is checked only for multi-robot systems; any other robot gets the
        // single-robot wrapper.
        COlpUtilRobotSystem rob = null;
        if (COlpUtilMultiRobotSystem.IsMultiRobotSystem(robot))
        {
            if (COlpUtilDualArmSystem.IsDualRobotSystem(robot))
            {
                rob = new COlpUtilDualArmSystem(robot, app);
            }
            else
            {
                rob = new COlpUtilMultiRobotSystem(robot, app);
            }
        }
        else
        {
            rob = new COlpUtilRobot(robot as TxRobot, app);
        }
        return rob;
    }
    //-----------------------------------------------
    internal string GetAsciiProgramTemplateName( int templateIndex, string sExtension = null)
    {
        // Path.ChangeExtension returns null for a null path, so a missing slot stays null;
        // "main.src" with ".dat" becomes "main.dat".
        string sName = string.Format(C_ATTR_SELECTED_PROGRAM_TEMPLATE_FMT, templateIndex.ToString());
        string sVal = GetStringParameter(sName);
        if (sExtension != null)
        {
            sVal = Path.ChangeExtension(sVal, sExtension);
        }
        return sVal;
    }
    //-----------------------------------------------
    internal COlpUtilProgramTemplate GetSelectedProgramTemplate( int templateIndex, string sType, string sAsciiExtension)
    {
        // An XML template selection wins over the ASCII slot; null means neither is selected for
        // this index.
        string sSelectedProgramTemplateName = XmlProgramTemplateName;
        if (sSelectedProgramTemplateName != null)
        {
            return new COlpUtilXmlProgramTemplate( sType, m_app);
        }
        sSelectedProgramTemplateName = GetAsciiProgramTemplateName(templateIndex, sAsciiExtension);
        if (sSelectedProgramTemplateName != null)
        {
            return new COlpUtilAsciiProgramTemplate( sSelectedProgramTemplateName, m_app);
        }
        return null;
    }
    //-----------------------------------------------
    internal string[] GetCommandRepresentation( TxOlpCommandLayerRepresentation representation, TxRoboticCompositeCommand command, IOlpUtilMotionParametrizableObjectWithCommands op)
    {
        // Null when command services could not be created.
        if (OlpCommandServices != null)
        {
            return OlpCommandServices.GetCommandRepresentation(representation, command, op.TxOperation);
        }
        return null;
    }
    //-----------------------------------------------
    public void ForceRCSValidityCheck()
    {
        // force RCSInitialization with updated parameters
        m_rrsServicesProvider = null;
        // The old provider is dropped without being terminated, and clearing the failure flag lets
        // the next RrsServicesProvider read try again.
        m_rcsInitializationFailed = false;
    }
    //-----------------------------------------------
    internal void SetRrsServicesProvider(TxRRSServicesProvider provider)
    {
        // Null is ignored, and the failure flag is left as it was.
        if (provider != null)
        {
            m_rrsServicesProvider = provider;
        }
    }
    //-----------------------------------------------
    internal bool IsSignalAlias(string sSignalName, out string sActualSignalName)
    {
        // Gives back the private name of the aliased signal, so callers can resolve it again with
        // the ordinary lookups.
        sActualSignalName = null;
        if (!IsControllerLanguageCaseSensitive)
        {
            sSignalName = sSignalName.ToLower();
        }
        if (m_dicSignalAlias.ContainsKey(sSignalName))
        {
            sActualSignalName = COlpUtilMisc.GetSignalPrivateName(m_dicSignalAlias[sSignalName]);
            return true;
        }
        return false;
    }
    //-----------------------------------------------
    internal bool IsSignalAlias(string sGroupOrBoolSignalName, out IOlpUtilGroupSignal groupSignalDefinition)
    {
        // Group and boolean-list aliases are resolved by the shared GroupSignalHandler.
        return GroupSignalHandler.IsSignalAlias(sGroupOrBoolSignalName, out groupSignalDefinition);
    }
    //-----------------------------------------------
    internal EnumOlpUtilLocType GetLocationTypeFromCustomProcessType(string sCustomizedProcessType)
    {
        // The map's values are lists of process types. The first key whose list contains the given
        // type decides the result, and a key outside the known constants gives UNDEFINED. Missing
        // services, a missing map or no match also give UNDEFINED.
        TxOlpMotionCommandServices olpMotionCommandServices = OlpMotionCommandServices;
        if (olpMotionCommandServices == null)
        {
            return EnumOlpUtilLocType.UNDEFINED;
        }
        Hashtable hashTable = olpMotionCommandServices.GetProcessTypesMap();
        if (hashTable == null)
        {
            return EnumOlpUtilLocType.UNDEFINED;
        }
        foreach (string locWeldType in hashTable.Keys)
        {
            ArrayList procTypes = hashTable[locWeldType] as ArrayList;
            if (procTypes != null && procTypes.Contains(sCustomizedProcessType))
            {
                switch (locWeldType)
                {
                    case C_STR_XML_MOTION_LOCATION_TYPE_WELD:
                        return EnumOlpUtilLocType.WELD;
                    case C_STR_XML_MOTION_LOCATION_TYPE_VIA:
                        return EnumOlpUtilLocType.VIA;
                    case C_STR_XML_MOTION_LOCATION_TYPE_SEAM_START:
                        return EnumOlpUtilLocType.SEAM_START;
                    case C_STR_XML_MOTION_LOCATION_TYPE_SEAM_MIDDLE:
                        return EnumOlpUtilLocType.SEAM_MIDDLE;
                    case C_STR_XML_MOTION_LOCATION_TYPE_SEAM_END:
                        return EnumOlpUtilLocType.SEAM_END;
                    case C_STR_XML_MOTION_LOCATION_TYPE_SEAM_SINGLE:
                        return EnumOlpUtilLocType.SEAM_SINGLE;
                    case C_STR_XML_MOTION_LOCATION_TYPE_PICK:
                        return EnumOlpUtilLocType.PICK;
                    case C_STR_XML_MOTION_LOCATION_TYPE_PLACE:
                        return EnumOlpUtilLocType.PLACE;
                    default:
                        return EnumOlpUtilLocType.UNDEFINED;
                }
            }
        }
        return EnumOlpUtilLocType.UNDEFINED;
    }
    
    //-----------------------------------------------
    //-----------------------------------------------
    //-----------------------------------------------
    private void NotifyChangeInSystemFiles()
    {
        // Marks the robot's path data as modified; every file and folder helper above calls it
        // after changing something under the robot folder's parent.
        TxRobot.SetDataInPathAsModified();
    }
    //-----------------------------------------------
    private bool OlpDataServices_Upload(string[] asDefinition, out TxOlpUploadCustomizedDataDef dataDef)
    {
        bool success =  OlpDataServices.Upload(asDefinition, out dataDef);

        return success;
    }
    //-----------------------------------------------
    private TxRoboticParam GetParameter(string sParamName)
    {
        // Reads the instance parameter first; if there is none, the study parameter is read. A
        // non-object study value found this way is moved to instance level and deleted from study
        // level, so later reads see only the instance copy. Lookup exceptions count as "not
        // found".
        TxRoboticParam param = null;
        try
        {
            param = TxRobot.GetInstanceParameter(sParamName);
        }
        catch
        {
            param = null;
        }
        if (param != null)
        {
            return param;
        }
        try
        {
            param = TxRobot.GetParameter(sParamName);
        }
        catch
        {
            param = null;
        }
        if (param != null && !(param is TxRoboticTxObjectParam))
        {
            TxRobot.SetInstanceParameter(param); // move the param to instance
            TxRobot.RemoveParameter(sParamName);
        }
        return param;
    }
    //-----------------------------------------------
    private TxRoboticParam GetStudyParameter(string sParamName)
    {
        // Study level only, with no migration; lookup exceptions give null.
        TxRoboticParam param = null;
        try
        {
            return TxRobot.GetParameter(sParamName);
        }
        catch
        {
            param = null;
        }
        return param;
    }
    //-----------------------------------------------
    private void SetParameter(TxRoboticParam param)
    {
        // TxObject type parameters can not be set as instance parameters, they need to stay fixed through their lifecycle
        if (param is TxRoboticTxObjectParam)
        {
            // Any other type is written at instance level, and a failure there is swallowed
            // without any report.
            SetStudyParameter(param);
            return;
        }
        try
        {
            TxRobot.SetInstanceParameter(param);
        }
        catch
        {
        }
    }
    //-----------------------------------------------
    private void SetStudyParameter(TxRoboticParam param)
    {
        try
        {
            TxRobot.SetParameter(param);
        }
        catch
        {
        }
    }
    //-----------------------------------------------
    private void RemoveParameter(string sParamName)
    {
        // Removes the name at instance level when present, then at study level, so both lookup
        // paths afterwards report it missing.
        try
        {
            {
                if (TxRobot.GetInstanceParameter(sParamName) != null)
                {
                    TxRobot.RemoveInstanceParameter(sParamName);
                }
            }
        }
        catch
        {
        }
        RemoveStudyParameter(sParamName);
    }
    //-----------------------------------------------
    private void RemoveStudyParameter(string sParamName)
    {
        try
        {
            if (TxRobot.GetParameter(sParamName) != null)
            {
                TxRobot.RemoveParameter(sParamName);
            }
        }
        catch
        {
        }
    }
    //-----------------------------------------------
    private void ReadRrsXmlFile()
    {
        // The info object is created even when rrs.xml is missing from the OLP installation
        // directory; it is only initialised from the file when the file exists.
        m_rrsXmlInfo = new COlpUtilRrsXmlInfo(m_app, Controller.Name);
        string sRrsXmlFile = Path.Combine(m_txOlpUtilities.GetOLPInstallationDirectory(), "rrs.xml");
        if (File.Exists(sRrsXmlFile))
        {
            m_rrsXmlInfo.Init(sRrsXmlFile);
        }
    }
    //-----------------------------------------------
    private void BuildAvailableSignalsHashTable()
    {
        // The dictionaries are recreated empty before any signal is read, so an empty or null
        // signal list still leaves them non-null. If two signals share a key, the first one listed
        // is kept.
        m_inputSignals = new Dictionary<string, TxPlcToRobotSignal>();
        m_outputSignals = new Dictionary<string, TxPlcFromRobotSignal>();
        m_poseSignals = new Dictionary<string, TxPlcRobotPoseSensorSignal>();
        TxObjectList signals = GetResourceSignals();
        if (signals == null)
        {
            return;
        }
        foreach (ITxObject signalObj in signals)
        {
            string sSignalName = COlpUtilMisc.GetSignalPrivateName(signalObj);
            if (sSignalName != null && !IsControllerLanguageCaseSensitive)
            {
                sSignalName = sSignalName.ToLower();
            }
            TxPlcFromRobotSignal outputSignal = signalObj as TxPlcFromRobotSignal;
            TxPlcToRobotSignal inputSignal = signalObj as TxPlcToRobotSignal;
            TxPlcRobotPoseSensorSignal poseSignal = signalObj as TxPlcRobotPoseSensorSignal;
            if (outputSignal != null && !m_outputSignals.ContainsKey(sSignalName))
            {
                m_outputSignals.Add(sSignalName, outputSignal);
            }
            if (inputSignal != null && !m_inputSignals.ContainsKey(sSignalName))
            {
                m_inputSignals.Add(sSignalName, inputSignal);
            }
            if (poseSignal != null && !m_poseSignals.ContainsKey(sSignalName))
            {
                m_poseSignals.Add(sSignalName, poseSignal);
            }
        }
    }
    //-----------------------------------------------
    private void DeleteDirectoryRecursively(string targetDir)
    {
        // Attributes are reset to Normal so read-only entries can be removed. Files go first, then
        // subfolders depth-first, and the emptied folder last.
        File.SetAttributes(targetDir, FileAttributes.Normal);
        string[] files = Directory.GetFiles(targetDir);
        string[] dirs = Directory.GetDirectories(targetDir);
        foreach (string file in files)
        {
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
        }
        foreach (string dir in dirs)
        {
            DeleteDirectoryRecursively(dir);
        }
        Directory.Delete(targetDir, false);
    }
    //-----------------------------------------------
    private void ReloadDataDefinitions(TxRobot rob)
    {
        // An invalid or null robot unsubscribes this wrapper. In the OLP editor the cached RCS
        // provider is dropped so new parameters take effect. The screen's callback runs unless
        // this wrapper raised the event itself.
        if (rob == null || !rob.IsValid())
        {
            UnRegisterToDataDefinitionsReloadNotification();
            return;
        }
        if (App is COlpUtilOlpEditor)
        {
            ForceRCSValidityCheck();
        }
        if (m_dataDefinitionsReloadCallback != null && !m_bReloadDataDefinitionsDisabled)
        {
            m_dataDefinitionsReloadCallback();
        }
    }
    //-----------------------------------------------
    private COlpUtilMultiRobotSystem CalculateParentMultiRobotSystem()
    {
        // Starting at the robot's collection, each step moves to the parent's collection cast to
        // TxRobot until a TxRobot marked IsEquipment is reached; a parent that is not a TxRobot
        // ends the search with null. Fewer than two robots also gives null. The application may
        // replace the wrapper, but the result must remain a multi-robot system, and it inherits
        // the temporary RCS flag before Init.
        if (App == null)
        {
            return null;
        }
        COlpUtilRobotSystem robotSystem = null;
        ITxObjectCollection collection = TxRobot.Collection;
        while (collection != null && (!(collection is TxRobot) || !(collection as TxRobot).IsEquipment))
        {
            collection = (collection as ITxObject).Collection as TxRobot;
        }
        if (collection == null)
        {
            return null;
        }
        robotSystem = new COlpUtilMultiRobotSystem(collection as TxRobot, Robot, App);
        if ((robotSystem as COlpUtilMultiRobotSystem).RobotCount <= 1)
        {
            return null;
        }
        App.WrapRobotSystem(ref robotSystem);
        if (!(robotSystem is COlpUtilMultiRobotSystem))
        {
            throw new COlpUtilInternalErrorException(string.Format("COlpUtilRobot.CalculateParentMultiRobot: {0} is not a multi robot system", robotSystem.Name));
        }
        robotSystem.RCSTemporarilyTurnedOff = m_bRCSTemporarilyTurnedOff;
        robotSystem.Init();
        return robotSystem as COlpUtilMultiRobotSystem;
    }
    //-----------------------------------------------
    private TxFrame CreateRobotSystemFrame(string frameSuffix)
    {
        // The frame name is the suffix without its leading underscores, created in the physical
        // root and then registered with the robot. A registration failure is reported as an
        // internal error, but the frame is still returned.
        TxFrame frame = null;
        if (!frameSuffix.StartsWith("_"))
        {
            frameSuffix = "_" + frameSuffix;
        }
        TxFrameCreationData frmData = new TxFrameCreationData(frameSuffix.TrimStart(new char[] { '_' }));
        frame = TxApplication.ActiveDocument.PhysicalRoot.CreateFrame(frmData);
        try
        {
            TxRobot.AddSystemFrame(frame);
        }
        catch (Exception x)
        {
            m_app.ReportInternalError("COlpUtilRobotSystem.CreateSystemFrame : TxRobot.AddSystemFrame raised an exception : {0}", new object[] { x.Message });
        }
        return frame;
    }
    //-----------------------------------------------
    private TxFrame GetCreateRobotSystemFrame(string frameSuffix)
    {
        // Private lookup-or-create that skips subfolder placement, unlike GetCreateSystemFrame.
        TxFrame frame = GetSystemFrame(frameSuffix);
        if (frame == null)
        {
            frame = CreateRobotSystemFrame(frameSuffix);
        }
        return frame;
    }
    //-----------------------------------------------
    private TxMainFolder GetFramesMainFolder()
    {
        // Enumerable.First throws when the document has no Frames main folder.
        return TxApplication.ActiveDocument.MainFolders.First(x => x.FolderType == TxMainFolderType.Frames) as TxMainFolder;
    }
    //-----------------------------------------------
    private TxFolder GetFolderFromName(TxMainFolder mainFolder, string folderNameToCheck)
    {
        // Checks only direct child folders, comparing names case-insensitively; null when none
        // matches.
        TxObjectList folders = mainFolder.GetDirectDescendants(new TxTypeFilter(typeof(TxFolder)));
        if (folders != null && folders.Count > 0)
        {
            foreach (ITxObject folderObj in folders)
            {
                TxFolder folder = (TxFolder)folderObj;
                if (folder.Name.ToUpper() == folderNameToCheck.ToUpper())
                {
                    return folder;
                }
            }
        }
        return null;
    }
    //-----------------------------------------------
    private bool IsFolderUnderFramesMainFolder(TxMainFolder mainFoder, string folderNameToCheck)
    {
        // Same case-insensitive scan of direct child folders, answering only whether a match
        // exists.
        TxObjectList folders = mainFoder.GetDirectDescendants(new TxTypeFilter(typeof(TxFolder)));
        if (folders != null && folders.Count > 0)
        {
            foreach (ITxObject folderObj in folders)
            {
                if (((TxFolder)folderObj).Name.ToUpper() == folderNameToCheck.ToUpper())
                {
                    return true;
                }
            }
        }
        return false;
    }
    //-----------------------------------------------
    private TxFolder CreateFolder(TxFolder parentFolder, string sNewFolderName)
    {
        // The cast gives null when the parent does not return a TxFolder.
        TxFolderCreationData folderData = new TxFolderCreationData(sNewFolderName);
        return parentFolder.CreateFolder(folderData) as TxFolder;
    }
    //-----------------------------------------------
    private void OnInstanceParameterSet(object robot, TxRobot_InstanceParameterSetEventArgs args)
    {
        // Reload requests are ignored in the controller-services application; a controller version
        // change calls the virtual hook for every registered wrapper.
        if (args.ParamName == C_ATTR_FORCE_DATA_RELOAD && !(m_app is COlpUtilControllerServices))
        {
            ReloadDataDefinitions(robot as TxRobot);
        }
        if (args.ParamName == C_ATTR_CONTROLLER_VERSION)
        {
            OnControllerVersionChanged();
        }
    }

    /// <summary>
    /// Hook with no base behaviour.
    /// </summary>
    protected virtual void UpdateDataDefinitionsFromSystemFrames()
    { }

    //---------------------------------------------------
    protected internal string GetStringStudyParameter(string parameterName)
    {
        // Unlike GetStringParameter, this reads only the study parameter and never moves it to
        // instance level.
        string val = null;
        TxRoboticStringParam param = GetStudyParameter(parameterName) as TxRoboticStringParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetStringStudyParameter(string parameterName, string parameterVal)
    {
        // Null removes only the study parameter; an instance parameter with the same name is left
        // in place.
        if (parameterVal == null)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticStringParam param = new TxRoboticStringParam(parameterName, parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
    protected internal double GetDoubleStudyParameter(string parameterName)
    {
        // Returns the double sentinel when the study parameter is missing or of another type.
        double val = C_DOUBLE_INVALID_PARAM_VALUE;
        TxRoboticDoubleParam param = GetStudyParameter(parameterName) as TxRoboticDoubleParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetDoubleStudyParameter(string parameterName, double parameterVal)
    {
        if (parameterVal == C_DOUBLE_INVALID_PARAM_VALUE)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticDoubleParam param = new TxRoboticDoubleParam(parameterName, parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
    protected internal int GetIntStudyParameter(string parameterName)
    {
        // Returns the int sentinel when missing; GetBoolStudyParameter and the trace properties
        // depend on that value not being positive.
        int val = C_INT_INVALID_PARAM_VALUE;
        TxRoboticIntParam param = GetStudyParameter(parameterName) as TxRoboticIntParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetIntStudyParameter(string parameterName, int parameterVal)
    {
        // The sentinel removes the study parameter rather than storing it.
        if (parameterVal == C_INT_INVALID_PARAM_VALUE)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticIntParam param = new TxRoboticIntParam(parameterName, parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
    protected internal bool GetBoolStudyParameter(string parameterName)
    {
        // Any positive stored integer is true; a missing parameter yields the negative sentinel
        // and therefore false.
        return GetIntStudyParameter(parameterName) > 0;
    }
    //---------------------------------------------------
    protected internal void SetBoolStudyParameter(string parameterName, bool parameterVal)
    {
        // The boolean is stored as an integer produced by COlpUtilMisc.BoolToInt, which
        // GetBoolStudyParameter reads back with its greater-than-zero test.
        SetIntStudyParameter(parameterName, COlpUtilMisc.BoolToInt(parameterVal));
    }
    //---------------------------------------------------
    protected internal EnumOlpUtilBool GetEnumOlpUtilBoolStudyParameter(string parameterName)
    {
        // Tri-state read at study level; missing or non-int parameters give UNDEFINED.
        EnumOlpUtilBool val = EnumOlpUtilBool.UNDEFINED;
        TxRoboticIntParam param = GetStudyParameter(parameterName) as TxRoboticIntParam;
        if (param != null)
        {
            val = COlpUtilMisc.IntToEnumOlpUtilBool(param.Value);
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetEnumOlpUtilBoolStudyParameter(string parameterName, EnumOlpUtilBool parameterVal)
    {
        // UNDEFINED removes the study parameter so that the next read also gives UNDEFINED.
        if (parameterVal == EnumOlpUtilBool.UNDEFINED)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticIntParam param = new TxRoboticIntParam(parameterName, (int)parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
    protected internal ITxObject GetObjStudyParameter(string parameterName)
    {
        ITxObject val = null;
        TxRoboticTxObjectParam param = GetStudyParameter(parameterName) as TxRoboticTxObjectParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetObjStudyParameter(string parameterName, ITxObject parameterVal)
    {
        // Null removes the study parameter; object parameters are only ever kept at study level.
        if (parameterVal == null)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticTxObjectParam param = new TxRoboticTxObjectParam(parameterName, parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
    protected internal TxTransformation GetTransformationStudyParameter(string parameterName)
    {
        TxTransformation val = null;
        TxRoboticTransformationParam param = GetStudyParameter(parameterName) as TxRoboticTransformationParam;
        if (param != null)
        {
            val = param.Value;
        }
        return val;
    }
    //---------------------------------------------------
    protected internal void SetTransformationStudyParameter(string parameterName, TxTransformation parameterVal)
    {
        // Null removes the study transformation, and that also clears any vector stored under the
        // same name.
        if (parameterVal == null)
        {
            RemoveStudyParameter(parameterName);
            return;
        }
        TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, parameterVal);
        SetStudyParameter(param);
    }
    //---------------------------------------------------
}
}
