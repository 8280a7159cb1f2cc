// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// A multi-robot operation whose robots move in synchronization: it references the operations it was created with.
    public class TxSynchronizedRoboticOperation : TxRoboticOperationBase, Tecnomatix.Engineering.PrivateImplementationDetails.ITxSynchronizedRoboticOperation
    {
        private readonly TxObjectList m_referencedOperations = new TxObjectList();

        public TxSynchronizedRoboticOperation(TxOperationCreationData data)
            : base(data)
        {
            TxSynchronizedRoboticOperationCreationData syncData = data as TxSynchronizedRoboticOperationCreationData;
            if (syncData != null)
            {
                m_referencedOperations.AddRange(syncData.RelatedOperations);
            }
            TxCooperativeRoboticOperationCreationData coopData = data as TxCooperativeRoboticOperationCreationData;
            if (coopData != null)
            {
                if (coopData.MasterOperation != null)
                {
                    m_referencedOperations.Add(coopData.MasterOperation);
                }
                foreach (ITxObject op in coopData.RelatedOperations)
                {
                    if (!m_referencedOperations.Contains(op))
                    {
                        m_referencedOperations.Add(op);
                    }
                }
            }
        }

        /// The operations this one synchronizes (for a cooperative operation the master first).
        public TxObjectList ReferencedOperations
        {
            get { return new TxObjectList(m_referencedOperations); }
        }
    }
}
