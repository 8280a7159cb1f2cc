// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace C1.Win.C1FlexGrid
{
    /// <summary>The look of the cells of a row; a change is shown at once.</summary>
    public class CellStyle
    {
        private readonly C1FlexGrid m_grid;
        private TextAlignEnum m_textAlign = TextAlignEnum.GeneralCenter;

        internal CellStyle(C1FlexGrid grid)
        {
            m_grid = grid;
        }

        public TextAlignEnum TextAlign
        {
            get { return m_textAlign; }
            set
            {
                m_textAlign = value;
                m_grid.UpdateView();
            }
        }
    }
}
