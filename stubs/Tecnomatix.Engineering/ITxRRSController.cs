// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A robot simulation controller that simulates through the robot's RCS module: called back by the RRS engine
    /// when it needs the next target, reached a target or an event, sends messages or fails a motion.
    /// </summary>
    public interface ITxRRSController
    {
        void OnNextTargetRequested();

        void OnTargetReached();

        void OnMessagesSent(TxRRSMessage[] messages);

        void OnEventReached(int eventId);

        void OnMotionFailed(TxRRSErrorData errorData);

        bool IsRCSTurnedOffForNonSimulationActionsSupported();

        bool IsMultiRobotSystemSupported();
    }
}
