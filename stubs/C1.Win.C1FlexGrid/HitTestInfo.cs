// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>The cell under a point of the grid (-1 where there is none).</summary>
    public class HitTestInfo
    {
        private readonly int m_nRow;
        private readonly int m_nColumn;

        public HitTestInfo(int row, int column)
        {
            m_nRow = row;
            m_nColumn = column;
        }

        public int Row
        {
            get { return m_nRow; }
        }

        public int Column
        {
            get { return m_nColumn; }
        }
    }
}
