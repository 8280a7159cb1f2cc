using System.Windows.Forms;
using System.ComponentModel;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil.Ui.Controls
{
    partial class CCtrlOlpUtilLocationListSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private TxObjGridCtrl m_grid;
    }

}
