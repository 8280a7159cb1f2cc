// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxMotionOptions
    {
        private bool m_bLimitsCheck = true;

        /// <summary>Whether joint limits are checked when devices move.</summary>
        public bool LimitsCheck
        {
            get { return m_bLimitsCheck; }
            set { m_bLimitsCheck = value; }
        }
    }
}
