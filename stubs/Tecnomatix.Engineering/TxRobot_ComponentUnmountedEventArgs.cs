// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRobot_ComponentUnmountedEventArgs : EventArgs
    {
    }
}
