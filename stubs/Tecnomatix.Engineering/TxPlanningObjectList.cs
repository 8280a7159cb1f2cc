// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Planning objects (resources assigned to a planning operation): each item is the planning representation of an
    /// engineering object, or the engineering object itself when it has none.
    /// </summary>
    public class TxPlanningObjectList : TxObjectList
    {
        private readonly TxObjectList m_engineeringRepresentations = new TxObjectList();

        public TxPlanningObjectList(IEnumerable<ITxObject> engineeringObjects)
        {
            foreach (ITxObject obj in engineeringObjects)
            {
                m_engineeringRepresentations.Add(obj);
                ITxProcessModelObject processModelObject = obj as ITxProcessModelObject;
                Add(processModelObject != null && processModelObject.PlanningRepresentation != null ? processModelObject.PlanningRepresentation : obj);
            }
        }

        /// <summary>The engineering objects, in the same order.</summary>
        public TxObjectList EngineeringRepresentations
        {
            get { return new TxObjectList(m_engineeringRepresentations); }
        }
    }
}
