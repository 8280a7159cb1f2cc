/*
 * Represents a leaf that reads a named signal's current value from the simulator's CommandExecutor
 * on each evaluation. Its type comes from matching the name against the two regular expressions
 * passed in. A null name marks the leaf as deleted. A deleted leaf evaluates to 0, types as
 * INVALID, displays as DELETED_SIGNAL and is skipped when signals are collected.
 */
namespace TxEuOlpUtil
{
    using System.Text.RegularExpressions;

    internal class COlpUtilExprSignal : COlpUtilExprOperand
    {
        internal string m_signal;
        internal COlpUtilMopSim m_sim;

        internal COlpUtilExprSignal(string signal, COlpUtilMopSim sim) : base() 
        {
            m_signal = signal;
            m_sim = sim;
        }

        internal string Signal
        {
            get
            {
                return m_signal;
            }
        }

        internal override decimal Evaluate()
        {
            decimal val = 0;

            if (m_signal != null)
            {
                val = m_sim.CommandExecutor.GetDecimalSignalValue(m_signal);
            }

            return val;
        }

        internal override EnumOlpUtilExpressionType GetExpressionType(Regex boolParamRegex, Regex numericParamRegex)
        {
            if (m_signal == null)
            {
                return EnumOlpUtilExpressionType.INVALID;
            }

            // Both patterns are tested on the name. Matching both gives BOOLNUMERIC, matching only
            // the bool pattern gives BOOL, matching only the numeric pattern gives NUMERIC, and
            // matching neither gives INVALID.
            bool isBool = boolParamRegex.IsMatch(m_signal);
            bool isNumeric = numericParamRegex.IsMatch(m_signal);

            if (isBool)
            {
                return isNumeric ? EnumOlpUtilExpressionType.BOOLNUMERIC : EnumOlpUtilExpressionType.BOOL;
            }
            
            return isNumeric ? EnumOlpUtilExpressionType.NUMERIC : EnumOlpUtilExpressionType.INVALID;
        }

        internal override bool CheckDeleted()
        {
            return m_signal == null ? true : false;
        }

        /// <summary>
        /// Returns true whether or not the visitor was called.
        /// </summary>
        internal override bool AcceptForSignals(ref COlpUtilCollectSignalsVisitor v)
        {
            if (m_signal != null)
            {
                v.VisitSignal(m_signal);
            }

            return true;
        }

        protected override string DisplayName
        {
            get
            {
                return CheckDeleted() ? DELETED_SIGNAL : m_signal;
            }
        }
    } // class COlpUtilExprSignal
} // namespace TxEuOlpUtil
