// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A datum read from the robot controller simulation (RCS) module.</summary>
    public class TxRCSParameter
    {
        private readonly string m_sContents;

        public TxRCSParameter(string contents)
        {
            m_sContents = contents;
        }

        public string Contents
        {
            get { return m_sContents; }
        }
    }
}
