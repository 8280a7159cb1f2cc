// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    public static class TxWaypointEx
    {
        /// <summary>
        /// The waypoints that lead from one waypoint to the other. The stand-in keeps no waypoint graph, so the
        /// path is the direct connection: the two ends.
        /// </summary>
        public static TxObjectList GetPath(TxGenericRoboticLocationOperation fromLocation, TxGenericRoboticLocationOperation toLocation)
        {
            if (fromLocation == null || toLocation == null)
            {
                return null;
            }
            TxObjectList path = new TxObjectList();
            path.Add(fromLocation);
            path.Add(toLocation);
            return path;
        }
    }
}
