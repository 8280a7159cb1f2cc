// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>The row the user deleted from an object grid (-1: all rows were deleted).</summary>
    public class TxObjGridCtrl_RowDeletedEventArgs : EventArgs
    {
        private readonly int m_nRow;

        public TxObjGridCtrl_RowDeletedEventArgs(int row)
        {
            m_nRow = row;
        }

        public int Row
        {
            get { return m_nRow; }
        }
    }
}
