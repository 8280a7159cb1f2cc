// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxCompoundOperation : TxCompoundOperationBase, ITxOrderedCompoundOperation, ITxProcessModelObject
    {
        private const string C_STR_PLANNING_TYPE = "PmCompoundOperation";

        private readonly TxPlanningCompoundOperation m_planningRepresentation;

        public TxCompoundOperation(TxCompoundOperationCreationData data)
            : base(data)
        {
            m_planningRepresentation = new TxPlanningCompoundOperation(this, C_STR_PLANNING_TYPE);
        }

        public ITxPlanningObject PlanningRepresentation
        {
            get { return m_planningRepresentation; }
        }
    }
}
