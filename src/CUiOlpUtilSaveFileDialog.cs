using System;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief The library's save-file dialog (SaveFileDialog is sealed, so it is wrapped).
    /// It is shown over the application's active form.
    /// \endif
    public class CUiOlpUtilSaveFileDialog : IDisposable
    {
        private COlpUtilApplicationLayer m_app;
        private SaveFileDialog m_dlg = new SaveFileDialog();

        public CUiOlpUtilSaveFileDialog(COlpUtilApplicationLayer app)
        {
            m_app = app;
            m_dlg.OverwritePrompt = true;
        }

        public string FileName
        {
            get { return m_dlg.FileName; }
            set { m_dlg.FileName = value; }
        }

        public string Filter
        {
            get { return m_dlg.Filter; }
            set { m_dlg.Filter = value; }
        }

        public int FilterIndex
        {
            get { return m_dlg.FilterIndex; }
            set { m_dlg.FilterIndex = value; }
        }

        public bool AddExtension
        {
            get { return m_dlg.AddExtension; }
            set { m_dlg.AddExtension = value; }
        }

        public string DefaultExt
        {
            get { return m_dlg.DefaultExt; }
            set { m_dlg.DefaultExt = value; }
        }

        public string Title
        {
            get { return m_dlg.Title; }
            set { m_dlg.Title = value; }
        }

        public string InitialDirectory
        {
            get { return m_dlg.InitialDirectory; }
            set { m_dlg.InitialDirectory = value; }
        }

        public bool RestoreDirectory
        {
            get { return m_dlg.RestoreDirectory; }
            set { m_dlg.RestoreDirectory = value; }
        }

        /// \if EnglishDoc
        /// \brief Shows the dialog over the active form; FileName then holds the chosen file.
        /// \endif
        public DialogResult ShowDialog()
        {
            Form owner = Form.ActiveForm;
            return (owner != null) ? m_dlg.ShowDialog(owner) : m_dlg.ShowDialog();
        }

        public void Dispose()
        {
            m_dlg.Dispose();
        }
    }
}
