// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A Teamcenter discrete (weld) operation: a weld operation with its Teamcenter type.</summary>
    public class TxTcDiscreteOperation : TxWeldOperation, ITxProcessModelObject
    {
        private readonly TxPlanningOperation m_planningRepresentation;

        public TxTcDiscreteOperation(TxTcDiscreteOperationCreationData data)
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
