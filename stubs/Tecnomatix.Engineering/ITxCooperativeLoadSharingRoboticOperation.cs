// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A cooperative operation where slave robots share the master's load.</summary>
    public interface ITxCooperativeLoadSharingRoboticOperation : Tecnomatix.Engineering.PrivateImplementationDetails.ITxCooperativeRoboticOperation
    {
        TxObjectList SlaveRobots { get; }
    }
}
