// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>An error the application could not tell more about.</summary>
    public class TxUnknownErrorException : Exception
    {
        public TxUnknownErrorException()
        {
        }

        public TxUnknownErrorException(string message)
            : base(message)
        {
        }
    }
}
