// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxPickAndPlaceRoboticLocationOperationCreationData : TxLocationOperationCreationData
    {
        private string m_locationType = string.Empty;
        private string m_processType = string.Empty;
        private string m_poseName = string.Empty;

        public TxPickAndPlaceRoboticLocationOperationCreationData(string name)
            : base(name)
        {
        }

        public string LocationType
        {
            get { return m_locationType; }
            set { m_locationType = value ?? string.Empty; }
        }

        public string ProcessType
        {
            get { return m_processType; }
            set { m_processType = value ?? string.Empty; }
        }

        /// The gripper pose the location drives to.
        public string PoseName
        {
            get { return m_poseName; }
            set { m_poseName = value ?? string.Empty; }
        }
    }
}
