// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning representation of an operation: its planning type and the resources assigned to it.</summary>
    public class TxPlanningOperation : TxPlanningObjectBase
    {
        private readonly ITxObject m_engineeringRepresentation;
        private readonly TxObjectList m_assignedResources = new TxObjectList();

        public TxPlanningOperation(ITxObject engineeringRepresentation, string planningType)
            : base(engineeringRepresentation == null ? string.Empty : engineeringRepresentation.Name, planningType)
        {
            m_engineeringRepresentation = engineeringRepresentation;
        }

        /// <summary>The name of the operation it represents.</summary>
        public override string Name
        {
            get { return m_engineeringRepresentation == null ? base.Name : m_engineeringRepresentation.Name; }
            set
            {
                if (m_engineeringRepresentation == null)
                {
                    base.Name = value;
                }
                else
                {
                    m_engineeringRepresentation.Name = value;
                }
            }
        }

        public ITxObject EngineeringRepresentation
        {
            get { return m_engineeringRepresentation; }
        }

        /// <summary>Assigns a resource (robot, tool, ...) to the operation; assigning it again changes nothing.</summary>
        public void AssignResource(ITxObject resource)
        {
            if (resource != null && !m_assignedResources.Contains(resource))
            {
                m_assignedResources.Add(resource);
            }
        }

        public TxPlanningObjectList AssignedResources
        {
            get
            {
                m_assignedResources.RemoveAll(r => !r.IsValid());
                return new TxPlanningObjectList(m_assignedResources);
            }
        }
    }
}
