// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS service failed: the RCS module's status message and code.
    /// </summary>
    public class TxRRSException : Exception
    {
        public TxRRSException(string statusMessage, int statusCode)
            : base(statusMessage)
        {
            StatusMessage = statusMessage;
            StatusCode = statusCode;
        }

        public string StatusMessage { get; private set; }

        public int StatusCode { get; private set; }
    }
}
