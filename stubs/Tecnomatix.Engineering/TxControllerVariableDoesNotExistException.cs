// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The controller has no variable of that name.</summary>
    public class TxControllerVariableDoesNotExistException : Exception
    {
        public TxControllerVariableDoesNotExistException()
        {
        }

        public TxControllerVariableDoesNotExistException(string message)
            : base(message)
        {
        }
    }
}
