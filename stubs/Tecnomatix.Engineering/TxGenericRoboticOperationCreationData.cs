// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxGenericRoboticOperationCreationData : TxOperationCreationData, ITxRoboticCreationDataRobot
    {
        public TxGenericRoboticOperationCreationData()
        {
        }

        public TxGenericRoboticOperationCreationData(string name)
            : base(name)
        {
        }

        public TxGenericRoboticOperationCreationData(string name, double duration, string description)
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
