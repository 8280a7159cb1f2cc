// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    public delegate void TxOlpCommandServices_CompositeCommandChangedEventHandler(object sender, TxOlpCommandServices_CompositeCommandChangedEventArgs args);
}
