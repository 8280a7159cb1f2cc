using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A Repeat loop: # Repeat ... # Until condition. The body is simulated again until the
    /// condition, given by the Until instruction, holds.
    /// \endif
    public class COlpUtilRepeatLoopInfo : COlpUtilLoopInfo
    {
        #region Constants

        // # Repeat
        internal static readonly Regex C_REGEX_REPEAT = new Regex(@"^#\s*Repeat\b", RegexOptions.IgnoreCase);

        // # Until a > 3
        internal static readonly Regex C_REGEX_UNTIL = new Regex(@"^#\s*Until\b", RegexOptions.IgnoreCase);

        #endregion

        #region Constructor
        public COlpUtilRepeatLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock) : base(sim, regexStartBlock, regexEndBlock)
        {
            // the condition is known at the end of the loop
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        internal COlpUtilRepeatLoopInfo(COlpUtilMopSim sim) : this(sim, C_REGEX_REPEAT, C_REGEX_UNTIL)
        {
            // delegating constructor
        }

        #endregion

        /// \if EnglishDoc
        /// \brief The Until condition: the loop ends when it holds (EvaluateContinueCondition evaluates it).
        /// \endif
        public string Condition
        {
            get
            {
                return m_strContinueCondition;
            }
            set
            {
                m_strContinueCondition = value;
            }
        }

        public override string ToString()
        {
            return "Repeat";
        }
    }
}
