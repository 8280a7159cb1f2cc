// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS service was called with a parameter the RCS module does not accept.
    /// </summary>
    public class TxRRSWrongParameterException : Exception
    {
        public TxRRSWrongParameterException(string wrongParameterMessage)
            : base(wrongParameterMessage)
        {
            WrongParameterMessage = wrongParameterMessage;
        }

        public string WrongParameterMessage { get; private set; }
    }
}
