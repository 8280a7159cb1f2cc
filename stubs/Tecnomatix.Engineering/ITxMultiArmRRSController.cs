// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS controller of several arms: told which arm the following RRS calls are for.
    /// </summary>
    public interface ITxMultiArmRRSController : ITxRRSController
    {
        void SelectActiveArm(ITxRobot arm);
    }
}
