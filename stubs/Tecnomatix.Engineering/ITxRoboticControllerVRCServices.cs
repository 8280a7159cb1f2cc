// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services of a robot controller that has a virtual robot controller (VRC): its teach pendant, the program
    /// pointer, and a check of the connection (the failures found, or null).
    /// </summary>
    public interface ITxRoboticControllerVRCServices
    {
        void StartVrcTeachPendant();

        bool IsProgramPointerSupported();

        List<TxRCSParamResults> CheckConnection(TxRobot robot);
    }
}
