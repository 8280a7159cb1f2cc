// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Groups the changes made between StartTransaction and EndTransaction into one undo step.</summary>
    public class TxUndoManager
    {
        private int m_nOpenTransactions;

        public void StartTransaction()
        {
            m_nOpenTransactions++;
        }

        public void EndTransaction()
        {
            if (m_nOpenTransactions > 0)
            {
                m_nOpenTransactions--;
            }
        }
    }
}
