// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// <summary>A robotic trigger: an event placed along a path, held by a parent location, with parameters.</summary>
    public interface ITxRoboticTrigger : ITxObject
    {
        ITxRoboticTriggerParentLocation ParentLocation { get; set; }

        ArrayList Parameters { get; }

        TxRoboticParam GetParameter(string name);

        void SetParameter(TxRoboticParam param);

        void RemoveParameter(string name);
    }
}
