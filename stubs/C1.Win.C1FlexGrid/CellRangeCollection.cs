// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
    /// <summary>A list of cell ranges of one grid.</summary>
    public class CellRangeCollection : List<CellRange>
    {
        private readonly C1FlexGrid m_grid;

        public CellRangeCollection(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        public C1FlexGrid Grid
        {
            get { return m_grid; }
        }
    }
}
