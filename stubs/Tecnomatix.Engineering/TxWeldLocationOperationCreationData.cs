// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a weld location is created from: its weld point's data and the location projected on it.</summary>
    public class TxWeldLocationOperationCreationData : TxLocationOperationCreationData
    {
        private ITxWeldPointCreationData m_weldPointCreationData;
        private TxTransformation m_projectedLocation;

        public TxWeldLocationOperationCreationData(string name)
            : base(name)
        {
        }

        public ITxWeldPointCreationData WeldPointCreationData
        {
            get { return m_weldPointCreationData; }
            set { m_weldPointCreationData = value; }
        }

        /// <summary>The location projected on the weld point (the new location's absolute location).</summary>
        public TxTransformation ProjectedLocation
        {
            get { return m_projectedLocation; }
            set { m_projectedLocation = value; }
        }
    }
}
