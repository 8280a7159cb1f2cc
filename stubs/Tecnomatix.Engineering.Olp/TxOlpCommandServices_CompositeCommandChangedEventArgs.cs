// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The commands a customized command dialog handed back (OK): one creation data per command.</summary>
    public class TxOlpCommandServices_CompositeCommandChangedEventArgs : EventArgs
    {
        private readonly TxRoboticCompositeCommandCreationData[] m_compositeCommand;

        public TxOlpCommandServices_CompositeCommandChangedEventArgs(TxRoboticCompositeCommandCreationData[] compositeCommand)
        {
            m_compositeCommand = compositeCommand;
        }

        public TxRoboticCompositeCommandCreationData[] CompositeCommand
        {
            get { return m_compositeCommand; }
        }
    }
}
