// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A manufacturing feature (weld point, seam): placed, of a planning type and a process type, with the parts it
    /// joins assigned to it.
    /// </summary>
    public abstract class TxMfgFeature : TxLocatableObjectBase, ITxProcessModelObject
    {
        private readonly string m_sPlanningType;
        private string m_sProcessType = string.Empty;
        private readonly TxObjectList m_assignedParts = new TxObjectList();
        private TxPlanningMfgFeature m_planningRepresentation;

        protected TxMfgFeature(string name, string planningType)
            : base(name)
        {
            m_sPlanningType = planningType ?? string.Empty;
        }

        public string PlanningType
        {
            get { return m_sPlanningType; }
        }

        public string ProcessType
        {
            get { return m_sProcessType; }
            set { m_sProcessType = value ?? string.Empty; }
        }

        public TxObjectList AssignedParts
        {
            get
            {
                m_assignedParts.RemoveAll(p => !p.IsValid());
                return new TxObjectList(m_assignedParts);
            }
        }

        /// <summary>Assigns the parts (added to those already assigned).</summary>
        public void AssignParts(TxObjectList parts)
        {
            if (parts == null)
            {
                return;
            }
            foreach (ITxObject part in parts)
            {
                if (part != null && !m_assignedParts.Contains(part))
                {
                    m_assignedParts.Add(part);
                }
            }
        }

        public ITxPlanningObject PlanningRepresentation
        {
            get
            {
                if (m_planningRepresentation == null)
                {
                    m_planningRepresentation = CreatePlanningRepresentation();
                }
                return m_planningRepresentation;
            }
        }

        protected virtual TxPlanningMfgFeature CreatePlanningRepresentation()
        {
            return new TxPlanningMfgFeature(this);
        }
    }
}
