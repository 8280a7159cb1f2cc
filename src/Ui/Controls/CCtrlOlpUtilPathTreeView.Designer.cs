using System.ComponentModel;
using System.Windows.Forms;

namespace TxEuOlpUtil.Ui.Controls
{
    partial class CCtrlOlpUtilPathTreeView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CCtrlOlpUtilPathTreeView
            // 
            this.CheckBoxes = true;
            this.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.Name = "CCtrlOlpUtilPathTreeView";
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.OnNodeMouseClickCb);
            this.Size = new System.Drawing.Size(372, 405);
        }

        #endregion
    }
}
