// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A simulation controller that takes the robot's motion from its virtual robot controller (VRC): started on the
    /// robot, then asked step by step for the next robot position (step time in ms, joint values).
    /// </summary>
    public interface ITxVRCController
    {
        void Init(TxRobot robot);

        bool GetNextRobotPosition(out double msStepTime, out double j1, out double j2, out double j3, out double j4, out double j5, out double j6);

        bool GetNextRobotPosition(out double msStepTime, out double[] nextPose);

        void Clear();
    }
}
