// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace C1.Win.C1FlexGrid
{
    /// <summary>Names the row and column an event is about (-1 for none).</summary>
    public class RowColEventArgs : EventArgs
    {
        private readonly int m_nRow;
        private readonly int m_nCol;

        public RowColEventArgs(int row, int col)
        {
            m_nRow = row;
            m_nCol = col;
        }

        public int Row
        {
            get { return m_nRow; }
        }

        public int Col
        {
            get { return m_nCol; }
        }
    }
}
