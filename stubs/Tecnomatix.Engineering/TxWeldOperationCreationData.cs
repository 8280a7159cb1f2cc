// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxWeldOperationCreationData : TxOperationCreationData, ITxRoboticCreationDataRobot
    {
        public TxWeldOperationCreationData()
        {
        }

        public TxWeldOperationCreationData(string name)
            : base(name)
        {
        }

        public TxWeldOperationCreationData(string name, double duration, string description)
            : base(name, duration, description)
        {
        }

        private ITxRobot m_robot;

        /// The robot of the new operation.
        public ITxRobot Robot
        {
            get { return m_robot; }
            set { m_robot = value; }
        }
    }
}
