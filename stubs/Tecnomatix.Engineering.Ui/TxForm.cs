// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>The host's form: calls OnInitTxForm once it is loaded.</summary>
    public class TxForm : Form
    {
        public bool SemiModal { get; set; }

        public bool ShouldCloseOnDocumentUnloading { get; set; }

        public virtual void OnInitTxForm()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnInitTxForm();
        }
    }
}
