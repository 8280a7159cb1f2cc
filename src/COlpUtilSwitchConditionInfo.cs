using System;
using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A Switch block: # Switch expression, # Case value[,value...], # Default, # EndSwitch.
    /// \endif
    public class COlpUtilSwitchConditionInfo : COlpUtilConditionInfo
    {
        #region Constants
        private const string C_STR_SWITCH_FMT = "# Switch {0}";

        // # Switch nColor; [1] the expression
        internal static readonly Regex C_REGEX_SWITCH = new Regex(@"^#\s*Switch\s+(.+)$", RegexOptions.IgnoreCase);

        // # Case 1,2; [1] the values
        internal static readonly Regex C_REGEX_CASE = new Regex(@"^#\s*Case\s+(.+)$", RegexOptions.IgnoreCase);

        // # EndSwitch
        internal static readonly Regex C_REGEX_ENDSWITCH = new Regex(@"^#\s*EndSwitch\b", RegexOptions.IgnoreCase);

        // # Case ..., # Default, # EndSwitch
        internal static readonly Regex C_REGEX_CASE_DEFAULT_ENDSWITCH = new Regex(@"^#\s*(Case|Default|EndSwitch)\b", RegexOptions.IgnoreCase);
        #endregion

        private string m_sSwitchExpression;

        #region Constructor
        public COlpUtilSwitchConditionInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, Regex regexMiddleOrEndInstruction, string sInstructionFormat, string sSwitchExpression) : base(sim, regexStartBlock, regexEndBlock, regexMiddleOrEndInstruction, sInstructionFormat)
        {
            m_sSwitchExpression = sSwitchExpression;
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        internal COlpUtilSwitchConditionInfo(COlpUtilMopSim sim, string sSwitchExpression) : this(sim, C_REGEX_SWITCH, C_REGEX_ENDSWITCH, C_REGEX_CASE_DEFAULT_ENDSWITCH, C_STR_SWITCH_FMT, sSwitchExpression)
        {
            // delegating constructor
        }

        #endregion

        #region Methods

        /// \if EnglishDoc
        /// \brief The switch expression (replaced by its value when the Switch instruction is simulated).
        /// \endif
        public string SwitchExpression
        {
            get
            {
                return m_sSwitchExpression;
            }
            set
            {
                m_sSwitchExpression = value;
            }
        }

        /// \if EnglishDoc
        /// \brief The instructions that end a case branch: the next Case, Default or EndSwitch.
        /// \endif
        public Regex CaseDefaultEndSwitchRegex
        {
            get
            {
                return MiddleOrEndInstructionRegex;
            }
        }

        /// \if EnglishDoc
        /// \brief True if one of the values of a Case instruction equals the switch value: numerically when the
        /// switch value is a number, else as text (case-insensitive unless the controller language is case sensitive).
        /// \endif
        public virtual bool IsCaseBranchValid(string[] caseValues)
        {
            if (caseValues == null || m_sSwitchExpression == null)
            {
                return false;
            }
            COlpUtilDefaultCommandExecutor executor = m_sim.CommandExecutor;
            string sSwitchValue = m_sSwitchExpression.Trim();
            bool bNumericSwitch = COlpUtilMisc.IsNumeric(sSwitchValue);
            decimal dSwitchValue = bNumericSwitch ? executor.EvaluateArithmeticExpression(sSwitchValue) : 0m;
            StringComparison eComparison = m_sim.RobotSystem.IsControllerLanguageCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            foreach (string sCase in caseValues)
            {
                string sCaseValue = sCase.Trim();
                if (sCaseValue.Length == 0)
                {
                    continue;
                }
                if (string.Equals(sCaseValue, sSwitchValue, eComparison))
                {
                    return true;
                }
                sCaseValue = executor.ReplaceVariables(sCaseValue).Trim();
                if (bNumericSwitch)
                {
                    bool bSuccess;
                    decimal dCaseValue = executor.EvaluateArithmeticExpression(sCaseValue, out bSuccess);
                    if (bSuccess && dCaseValue == dSwitchValue)
                    {
                        return true;
                    }
                }
                else if (string.Equals(sCaseValue, sSwitchValue, eComparison))
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            return "Switch";
        }
        #endregion
    }
}
