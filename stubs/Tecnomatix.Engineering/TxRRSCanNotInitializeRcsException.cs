// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The robot's RCS module could not be started: its status message and code.
    /// </summary>
    public class TxRRSCanNotInitializeRcsException : Exception
    {
        public TxRRSCanNotInitializeRcsException(string statusMessage, int statusCode)
            : base(statusMessage)
        {
            StatusMessage = statusMessage;
            StatusCode = statusCode;
        }

        public string StatusMessage { get; private set; }

        public int StatusCode { get; private set; }
    }
}
