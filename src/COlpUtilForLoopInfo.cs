/*
 * Describes a counted For loop. It stores the loop variable, bounds and step, and builds a
 * continue-condition string at construction. It moves the loop variable through the simulator's
 * command executor: SimulateInitExpression assigns the start value, and SimulateStepExpression
 * adds the step to the current value. The variable therefore has to exist as an int variable
 * before stepping.
 */
using System;
using System.Linq;
using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    public class COlpUtilForLoopInfo : COlpUtilLoopInfo
    {
        #region Constants

        // # For 
        internal static readonly Regex C_REGEX_FOR = new Regex(@"^#\s*For\s*(\w+)\s*From\s*(\S+)\s*To\s*(\S+)\s*(Step\s*(\S+))?\s*Do\b$", RegexOptions.IgnoreCase);

        // # Endfor, # Endfor
        internal static readonly Regex C_REGEX_ENDFOR = new Regex(@"^#\s*Endfor\b", RegexOptions.IgnoreCase);
        #endregion

        #region Variables

        private string m_loopVar;
        private int m_loopInitValue;
        private int m_loopEndValue;
        private int m_loopStepValue;

        #endregion

        #region Constructor/Destructor
        public COlpUtilForLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, string loopVar, int fromValue, int toValue, int stepValue) : base(sim,regexStartBlock,regexEndBlock)
        {
            m_loopVar = loopVar;
            m_loopInitValue = fromValue;
            m_loopEndValue = toValue;
            m_loopStepValue = stepValue;

            // The comparison depends on the sign of the step. From 1 to 10 step 2 gives "i <= 10";
            // from 10 to 1 step -1 gives "i >= 1"; a zero step also takes the ">=" branch.
            if (m_loopStepValue > 0)
            {
                m_strContinueCondition = String.Format("{0} {1} {2}", m_loopVar, "<=", m_loopEndValue);
            }
            else
            {
                m_strContinueCondition = String.Format("{0} {1} {2}", m_loopVar, ">=", m_loopEndValue);
            }
        }

        /// <summary>
        /// Step defaults to 1, so the condition is always the "&lt;=" form.
        /// </summary>
        public COlpUtilForLoopInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, string loopVar, int fromValue, int toValue) : this(sim,regexStartBlock, regexEndBlock,loopVar, fromValue, toValue, 1)
        {
            // delegating constructor
        }
        #endregion

        #region Constructor for internal use (prevent from other class to inherit).

        /// <summary>
        /// Binds the built-in For and Endfor patterns, so callers supply only the variable, bounds
        /// and step.
        /// </summary>
        internal COlpUtilForLoopInfo(COlpUtilMopSim sim, string loopVar, int fromValue, int toValue, int step) : this(sim, C_REGEX_FOR, C_REGEX_ENDFOR, loopVar, fromValue, toValue, step)
        {
            // delegating constructor
        }

        #endregion

        #region Methods

        public void SimulateInitExpression()
        {
            m_sim.CommandExecutor.SimulateIntVariableAssignation(m_loopVar, m_loopInitValue);
        }

        public void SimulateStepExpression()
        {
            COlpUtilSimIntVariable simVar = m_sim.CommandExecutor.GetSimVariable(m_loopVar) as COlpUtilSimIntVariable;
            // If the variable is missing or is not an int variable, reports an internal error and
            // leaves it unchanged.
            if (simVar == null)
            {
                m_sim.ReportInternalError("SimulateStepExpression : loop var not found");
                return;
            }

            int value = simVar.Value + m_loopStepValue;
            m_sim.CommandExecutor.SimulateIntVariableAssignation(m_loopVar, value);
        }

        public override string ToString()
        {
            return "For";
        }
        #endregion

    }
}
