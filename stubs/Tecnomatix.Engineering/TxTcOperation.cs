// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A Teamcenter operation: it holds the robotic operation(s) created in it.</summary>
    public class TxTcOperation : TxCompoundOperationBase, ITxProcessModelObject
    {
        private readonly TxPlanningOperation m_planningRepresentation;

        public TxTcOperation(TxTcOperationCreationData data)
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
