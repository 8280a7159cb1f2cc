using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A loop without condition: # Loop ... # EndLoop, left only by a Break (or a Return).
    /// \endif
    public class COlpUtilInfiniteLoopInfo : COlpUtilLoopInfo
    {
        #region Constants

        // # Loop
        internal static readonly Regex C_REGEX_LOOP = new Regex(@"^#\s*Loop\b", RegexOptions.IgnoreCase);

        // # EndLoop
        internal static readonly Regex C_REGEX_ENDLOOP = new Regex(@"^#\s*EndLoop\b", RegexOptions.IgnoreCase);

        #endregion

        #region Constructor
        public COlpUtilInfiniteLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock) : base(sim, regexStartBlock, regexEndBlock)
        {
            // no condition
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        internal COlpUtilInfiniteLoopInfo(COlpUtilMopSim sim) : this(sim, C_REGEX_LOOP, C_REGEX_ENDLOOP)
        {
            // delegating constructor
        }

        #endregion

        public override string ToString()
        {
            return "Loop";
        }
    }
}
