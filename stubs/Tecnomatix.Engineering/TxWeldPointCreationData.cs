// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a weld point is created from: besides the common data, its position (mm).</summary>
    public class TxWeldPointCreationData : TxMfgFeatureCreationData, ITxWeldPointCreationData
    {
        private TxVector m_location;

        public TxWeldPointCreationData(string name, TxVector location)
            : base(name)
        {
            m_location = location == null ? new TxVector() : new TxVector(location);
        }

        /// <summary>A copy of the other weld point data.</summary>
        public TxWeldPointCreationData(TxWeldPointCreationData other)
            : base(other.Name)
        {
            CopyFrom(other);
            m_location = new TxVector(other.Location);
        }

        public TxVector Location
        {
            get { return new TxVector(m_location); }
            set { m_location = value == null ? new TxVector() : new TxVector(value); }
        }
    }
}
