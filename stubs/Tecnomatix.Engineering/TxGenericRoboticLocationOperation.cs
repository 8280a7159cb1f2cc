// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// A location of a generic robotic operation: its location type, process type and (gripper) pose name.
    public class TxGenericRoboticLocationOperation : TxRoboticLocationOperationBase
    {
        private string m_locationType = string.Empty;
        private string m_processType = string.Empty;
        private string m_poseName = string.Empty;

        public TxGenericRoboticLocationOperation(TxLocationOperationCreationData data)
            : base(data)
        {
            TxPickAndPlaceRoboticLocationOperationCreationData pickPlaceData = data as TxPickAndPlaceRoboticLocationOperationCreationData;
            if (pickPlaceData != null)
            {
                m_locationType = pickPlaceData.LocationType;
                m_processType = pickPlaceData.ProcessType;
                m_poseName = pickPlaceData.PoseName;
            }
        }

        /// The kind of location ("PICK_OPERATION_TYPE", "PLACE_OPERATION_TYPE", ...).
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

        public string PoseName
        {
            get { return m_poseName; }
            set { m_poseName = value ?? string.Empty; }
        }
    }
}
