// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace C1.Win.C1FlexGrid
{
    /// <summary>The cells shown before and after a change of the grid's view.</summary>
    public class RangeEventArgs : EventArgs
    {
        private readonly CellRange m_oldRange;
        private readonly CellRange m_newRange;

        public RangeEventArgs(CellRange oldRange, CellRange newRange)
        {
            m_oldRange = oldRange;
            m_newRange = newRange;
        }

        public CellRange OldRange
        {
            get { return m_oldRange; }
        }

        public CellRange NewRange
        {
            get { return m_newRange; }
        }
    }
}
