// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A weld point: the manufacturing feature the weld locations are projected on.</summary>
    public class TxWeldPoint : TxMfgFeature
    {
        public TxWeldPoint(TxWeldPointCreationData data)
            : base(data.Name, data.PlanningType)
        {
            AbsoluteLocation = new TxTransformation(data.Location, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            AssignParts(data.ExposedParts);
        }

        /// <summary>The weld locations projected on this point.</summary>
        public TxObjectList WeldLocationOperations
        {
            get { return TxWeldLocationOperation.LocationsOf(this); }
        }
    }
}
