/*
 * Shows a dialog for a send-signal command: an optional destination device, an output signal, and
 * a value. The signal is either chosen from the robot system's output signals or typed as a free
 * name. The value box's range and decimal places follow the signal's data type, and that type is
 * recorded for converting the value on OK. OK validates the signal name and converts the value. It
 * then stores the destination, signal and value in fields read through the properties, invokes the
 * callback and closes. An invalid name reports an error and keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

using DN.SoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
  public class CUiOlpUtilSendSignalCmdEditor : CUiOlpUtilTxForm
  {
    /// <summary>
    /// Constructor for a new command. m_signalValue stays null, and Convert.ToDecimal(null) returns
    /// 0, so InitUi sets the value box to 0.
    /// </summary>
    public CUiOlpUtilSendSignalCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_app = app;
      m_okCallback = okCallback;
      InitUi();
    }

    /// <summary>
    /// Constructor for a command whose signal is a known signal object.
    /// </summary>
    public CUiOlpUtilSendSignalCmdEditor(COlpUtilOperationEditor app, ITxObject destination, 
      ITxObject signal, decimal signalValue, OlpUtilVoidDelegate okCallback)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_app = app;
      m_destination = destination;
      m_signalObj = signal;
      m_signalValue = signalValue;
      m_okCallback = okCallback;
      InitUi();
    }
    /// <summary>
    /// Constructor for a command whose signal exists only as a typed name. InitUi gives such names
    /// the real range.
    /// </summary>
    public CUiOlpUtilSendSignalCmdEditor(COlpUtilOperationEditor app, ITxObject destination, 
      string signal, decimal signalValue, OlpUtilVoidDelegate okCallback)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_app = app;
      m_destination = destination;
      m_signalName = signal;
      m_signalValue = signalValue;
      m_okCallback = okCallback;
      InitUi();
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    public ITxObject Destination
    {
      get { return this.m_destination; }
    }
    public ITxObject SignalObj
    {
      get { return this.m_signalObj; }
    }
    public string SignalName
    {
      get { return this.m_signalName; }
    }
    public object SignalValue
    {
      get { return this.m_signalValue; }
    }
    #region Implementation methods
    private void InitUi()
    {
      COlpUtilMisc.InitializeDeviceComboWithAllAvailableDevices(ref m_cbxDestination, m_app.RobotSystem);

      if (m_destination != null)
      {
        try
        {
          m_cbxDestination.Object = m_destination;
        }
        catch
        {
        }
      }
      COlpUtilMisc.InitializeSignalComboWithAllAvailableOutputSignals(ref m_cbxSignalName, m_app.RobotSystem);
      if (m_signalObj != null)
      {
        try
        {
          m_cbxSignalName.Object = m_signalObj;
          m_cbxSignalName.Text = COlpUtilMisc.GetSignalPrivateName(m_signalObj);
          // If the object is not a TxPlcFromRobotSignal, the cast throws after Object and Text are
          // already set. The catch then leaves the value range unchanged.
          SetSignalValueRange(((TxPlcFromRobotSignal)m_signalObj).DataType.ToString());
        }
        catch
        {
        }
      }
      else if (m_signalName != null)
      {
        try
        {
          // A name with no signal object gets the real range: the full decimal span with five
          // decimal places.
          SetSignalValueRange("real");
          m_cbxSignalName.Text = m_signalName;
          m_cbxSignalName.HideErrorWindow();
        }
        catch
        {
        }
      }
      // The value box is set only when the stored value differs from -99999. A failing setter, for
      // example one given an out-of-range value, is ignored.
      if (Convert.ToDecimal(m_signalValue) != -99999m)
      {
        try
        {
          m_numSignalValue.Value = Convert.ToDecimal(m_signalValue);
        }
        catch
        {
        }
      }
      m_cbxSignalName.Focus();
      this.ActiveControl = m_cbxSignalName;
      EnableDisableOkButton();
    }
    /// <summary>
    /// The destination is optional: an empty destination passes, and typed text passes only if it
    /// resolves to an ITxDevice. OK also requires non-empty signal text. For example, destination
    /// "abc" with no matching device keeps OK disabled.
    /// </summary>
    private void EnableDisableOkButton()
    {
      bool bEnable = false;
      bool bControlsValid = false;
      if (m_cbxDestination.Text.Length.Equals(0))
      {
        bControlsValid = true;
      }
      else if (m_cbxDestination.Object is ITxDevice)
      {
        bControlsValid = true;
      }

      if(bControlsValid && m_cbxSignalName.Text.Length > 0)
        bEnable = true;

      m_btnOk.Enabled = bEnable;
    }
    /// <summary>
    /// Sets the value box bounds and m_sSignalDataType, which OK passes to ConvertDataType. The
    /// type is matched in lower case, so "WORD" gives 0..65535 converted as Int32. An unrecognized
    /// type resets DecimalPlaces to 0 and Increment to 1 but keeps the previous bounds and data
    /// type.
    /// </summary>
    private void SetSignalValueRange(string signaldatatype)
    {
      m_numSignalValue.DecimalPlaces = 0;
      m_numSignalValue.Increment = 1;
      switch (signaldatatype.ToLower())
      {
        case "int":
          m_numSignalValue.Minimum = (decimal)-32768.0;
          m_numSignalValue.Maximum = (decimal)32767.0;	
          m_sSignalDataType = "System.Int32";
          break;
        case "word":
          m_numSignalValue.Minimum = (decimal)0.0;
          m_numSignalValue.Maximum = (decimal)65535.0;
          m_sSignalDataType = "System.Int32";
          break;
        case"real":
        case "lreal":
          m_numSignalValue.Minimum = decimal.MinValue;
          m_numSignalValue.Maximum = decimal.MaxValue;
          m_numSignalValue.DecimalPlaces = 5;
          m_numSignalValue.Increment = 1;
          m_sSignalDataType = "System.Double";
          break;
        case "dword":
          m_numSignalValue.Minimum = (decimal)0.0;
          m_numSignalValue.Maximum = (decimal)2147483647.0;
          m_sSignalDataType = "System.Int32";
          break;	
        case "dint":
          m_numSignalValue.Minimum = (decimal)-2147483648.0;
          m_numSignalValue.Maximum = (decimal)2147483647.0;	
          m_sSignalDataType = "System.Int32";
          break;	
        case "byte":
          m_numSignalValue.Minimum = (decimal)0.0;
          m_numSignalValue.Maximum = (decimal)255.0;
          m_sSignalDataType = "System.Int32";
          break;		
        case "bool":
          m_numSignalValue.Minimum = (decimal)0;
          m_numSignalValue.Maximum = (decimal)1;
          m_sSignalDataType = "System.Boolean";
          break;			
        case "sint":
          m_numSignalValue.Minimum = (decimal)-128;
          m_numSignalValue.Maximum = (decimal)127;
          m_sSignalDataType = "System.Int32";
          break;
      }
    }
    #endregion

    #region Events implementation
    /// <summary>
    /// On leaving the combo, typed text that matches no listed signal's private name switches to
    /// the real range, as for free names.
    /// </summary>
    private void m_cbxSignalNameLeaveCb(object sender, EventArgs e)
    {
      bool bIsFrom = false;
      foreach (ITxObject obj in m_cbxSignalName.Items)
      {
        if (COlpUtilMisc.GetSignalPrivateName(obj) == m_cbxSignalName.Text)
          bIsFrom = true;
      }
      if (!bIsFrom)
      {
        SetSignalValueRange("real");
      }
    }

    private void m_cbxSignaNameTypeValidCb(object sender, System.EventArgs e)
     {
       EnableDisableOkButton();  
     }

    /// <summary>
    /// The error popup is always hidden here, unlike the destination combo, so free signal names
    /// show no error.
    /// </summary>
    private void m_cbxSignalNameTypeInvalidCb(object sender, EventArgs e)
    {
      m_cbxSignalName.HideErrorWindow();
      EnableDisableOkButton();  
    }
     /// <summary>
     /// The raw data type stored here is then replaced by SetSignalValueRange with a .NET type name
     /// when the type is recognized. With no signal object the real range applies.
     /// </summary>
     private void m_cbxSignalNameSelectionChangedCb(object sender, System.EventArgs e)
     {
       if (m_cbxSignalName.Object != null)
       {
         m_sSignalDataType = ((TxPlcFromRobotSignal)m_cbxSignalName.Object).DataType.ToString();
         SetSignalValueRange(m_sSignalDataType);
       }
       else
       {
         SetSignalValueRange("real");
       }
       m_cbxSignalName.HideErrorWindow();
       EnableDisableOkButton();
     }
     private void m_cbxDestinationPickedCb(object sender, TxObjComboBoxCtrl_PickedEventArgs args)
     {
       ITxDevice device = args.Obj as ITxDevice;
       // Picking a non-device, or the robot system itself, clears the destination.
       if((device == null) || m_app.RobotSystem.Equals(device))
       {
         m_cbxDestination.Text = "";
       }
       EnableDisableOkButton();
     }
     private void m_cbxDestinationSelectionChanged(object sender, System.EventArgs e)
     {
       EnableDisableOkButton();  
     }
     private void m_cbxDestinationTypeInvalid(object sender, EventArgs e)
     {
       if (m_cbxDestination.Text == "")
       {
         m_cbxDestination.HideErrorWindow();
       }
       EnableDisableOkButton();
     }
     private void m_cbxDestinationTypeValid(object sender, System.EventArgs e)
     {
       EnableDisableOkButton();  
     }
     /// <summary>
     /// An invalid name only reports an error, so the fields, and therefore the properties, keep
     /// their previous values.
     /// </summary>
     private void m_btnOkClickCb(object sender, System.EventArgs e)
     {
       m_signalName = m_cbxSignalName.Text;
       if (COlpUtilMisc.IsSignalNameValid(m_signalName))
       {
         m_destination = m_cbxDestination.Object;
         // Conversion uses whatever type SetSignalValueRange last recorded. If no range was ever
         // set, the type is String.Empty.
         m_signalValue = COlpUtilMisc.ConvertDataType(m_numSignalValue.Value, m_sSignalDataType);
         try
         {
           // If reading the signal object fails, the signal is kept as a name only, with SignalObj
           // null.
           m_signalObj = m_cbxSignalName.Object;
         }
         catch
         {
           m_signalObj = null;
         }
         m_okCallback();
         this.Close();
       }
       else
       {
         m_app.ReportError("INVALID_SIGNAL_NAME");
       }
     }
     private void m_btnCancelClickCb(object sender, System.EventArgs e)
     {
       this.Close();
     }
     private void FormClosedCb(object sender, System.EventArgs e)
     {
       m_cbxSignalName.LoseFocus();
       m_cbxDestination.LoseFocus();
     }
    #endregion

    #region Class Members
    private COlpUtilOperationEditor m_app;
    private OlpUtilVoidDelegate m_okCallback;
    private string m_signalName;
    private ITxObject m_signalObj;
    /// <summary>
    /// Declared as object: the constructor stores a decimal, and OK replaces it with the converted
    /// value.
    /// </summary>
    private object m_signalValue;
    private ITxObject m_destination;
    /// <summary>
    /// Holds the .NET type name chosen by SetSignalValueRange, which is used to convert the value
    /// on OK.
    /// </summary>
    private string m_sSignalDataType = String.Empty;

    private Label Label1;
    private Label LabelSignalValue;
    private Label LabelSignalName;
    private TxObjComboBoxCtrl m_cbxSignalName;  
    private CCtrlOlpUtilNumericUpDown m_numSignalValue;
    private Button m_btnCancel;
    private Button m_btnOk;
    private TxObjComboBoxCtrl m_cbxDestination;
    private System.ComponentModel.Container components;
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilSendSignalCmdEditor));
      this.m_cbxSignalName = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
      this.m_numSignalValue = new TxEuOlpUtil.CCtrlOlpUtilNumericUpDown();
      this.Label1 = new System.Windows.Forms.Label();
      this.m_cbxDestination = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
      this.LabelSignalValue = new System.Windows.Forms.Label();
      this.LabelSignalName = new System.Windows.Forms.Label();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_btnOk = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.m_numSignalValue)).BeginInit();
      this.SuspendLayout();
      // 
      // m_cbxSignalName
      // 
      resources.ApplyResources(this.m_cbxSignalName, "m_cbxSignalName");
      this.m_cbxSignalName.DropDownHeight = 106;
      this.m_cbxSignalName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.m_cbxSignalName.ListenToPick = false;
      this.m_cbxSignalName.Name = "m_cbxSignalName";
      this.m_cbxSignalName.Object = null;
      this.m_cbxSignalName.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Application;
      this.m_cbxSignalName.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.None;
      this.m_cbxSignalName.SelectionChanged += new System.EventHandler(this.m_cbxSignalNameSelectionChangedCb);
      this.m_cbxSignalName.TypeInvalid += new System.EventHandler(this.m_cbxSignalNameTypeInvalidCb);
      this.m_cbxSignalName.TypeValid += new System.EventHandler(this.m_cbxSignaNameTypeValidCb);
      this.m_cbxSignalName.Leave += new System.EventHandler(this.m_cbxSignalNameLeaveCb);
      // 
      // m_numSignalValue
      // 
      resources.ApplyResources(this.m_numSignalValue, "m_numSignalValue");
      this.m_numSignalValue.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
      this.m_numSignalValue.Name = "m_numSignalValue";
      // 
      // Label1
      // 
      resources.ApplyResources(this.Label1, "Label1");
      this.Label1.Name = "Label1";
      // 
      // m_cbxDestination
      // 
      resources.ApplyResources(this.m_cbxDestination, "m_cbxDestination");
      this.m_cbxDestination.DropDownHeight = 106;
      this.m_cbxDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.m_cbxDestination.ListenToPick = true;
      this.m_cbxDestination.Name = "m_cbxDestination";
      this.m_cbxDestination.Object = null;
      this.m_cbxDestination.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Application;
      this.m_cbxDestination.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.SimDevice;
      this.m_cbxDestination.SelectionChanged += new System.EventHandler(this.m_cbxDestinationSelectionChanged);
      this.m_cbxDestination.TypeInvalid += new System.EventHandler(this.m_cbxDestinationTypeInvalid);
      this.m_cbxDestination.TypeValid += new System.EventHandler(this.m_cbxDestinationTypeValid);
      this.m_cbxDestination.Picked += new TxObjComboBoxCtrl_PickedEventHandler(this.m_cbxDestinationPickedCb);
      // 
      // LabelSignalValue
      // 
      resources.ApplyResources(this.LabelSignalValue, "LabelSignalValue");
      this.LabelSignalValue.Name = "LabelSignalValue";
      // 
      // LabelSignalName
      // 
      resources.ApplyResources(this.LabelSignalName, "LabelSignalName");
      this.LabelSignalName.Name = "LabelSignalName";
      // 
      // m_btnCancel
      // 
      resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancelClickCb);
      // 
      // m_btnOk
      // 
      resources.ApplyResources(this.m_btnOk, "m_btnOk");
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Click += new System.EventHandler(this.m_btnOkClickCb);
      // 
      // CUiOlpUtilSendSignalCmdEditor
      // 
      this.AcceptButton = this.m_btnOk;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.m_btnCancel;
      this.Controls.Add(this.m_cbxSignalName);
      this.Controls.Add(this.m_numSignalValue);
      this.Controls.Add(this.m_cbxDestination);
      this.Controls.Add(this.m_btnOk);
      this.Controls.Add(this.m_btnCancel);
      this.Controls.Add(this.Label1);
      this.Controls.Add(this.LabelSignalValue);
      this.Controls.Add(this.LabelSignalName);
      this.Name = "CUiOlpUtilSendSignalCmdEditor";
      this.Closed += new System.EventHandler(this.FormClosedCb);
      ((System.ComponentModel.ISupportInitialize)(this.m_numSignalValue)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

  }
}
