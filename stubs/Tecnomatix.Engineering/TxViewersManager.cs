// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxViewersManager
    {
        private TxPathEditorViewer m_pathEditorViewer;

        /// <summary>The open path editor, or null when it is closed.</summary>
        public TxPathEditorViewer PathEditorViewer
        {
            get { return m_pathEditorViewer; }
            set { m_pathEditorViewer = value; }
        }
    }
}
