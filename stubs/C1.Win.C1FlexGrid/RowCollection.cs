// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>The rows of a grid; the first one is the fixed title row.</summary>
    public class RowCollection
    {
        private readonly C1FlexGrid m_grid;
        private readonly List<Row> m_rows = new List<Row>();
        private int m_nDefaultSize = 20;

        internal RowCollection(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        internal int Fixed
        {
            get { return 1; }
        }

        public int Count
        {
            get { return m_rows.Count; }
            set
            {
                while (m_rows.Count < value)
                {
                    m_rows.Add(new Row(m_grid));
                }
                if (m_rows.Count > value)
                {
                    m_rows.RemoveRange(value, m_rows.Count - value);
                }
                m_grid.UpdateView();
            }
        }

        /// <summary>Height of the rows whose own height is -1.</summary>
        public int DefaultSize
        {
            get { return m_nDefaultSize; }
            set
            {
                m_nDefaultSize = value;
                m_grid.UpdateView();
            }
        }

        public Row this[int index]
        {
            get { return m_rows[index]; }
        }

        /// <summary>Adds a row at the end.</summary>
        public Row Add()
        {
            Row row = new Row(m_grid);
            m_rows.Add(row);
            m_grid.UpdateView();
            return row;
        }

        /// <summary>Inserts a node row (an outline level of the tree) at the index.</summary>
        public Node InsertNode(int index, int level)
        {
            Row row = new Row(m_grid);
            Node node = new Node(row, level);
            row.Node = node;
            m_rows.Insert(index, row);
            m_grid.UpdateView();
            return node;
        }

        public void RemoveRange(int index, int count)
        {
            m_rows.RemoveRange(index, count);
            m_grid.UpdateView();
        }

        internal int IndexOf(Row row)
        {
            return m_rows.IndexOf(row);
        }
    }
}
