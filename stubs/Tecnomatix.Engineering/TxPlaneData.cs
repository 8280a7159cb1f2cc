// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A plane given by one of its points and its normal.</summary>
    public class TxPlaneData
    {
        private readonly TxVector m_point;
        private readonly TxVector m_normal;

        public TxPlaneData(TxVector point, TxVector normal)
        {
            m_point = new TxVector(point);
            m_normal = new TxVector(normal);
        }

        public TxVector Point
        {
            get { return new TxVector(m_point); }
        }

        public TxVector Normal
        {
            get { return new TxVector(m_normal); }
        }
    }
}
