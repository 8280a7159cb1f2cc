// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>The object picked into an object combo box.</summary>
    public class TxObjComboBoxCtrl_PickedEventArgs : EventArgs
    {
        private readonly ITxObject m_obj;

        public TxObjComboBoxCtrl_PickedEventArgs(ITxObject obj)
        {
            m_obj = obj;
        }

        public ITxObject Obj
        {
            get { return m_obj; }
        }
    }
}
