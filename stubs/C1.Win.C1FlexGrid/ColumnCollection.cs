// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>The columns of a grid; the first one is the fixed title column.</summary>
    public class ColumnCollection
    {
        private readonly C1FlexGrid m_grid;
        private readonly List<Column> m_cols = new List<Column>();
        private int m_nDefaultSize = 100;
        private int m_nMinSize;

        internal ColumnCollection(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        internal int Fixed
        {
            get { return 1; }
        }

        internal int DefaultSize
        {
            get { return m_nDefaultSize; }
        }

        public int Count
        {
            get { return m_cols.Count; }
            set
            {
                while (m_cols.Count < value)
                {
                    m_cols.Add(new Column(m_grid));
                }
                if (m_cols.Count > value)
                {
                    m_cols.RemoveRange(value, m_cols.Count - value);
                }
                m_grid.UpdateView();
            }
        }

        /// <summary>Smallest width the user may give a column.</summary>
        public int MinSize
        {
            get { return m_nMinSize; }
            set
            {
                m_nMinSize = value;
                m_grid.UpdateView();
            }
        }

        public Column this[int index]
        {
            get { return m_cols[index]; }
        }

        internal int IndexOf(Column col)
        {
            return m_cols.IndexOf(col);
        }
    }
}
