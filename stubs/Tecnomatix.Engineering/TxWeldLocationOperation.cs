// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>A weld location: a location projected on a weld point.</summary>
    public class TxWeldLocationOperation : TxRoboticLocationOperationBase
    {
        private static readonly List<TxWeldLocationOperation> s_locations = new List<TxWeldLocationOperation>();

        private TxWeldPoint m_weldPoint;

        public TxWeldLocationOperation(TxLocationOperationCreationData data)
            : base(data)
        {
            TxWeldLocationOperationCreationData weldData = data as TxWeldLocationOperationCreationData;
            if (weldData != null && weldData.ProjectedLocation != null)
            {
                AbsoluteLocation = weldData.ProjectedLocation;
            }
            s_locations.Add(this);
        }

        /// <summary>The weld point the location is projected on (null if it has none).</summary>
        public TxWeldPoint WeldPoint
        {
            get { return m_weldPoint != null && m_weldPoint.IsValid() ? m_weldPoint : null; }
            set { m_weldPoint = value; }
        }

        /// <summary>Projects the location again: it is placed at the given location.</summary>
        public TxTransformation ProjectedLocation
        {
            get { return AbsoluteLocation; }
            set { AbsoluteLocation = value; }
        }

        /// <summary>
        /// The thickness (mm) of the stack of parts welded at the point. The stand-in's parts have no geometry, so no
        /// material is found: 0.
        /// </summary>
        public double GetStackThickness(bool onlyAssignedParts)
        {
            return 0.0;
        }

        /// <summary>The valid weld locations projected on the weld point.</summary>
        internal static TxObjectList LocationsOf(TxWeldPoint weldPoint)
        {
            s_locations.RemoveAll(l => !l.IsValid());
            TxObjectList list = new TxObjectList();
            foreach (TxWeldLocationOperation location in s_locations)
            {
                if (location.m_weldPoint == weldPoint)
                {
                    list.Add(location);
                }
            }
            return list;
        }
    }
}
