using Tecnomatix.Engineering;

namespace TxEuOlpUtil.Ui.Controls
{
    partial class CCtrlOlpUtilLocationListSelector
    {
        /// <summary>
        /// Shows the locations of the list in the grid
        /// </summary>
        private void InitLocationsList()
        {
            TxObjectList objectList = new TxObjectList();
            for (int i = 0; i < m_locList.Count; i++)
            {
                objectList.Add(m_locList[i].TxObject);
            }
            m_grid.Objects = objectList;
        }
    }
}
