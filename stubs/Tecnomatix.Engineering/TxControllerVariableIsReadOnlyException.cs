// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The controller variable cannot be written.</summary>
    public class TxControllerVariableIsReadOnlyException : Exception
    {
        public TxControllerVariableIsReadOnlyException()
        {
        }

        public TxControllerVariableIsReadOnlyException(string message)
            : base(message)
        {
        }
    }
}
