// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// How a robot jumps to a location: from its taught pose, through the taught locations, with its work tool and
    /// system frames set, with its external axes, and with the location's configuration forced or only preferred.
    /// </summary>
    public class TxJumpToLocationData
    {
        public bool UseTaughtPose { get; set; }

        public bool UseTaughtLocations { get; set; }

        public bool UseWorkToolAndSystemFrames { get; set; }

        public bool UseExternalAxes { get; set; }

        public bool ForceConfiguration { get; set; }
    }
}
