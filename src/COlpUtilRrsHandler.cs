/*
 * Pushes robot tool and object frames, debug mode, point accuracy, interpolation and related
 * settings into the RRS engine services of the simulator object given at construction, and reads
 * back robot configurations for locations. The many public SetTCPF overloads all pass a
 * transformation in world coordinates to one private SetTCPF. That method, like SetObjectFrame,
 * writes the frame as a RAM-only cell frame and then, unless selection was disabled, selects it as
 * a work frame. The handler remembers the last selected tool id and object id, so selecting one
 * side reuses the other. Most engine calls catch failures, report them through the simulator and
 * return false instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using EMPAPPCLIENTMANAGERLib;



using Tecnomatix.Engineering; 
using Tecnomatix.Engineering.Olp;


namespace TxEuOlpUtil 
{
#region External Function Class


  ///  <summary>
  ///  Handle RRS functions .
  ///  </summary>
  public class COlpUtilRrsHandler
  {

    /// <summary>
    /// Tool cell-frame id used when a caller passes null as rrsToolId.
    /// </summary>
    private const string            C_RRS_DEFAULT_TOOL_ID               = "TOOL";
    /// <summary>
    /// Object cell-frame id used when a caller passes null as rrsObjectId.
    /// </summary>
    private const string            C_RRS_DEFAULT_OBJECT_ID             = "OBJECT";


    /// <summary>
    /// Suffix of the debug file name built in SetRrsDebugMode, which has the form
    /// rcs.&lt;controller&gt;.&lt;robot&gt;.dbg.
    /// </summary>
    private const string            C_STR_RRS_DEBUG_FILE_EXTENSION      = ".dbg";
    
    /// <summary>
    /// Source of every engine service, the robot system, the command executor and the error and
    /// warning reporting used here.
    /// </summary>
    private COlpUtilRrsSim                m_rrsSim;

    /// <summary>
    /// The tool and object ids of the last work-frame selection that did not throw. Both start as
    /// null, so the first one-sided selection passes null for the other id.
    /// </summary>
    protected string                      m_currSelectWorkFrameToolId;
    protected string                      m_currSelectWorkFrameObjectId;
    /// <summary>
    /// When false, SetObjectFrame and SetTCPF still write the cell frame but skip the work-frame
    /// selection call.
    /// </summary>
    private   bool                        m_bIsSelectWorkFramesRrsServiceEnabled      = true;


    //-------------------------------------------------------------------------

    public COlpUtilRrsHandler( COlpUtilRrsSim rrsSim )
    {
      m_rrsSim                      = rrsSim;
    }

    //-----------------------------------------------------------------

    #region Public Core Functions SetRrsDebugMode, SetObjectFrame, SetTCPF, SelectWorkFrames
    //-----------------------------------------------------------------
    


    public bool SetRrsDebugMode( TxRRSDebugOption debugMode )
    {
      // Builds the file name. For example, controller "A-1" and robot "r1*" give "rcs.A1.r1.dbg":
      // hyphens are removed and trailing asterisks trimmed.
      string controllerName             = m_rrsSim.RobotSystem.Controller.Name.Replace( "-", "" );
      string robotName                  = m_rrsSim.RobotSystem.Name.TrimEnd( '*' );
      string debugFileName              = "rcs." + controllerName + "." + robotName + C_STR_RRS_DEBUG_FILE_EXTENSION;


      //                              avoid error in drctrl_server.dbg 
      //                                 "can't open file xxx.dbg"
      string[] debugFiledirectoryList   = new string[] {@"C:\temp", @"C:\tmp", @"D:\temp", @"D:\tmp"};
      string debugFileFolderPath        = null;
      // Takes the first folder in the fixed list that exists, so the debug module gets a path it
      // can open.
      foreach( string s in debugFiledirectoryList )
      {
        if (System.IO.Directory.Exists(s))
        {
          debugFileFolderPath           = s;
          break;
        }
      }
      // If none of the listed folders exists, the user's temp path is used, so debugFileFolderPath
      // is never null past this point.
      if (debugFileFolderPath == null)  debugFileFolderPath = System.IO.Path.GetTempPath();
      debugFileName                     = System.IO.Path.Combine( debugFileFolderPath, debugFileName );
      //                              avoid error in drctrl_server.dbg end


      if (System.IO.File.Exists(debugFileName))
      {
        // Removes the previous debug file. A failed delete is ignored so that it does not stop the
        // debug mode from being switched on.
        try 
        { 
          m_rrsSim.RobotSystem.DeleteFile( debugFileName ); 
        } 
        catch { }
      }

      try 
      { 
        // Passes the full path built above together with the requested option, including Off.
        m_rrsSim.RrsEngineServices.DebugRCSModule( debugMode, debugFileName ); 
      } 
      catch( Exception ex ) 
      {
        // "Failed in activating debug mode  \r\n{0}"
        if (debugMode != TxRRSDebugOption.Off)
        {
          // Only a failure to switch debug on is reported as a warning. A failure while switching
          // it off stays silent, but both cases return false.
          string   exMsg                  = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
          m_rrsSim.ReportWarning( "RRS_DEBUG_MODE_FAILED", exMsg );
        }
        return false;
      }
      return true;
    }

    //-----------------------------------------------------------------
    
    //-----------------------------------------------------------------
    public void SetObjectFrame( TxFrame objectFrame, 
                                TxTransformation rcsWorldFrameAbsoluteLocation )
    {
      // A null id makes the three-argument overload fall back to the default object id.
      SetObjectFrame( objectFrame, rcsWorldFrameAbsoluteLocation, null );
    }

    //-----------------------------------------------------------------
    public void SetObjectFrame( TxFrame objectFrame, 
                                TxTransformation rcsWorldFrameAbsoluteLocation,
                                string  rrsObjectId )
    {
      if( rrsObjectId == null )
        rrsObjectId = C_RRS_DEFAULT_OBJECT_ID;

      // The engine's RCS reference frame is set to the object frame before the cell frame is
      // written.
      m_rrsSim.RrsEngineServices.SetReferenceFrameForRCS(objectFrame);

      // Without an RCS world frame the absolute location is sent unchanged. With one, the location
      // is made relative to that frame, so the robot controller sees it in its own world
      // coordinates.
      TxTransformation roboptionsObjectLocInW = objectFrame.AbsoluteLocation;
      if( rcsWorldFrameAbsoluteLocation != null )
      {
        roboptionsObjectLocInW = COlpUtilMath.GetRelativeTransformation( rcsWorldFrameAbsoluteLocation, roboptionsObjectLocInW );
      }
      // Stored only in RAM and only for the session. Afterwards the object id is selected as the
      // work frame, paired with the remembered tool id, unless selection is disabled.
      m_rrsSim.RrsEngineServices.ModifyCellFrame( TxRRSStorageType.TxRRSStorageTempInRamOnly, 
                                               rrsObjectId, 
                                               roboptionsObjectLocInW );

      //  TECNOMATIX_ENG_TECNOMATIX_ENG.1599288:    pack service calls with selection.
      if (m_bIsSelectWorkFramesRrsServiceEnabled)       SelectObjectWorkFrame( rrsObjectId );
    }

    //-----------------------------------------------------------------
    #region Set TCP here
    //-----------------------------------------------------------------
    public void SetTCPF( COlpUtilRobotSystem robot, TxFrame tcpf )
    {
      // Each overload resolves to a world transformation and calls the private SetTCPF. Overloads
      // without a robot use the simulator's robot system, overloads without an id use the default
      // tool id, and only the bool overloads can postpone the robot update.
      SetTCPF( robot, tcpf.AbsoluteLocation, null, false );
    }

    public void SetTCPF( TxFrame tcpf )
    {
      SetTCPF( m_rrsSim.RobotSystem, tcpf );
    }

    public void SetTCPF( COlpUtilRobotSystem robot, TxFrame tcpf, string rrsToolId )
    {
      SetTCPF( robot, tcpf.AbsoluteLocation, rrsToolId, false );
    }

    public void SetTCPF( TxFrame tcpf, string rrsToolId )
    {
      SetTCPF( m_rrsSim.RobotSystem, tcpf, rrsToolId );
    }

    //-----------------------------------------------------------------
    public void SetTCPF( COlpUtilRobotSystem robot, COlpUtilWorkToolOrFrame tcpf )
    {
      SetTCPF( robot, tcpf, false );
    }

    public void SetTCPF( COlpUtilRobotSystem robot, COlpUtilWorkToolOrFrame tcpf, bool bPostponeSetRobotTcpfToLocationReached )
    {
      SetTCPF( robot, tcpf.AbsoluteLocation, null, bPostponeSetRobotTcpfToLocationReached );
    }

    public void SetTCPF( COlpUtilWorkToolOrFrame tcpf )
    {
      SetTCPF( tcpf, false );
    }

    public void SetTCPF( COlpUtilWorkToolOrFrame tcpf, bool bPostponeSetRobotTcpfToLocationReached )
    {
      SetTCPF( m_rrsSim.RobotSystem, tcpf, bPostponeSetRobotTcpfToLocationReached );
    }

    //-----------------------------------------------------------------
    public void SetTCPF( COlpUtilRobotSystem robot, COlpUtilWorkToolOrFrame tcpf, TxTransformation offset )
    {
      // The offset is multiplied on the right of the frame's absolute location before it is sent.
      SetTCPF( robot, tcpf.AbsoluteLocation * offset, null, false );
    }

    public void SetTCPF( COlpUtilWorkToolOrFrame tcpf, TxTransformation offset )
    {
      SetTCPF( m_rrsSim.RobotSystem, tcpf, offset );
    }

    public void SetTCPF( COlpUtilRobotSystem robot, COlpUtilWorkToolOrFrame tcpf, string rrsToolId )
    {
      SetTCPF( robot, tcpf.AbsoluteLocation, rrsToolId, false );
    }

    public void SetTCPF( COlpUtilWorkToolOrFrame tcpf, string rrsToolId )
    {
      SetTCPF( m_rrsSim.RobotSystem, tcpf, rrsToolId );
    }
    #endregion

    //-----------------------------------------------------------------
  
    public void SelectWorkFrames( string toolId, string objectId )
    {
      try
      {
        // Sets both ids in one engine call. On failure the error is reported, the remembered ids
        // stay unchanged and no exception reaches the caller.
        m_rrsSim.RrsEngineServices.SelectWorkFrame( toolId, objectId );
      }
      // RRS_DUPLICATE_WORKFRAME. Message: Creation of object work frame failed. Object id "RRS_TARGET_OBJECT" exists.
      catch( Exception ex )
      {
        string exMsg = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
        m_rrsSim.ReportError( "Select Work Frame {0}, {1} failed: {2}", toolId, objectId, exMsg );
        return;
      };

      m_currSelectWorkFrameToolId = toolId;
      m_currSelectWorkFrameObjectId = objectId;
    }

    //-----------------------------------------------------------------

    public void SelectToolWorkFrame( string toolId )
    {
      // Unlike SelectWorkFrames this has no catch. An engine exception goes to the caller, and the
      // remembered tool id is updated only when the call returns normally.
      m_rrsSim.RrsEngineServices.SelectWorkFrame( toolId, m_currSelectWorkFrameObjectId );

      m_currSelectWorkFrameToolId = toolId;
    }

    //-----------------------------------------------------------------

    public void SelectObjectWorkFrame( string objectId )
    {
      // Same pattern as SelectToolWorkFrame: keeps the remembered tool id and replaces only the
      // object id, after the call succeeds.
      m_rrsSim.RrsEngineServices.SelectWorkFrame( m_currSelectWorkFrameToolId, objectId );

      m_currSelectWorkFrameObjectId = objectId;
    }
    #endregion

    //-----------------------------------------------------------------
    #region Add Configuration
    public TxRRSRobotConfiguration GetRobotConfiguration( COlpUtilLocation loc, bool useTuneInverse )
    {
      string conf;

      // A configuration stored on the location is used when auto teach is off, or for every PTP
      // motion even with auto teach on.
      if( !m_rrsSim.AutoTeach  ||
           loc.RrsMotionType      == TxRRSMotionType.TxRRSMotionTypePTP )
      {
        TxRobotConfigurationData confData = loc.ConfigurationData;
        if( confData != null )
        {
          conf = loc.Robot.ConfigDataToConfigString( loc, confData, null );
          // A null or empty configuration string counts as missing and falls through to the
          // inverse-kinematics path.
          if( conf != null && conf != "" )
            return( new TxRRSRobotConfigurationString( conf ) );
        }
      }

      if (useTuneInverse)
      {
        TxJumpToLocationStatus jumpToLocStatus;
        // Solves a pose for the location with the default jump-to-location data. The status output
        // is not examined; only a null pose stops this branch.
        TxPoseData  commandPose  = loc.Robot.GetRobotPose(loc, null, m_rrsSim.JumpToLocEngine.CreateDefaultJumpToLocationData(), out jumpToLocStatus);
        if( commandPose != null )
        {
          TxRobotConfigurationData confData = loc.Robot.GetPoseConfiguration( commandPose );
          if( confData != null )
          {
            conf = loc.Robot.ConfigDataToConfigString( loc, confData, commandPose );
            if( conf != null && conf != "" )
              return( new TxRRSRobotConfigurationString( conf ) );
          }
        }

      }

      // Returned when neither the stored data nor the computed pose gives a non-empty
      // configuration string, and always when useTuneInverse is false and the first branch did not
      // return.
      return( null );

    }
  
    //-----------------------------------------------------------------

    #endregion

    //-----------------------------------------------------------------
    #region Select Work Frames Service

    public void DisableSelectWorkFramesRrsService()
    {
      // Affects later SetObjectFrame and SetTCPF calls until EnableSelectWorkFramesRrsService sets
      // it back. Cell frames are still written meanwhile.
      m_bIsSelectWorkFramesRrsServiceEnabled = false;
    }

    public void EnableSelectWorkFramesRrsService()
    {
      m_bIsSelectWorkFramesRrsServiceEnabled = true;
    }

    #endregion

    //-----------------------------------------------------------------
    #region Peripheral Functions
  
    //-----------------------------------------------------------------
    public void SelectTracking( BitVector32 conveyorFlags)
    {
      // Passes the flags straight through, without catching failures.
      m_rrsSim.RrsEngineServices.SelectTracking( conveyorFlags );
    }

   
    //-----------------------------------------------------------------

    public bool SelectTrajectoryMode( bool bOnOff )
    {
      // The flag is sent to the engine as the text of an integer under the key
      // SelectTrajectoryMode. Any failure just returns false without a report.
      int mode = COlpUtilMisc.BoolToInt( bOnOff );
      // "SelectPointAccuracy {0}"
      m_rrsSim.ReportDebugNote( "SelectPointAccuracy {0}", mode );
      try 
      { 
        m_rrsSim.RrsEngineServices.ModifyRCSData( TxRRSStorageType.TxRRSStorageTempInRamOnly, 
                                               "SelectTrajectoryMode", mode.ToString() ); 
      } 
      catch
      {
        return false;
      }
      return true;
    }

    //-----------------------------------------------------------------

    public bool SelectPointAccuracy( int iAccuracyType )
    {
      // "SelectPointAccuracy {0}"
      m_rrsSim.ReportDebugNote( "SelectPointAccuracy {0}", iAccuracyType );
      // Like the methods that follow, this logs a debug note, calls the engine, and on failure
      // reports an error with the engine's message and returns false.
      try 
      { 
        m_rrsSim.RrsEngineServices.SelectPointAccuracy( iAccuracyType ); 
      } 
      catch( Exception ex ) 
      {
        string exMsg = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
        // "SelectPointAccuracy of '{0}' failed: \r\n{1}"
        m_rrsSim.ReportError( "RRS_SELECT_POINT_ACCURACY_FAILED", iAccuracyType, exMsg );
        return false;
      }

      return true;
    }

    //-----------------------------------------------------------------

    public bool SetPointAccuracyParameter( int iAccuracyType, double dAccuracyVal )
    {
      // The formatted text is used only in reports. The engine receives the original double.
      string accuracyValStr =  COlpUtilMisc.DoubleToString( dAccuracyVal );

      // "SetPointAccuracyParameter {0}={1}"
      m_rrsSim.ReportDebugNote( "SetPointAccuracyParameter {0} {1}", iAccuracyType, accuracyValStr );
      try 
      { 
        m_rrsSim.RrsEngineServices.SetPointAccuracyParameter( iAccuracyType, dAccuracyVal ); 
      } 
      catch( Exception ex ) 
      {
        string exMsg = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
        // "SetPointAccuracyParameter of '{0}={1}' failed: \r\n{2}"
        m_rrsSim.ReportError( "RRS_SET_POINT_ACCURACY_PARAMETER_FAILED", iAccuracyType, accuracyValStr, exMsg );
        return false;
      }

      return true;
    }

    //-----------------------------------------------------------------

    public bool SelectDominantInterpolation( TxRRSDominantInterpolationType dominantInterpolationType, 
                                             int iDominantInterpolationParam )
    {
      m_rrsSim.ReportDebugNote( "SelectDominantInterpolation {0}, {1}", dominantInterpolationType, iDominantInterpolationParam );
      try 
      { 
        m_rrsSim.RrsEngineServices.SelectDominantInterpolation( dominantInterpolationType, iDominantInterpolationParam ); 
      } 
      catch( Exception ex ) 
      {
        string exMsg = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
        // "SelectDominantInterpolation of '{0}, {1}%' failed: \r\n{2}"
        m_rrsSim.ReportError( "RRS_SELECT_DOMINANT_INTERPOLATION_FAILED", dominantInterpolationType, iDominantInterpolationParam, exMsg );
        return false;
      }

      return true;
    }

    //-----------------------------------------------------------------

    public bool SelectFlyByCriteria( int iFlyByCriteria )
    {
      // "SelectFlybyCriteria {0}"
      m_rrsSim.ReportDebugNote( "SelectFlybyCriteria {0}", iFlyByCriteria );
      try 
      { 
        m_rrsSim.RrsEngineServices.SelectFlybyCriteria( iFlyByCriteria ); 
      } 
      catch( Exception ex ) 
      {
        string exMsg = m_rrsSim.RobotSystem.GetRrsExceptionMessage( ex );
        // "SelectFlybyCriteria of '{0}' failed: \r\n{1}"
        m_rrsSim.ReportError( "RRS_SELECT_FLYBY_CRITERIA_FAILED", iFlyByCriteria, exMsg );
        return false;
      }

      return true;
    }
    
    //-----------------------------------------------------------------

    public bool UseSpeedInSetConveyorPositionService( bool bOnOff )
    {
      m_rrsSim.ReportDebugNote( "UseSpeedInSetConveyorPositionService {0}", bOnOff );
      try 
      { 
        // Every failure is swallowed and shown to the caller only as false, with no error report.
        m_rrsSim.RrsEngineServices.UseSpeedInSetConveyorPositionService( bOnOff ); 
      } 
      catch // IGNORE ALL
      {
        return false;
      }
      return true;
    }

    #endregion

    #region Internal functions
    #region Methods

    internal int[] SetRobotInitialPosition( COlpUtilRobot robot )
    {
      // Filled by the engine through the out parameter. It is returned unchanged, so it may be
      // null.
      int [] errorAxis = null;
      TxRobotExternalAxisData[] externalAxisData = robot.ExternalAxesDataAtSimulationInit;

      // Starts the engine from the robot's current pose and from the external axis values captured
      // at simulation start.
      m_rrsSim.RrsEngineServices.SetInitialPosition( 
            robot.CurrentPose, 
            externalAxisData,
            out errorAxis );

      return errorAxis;
    }

    //-----------------------------------------------------------------

    private void SetTCPF( COlpUtilRobotSystem robot, TxTransformation tcpfInW, string rrsToolId, 
                          bool bPostponeSetRobotTcpfToPreviousLocationReached )
    {
      // The TCP is expressed relative to the robot's tool frame, in its world location. This
      // relative value is what goes to the cell frame and the postponed command, while the
      // immediate branch uses the world value.
      TxTransformation roboptionsToolLocInW = COlpUtilMath.GetRelativeTransformation( robot.Toolframe.AbsoluteLocation, tcpfInW ); 
      if( rrsToolId == null )
        rrsToolId = C_RRS_DEFAULT_TOOL_ID;

      // If postponed, the command executor is given the previous simulated location and applies
      // the new TCP there. Otherwise the engine's simulated TCP and the robot's TCPF are moved at
      // once.
      if( bPostponeSetRobotTcpfToPreviousLocationReached )
      {
        m_rrsSim.CommandExecutor.SimulateSetTcpf( m_rrsSim.PreviousSimulatedLocation, roboptionsToolLocInW );
      }
      else
      {
        ((TxRobotSimulationEngineServicesProvider)m_rrsSim.RrsEngineServices).SetSimulatedRobotTcpf( tcpfInW );
        robot.TCPF.AbsoluteLocation = tcpfInW;
      }

      // The RAM-only cell frame is written in both branches. The tool id is then selected as the
      // work frame, paired with the remembered object id, unless selection is disabled.
      m_rrsSim.RrsEngineServices.ModifyCellFrame( TxRRSStorageType.TxRRSStorageTempInRamOnly, 
                                               rrsToolId, 
                                               roboptionsToolLocInW );

      //  TECNOMATIX_ENG_TECNOMATIX_ENG.1599288:    pack service calls with selection.
      if (m_bIsSelectWorkFramesRrsServiceEnabled)       SelectToolWorkFrame( rrsToolId );      
    }

    #endregion
    #endregion
  }
	
	#endregion
};
