using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A loop block: its body is simulated again as long as its continue condition holds.
    /// \endif
    public abstract class COlpUtilLoopInfo : COlpUtilLoopOrConditionInfo
    {
        /// \if EnglishDoc
        /// \brief The condition evaluated by EvaluateContinueCondition (null: no condition, always true).
        /// \endif
        protected string m_strContinueCondition;

        /// \if EnglishDoc
        /// \brief Creates the loop opened by \p regexStartBlock and closed by \p regexEndBlock.
        /// \endif
        protected COlpUtilLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock) : base(sim, regexStartBlock, regexEndBlock)
        {
        }

        /// \if EnglishDoc
        /// \brief The instruction that starts the loop.
        /// \endif
        public Regex StartLoopRegex
        {
            get
            {
                return StartBlockRegex;
            }
        }

        /// \if EnglishDoc
        /// \brief The instruction that ends the loop.
        /// \endif
        public Regex EndLoopRegex
        {
            get
            {
                return EndBlockRegex;
            }
        }

        /// \if EnglishDoc
        /// \brief Evaluates the continue condition with the current values (true when the loop has none).
        /// \endif
        public virtual bool EvaluateContinueCondition()
        {
            if (m_strContinueCondition == null)
            {
                return true;
            }
            return EvaluateCondition(m_strContinueCondition);
        }
    }
}
