// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public enum TxMotionControlType
    {
        CARTECIAN_SPEED,
        JOINT_SPEED,
        USER_SAID_SO_ONLY_1_SPEED_IS_CHOSEN
    }
}
