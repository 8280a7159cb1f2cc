// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A work tool whose TCP is an existing frame.
    /// </summary>
    public class TxRobotPhysicalFrameWorkTool : TxRobotWorkTool
    {
        public TxRobotPhysicalFrameWorkTool(string guid, string name, string comment, ITxComponent tool, TxFrame tcpf)
            : base(guid, name, comment, tool)
        {
            TCPF = tcpf;
        }

        public TxFrame TCPF { get; set; }

        public override TxTransformation GetTCPFAbsoluteLocation()
        {
            return TCPF.AbsoluteLocation;
        }
    }
}
