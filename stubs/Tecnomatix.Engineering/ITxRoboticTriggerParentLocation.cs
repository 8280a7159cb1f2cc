// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A location that holds robotic triggers.</summary>
    public interface ITxRoboticTriggerParentLocation : ITxObject
    {
        event TxRoboticTriggerParentLocation_RoboticTriggerAddedEventHandler RoboticTriggerAdded;

        event TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventHandler RoboticTriggerRemoved;

        TxObjectList AllRoboticTriggers { get; }
    }
}
