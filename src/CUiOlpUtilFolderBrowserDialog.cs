/*
 * Gives a folder picker built on the utility open-file dialog. The dialog skips file-existence and
 * name checks but still requires an existing path. A placeholder file name lets the user confirm
 * while standing inside a folder.
 */
using System.Windows.Forms;
using System.IO;

namespace TxEuOlpUtil
{
    public class CUiOlpUtilFolderBrowserDialog
    {
        private CUiOlpUtilOpenFileDialog m_dlg;
 
        public CUiOlpUtilFolderBrowserDialog(COlpUtilApplicationLayer app)
        {
            m_dlg = new CUiOlpUtilOpenFileDialog(app);
            m_dlg.CheckFileExists = false;
            m_dlg.FileDialog.ValidateNames = false;
            m_dlg.FileDialog.CheckPathExists = true;
            m_dlg.FileName = "[Folder Selection]";
        }

        public string Description
        {
            set { m_dlg.Title = value; }
        }

        /// <summary>
        /// The getter returns the directory part of the chosen name, e.g. "C:\\Work\\[Folder
        /// Selection]" gives "C:\\Work". The setter only sets the starting directory.
        /// </summary>
        public string SelectedPath
        {
            get { return Path.GetDirectoryName(m_dlg.FileName); }
            set { m_dlg.InitialDirectory = value; }
        }

        public DialogResult ShowDialog()
        {
            return m_dlg.ShowDialog();
        }
    }
}
