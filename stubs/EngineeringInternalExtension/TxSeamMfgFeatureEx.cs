// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    /// <summary>Extra services of a seam on Teamcenter: whether it is local (not yet in the revision's scope).</summary>
    public class TxSeamMfgFeatureEx
    {
        private readonly TxSeamMfgFeature m_seam;

        public TxSeamMfgFeatureEx(TxSeamMfgFeature seam)
        {
            if (seam == null)
            {
                throw new ArgumentNullException("seam");
            }
            m_seam = seam;
        }

        public bool IsLocal
        {
            get { return !m_seam.IsInRevisionScope; }
        }

        public void CopyScopeToRevision()
        {
            m_seam.IsInRevisionScope = true;
        }
    }
}
