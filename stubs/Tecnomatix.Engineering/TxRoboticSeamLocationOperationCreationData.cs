// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticSeamLocationOperationCreationData : TxLocationOperationCreationData
    {
        private TxTransformation m_projectedLocation;

        public TxRoboticSeamLocationOperationCreationData(string name)
            : base(name)
        {
        }

        /// The location projected on the seam.
        public TxTransformation ProjectedLocation
        {
            get { return m_projectedLocation; }
            set { m_projectedLocation = value; }
        }
    }
}
