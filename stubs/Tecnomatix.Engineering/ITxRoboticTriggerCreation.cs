// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A location on which robotic triggers are created.</summary>
    public interface ITxRoboticTriggerCreation
    {
        bool CanCreateRoboticTrigger(TxRoboticTriggerCreationData data);

        ITxRoboticTrigger CreateRoboticTrigger(TxRoboticTriggerCreationData data);
    }
}
