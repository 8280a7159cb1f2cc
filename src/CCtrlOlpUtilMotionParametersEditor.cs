/*
 * Shows and edits motion parameters of robot locations, location lists and robotic operations in
 * the parameter grid inherited from CCtrlOlpUtilParametersEditor. Init must run first, because it
 * creates the COlpUtilRoboticParametersEditor that the display helpers and change handlers call.
 * Each DisplayParameters overload clears the grid and wraps the edited object in a
 * CEditedParamData with a column number. It gives that data to both the grid and the robotic
 * editor, then fills the rows. Multi-robot steps and operations repeat this once per participant,
 * one column each. The Display*Param helpers read each value's text from the robotic editor, and
 * the On*ParamValueChanged handlers write edits back through it.
 */
using System;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using System.Collections.Specialized;
using TxEuEngineeringExtensions;
using DnSoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
  public class CCtrlOlpUtilMotionParametersEditor : CCtrlOlpUtilParametersEditor
  {
    private System.ComponentModel.IContainer components;

    public CCtrlOlpUtilMotionParametersEditor()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Ctor

    /// <summary>
    /// If app is not a COlpUtilTeachPendant, m_app becomes null, and the robotic editor is still
    /// built with that null value.
    /// </summary>
    internal void Init(COlpUtilOperationEditor app)
    {
      m_app = app as COlpUtilTeachPendant;

      m_roboticParametersEditor = new COlpUtilRoboticParametersEditor(m_app);
    }


    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilMultiRobotSyncMotionStep motionStep)
    {
      m_app = app;
      Clear();

      // Columns are numbered from 1, so participant 0 fills column 1 and participant 1 fills
      // column 2. The edited object, both CurrEditedData values and the robotic editor are reset
      // before each DisplayParameters call, so each column's rows read only that participant's
      // values.
      for (int iLocIndex = 0; iLocIndex < motionStep.ParticipantLocations.Count; iLocIndex++)
      {
        COlpUtilLocation loc = motionStep.ParticipantLocations[iLocIndex];
        SetColumnTitle(iLocIndex + 1, loc.Name);
        CurrEditedObj = loc;

        CEditedParamData data = new CEditedParamData(iLocIndex + 1, loc, app.RobotSystem);
        m_roboticParametersEditor.CurrEditedData = data;
        CurrEditedData = data;
        m_roboticParametersEditor.Init(loc);

        DisplayParameters();
      }
    }

    /// <summary>
    /// A single location always fills column 1.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilLocation loc)
    {
      m_app = app;

      CurrEditedObj = loc;

      Clear();
      CEditedParamData data = new CEditedParamData(1, loc, app.RobotSystem);
      m_roboticParametersEditor.CurrEditedData = data;
      CurrEditedData = data;
      m_roboticParametersEditor.Init(loc);
      DisplayParameters();
    }

    /// <summary>
    /// The whole list is edited as one object in column 1.
    /// </summary>
    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilLocationList locList)
    {
      m_app = app;

      CurrEditedObj = locList;

      Clear();
      CEditedParamData data = new CEditedParamData(1, locList, app.RobotSystem);
      m_roboticParametersEditor.CurrEditedData = data;
      CurrEditedData = data;
      m_roboticParametersEditor.Init(locList);
      DisplayParameters();
    }

    public void DisplayParameters(COlpUtilTeachPendant app, COlpUtilRobotSystemRoboticOperation op)
    {
      m_app = app;

      Clear();
      // In the multi-robot branch this data is replaced for each referenced operation, so only the
      // else branch uses this first instance.
      CEditedParamData data = new CEditedParamData(1, op, app.RobotSystem);

      // Robotic Move
      if (op is COlpUtilMultiRobotSyncRoboticOperation)
      {
        COlpUtilMultiRobotSyncRoboticOperation multiRobotMove = op as COlpUtilMultiRobotSyncRoboticOperation;
        for (int iMoveIndex = 0; iMoveIndex < multiRobotMove.AllReferencedOperations.Count; iMoveIndex++)
        {
          COlpUtilRoboticOperation move = multiRobotMove.AllReferencedOperations[iMoveIndex];

          SetColumnTitle(iMoveIndex + 1, move.Name);
          CurrEditedObj = move;

          data = new CEditedParamData(iMoveIndex + 1, move, app.RobotSystem);
          m_roboticParametersEditor.CurrEditedData = data;
          CurrEditedData = data;
          m_roboticParametersEditor.Init(move);

          DisplayOperationParameters();
        }
      }
      else
      {
        CurrEditedObj = op;
        m_roboticParametersEditor.CurrEditedData = data;
        CurrEditedData = data;
        m_roboticParametersEditor.Init(op);
        DisplayOperationParameters();
      }
    }

    #endregion Ctor

    #region Edit Param

    protected override void StartEditParam(CCtrlOlpUtilParametersEditor.COlpUtilEditedParameter param)
    {
      // Before the grid edits a row, the robotic editor is pointed at that row's own column data;
      // otherwise it would still hold the data of the last column displayed.
      m_roboticParametersEditor.CurrEditedData = param.Data;
      base.StartEditParam(param);
    }

    #endregion Edit Param

    #region Utils

    /// <summary>
    /// Replaces the enum row's choices with the robotic editor's combo items. If there is no
    /// editor, or it returns null, the existing choices are kept.
    /// </summary>
    protected override void RebuildPotentialValue(ref CCtrlOlpUtilParametersEditor.COlpUtilEditedEnumParameter param)
    {
      if (m_roboticParametersEditor != null)
      {
        string[] complexCoItems = m_roboticParametersEditor.GetComplexComboItems(param.Name);
        if (complexCoItems != null)
        {
          StringCollection potentialValues = new StringCollection();
          foreach (string potentialVal in complexCoItems)
          {
            potentialValues.Add(potentialVal);
          }
          param.PotentialValues = potentialValues;
        }
      }
    }

    #endregion Utils

    #region Display

    /// <summary>
    /// This is null when the edited object is a list, an operation or anything else that is not a
    /// COlpUtilLocation.
    /// </summary>
    protected COlpUtilLocation CurrEditedObjectAsSingleLoc
    {
      get { return CurrEditedObj as COlpUtilLocation; }
    }

    IOlpUtilMotionParametrizableObjectWithCommands CurrEditedObj
    {
      get { return m_currEditedObj; }
      set { m_currEditedObj = value; }
    }

    /// <summary>
    /// Empty here, so the operation overloads of DisplayParameters add no rows unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual void DisplayOperationParameters()
    {

    }

    protected virtual void OnRobotConfigValueChanged(string param, string val)
    {
      // When the base class's clear flag is set, the value is first reset to null in the robotic
      // editor. The grid is then redrawn in full.
      if (m_bClearFlag == true)
        m_roboticParametersEditor.OnComplexValueChanged(param, null);

      DisplayParameters();
    }

    protected virtual void DisplayRobotConfig()
    {
      // The Config row is shown only when a single location is edited.
      if (CurrEditedObjectAsSingleLoc == null)
        return;

      const string configParam = "Config";

      AddStringParameter(configParam, OnRobotConfigValueChanged, OnStringParamEdit);
      string paramValue;
      if (m_roboticParametersEditor == null)
        paramValue = CurrEditedObjectAsSingleLoc.ConfigurationData != null ? CurrEditedObjectAsSingleLoc.Robot.ConfigDataToConfigString(CurrEditedObjectAsSingleLoc, CurrEditedObjectAsSingleLoc.ConfigurationData, null) : null;
      else
        paramValue = m_roboticParametersEditor.GetComplexRepresentation(configParam);
      

      SetStringValue(configParam, paramValue);
    }

    public void DisplayEnumOlpUtilBoolParam(string sParamName)
    {
      string paramValue = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      // When the robotic editor returns this fixed blank marker, no row is added. The other
      // Display*Param helpers make the same check.
      if (paramValue == "             ")
        return;

      AddEnumParameter(sParamName, COlpUtilMisc.GetAllDescriptions(typeof(EnumOlpUtilBool)), OnStringParamValueChanged);
      SetEnumValue(sParamName, paramValue);
    }

    public void DisplayStringParam(string sParamName)
    {
      string paramValue = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (paramValue == "             ")
        return;

      string[] poVals = m_roboticParametersEditor.GetComplexComboItems(sParamName);
      // With no combo items the row is read-only and empty. Otherwise the items become the enum
      // choices, and the current text is set as the value.
      if (poVals == null)
      {
        AddReadOnlyStringParameter(sParamName);
        SetStringValue(sParamName, string.Empty);
        return;
      }

      StringCollection sc = new StringCollection();
      foreach (var poVal in poVals)
      {
        sc.Add(poVal);
      }
      AddEnumParameter(sParamName, sc, OnStringParamValueChanged);
      SetStringValue(sParamName, paramValue);
    }

    protected void DisplayStringParamWithEdit(string sParamName)
    {
      string paramValue = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (paramValue == "             ")
        return;

      StringCollection poVals = new StringCollection();
      // This is an editable string row, and its edit action goes through OnStringParamEdit.
      AddStringParameter(sParamName, OnStringParamValueChanged, OnStringParamEdit);
      SetStringValue(sParamName, paramValue);
    }

    public void DisplayDoubleParam(string sParamName)
    {
      DisplayDoubleParam(sParamName, null);
    }

    public void DisplayDoubleParam(string sParamName, string sParamUnit)
    {
      string paramValue = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (paramValue == "             ")
        return;

      bool isDefault = COlpUtilMisc.IsDefaultValue(paramValue);

      if (sParamUnit == null)
      {
        string paramValueWithoutDef = null;
        // When IsDefaultValue holds, the last six characters, the length of " (def)", are cut off
        // before the unit is looked for.
        if (isDefault == true)
          paramValueWithoutDef = paramValue.Substring(0, paramValue.Length - " (def)".Length).TrimEnd();
        else
          paramValueWithoutDef = (paramValue ?? string.Empty).TrimEnd();
        // The unit is the text after the first space, so "12.5 mm (def)" becomes "12.5 mm" and
        // gives "mm". A value with no space, or one that starts with a space, gets an empty unit.
        int paramUnitIndex = paramValueWithoutDef.IndexOf(' ');
        if (paramUnitIndex > 0)
          sParamUnit = paramValueWithoutDef.Substring(paramUnitIndex + 1).TrimEnd();
        else
          sParamUnit = string.Empty;
      }

      // The row's allowed range comes from the robotic editor.
      double dMin = m_roboticParametersEditor.GetComplexMinRange(sParamName);
      double dMax = m_roboticParametersEditor.GetComplexMaxRange(sParamName);

      AddDoubleParameter(sParamName, sParamUnit, dMin, dMax, OnDoubleParamValueChanged, null);
      if (paramValue == null)
      {
        AddReadOnlyStringParameter(sParamName);
        SetStringValue(sParamName, string.Empty);
        return;
      }

      if (sParamUnit != string.Empty)
      {
        // The unit text is removed before parsing, so "12.5 mm" is parsed from "12.5 ".
        paramValue = paramValue.Replace(sParamUnit, string.Empty);
      }

      SetDoubleValue(sParamName, COlpUtilMisc.StringToDouble(paramValue), isDefault);
    }

    public void DisplayIntParam(string sParamName)
    {
      DisplayIntParam(sParamName, null);
    }

    public void DisplayIntParam(string sParamName, string sParamUnit)
    {
      string paramValue = m_roboticParametersEditor.GetComplexRepresentation(sParamName);
      if (paramValue == "             ")
        return;

      bool isDefault = COlpUtilMisc.IsDefaultValue(paramValue);

      if (sParamUnit == null)
      {
        string paramValueWithoutDef = null;
        if (isDefault == true)
          paramValueWithoutDef = paramValue.Substring(0, paramValue.Length - " (def)".Length).TrimEnd();
        else
          paramValueWithoutDef = (paramValue ?? string.Empty).TrimEnd();
        int paramUnitIndex = paramValueWithoutDef.IndexOf(' ');
        if (paramUnitIndex > 0)
          sParamUnit = paramValueWithoutDef.Substring(paramUnitIndex + 1).TrimEnd();
        else
          sParamUnit = string.Empty;
      }

      double dMin = m_roboticParametersEditor.GetComplexMinRange(sParamName);
      double dMax = m_roboticParametersEditor.GetComplexMaxRange(sParamName);

      // The cast truncates the range limits, so a maximum of 2.9 becomes 2.
      AddIntParameter(sParamName, sParamUnit, (int)dMin, (int)dMax, OnIntParamValueChanged, null);
      if (paramValue == null)
      {
        AddReadOnlyStringParameter(sParamName);
        SetStringValue(sParamName, string.Empty);
        return;
      }

      SetIntValue(sParamName, COlpUtilMisc.StringToInt(paramValue), isDefault);
    }

    #endregion Display

    #region Param Actions

    protected void OnFrameParamValueChanged(string param, Tecnomatix.Engineering.ITxObject oNewValue)
    {
      // A frame is stored by its Id, and clearing the frame sends an empty string.
      string sNewValue = oNewValue != null ? oNewValue.Id : string.Empty;

      // Each change handler first points the robotic editor back at the grid's current data,
      // because after a multi-column display the editor may still hold the last column's data.
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.OnComplexValueChanged(param, sNewValue);
    }

    protected void OnDoubleParamValueChanged(string param, double val)
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.OnComplexValueChanged(param, COlpUtilMisc.DoubleToString(val));
    }

    protected void OnIntParamValueChanged(string param, int val)
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.OnComplexValueChanged(param, val.ToString());
    }

    protected void OnStringParamValueChanged(string param, string val)
    {
      m_roboticParametersEditor.CurrEditedData = CurrEditedData;
      m_roboticParametersEditor.OnComplexValueChanged(param, val);
    }

    protected bool OnStringParamEdit(string param, out string newVal)
    {
      // newVal is whatever EditComplex returns. The result is true only when a
      // COlpUtilLocationList is edited and false for any other object.
      newVal = m_roboticParametersEditor.EditComplex(param);

      if (CurrEditedObj is COlpUtilLocationList)
      {
        return true;
      }
      return false;
    }
    #endregion Param Actions

    #region Members

    /// <summary>
    /// Set by Init and again by each DisplayParameters overload.
    /// </summary>
    protected COlpUtilTeachPendant m_app;
    protected IOlpUtilMotionParametrizableObjectWithCommands m_currEditedObj;
    /// <summary>
    /// Created only in Init, so every helper that uses it without a null check needs Init to have
    /// run first.
    /// </summary>
    protected COlpUtilRoboticParametersEditor m_roboticParametersEditor;

    #endregion Members

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilMotionParametersEditor));
      this.SuspendLayout();
      // 
      // CCtrlOlpUtilMotionParametersEditor
      // 
      this.Name = "CCtrlOlpUtilMotionParametersEditor";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);

    }

    #endregion
  }
}
