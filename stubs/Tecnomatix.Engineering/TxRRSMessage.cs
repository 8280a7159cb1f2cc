// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A message the RCS module sends during the simulation, with its severity.
    /// </summary>
    public class TxRRSMessage
    {
        public TxRRSMessage(string message, TxMessageSeverity severity)
        {
            Message = message;
            TxMessageSeverity = severity;
        }

        public string Message { get; set; }

        public TxMessageSeverity TxMessageSeverity { get; set; }
    }
}
