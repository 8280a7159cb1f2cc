// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a seam is created from.</summary>
    public class TxSeamMfgFeatureCreationData : TxMfgFeatureCreationData, ITxSeamMfgFeatureCreationData
    {
        private string m_sProcessType = string.Empty;

        public TxSeamMfgFeatureCreationData(string name)
            : base(name)
        {
        }

        /// <summary>A copy of the other seam data.</summary>
        public TxSeamMfgFeatureCreationData(ITxSeamMfgFeatureCreationData other)
            : base(other.Name)
        {
            TxMfgFeatureCreationData otherData = other as TxMfgFeatureCreationData;
            if (otherData != null)
            {
                CopyFrom(otherData);
            }
            PlanningType = other.PlanningType;
            ProcessType = other.ProcessType;
        }

        public string ProcessType
        {
            get { return m_sProcessType; }
            set { m_sProcessType = value ?? string.Empty; }
        }
    }
}
