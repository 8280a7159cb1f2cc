// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A target for the RRS engine given by the values of the robot's external axes only.
    /// </summary>
    public class TxRRSExternalsTargetParameters
    {
        public TxRRSExternalsTargetParameters(uint targetId, TxRobotExternalAxisData[] externals)
        {
            TargetId = targetId;
            Externals = externals;
        }

        public uint TargetId { get; set; }

        public TxRobotExternalAxisData[] Externals { get; set; }
    }
}
