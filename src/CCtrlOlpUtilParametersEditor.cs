using System;
using System.Windows.Forms;
using System.ComponentModel;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Grid control displaying and editing named parameters.
    /// </summary>
    public class CCtrlOlpUtilParametersEditor : CCtrlOlpUtilControl
    {
        #region Constant fields

        private const string C_STR_PARAMETER = "Parameter  ";
        private const string C_STR_VALUE = "Value  ";
        private const string C_STR_CLEAR = "Clear";
        private const int C_DEFAULT_DOUBLE_DECIMAL_PLACE = 3;
        private const double C_DEFAULT_DOUBLE_INCREMENT = 1.0;
        private const int C_DEFAULT_INT_INCREMENT = 1;
        private const int C_INT_GROUP_CHECKBOX_WIDTH = 17;
        private const string C_STR_PARAM_NAME_PREFIX = "";
        private const string C_STR_PARAM_NAME_SUFFIX = " ";

        #endregion

        public class CEditedParamData
        {
            public enum EnumParamDataGridType
            {
                PROCESS_PARAMETERS = 1
            }

            public int ColumnKey;

            public IOlpUtilMotionParametrizableObjectWithCommands MotionObject;
            public COlpUtilRobotSystem RobotSystem;

            public CEditedParamData(int columnKey, IOlpUtilMotionParametrizableObjectWithCommands motionObj, COlpUtilRobotSystem robotSystem)
            {
                ColumnKey = columnKey;
                MotionObject = motionObj;
                RobotSystem = robotSystem;
            }

            public COlpUtilRobot Robot
            {
                get
                {
                    return MotionObject.GetRobot();
                }
            }
        }

        /// <summary>
        /// Base class used for parameters into the control
        /// </summary>
        protected abstract class COlpUtilEditedParameter
        {
            private string m_name;
            // Represent a delegate which may be edited directly by th user instead of editing parameter in control
            private System.Delegate m_editCallback;
            private bool m_bAllowEdit;

            public int m_iRowKey;
            public int m_iColKey;

            public CEditedParamData m_data;

            /// <summary>
            /// Constructor of edited parameter
            /// </summary>
            /// <param name="name">Name of the parameter</param>
            /// <param name="editCallback">Delegate called to edit the parameter</param>
            public COlpUtilEditedParameter(string name, OlpUtilParametersEditorEditDelegate editCallback)
            {
                m_name = name;
                m_iRowKey = -99999;
                m_iColKey = 1;
                m_editCallback = editCallback;
                m_bAllowEdit = true;
            }

            /// <summary>
            /// Constructor of edited parameter
            /// </summary>
            /// <param name="name">Name of the parameter</param>
            /// <param name="editCallback">Delegate called to edit the parameter</param>
            public COlpUtilEditedParameter(string name, CEditedParamData data, OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
            {
                m_name = name;
                m_iRowKey = -99999;
                m_data = data;
                m_iColKey = m_data.ColumnKey;
                m_editCallback = editCallback;
                m_bAllowEdit = true;
            }

            public CEditedParamData Data
            {
                get
                {
                    return m_data;
                }
                set
                {
                    m_data = value;
                }
            }

            /// <summary>
            /// Parameter name
            /// </summary>
            public string Name
            {
                get
                {
                    return m_name;
                }
            }

            public int RowKey
            {
                get
                {
                    return m_iRowKey;
                }
                set
                {
                    m_iRowKey = value;
                }
            }

            public int ColumnKey
            {
                get
                {
                    if (m_data != null)
                    {
                        return m_data.ColumnKey;
                    }
                    else
                    {
                        return m_iColKey;
                    }
                }
                set
                {
                    if (m_data != null)
                    {
                        m_data.ColumnKey = value;
                    }
                    m_iColKey = value;
                }
            }

            /// <summary>
            /// Tells whether the delegate defined to edit the parameter is null
            /// </summary>
            public bool IsEditCallbackDefined
            {
                get
                {
                    return m_editCallback != null;
                }
            }

            public bool AllowEdit
            {
                get
                {
                    return m_bAllowEdit;
                }
                set
                {
                    m_bAllowEdit = value;
                }
            }

            /// <summary>
            /// Abstract property to retreive current value of the parameter
            /// </summary>
            public abstract string StringValue
            {
                get;
            }

            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public abstract bool IsValueChangedCallbackDefined
            {
                get;
            }

            /// <summary>
            /// Rrun the callback notified when the value changed is defined.
            /// </summary>
            public abstract void RunValueChangedCallback();

            /// <summary>
            /// Runs the function defined to edit a parameter
            /// Returns true if the callback provided a newValue, false otherwise.
            /// </summary>
            /// <remarks>
            /// If no callback was defines, no string will be brought
            /// </remarks>
            public bool RunEditCallback(out string newValue)
            {
                newValue = (string)null; // default

                if (IsEditCallbackDefined)
                {
                    if (m_editCallback is OlpUtilMultiRobotParametersEditorEditDelegate)
                    {
                        return ((OlpUtilMultiRobotParametersEditorEditDelegate)m_editCallback)(Name, Data, out newValue);
                    }
                    else
                    {
                        return ((OlpUtilParametersEditorEditDelegate)m_editCallback)(Name, out newValue);
                    }
                }

                return false;
            }

            /// <summary>
            /// Abstract function to validating a new proposed value which may be a user input
            /// Returns true if the value is valide (or if this function manage itsef to change
            /// the value it was asked to validate if it's not ), false otherwise
            /// </summary>
            public abstract bool ValidateValue(string newValue);
        }

        /// <summary>
        /// Edited class for string parameters
        /// </summary>
        protected class COlpUtilEditedStringParameter : COlpUtilEditedParameter
        {
            private System.Delegate m_valueChangedCallback;

            protected string m_value;
            protected string m_defValue;

            private int m_maxLength;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedStringParameter(string name, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback)
                : base(name, editCallback)
            {
                m_value = null;
                m_valueChangedCallback = valueChangedCallback;
            }

            public COlpUtilEditedStringParameter(string name, CEditedParamData data, OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback)
            {
                m_value = null;
                m_valueChangedCallback = valueChangedCallback;
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    // Simple case of no string
                    if (m_value == null)
                    {
                        return "";
                    }
                    else
                    {
                        return m_value;
                    }
                }
            }

            /// <summary>
            /// Retreive the (string) value of the parameter
            /// </summary>
            public string Value
            {
                get
                {
                    return m_value;
                }
            }

            public string DefaultValue
            {
                get
                {
                    return m_defValue;
                }
                set
                {
                    m_defValue = value;
                }
            }

            public int MaxLength
            {
                get
                {
                    return m_maxLength;
                }
                set
                {
                    m_maxLength = value;
                }
            }
            
            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return m_valueChangedCallback != null;
                }
            }

            /// <summary>
            /// Runs the callbacj notified when the value changed is defined.
            /// </summary>
            public override void RunValueChangedCallback()
            {
                if (m_valueChangedCallback != null)
                {
                    // Start (Tx) transaction
                    TxApplication.ActiveUndoManager.StartTransaction();
                    if (m_valueChangedCallback is OlpUtilMultiRobotParametersEditorStringValueChangedDelegate)
                    {
                        ((OlpUtilMultiRobotParametersEditorStringValueChangedDelegate)m_valueChangedCallback)(Name, Data, Value);
                    }
                    else
                    {
                        ((OlpUtilParametersEditorStringValueChangedDelegate)m_valueChangedCallback)(Name, Value);
                    }
                    TxApplication.ActiveUndoManager.EndTransaction();
                }

            }
            /// <summary>
            /// Virtual function to validate a (string) value as a new value of the parameter
            /// Always returns true since this parameter does'nt deal with any restriction as opposed to Enum
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public override bool ValidateValue(string newValue)
            {
                if (newValue == "")
                {
                    m_value = null;
                }
                else
                {
                    m_value = newValue;
                }
                return true;
            }
        }

        /// <summary>
        /// Edited class for enum parameters
        /// </summary>
        protected class COlpUtilEditedEnumParameter : COlpUtilEditedStringParameter
        {
            private StringCollection m_potentialValues;
            private bool m_bAddCurrentValueInCombo;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="potentialValues">list of possible (string) values</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedEnumParameter(string name, StringCollection potentialValues, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback)
                : this(name, potentialValues, true, editCallback, valueChangedCallback)
            {
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="potentialValues">list of possible (string) values</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedEnumParameter(string name, StringCollection potentialValues, bool bAddCurrentValueInCombo, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback)
                : base(name, editCallback, valueChangedCallback)
            {
                m_potentialValues = potentialValues;
                m_bAddCurrentValueInCombo = bAddCurrentValueInCombo;
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="potentialValues">list of possible (string) values</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedEnumParameter(string name, CEditedParamData data, StringCollection potentialValues, OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback)
                : this(name, data, potentialValues, true, editCallback, valueChangedCallback)
            {
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="potentialValues">list of possible (string) values</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedEnumParameter(string name, CEditedParamData data, StringCollection potentialValues, bool bAddCurrentValueInCombo, OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback, valueChangedCallback)
            {
                m_potentialValues = potentialValues;
                m_bAddCurrentValueInCombo = bAddCurrentValueInCombo;
            }

            /// <summary>
            /// Retreive the list of potential values for the Enum parameter
            /// </summary>
            public StringCollection PotentialValues
            {
                get
                {
                    return m_potentialValues;
                }
                set
                {
                    m_potentialValues = value;
                }
            }

            public bool ShouldCurrentValueBeAddedToPotentialValues
            {
                get
                {
                    return m_bAddCurrentValueInCombo;
                }
            }

            /// <summary>
            /// Virtual function to validate a (string) value as a new value of the parameter
            /// Always returns true
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public override bool ValidateValue(string newValue)
            {
                if (newValue == "")
                {
                    m_value = null;
                    return true;
                }
                else
                {
                    m_value = newValue;
                    return true;
                }
            }
        }  // End of COlpUtilEditedEnumParameter

        /// <summary>
        /// class representing an integer parameter, restricted to be between m_min and m_max values
        /// </summary>
        /// <remarks>
        /// this means that val (initial value) must fullfill: m_min <=val<= m_max
        /// </remarks>
        protected class COlpUtilEditedIntegerParameter : COlpUtilEditedParameter
        {
            private int m_value;
            private string m_sValue;
            private int m_defValue;
            private int m_min;
            private int m_max;
            private int m_increment;
            private string m_unit;
            private string m_sDefault;
            private System.Delegate m_valueChangedCallback;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedIntegerParameter(string name, string unit, int min, int max, int increment, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorIntegerValueChangedDelegate valueChangedCallback)
                : base(name, editCallback)
            {
                // default value (I don't want uninitialized int)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_min = min;
                m_max = max;
                m_increment = increment;
                m_unit = unit;
                m_valueChangedCallback = valueChangedCallback;
                m_sDefault = "";
                m_sValue = null;
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) default is null</param>
            public COlpUtilEditedIntegerParameter(string name, CEditedParamData data, string unit, int min, int max, int increment,
                OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback)
            {
                // default value (I don't want uninitialized int)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_min = min;
                m_max = max;
                m_increment = increment;
                m_unit = unit;
                m_valueChangedCallback = valueChangedCallback;
                m_sDefault = "";
                m_sValue = null;
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    // We found a non numerical value in due time
                    if (m_sValue != "" && m_sValue != null)
                    {
                        return m_sValue;
                    }

                    string val = "";

                    // means nothing has been entered (only string input in this case)
                    if (m_value != -99999)
                    {
                        val += m_value;
                    }

                    // Unit, if any
                    if (m_unit != null)
                    {
                        val += "  " + m_unit;
                    }
                    return val + m_sDefault;
                }
            }

            /// <summary>
            /// Retreive the (integer) value of the parameter
            /// </summary>
            public int Value
            {
                get
                {
                    return m_value;
                }
            }

            public int DefaultValue
            {
                get
                {
                    return m_defValue;
                }
                set
                {
                    m_defValue = value;
                }
            }

            /// <summary>
            /// Retreive increment used when the numericupdown is handled
            /// </summary>
            public int Increment
            {
                get
                {
                    return m_increment;
                }
            }

            public int Min
            {
                get
                {
                    return m_min;
                }
            }
            public int Max
            {
                get
                {
                    return m_max;
                }
            }
            
            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return m_valueChangedCallback != null;
                }
            }

            /// <summary>
            /// Runs the callbacj notified when the value changed is defined.
            /// </summary>
            public override void RunValueChangedCallback()
            {
                if (m_valueChangedCallback != null)
                {
                    if (m_valueChangedCallback is OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate)
                    {
                        ((OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate)m_valueChangedCallback)(Name, Data, Value);
                    }
                    else
                    {
                        ((OlpUtilParametersEditorIntegerValueChangedDelegate)m_valueChangedCallback)(Name, Value);
                    }
                }
            }

            /// <summary>
            /// virtual function to validate a new value given as a string
            /// </summary>
            /// <param name="newValue">new proposed value</param>
            /// <returns>true if the value is accepted</returns>
            public override bool ValidateValue(string newValue)
            {
                if (m_unit != null && m_unit != "")
                {
                    newValue = newValue.Replace(m_unit, "");
                }

                newValue = newValue.Trim();

                if (newValue == "")
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    int val = COlpUtilMisc.StringToInt(newValue);
                    // If it'sonly numbers
                    return ValidateValue(val, false);
                }
            }
            public bool ValidateStringValue(string newValue)
            {
                if (m_unit != null && m_unit != string.Empty)
                {
                    newValue = newValue.Replace(m_unit,"");
                }
                newValue = newValue.Trim();
                if (newValue == "")
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    m_sValue = newValue;
                    return true;
                }
            }
            /// <summary>
            /// virtual function to validate a new value given the parameter initial information
            /// i.e m_value = val;
            /// </summary>
            /// <param name="val">new proposed value</param>
            /// <param name="bDefault">if true display " (def) behind the value</param>
            /// <returns>false if val is out of range, true otherwise</returns>
            public bool ValidateValue(int val, bool bDefault)
            {

                m_sDefault = bDefault ? " (def)" : "";
                if (val == -99999)
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    if ((val < m_min) || (val > m_max))
                        return false;
                    else
                    {
                        m_value = val;
                        m_sValue = null;
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// class representing an Int64 parameter, restricted to be between m_min and m_max values
        /// </summary>
        /// <remarks>
        /// this means that val (initial value) must fullfill: m_min <=val<= m_max
        /// </remarks>
        protected class COlpUtilEditedInt64Parameter : COlpUtilEditedParameter
        {
            private Int64 m_value;
            private string m_sValue;
            private Int64 m_defValue;
            private Int64 m_min;
            private Int64 m_max;
            private int m_increment;
            private string m_unit;
            private string m_sDefault;
            private System.Delegate m_valueChangedCallback;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedInt64Parameter(string name, string unit, Int64 min, Int64 max, int increment, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorInt64ValueChangedDelegate valueChangedCallback)
                : base(name, editCallback)
            {
                // default value (I don't want uninitialized int)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_min = min;
                m_max = max;
                m_increment = increment;
                m_unit = unit;
                m_valueChangedCallback = valueChangedCallback;
                m_sDefault = "";
                m_sValue = null;
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) default is null</param>
            public COlpUtilEditedInt64Parameter(string name, CEditedParamData data, string unit, Int64 min, Int64 max, int increment,
                OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback)
            {
                // default value (I don't want uninitialized int)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_min = min;
                m_max = max;
                m_increment = increment;
                m_unit = unit;
                m_valueChangedCallback = valueChangedCallback;
                m_sDefault = "";
                m_sValue = null;
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    // We found a non numerical value in due time
                    if (m_sValue != "" && m_sValue != null)
                    {
                        return m_sValue;
                    }

                    string val = "";

                    // means nothing hss been entered (only string input in this case)
                    if (m_value != -99999)
                    {
                        val += m_value;
                    }

                    // Unit, if any
                    if (m_unit != null)
                    {
                        val += "  " + m_unit;
                    }
                    return val + m_sDefault;
                }
            }

            /// <summary>
            /// Retreive the (integer) value of the parameter
            /// </summary>
            public Int64 Value
            {
                get
                {
                    return m_value;
                }
            }

            public Int64 DefaultValue
            {
                get
                {
                    return m_defValue;
                }
                set
                {
                    m_defValue = value;
                }
            }

            /// <summary>
            /// Retreive increment used when the numericupdown is handled
            /// </summary>
            public int Increment
            {
                get
                {
                    return m_increment;
                }
            }

            public Int64 Min
            {
                get
                {
                    return m_min;
                }
            }
            public Int64 Max
            {
                get
                {
                    return m_max;
                }
            }
            
            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return m_valueChangedCallback != null;
                }
            }

            /// <summary>
            /// Runs the callbacj notified when the value changed is defined.
            /// </summary>
            public override void RunValueChangedCallback()
            {
                if (m_valueChangedCallback != null)
                {
                    if (m_valueChangedCallback is OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate)
                    {
                        ((OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate)m_valueChangedCallback)(Name, Data, Value);
                    }
                    else
                    {
                        ((OlpUtilParametersEditorInt64ValueChangedDelegate)m_valueChangedCallback)(Name, Value);
                    }
                }
            }

            /// <summary>
            /// virtual function to validate a new value given as a string
            /// </summary>
            /// <param name="newValue">new proposed value</param>
            /// <returns>true if the value is accepted</returns>
            public override bool ValidateValue(string newValue)
            {
                if (m_unit != null && m_unit != "")
                {
                    newValue = newValue.Replace(m_unit, "");
                }

                newValue = newValue.Trim();

                if (newValue == "")
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    Int64 val = COlpUtilMisc.StringToInt64(newValue);
                    // If it'sonly numbers
                    return ValidateValue(val, false);
                }
            }
            public bool ValidateStringValue(string newValue)
            {
                if (m_unit != null && m_unit != string.Empty)
                {
                    newValue = newValue.Replace(m_unit,string.Empty);
                }
                newValue = newValue.Trim();
                if (newValue == string.Empty)
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    m_sValue = newValue;
                    return true;
                }
            }

            /// <summary>
            /// virtual function to validate a new value given the parameter initial information
            /// i.e m_value = val;
            /// </summary>
            /// <param name="val">new proposed value</param>
            /// <param name="bDefault">if true display " (def) behind the value</param>
            /// <returns>false if val is out of range, true otherwise</returns>
            public bool ValidateValue(Int64 val, bool bDefault)
            {

                m_sDefault = bDefault ? " (def)" : "";
                if (val == -99999)
                {
                    m_value = -99999;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    if ((val < m_min) || (val > m_max))
                        return false;
                    else
                    {
                        m_value = val;
                        m_sValue = null;
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// class representing a double parameter, restricted to be between m_min and m_max values
        /// </summary>
        /// <remarks>
        /// this means that val (initial value) must fullfill: m_min <=val<= m_max
        /// </remarks>
        protected class COlpUtilEditedDoubleParameter : COlpUtilEditedParameter
        {
            private double m_value;
            private string m_sValue;
            private double m_defValue;
            private double m_min;
            private double m_max;

            // Number of decimals and number format default value
            private string m_sStringFormating = "" ;

            // Regex string used to validate string inputs of double values
            private string m_sValidatingRegexString = @"(-?\d+(?:\.\d+)?)";


            // if not defined , 3 are used (user editable)

            private int m_precision = -99999;

            // Increment used by the udm when that control is called.
            // If not defined 1.0 is used  (user editable)
            private double m_increment = -999999.270471;
            
            private string m_sDefault;
            private System.Delegate m_valueChangedCallback;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedDoubleParameter(string name, string unit, double min, double max, int precision, double increment,
                OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorDoubleValueChangedDelegate valueChangedCallback)
                : base(name, editCallback)
            {
                // default value (I don't want uninitialized double)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_sValue = null;

                m_min = min;
                m_max = max;

                if (!string.IsNullOrEmpty(unit))
                {
                    string type = "g";
                    if (precision > 0)
                    {
                        type = "f" + precision;
                    }

                    m_sStringFormating = "{0:" + type + "}  " + unit;
                    m_sValidatingRegexString = @"(.+)\s+" + unit;
                }
                m_precision = precision;
                m_increment = increment;
                m_sDefault = "";
                m_valueChangedCallback = valueChangedCallback;
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="min">minimal value</param>
            /// <param name="max">maximal value</param>
            /// <param name="unit">unit of the parameter to edit (ex: "mm", "deg")</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedDoubleParameter(string name, CEditedParamData data, string unit, double min, double max, int precision, double increment,
                OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback)
            {
                // default value (I don't want uninitialized double)
                if (min > 0)
                {
                    m_value = min; // initialized to min if it's positive
                }
                else
                {
                    m_value = 0;
                }

                m_sValue = null;

                m_min = min;
                m_max = max;

                if (!string.IsNullOrEmpty(unit))
                {
                    string type = "g";
                    if (precision > 0)
                    {
                        type = "f" + precision;
                    }

                    m_sStringFormating = "{0:" + type + "}  " + unit;
                    m_sValidatingRegexString = @"(.+)\s+" + unit;
                }
                m_precision = precision;
                m_increment = increment;
                m_sDefault = "";
                m_valueChangedCallback = valueChangedCallback;
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    // We found a non numerical value in due time
                    if (m_sValue != "" && m_sValue != null)
                    {
                        return m_sValue;
                    }

                    string val = "";

                    // means nothing has been entered (only string input in this case)
                    if (m_value != -999999.270471)
                    {
                        string type = "g";
                        if (m_precision > 0)
                        {
                            type = "f" + m_precision;
                        }

                        if (!string.IsNullOrEmpty(m_sStringFormating))
                        {
                            try
                            {
                                val += string.Format(m_sStringFormating, m_value);
                            }
                            catch (FormatException)
                            {
                                val += COlpUtilMisc.DoubleToString(m_value, type);
                            }
                        }
                        else
                        {
                            val += COlpUtilMisc.DoubleToString(m_value, type);
                        }
                    }
                    else
                    { // for format if m_value is not set
                        if (!string.IsNullOrEmpty(m_sStringFormating))
                        {
                            try
                            {
                                val += string.Format(m_sStringFormating, string.Empty);
                            }
                            catch (FormatException)
                            {
                            }
                        }
                    }
                    return val + m_sDefault;
                }
            }

            /// <summary>
            /// Retreive the (double) value of the parameter
            /// </summary>
            public double Value
            {
                get
                {
                    return m_value;
                }
            }

            public double DefaultValue
            {
                get
                {
                    return m_defValue;
                }
                set
                {
                    m_defValue = value;
                }
            }

            /// <summary>
            /// Retreive increment enterer when the udm control is handled
            /// </summary>
            public double Increment
            {
                get
                {
                    return m_increment;
                }
            }

            public double Min
            {
                get
                {
                    return m_min;
                }
                set
                {
                    m_min = value;
                }
            }
            public double Max
            {
                get
                {
                    return m_max;
                }
                set
                {
                    m_max = value;
                }
            }

            public int Precision 
            {
                get
                {
                    return m_precision;
                }
            }

            public string StringFormatting
            {
                get
                {
                    return m_sStringFormating;
                }
                set
                {
                    m_sStringFormating = value;
                }
            }

            public string ValidatingRegex
            {
                get
                {
                    return m_sValidatingRegexString;
                }
                set
                {
                    m_sValidatingRegexString = value;
                }
            }
            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return m_valueChangedCallback != null;
                }
            }

            /// <summary>
            /// Runs the callbacj notified when the value changed is defined.
            /// </summary>
            public override void RunValueChangedCallback()
            {
                if (m_valueChangedCallback != null)
                {
                    if (m_valueChangedCallback is OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate)
                    {
                        ((OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate)m_valueChangedCallback)(Name, Data, Value);
                    }
                    else
                    {
                        ((OlpUtilParametersEditorDoubleValueChangedDelegate)m_valueChangedCallback)(Name, Value);
                    }
                }
            }

            /// <summary>
            /// virtual function to validate a new value given as a string
            /// </summary>
            /// <param name="newValue">new proposed value</param>
            /// <returns>true if the value is accepted</returns>
            public override bool ValidateValue(string newValue)
            {
                Regex r = new Regex(this.m_sValidatingRegexString);
                Match match = r.Match(newValue);
        
                if (match != null && match.Success && match.Groups.Count > 0)
                {
                    // ... cut unit whenever a unit is present in input
                    newValue = match.Groups[1].Value;
                }
                if (newValue == "")
                {
                    m_value = -999999.270471;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    double val = COlpUtilMisc.StringToDouble(newValue);
                    // If it'sonly numbers
                    return ValidateValue(val, false);
                }
            }
            public bool ValidateStringValue(string newValue)
            {
                Regex r = new Regex(this.m_sValidatingRegexString);
                Match match = r.Match(newValue);

                if (match != null && match.Success && match.Groups.Count > 0)
                {
                    // ... cut unit whenever a unit is present in input
                    newValue = match.Groups[1].Value;
                }
                if (newValue == "")
                {
                    m_value = -999999.270471;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    m_sValue = newValue;
                    return true;
                }
            }

            /// <summary>
            /// virtual function to validate a new value given the parameter initial information
            /// i.e m_value = val;
            /// </summary>
            /// <param name="val">new proposed value</param>
            /// <param name="bDefault">if true display " (def) behind the value</param>
            /// <returns>false if val is out of range, true otherwise</returns>
            public bool ValidateValue(double val, bool bDefault)
            {

                m_sDefault = bDefault ? " (def)" : "";
                if (Math.Abs(val + 999999.270471) < 0.01)
                {
                    m_value = -999999.270471;
                    m_sValue = null;
                    return true;
                }
                else
                {
                    if ((val < m_min) || (val > m_max))
                    {
                        return false;
                    }
                    else
                    {
                        m_value = val;
                        m_sValue = null;
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Edited class for object parameters
        /// </summary>
        protected class COlpUtilEditedObjectParameter : COlpUtilEditedParameter
        {
            protected ITxObject m_value; // could only be a ITxLocatableObject

            private string m_sValue;
            private System.Delegate m_valueChangedCallback;

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedObjectParameter(string name, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorObjectValueChangedDelegate valueChangedCallback)
                : base(name, editCallback)
            {
                m_value = null;
                m_sValue = null;
                m_valueChangedCallback = valueChangedCallback;
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedObjectParameter(string name, CEditedParamData data, OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback)
            {
                m_value = null;
                m_sValue = null;
                m_valueChangedCallback = valueChangedCallback;
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    // We found a non numerical value in due time
                    if (m_sValue != "" && m_sValue != null)
                    {
                        return m_sValue;
                    }

                    string val = "";

                    // means nothing has been entered (only string input in this case)
                    if (m_value != null)
                    {
                        val = m_value.Name;

                        // Find the collection
                        string strComponentName = string.Empty;
                        ITxObject objectCollection = m_value;
                        bool bHasComponentParent = false;
                        for (; objectCollection != null && bHasComponentParent == false; )
                        {
                            objectCollection = objectCollection.Collection;
                            bHasComponentParent = objectCollection is ITxComponent;
                        }

                        if (bHasComponentParent)
                        {
                            strComponentName = objectCollection.Name;
                        }

                        if (strComponentName != string.Empty)
                        {
                            val = strComponentName + "." + val;
                        }
                    }
                    return val;
                }
            }

            /// <summary>
            /// Retreive the (object) value of the parameter
            /// </summary>
            public ITxObject Value
            {
                get
                {
                    return m_value;
                }
            }
            
            /// <summary>
            /// Tells whether the callbacj notified when the value changed is defined.
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return m_valueChangedCallback != null;
                }
            }

            /// <summary>
            /// Runs the callbacj notified when the value changed is defined.
            /// </summary>
            public override void RunValueChangedCallback()
            {
                if (m_valueChangedCallback != null)
                {
                    if (m_valueChangedCallback is OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate)
                    {
                        ((OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate)m_valueChangedCallback)(Name, Data, Value);
                    }
                    else
                    {
                        ((OlpUtilParametersEditorObjectValueChangedDelegate)m_valueChangedCallback)(Name, Value);
                    }
                }
            }

            /// <summary>
            /// Virtual function to validate a string value but does nothing since our
            /// object are set through accessor with object reference
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public override bool ValidateValue(string newValue)
            {
                if (newValue == "")
                {
                    m_value = null;
                    return true;
                }
                return true;
            }

            /// <summary>
            /// Virtual function to validate an ITxLocatableObject value
            /// Always returns true (Overload the vm to implement any other behaviour)
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public virtual bool ValidateValue(ITxObject newValue)
            {
                if (newValue == null)
                {
                    m_value = null;
                    return true;
                }
                return true;
            }
        }

        /// <summary>
        /// Edited class for frame parameters
        /// </summary>
        protected class COlpUtilEditedFrameParameter : COlpUtilEditedObjectParameter
        {
            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedFrameParameter(string name, OlpUtilParametersEditorEditDelegate editCallback, OlpUtilParametersEditorObjectValueChangedDelegate valueChangedCallback)
                : base(name, editCallback, valueChangedCallback)
            {
            }

            /// <summary>
            /// Constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="editCallback">delegate used to call specific edition for the parameter (by the user,in place of edition with the control) defaut is null</param>
            public COlpUtilEditedFrameParameter(string name, CEditedParamData data, 
                OlpUtilMultiRobotParametersEditorEditDelegate editCallback, OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate valueChangedCallback)
                : base(name, data, editCallback, valueChangedCallback)
            {
            }
            
            /// <summary>
            /// Virtual function to validate a frame value
            /// Only TxFrame objects are stored
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public override bool ValidateValue(ITxObject newValue)
            {
                if (newValue == null)
                {
                    m_value = null;
                    return true;
                }
                else
                {
                    try
                    {
                        if (newValue.GetType() == typeof(TxFrame))
                        {
                            m_value = newValue;
                        }
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
        }

        protected class COlpUtilEditedArrayParameter : COlpUtilEditedParameter
        {
            private bool m_isEndNode;
            private int m_iLevel;

            public int Level
            {
                get
                {
                    return m_iLevel;
                }
                set
                {
                    m_iLevel = value;
                }
            }

            public bool IsEndNode
            {
                get
                {
                    return m_isEndNode;
                }
                set
                {
                    m_isEndNode = value;
                }
            }
            /// <summary>
            /// constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            public COlpUtilEditedArrayParameter(string name)
                : base(name, null)
            {
            }

            /// <summary>
            /// constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="iLevel">nesting level of the node</param>
            public COlpUtilEditedArrayParameter(string name, int iLevel)
                : base(name, null)
            {
                m_iLevel = iLevel;
            }

            /// <summary>
            /// constructor of the class for GUI / function call interaction
            /// </summary>
            /// <param name="name">name of the parameter to edit</param>
            /// <param name="bIsEndNode">flag indicating if current node is end node. If end node, its row is hidden</param>
            public COlpUtilEditedArrayParameter(string name, bool bIsEndNode)
                : base(name, null)
            {
                m_isEndNode = bIsEndNode;
            }

            public COlpUtilEditedArrayParameter(string name, CEditedParamData data)
                : base(name, data, null)
            {
            }

            /// <summary>
            /// Retreive the string value of the parameter
            /// </summary>
            public override string StringValue
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// always returns false
            /// </summary>
            public override bool IsValueChangedCallbackDefined
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// no action
            /// </summary>
            public override void RunValueChangedCallback()
            {
            }
            /// <summary>
            /// Virtual function to validate a (string) value as a new value of the parameter
            /// Always returns true
            /// </summary>
            /// <param name="newValue">new value</param>
            /// <returns>true</returns>
            public override bool ValidateValue(string newValue)
            {
                return true;
            }
        }   // COlpUtilEditedArrayParameter

        #region Fields

        private System.Windows.Forms.Label m_lblTitle;
        private System.Windows.Forms.ComboBox m_cboPotentialValues;
        private CCtrlOlpUtilNumericUpDown m_numEdit;
        private System.Windows.Forms.TextBox m_textBox;
        private TxObjEditBoxCtrl m_txObjEditBoxCtrl;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Width of the title bar prefixing the each parameters names
        /// </summary>
        private int m_iMaxParamLength = 100;

        /// <summary>
        /// data structure of currently edited objects
        /// </summary>
        private COlpUtilEditedParameter m_currEditedParam;

        private CEditedParamData m_currEditedParamData;


        // Current nesting level traversed when inserting new rows, level starts from 0
        private int m_iNestingLevel = -1;

        // Current form
        private Form m_currDlg;

        private Graphics m_graphics;

        // Used to store state expanded / collapsed state of nodes
        private List<bool> m_expandedNodes = new List<bool>();
        // In some circumstances the expand / collapsed state should not be saved
        private bool m_saveExpandedState = true;

        // Grid to display the parameters names and values
        private TxFlexGrid m_grid;

        // Index of current row
        private int m_iCurrentRow;

        // Index of current column
        private int m_iCurrentCol;

        // column titles
        private string[] m_columnTitles;

        // Flag set by OnParamContextMenuClear when executing the "clear" menu command
        protected bool m_bClearFlag;

        // List of added parameters (an enhanced and edited array)
        protected ArrayList m_paramList = null;

        // boolean e display grid access
        private bool m_bDisplayGridEnabled = true;

        #endregion

        public CCtrlOlpUtilParametersEditor()
        {
            if (IsInDesignMode)
            {
                DesignerInitializeComponent();
                return;
            }

            InitializeComponent();


            #region Grid preparation
            //==========================================================================

            m_grid.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;

            // Preparation of the grid
            HidePopupControls();

            m_paramList = new ArrayList();
            m_columnTitles = new string[m_grid.Cols.Count];
            m_grid.Cols.MinSize = 0;

            m_graphics = m_grid.CreateGraphics(); // Re-used for calculation of strings in AddParameter()
            #endregion
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilParametersEditor));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_cboPotentialValues = new System.Windows.Forms.ComboBox();
            this.m_grid = new Tecnomatix.Engineering.Ui.TxFlexGrid();
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.m_txObjEditBoxCtrl = new Tecnomatix.Engineering.Ui.TxObjEditBoxCtrl();
            this.m_numEdit = new CCtrlOlpUtilNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
            this.m_lblTitle.Name = "m_lblTitle";
            // 
            // m_cboPotentialValues
            // 
            this.m_cboPotentialValues.AllowDrop = true;
            resources.ApplyResources(this.m_cboPotentialValues, "m_cboPotentialValues");
            this.m_cboPotentialValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboPotentialValues.Name = "m_cboPotentialValues";
            this.m_cboPotentialValues.SelectionChangeCommitted += new System.EventHandler(this.m_cboPotentialValuesSelectedValueChangedCb);
            this.m_cboPotentialValues.Leave += new System.EventHandler(this.m_cboPotentialValues_Leave);
            // 
            // m_grid
            // 
            this.m_grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Both;
            resources.ApplyResources(this.m_grid, "m_grid");
            this.m_grid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.m_grid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.m_grid.Name = "m_grid";
            this.m_grid.Rows.Count = 1;
            this.m_grid.Rows.DefaultSize = 16;
            this.m_grid.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
            this.m_grid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.OnValidateEditCb);
            this.m_grid.Resize += new System.EventHandler(this.OnResizeGridCb);
            this.m_grid.Click += new System.EventHandler(this.OnGridClickEventCb);
            this.m_grid.BeforeScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.OnGridBeforeScrollEventCb);
            this.m_grid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnResizeColumnCb);
            this.m_grid.Validated += new System.EventHandler(this.OnValidatedCb);
            this.m_grid.Paint += new System.Windows.Forms.PaintEventHandler(this.OnGridRedrawCb);
            this.m_grid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.AfterCollapseCb);
            // 
            // m_textBox
            // 
            resources.ApplyResources(this.m_textBox, "m_textBox");
            this.m_textBox.Name = "m_textBox";
            this.m_textBox.Leave += new System.EventHandler(this.m_textBox_Leave);
            this.m_textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textBoxKeyUpCb);
            // 
            // m_txObjEditBoxCtrl
            // 
            this.m_txObjEditBoxCtrl.ListenToPick = true;
            resources.ApplyResources(this.m_txObjEditBoxCtrl, "m_txObjEditBoxCtrl");
            this.m_txObjEditBoxCtrl.Name = "m_txObjEditBoxCtrl";
            this.m_txObjEditBoxCtrl.Object = null;
            this.m_txObjEditBoxCtrl.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Entity;
            this.m_txObjEditBoxCtrl.ReadOnly = false;
            this.m_txObjEditBoxCtrl.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.AnyObject;
            this.m_txObjEditBoxCtrl.Leave += new System.EventHandler(this.m_txObjEditBoxCtrl_Leave);
            // 
            // m_numEdit
            // 
            resources.ApplyResources(this.m_numEdit, "m_numEdit");
            this.m_numEdit.Name = "m_numEdit";
            this.m_numEdit.Leave += new System.EventHandler(this.m_numEdit_Leave);
            this.m_numEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_numEditKeyUpCb);
            this.m_numEdit.ValueChanged += new System.EventHandler(this.m_numEditValueChanged);
            // 
            // CCtrlOlpUtilParametersEditor
            // 
            this.Controls.Add(this.m_txObjEditBoxCtrl);
            this.Controls.Add(this.m_textBox);
            this.Controls.Add(this.m_numEdit);
            this.Controls.Add(this.m_cboPotentialValues);
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_grid);
            resources.ApplyResources(this, "$this");
            this.Name = "CCtrlOlpUtilParametersEditor";
            this.Click += new System.EventHandler(this.OnGridClickEventCb);
            this.Leave += new System.EventHandler(this.OnLeaveCb);
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void DesignerInitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilParametersEditor));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
            this.m_lblTitle.Name = "m_lblTitle";
            // 
            // CCtrlOlpUtilParametersEditor
            // 
            this.Controls.Add(this.m_lblTitle);
            resources.ApplyResources(this, "$this");
            this.Name = "CCtrlOlpUtilParametersEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Properties

        /// <summary>
        /// retreive or set the name of the control (its title bar) if any
        /// </summary>
        public string Title
        {
            get
            {
                return m_lblTitle.Text;
            }
            set
            {
                m_lblTitle.Text = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// set the first column title of the control grid if any
        /// </summary>
        public string FirstColumnTitle
        {
            set
            {
                // default values
                m_columnTitles[0] = value;
            }
        }

        /// <summary>
        /// set the second column  title of the control grid if any
        /// </summary>
        public string SecondColumnTitle
        {
            set
            {
                m_columnTitles[1] = value;
            }
        }

        /// <summary>
        /// Setter for calling BeginUpdate() and EndUpdate() to pause or resume control processing
        /// Call this before and after calls to functions like AddIntParameter() etc. if these functions are called
        /// more than a few times to prevent the control from repeatedly doing a slow 
        /// DisplayGrid() 
        /// </summary>
        public bool DisplayGridEnabled
        {
            get
            {
                return m_bDisplayGridEnabled;
            }
            set
            {
                if (value)
                {
                    m_grid.EndUpdate();
                }
                else
                {
                    m_grid.BeginUpdate();
                }
                m_bDisplayGridEnabled = value;
            }
        }

        /// <summary>
        /// Collapses all the nodes of the tree
        /// </summary>
        protected virtual void CollapseAll()
        {
            m_grid.Tree.Show(0);
        }

        protected virtual void DisplayParameters()
        {
        }

        /// <summary>
        /// enables other derived classes to overriden defaults behaviors of RebuildPotentialValues
        /// </summary>
        /// <param name="param"></param>
        protected virtual void RebuildPotentialValue(ref COlpUtilEditedEnumParameter param)
        {
        }

        public virtual void DisplayAfterClearParameters()
        {
        }


        /// <summary>
        /// Initializes the column titles and the number of grid columns
        /// </summary>
        /// <param name="objectNb">number of value columns</param>
        public void Init(int objectNb)
        {
            if (objectNb == -99999)
            {
                objectNb = 1;
            }

            m_columnTitles = new string[objectNb + 1];
            m_columnTitles[0] = C_STR_PARAMETER;
            m_columnTitles[1] = C_STR_VALUE;
            m_grid.Cols.Count = objectNb + 1;

        }

        public void SetColumnTitle(int columnIdx, string title)
        {
            if (columnIdx > 0
                && columnIdx < m_columnTitles.Length)
            {
                m_columnTitles[columnIdx] = title;
            }
        }

        /// <summary>
        /// Remove all parameters from control grid
        /// </summary>
        /// <remarks>
        /// The editor form is the only object to call this function
        /// </remarks>
        public void Clear()
        {
            CancelEdition();
            m_paramList.Clear();
            m_grid.Rows.RemoveRange(1, m_grid.Rows.Count - 1);
            DisplayGrid();
        }

        /// <summary>
        /// Remove values from control grid
        /// </summary>
        public void ClearValues()
        {
            TerminateEdition();
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                if (param.GetType() == typeof(COlpUtilEditedStringParameter))
                {
                    ((COlpUtilEditedStringParameter)param).ValidateValue(null);
                }
                else if (param.GetType() == typeof(COlpUtilEditedIntegerParameter))
                {
                    ((COlpUtilEditedIntegerParameter)param).ValidateValue(-99999,false);
                }
                else if (param.GetType() == typeof(COlpUtilEditedInt64Parameter))
                {
                    ((COlpUtilEditedInt64Parameter)param).ValidateValue(-99999, false);
                }
                else if (param.GetType() == typeof(COlpUtilEditedDoubleParameter))
                {
                    ((COlpUtilEditedDoubleParameter)param).ValidateValue(-999999.270471, false);
                }
                else if (param.GetType() == typeof(COlpUtilEditedFrameParameter))
                {
                    ((COlpUtilEditedFrameParameter)param).ValidateValue((ITxObject)null);
                }
                else
                {
                    (param as COlpUtilEditedStringParameter)?.ValidateValue(null);
                }
            }
            DisplayGrid();
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Removes the currently edited parameter from the list of parameter and hides the edit control
        /// </summary>
        private void CancelEdition()
        {
            m_currEditedParam = null;
            HidePopupControls();
        }

        /// <summary>
        /// Validates the currently edited parameter, if any in order to create a parameter from the control
        /// </summary>
        private void TerminateEdition()
        {
            if (m_currEditedParam == null) return;

            bool bValid = ValidateEdition();
            HidePopupControls();
            if (bValid)
            {
                DisplayGrid();
                m_bClearFlag = false;
                NotifyValueChangedEvent(m_currEditedParam);
            }
            m_currEditedParam = null;
        }

        /// <summary>
        /// Validates the value of the currently edited parameter if any
        /// </summary>
        /// <returns>Tell whether the currently edited parameter (if any) was validated</returns>
        private bool ValidateEdition()
        {
            bool bValid = false;
            if (m_currEditedParam.GetType() == typeof(COlpUtilEditedStringParameter))
            {
                ((COlpUtilEditedStringParameter)m_currEditedParam).ValidateValue(m_textBox.Text);
            }

            else if (m_currEditedParam.GetType() == typeof(COlpUtilEditedInt64Parameter))
            {
                Int64 val = (Int64)m_numEdit.Value;

                if (m_numEdit.Text == String.Empty)
                {
                    val = -99999;
                }
                // If it'sonly numbers
                if (m_currEditedParam != null)
                    bValid = ((COlpUtilEditedInt64Parameter)(m_currEditedParam)).ValidateValue(val, false);
            }

            else if (m_currEditedParam.GetType() == typeof(COlpUtilEditedIntegerParameter))
            {
                int val = (int)m_numEdit.Value;

                if (m_numEdit.Text == String.Empty)
                {
                    val = -99999;
                }
                // If it'sonly numbers
                if (m_currEditedParam != null)
                    bValid = ((COlpUtilEditedIntegerParameter)(m_currEditedParam)).ValidateValue(val, false);
            }

            else if (m_currEditedParam.GetType() == typeof(COlpUtilEditedDoubleParameter))
            {
                double val = (double)m_numEdit.Value;
                if (m_numEdit.Text == String.Empty)
                {
                    val = -999999.270471;
                }

                // If it'sonly numbers
                if (m_currEditedParam != null)
                {
                    COlpUtilEditedDoubleParameter doubleParam = ((COlpUtilEditedDoubleParameter)m_currEditedParam);
                    if (doubleParam.Precision == 0 && val != -999999.270471)
                    {
                        double fTruncatedVal = (int)val;
                        val = fTruncatedVal;
                    }

                    bValid = doubleParam.ValidateValue(val, false);
                }
            }
            else if (m_currEditedParam.GetType() == typeof(COlpUtilEditedFrameParameter))
            {

                ITxObject val = m_txObjEditBoxCtrl.Object;

                bValid = ((COlpUtilEditedFrameParameter)(m_currEditedParam)).ValidateValue(val);
                m_txObjEditBoxCtrl.Text = string.Empty;
            }

            return bValid;
        }

        /// <summary>
        /// Updates the value of the currently edited parameter if any
        /// </summary>
        private void UpdateEdition()
        {
            if (m_currEditedParam == null) return;

            if (ValidateEdition())
            {
                m_bClearFlag = false;
                NotifyValueChangedEvent(m_currEditedParam);
            }
        }
        #endregion

        #region OLP Parameters handling interface

        #region IntegerParameters

        /// <summary>
        /// Adds an integer parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddIntParameter(string paramName, CEditedParamData data, string unit, int min, int max,
            OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedIntegerParameter param = new COlpUtilEditedIntegerParameter(paramName, data, unit, min, max, C_DEFAULT_INT_INCREMENT, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddIntParameter(string paramName, string unit, int min, int max,
            OlpUtilParametersEditorIntegerValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback = null)
        {
            COlpUtilEditedIntegerParameter param = new COlpUtilEditedIntegerParameter(paramName, unit, min, max, C_DEFAULT_INT_INCREMENT, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control with increment flexibility on the description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="increment">the numeric increment</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddIntParameter(string paramName, CEditedParamData data, string unit, int min, int max, int increment,
            OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedIntegerParameter param = new COlpUtilEditedIntegerParameter(paramName, data, unit, min, max, increment, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control with increment flexibility on the description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="increment">numeric increment</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddIntParameter(string paramName, string unit, int min, int max, int increment,
            OlpUtilParametersEditorIntegerValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedIntegerParameter param = new COlpUtilEditedIntegerParameter(paramName, unit, min, max, increment, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }
        #endregion IntegerParameters

        #region Int64Parameters
        /// <summary>
        /// Adds an integer parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddInt64Parameter(string paramName, CEditedParamData data, string unit, Int64 min, Int64 max,
            OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedInt64Parameter param = new COlpUtilEditedInt64Parameter(paramName, data, unit, min, max, C_DEFAULT_INT_INCREMENT, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddInt64Parameter(string paramName, string unit, Int64 min, Int64 max,
            OlpUtilParametersEditorInt64ValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedInt64Parameter param = new COlpUtilEditedInt64Parameter(paramName, unit, min, max, C_DEFAULT_INT_INCREMENT, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control with increment flexibility on the description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="increment">the numeric increment</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddInt64Parameter(string paramName, CEditedParamData data, string unit, Int64 min, Int64 max, int increment,
            OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedInt64Parameter param = new COlpUtilEditedInt64Parameter(paramName, data, unit, min, max, increment, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an integer parameter to this control with increment flexibility on the description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="increment">numeric increment</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddInt64Parameter(string paramName, string unit, Int64 min, Int64 max, int increment,
            OlpUtilParametersEditorInt64ValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedInt64Parameter param = new COlpUtilEditedInt64Parameter(paramName, unit, min, max, increment, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }
        #endregion Int64Parameters

        #region DoubleParameters
        /// <summary>
        /// Adds a double parameter to this control with a specific string formatting
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="increment">the numeric increment</param>
        /// <param name="stringFormatting">format used to display the value</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, double min, double max, double increment, string stringFormatting,
            OlpUtilParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedDoubleParameter param = new COlpUtilEditedDoubleParameter(paramName, string.Empty, min, max, -99999, increment, editCallback, valueChangedCallback);
            param.StringFormatting = stringFormatting;
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a double parameter to this control with a decimal precision description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="precision">number of decimals</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, string unit, double min, double max, int precision, double increment,
            OlpUtilParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedDoubleParameter param = new COlpUtilEditedDoubleParameter(paramName, unit, min, max, precision, increment, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a double parameter to this control with increment flexibility on the description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="precision">number of decimals</param>
        /// <param name="increment">the numeric increment</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, CEditedParamData data, string unit, double min, double max, int precision, double increment,
            OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedDoubleParameter param = new COlpUtilEditedDoubleParameter(paramName, data, unit, min, max, precision, increment, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a double parameter to this control with a decimal precision description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="precision">number of decimals</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, string unit, double min, double max, int precision,
            OlpUtilParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback = null)
        {
            COlpUtilEditedDoubleParameter param = new COlpUtilEditedDoubleParameter(paramName, unit, min, max, precision, C_DEFAULT_DOUBLE_INCREMENT, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a double parameter to this control with a decimal precision description
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="precision">number of decimals</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, CEditedParamData data, string unit, double min, double max, int precision,
            OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedDoubleParameter param = new COlpUtilEditedDoubleParameter(paramName, data, unit, min, max, precision, C_DEFAULT_DOUBLE_INCREMENT, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a double parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="min">minimal value</param>
        /// <param name="max">maximal value</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, CEditedParamData data, string unit, double min, double max,
            OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            AddDoubleParameter(paramName, data, unit, min, max, -99999, valueChangedCallback, editCallback);
        }

        /// <summary>
        /// Adds a double parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="unit">the parameter unit</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddDoubleParameter(string paramName, string unit, double min, double max,
            OlpUtilParametersEditorDoubleValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback = null)
        {
            AddDoubleParameter(paramName, unit, min, max, -99999, valueChangedCallback, editCallback);
        }
        #endregion DoubleParameters

        #region ObjectParameters

        /// <summary>
        /// Adds a Frame parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="valueChangedCallback">delegate called each time the value of the parameter changes</param>
        /// <param name="editCallback">delegate used to call specific edit mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddFrameParameter(string paramName,
            OlpUtilParametersEditorObjectValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedFrameParameter param = new COlpUtilEditedFrameParameter(paramName, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds a Frame parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddFrameParameter(string paramName, CEditedParamData data,
            OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedFrameParameter param = new COlpUtilEditedFrameParameter(paramName, data, editCallback, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        #endregion ObjectParameters

        #region StringParameters

        /// <summary>
        /// Adds an string parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="valueChangedCallback">delegate used to call the parameter each time its value changes</param>
        /// <param name="editCallback">hides the control if not null and directly brings up a custom editor on invocation</param>
        public void AddStringParameter(string paramName,
            OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback,
            OlpUtilParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedStringParameter param = new COlpUtilEditedStringParameter(paramName, editCallback, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            if (editCallback != null)
            {
                m_grid.Rows[param.RowKey].AllowEditing = false;
            }
            else
            {
                m_grid.Rows[param.RowKey].AllowEditing = true;
            }
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an string parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="editCallback">delegate used to call specific edit_mode for the parameter (instead of manipulation through the control), default value is null</param>
        public void AddStringParameter(string paramName, CEditedParamData data,
            OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback,
            OlpUtilMultiRobotParametersEditorEditDelegate editCallback)
        {
            COlpUtilEditedStringParameter param = new COlpUtilEditedStringParameter(paramName, data, editCallback, valueChangedCallback);
            AddParameter(param);
            if (editCallback != null)
            {
                m_grid.Rows[param.RowKey].AllowEditing = false;
            }
            else
            {
                m_grid.Rows[param.RowKey].AllowEditing = true;
            }
            m_grid.Cols[0].AllowEditing = false;
        }

        public void AddReadOnlyStringParameter(string paramName)
        {
            COlpUtilEditedStringParameter param = new COlpUtilEditedStringParameter(paramName, null, null);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            param.AllowEdit = false;
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        public void AddReadOnlyStringParameter(string paramName, CEditedParamData data)
        {
            COlpUtilEditedStringParameter param = new COlpUtilEditedStringParameter(paramName, data, null, null);
            AddParameter(param);
            param.AllowEdit = false;
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }
        #endregion StringParameters

        #region EnumParameters

        /// <summary>
        /// Adds an enum parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="potentialValues">list of possible values in a string Array</param>
        /// <param name="valueChangedCallback">delegate called each time the value of the parameter changes</param>
        public void AddEnumParameter(string paramName, StringCollection potentialValues,
            OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback)
        {
            AddEnumParameter(paramName, potentialValues, true, valueChangedCallback);
        }

        /// <summary>
        /// Adds an enum parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="potentialValues">list of possible values in a string Array</param>
        /// <param name="valueChangedCallback">delegate called each time the value of the parameter changes</param>
        public void AddEnumParameter(string paramName, CEditedParamData data, StringCollection potentialValues,
            OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback)
        {
            AddEnumParameter(paramName, data, potentialValues, true, valueChangedCallback);
        }

        /// <summary>
        /// Adds an enum parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="potentialValues">list of possible values in a string Array</param>
        /// <param name="bAddCurrentValueInCombo">true if current value should be added to the list</param>
        /// <param name="valueChangedCallback">delegate called each time the value of the parameter changes</param>
        public void AddEnumParameter(string paramName, StringCollection potentialValues, bool bAddCurrentValueInCombo,
            OlpUtilParametersEditorStringValueChangedDelegate valueChangedCallback)
        {
            COlpUtilEditedEnumParameter param =
                new COlpUtilEditedEnumParameter(paramName, potentialValues, bAddCurrentValueInCombo, null, valueChangedCallback);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        /// <summary>
        /// Adds an enum parameter to this control
        /// </summary>
        /// <param name="paramName">name of the parameter</param>
        /// <param name="potentialValues">list of possible values in a string Array</param>
        /// <param name="bAddCurrentValueInCombo">true if current value should be added to the list</param>
        /// <param name="valueChangedCallback">delegate called each time the value of the parameter changes</param>
        public void AddEnumParameter(string paramName, CEditedParamData data, StringCollection potentialValues, bool bAddCurrentValueInCombo,
            OlpUtilMultiRobotParametersEditorStringValueChangedDelegate valueChangedCallback)
        {
            COlpUtilEditedEnumParameter param = new COlpUtilEditedEnumParameter(paramName, data, potentialValues, bAddCurrentValueInCombo,
                null, valueChangedCallback);
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }
        #endregion EnumParameters

        #region Arrays

        /// <summary>
        /// Basic constructor with only name
        /// </summary>
        /// <param name="paramName"></param>
        public void AddArrayParameter(string paramName)
        {
            COlpUtilEditedArrayParameter param = new COlpUtilEditedArrayParameter(paramName);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        public void AddArrayParameter(string paramName, int level)
        {
            COlpUtilEditedArrayParameter param = new COlpUtilEditedArrayParameter(paramName, level);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        public void AddArrayParameter(string paramName, bool bIsEndNode)
        {
            COlpUtilEditedArrayParameter param = new COlpUtilEditedArrayParameter(paramName,bIsEndNode);
            if (m_currEditedParamData != null)
            {
                param.Data = m_currEditedParamData;
            }
            AddParameter(param);
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        public void AddArrayParameter(string paramName, CEditedParamData data)
        {
            COlpUtilEditedArrayParameter param = new COlpUtilEditedArrayParameter(paramName, data);
            AddParameter(param);
            param.AllowEdit = false;
            m_grid.Rows[param.RowKey].AllowEditing = false;
            m_grid.Cols[0].AllowEditing = false;
        }

        #endregion Arrays

        #region Get / Set Parameter

        #region Integer Parameter

        /// <summary>
        /// Retreive the integer value of an integer parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>integer value of the parameter</returns>
        public int GetIntValue(string paramName)
        {
            int columnKey = 1;
            return GetIntValue(paramName, columnKey);
        }

        public int GetIntValue(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedIntegerParameter param)
            {
                return param.Value;
            }
            return -99999;
        }

        /// <summary>
        /// Sets the integer value of an integer parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetIntValue(string paramName, int val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetIntValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the integer value of an integer parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetIntValue(string paramName, int columnKey, int val)
        {
            SetIntValue(paramName, columnKey, val, false);
        }

        /// <summary>
        /// Sets the integer value of an integer parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        /// <param name="bDefault">if true display " (def) to the few the parameter</param>
        public void SetIntValue(string paramName, int val, bool bDefault)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetIntValue(paramName, columnKey, val, bDefault);
        }

        /// <summary>
        /// Sets the integer value of an integer parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        /// <param name="bDefault">if true display " (def) to the few the parameter</param>
        public void SetIntValue(string paramName, int columnKey, int val, bool bDefault)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedIntegerParameter param)
            {
                if (param.ValidateValue(val, bDefault))
                {
                    DisplayGrid();
                }
            }
        }

        /// <summary>
        /// Sets the value of an integer parameter (named) using a string as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetIntValue(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetIntValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the value of an integer parameter (named) using a string as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetIntValue(string paramName, int columnKey, string val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedIntegerParameter param)
            {
                if (param.ValidateStringValue(val))
                {
                    DisplayGrid();
                }
            }
        }
        #endregion IntegerParameter

        #region Int64 Parameter

        /// <summary>
        /// Retreive the Int64 value of an Int64 parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>Int64 value of the parameter</returns>
        public Int64 GetInt64Value(string paramName)
        {
            int columnKey = 1;
            return GetInt64Value(paramName, columnKey);
        }

        public Int64 GetInt64Value(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedInt64Parameter param)
            {
                return param.Value;
            }
            return -99999;
        }

        /// <summary>
        /// Sets the Int64 value of an Int64 parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetInt64Value(string paramName, Int64 val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetInt64Value(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the Int64 value of an Int64 parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetInt64Value(string paramName, int columnKey, Int64 val)
        {
            SetInt64Value(paramName, columnKey, val, false);
        }

        /// <summary>
        /// Sets the Int64 value of an Int64 parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        /// <param name="bDefault">if true display " (def) to the few the parameter</param>
        public void SetInt64Value(string paramName, Int64 val, bool bDefault)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetInt64Value(paramName, columnKey, val, bDefault);
        }
        public void SetInt64Value(string paramName, int columnKey, Int64 val, bool bDefault)
        {
            if ((NameToParam(paramName, columnKey) is COlpUtilEditedInt64Parameter param) && param.ValidateValue(val, bDefault))
            {
                DisplayGrid();
            }
        }
        /// <summary>
        /// Sets the single input string value of an Int64 parameter (named) 
        /// /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">string representation of some Int64 value to set</param>
        public void SetInt64Value(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetInt64Value(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the single input string value of an Int64 parameter (named) 
        /// /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">string representation of some Int64 value to set</param>
        public void SetInt64Value(string paramName, int columnKey, string val)
        {
            if ((NameToParam(paramName, columnKey) is COlpUtilEditedInt64Parameter param) && param.ValidateStringValue(val))
            {
                DisplayGrid();
            }
        }

        #endregion Int64 Parameter

        #region Double Parameter

        /// <summary>
        /// Retreive the double value of a double parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>double value of the parameter</returns>
        public double GetDoubleValue(string paramName)
        {
            int columnKey = 1;
            return GetDoubleValue(paramName, columnKey);
        }

        public double GetDoubleValue(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedDoubleParameter param)
            {
                return param.Value;
            }
            return -999999.270471;
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a double as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetDoubleValue(string paramName, double val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetDoubleValue(paramName, columnKey, val, false);
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a double as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetDoubleValue(string paramName, int columnKey, double val)
        {
            SetDoubleValue(paramName, columnKey, val, false);
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a string as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetDoubleValue(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetDoubleValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a string as input
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetDoubleValue(string paramName, int columnKey, string val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedDoubleParameter param)
            {
                if (param.ValidateStringValue(val))
                {
                    DisplayGrid();
                }
            }
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a double as input and indicates if it's from defaults
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        /// <param name="bDefault">if true display " (def) to the few the parameter</param>
        public void SetDoubleValue(string paramName, double val, bool bDefault)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetDoubleValue(paramName, columnKey, val, bDefault);
        }

        /// <summary>
        /// Sets the double value of a double parameter (named) using a double as input and indicates if it's from defaults
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        /// <param name="bDefault">if true display " (def) to the few the parameter</param>
        public void SetDoubleValue(string paramName, int columnKey, double val, bool bDefault)
        {

            if (NameToParam(paramName, columnKey) is COlpUtilEditedDoubleParameter param)
            {
                if (val != -999999.270471)
                {
                    if (val > param.Max)
                    {
                        param.Max = val;
                    }
                    if (val < param.Min)
                    {
                        param.Min = val;
                    }
                }
                if (param.ValidateValue(val, bDefault))
                {
                    DisplayGrid();
                }
            }
        }
        #endregion Double Parameter

        #region Frame Parameter

        /// <summary>
        /// Retreive the object value of an object parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>object value of the parameter</returns>
        public ITxObject GetFrameValue(string paramName)
        {
            int columnKey = 1;
            return GetFrameValue(paramName, columnKey);
        }

        public ITxObject GetFrameValue(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedFrameParameter param)
            {
                return param.Value;
            }
            return null;
        }

        /// <summary>
        /// Stores a object value in the controler value
        /// </summary>
        /// <param name="paramName">name of the parameter to edit</param>
        /// <param name="val">new value to set</param>
        public void SetFrameValue(string paramName, ITxObject val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetFrameValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Stores a object value in the controler value
        /// </summary>
        /// <param name="paramName">name of the parameter to edit</param>
        /// <param name="val">new value to set</param>
        public void SetFrameValue(string paramName, int columnKey, ITxObject val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedFrameParameter param)
            {
                if (param.ValidateValue(val))
                {
                    DisplayGrid();
                }
            }
        }

        /// <summary>
        /// Stores a object value in the controler value
        /// </summary>
        /// <remarks>
        /// The only effect is to invalidate the current value since the object reference cannot be retreived through a string
        /// </remarks>
        public void SetFrameValue(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetFrameValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Stores a object value in the controler value
        /// </summary>
        /// <remarks>
        /// The only effect is to invalidate the current value since the object reference cannot be retreived through a string
        /// </remarks>
        public void SetFrameValue(string paramName, int columnKey, string val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedFrameParameter param)
            {
                if (param.ValidateValue(val))
                {
                    DisplayGrid();
                }
            }
        }

        #endregion Object Parameter

        #region String Parameter

        /// <summary>
        /// Retreive the string value of a string parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>string value of the parameter</returns>
        public string GetStringValue(string paramName)
        {
            int columnKey = 1;
            return GetStringValue(paramName, columnKey);
        }

        public string GetStringValue(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedStringParameter param)
            {
                return param.Value;
            }
            return null;
        }

        /// <summary>
        /// Sets the string value of a string parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetStringValue(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetStringValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the string value of a string parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="val">value to set</param>
        public void SetStringValue(string paramName, int columnKey, string val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedStringParameter param)
            {
                if (param.ValidateValue(val))
                {
                    DisplayGrid();
                }
            }
        }
        #endregion String Parameter

        #region Enum Parameter

        /// <summary>
        /// Retreive the string value of an enum parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <returns>enum value of the parameter</returns>
        public string GetEnumValue(string paramName)
        {
            int columnKey = 1;
            return GetEnumValue(paramName, columnKey);
        }

        public string GetEnumValue(string paramName, int columnKey)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedEnumParameter param)
            {
                return param.Value;
            }
            return null;
        }
        /// <summary>
        /// Sets the string value of an enum parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        public void SetEnumValue(string paramName, string val)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            SetEnumValue(paramName, columnKey, val);
        }

        /// <summary>
        /// Sets the string value of an enum parameter (named)
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        public void SetEnumValue(string paramName, int columnKey, string val)
        {
            if (NameToParam(paramName, columnKey) is COlpUtilEditedEnumParameter param)
            {
                if (param.ValidateValue(val))
                {
                    DisplayGrid();
                }
            }
        }
        #endregion Enum Parameter

        #endregion

        #endregion

        #region Allow / Disallow Parameter Edition

        /// <summary>
        /// Allows / Disallows the edition of a named parameter
        /// </summary>
        /// <param name="paramName">name of the parameter the edit state we want to set</param>
        /// <param name="bAllowEdit">false if disallowing edition</param>
        public void AllowEditParameter(string paramName, bool bAllowEdit)
        {
            int columnKey = 1;
            if (CurrEditedData != null)
            {
                columnKey = CurrEditedData.ColumnKey;
            }
            AllowEditParameter(paramName, columnKey, bAllowEdit);
        }

        /// <summary>
        /// Allows / Disallows the edition of a named parameter
        /// </summary>
        /// <param name="paramName">name of the parameter the edit state we want to set</param>
        /// <param name="bAllowEdit">false if disallowing edition</param>
        public void AllowEditParameter(string paramName, int columnKey, bool bAllowEdit)
        {
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                if (param.Name.ToLower() == paramName.ToLower() && param.ColumnKey == columnKey)
                {
                    param.AllowEdit = bAllowEdit;
                    m_grid.Rows[param.m_iRowKey].AllowEditing = bAllowEdit;
                    break;
                }
            }
            m_grid.Cols[0].AllowEditing = false;
        }

        #endregion

        #region Properties

        protected internal CEditedParamData CurrEditedData
        {
            get
            {
                if (m_currEditedParam == null)
                    return m_currEditedParamData;
                else
                    return m_currEditedParam.Data;
            }

            set
            {
                m_currEditedParamData = value;
            }
        }

        protected Form CurrDlg
        {
            get
            {
                return m_currDlg;
            }

            set
            {
                m_currDlg = value;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Adds a parameter to the grid
        /// </summary>
        /// <param name="param">parameter to add</param>
        private void AddParameter(COlpUtilEditedParameter param)
        {
            m_grid.Tree.Column = 0;
            bool bNewRow = false;

            // First column is for tree display - ensure node is added on first column

            if (param.ColumnKey == 1)
            {
                // set the param key. If its column key equals 1, then it is the first row.
                bNewRow = true;
                param.RowKey = m_grid.Rows.Count;
            }
            else
            {
                // row were added previously via functions like AddIntParameter
                bNewRow = false;
                COlpUtilEditedParameter ePreviousRowParam = NameToParam(param.Name, 1);
                if (ePreviousRowParam != null)
                {
                    param.RowKey = ePreviousRowParam.RowKey;
                }
            }

            m_paramList.Add(param);
            COlpUtilEditedArrayParameter arrayParam = param as COlpUtilEditedArrayParameter;

            if (bNewRow == true)
            {
                if (arrayParam != null)
                {
                    if (!arrayParam.IsEndNode)
                    {
                        m_expandedNodes.Add(false);
                        m_grid.Rows.InsertNode(param.RowKey, arrayParam.Level);
                    }
                    else
                    {
                        m_grid.Rows.InsertNode(param.RowKey, -1);
                        // Hide the row of the end node
                        m_grid.Rows[param.RowKey].Visible = false;
                    }
                }
                else
                {
                    m_grid.Rows.Add();
                }
                // Override the default style to left align the first column
                m_grid.Rows[param.RowKey].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            }
            // 
            // Store max length of the parameter names so that the title column width can be altered after adding the parameter
            SizeF strRetSize = m_graphics.MeasureString(param.Name, m_grid.Font);
            int iRetColumnLength = (int)(Math.Ceiling(strRetSize.Width)) + 1;
            
            if (arrayParam != null)
            {
                // track the current nesting level which adds check box widths to the column
                if (arrayParam.IsEndNode)
                {
                    m_iNestingLevel--;
                }
                else
                {
                    m_iNestingLevel = arrayParam.Level;
                }
            }
            iRetColumnLength += ((m_iNestingLevel + 1) * C_INT_GROUP_CHECKBOX_WIDTH);
            
            if (iRetColumnLength > m_iMaxParamLength)
            {
                m_iMaxParamLength = iRetColumnLength;
            }
            DisplayGrid();
        }

        /// <summary>
        /// From a row and a column, retreives a parameter in the parameter list
        /// </summary>
        /// <param name="rowKey">row key of the parameter to retreive</param>
        /// <param name="colKey">column key of the parameter to retreive</param>
        /// <returns>the parameter, null if not found</returns>
        private COlpUtilEditedParameter RowColKeyToParam(int rowKey, int colKey)
        {
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                if ((param.RowKey == rowKey) && (param.ColumnKey == colKey))
                {
                    return param;
                }
            }
            return null;
        }

        /// <summary>
        /// From a name and a column, retreives a parameter in the parameter list
        /// </summary>
        /// <param name="paramName">name of the parameter to retreive</param>
        /// <param name="idx">column key of the parameter to retreive</param>
        /// <returns>the parameter, null if not found</returns>
        private COlpUtilEditedParameter NameToParam(string paramName, int idx)
        {
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                if ((param.Name == paramName) && (param.ColumnKey == idx))
                {
                    return param;
                }
            }
            return null;
        }

        /// <summary>
        /// Run the callback specified for the parameter, if any and if it requires such a callback
        /// after the parameter is changed
        /// </summary>
        /// <param name="param">parameter to notify</param>
        private void NotifyValueChangedEvent(COlpUtilEditedParameter param)
        {
            if (param != null)
            {
                param.RunValueChangedCallback();
            }
        }
        #endregion
        #region Cell Edition

        /// <summary>
        /// Hides the edition controls
        /// </summary>
        private void HidePopupControls()
        {
            if (m_cboPotentialValues.Visible)
            {
                m_cboPotentialValues.Visible = false;
            }

            if (m_numEdit.Visible)
            {
                m_numEdit.Visible = false;
            }

            if (m_textBox.Visible)
            {
                m_textBox.Visible = false;
            }

            if (m_txObjEditBoxCtrl.Visible)
            {
                m_txObjEditBoxCtrl.HideErrorWindow();
                m_txObjEditBoxCtrl.Visible = false;
            }
        }

        /// <summary>
        /// Graphically displays the popup edito for the ENUM parameters
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupEnumPotentialValues(COlpUtilEditedEnumParameter param)
        {
            // Popup the comboBox
            m_cboPotentialValues.Items.Clear();
            // set current parameter for later save
            m_currEditedParam = param;
            // Store the data part of the parameter for later use such as in DisplayGrid
            CurrEditedData = param.Data;

            // Let derived classes rebuild the potential values of the edited parameter
            RebuildPotentialValue(ref param);

            // Add the items from the current parameter
            foreach (string text in param.PotentialValues)
            {
                m_cboPotentialValues.Items.Add(text);
            }
            if (!m_cboPotentialValues.Items.Contains(param.StringValue) && param.ShouldCurrentValueBeAddedToPotentialValues)
            {
                m_cboPotentialValues.Items.Insert(0, param.StringValue);
            }
            try
            {
                m_cboPotentialValues.SelectedIndex = m_cboPotentialValues.Items.IndexOf(param.StringValue);
            }
            catch
            {
            }

            // Initialize combobox postion
            PopupEditControlOnCell(param, m_cboPotentialValues);

            // Show potential values to edit
            m_cboPotentialValues.DroppedDown = true;

            // save values again due to having them lost
            m_currEditedParam = param;
            CurrEditedData = param.Data;
        }

        private void PopupDecimalEditor(decimal currVal, decimal min, decimal max, int decimalPlace, double increment, COlpUtilEditedParameter param)
        {
            // NumericUpDown edition
            m_currEditedParam = null;
            m_numEdit.Minimum = min;
            m_numEdit.Maximum = max;
            m_numEdit.DecimalPlaces = decimalPlace;
            m_numEdit.Increment = COlpUtilMisc.StringToDecimal(COlpUtilMisc.DoubleToString(increment));
            m_numEdit.Value = currVal;

            // Initialize control position
            PopupEditControlOnCell(param, m_numEdit);

            // Save param and Data, needed for consistency in DisplayGrid
            m_currEditedParam = param;
            CurrEditedData = param.Data;
        }

        /// <summary>
        /// Graphically displays the popup editor for string parameters 
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupStringEditor(COlpUtilEditedParameter param)
        {
            // TextBox edition
            m_textBox.Text = param.StringValue;

            // Set the maximum length that the textbox can take
            COlpUtilEditedStringParameter stringParam = param as COlpUtilEditedStringParameter;
            if (stringParam != null)
            {
                m_textBox.MaxLength = stringParam.MaxLength;
            }
            // Initialize control position
            PopupEditControlOnCell(param, m_textBox);

            // Save param and Data, needed for consistency in DisplayGrid
            m_currEditedParam = param;
            CurrEditedData = param.Data;
        }

        /// <summary>
        /// Graphically displays the popup editor for integer parameters 
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupIntegerEditor(COlpUtilEditedIntegerParameter param)
        {
            decimal currVal = 0;
            // get the current value of param
            if (param.Value != -99999)
            {
                currVal = param.Value;
            }

            // Limit the cursor at its initial val if lower than min
            if (currVal < param.Min)
            {
                currVal = param.Min;
            }

            // Increment
            int increment = 1;
            if (param.Increment > 0)
            {
                increment = param.Increment;
            }
            PopupDecimalEditor(currVal, param.Min, param.Max, 0, increment, param);
        }

        /// <summary>
        /// Graphically displays the popup editor for integer parameters 
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupInt64Editor(COlpUtilEditedInt64Parameter param)
        {
            decimal currVal = 0;
            // get the current value of param
            if (param.Value != -99999)
            {
                currVal = param.Value;
            }

            // Limit the cursor at its initial val if lower than min
            if (currVal < param.Min)
            {
                currVal = param.Min;
            }

            // Increment
            int increment = 1;
            if (param.Increment > 0)
            {
                increment = param.Increment;
            }
            PopupDecimalEditor(currVal, param.Min, param.Max, 0, increment, param);
        }

        /// <summary>
        /// Graphically displays the popup editor for double parameters 
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupDoubleEditor(COlpUtilEditedDoubleParameter param)
        {
            // fixed value range used if the parameter range cannot be converted
            decimal min = new decimal(-1000000);
            decimal max = new decimal(1000000);

            try
            {
                min = (decimal)param.Min;
                max = (decimal)param.Max;
            }
            catch
            {
                ;
            }

            // default value
            decimal currVal = 0;

            if (param.Value != -999999.270471)
            {
                try
                {
                    currVal = (decimal)param.Value;
                }
                catch
                {
                    ;
                }
            }

            // Limit the cursor at its initial val if lower than min
            if (currVal < min)
            {
                currVal = min;
            }

            int decimalPlace = 3;
            if (param.Precision >= 0)
            {
                decimalPlace = param.Precision;
            }

            // Increment
            double increment = 1;
            if (param.Increment > 0)
            {
                increment = param.Increment;
            }


            PopupDecimalEditor(currVal, min, max, decimalPlace,
                 increment, param);
        }

        /// <summary>
        /// Graphically displays the popup editor for object parameter  
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void PopupObjectEditBox(COlpUtilEditedObjectParameter param)
        {
            // Restrict picking to frames for frame parameters

            if (param.GetType() == typeof(COlpUtilEditedFrameParameter))
            {
                m_txObjEditBoxCtrl.ValidatorType = TxValidatorType.Frame;
            }

            // Initialize control position
            PopupEditControlOnCell(param, m_txObjEditBoxCtrl);

            // Save object value
            ITxObject val = null;
            if (param.Value != null)
            {
                try
                {
                    val = param.Value;
                }
                catch
                {
                    ;
                }
            }
            m_txObjEditBoxCtrl.Object = val;

            // Set current parameter for later save
            m_currEditedParam = param;
            CurrEditedData = param.Data;
        }

        /// <summary>
        /// Runs the edit callback defined for a string parameter and stores the value it returns
        /// </summary>
        /// <param name="param">parameter to edit</param>
        private void RunStringSpecificEdit(COlpUtilEditedStringParameter param)
        {
            // Parameter specified to use a delegate for edition
            if (!param.IsEditCallbackDefined) return;

            string newValue;
            if (param.RunEditCallback(out newValue))
            {
                param.ValidateValue(newValue);
                DisplayGrid();
                m_bClearFlag = false;
                NotifyValueChangedEvent(param);
            }
        }

        /// <summary>
        /// Sets the position of the control
        /// </summary>
        /// <param name="param">parameter to edit</param>
        /// <param name="control">control the location to set</param>
        private void PopupEditControlOnCell(COlpUtilEditedParameter param, Control control)
        {
            // Set its location at the right-down pos of the first column
            int left = m_grid.Left + m_grid.Cols[0].WidthDisplay + 2;

            // Increment menu left with all columns width until the concerned py
            if (param.ColumnKey > 1)
            {
                for (int iColumn = 1; iColumn < param.ColumnKey; iColumn++)
                {
                    left += m_grid.Cols[iColumn].WidthDisplay;
                }
            }

            // Update the control pos
            control.Left = left;

            // Restore the expanded state of the tree nodes
            int i = 0;
            foreach (C1.Win.C1FlexGrid.Node Node in m_grid.Nodes)
            {
                Node.Expanded = m_expandedNodes[i++];

                foreach (C1.Win.C1FlexGrid.Node subNode in Node.Nodes)
                {
                    subNode.Expanded = m_expandedNodes[i++];
                }
            }

            // Calculate the top pos where the item row begins
            int top = m_grid.Rows[param.RowKey].Top;

            // Get the first row height
            int firstRowHeight = m_grid.Rows[0].Height;
            if (firstRowHeight < 0)
            {
                firstRowHeight = m_grid.Rows.DefaultSize;
            }

            // If we display scrollber we may increment top value with ScrollPosition.Y
            if (m_grid.Rows.Count > (m_grid.ClientRectangle.Height / firstRowHeight))
            {
                control.Top = m_grid.Top + top + m_grid.ScrollPosition.Y;
            }
            else
            {
                control.Top = m_grid.Top + top;
            }

            // currently left,width and height are constant
            control.Width = m_grid.Cols[1].WidthDisplay;
            control.Height = m_grid.Rows[0].HeightDisplay;
            control.Anchor = m_grid.Anchor;
            control.Visible = true;
            control.Focus();
        }

        #endregion

        #region Start edition

        /// <summary>
        /// Called when a parameter is left clicked, starts the edition matching its type
        /// </summary>
        /// <param name="param">the clicked parameter</param>
        /// <remarks>
        /// This function is virtual so that subclasses my define any behaviour
        /// </remarks>
        protected virtual void StartEditParam(COlpUtilEditedParameter param)
        {
            if (param.GetType() == typeof(COlpUtilEditedIntegerParameter))
            {
                PopupIntegerEditor(param as COlpUtilEditedIntegerParameter);
            }

            else if (param.GetType() == typeof(COlpUtilEditedInt64Parameter))
            {
                PopupInt64Editor(param as COlpUtilEditedInt64Parameter);
            }

            else if (param.GetType() == typeof(COlpUtilEditedDoubleParameter))
            {
                PopupDoubleEditor(param as COlpUtilEditedDoubleParameter);
            }

            else if (param.GetType() == typeof(COlpUtilEditedEnumParameter))
            {
                PopupEnumPotentialValues(param as COlpUtilEditedEnumParameter);
            }

            else if (param.GetType() == typeof(COlpUtilEditedStringParameter))
            {
                COlpUtilEditedStringParameter stringParam = param as COlpUtilEditedStringParameter;
                if (stringParam.IsEditCallbackDefined)
                {
                    RunStringSpecificEdit(stringParam);
                }

                else
                {
                    PopupStringEditor((COlpUtilEditedStringParameter)param);
                }
            }

            else if (param.GetType() == typeof(COlpUtilEditedFrameParameter))
            {
                PopupObjectEditBox(param as COlpUtilEditedFrameParameter);
            }

        }

        /// <summary>
        /// Displays the context menu allowing to clear the value of a parameter
        /// </summary>
        /// <param name="param">parameter to clear</param>
        private void DisplayParamColumnContextMenu(COlpUtilEditedParameter param)
        {
            // Display the Clear menu at a good place
            // Set its location at the right-down pos of the first column
            int left = m_grid.Left + m_grid.Cols[0].WidthDisplay + 2;

            // Increment menu left with all columns width until the concerned py
            if (param.ColumnKey > 1)
            {
                for (int iColumn = 1; iColumn < param.ColumnKey; iColumn++)
                {
                    left += m_grid.Cols[iColumn].WidthDisplay;
                }
            }
            // Calculate the top pos where the item row begins
            int firstRowHeight = m_grid.Rows[0].Height;
            if (firstRowHeight < 0)
            {
                firstRowHeight = m_grid.Rows.DefaultSize;
            }

            // If we display scrollber we may increment top value with ScrollPosition.Y

            int top;

            if (m_grid.Rows.Count > (m_grid.ClientRectangle.Height / firstRowHeight))
            {
                top = m_grid.Top + m_grid.Rows[param.RowKey].Top + m_grid.ScrollPosition.Y;
            }
            else
            {
                top = m_grid.Top + m_grid.Rows[param.RowKey].Top;
            }

            // Calculate the menu position
            Point menuCoordinates = new Point(left, top);

            // Store the parameter for the menu command
            m_currEditedParam = param;
            CurrEditedData = param.Data;

            // Call a param context menu to know wht to do
            ContextMenu menu = new ContextMenu();

            // Build the text from the base string and the param's name
            string sParamName = BuildRightButtonText(param.Name);

            if (sParamName == null)
                return;

            // Finally add the menu item
            menu.MenuItems.Add(new MenuItem(sParamName, new EventHandler(OnParamContextMenuClear)));

            // Popup the menu
            menu.Show(this, menuCoordinates);
        }

        public virtual string BuildRightButtonText(string sParamName)
        {
            return C_STR_CLEAR + " " + sParamName;
        }
        #endregion

        #region Grid edition
        /// <summary>
        /// Fills the grid with the titles, parameter names and values
        /// </summary>
        public void DisplayGrid()
        {
            // Get out of the function if the Display is not allowed
            if (!m_bDisplayGridEnabled) return;

            // Do not save the expanded state while showing the tree levels
            m_saveExpandedState = false;

            // Do not hide nodes when displaying the grid
            m_grid.Tree.Show(2);
            m_saveExpandedState = true;

            // Grid preparation
            //-----------------------

            // Collect the rows of the parameters which may not be edited
            ArrayList colNodes = new ArrayList();
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                if (!param.AllowEdit)
                {
                    if (!colNodes.Contains(param.m_iRowKey))
                    {
                        colNodes.Add(param.m_iRowKey);
                    }
                }
            }

            // Grid cleaning
            C1.Win.C1FlexGrid.CellRangeCollection rg = new C1.Win.C1FlexGrid.CellRangeCollection(((C1.Win.C1FlexGrid.C1FlexGrid)m_grid));

            // Determine the content of the table
            int nFirstRow = 0;
            int nLastRow = m_grid.Rows.Count - 1;

            int nFirstCol = 0;
            int nLastCol = m_grid.Cols.Count - 1;

            for (int i = 0; i < m_grid.Rows.Count; i++)
            {
                if (m_grid.Rows[i].IsNode)
                {
                    nFirstRow = i + 1;
                }
                else
                {
                    nLastRow = i;
                }
            }

            COlpUtilEditedParameter selectedParam = m_currEditedParam;

            // Clear the grid content only if we have parameters and nodes to display
            if (nFirstRow <= nLastRow)
            {
                m_grid.Clear(C1.Win.C1FlexGrid.ClearFlags.All, nFirstRow, nFirstCol, nLastRow, nLastCol);
            }

            // Create the title
            OnResizeGridCb(null, null);

            for (int j = 0; j < m_grid.Cols.Count; j++)
            {
                m_grid.SetData(0, j, m_columnTitles[j]);
            }

            // Fill the grid with data
            foreach (COlpUtilEditedParameter param in m_paramList)
            {
                m_grid.SetData(param.m_iRowKey, 0, (C_STR_PARAM_NAME_PREFIX + param.Name + C_STR_PARAM_NAME_SUFFIX));

                m_grid.SetData(param.m_iRowKey, param.ColumnKey, param.StringValue);

                // disable edition of the read-only rows

                if (colNodes.Contains(param.m_iRowKey))
                {
                    param.AllowEdit = false;
                    m_grid.Rows[param.m_iRowKey].AllowEditing = false;
                }
            }

            m_currEditedParam = selectedParam;

            // Use the first column to store the parameter names
            m_grid.Cols[0].AllowEditing = false;

            m_grid.Focus();
        }

        /// <summary>
        /// make a certain row visible on the grid
        /// </summary>
        /// <param name="iRow"></param>
        public void SetDisplayRow(int iRow)
        {
            int iRows = m_grid.Rows.Count;
            if (iRows > 0 && iRow >= 0 && iRow < iRows)
            {
                m_grid.Row = iRow;
            }
        }
        #endregion
        #region Events Callback handling

        #region Grid events

        /// <summary>
        /// Records the grid coordonates that a grid item is currently being edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnValidateEditCb(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // Record the current row
            m_iCurrentRow = e.Row;
            m_iCurrentCol = e.Col;
        }

        /// <summary>
        /// When the user clicks on the grid, we must know which item has been clicked so that :
        ///       it is editable
        ///       it has an edition callback
        ///       we must popup right edition control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridClickEventCb(object sender, System.EventArgs e)
        {
            // Calculate the row and col index
            MouseEventArgs mouseButtonEventArg = e as System.Windows.Forms.MouseEventArgs;
            int nHeightAdjustmentDelta = 8;

            // The event is outside the grid
            if ((mouseButtonEventArg.Y <= m_grid.Top - nHeightAdjustmentDelta) || (mouseButtonEventArg.X > m_grid.Right) ||
                (mouseButtonEventArg.X < m_grid.Left) || mouseButtonEventArg.Y > m_grid.Bottom - nHeightAdjustmentDelta)
            {
                return;
            }

            // update expanded value to the nodes since HitTest relies on the expanded property
            int iExpanded = 0;
            foreach (C1.Win.C1FlexGrid.Node Node in m_grid.Nodes)
            {
                Node.Expanded = m_expandedNodes[iExpanded++];
                foreach (C1.Win.C1FlexGrid.Node subNode in Node.Nodes)
                {
                    subNode.Expanded = m_expandedNodes[iExpanded++];
                }
            }

            C1.Win.C1FlexGrid.HitTestInfo hitTest = m_grid.HitTest(mouseButtonEventArg.X, mouseButtonEventArg.Y);

            // Find the corresponding param (if any)
            COlpUtilEditedParameter param = RowColKeyToParam(hitTest.Row, hitTest.Column);

            // If the picked cell has no param, or if we select another one, we should hide the edit control if displayed
            if (param != m_currEditedParam || (hitTest.Column == 0))
            {
                HidePopupControls();
            }

            if (param == null || (!param.AllowEdit)) // Empty cell, cant touch
            {
                return;
            }

            // Right button displays the clear menu
            if (mouseButtonEventArg.Button == MouseButtons.Right)
            {
                if (param.IsValueChangedCallbackDefined)
                {
                    DisplayParamColumnContextMenu(param);
                }
            }
            // Other buttons start the edition
            else
            {
                StartEditParam(param);
            }
        }

        /// <summary>
        /// Call when grid must be redrawn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridRedrawCb(object sender, PaintEventArgs e)
        {
            if (!(sender is TxFlexGrid))
            {
                return;
            }
            OnResizeGridCb(sender, null);

            // update expanded value
            int iExpanded = 0;
            foreach (C1.Win.C1FlexGrid.Node Node in m_grid.Nodes)
            {
                Node.Expanded = m_expandedNodes[iExpanded++];
                foreach (C1.Win.C1FlexGrid.Node subNode in Node.Nodes)
                {
                    subNode.Expanded = m_expandedNodes[iExpanded++];
                }
            }
        }

        /// <summary>
        /// We resize the grid columns when the grid is resized.
        /// </summary>
        private void OnResizeGridCb(object sender, System.EventArgs e)
        {
            // Scrollbar width
            int nScrollBarWidth = 0;
            int nBorderAdjustment = 4;
            bool bHasVerticalScrollBar = false;

            // Grid initialization
            for (int i = 0; i < m_grid.Cols.Count; i++)
            {
                m_grid.Cols[i].AllowResizing = true;
                m_grid.Cols[i].AllowSorting = false;
            }

            // Check if we have vertical scroll bars, if we have them decrement some width  
            int firstRowHeight = m_grid.Rows[0].Height;
            if (firstRowHeight < 0)
            {
                firstRowHeight = m_grid.Rows.DefaultSize;
            }

            if (m_grid.Rows.Count > (m_grid.ClientRectangle.Height / firstRowHeight))
            {
                bHasVerticalScrollBar = m_grid.ScrollBarsVisible == ScrollBars.Vertical || m_grid.ScrollBarsVisible == ScrollBars.Both;
                nScrollBarWidth = bHasVerticalScrollBar == true ? SystemInformation.VerticalScrollBarWidth : 0;
            }

            // Change default size of the first column
            m_grid.Cols[0].Width = m_iMaxParamLength;

            // Resize other columns
            for (int i = 1; i < m_grid.Cols.Count; i++)
            {
                m_grid.Cols[i].Width = (m_grid.Size.Width - m_grid.Cols[0].Width - nBorderAdjustment - nScrollBarWidth) / (m_grid.Cols.Count - 1);
            }
        }

        /// <summary>
        /// Event called when node is collapsed so that we can save expanded state and preserve it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AfterCollapseCb(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (m_saveExpandedState == false)
            {
                // Do not store expanded state while showing nodes for param storage
                return;
            }
            int iRow = e.Row;

            if (iRow >= 0)
            {
                int index = 0;
                bool bFoundNode = false;
                C1.Win.C1FlexGrid.Node rNode = null;

                foreach (C1.Win.C1FlexGrid.Node Node in m_grid.Nodes)
                {
                    if (Node.Row == m_grid.Rows[iRow])
                    {
                        rNode = Node;
                        bFoundNode = true;
                    }

                    if (bFoundNode) break;
                    foreach (C1.Win.C1FlexGrid.Node subNode in Node.Nodes)
                    {
                        if (subNode.Row == m_grid.Rows[iRow])
                        {
                            rNode = subNode;
                            bFoundNode = true;
                            break;
                        }

                        index++;
                    }
                    index++;
                }

                if (rNode != null && index < m_expandedNodes.Count)
                {
                    if (rNode.Collapsed)
                    {
                        m_expandedNodes[index] = false;
                    }
                    else
                    {
                        m_expandedNodes[index] = true;
                    }
                    return;
                }
            }
        }
        #endregion

        #region Edit controls events

        /// <summary>
        /// Callback notified when something is selected on the combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cboPotentialValuesSelectedValueChangedCb(object sender, System.EventArgs e)
        {
            COlpUtilEditedEnumParameter param = m_currEditedParam as COlpUtilEditedEnumParameter;
            if (param == null)
            {
                return;
            }

            param.ValidateValue(m_cboPotentialValues.Text);

            m_cboPotentialValues.Visible = false;
            DisplayGrid();
            m_bClearFlag = false;
            NotifyValueChangedEvent(param);
        }

        /// <summary>
        /// Callback notified when a char is unpressed in the textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textBoxKeyUpCb(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Escape ||
                e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down ||
                e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                HidePopupControls();
            }
        }

        /// <summary>
        /// Callback notified when a char is unpressed in the numericUpDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_numEditKeyUpCb(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Escape ||
                e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                HidePopupControls();
            }
        }
        #endregion

        private void OnParamContextMenuClear(object sender, EventArgs e)
        {
            if (m_currEditedParam != null)
            {
                m_currEditedParam.ValidateValue("");

                // Copy param to allow sa tattet run of its value changed callback
                COlpUtilEditedParameter param = m_currEditedParam;
                DisplayGrid();
                m_bClearFlag = true;
                NotifyValueChangedEvent(param);
                m_currEditedParam = null;

                // Extended version to allow intentaional overriden child calls
                DisplayAfterClearParameters();
            }
        }

        /// <summary>
        /// Grid resize event for updating the contents after the column length or width has 
        /// been changed manually via the drag and drop resizing mechanism 
        /// </summary>
        private void OnResizeColumnCb(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // refresh the grid contents due to consequences of changed
            // column widths
            OnResizeGridCb(null, null);
        }

        /// <summary>
        /// Called when a grid item has been validated by the user while editing an item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnValidatedCb(object sender, System.EventArgs e)
        {
            COlpUtilEditedParameter param = RowColKeyToParam(m_iCurrentRow, m_iCurrentCol);
            if (param == null)
                return;

            // Validate the corresponding param
            string value = m_grid.GetData(m_iCurrentRow, m_iCurrentCol) as string;

            if (param.ValidateValue(value))
            {
                DisplayGrid();
                m_bClearFlag = false;
                NotifyValueChangedEvent(param);
            }
        }

        /// <summary>
        /// When we leave the control, we have to hide popup menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLeaveCb(object sender, System.EventArgs e)
        {
            HidePopupControls();
        }

        private void m_numEdit_Leave(object sender, System.EventArgs e)
        {
            TerminateEdition();
        }

        private void m_numEditValueChanged(object sender, System.EventArgs e)
        {
            UpdateEdition();
        }

        private void m_textBox_Leave(object sender, System.EventArgs e)
        {
            COlpUtilEditedStringParameter param = m_currEditedParam as COlpUtilEditedStringParameter;
            if (param != null)
            {
                param.ValidateValue(m_textBox.Text);
            }

            m_textBox.Visible = false;
            DisplayGrid();
            m_bClearFlag = false;
            NotifyValueChangedEvent(param);
        }

        private void m_cboPotentialValues_Leave(object sender, System.EventArgs e)
        {
            TerminateEdition();
        }

        private void m_txObjEditBoxCtrl_Leave(object sender, EventArgs e)
        {
            TerminateEdition();
        }

        private void OnGridBeforeScrollEventCb(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Hide the edit boxes
            CancelEdition();
        }


        #endregion

        #region Delegates

        /// <summary>
        /// delegate called to edit a parameter by the user (of the control)
        /// </summary>
        public delegate bool OlpUtilParametersEditorEditDelegate(string paramKey, out string newValue);

        public delegate bool OlpUtilMultiRobotParametersEditorEditDelegate(string paramKey, CEditedParamData data, out string newValue);

        /// <summary>
        /// delegate called when we press "return" while parameter (int) edit box is active
        /// </summary>
        public delegate void OlpUtilParametersEditorIntegerValueChangedDelegate(string paramKey, int newValue);

        public delegate void OlpUtilMultiRobotParametersEditorIntegerValueChangedDelegate(string paramKey, CEditedParamData data, int newValue);

        /// <summary>
        /// delegate called when we press "return" while parameter (int) edit box is active
        /// </summary>
        public delegate void OlpUtilParametersEditorInt64ValueChangedDelegate(string paramKey, Int64 newValue);

        public delegate void OlpUtilMultiRobotParametersEditorInt64ValueChangedDelegate(string paramKey, CEditedParamData data, Int64 newValue);

        /// <summary>
        /// delegate called when we press "return" while parameter (double) edit box is active
        /// </summary>
        public delegate void OlpUtilParametersEditorDoubleValueChangedDelegate(string paramKey, double newValue);

        public delegate void OlpUtilMultiRobotParametersEditorDoubleValueChangedDelegate(string paramKey, CEditedParamData data, double newValue);

        /// <summary>
        /// delegate called when we press "return" while parameter (string) edit box is active
        /// </summary>
        public delegate void OlpUtilParametersEditorStringValueChangedDelegate(string paramKey, string newValue);

        public delegate void OlpUtilMultiRobotParametersEditorStringValueChangedDelegate(string paramKey, CEditedParamData data, string newValue);

        /// <summary>
        /// delegate called when we press "return" while parameter (object) edit box is active
        /// </summary>
        public delegate void OlpUtilParametersEditorObjectValueChangedDelegate(string paramKey, ITxObject newValue);

        public delegate void OlpUtilMultiRobotParametersEditorObjectValueChangedDelegate(string paramKey, CEditedParamData data, ITxObject newValue);
        #endregion
    }
}
