// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The work tools of a robot.
    /// </summary>
    public class TxRobotToolbox
    {
        private readonly System.Collections.Generic.List<TxRobotWorkTool> m_tools = new System.Collections.Generic.List<TxRobotWorkTool>();
        private readonly TxRobot m_robot;

        internal TxRobotToolbox(TxRobot robot)
        {
            m_robot = robot;
        }

        public void CreateTool(TxRobotVirtualFrameWorkToolCreationData data)
        {
            AddTool(new TxRobotVirtualFrameWorkTool(data));
        }

        /// <summary>
        /// Adds a work tool (virtual or physical) to the toolbox.
        /// </summary>
        public void AddTool(TxRobotWorkTool tool)
        {
            tool.Robot = m_robot;
            m_tools.Add(tool);
        }

        public void RemoveTool(TxRobotWorkTool tool)
        {
            m_tools.Remove(tool);
        }

        public TxRobotWorkTool[] GetAllTools()
        {
            return m_tools.ToArray();
        }

        public TxRobotWorkTool GetToolByGuid(string guid)
        {
            return m_tools.Find(t => t.Guid == guid);
        }

        public TxRobotWorkTool GetToolByName(string name)
        {
            return m_tools.Find(t => t.Name == name);
        }
    }
}
