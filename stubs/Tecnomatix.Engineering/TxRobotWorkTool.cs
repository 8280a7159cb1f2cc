// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A work tool of a robot toolbox: an identified TCP definition, optionally bound to a tool component.
    /// </summary>
    public abstract class TxRobotWorkTool
    {
        protected TxRobotWorkTool(string guid, string name, string comment, ITxComponent tool)
        {
            Guid = guid;
            Name = name;
            Comment = comment;
            Tool = tool;
        }

        public string Guid { get; private set; }

        public string Name { get; set; }

        public string Comment { get; set; }

        public ITxComponent Tool { get; set; }

        internal TxRobot Robot { get; set; }

        /// <summary>
        /// The absolute location of the work tool TCP.
        /// </summary>
        public abstract TxTransformation GetTCPFAbsoluteLocation();
    }
}
