/*
 * Abstract base for conditional blocks. It adds three things to the start and end regexes passed
 * to the base class: a regex for branch or closing lines, a format string for writing the opening
 * instruction, and a flag that records whether a branch has been selected.
 */
using Tecnomatix.Engineering;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilConditionInfo : COlpUtilLoopOrConditionInfo
    {
        /// <summary>
        /// False until a caller sets ValidBranchFound; this class never changes it itself.
        /// </summary>
        private bool m_bValidBranchFound;
        private System.Text.RegularExpressions.Regex m_rMiddleOrEndInstruction;
        private string m_sInstructionFormat;

        public COlpUtilConditionInfo(COlpUtilMopSim sim, Regex regexStartBlock, Regex regexEndBlock, Regex regexMiddleOrEndInstruction, string sInstructionFormat) : base(sim,regexStartBlock,regexEndBlock)
        {
            m_rMiddleOrEndInstruction = regexMiddleOrEndInstruction;
            m_sInstructionFormat = sInstructionFormat;
        }

        public bool ValidBranchFound
        {
            get
            {
                return m_bValidBranchFound;
            }
            set
            {
                m_bValidBranchFound = value;
            }
        }

        protected Regex MiddleOrEndInstructionRegex
        {
            get
            {
                return m_rMiddleOrEndInstruction;
            }
        }

        internal string InstructionFormat
        {
            get
            {
                return m_sInstructionFormat;
            }
        }
    }
}
