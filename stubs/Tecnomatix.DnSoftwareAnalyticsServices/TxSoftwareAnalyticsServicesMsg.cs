// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.DnSoftwareAnalyticsServices
{
    /// <summary>
    /// A usage analytics message: the used feature and its named properties.
    /// </summary>
    public class TxSoftwareAnalyticsServicesMsg
    {
        private readonly string m_featureName;
        private readonly Dictionary<string, string> m_properties = new Dictionary<string, string>();

        public TxSoftwareAnalyticsServicesMsg(string featureName)
        {
            m_featureName = featureName;
        }

        public string FeatureName
        {
            get { return m_featureName; }
        }

        public IDictionary<string, string> Properties
        {
            get { return m_properties; }
        }

        public void addProperty(string name, string value)
        {
            m_properties[name] = value;
        }
    }
}
