/*
 * Describes an If block in the simulated program. It matches "# If ... Then" openings and "#
 * Endif" closings, and treats any Elsif, Else or Endif line as a middle or end instruction. It
 * also supplies the format strings for writing If and Elsif lines. The internal constructor fixes
 * these patterns, while the public one lets a subclass supply its own.
 */
using System.Linq;
using Tecnomatix.Engineering;
using System.Text.RegularExpressions;
using TxEuOlpUtil;

namespace TxEuOlpUtil
{
    public class COlpUtilIfConditionInfo : COlpUtilConditionInfo
    {
        #region Constants
        /// <summary>
        /// Passed to the base class as InstructionFormat; {0} receives the condition text.
        /// </summary>
        private const string C_STR_IF_FMT = "# If {0} Then";
        // # If ExpectApproach Then, # if   ExpectApproach    then
        internal static readonly Regex C_REGEX_IF_THEN = new Regex(@"^#\s*If\s*(.+)\s*Then\b$", RegexOptions.IgnoreCase);

        // # Elsif ExpectApproach Then, # elsif ExpectApproach then
        internal static readonly Regex C_REGEX_ELSIF_THEN = new Regex(@"^#\s*Elsif\s*(.+)\s*Then\b$", RegexOptions.IgnoreCase);

        // # Endif, # endif
        internal static readonly Regex C_REGEX_ENDIF = new Regex(@"^#\s*Endif\b", RegexOptions.IgnoreCase);

        // # Else, # else
        internal static readonly Regex C_REGEX_ELSE = new Regex(@"^#\s*Else\b", RegexOptions.IgnoreCase);

        // someting like # Elseif .... or # Else ...
        internal static readonly Regex C_REGEX_ELSIF_ELSE_ENDIF = new Regex(@"^#\s*(Elsif|Else|Endif)\b", RegexOptions.IgnoreCase);
        #endregion

        #region Constructor
        public COlpUtilIfConditionInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, Regex regexMiddleOrEndInstruction, string sInstructionFormat) : base(sim, regexStartBlock, regexEndBlock, regexMiddleOrEndInstruction, sInstructionFormat)
        {
            // no more fields to init
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        internal COlpUtilIfConditionInfo(COlpUtilMopSim sim) : base(sim, C_REGEX_IF_THEN, C_REGEX_ENDIF, C_REGEX_ELSIF_ELSE_ENDIF, C_STR_IF_FMT)
        {
            // no more fields to init
        }

        #endregion

        #region Methods
        /// <summary>
        /// Public view of the protected middle-or-end regex. With the internal constructor this is
        /// the combined Elsif/Else/Endif pattern, so one match test finds every branch boundary.
        /// </summary>
        public Regex ElseIfElseEndifRegex
        {
            get
            {
                return MiddleOrEndInstructionRegex;
            }
        }

        /// <summary>
        /// Virtual so a subclass with another syntax can replace the Elsif line. The base value
        /// ignores the regexes given to the constructor.
        /// </summary>
        public virtual string ElsIfInstructionFormat
        {
            get
            {
                return "# Elsif {0} Then";
            }
        }

        public override string ToString()
        {
            return "If";
        }
        #endregion
    }
}
