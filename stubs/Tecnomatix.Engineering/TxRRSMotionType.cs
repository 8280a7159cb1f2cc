// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public enum TxRRSMotionType
    {
        Circ3,
        Circular,
        Circular2,
        CircularFull,
        CircularRadius,
        CircularSplineMotion,
        CircularVia,
        CircularViaMotion,
        Joint,
        Linear,
        MOTION_CIRC,
        MOTION_CIRCULAR,
        MOTION_CIRC_REF,
        MOTION_JOINT,
        MOTION_LINEAR,
        MotionCart,
        P2P_ND,
        Relative,
        SleepJoints,
        Slew,
        Spline,
        TxRRSMotionTypePTP,
        circular,
        joint,
        jointMove,
        linear,
        move_abs_j,
        move_c,
        move_l,
        move_pr,
        move_rel_j,
        move_rel_l,
        move_rel_orsie,
        move_rel_tool,
        slew,
        spline
    }
}
