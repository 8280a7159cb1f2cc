// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The path editor: what it shows.</summary>
    public class TxPathEditorViewer
    {
        private object m_items;

        public object Items
        {
            get { return m_items; }
            set { m_items = value; }
        }
    }
}
