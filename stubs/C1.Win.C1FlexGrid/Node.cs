// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// An outline node: a row that heads the rows below it down to the next node of the same or a
    /// lower level (a node of level -1 ends every group). Collapsing it hides those rows.
    /// </summary>
    public class Node
    {
        private readonly Row m_row;
        private readonly int m_nLevel;
        private bool m_bCollapsed;

        internal Node(Row row, int level)
        {
            m_row = row;
            m_nLevel = level;
        }

        public Row Row
        {
            get { return m_row; }
        }

        public int Level
        {
            get { return m_nLevel; }
        }

        public bool Collapsed
        {
            get { return m_bCollapsed; }
            set
            {
                if (m_bCollapsed != value)
                {
                    m_bCollapsed = value;
                    m_row.Grid.OnNodeCollapsedChanged(this);
                }
            }
        }

        public bool Expanded
        {
            get { return !Collapsed; }
            set { Collapsed = !value; }
        }

        /// <summary>The nodes one level below this one.</summary>
        public Node[] Nodes
        {
            get { return m_row.Grid.GetChildNodes(this); }
        }
    }
}
