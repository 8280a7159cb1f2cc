using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Open file dialog.
    /// </summary>
    public class CUiOlpUtilOpenFileDialog
        : CUiOlpUtilFileDialog
    {
        /// <summary>
        /// Creates instance of <see cref="CUiOlpUtilOpenFileDialog"/>.
        /// </summary>
        /// <param name="app">The OLP Utility app layer, used for storing and restoring settings for the dialog.</param>
        public CUiOlpUtilOpenFileDialog(COlpUtilApplicationLayer app)
           : base(app)
        {
           m_fileDialog = new OpenFileDialog();
        }

        /// <summary>
        /// Allows selecting multiple files.
        /// </summary>
        public bool Multiselect { set { FileDialog.Multiselect = value; } }

        /// <summary>
        /// The as cast only works because the constructor always stores an OpenFileDialog in
        /// m_fileDialog; any other dialog type would make this null.
        /// </summary>
        internal OpenFileDialog FileDialog { get { return m_fileDialog as OpenFileDialog; } }
    }
}
