// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticProgramCreationData : TxObjectCreationData
    {
        private ITxRobot m_robot;

        public TxRoboticProgramCreationData(ITxRobot robot)
        {
            m_robot = robot;
        }

        public ITxRobot Robot
        {
            get { return m_robot; }
            set { m_robot = value; }
        }
    }
}
