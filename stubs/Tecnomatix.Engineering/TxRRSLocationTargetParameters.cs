// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A target for the RRS engine: a location (taken as a remote TCP target when isRtcp), with its configuration.
    /// </summary>
    public class TxRRSLocationTargetParameters
    {
        public TxRRSLocationTargetParameters(uint targetId, ITxRoboticLocationOperation location, bool isRtcp)
        {
            TargetId = targetId;
            Location = location;
            IsRtcp = isRtcp;
        }

        public uint TargetId { get; set; }

        public ITxRoboticLocationOperation Location { get; set; }

        public bool IsRtcp { get; set; }

        public TxRRSRobotConfiguration RobotConfiguration { get; set; }
    }
}
