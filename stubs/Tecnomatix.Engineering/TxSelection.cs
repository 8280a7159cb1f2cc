// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The objects the user has selected.</summary>
    public class TxSelection
    {
        private readonly TxObjectList m_items = new TxObjectList();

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
        }

        public void Clear()
        {
            m_items.Clear();
        }
    }
}
