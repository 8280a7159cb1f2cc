// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning representation of a manufacturing feature: its planning type and process type.</summary>
    public class TxPlanningMfgFeature : TxPlanningObjectBase
    {
        private readonly TxMfgFeature m_feature;

        public TxPlanningMfgFeature(TxMfgFeature feature)
            : base(feature.Name, feature.PlanningType)
        {
            m_feature = feature;
        }

        public override string Name
        {
            get { return m_feature.Name; }
            set { m_feature.Name = value; }
        }

        public string ProcessType
        {
            get { return m_feature.ProcessType; }
            set { m_feature.ProcessType = value; }
        }
    }
}
