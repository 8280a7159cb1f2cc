// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The data a location operation is created from: name and absolute location.
    public class TxLocationOperationCreationData : TxOperationCreationData
    {
        private TxTransformation m_absoluteLocation = new TxTransformation();

        public TxLocationOperationCreationData(string name)
            : base(name)
        {
        }

        public TxTransformation AbsoluteLocation
        {
            get { return m_absoluteLocation; }
            set { m_absoluteLocation = value ?? new TxTransformation(); }
        }
    }
}
