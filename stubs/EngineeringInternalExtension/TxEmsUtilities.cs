// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace EngineeringInternalExtension
{
    public static class TxEmsUtilities
    {
        private static bool s_bCaptionDisplayNameMode;

        /// <summary>Whether objects are shown by their caption (display name) rather than their name.</summary>
        public static bool IsInCaptionDisplayNameMode()
        {
            return s_bCaptionDisplayNameMode;
        }

        public static void SetCaptionDisplayNameMode(bool on)
        {
            s_bCaptionDisplayNameMode = on;
        }
    }
}
