// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>A row of the grid: it holds the values of its cells.</summary>
    public class Row
    {
        private readonly C1FlexGrid m_grid;
        private readonly Dictionary<int, object> m_data = new Dictionary<int, object>();
        private bool m_bAllowEditing = true;
        private bool m_bVisible = true;
        private int m_nHeight = -1;
        private Node m_node;
        private CellStyle m_style;

        internal Row(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        internal C1FlexGrid Grid
        {
            get { return m_grid; }
        }

        /// <summary>Position of the row in the grid.</summary>
        public int Index
        {
            get { return m_grid.Rows.IndexOf(this); }
        }

        public bool AllowEditing
        {
            get { return m_bAllowEditing; }
            set { m_bAllowEditing = value; }
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set
            {
                m_bVisible = value;
                m_grid.UpdateView();
            }
        }

        /// <summary>Height in pixels; -1 means the default size of the rows.</summary>
        public int Height
        {
            get { return m_nHeight; }
            set
            {
                m_nHeight = value;
                m_grid.UpdateView();
            }
        }

        /// <summary>Height the row is drawn with: at least the font's height plus the cell's borders and padding
        /// (a DataGridView under mono draws no text in a lower row).</summary>
        public int HeightDisplay
        {
            get { return System.Math.Max(m_nHeight < 0 ? m_grid.Rows.DefaultSize : m_nHeight, m_grid.Font.Height + 6); }
        }

        /// <summary>Top of the row from the top of the grid's content (rows hidden take no room).</summary>
        public int Top
        {
            get { return m_grid.GetRowTop(Index); }
        }

        public bool IsNode
        {
            get { return m_node != null; }
        }

        public Node Node
        {
            get { return m_node; }
            internal set { m_node = value; }
        }

        public CellStyle StyleDisplay
        {
            get
            {
                if (m_style == null)
                {
                    m_style = new CellStyle(m_grid);
                }
                return m_style;
            }
        }

        internal bool HasStyle
        {
            get { return m_style != null; }
        }

        internal object this[int col]
        {
            get
            {
                object value;
                return m_data.TryGetValue(col, out value) ? value : null;
            }
            set { m_data[col] = value; }
        }

        internal void ClearData(int col)
        {
            m_data.Remove(col);
        }
    }
}
