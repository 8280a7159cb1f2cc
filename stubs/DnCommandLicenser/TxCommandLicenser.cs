// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
// The host's licence service. This stand-in has no licences: every check-out is refused.
namespace DnCommandLicenser
{
    public static class TxCommandLicenser
    {
        /// <summary>Checks out the licence named by the key; always refused here.</summary>
        public static bool CheckOut(string licenseKey)
        {
            return false;
        }
    }
}
