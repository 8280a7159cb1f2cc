// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Motion types; the names the library uses for one motion kind are one value.</summary>
    public enum TxRRSMotionType
    {
        Circ3 = 0,
        Circular = 1,
        Circular2 = 2,
        CircularFull = 3,
        CircularRadius = 4,
        CircularSplineMotion = 5,
        CircularVia = 6,
        CircularViaMotion = 7,
        Joint = 8,
        Linear = 9,
        MOTION_CIRC = 25,
        MOTION_CIRCULAR = 26,
        MOTION_CIRC_REF = 10,
        MOTION_JOINT = Joint,
        MOTION_LINEAR = Linear,
        MotionCart = 11,
        P2P_ND = 12,
        Relative = 13,
        SleepJoints = 14,
        Slew = 15,
        Spline = 16,
        TxRRSMotionTypePTP = Joint,
        circular = Circular,
        joint = Joint,
        jointMove = Joint,
        linear = Linear,
        move_abs_j = 17,
        move_c = 18,
        move_l = 19,
        move_pr = 20,
        move_rel_j = 21,
        move_rel_l = 22,
        move_rel_orsie = 23,
        move_rel_tool = 24,
        slew = Slew,
        spline = Spline
    }
}
