// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace EngineeringInternalExtension
{
    /// <summary>Teamcenter limits.</summary>
    public static class TxTcUtilities
    {
        private const uint C_UINT_OBJECT_NAME_MAX_LENGTH = 128;

        /// <summary>The longest name (characters) a Teamcenter object may have.</summary>
        public static uint TcObjectNameMaxLength()
        {
            return C_UINT_OBJECT_NAME_MAX_LENGTH;
        }
    }
}
