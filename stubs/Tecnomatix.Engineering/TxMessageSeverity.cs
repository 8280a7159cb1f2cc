// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public enum TxMessageSeverity
    {
        MessageNotSpecified,
        MessageInformation,
        MessageWarning,
        MessageError,
        /// <summary>Same as MessageInformation.</summary>
        Note = MessageInformation,
        /// <summary>Same as MessageWarning.</summary>
        Warning = MessageWarning,
        /// <summary>Same as MessageError.</summary>
        Error = MessageError
    }
}
