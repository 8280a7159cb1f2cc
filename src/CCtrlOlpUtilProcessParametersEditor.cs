/*
 * Builds the rows of a parameters panel for robotic locations, location lists, multi-robot sync
 * steps and robotic operations, and sends edits back through a COlpUtilRoboticParametersEditor.
 * Each DisplayParameters overload follows the same steps. It stores the teach pendant and clears
 * the panel. It wraps the edited object in a CEditedParamData with a column index, gives that data
 * to the robotic editor and calls Init on it. It then emits rows, through the base
 * DisplayParameters for locations and through DisplayOperationParameters for operations. The
 * Display* helpers take choice lists, ranges and the current text from the robotic editor, and a
 * null value gives a read-only empty row. Value-change callbacks copy CurrEditedData into the
 * robotic editor before OnComplexValueChanged, so each edit lands on the data of the current
 * column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Panel control that keeps one robotic editor alive across displays and re-points it at each
  /// column's data before reading or writing values.
  /// </summary>
  public class CCtrlOlpUtilProcessParametersEditor : CCtrlOlpUtilParametersEditor
  {
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The object whose rows are being built. Multi-column displays reset it for each column, so
    /// afterwards it holds the last participant.
    /// </summary>
    protected IOlpUtilMotionParametrizableObjectWithCommands m_currEditedObj;
    /// <summary>
    /// Set by Init through an 'as' cast, so it stays null when the editor passed in is not a
    /// COlpUtilTeachPendant. Each DisplayParameters overload replaces it with its own app argument.
    /// </summary>
    protected COlpUtilTeachPendant m_app = null;
    /// <summary>
    /// Created in Init. DisplayParameters, the value-change callbacks and most Display helpers
    /// dereference it without a check, so Init has to run before them.
    /// </summary>
    protected COlpUtilRoboticParametersEditor m_roboticParametersEditor = null;

    public CCtrlOlpUtilProcessParametersEditor()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Disposes the designer container only when called from Dispose(), not from a finalizer. The
    /// base dispose runs in both cases.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Yields null when the edited object is a location list, an operation or anything other than a
    /// single location.
    /// </summary>
    protected COlpUtilLocation CurrEditedObjectAsSingleLoc
    {
      get { return CurrEditedObj as COlpUtilLocation; }
    }

    private IOlpUtilMotionParametrizableObjectWithCommands CurrEditedObj
    {
      get { return m_currEditedObj; }
      set { m_currEditedObj = value; }
    }

    /// <summary>
    /// Builds a fresh robotic editor bound to the cast app. Calling it again drops the previous
    /// editor and any data it was pointing at.
    /// </summary>
    internal void Init(COlpUtilOperationEditor app)
    {
      m_app = app as COlpUtilTeachPendant;
      m_roboticParametersEditor = new COlpUtilRoboticParametersEditor( m_app );
    }

    // Use when need to refresh the panel after some param was clear
    public override void DisplayAfterClearParameters()
    {
      // Redraws the last edited object with the stored m_app. After a multi-column display
      // CurrEditedObj is the last participant, so this redraw covers that object alone.
      if( CurrEditedObj is COlpUtilLocation)
      {
        DisplayParameters( m_app, CurrEditedObj as COlpUtilLocation);
      }
      if( CurrEditedObj is COlpUtilOperation)
      {
        // The operation is narrowed through COlpUtilRoboticOperation and then cast to the
        // robot-system type that the operation overload expects.
        DisplayParameters( m_app, (COlpUtilRobotSystemRoboticOperation)( CurrEditedObj as COlpUtilRoboticOperation ) );
      }
    }

    #region Locations and Operations
    /// <summary>
    /// Shows one column per participant location, numbered from 1. For example, three participants
    /// fill columns 1, 2 and 3. Clear runs once before the loop, so the columns accumulate instead
    /// of replacing each other.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilMultiRobotSyncMotionStep motionStep )
    {
      m_app = app;
      Clear();

      for( int i = 0; i < motionStep.ParticipantLocations.Count; i++ )
      {
        COlpUtilLocation location = motionStep.ParticipantLocations[i] as COlpUtilLocation;
        SetColumnTitle( i + 1, location.Name );
        CurrEditedObj = location;
        // For each column, the edited object, the panel's data and the robotic editor are all
        // re-pointed before DisplayParameters, so the base reads the rows for this column's
        // location.
        m_roboticParametersEditor.CurrEditedData = new CEditedParamData( i + 1, location, app.RobotSystem );
        CurrEditedData = m_roboticParametersEditor.CurrEditedData;
        m_roboticParametersEditor.Init( location );
        DisplayParameters();
      }
    }

    /// <summary>
    /// Single location in column 1. CurrEditedData is assigned before the robotic editor takes it
    /// and is initialised, so the rows built by DisplayParameters read the new location.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilLocation loc)
    {
      m_app = app;
      CurrEditedObj = loc;
      Clear();
      CurrEditedData = new CEditedParamData( 1, loc, app.RobotSystem );
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.Init( loc );
      DisplayParameters();
    }

    /// <summary>
    /// Same sequence as the single-location overload, but the list itself becomes the edited
    /// object. As a result, OnStringParamEdit returns true while it is shown.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilLocationList locList)
    {
      m_app = app;
      CurrEditedObj = locList;
      Clear();
      CurrEditedData = new CEditedParamData( 1, locList, app.RobotSystem );
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.Init( locList ); // pass the LocationList
      DisplayParameters();
    }

    /// <summary>
    /// A multi-robot sync operation gets one column per referenced operation. Any other operation
    /// goes into column 1 using opData, which only that branch uses.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilRobotSystemRoboticOperation op)
    {
      m_app = app;
      Clear();
      CEditedParamData opData = new CEditedParamData( 1, op, app.RobotSystem);
      if( op is COlpUtilMultiRobotSyncRoboticOperation )
      {
        COlpUtilMultiRobotSyncRoboticOperation multiOP = op as COlpUtilMultiRobotSyncRoboticOperation;

        // Loop over inner operations
        for( int i = 0; i < multiOP.AllReferencedOperations.Count; i++ )
        {
          COlpUtilRoboticOperation innerOp = multiOP.AllReferencedOperations[i] as COlpUtilRoboticOperation;
          SetColumnTitle(i + 1, innerOp.Name);
          CurrEditedObj = innerOp;
          CurrEditedData = new CEditedParamData( i + 1, innerOp, app.RobotSystem);
          m_roboticParametersEditor.CurrEditedData = CurrEditedData;
          m_roboticParametersEditor.Init( innerOp );
          // DisplayOperationParameters is empty in this class, so the operation rows come only
          // from a subclass override.
          DisplayOperationParameters();
        }
      }
      else
      {
        CurrEditedObj = op;
        m_roboticParametersEditor.CurrEditedData = opData;
        CurrEditedData = opData;
        if( m_roboticParametersEditor != null )
        {
          m_roboticParametersEditor.Init( op );
        }
        DisplayOperationParameters();
      }
    }
    #endregion Locations and Operations

    #region Virtual methods - overriding base methods to use complex parameters editor

    /// <summary>
    /// Points the robotic editor at the data of the parameter's own column before the base starts
    /// editing. Without this, a multi-column panel would edit whichever column was displayed last.
    /// </summary>
    protected override void StartEditParam(COlpUtilEditedParameter  param)
    {
      m_roboticParametersEditor.CurrEditedData = param.Data; 
      base.StartEditParam( param );
    }

    /// <summary>
    /// Replaces the parameter's potential values with the current combo items for its name. A null
    /// item array leaves an empty collection rather than the old values. Nothing changes when no
    /// robotic editor exists.
    /// </summary>
    protected override void RebuildPotentialValue( ref COlpUtilEditedEnumParameter  param)
    {
      if( m_roboticParametersEditor != null )
      {
        string[] sComplexValues = m_roboticParametersEditor.GetComplexComboItems( param.Name );
        StringCollection sPotentialCol = new StringCollection();
        if( sComplexValues != null )
        {
          foreach( string sVal in sComplexValues )
          {
            sPotentialCol.Add( sVal );
          }
        }
        param.PotentialValues = sPotentialCol;
      }
    }

    #endregion Virtual methods - overriding base methods to use complex parameters editor

    #region Helper methods for displaying parameters in parameters panel

    /// <summary>
    /// Hook for subclasses to add operation rows by calling the Display helpers below. The base
    /// version adds nothing.
    /// </summary>
    virtual protected void DisplayOperationParameters()
    {
    }

    #region Motion params

    /// <summary>
    /// Choices are the descriptions of EnumOlpUtilBool. The selection is the robotic editor's text
    /// for the same parameter name.
    /// </summary>
    public void DisplayEnumOlpUtilBoolParam(string sParamName)
    {
      AddEnumParameter(sParamName, COlpUtilMisc.GetAllDescriptions(typeof(EnumOlpUtilBool)), new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged));
      string sVal = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      SetEnumValue(sParamName, sVal);
    }
    /// <summary>
    /// Null combo items mean the parameter has no choice list, so it is shown read-only and empty.
    /// Otherwise an enum row is added and its text is set with SetStringValue.
    /// </summary>
    public void DisplayStringParam(string sParamName)
    {
      StringCollection param = new StringCollection();
      string[] sComplexValues = m_roboticParametersEditor.GetComplexComboItems(sParamName);
      if (sComplexValues == null)
      {
        AddReadOnlyStringParameter(sParamName); // The parameter value will be an empty string
        SetStringValue(sParamName, "");
      }
      else
      {
        foreach (string sItem in sComplexValues)
        {
          param.Add(sItem);
        }
        AddEnumParameter(sParamName, param, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged));
        string sVal = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
        SetStringValue(sParamName, sVal);
      }
    }
    /// <summary>
    /// Adds a free-text row whose edit button calls OnStringParamEdit, so the robotic editor's
    /// complex edit produces the new value.
    /// </summary>
    protected void DisplayStringParamWithEdit(string sParamName)
    {
      StringCollection param = new StringCollection();
      string sVal = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      AddStringParameter(sParamName, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged),
                              new OlpUtilParametersEditorEditDelegate(OnStringParamEdit));
      SetStringValue(sParamName, sVal);
    }
    public void DisplayDoubleParam(string sParamName)
    {
      DisplayDoubleParam(sParamName, "");
    }
    /// <summary>
    /// The range comes from the robotic editor for this name, and the row is added before the value
    /// is checked. A non-null value is parsed with StringToDouble, and IsDefaultValue decides the
    /// third argument of SetDoubleValue.
    /// </summary>
    public void DisplayDoubleParam(string sParamName, string sParamUnit)
    {
      double lowerRange = m_roboticParametersEditor.GetComplexMinRange(sParamName);
      double upperRange = m_roboticParametersEditor.GetComplexMaxRange(sParamName);
      AddDoubleParameter(sParamName, sParamUnit, lowerRange, upperRange, new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
      string sParamVal = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (sParamVal == null )
      {
        AddReadOnlyStringParameter(sParamName); //The parameter value will be an empty string
        SetStringValue(sParamName, "");
      }
      else
      {
        //if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue(sParamVal);
        SetDoubleValue(sParamName, COlpUtilMisc.StringToDouble(sParamVal), isDefaultValue);
      }
    }
    // Integer
    public void DisplayIntParam(string sParamName)
    {
      DisplayIntParam(sParamName, "");
    }
    /// <summary>
    /// The double range is truncated toward zero for the integer row. For example, a minimum of
    /// -1.5 becomes -1 and a maximum of 2.9 becomes 2.
    /// </summary>
    public void DisplayIntParam(string sParamName, string sParamUnit)
    {
      double lowerRange = m_roboticParametersEditor.GetComplexMinRange(sParamName);
      double upperRange = m_roboticParametersEditor.GetComplexMaxRange(sParamName);
      AddIntParameter(sParamName, sParamUnit, (int) lowerRange , (int) upperRange ,
        new OlpUtilParametersEditorIntegerValueChangedDelegate (OnIntParamValueChanged));
      string sParamVal = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (sParamVal == null )
      {
        AddReadOnlyStringParameter(sParamName); //The parameter value will be an empty string
        SetStringValue(sParamName, "");
      }
      else
      {
        //if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue(sParamVal);
        SetIntValue(sParamName, COlpUtilMisc.StringToInt(sParamVal), isDefaultValue );
      }
    }
    #endregion Motion params

    #region Active Gun parameters
    /// <summary>
    /// Passes -99999, which the overload below takes to mean that no gun number is appended.
    /// </summary>
    public void DisplayActiveGun()
    {
      DisplayActiveGun( -99999 );
    }

    // Display active gun for multiple gun support
    public void DisplayActiveGun(int iActiveGunNumber)
    {
      string sActiveGunStr = "Active Gun";
      // With a number the row name becomes, for example, "Active Gun 2". The name has to match
      // what the robotic editor knows, because it is used for both the choices and the value.
      if( iActiveGunNumber != -99999 )
      {
        // Active gun number starts from 1
        sActiveGunStr = "Active Gun " + iActiveGunNumber.ToString();
      }
      
      DisplayStringParam( sActiveGunStr );
    }

    /// <summary>
    /// Uses the edited object's active servo gun with the unnumbered label. When there is no such
    /// gun, no row is added.
    /// </summary>
    protected void DisplayServoGunValue()
    {
      COlpUtilServoGun servoGun = CurrEditedObj.ActiveServoGun;
      if( servoGun == null )
      {
        return;
      }

      DisplayServoGunValue( servoGun, -99999 );
    }

    /// <summary>
    /// A missing main joint is reported through m_app and no row is added. Otherwise the row is
    /// named "Servo Value", or for example "Servo Value 3" when the gun number is 3.
    /// </summary>
    protected void DisplayServoGunValue(COlpUtilServoGun servoGun, int iGunNumber)
    {
      if( servoGun == null )
      {
        return;
      }

      if( servoGun.MainJoint == null)
      {
        m_app.ReportInternalError( "Failed to retrieve main joint from servo gun {0}",
          new object[] { servoGun.Name } );
        return;
      }

      string sArrayName;

      // Create array name
      if( iGunNumber == -99999 )
      {
        // There is just one servo gun. Consider the behavior prior to supporting multiple guns
        sArrayName = "Servo Value";
      }
      else // multiple servo guns
      {
        sArrayName = string.Format( "Servo Value {0}", iGunNumber );
      }

      // Units are millimetres unless the main joint is revolute, in which case they are degrees.
      // The row's range is the gun's lower and upper soft limits.
      string sUnitStr = "mm";
      // Unit is different of joint type is revolute
      if( servoGun.MainJoint.Type == TxJoint.TxJointType.Revolute )
      {
        sUnitStr = "deg";
      }

      string sVal = m_roboticParametersEditor.GetComplexRepresentation(sArrayName);
      AddDoubleParameter(sArrayName, sUnitStr, servoGun.LowerSoftLimit, servoGun.UpperSoftLimit, 2, new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
      if (sVal == null)
      {
        AddReadOnlyStringParameter( sArrayName ); //The parameter value will be an empty string
        SetStringValue( sArrayName, "" );
      }
      else
      {
        //if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue( sVal );
        SetDoubleValue( sArrayName, COlpUtilMisc.StringToDouble( sVal ), isDefaultValue );
      }
    }

    protected void DisplayServoGunDepartureValue()
    {
      DisplayServoGunDepartureValue(new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
    }

    /// <summary>
    /// Looks up the gun by a 1-based number, so iGunNumber 1 reads element 0 of ServoGunsConnected.
    /// With numberOfGuns equal to 1 the label carries no number. Unlike the other servo helpers,
    /// this one adds the double row only when a value exists.
    /// </summary>
    protected void DisplayServoGunDepartureValue(int numberOfGuns, int iGunNumber)
    {
      COlpUtilServoGun servoGun = m_app.RobotSystem.Robot.ServoGunsConnected[iGunNumber-1];

      string sUnitStr = "mm";
      // Unit is different of joint type is revolute
      if( servoGun.MainJoint.Type == TxJoint.TxJointType.Revolute )
      {
        sUnitStr = "deg";
      }

      string sArrayName;
      if (numberOfGuns == 1)
        sArrayName = "Servo Departure Value";
      else
      {
        sArrayName = string.Format("Servo Departure Value {0}", iGunNumber);
      }

      string sVal = null;
      if( m_roboticParametersEditor != null )
      {
        sVal = m_roboticParametersEditor.GetComplexRepresentation( sArrayName );
      }
      if( sVal == null)
      {
        AddReadOnlyStringParameter( sArrayName ); //The parameter value will be an empty string
        SetStringValue( sArrayName, "" );
      }
      else
      {
        AddDoubleParameter( sArrayName, sUnitStr, 
          servoGun.LowerSoftLimit, servoGun.UpperSoftLimit, 2, 
          new OlpUtilParametersEditorDoubleValueChangedDelegate( OnDoubleParamValueChanged ) );
        //if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue( sVal );
        SetDoubleValue( sArrayName, COlpUtilMisc.StringToDouble( sVal ), isDefaultValue );
      }
    }

    /// <summary>
    /// Applies only when the active gun is a pneumatic servo gun. Any other gun, or no gun, adds no
    /// row.
    /// </summary>
    protected void DisplayGunPosition()
    {
      COlpUtilPneumaticServoGun currPneumaticServoGun = CurrEditedObj.ActiveGun as COlpUtilPneumaticServoGun;
      if( currPneumaticServoGun == null )
      {
        return;
      }
      if( currPneumaticServoGun.MainJoint == null)
      {
        m_app.ReportInternalError( "Failed to retrieve main joint from pneumatic servo gun {0}",
          new object[] { currPneumaticServoGun.Name } );
        return;
      }
      string sArrayName = "Gun Position";
      string sUnitStr = "mm";
      // Unit is different of joint type is revolute
      if( currPneumaticServoGun.MainJoint.Type == TxJoint.TxJointType.Revolute )
      {
        sUnitStr = "deg";
      }

      string sVal = m_roboticParametersEditor.GetComplexRepresentation(sArrayName);
      AddDoubleParameter(sArrayName, sUnitStr, currPneumaticServoGun.LowerSoftLimit, currPneumaticServoGun.UpperSoftLimit, 2, new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
      if (sVal == null)
      {
        AddReadOnlyStringParameter( sArrayName ); //The parameter value will be an empty string
        SetStringValue( sArrayName, "" );
      }
      else
      {
        // if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue( sVal );
        SetDoubleValue( sArrayName, COlpUtilMisc.StringToDouble( sVal ), isDefaultValue );
      }
    }
    #endregion Active Gun parameters

    #region Operation parameters

    /// <summary>
    /// Without a robotic editor the range falls back to 0 to 9999.9 and the value comes straight
    /// from the edited object. There, a cool down time equal to -999999.270471 is treated as having
    /// no value.
    /// </summary>
    protected void DisplayCoolDownTime()
    {
      string sArrayName = "Cool Down Time";

      double lowerRange;
      double upperRange;

      if( m_roboticParametersEditor == null )
      {
        lowerRange = 0d;
        upperRange = 9999.9;
      }
      else
      {
        lowerRange = m_roboticParametersEditor.GetComplexMinRange( sArrayName );
        upperRange = m_roboticParametersEditor.GetComplexMaxRange( sArrayName );
      }

      string sVal;
      
      if( m_roboticParametersEditor == null )
      {
        if( CurrEditedObj.SwCoolDownTime == -999999.270471 )
        {
          sVal = null;
        }
        else
        {
          sVal = COlpUtilMisc.DoubleToString( CurrEditedObj.SwCoolDownTime );
        }
      }
      else
      {
        sVal = m_roboticParametersEditor.GetComplexRepresentation(sArrayName);
      }

      // A missing value gives a read-only empty row. Otherwise a double row in seconds is added
      // and filled, with the default flag from IsDefaultValue.
      if( sVal == null )
      {
        AddReadOnlyStringParameter(sArrayName); //The parameter value will be an empty string
        SetStringValue(sArrayName, "");
      }
      else
      {
        AddDoubleParameter(sArrayName, "s", lowerRange,
          upperRange, new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue(sVal);
        SetDoubleValue(sArrayName, COlpUtilMisc.StringToDouble(sVal), isDefaultValue );
      }
    }

    /// <summary>
    /// Same scheme as DisplayCoolDownTime, but it reads SwWeldTime and uses the "Weld Time" row
    /// name.
    /// </summary>
    protected void DisplayWeldTime()
    {
      string sArrayName = "Weld Time";

      double lowerRange;
      double upperRange;

      if( m_roboticParametersEditor == null )
      {
        lowerRange = 0d;
        upperRange = 9999.9;
      }
      else
      {
        lowerRange = m_roboticParametersEditor.GetComplexMinRange( sArrayName );
        upperRange = m_roboticParametersEditor.GetComplexMaxRange( sArrayName );
      }

      string sVal;
      
      if( m_roboticParametersEditor == null )
      {
        if( CurrEditedObj.SwWeldTime == -999999.270471 )
        {
          sVal = null;
        }
        else
        {
          sVal = COlpUtilMisc.DoubleToString( CurrEditedObj.SwWeldTime );
        }
      }
      else
      {
        sVal = m_roboticParametersEditor.GetComplexRepresentation(sArrayName);
      }

      if (sVal == null)
      {
        AddReadOnlyStringParameter(sArrayName); //The parameter value will be an empty string
        SetStringValue(sArrayName, "");
      }
      else
      {
        AddDoubleParameter(sArrayName, "s", lowerRange,
          upperRange, new OlpUtilParametersEditorDoubleValueChangedDelegate(OnDoubleParamValueChanged));
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue(sVal);
        SetDoubleValue(sArrayName, COlpUtilMisc.StringToDouble(sVal), isDefaultValue );
      }
    }

    /// <summary>
    /// Without a robotic editor the choices are fixed to "Wait" and "No Wait", and SwGunWait equal
    /// to TRUE selects "Wait" while any other value selects "No Wait". With an editor, null items
    /// give a read-only empty row and return before the enum row is added.
    /// </summary>
    protected virtual void DisplayGunWait()
    {
      string param = "Gun Wait";
      StringCollection sValsColl = new StringCollection();
      if( m_roboticParametersEditor == null )
      {
        sValsColl.Add( "Wait" );
        sValsColl.Add( "No Wait" );
      }
      else
      {
        string[] sComplexValues = m_roboticParametersEditor.GetComplexComboItems(param);
        if( sComplexValues == null )
        {
          AddReadOnlyStringParameter(param); //The parameter value will be an empty string
          SetStringValue(param, "");
          return;
        }
        foreach ( string sVal in sComplexValues )
        {
          sValsColl.Add( sVal );
        }
      }

      AddEnumParameter(param, sValsColl, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged));
      
      string sSwGunWait;
      if( m_roboticParametersEditor == null )
      {
        sSwGunWait = CurrEditedObj.SwGunWait == EnumOlpUtilBool.TRUE ? "Wait" : "No Wait";
      }
      else
      {
        sSwGunWait = m_roboticParametersEditor.GetComplexRepresentation( param );
      }
      SetEnumValue(param, sSwGunWait);
    }

    /// <summary>
    /// Without a robotic editor the four fixed choices are mapped from SwGunState. Any other state
    /// leaves sGunStat null, and null is what SetEnumValue receives.
    /// </summary>
    protected virtual void DisplayGunState()
    {
      string param = "Gun State";
      StringCollection sValsColl = new StringCollection();
      if( m_roboticParametersEditor == null )
      {
        sValsColl.Add( "Open" );
        sValsColl.Add( "SemiOpen" );
        sValsColl.Add( "Close" );
        sValsColl.Add( "No Change" );
      }
      else
      {
        string[] sComplexValues = m_roboticParametersEditor.GetComplexComboItems(param);
        if( sComplexValues == null )
        {
          AddReadOnlyStringParameter(param); //The parameter value will be an empty string
          SetStringValue(param, "");
          return;
        }
        foreach ( string sVal in sComplexValues )
        {
          sValsColl.Add( sVal );
        }
      }

      AddEnumParameter(param, sValsColl, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged));

      string sGunStat = null;
      if( m_roboticParametersEditor == null )
      {
        switch( CurrEditedObj.SwGunState )
        {
        case EnumOlpUtilSwGunState.OPEN:
          sGunStat = "Open";
          break;
        case EnumOlpUtilSwGunState.SEMI_OPEN:
          sGunStat = "SemiOpen";
          break;
        case EnumOlpUtilSwGunState.CLOSE:
          sGunStat = "Close";
          break;
        case EnumOlpUtilSwGunState.NO_CHANGE:
          sGunStat = "No Change";
          break;
        default:
          break;
        }
      }
      else
      {
        sGunStat = m_roboticParametersEditor.GetComplexRepresentation( param );
      }

      SetEnumValue(param, sGunStat);
    }

    /// <summary>
    /// The row is always read-only. Without a robotic editor its text is the description of the
    /// edited object's Process value.
    /// </summary>
    protected void DisplayProcess()
    {
      string param = "Process";
      AddReadOnlyStringParameter(param);
      string process;
      if( m_roboticParametersEditor == null )
      {
        process = COlpUtilMisc.GetDescription(CurrEditedObj.Process);
      }
      else
      {
        process = m_roboticParametersEditor.GetComplexRepresentation( param );
      }
      SetStringValue(param, process);
    }

    /// <summary>
    /// The representation is read before the null check, so the read-only fallback still shows the
    /// current text instead of an empty one.
    /// </summary>
    protected void DisplayCustomizedProcessType()
    {
      string param = "Process Type";

      // The Process Type contains both customized and process type
      string []sComplexValues = m_roboticParametersEditor.GetComplexComboItems( param );
      string sComplexRepresentation = m_roboticParametersEditor.GetComplexRepresentation( param );

      if( sComplexValues == null )
      {
        AddReadOnlyStringParameter( param );
        SetStringValue( param, sComplexRepresentation );
        return;
      }

      StringCollection allTypes = new StringCollection();
      allTypes.AddRange( sComplexValues );

      AddEnumParameter( param, allTypes, new OlpUtilParametersEditorStringValueChangedDelegate( OnStringParamValueChanged ) );

      // Set the Value
      SetEnumValue( param, sComplexRepresentation );
    }

    /// <summary>
    /// Editable text row whose edit button goes through OnStringParamEdit, like
    /// DisplayStringParamWithEdit.
    /// </summary>
    protected void DisplayCustomizedMotionParams()
    {
      string param = "Customized Motion";
      string sVal = m_roboticParametersEditor.GetComplexRepresentation(param);
      AddStringParameter(param, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged),
                              new OlpUtilParametersEditorEditDelegate(OnStringParamEdit));
      SetStringValue(param, sVal);
    }

    /// <summary>
    /// The row name is "Trigger " plus the number, for example "Trigger 2". The shown value comes
    /// from trigger.ToString(), not from the robotic editor, in both the read-only and the enum
    /// case.
    /// </summary>
    protected void DisplayTrigger(int iTriggerNumber, COlpUtilRoboticTrigger trigger)
    {
      string paramName = "Trigger " + (iTriggerNumber);
      string[] sComplexValues = m_roboticParametersEditor.GetComplexComboItems(paramName);

      string sTrigger = trigger.ToString();
      if( sComplexValues == null )
      {
        AddReadOnlyStringParameter( paramName );
        SetStringValue( paramName, sTrigger );
        return;
      }
      StringCollection allTriggers = new StringCollection();
      allTriggers.AddRange(sComplexValues);
      AddEnumParameter(paramName, allTriggers, new OlpUtilParametersEditorStringValueChangedDelegate(OnStringParamValueChanged));
      SetEnumValue(paramName, sTrigger);
    }

    #endregion Operation parameters

    #endregion Helper methods for displaying parameters in parameters panel

    #region Set command values

    /// <summary>
    /// Used by the parameterless DisplayServoGunDepartureValue with OnDoubleParamValueChanged. It
    /// works on the active servo gun and uses the unnumbered "Servo Departure Value" label.
    /// </summary>
    private void DisplayServoGunDepartureValue( OlpUtilParametersEditorDoubleValueChangedDelegate onServoGunDepartureValueChangedDelegate )
    {
      COlpUtilServoGun servoGun = CurrEditedObj.ActiveServoGun;
      if( servoGun == null )
      {
        return;
      }

      string sArrayName = "Servo Departure Value";
      string sUnitStr = "mm";

      // Unit is different of joint type is revolute
      if( servoGun.MainJoint.Type == TxJoint.TxJointType.Revolute )
      {
        sUnitStr = "deg";
      }

      string sVal = m_roboticParametersEditor.GetComplexRepresentation(sArrayName);
      AddDoubleParameter(sArrayName, sUnitStr, servoGun.LowerSoftLimit, servoGun.UpperSoftLimit, 2, onServoGunDepartureValueChangedDelegate);
      if (sVal == null)
      {
        AddReadOnlyStringParameter(sArrayName); //The parameter value will be an empty string
        SetStringValue(sArrayName, "");
      }
      else
      {
        //if this is default frame object then the property shold be marked to be readonly.
        bool isDefaultValue = COlpUtilMisc.IsDefaultValue(sVal);
        SetDoubleValue(sArrayName, COlpUtilMisc.StringToDouble(sVal), isDefaultValue );
      }
    }
    #endregion Set command values

    #region Change Location Or Operation Methodes
    /// <summary>
    /// A cleared frame (null) is sent as an empty id. Otherwise the object's Id becomes the value
    /// passed to the robotic editor.
    /// </summary>
    protected void OnFrameParamValueChanged( string param, ITxObject oNewValue )
    {
      string sReferenceFrameId;
      if( oNewValue == null )
      {
        sReferenceFrameId = string.Empty;
      }
      else
      {
        sReferenceFrameId = oNewValue.Id;
      }

      m_roboticParametersEditor.CurrEditedData = CurrEditedData;// frame passed as current argument
      m_roboticParametersEditor.OnComplexValueChanged( param, sReferenceFrameId );
    }

    /// <summary>
    /// The new double is turned back into text with DoubleToString, because the robotic editor
    /// takes every value as a string.
    /// </summary>
    protected void OnDoubleParamValueChanged(string param, double val )
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;// frame passed as current argument
      m_roboticParametersEditor.OnComplexValueChanged( param , COlpUtilMisc.DoubleToString( val ) );
    }

    protected void OnIntParamValueChanged(string param, int val )
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;// frame passed as current argument
      m_roboticParametersEditor.OnComplexValueChanged( param , val.ToString() );
    }

    protected void OnStringParamValueChanged(string param, string val)
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;// frame passed as current argument
      m_roboticParametersEditor.OnComplexValueChanged( param , val );
    }

    /// <summary>
    /// newVal always comes from the robotic editor's EditComplex. The return value is true only
    /// while the edited object is a location list.
    /// </summary>
    protected bool OnStringParamEdit(string param, out string newVal)
    {
      newVal = m_roboticParametersEditor.EditComplex(param);
      if( CurrEditedObj is COlpUtilLocationList )
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    #endregion Change Location Or Operation Methodes

    /// <summary>
    /// Applies the control's resources under "$this" between SuspendLayout and ResumeLayout(false),
    /// so no layout pass happens during setup.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilProcessParametersEditor));
      this.SuspendLayout();
      this.Name = "CCtrlOlpUtilProcessParametersEditor";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
    }

  }
}
