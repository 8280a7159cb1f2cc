// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A work tool whose TCP is an offset from the robot tool frame.
    /// </summary>
    public class TxRobotVirtualFrameWorkTool : TxRobotWorkTool
    {
        public TxRobotVirtualFrameWorkTool(TxRobotVirtualFrameWorkToolCreationData data)
            : base(data.Guid, data.Name, data.Comment, data.Tool)
        {
            TCPFOffset = data.TCPFOffset;
        }

        public TxTransformation TCPFOffset { get; set; }

        public override TxTransformation GetTCPFAbsoluteLocation()
        {
            if (Robot == null || Robot.Toolframe == null)
            {
                return new TxTransformation(TCPFOffset);
            }
            return Robot.Toolframe.AbsoluteLocation * TCPFOffset;
        }
    }
}
