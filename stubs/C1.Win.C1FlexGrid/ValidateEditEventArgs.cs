// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace C1.Win.C1FlexGrid
{
    /// <summary>The cell whose edit is being committed; Cancel keeps the editor open.</summary>
    public class ValidateEditEventArgs : EventArgs
    {
        private readonly int m_nRow;
        private readonly int m_nCol;

        public ValidateEditEventArgs(int row, int col)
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

        public bool Cancel { get; set; }
    }
}
