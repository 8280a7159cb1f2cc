// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp.PrivateImplementationDetails
{
    /// <summary>The events a robot simulation reports to the cycle time report (CTR).</summary>
    public enum TxOlpCTRInternalEvent
    {
        ENG_OPERATION,
        ENG_MOVING_TO_LOCATION,
        ENG_OLP_COMMAND,
        ON_SIGNALS_CHANGED,
        E_DEVICE_REACHED_POSE,
        DeviceReachedPose,
        FullArrival,
        SecondServoStarts,
        SendSignal,
        ExecutingRobotInstruction,
        ExecutingCustomizedRobotInstruction,
        SimulationBreakPointReached,
        OLP_SIM_BREAK_STOP,
        CTR_WAITSIGNALWITHTIMEOUT_ELAPSED,
        TxOlpCTREvent_WaitSignals,
        EnumsEventUpdateProgramCtr,
        TC,
        TW,
        WD,
        WSTA
    }
}
