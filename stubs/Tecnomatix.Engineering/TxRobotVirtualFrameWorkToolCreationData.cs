// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRobotVirtualFrameWorkToolCreationData
    {
        public TxRobotVirtualFrameWorkToolCreationData(string guid, string name, string comment, ITxComponent tool, TxTransformation tcpfOffset)
        {
            Guid = guid;
            Name = name;
            Comment = comment;
            Tool = tool;
            TCPFOffset = tcpfOffset;
        }

        public string Guid { get; set; }

        public string Name { get; set; }

        public string Comment { get; set; }

        public ITxComponent Tool { get; set; }

        public TxTransformation TCPFOffset { get; set; }
    }
}
