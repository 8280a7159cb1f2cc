// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The common data of a new manufacturing feature: name, planning type, library data, the parts it is
    /// exposed in (Teamcenter) and the continuous operation whose scope it belongs to (Teamcenter).</summary>
    public abstract class TxMfgFeatureCreationData : TxObjectCreationData
    {
        private string m_sPlanningType = string.Empty;
        private TxLibraryData m_libraryData;
        private ITxTcExposedMfgFeatureData m_exposedData;
        private ITxContinuousOperation m_scopeOperation;

        protected TxMfgFeatureCreationData(string name)
            : base(name)
        {
        }

        public string PlanningType
        {
            get { return m_sPlanningType; }
            set { m_sPlanningType = value ?? string.Empty; }
        }

        public TxLibraryData LibraryData
        {
            get { return m_libraryData; }
            set { m_libraryData = value; }
        }

        public ITxTcExposedMfgFeatureData ExposedData
        {
            get { return m_exposedData; }
            set { m_exposedData = value; }
        }

        public ITxContinuousOperation ScopeOperation
        {
            get { return m_scopeOperation; }
            set { m_scopeOperation = value; }
        }

        /// <summary>The parts the feature is exposed in (none unless exposed data is given).</summary>
        public TxObjectList ExposedParts
        {
            get
            {
                TxObjectList parts = new TxObjectList();
                if (m_exposedData != null && m_exposedData.PartContainer != null)
                {
                    parts.Add(m_exposedData.PartContainer);
                }
                return parts;
            }
        }

        protected void CopyFrom(TxMfgFeatureCreationData other)
        {
            PlanningType = other.PlanningType;
            LibraryData = other.LibraryData;
            ExposedData = other.ExposedData;
            ScopeOperation = other.ScopeOperation;
        }
    }
}
