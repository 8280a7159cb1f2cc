// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.ObjectModel;

namespace Tecnomatix.Engineering
{
    /// <summary>A robotic operation simulated by the robot's RPS (robot program simulation) engine.</summary>
    public class TxRPSOperation : TxRoboticPathOperationBase
    {
        public TxRPSOperation(TxOperationCreationData data)
            : base(data)
        {
        }

        /// <summary>All descendants that pass the filter.</summary>
        public new Collection<ITxObject> GetAllDescendants(ITxTypeFilter filter)
        {
            return new Collection<ITxObject>(base.GetAllDescendants(filter));
        }
    }
}
