// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A Teamcenter continuous operation: a continuous robotic operation with its Teamcenter type.</summary>
    public class TxTcContinuousOperation : TxContinuousRoboticOperation, ITxProcessModelObject
    {
        private readonly TxPlanningOperation m_planningRepresentation;

        public TxTcContinuousOperation(TxTcContinuousOperationCreationData data)
            : base(data)
        {
            m_planningRepresentation = new TxPlanningOperation(this, data == null ? string.Empty : data.TypeName);
        }

        public ITxPlanningObject PlanningRepresentation
        {
            get { return m_planningRepresentation; }
        }
    }
}
