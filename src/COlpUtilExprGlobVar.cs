/*
 * Represents a leaf that reads a global variable by name from the simulator's
 * GlobalVariablesHandler each time it is evaluated or typed, so results follow the variable's
 * current value. A null name marks the node as deleted. A deleted node is displayed as
 * DELETED_VARIABLE, its binary parents skip it, and the signal collector is not given it.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprGlobVar : COlpUtilExprOperand
    {
        internal string m_globVarName;
        /// <summary>
        /// Shared simulator reference. Evaluate, GlobVar and GetExpressionType all dereference it,
        /// so it must be non-null when they are called.
        /// </summary>
        internal COlpUtilMopSim m_sim;

        internal COlpUtilExprGlobVar(string varName, COlpUtilMopSim sim)
            : base()
        {
            m_globVarName = varName;
            m_sim = sim;
        }

        protected override string DisplayName
        {
            get
            {
                return CheckDeleted() ? DELETED_VARIABLE : m_globVarName;
            }
        }

        internal string GlobVarName
        {
            get
            {
                return m_globVarName;
            }
        }

        internal COlpUtilSimVariable GlobVar
        {
            get
            {
                return m_sim.GlobalVariablesHandler.GetGlobalVariable(m_globVarName);
            }
        }

        internal override decimal Evaluate()
        {
            return m_sim.GlobalVariablesHandler.GetGlobalVariableDecimalValue(m_globVarName);
        }

        internal override bool CheckDeleted()
        {
            return m_globVarName == null ? true : false;
        }

        /// <summary>
        /// Always returns true; the visitor is called only when the name is non-null.
        /// </summary>
        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            if (m_globVarName != null)
            {
                v.VisitGlobalVar(m_globVarName);
            }

            return true;
        }

        /// <summary>
        /// The type comes from the handler, and the two regular expressions are ignored for this
        /// node.
        /// </summary>
        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            return m_sim.GlobalVariablesHandler.GetGlobalVariableType(m_globVarName);
        }
    } // class COlpUtilExprGlobVar
} // namespace TxEuOlpUtil
