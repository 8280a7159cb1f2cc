// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The part container a new manufacturing feature is exposed in.</summary>
    public class TxTcExposedMfgFeatureData : ITxTcExposedMfgFeatureData
    {
        private readonly ITxObject m_partContainer;

        public TxTcExposedMfgFeatureData(ITxObject partContainer)
        {
            m_partContainer = partContainer;
        }

        public ITxObject PartContainer
        {
            get { return m_partContainer; }
        }
    }
}
