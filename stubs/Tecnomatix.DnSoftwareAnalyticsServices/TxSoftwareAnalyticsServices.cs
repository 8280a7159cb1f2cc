// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.DnSoftwareAnalyticsServices
{
    /// <summary>
    /// The host's usage analytics service. Nothing is sent anywhere: the written messages are kept, in order.
    /// </summary>
    public static class TxSoftwareAnalyticsServices
    {
        private static readonly List<TxSoftwareAnalyticsServicesMsg> m_writtenMessages = new List<TxSoftwareAnalyticsServicesMsg>();

        public static void Write(TxSoftwareAnalyticsServicesMsg msg)
        {
            if (msg != null)
            {
                m_writtenMessages.Add(msg);
            }
        }
    }
}
