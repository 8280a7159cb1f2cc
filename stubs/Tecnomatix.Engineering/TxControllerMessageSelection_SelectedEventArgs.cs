// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxControllerMessageSelection_SelectedEventArgs : EventArgs
    {
        private readonly int m_nMessageId;
        private readonly string m_sSelectedItem;
        private readonly int m_nSelectionIndex;

        public TxControllerMessageSelection_SelectedEventArgs(int messageId, string selectedItem, int selectionIndex)
        {
            m_nMessageId = messageId;
            m_sSelectedItem = selectedItem;
            m_nSelectionIndex = selectionIndex;
        }

        public int MessageId
        {
            get { return m_nMessageId; }
        }

        public string SelectedItem
        {
            get { return m_sSelectedItem; }
        }

        public int SelectionIndex
        {
            get { return m_nSelectionIndex; }
        }
    }
}
