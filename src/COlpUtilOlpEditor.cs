using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EMPTYPELIBRARYLib;

using Sg = Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Base implementation of an application that may show the Olp Commands Editor.
  /// </summary>
  public abstract class COlpUtilOlpEditor : COlpUtilOperationEditor
  {
    /// <summary>
    /// constructor.
    /// </summary>
    /// <param name="simulationEngine">application's type of simulation engine.</param>
    public COlpUtilOlpEditor(EnumOlpUtilSimulationEngine simulationEngine)
    {
      m_simulationEngine = simulationEngine;
      m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this);
      
      Sg.TxApplication.ActiveDocument.
              Unloading += new Tecnomatix.Engineering.
                  TxDocument_UnloadingEventHandler(OnActiveDocumentUnloading);
    }

        protected abstract string LicenseKey
        {
            get;
        }


    /// <summary>
    /// Gets the controller's name of the m_robotSystem member.
    /// </summary>
    protected string ControllerName
    {
      get
      {
        return m_robotSystem.Controller.Name;
      }
    }

    /// <summary>
    /// always returns false because there is no Olp Util Browser.
    /// </summary>
    public override bool JumpToLocChecked
    {
      get { return false; }
    }

    /// <summary>
    /// gets the current operation to be viewed.
    /// </summary>
    public override COlpUtilRobotSystemRoboticOperation CurrOperation
    {
      get { return m_path; }
    }

    /// <summary>
    /// gets the app's type of simulation engine.
    /// </summary>
    public override EnumOlpUtilSimulationEngine SimulationEngine
    {
      get { return m_simulationEngine; }
    }

    /// <summary>
    /// prepare a message from the message's format and arguments.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    /// <returns>message's string.</returns>
    private string BuildMessage(string messageFormat, params Object[] args)
    {
      try
      {
        return String.Format(GetString(messageFormat), args);
      } catch
      {
        return GetString(messageFormat);
      }
    }

    /// <summary>
    /// inits the m_path member.
    /// </summary>
    /// <param name="op">selected TxOperation, TxOrderedCompoundOperation, TxRoboticLocationOperation, TxObjectList<TxOperation> value.</param>
    /// <returns>true - if succeeded, false - o.w.</returns>
    private bool InitPath(Object op)
    {
      //now we start work with operations
      if (op is Sg.ITxRoboticLocationOperation)
      {
        Sg.ITxOrderedCompoundOperation path = (op as Sg.ITxRoboticLocationOperation).Collection as Sg.ITxOrderedCompoundOperation;
        if ((m_path == null) || (m_path.TxOperation != path)) //not same path
          m_path = COlpUtilOperation.WrapOperation(path, this) as COlpUtilRoboticOperation;
      }
      else if (op is Sg.ITxOrderedCompoundOperation)
      {
        Sg.ITxOrderedCompoundOperation path = op as Sg.ITxOrderedCompoundOperation;
        if (path != null)
          m_path = COlpUtilOperation.WrapOperation(path, this) as COlpUtilRoboticOperation;
      }
      else if (op is Sg.TxObjectList<Sg.ITxOperation>)
      {
        Sg.ITxOrderedCompoundOperation path = ((op as Sg.TxObjectList<Sg.ITxOperation>)[0].Collection as Sg.ITxOrderedCompoundOperation);
        if ((m_path == null) || (m_path.TxOperation != path)) //not same path
          m_path = COlpUtilOperation.WrapOperation(path, this) as COlpUtilRoboticOperation;
      }

      //handle errors
      if (m_path == null)
      {
        return false;
      }

      if (m_bExtractRobotFromOperation == false) //check the license only - there is no robot extraction
        return (!m_bLicenseCheckFailed);

      if (m_path.TxOperation == m_lastOp) return !m_bLicenseCheckFailed; //same operation
      m_lastOp = m_path.TxOperation;
      Sg.TxRobot robot = COlpUtilMisc.GetTxRobotFromSimulationRoot(m_path.TxOperation);
      return Init(robot);
    }

    /// <summary>
    /// OnRobotExternalAxisAdded callback.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="args">event arguments.</param>
    private void OnRobotExternalAxisAdded(object sender, Sg.TxRobot_ExternalAxisAddedEventArgs args)
    {
      //a recipe may have its own robot or shared robot
      //the cached robot was updated internally, but not refreshed
      if (sender == RobotSystem.TxRobot)
        RobotSystem.Robot.RefreshExternalAxesInfo();
      else if (m_dicCachedWrappedRobots.ContainsKey((sender as Sg.ITxRobot)))
        m_dicCachedWrappedRobots[sender as Sg.ITxRobot].RefreshExternalAxesInfo();
    }

    /// <summary>
    /// OnRobotExternalAxisRemoved callback.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="args">event arguments.</param>
    private void OnRobotExternalAxisRemoved(object sender, Sg.TxRobot_ExternalAxisRemovedEventArgs args)
    {
      //a recipe may have its own robot or shared robot
      //the cached robot was updated internally, but not refreshed
      if (sender == RobotSystem.TxRobot)
        RobotSystem.Robot.RefreshExternalAxesInfo();
      else if (m_dicCachedWrappedRobots.ContainsKey((sender as Sg.ITxRobot)))
        m_dicCachedWrappedRobots[sender as Sg.ITxRobot].RefreshExternalAxesInfo();
    }

    /// <summary>
    /// OnRobotToolMounted callback.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="args">event arguments.</param>
    private void OnRobotToolMounted(object sender, Sg.TxRobot_ComponentMountedEventArgs args)
    {
      //a recipe may have its own robot or shared robot
      //the cached robot was updated internally, but not refreshed
      if (sender == RobotSystem.TxRobot)
        RobotSystem.Robot.RefreshMountedToolsInfo();
      else if (m_dicCachedWrappedRobots.ContainsKey((sender as Sg.ITxRobot)))
        m_dicCachedWrappedRobots[sender as Sg.ITxRobot].RefreshMountedToolsInfo();
    }

    /// <summary>
    /// OnRobotToolUnmounted callback.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="args">event arguments.</param>
    private void OnRobotToolUnmounted(object sender, Sg.TxRobot_ComponentUnmountedEventArgs args)
    {
      //a recipe may have its own robot or shared robot
      //the cached robot was updated internally, but not refreshed
      if (sender == RobotSystem.TxRobot)
        RobotSystem.Robot.RefreshMountedToolsInfo();
      else if (m_dicCachedWrappedRobots.ContainsKey((sender as Sg.ITxRobot)))
        m_dicCachedWrappedRobots[sender as Sg.ITxRobot].RefreshMountedToolsInfo();
    }

    /// <summary>
    /// OnActiveLocChanged callback.
    /// </summary>
    /// <param name="ouLoc">new active OuLocation object.</param>
    /// <returns>true - if succeeded, false - o.w.</returns>
    protected bool OnActiveLocChanged(COlpUtilLocation ouLoc)
    {
      SetBusyCursor();

      //This function is called with a new active location (in case there is active location, or in case 
      //there is no active location. Hence, first reset the title, before attempting to add info to it).

      //Reset the title
      m_olpCommandsEditorForm.ResetText();

      if (ouLoc != null)
      {
        if (ouLoc.IsValid() == true)
        {
          // set title
          m_olpCommandsEditorForm.Text = ControllerName + " - " + ouLoc.Name;

          if (m_olpCommandsEditorForm.OperationBrowserControl.JumpToLocChecked)
            m_jumpToLocEngine.Jump(ouLoc);
          m_olpCommandsEditorForm.CommandsEditorControl.ResetCommandMenus();
          m_olpCommandsEditorForm.CommandsEditorControl.DisplayCommands(ouLoc);
        }
      }
      else
      {
        if (m_olpCommandsEditorForm.OperationBrowserControl.CurrPath != null)
        {
          // set title
          m_olpCommandsEditorForm.Text = ControllerName + " - " + m_olpCommandsEditorForm.OperationBrowserControl.CurrPath.Name;

          m_olpCommandsEditorForm.CommandsEditorControl.ResetCommandMenus();
          m_olpCommandsEditorForm.CommandsEditorControl.DisplayCommands(m_olpCommandsEditorForm.OperationBrowserControl.CurrPath);
        }
        else
        {
          m_olpCommandsEditorForm.CommandsEditorControl.ClearCommands();
        }
      }

      RestoreCursor();
      return (true);
    }

    /// <summary>
    /// OnJumpToLocCheckChanged callback.
    /// </summary>
    /// <param name="isChecked">jump to location checkbox is checked.</param>
    /// <returns>true - if succeeded, false - o.w.</returns>
    protected bool OnJumpToLocCheckChanged(bool isChecked)
    {
      if ((isChecked) && (m_olpCommandsEditorForm.OperationBrowserControl.CurrLoc != null))
        m_jumpToLocEngine.Jump(m_olpCommandsEditorForm.OperationBrowserControl.CurrLoc);
      return (true);
    }

    /// <summary>
    /// shows an error message box.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void ReportError(string messageFormat, params Object[] args)
    {
      MessageBox.Show(BuildMessage(messageFormat, args), this.GetString("ERROR_TITLE"),
        MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    /// <summary>
    /// shows an internal error message box.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void ReportInternalError(string messageFormat, params Object[] args)
    {
      string formattedString = String.Format(messageFormat, args);
      MessageBox.Show(this.GetString("INTERNAL_ERROR") + formattedString, this.GetString("ERROR_TITLE"),
        MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    /// <summary>
    /// shows a warning message box.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void ReportWarning(string messageFormat, params Object[] args)
    {
      MessageBox.Show(BuildMessage(messageFormat, args), this.GetString("WARNING_TITLE"),
        MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// shows a note message box.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void ReportNote(string messageFormat, params Object[] args)
    {
      MessageBox.Show(BuildMessage(messageFormat, args), this.GetString("NOTE_TITLE"),
        MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// shows a note message box in case m_reportDebug is true.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void ReportDebugNote(string messageFormat, params Object[] args)
    {
      if (m_reportDebug == false)
        return;

      MessageBox.Show("[DBG] " + String.Format(messageFormat, args),
        this.GetString("NOTE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }


    /// <summary>
    /// show a status bar message.
    /// </summary>
    /// <param name="messageFormat">message's format.</param>
    /// <param name="args">message's format arguments.</param>
    public override void DisplayMessage(string messageFormat, params Object[] args)
    {
      Sg.TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
    }

    /// <summary>
    /// clear the status bar message.
    /// </summary>
    public override void ClearMessage()
    {
      Sg.TxApplication.StatusBarMessage = "";
    }

    /// <summary>
    /// Sets the application's cursor to be a wait cursor.
    /// </summary>
    public override void SetBusyCursor()
    {
      if (m_olpCommandsEditorForm == null)
        return;

      m_olpCommandsEditorForm.SetBusyCursor();
      Cursor.Current = Cursors.WaitCursor;
    }

    /// <summary>
    /// Restores the application's cursor from a wait cursor to the origin cursor.
    /// </summary>
    /// <returns>the restored cursor.</returns>
    public override Cursor RestoreCursor()
    {
      if (m_olpCommandsEditorForm == null)
        return null;

      Cursor retCursor = m_olpCommandsEditorForm.RestoreCursor();
      Cursor.Current = retCursor;

      return retCursor;
    }

    /// <summary>
    /// gets an array of the application's Fly By parameters names.
    /// </summary>
    /// <returns>array of strings representing the application's Fly By parameters names.</returns>
    public virtual string[] GetFlybyParametersNames()
    {
      string[] names = new string[0];
      return names;
    }

    /// <summary>
    /// gets an array of the application's Fly By parameters values.
    /// </summary>
    /// <returns>array of strings representing the application's Fly By parameters values.</returns>
    public virtual string[] GetFullArrivalFlyByParametersValues()
    {
      string[] values = new string[0];
      return values;
    }

    /// <summary>
    /// gets the current Olp Commands Editor.
    /// </summary>
    /// <returns>m_olpCommandsEditorForm member.</returns>
    public CUiOlpUtilOlpEditor GetOlpCommandsEditorForm()
    {
      //for OLP Commands - bring it to life
      COlpUtilMotionParametersEditor.SetCurrentOlpCommandsEditor(m_olpCommandsEditorForm);
      return m_olpCommandsEditorForm;
    }

    /// <summary>
    /// checks the input motion object and the data structure representing the motion Object. If we jump to a new location, the data structure is NULL.
    /// </summary>
    /// <param name="obj">motion object.</param>
    /// <param name="motionObj">data structure representing the motion Object.</param>
    /// <returns>the matching data structure, or null if a new one should be created.</returns>
    internal IOlpUtilMotionParametrizableObjectWithCommands CheckMotionObj(Object obj, IOlpUtilParametrizableObjectWithCommands motionObj)
    {
      //we have two options:
      //option 1: motionObj is data structure and we should not create a new one
      //option 2: motionObj is null and we should create a new one
      if (obj is Sg.ITxRoboticLocationOperation)
      {
        COlpUtilLocation ouLoc = motionObj as COlpUtilLocation;
        if ((ouLoc != null) && (ouLoc.TxLocation == (obj as Sg.ITxRoboticLocationOperation)))
          return ouLoc;
        else
          return null;
      }
      else if (obj is Sg.ITxOrderedCompoundOperation)
      {
        //compound operation - path
        COlpUtilRoboticOperation path = motionObj as COlpUtilRoboticOperation;
        if ((path != null) && (path.TxOperation == (obj as Sg.ITxOrderedCompoundOperation)))
          return path;
        else
          return null;
      }
      else if (obj is Sg.TxObjectList<Sg.ITxOperation>)
      {
        //don't know object type - Get Parameters
        Sg.TxObjectList<Sg.ITxOperation> activeOperations = (obj as Sg.TxObjectList<Sg.ITxOperation>);

        //case - not locations
        COlpUtilLocationList activeLocations = motionObj as COlpUtilLocationList;
        if ((activeLocations == null) || (activeLocations.Count != activeOperations.Count))
          return null;

        for (int i = 0; i < activeLocations.Count; i++)
        {
          if (activeLocations[i].TxLocation != activeOperations[i])
            return null;
        }
        return activeLocations;
      }
      return null;
    }
    
    /// <summary>
    /// Edits the current location/path complex's property.
    /// </summary>
    /// <param name="columnHeader">the property's name.</param>
    /// <returns>the property's string value.</returns>
    internal string EditComplex(string columnHeader)
    {
      return m_roboticParametersEditor.EditComplex(columnHeader);
    }

    /// <summary>
    /// checks if the current location/path complex's property could return its string representation.
    /// </summary>
    /// <param name="columnHeader">the property's name.</param>
    /// <param name="eLayerRepresentation">property's layer representation.</param>
    /// <returns>true if the current location/path has valid complex. false - o.w.</returns>
    internal bool HasComplexRepresentation(string columnHeader, 
      global::Tecnomatix.Engineering.Olp.TxOlpCommandLayerRepresentation eLayerRepresentation)
    {
      if (m_bLicenseCheckFailed)
        return false;

      m_roboticParametersEditor.LayerRepresentation = eLayerRepresentation;
      return m_roboticParametersEditor.HasComplexRepresentation(columnHeader);
    }

    /// <summary>
    /// gets the current location/path property's items.
    /// </summary>
    /// <param name="columnHeader">property's name.</param>
    /// <param name="eLayerRepresentation">property's layer representation.</param>
    /// <returns>list of numerator property's items.</returns>
    internal string[] GetComplexComboItems(string columnHeader,
      global::Tecnomatix.Engineering.Olp.TxOlpCommandLayerRepresentation eLayerRepresentation)
    {
      if (m_bLicenseCheckFailed)
        return null;

      m_roboticParametersEditor.LayerRepresentation = eLayerRepresentation;
      return m_roboticParametersEditor.GetComplexComboItems(columnHeader);
    }

    /// <summary>
    /// gets the current location/path property's minimal range.
    /// </summary>
    /// <param name="columnHeader">numerator property's name.</param>
    /// <returns>double represents the property's minimal range.</returns>
    internal double GetComplexMinRange(string columnHeader)
    {
      if (m_bLicenseCheckFailed)
        return 0;

      return m_roboticParametersEditor.GetComplexMinRange(columnHeader);
    }

    /// <summary>
    /// gets the current location/path property's maximal range.
    /// </summary>
    /// <param name="columnHeader">property's name.</param>
    /// <returns>double represents the property's maximal range.</returns>
    internal double GetComplexMaxRange(string columnHeader)
    {
      if (m_bLicenseCheckFailed)
        return 0;

      return m_roboticParametersEditor.GetComplexMaxRange(columnHeader);
    }

    /// <summary>
    /// gets the current location/path complex's property string representation.
    /// </summary>
    /// <param name="columnHeader">property's name.</param>
    /// <param name="eLayerRepresentation">property's layer representation.</param>
    /// <returns>current location/path complex's property string representation.</returns>
    internal string GetComplexRepresentation(string columnHeader,
      global::Tecnomatix.Engineering.Olp.TxOlpCommandLayerRepresentation eLayerRepresentation)
    {
      if (m_bLicenseCheckFailed)
        return "             ";

      m_roboticParametersEditor.LayerRepresentation = eLayerRepresentation;
      return m_roboticParametersEditor.GetComplexRepresentation(columnHeader);
    }

    /// <summary>
    /// checks there is a minimal range for the current location/path complex's property.
    /// </summary>
    /// <param name="columnHeader">the property's name.</param>
    /// <returns>true - if there is a minimal value, false - o.w.</returns>
    internal bool HasComplexMinRange(string columnHeader)
    {
      if (m_bLicenseCheckFailed)
        return false;

      return m_roboticParametersEditor.HasComplexMinRange(columnHeader);
    }

    /// <summary>
    /// checks there is a maximal range for the current location/path complex's property.
    /// </summary>
    /// <param name="columnHeader">the property's name.</param>
    /// <returns>true - if there is a maximal value, false - o.w.</returns>
    internal bool HasComplexMaxRange(string columnHeader)
    {
      if (m_bLicenseCheckFailed)
        return false;

      return m_roboticParametersEditor.HasComplexMaxRange(columnHeader);
    }

    /// <summary>
    /// notifies the change of the current location/path complex's property value.
    /// </summary>
    /// <param name="columnHeader">property's name.</param>
    /// <param name="sNewValue">property's new value.</param>
    internal void OnComplexValueChanged(string columnHeader, string sNewValue)
    {
      if (m_bLicenseCheckFailed)
        return;

      m_roboticParametersEditor.OnComplexValueChanged(columnHeader, sNewValue);
    }

    /// <summary>
    /// notifies the change of the current location/path property's value.
    /// </summary>
    /// <param name="attrName">property's name.</param>
    internal void OnValueChanged(string attrName)
    {
      if (m_bLicenseCheckFailed)
        return;

      m_roboticParametersEditor.OnValueChanged(attrName);
    }

    /// <summary>
    /// notify the change of a robot system.
    /// </summary>
    /// <param name="txOldRobot">robot system's old robot.</param>
    internal void NotifyRobotAssignmentChange(Sg.ITxRobot txOldRobot)
    {
      if (m_bLicenseCheckFailed)
        return;

      //Get the motion obj
      IOlpUtilMotionParametrizableObjectWithCommands motionObj = m_roboticParametersEditor.MotionObj;

      COlpUtilRobot oldRobot = null;

      //prepare the old robot object
      if (txOldRobot != null)
        oldRobot = new COlpUtilRobot(txOldRobot as Sg.TxRobot, this);

      List<COlpUtilRobot> lstAllRobotsInCell = COlpUtilMisc.GetAllRobotsInCell(this);

      //Init oldRobot, in case the simulation root changed (resulting robot is null)
      if (oldRobot == null)
        oldRobot = GetRobotFromSystemFrameParameters(motionObj, lstAllRobotsInCell);

      //Handle the motion object first...
      RobotSystem.Robot.UpdateMotionObjUponRobotAssignmentChange(motionObj, oldRobot);

      //if the motion object is an operation - update it's locations as well
      if (motionObj is COlpUtilRoboticOperation)
      {
        foreach (COlpUtilLocation location in (motionObj as COlpUtilRoboticOperation).LocationList)
        {
          if (oldRobot == null)
            oldRobot = GetRobotFromSystemFrameParameters(location, lstAllRobotsInCell);

          RobotSystem.Robot.UpdateMotionObjUponRobotAssignmentChange(location, oldRobot);
        }
      }
    }

    /// <summary>
    /// starts caching mode to the Robotic Parameters Editor.
    /// </summary>
    internal void StartCacheMode()
    {
      m_roboticParametersEditor.StartCacheMode();
      m_bCacheMode = true;
    }

    /// <summary>
    /// ends caching mode to the Robotic Parameters Editor.
    /// </summary>
    internal void EndCacheMode()
    {
      m_roboticParametersEditor.EndCacheMode();

      // uncache the operations in the controller wrapper class
      COlpUtilOperation.ResetCachedOperations();

      m_bCacheMode = false;
    }

    /// <summary>
    /// inits the members of the class.
    /// </summary>
    /// <param name="robot">selected robot.</param>
    /// <returns>true - if succeeded, false - o.w.</returns>
    internal bool Init(Sg.TxRobot robot)
    {
      if (m_bLicenseChecked == false)
      {
        m_bLicenseChecked = true; //do this process only once
        string key = LicenseKey;
        if (COlpUtilMisc.CheckOutControllerLicense(ref key, RobotExpertLicenseKeyPrefix) == false)
        {
          ReportError("CHECK_LICENSE_FAILED", key);
          m_bLicenseCheckFailed = true;
          return false;
        }
      }
      else if (m_bLicenseCheckFailed)
        return false;

      if (robot == null) //no robot for the operation: fail, and again on the next call for it
      {
        m_lastOp = null;
        return false;
      }
      
      if ((m_robotSystem == null) || ((m_robotSystem.Robot != null) && !m_robotSystem.Equals(robot)))
      {
        //if we have a robot system that isn't valid anymore - invalidate
        if ((m_robotSystem != null) && (m_robotSystem.Robot != null))
          m_robotSystem.IsValid();

        //handle cache
        if ((m_dicCachedWrappedRobots.ContainsKey(robot)) && (m_dicCachedWrappedRobots[robot].IsValid()))
          m_robotSystem = m_dicCachedWrappedRobots[robot];
        else
        {
          m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
          WrapRobotSystem(ref m_robotSystem);
          m_robotSystem.Init();
          //register ExternalAxisAdded and ExternalAxisRemoved
          if ((m_robotSystem != null) && (m_robotSystem.Robot != null) && (m_robotSystem.IsValid()))
          {
            m_robotSystem.Robot.TxRobot.ExternalAxisAdded += new Sg.TxRobot_ExternalAxisAddedEventHandler(OnRobotExternalAxisAdded);
            m_robotSystem.Robot.TxRobot.ExternalAxisRemoved += new Sg.TxRobot_ExternalAxisRemovedEventHandler(OnRobotExternalAxisRemoved);
            m_robotSystem.Robot.TxRobot.ComponentMounted += new Sg.TxRobot_ComponentMountedEventHandler(OnRobotToolMounted);
            m_robotSystem.Robot.TxRobot.ComponentUnmounted += new Sg.TxRobot_ComponentUnmountedEventHandler(OnRobotToolUnmounted);
            m_dicCachedWrappedRobots[m_robotSystem.Robot.TxRobot] = m_robotSystem.Robot;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// tell to not extract the robot from the op and to validate the handling requirements.
    /// </summary>
    internal void DisableRobotExtractionFromOperation()
    {
      m_bExtractRobotFromOperation = false;
    }

    /// <summary>
    /// inits the Olp Command Editor.
    /// </summary>
    /// <param name="op">selected robotic operation.</param>
    /// <returns>true - in case the Olp Commands Editor was initialized, false - o.w.</returns>
    internal bool InitCommandsEditorForm(Sg.ITxRoboticOperation op)
    {
      IOlpUtilMotionParametrizableObjectWithCommands ouCtrlOp = InitRoboticParametersEditor(op, null);
      if (ouCtrlOp == null)
        return false;

      Sg.TxObjectList txOps = new Sg.TxObjectList();
      txOps.Add(op);
      m_olpCommandsEditorForm.OperationBrowserControl.InitOperations(txOps, OnActiveLocChanged, OnJumpToLocCheckChanged);
      return OnActiveLocChanged(ouCtrlOp as COlpUtilLocation);
    }

    /// <summary>
    /// inits the robotic parameters editor.
    /// </summary>
    /// <param name="op">selected robotic operation.</param>
    /// <param name="controllerOp">parametrizable object with commands wrapper.</param>
    /// <returns>IOlpUtilMotionParametrizableObjectWithCommands interface, represents the parametrizable object.</returns>
    internal IOlpUtilMotionParametrizableObjectWithCommands InitRoboticParametersEditor(Object op,
      IOlpUtilParametrizableObjectWithCommands controllerOp)
    {
      //reset path
      m_path = null;

      //we have two options: a Path or Path List
      //option 1: Path - its Either Location or Path - so two options...
      //init the operation:
      if (InitPath(op) == false)
        return null;

      //option 1
      if (op is Sg.ITxRoboticLocationOperation)
      {
        COlpUtilLocation ouLoc;
        if (controllerOp == null)
          ouLoc = new COlpUtilLocation((op as Sg.ITxRoboticLocationOperation), this, null);
        else
          ouLoc = controllerOp as COlpUtilLocation;
        m_roboticParametersEditor.Init(ouLoc);
        return ouLoc;

      }
      
      //option 2
      if (op is Sg.TxObjectList<Sg.ITxOperation>)
      {
        COlpUtilLocationList ouLocList;
        if (controllerOp == null)
        {
          Sg.TxObjectList txObjList = new Sg.TxObjectList();
          foreach (Sg.ITxObject txObj in (op as Sg.TxObjectList<Sg.ITxOperation>))
            txObjList.Add(txObj);

          ouLocList = new COlpUtilLocationList(txObjList, this);
        }
        else
          ouLocList = controllerOp as COlpUtilLocationList;
        m_roboticParametersEditor.Init(ouLocList);
        return ouLocList;
      }

      m_roboticParametersEditor.Init(m_path);
      return m_path;
    }

    /// <summary>
    /// returns whether the app is in cache mode.
    /// </summary>
    internal bool CacheMode
    {
      get { return m_bCacheMode; }
    }

        /// <summary>
        /// gets the RoboticParametersEditor object.
        /// </summary>
        internal COlpUtilRoboticParametersEditor RoboticParametersEditor
        {
            get
            {
                return m_roboticParametersEditor;
            }
        }

    /// <summary>
    /// gets the robot from the system frame parameters.
    /// </summary>
    /// <param name="motionObj">motion object, contains the system frame parameters.</param>
        /// <param name="lstAllRobotsInCell">list of robots in cell.</param>
    /// <returns>robot object, found from the system frame parameters.</returns>
    private COlpUtilRobot GetRobotFromSystemFrameParameters(IOlpUtilMotionParametrizableObjectWithCommands motionObj,
                List<COlpUtilRobot> lstAllRobotsInCell)
    {
      if (motionObj.RrsToolFrame != (Object)null)
        return COlpUtilMisc.GetRobotInCellFromSystemFrame(this, motionObj.RrsToolFrame, lstAllRobotsInCell);

      if (motionObj.RrsObjectFrame != (Object)null)
        return COlpUtilMisc.GetRobotInCellFromSystemFrame(this, motionObj.RrsObjectFrame, lstAllRobotsInCell);

      if (motionObj.MountedWorkpieceFrame != (Object)null)
        return COlpUtilMisc.GetRobotInCellFromSystemFrame(this, motionObj.MountedWorkpieceFrame, lstAllRobotsInCell);
      
      string workToolId = motionObj.GetStringParameter("TOOLBOX_WORK_TOOL_GUID");
      if (workToolId != null)
        return COlpUtilMisc.GetRobotInCellFromWorkToolId(this, workToolId, lstAllRobotsInCell);

      return null;
    }

    /// <summary>
    /// Callback when the active document is unloaded.
    /// </summary>
    /// <param name="sender">actual sender.</param>
    /// <param name="args">event arguments.</param>
    private void OnActiveDocumentUnloading(object sender, Sg.TxDocument_UnloadingEventArgs args)
    {
      //Stop listening to all the robots that we cached
      foreach (COlpUtilRobot robot in m_dicCachedWrappedRobots.Values)
      {
        if (robot.IsValid())
        {
          robot.TxRobot.ExternalAxisAdded -= new Sg.TxRobot_ExternalAxisAddedEventHandler(OnRobotExternalAxisAdded);
          robot.TxRobot.ExternalAxisRemoved -= new Sg.TxRobot_ExternalAxisRemovedEventHandler(OnRobotExternalAxisRemoved);
          robot.TxRobot.ComponentMounted -= new Sg.TxRobot_ComponentMountedEventHandler(OnRobotToolMounted);
          robot.TxRobot.ComponentUnmounted -= new Sg.TxRobot_ComponentUnmountedEventHandler(OnRobotToolUnmounted);
        }
      }

      //clear it
      m_dicCachedWrappedRobots.Clear();
    }

    /// <summary>
    /// Flag whether to extract (or ignore) the robot from the operation, this flag is internal flag.
    /// </summary>
    bool m_bExtractRobotFromOperation = true;

    /// <summary>
    /// simulation engine type member.
    /// </summary>
    EnumOlpUtilSimulationEngine m_simulationEngine;

    /// <summary>
    /// license's check status - true if the license check failed, false - o.w.
    /// </summary>
    bool m_bLicenseCheckFailed;

    /// <summary>
    /// license's check status - true if a license check was already done, false - o.w.
    /// </summary>
    bool m_bLicenseChecked = false;
    /// <summary>
    /// the last checked operation.
    /// </summary>
    Sg.ITxOperation m_lastOp = null;

    /// <summary>
    /// gets whether the app is in cache mode.
    /// </summary>
    bool m_bCacheMode = false;


    /// <summary>
    /// hash table to hold the different wrapped robots.
    /// this dictionary is here since we don't want to create a new object for each selection,
    /// so we keep a link between the TxRobot and its wrapper.
    /// </summary>
    Dictionary<Sg.ITxRobot, COlpUtilRobot> m_dicCachedWrappedRobots = new Dictionary<Sg.ITxRobot, COlpUtilRobot>();

    /// <summary>
    /// Application's OLP Commands Editor.
    /// </summary>
    protected CUiOlpUtilOlpEditor m_olpCommandsEditorForm;

    /// <summary>
    /// Current robotic operation.
    /// </summary>
    protected COlpUtilRoboticOperation m_path;

    /// <summary>
    /// Robotic Parameters Editor.
    /// </summary>
    protected COlpUtilRoboticParametersEditor m_roboticParametersEditor;
  }
}
