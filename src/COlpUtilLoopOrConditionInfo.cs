using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A loop or condition block entered by the simulation (kept on the command executor's
    /// loop and condition stack until its end instruction). It knows the instructions that open and close
    /// the block, so that the simulation can jump to the start or to the end of it.
    /// \endif
    public abstract class COlpUtilLoopOrConditionInfo
    {
        protected COlpUtilMopSim m_sim;
        private Regex m_rStartBlock;
        private Regex m_rEndBlock;

        /// \if EnglishDoc
        /// \brief Creates the block of the simulation \p sim, opened by an instruction matching \p regexStartBlock
        /// and closed by one matching \p regexEndBlock.
        /// \endif
        protected COlpUtilLoopOrConditionInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock)
        {
            m_sim = sim;
            m_rStartBlock = regexStartBlock;
            m_rEndBlock = regexEndBlock;
        }

        /// \if EnglishDoc
        /// \brief The instruction that opens the block.
        /// \endif
        public Regex StartBlockRegex
        {
            get
            {
                return m_rStartBlock;
            }
        }

        /// \if EnglishDoc
        /// \brief The instruction that closes the block.
        /// \endif
        public Regex EndBlockRegex
        {
            get
            {
                return m_rEndBlock;
            }
        }

        /// \if EnglishDoc
        /// \brief Evaluates a condition with the current values of the simulation variables and signals.
        /// A condition that cannot be computed is reported and taken as false.
        /// \endif
        public virtual bool EvaluateCondition(string sCondition)
        {
            COlpUtilDefaultCommandExecutor executor = m_sim.CommandExecutor;
            bool bSuccess;
            decimal dValue = executor.EvaluateArithmeticExpression(executor.ReplaceVariables(sCondition), out bSuccess);
            if (!bSuccess)
            {
                m_sim.ReportWarning("SIM_FAILED_TO_SIMULATE_SYNTAX_ERROR", sCondition);
                return false;
            }
            return COlpUtilMisc.DecimalToBool(dValue);
        }
    }
}
