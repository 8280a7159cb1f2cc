using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
namespace TxEuOlpUtil
{
	/// <summary>
	/// This class is responsible on:
	///   1 - Evaluating the arithmetic expression present as first parameter to "If(...)" 
	///       statement in Makefile.
	/// </summary>
    internal class COlpUtilSignalsExpressionsEvaluator
    {
	    #region Private members
        COlpUtilMopSim m_sim;
        #endregion
        #region methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sim">The simulator object owner of this</param>
        public COlpUtilSignalsExpressionsEvaluator(COlpUtilMopSim sim)
        {
            m_sim = sim;
        }
        /// <summary>
        /// This mehthod evaluates the expression passed as parameter and returns the actual value.
        /// It is assumed that all the variables refferenced in the expression
        /// have been defined as a group on another signal in the RS
        /// </summary>
        /// <param name="expression">the expression to be evaluated</param>
        /// <returns>the evaluated value</returns>
        internal decimal EvaluateArithmeticExpression(string expression)
        {
            decimal retVal = -999999.270471m;
	        try
	        {
                COlpUtilExprBuilder builder = new COlpUtilExprBuilder(expression, m_sim);
                COlpUtilExpr expr = builder.GetExpression();
                if (expr != null)
                {
                    retVal = expr.Evaluate(); 
                }
            }
            catch
            {	// Shouldn't happen because expressions are checked by OLP
                // but who knows ...
                m_sim.ReportError("SIM_FAILED_TO_EVALUATE_EXPRESSION", expression);
            }
            return retVal;
        }
        /// <summary>
        /// Returns the list of signals used in a expression.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>the collection of signals</returns>
        internal StringCollection GetSignalsFromExpression(string expression)
        {
            StringCollection signalNames = new StringCollection();
            try
            {
                COlpUtilExprBuilder builder = new COlpUtilExprBuilder(expression, m_sim);
                COlpUtilExpr terminal = builder.GetExpression();
                if (terminal != null)
                {
                    COlpUtilCollectSignalsVisitor visitor = new COlpUtilCollectSignalsVisitor();
                    if (terminal.AcceptForSignals(ref visitor))
                    {
                        signalNames = visitor.GetSignals();
                    }
                }
            }
            catch
            {	// Shouldn't happen because expressions are checked by OLP
                // but who knows ...
                m_sim.ReportError("SIM_FAILED_TO_EXTRACT_SIGNALS_FROM_EXPRESSION", expression);
                return null;
            }
            // now it is necessary to check, for each signal name obtained from the expression, 
            // if it must be replaced with is GroupName (in case it was defind as a group 
            // of many signals). Moreover, it is important to create the list of BOOL signals
            // corrisponding to the on referred via its Group
            StringCollection foundBoolSignals = new StringCollection();	// the list of all found Bool signals
            StringCollection boolGroupSignals = new StringCollection();
            for (int i = 0; i < signalNames.Count; ++i)
            {
                IOlpUtilGroupSignal aliasDef = null;
                if (m_sim.RobotSystem.IsSignalAlias(signalNames[i], out aliasDef))
                {
                    COlpUtilGroupSignalDefinedAsInt gsInt = aliasDef as COlpUtilGroupSignalDefinedAsInt;
                    if (gsInt != null)
                    {
                        signalNames[i] = gsInt.GroupSignalName;
                    }
                    COlpUtilGroupSignalDefinedAsBoolList gsBoolList = aliasDef as COlpUtilGroupSignalDefinedAsBoolList;
                    if (gsBoolList != null)
                    {
                        // must be inserted the signal name of each signal in GroupSignalBoolAliases
                        foreach (string boolSignalName in gsBoolList.BoolSignalNames)
                        {
                            foundBoolSignals.Add(boolSignalName);
                        }
                        // remove GroupSignalName from set
                        boolGroupSignals.Add(signalNames[i]);
                    }
                    continue;
                }
                string realSignalName;
                if (m_sim.RobotSystem.IsSignalAlias(signalNames[i], out realSignalName))
                {
                    signalNames[i] = realSignalName;
                    continue;
                }
                // verify if it is a signal name. In this case was defined as signalAlias after
                // the names where changed to be prefixed with type
                ITxPlcSignal iplcSignal = m_sim.RobotSystem.GetSignalByName(signalNames[i]);
                if (iplcSignal != null)
                {
                    signalNames[i] = COlpUtilMisc.GetSignalPrivateName(iplcSignal);
                }
            }	// for
            // now must be added to the set the signal names found in foundBoolSignals
            foreach (string iboolSignalName in foundBoolSignals)
            {
                signalNames.Add(iboolSignalName);
            }
            // remove from signalNames the Group signals names found
            foreach (string iboolGroupSignalName in boolGroupSignals)
            {
                signalNames.Remove(iboolGroupSignalName);
            }
            // now check end remove duplicated signals
            StringCollection allSingals = new StringCollection();
            foreach (string item in signalNames)
            {
                if (!allSingals.Contains(item))
                {
                    allSingals.Add(item);        // ADD only if noy already present in set
                }
            }
            return allSingals;    // returns the list of signals found
        }	// GetSignalsFromExpression
        /// <summary>
        /// Returns the list of global variables used in expression.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>the collection of global variables</returns>
        internal StringCollection GetGlobalVariablesFromExpression(string expression)
        {
            StringCollection varNames = new StringCollection();
            try
            {
                COlpUtilExprBuilder builder = new COlpUtilExprBuilder(expression, m_sim);
                COlpUtilExpr terminal = builder.GetExpression();
                if (terminal != null)
                {
                    COlpUtilCollectSignalsVisitor visitor = new COlpUtilCollectSignalsVisitor();
                    if (terminal.AcceptForSignals(ref visitor))
                    {
                        varNames = visitor.GetGlobalVariables();
                    }
                }
            }
            catch
            {	// Shouldn't happen because expressions are checked by OLP
                // but who knows ...
                m_sim.ReportError("SIM_FAILED_TO_EXTRACT_GLOBAL_VARIABLES_FROM_EXPRESSION", expression);
                return null;
            }
            // now check end remove duplicated variables
            StringCollection allVars = new StringCollection();
            foreach (string item in varNames)
            {
                if (!allVars.Contains(item))
                {
                    allVars.Add(item);        // ADD only if not already present in set
                }
            }
            return allVars;    // returns the list of variables found
        }	// GetGlobalVariablesFromExpression
        #endregion
    }
}
