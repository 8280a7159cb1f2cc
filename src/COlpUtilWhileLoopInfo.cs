using System.Collections.Specialized;
using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A While loop: # WHILE condition DO ... # ENDWHILE.
    /// \endif
    public class COlpUtilWhileLoopInfo : COlpUtilLoopInfo
    {
        #region Constants

        // # WHILE a < 3 DO, # While (x) == FALSE Do
        internal static readonly Regex C_REGEX_WHILE = new Regex(@"^#\s*While\s*(.+)\s*Do\b$", RegexOptions.IgnoreCase);

        // # ENDWHILE, # EndWhile
        internal static readonly Regex C_REGEX_ENDWHILE = new Regex(@"^#\s*EndWhile\b", RegexOptions.IgnoreCase);

        #endregion

        #region Variables

        private StringCollection m_explodedStrings;
        private bool m_bIsEndWhileExploded;

        #endregion

        #region Constructor
        public COlpUtilWhileLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, string sContinueCondition) : base(sim, regexStartBlock, regexEndBlock)
        {
            m_strContinueCondition = sContinueCondition;
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        internal COlpUtilWhileLoopInfo(COlpUtilMopSim sim, string sContinueCondition) : this(sim, C_REGEX_WHILE, C_REGEX_ENDWHILE, sContinueCondition)
        {
            // delegating constructor
        }

        #endregion

        #region Properties

        /// \if EnglishDoc
        /// \brief The condition under which the loop goes on.
        /// \endif
        public string ContinueCondition
        {
            get
            {
                return m_strContinueCondition;
            }
        }

        /// \if EnglishDoc
        /// \brief The commands that compute the function calls of the condition, simulated again before each
        /// evaluation of the condition at the end of the loop (null when the condition has no function call).
        /// \endif
        public StringCollection ExplodedStrings
        {
            get
            {
                return m_explodedStrings;
            }
            set
            {
                m_explodedStrings = value;
            }
        }

        /// \if EnglishDoc
        /// \brief True while the exploded commands pushed by the end of the loop are being simulated.
        /// \endif
        public bool IsEndWhileExploded
        {
            get
            {
                return m_bIsEndWhileExploded;
            }
            set
            {
                m_bIsEndWhileExploded = value;
            }
        }

        /// \if EnglishDoc
        /// \brief The While instruction, {0} standing for the condition.
        /// \endif
        public virtual string WhileInstructionFormat
        {
            get
            {
                return COlpUtilRoboticCommand.C_STR_DEFAULT_WHILE_FMT;
            }
        }

        /// \if EnglishDoc
        /// \brief The EndWhile instruction.
        /// \endif
        public virtual string EndWhileInstructionFormat
        {
            get
            {
                return COlpUtilRoboticCommand.C_STR_DEFAULT_ENDWHILE;
            }
        }

        #endregion

        public override string ToString()
        {
            return "While";
        }
    }
}
