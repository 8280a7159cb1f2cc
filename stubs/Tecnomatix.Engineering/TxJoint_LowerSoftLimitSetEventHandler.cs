// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public delegate void TxJoint_LowerSoftLimitSetEventHandler(object sender, TxJoint_LowerSoftLimitSetEventArgs args);
}
