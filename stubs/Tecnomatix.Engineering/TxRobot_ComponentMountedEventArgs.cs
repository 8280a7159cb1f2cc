// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRobot_ComponentMountedEventArgs : EventArgs
    {
        public TxRobot_ComponentMountedEventArgs(ITxObject component)
        {
            Component = component;
        }

        public ITxObject Component { get; private set; }
    }
}
