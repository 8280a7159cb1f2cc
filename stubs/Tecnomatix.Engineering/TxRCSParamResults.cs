// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A result of validating the RCS parameters of a robot: its severity and message.
    /// </summary>
    public class TxRCSParamResults
    {
        public TxMessageSeverity Severity { get; set; }

        public string Message { get; set; }
    }
}
