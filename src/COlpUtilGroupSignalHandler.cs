using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Represents a signal that is defined as a boolean list
    /// </summary>
    internal class COlpUtilGroupSignalDefinedAsBoolList : IOlpUtilGroupSignal
    {
        #region Private members
        private string m_sGroupSignalAliasName;
        private List<ITxPlcSignal> m_loBoolSignals;
        private List<string> m_lsBoolSignalNames;
        #endregion Private members

        public COlpUtilGroupSignalDefinedAsBoolList(List<ITxPlcSignal> loBoolSignals, string sGroupSignalAliasName)
        {
            m_loBoolSignals = loBoolSignals;
            m_sGroupSignalAliasName = sGroupSignalAliasName;
        }

        public string GroupSignalName
        {
            get
            {
                return m_sGroupSignalAliasName;
            }
        }

        public int BoolSignalCount
        {
            get
            {
                if (m_loBoolSignals != null)
                {
                    return m_loBoolSignals.Count;
                }
                return 0;
            }
        }

        public List<string> BoolSignalNames
        {
            get
            {
                if (m_lsBoolSignalNames == null)
                {
                    m_lsBoolSignalNames = new List<string>();
                    foreach (ITxPlcSignal currSignal in m_loBoolSignals)
                    {
                        m_lsBoolSignalNames.Add(COlpUtilMisc.GetSignalPrivateName(currSignal));
                    }
                }
                return m_lsBoolSignalNames;
            }
        }

        private string GetRealSignalExpression()
        {
            string sRealExpression = string.Empty;
            for (int i = 0; i < BoolSignalCount; i++)
            {
                sRealExpression += string.Format("{0} * {1} + ",
                    BoolSignalNames[i],
                    (1 << i));
            }
            return sRealExpression.TrimEnd(' ', '+');
        }

        internal int GetSignalValue(COlpUtilMopSim sim)
        {
            int value = -99999;
            string sExpression = GetRealSignalExpression();
            decimal evalVal = sim.CommandExecutor.EvaluateArithmeticExpression(sExpression);
            if (evalVal != -999999.270471m)
            {
                value = (int)evalVal;
            }
            return value;
        }

        internal void SendSignal(COlpUtilMopSim sim, decimal dVal)
        {
            for (int i = 0; i < BoolSignalCount; i++)
            {
                string signalName = BoolSignalNames[i];
                int iVal = ((int)dVal & (1 << i)) >> i;
                sim.DisplayMessage(true, "SENDING_SIGNAL", signalName, iVal);
                sim.EngineServices.SendSignal(signalName, iVal);
            }
        }
    }

    /// <summary>
    /// Represents a signal that is defined as integer
    /// </summary>
    internal class COlpUtilGroupSignalDefinedAsInt : IOlpUtilGroupSignal
    {
        #region Private members
        private ITxPlcSignal m_oGroupSignal;
        List<string> m_lsBoolSignalAliasNames;
        #endregion Private members

        public COlpUtilGroupSignalDefinedAsInt(ITxPlcSignal oGroupSignal, List<string> lsBoolSignalAliasNames)
        {
            m_oGroupSignal = oGroupSignal;
            m_lsBoolSignalAliasNames = lsBoolSignalAliasNames;
        }

        public string GroupSignalName
        {
            get
            {
                if (m_oGroupSignal != null)
                {
                    return m_oGroupSignal.Name;
                }
                return string.Empty;
            }
        }

        public int BoolSignalCount
        {
            get
            {
                if (m_lsBoolSignalAliasNames != null)
                {
                    return m_lsBoolSignalAliasNames.Count;
                }
                return 0;
            }
        }

        public List<string> BoolSignalNames
        {
            get
            {
                return m_lsBoolSignalAliasNames;
            }
        }

        private string GetRealSignalExpression(string sBoolSignalName)
        {
            int iIndex = m_lsBoolSignalAliasNames.IndexOf(sBoolSignalName);
            return string.Format("({0}&(1<<{1}))>>{1}",
                m_oGroupSignal.Name,
                iIndex);
        }

        internal EnumOlpUtilBool GetSignalValue(COlpUtilMopSim sim, string sBoolSignalName)
        {
            EnumOlpUtilBool iVal = EnumOlpUtilBool.UNDEFINED;
            if (!sim.RobotSystem.IsControllerLanguageCaseSensitive)
            { sBoolSignalName = sBoolSignalName.ToLower(); }
            string sExpression = GetRealSignalExpression(sBoolSignalName);
            decimal evalVal = sim.CommandExecutor.EvaluateArithmeticExpression(sExpression);
            if (evalVal != -999999.270471m)
            {
                iVal = (evalVal == 1 ? EnumOlpUtilBool.TRUE : EnumOlpUtilBool.FALSE);
            }
            return iVal;
        }

        internal void SendSignal(COlpUtilMopSim sim, string sBoolSignalName, decimal dVal)
        {
            if (!sim.RobotSystem.IsControllerLanguageCaseSensitive)
            { sBoolSignalName = sBoolSignalName.ToLower(); }
            int iIndex = m_lsBoolSignalAliasNames.IndexOf(sBoolSignalName);
            string name = m_oGroupSignal.Name;
            object objSigValue = sim.GetSignalValue(name);
            if (objSigValue != null && objSigValue.GetType().Equals(typeof(int)))
            {
                int iNewVal = (int)objSigValue;
                if ((int)dVal == 0)
                { 
                    iNewVal = (int)(iNewVal & (~(1 << iIndex))); 
                }
                else 
                { 
                    iNewVal = (int)(iNewVal | (1 << iIndex)); 
                }
                sim.DisplayMessage(true, "SENDING_SIGNAL", name, iNewVal);
                sim.EngineServices.SendSignal(name, iNewVal);
            }
        }
    }

    /// <summary>
    /// Handles booleans that are group signals 
    /// </summary>
    internal class COlpUtilGroupSignalHandler
    {
        List<IOlpUtilGroupSignal> m_loGroupSignals;

        COlpUtilApplicationLayer m_app;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="app">
        /// Reference to the application layer
        /// </param>
        public COlpUtilGroupSignalHandler(COlpUtilApplicationLayer app)
        {
            m_app = app;
            m_loGroupSignals = new List<IOlpUtilGroupSignal>();
        }

        /// <summary>
        /// Add a group signal device
        /// </summary>
        /// <param name="sGroupSignalName">
        /// The group signal name
        /// </param>
        /// <param name="lsBoolSignalNames">
        /// List of booleans signals that construct the group signal
        /// </param>
        /// <returns>
        /// True if succeeded
        /// False - otherwise
        /// </returns>
        internal bool AddGroupSignal(string sGroupSignalName, List<string> lsBoolSignalNames)
        {
            if (lsBoolSignalNames != null)
            {
                // try to find the group signal
                ITxPlcSignal groupSignal = m_app.RobotSystem.GetSignalByName(sGroupSignalName);
                int expectedBoolSignalCount = lsBoolSignalNames.Count;
                List<ITxPlcSignal> loFoundBoolSignals = new List<ITxPlcSignal>();
                foreach (string curBoolSignalName in lsBoolSignalNames)
                {
                    ITxPlcSignal curBoolSignal = m_app.RobotSystem.GetSignalByName(curBoolSignalName);
                    if (curBoolSignal != null)
                    {
                        loFoundBoolSignals.Add(curBoolSignal);
                    }
                }
                // alias is both a signal name and a boolean list of signals!
                if (groupSignal != null && loFoundBoolSignals.Count > 0)
                {
                    if (m_app is COlpUtilMopSim)
                    {
                        m_app.ReportError("FAILED_TO_DEFINE_SIGNAL_ALIAS_BOTH_SIGNALS_ARE_DEFINED",
                            groupSignal.Name,
                            loFoundBoolSignals[0].Name);
                    }
                    return false;
                }
                //bool terms is a group signal
                if (groupSignal != null)
                {
                    if (loFoundBoolSignals == null || loFoundBoolSignals.Count == 0)
                    {
                        if (!m_app.RobotSystem.IsControllerLanguageCaseSensitive)
                        {
                            List<string> lowerCaseSignalNames = new List<string>();
                            foreach (string stringSignalNames in lsBoolSignalNames)
                            {
                                lowerCaseSignalNames.Add(stringSignalNames.ToLower());
                            }
                            m_loGroupSignals.Add(new COlpUtilGroupSignalDefinedAsInt(groupSignal, lowerCaseSignalNames));
                        }
                        else
                        {
                            m_loGroupSignals.Add(new COlpUtilGroupSignalDefinedAsInt(groupSignal, lsBoolSignalNames));
                        }
                        return true;
                    }
                }
                // bool terms list
                // we only support adding boolean term list, if 
                // we found all the boolean signals
                if (groupSignal == null && loFoundBoolSignals != null && loFoundBoolSignals.Count == expectedBoolSignalCount)
                {
                    if (!m_app.RobotSystem.IsControllerLanguageCaseSensitive)
                    {
                        m_loGroupSignals.Add(new COlpUtilGroupSignalDefinedAsBoolList(loFoundBoolSignals, sGroupSignalName.ToLower()));
                    }
                    else
                    {
                        m_loGroupSignals.Add(new COlpUtilGroupSignalDefinedAsBoolList(loFoundBoolSignals, sGroupSignalName));
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the signal is a bool term list alias (COlpUtilGroupSignalDefinedAsInt or COlpUtilGroupSignalDefinedAsBoolList).
        /// If so, returns the relevant IOlpUtilGroupSignal
        /// </summary>
        /// <param name="sSignalName">
        /// Signal name to chack
        /// </param>
        /// <param name="groupSignalDefinition">
        /// The relevant IOlpUtilGroupSignal
        /// </param>
        /// <returns>
        /// True if signal name is a bool term list alias (COlpUtilGroupSignalDefinedAsInt or COlpUtilGroupSignalDefinedAsBoolList), 
        /// false otherwise
        /// </returns>
        internal bool IsSignalAlias(string sSignalName, out IOlpUtilGroupSignal groupSignalDefinition)
        {
            groupSignalDefinition = null;
            foreach (IOlpUtilGroupSignal curSignalGroupDef in m_loGroupSignals)
            {
                if (!m_app.RobotSystem.IsControllerLanguageCaseSensitive)
                {
                    sSignalName = sSignalName.ToLower();
                }
                bool bIsDefinedAsBoolList = (curSignalGroupDef is COlpUtilGroupSignalDefinedAsBoolList);
                bool bIsDefinedAsInt = (curSignalGroupDef is COlpUtilGroupSignalDefinedAsInt);
                if ((curSignalGroupDef.GroupSignalName == sSignalName && bIsDefinedAsBoolList) ||
                    (curSignalGroupDef.BoolSignalNames.Contains(sSignalName) && bIsDefinedAsInt))
                {
                    groupSignalDefinition = curSignalGroupDef;
                    return true;
                }
            }
            return false;
        }
    }
}
