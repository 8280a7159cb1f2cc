// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxSynchronizedRoboticOperationCreationData : TxOperationCreationData, ITxRoboticCreationDataRobot
    {
        public TxSynchronizedRoboticOperationCreationData()
        {
        }

        public TxSynchronizedRoboticOperationCreationData(string name)
            : base(name)
        {
        }

        public TxSynchronizedRoboticOperationCreationData(string name, double duration, string description)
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

        private TxObjectList m_relatedOperations = new TxObjectList();

        /// The robotic operations the new operation synchronizes.
        public TxObjectList RelatedOperations
        {
            get { return m_relatedOperations; }
            set { m_relatedOperations = value ?? new TxObjectList(); }
        }
    }
}
