// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A grid of cells built on a DataGridView. The grid's own rows and columns hold the cell values
    /// (row 0 and column 0 are the fixed title row and column); the DataGridView shows them one for one.
    /// </summary>
    public class C1FlexGrid : DataGridView
    {
        private const int C_TREE_INDENT = 12;

        private readonly RowCollection m_rows;
        private readonly ColumnCollection m_cols;
        private readonly GridTree m_tree;
        private int m_nUpdateLevel;
        private bool m_bSyncing;
        private CellRange m_shownRange;
        private AllowDraggingEnum m_allowDragging = AllowDraggingEnum.None;
        private FocusRectEnum m_focusRect = FocusRectEnum.None;
        private HighLightEnum m_highLight = HighLightEnum.Never;
        private ShowButtonsEnum m_showButtons = ShowButtonsEnum.WhenEditing;
        private ScrollFlags m_scrollOptions = ScrollFlags.None;

        public event ValidateEditEventHandler ValidateEdit;

        public event RangeEventHandler BeforeScroll;

        public event RowColEventHandler AfterResizeColumn;

        public event RowColEventHandler AfterCollapse;

        public C1FlexGrid()
        {
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;

            m_rows = new RowCollection(this);
            m_cols = new ColumnCollection(this);
            m_tree = new GridTree(this);
            m_rows.Count = 1;
            m_cols.Count = 2;
            HighLight = HighLightEnum.Never;
        }

        #region Properties

        public new RowCollection Rows
        {
            get { return m_rows; }
        }

        public ColumnCollection Cols
        {
            get { return m_cols; }
        }

        public GridTree Tree
        {
            get { return m_tree; }
        }

        public AllowDraggingEnum AllowDragging
        {
            get { return m_allowDragging; }
            set { m_allowDragging = value; }
        }

        public FocusRectEnum FocusRect
        {
            get { return m_focusRect; }
            set { m_focusRect = value; }
        }

        /// <summary>Never: the selected cells look like the others.</summary>
        public HighLightEnum HighLight
        {
            get { return m_highLight; }
            set
            {
                m_highLight = value;
                if (value == HighLightEnum.Never)
                {
                    DefaultCellStyle.SelectionBackColor = DefaultCellStyle.BackColor;
                    DefaultCellStyle.SelectionForeColor = DefaultCellStyle.ForeColor;
                }
            }
        }

        public ShowButtonsEnum ShowButtons
        {
            get { return m_showButtons; }
            set { m_showButtons = value; }
        }

        public ScrollFlags ScrollOptions
        {
            get { return m_scrollOptions; }
            set { m_scrollOptions = value; }
        }

        /// <summary>The scroll bars shown at the moment.</summary>
        public ScrollBars ScrollBarsVisible
        {
            get
            {
                bool bVertical = VerticalScrollBar != null && VerticalScrollBar.Visible;
                bool bHorizontal = HorizontalScrollBar != null && HorizontalScrollBar.Visible;
                if (bVertical && bHorizontal)
                {
                    return ScrollBars.Both;
                }
                if (bVertical)
                {
                    return ScrollBars.Vertical;
                }
                return bHorizontal ? ScrollBars.Horizontal : ScrollBars.None;
            }
        }

        /// <summary>How far the content is scrolled (zero or negative, in pixels).</summary>
        public Point ScrollPosition
        {
            get
            {
                int nY = 0;
                int nFirst = FirstDisplayedScrollingRowIndex;
                for (int i = m_rows.Fixed; i < nFirst && i < m_rows.Count; i++)
                {
                    if (IsRowShown(i))
                    {
                        nY += m_rows[i].HeightDisplay;
                    }
                }
                return new Point(-HorizontalScrollingOffset, -nY);
            }
        }

        /// <summary>The current row (-1: none); setting it selects the row and scrolls it into view.</summary>
        public int Row
        {
            get { return CurrentCell != null ? CurrentCell.RowIndex : -1; }
            set
            {
                if (value < 0 || value >= base.Rows.Count || !base.Rows[value].Visible)
                {
                    return;
                }
                int nCol = CurrentCell != null ? CurrentCell.ColumnIndex : Math.Min(m_cols.Fixed, ColumnCount - 1);
                if (nCol >= 0)
                {
                    CurrentCell = base.Rows[value].Cells[nCol];
                }
            }
        }

        #endregion

        #region Cells

        public object GetData(int row, int col)
        {
            return m_rows[row][col];
        }

        public void SetData(int row, int col, object value)
        {
            m_rows[row][col] = value;
            if (row < base.Rows.Count && col < ColumnCount)
            {
                InvalidateCell(col, row);
            }
        }

        /// <summary>Clears the cells from (row1, col1) to (row2, col2).</summary>
        public void Clear(ClearFlags flags, int row1, int col1, int row2, int col2)
        {
            for (int i = row1; i <= row2; i++)
            {
                for (int j = col1; j <= col2; j++)
                {
                    if ((flags & ClearFlags.Content) != 0)
                    {
                        m_rows[i].ClearData(j);
                    }
                }
            }
            Invalidate();
        }

        /// <summary>The cell under a point of the grid's client area.</summary>
        public new C1.Win.C1FlexGrid.HitTestInfo HitTest(int x, int y)
        {
            DataGridView.HitTestInfo info = base.HitTest(x, y);
            return new C1.Win.C1FlexGrid.HitTestInfo(info.RowIndex, info.ColumnIndex);
        }

        /// <summary>Stops showing changes until EndUpdate.</summary>
        public void BeginUpdate()
        {
            m_nUpdateLevel++;
        }

        public void EndUpdate()
        {
            if (m_nUpdateLevel > 0)
            {
                m_nUpdateLevel--;
            }
            UpdateView();
        }

        #endregion

        #region Tree

        /// <summary>Nodes of the level in row order.</summary>
        protected Node[] GetNodes(int level)
        {
            List<Node> nodes = new List<Node>();
            for (int i = 0; i < m_rows.Count; i++)
            {
                Node node = m_rows[i].Node;
                if (node != null && node.Level == level)
                {
                    nodes.Add(node);
                }
            }
            return nodes.ToArray();
        }

        internal Node[] GetChildNodes(Node parent)
        {
            List<Node> nodes = new List<Node>();
            for (int i = parent.Row.Index + 1; i < m_rows.Count; i++)
            {
                Node node = m_rows[i].Node;
                if (node == null)
                {
                    continue;
                }
                if (node.Level <= parent.Level)
                {
                    break;
                }
                if (node.Level == parent.Level + 1)
                {
                    nodes.Add(node);
                }
            }
            return nodes.ToArray();
        }

        internal void ShowTreeLevel(int level)
        {
            BeginUpdate();
            for (int i = 0; i < m_rows.Count; i++)
            {
                Node node = m_rows[i].Node;
                if (node != null && node.Level >= 0)
                {
                    node.Collapsed = node.Level >= level;
                }
            }
            EndUpdate();
        }

        internal void OnNodeCollapsedChanged(Node node)
        {
            UpdateView();
            if (AfterCollapse != null)
            {
                AfterCollapse(this, new RowColEventArgs(node.Row.Index, -1));
            }
        }

        /// <summary>A row is shown when it is visible and no node above it is collapsed.</summary>
        internal bool IsRowShown(int index)
        {
            Row row = m_rows[index];
            if (!row.Visible)
            {
                return false;
            }
            int nLimit = row.IsNode ? row.Node.Level : int.MaxValue;
            for (int i = index - 1; i >= 0 && nLimit > 0; i--)
            {
                Node node = m_rows[i].Node;
                if (node == null || node.Level >= nLimit)
                {
                    continue;
                }
                if (node.Level < 0)
                {
                    break;
                }
                if (node.Collapsed)
                {
                    return false;
                }
                nLimit = node.Level;
            }
            return true;
        }

        #endregion

        #region View

        internal int GetRowTop(int index)
        {
            int nTop = 0;
            for (int i = 0; i < index; i++)
            {
                if (IsRowShown(i))
                {
                    nTop += m_rows[i].HeightDisplay;
                }
            }
            return nTop;
        }

        internal void UpdateColumnWidth(int index)
        {
            if (m_bSyncing || m_nUpdateLevel > 0 || index < 0 || index >= ColumnCount)
            {
                return;
            }
            m_bSyncing = true;
            try
            {
                DataGridViewColumn column = Columns[index];
                int nWidth = Math.Max(column.MinimumWidth, m_cols[index].WidthDisplay);
                if (column.Width != nWidth)
                {
                    column.Width = nWidth;
                }
            }
            finally
            {
                m_bSyncing = false;
            }
        }

        /// <summary>Shows the grid's rows and columns in the DataGridView.</summary>
        internal void UpdateView()
        {
            if (m_bSyncing || m_nUpdateLevel > 0 || m_rows == null || m_cols == null)
            {
                return;
            }
            m_bSyncing = true;
            try
            {
                int nCols = m_cols.Count;
                if (nCols == 0 && RowCount > 0)
                {
                    RowCount = 0;
                }
                if (ColumnCount != nCols)
                {
                    ColumnCount = nCols;
                }
                for (int j = 0; j < nCols; j++)
                {
                    DataGridViewColumn column = Columns[j];
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.MinimumWidth = Math.Max(2, m_cols.MinSize);
                    column.Resizable = m_cols[j].AllowResizing ? DataGridViewTriState.True : DataGridViewTriState.False;
                    int nWidth = Math.Max(column.MinimumWidth, m_cols[j].WidthDisplay);
                    if (column.Width != nWidth)
                    {
                        column.Width = nWidth;
                    }
                    if (j < m_cols.Fixed)
                    {
                        column.DefaultCellStyle.BackColor = SystemColors.Control;
                        column.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
                        column.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
                    }
                }

                int nRows = nCols > 0 ? m_rows.Count : 0;
                if (RowCount != nRows)
                {
                    RowCount = nRows;
                }
                for (int i = 0; i < nRows; i++)
                {
                    DataGridViewRow row = base.Rows[i];
                    bool bShown = IsRowShown(i);
                    if (row.Visible != bShown)
                    {
                        if (!bShown && CurrentCell != null && CurrentCell.RowIndex == i)
                        {
                            try
                            {
                                CurrentCell = null;
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }
                        row.Visible = bShown;
                    }
                    int nHeight = Math.Max(row.MinimumHeight, m_rows[i].HeightDisplay);
                    if (row.Height != nHeight)
                    {
                        row.Height = nHeight;
                    }
                    if (i < m_rows.Fixed)
                    {
                        row.DefaultCellStyle.BackColor = SystemColors.Control;
                        row.DefaultCellStyle.SelectionBackColor = SystemColors.Control;
                        row.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
                    }
                    if (m_rows[i].HasStyle && m_rows[i].StyleDisplay.TextAlign == TextAlignEnum.LeftCenter)
                    {
                        row.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    }
                }
            }
            finally
            {
                m_bSyncing = false;
            }
            Invalidate();
        }

        private CellRange GetShownRange()
        {
            int nRow = FirstDisplayedScrollingRowIndex;
            int nCol = FirstDisplayedScrollingColumnIndex;
            return new CellRange(nRow, nCol, nRow + DisplayedRowCount(false) - 1, nCol + DisplayedColumnCount(false) - 1);
        }

        private bool IsCellEditable(int row, int col)
        {
            return row >= m_rows.Fixed && col >= m_cols.Fixed
                && row < m_rows.Count && col < m_cols.Count
                && m_rows[row].AllowEditing && m_cols[col].AllowEditing;
        }

        #endregion

        #region DataGridView overrides

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < m_rows.Count && e.ColumnIndex >= 0)
            {
                e.Value = m_rows[e.RowIndex][e.ColumnIndex];
            }
            base.OnCellValueNeeded(e);
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < m_rows.Count && e.ColumnIndex >= 0)
            {
                m_rows[e.RowIndex][e.ColumnIndex] = e.Value;
            }
            base.OnCellValuePushed(e);
        }

        /// <summary>Node rows show their level and an outline sign (+ collapsed, - expanded) in the tree column.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < m_rows.Count && e.ColumnIndex == m_tree.Column && m_rows[e.RowIndex].IsNode)
            {
                Node node = m_rows[e.RowIndex].Node;
                if (node.Level >= 0)
                {
                    e.Value = new string(' ', 2 * node.Level) + (node.Collapsed ? "+ " : "- ") + Convert.ToString(e.Value);
                    e.FormattingApplied = true;
                }
            }
            base.OnCellFormatting(e);
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            if (!IsCellEditable(e.RowIndex, e.ColumnIndex))
            {
                e.Cancel = true;
            }
            base.OnCellBeginEdit(e);
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            if (IsCurrentCellInEditMode && ValidateEdit != null)
            {
                ValidateEditEventArgs args = new ValidateEditEventArgs(e.RowIndex, e.ColumnIndex);
                ValidateEdit(this, args);
                e.Cancel = args.Cancel;
            }
            base.OnCellValidating(e);
        }

        /// <summary>A click on the outline sign of a node collapses or expands it.</summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < m_rows.Count && e.ColumnIndex == m_tree.Column && m_rows[e.RowIndex].IsNode)
            {
                Node node = m_rows[e.RowIndex].Node;
                if (node.Level >= 0 && e.X < (node.Level + 1) * C_TREE_INDENT + 4)
                {
                    node.Collapsed = !node.Collapsed;
                }
            }
            base.OnCellMouseDown(e);
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            CellRange newRange = GetShownRange();
            if (BeforeScroll != null)
            {
                BeforeScroll(this, new RangeEventArgs(m_shownRange, newRange));
            }
            m_shownRange = newRange;
            base.OnScroll(e);
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (!m_bSyncing && e.Column.Index >= 0 && e.Column.Index < m_cols.Count)
            {
                m_cols[e.Column.Index].SetWidthFromView(e.Column.Width);
                if (AfterResizeColumn != null)
                {
                    AfterResizeColumn(this, new RowColEventArgs(-1, e.Column.Index));
                }
            }
        }

        #endregion
    }
}
