// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A seam: the continuous manufacturing feature a seam operation follows.</summary>
    public class TxSeamMfgFeature : TxMfgFeature
    {
        private readonly ITx1Dimensional m_geometry;

        public TxSeamMfgFeature(TxSeamMfgFeatureCreationData data, ITx1Dimensional geometry)
            : base(data.Name, data.PlanningType)
        {
            ProcessType = data.ProcessType;
            AssignParts(data.ExposedParts);
            m_geometry = geometry;
        }

        /// <summary>The curve of the seam (null when it was created without one).</summary>
        public ITx1Dimensional Geometry
        {
            get { return m_geometry; }
        }

        /// <summary>On Teamcenter: the seam was copied into the revision's scope.</summary>
        internal bool IsInRevisionScope { get; set; }

        protected override TxPlanningMfgFeature CreatePlanningRepresentation()
        {
            return new TxPlanningContinuousMfgFeature(this);
        }
    }
}
