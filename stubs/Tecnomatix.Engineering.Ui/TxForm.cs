// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>
    /// The host's form: calls OnInitTxForm once it is loaded, and closes when the study is unloaded if
    /// ShouldCloseOnDocumentUnloading is set.
    /// </summary>
    public class TxForm : Form
    {
        private TxDocument m_document;

        public bool SemiModal { get; set; }

        public bool ShouldCloseOnDocumentUnloading { get; set; }

        public virtual void OnInitTxForm()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_document = TxApplication.ActiveDocument;
            if (m_document != null)
            {
                m_document.Unloading += new TxDocument_UnloadingEventHandler(OnDocumentUnloading);
            }
            OnInitTxForm();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (m_document != null)
            {
                m_document.Unloading -= new TxDocument_UnloadingEventHandler(OnDocumentUnloading);
                m_document = null;
            }
            base.OnFormClosed(e);
        }

        private void OnDocumentUnloading(object sender, TxDocument_UnloadingEventArgs args)
        {
            if (ShouldCloseOnDocumentUnloading)
            {
                Close();
            }
        }
    }
}
