// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxTcContinuousOperationCreationData : TxOperationCreationData, ITxRoboticCreationDataRobot
    {
        public TxTcContinuousOperationCreationData()
        {
        }

        public TxTcContinuousOperationCreationData(string name)
            : base(name)
        {
        }

        public TxTcContinuousOperationCreationData(string name, double duration, string description)
            : base(name, duration, description)
        {
        }

        private string m_typeName = string.Empty;

        /// The Teamcenter type of the new object.
        public string TypeName
        {
            get { return m_typeName; }
            set { m_typeName = value ?? string.Empty; }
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
