// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>A column of the grid.</summary>
    public class Column
    {
        private readonly C1FlexGrid m_grid;
        private bool m_bAllowEditing = true;
        private bool m_bAllowResizing = true;
        private bool m_bAllowSorting = true;
        private int m_nWidth = -1;

        internal Column(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        public int Index
        {
            get { return m_grid.Cols.IndexOf(this); }
        }

        public bool AllowEditing
        {
            get { return m_bAllowEditing; }
            set { m_bAllowEditing = value; }
        }

        public bool AllowResizing
        {
            get { return m_bAllowResizing; }
            set
            {
                if (m_bAllowResizing != value)
                {
                    m_bAllowResizing = value;
                    m_grid.UpdateView();
                }
            }
        }

        public bool AllowSorting
        {
            get { return m_bAllowSorting; }
            set { m_bAllowSorting = value; }
        }

        /// <summary>Width in pixels; -1 means the default size of the columns.</summary>
        public int Width
        {
            get { return m_nWidth; }
            set
            {
                if (m_nWidth != value)
                {
                    m_nWidth = value;
                    m_grid.UpdateColumnWidth(Index);
                }
            }
        }

        /// <summary>Width the column is drawn with.</summary>
        public int WidthDisplay
        {
            get { return m_nWidth < 0 ? m_grid.Cols.DefaultSize : m_nWidth; }
        }

        internal void SetWidthFromView(int width)
        {
            m_nWidth = width;
        }
    }
}
