// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The objects the user has selected; tells its listeners (the command enablers) when they change.</summary>
    public class TxSelection
    {
        private readonly TxObjectList m_items = new TxObjectList();

        /// <summary>Raised when the selection was emptied.</summary>
        public event EventHandler Cleared;

        /// <summary>Raised when the selection was set to new items.</summary>
        public event EventHandler ItemsSet;

        public TxObjectList GetItems()
        {
            return new TxObjectList(m_items);
        }

        public void SetItems(TxObjectList items)
        {
            m_items.Clear();
            if (items != null)
            {
                m_items.AddRange(items);
            }
            if (ItemsSet != null)
            {
                ItemsSet(this, EventArgs.Empty);
            }
        }

        public void Clear()
        {
            m_items.Clear();
            if (Cleared != null)
            {
                Cleared(this, EventArgs.Empty);
            }
        }
    }
}
