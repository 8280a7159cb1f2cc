// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>The outline tree of a grid.</summary>
    public class GridTree
    {
        private readonly C1FlexGrid m_grid;
        private int m_nColumn = -1;

        internal GridTree(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>Column showing the outline (-1: none).</summary>
        public int Column
        {
            get { return m_nColumn; }
            set
            {
                m_nColumn = value;
                m_grid.UpdateView();
            }
        }

        /// <summary>Expands the nodes below the level and collapses the others.</summary>
        public void Show(int level)
        {
            m_grid.ShowTreeLevel(level);
        }
    }
}
