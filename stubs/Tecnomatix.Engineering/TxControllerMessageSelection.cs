// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller message with a list of choices; the user picks one with Select.</summary>
    public class TxControllerMessageSelection : TxControllerMessage, ITxControllerMessageSelection
    {
        private readonly StringCollection m_choices;
        private int m_nSelectionIndex;
        private string m_sSelectedItem;

        public TxControllerMessageSelection(TxControllerMessageSelectionCreationData data)
            : base(data)
        {
            m_choices = data.ListOfChoices ?? new StringCollection();
            m_nSelectionIndex = m_choices.IndexOf(data.DefaultChoice);
            m_sSelectedItem = m_nSelectionIndex >= 0 ? data.DefaultChoice : string.Empty;
        }

        public event TxControllerMessageSelection_SelectedEventHandler Selected;

        public string SelectedItem
        {
            get { return m_sSelectedItem; }
        }

        public int SelectionIndex
        {
            get { return m_nSelectionIndex; }
        }

        /// <summary>The user picks the choice at the index.</summary>
        public void Select(int index)
        {
            m_nSelectionIndex = index;
            m_sSelectedItem = m_choices[index];
            if (Selected != null)
            {
                Selected(this, new TxControllerMessageSelection_SelectedEventArgs(Id, m_sSelectedItem, m_nSelectionIndex));
            }
        }
    }
}
