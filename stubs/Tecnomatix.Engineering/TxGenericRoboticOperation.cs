// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxGenericRoboticOperation : TxRoboticPathOperationBase
    {
        private ITxObject m_tool;
        private string m_processType = string.Empty;

        public TxGenericRoboticOperation(TxGenericRoboticOperationCreationData data)
            : base(data)
        {
        }

        /// The tool (gun, gripper, ...) the operation works with.
        public ITxObject Tool
        {
            get { return m_tool; }
            set { m_tool = value; }
        }

        /// The kind of generic operation ("PICK_AND_PLACE_OPERATION", "SCHEDULER_OPERATION", ...).
        public string ProcessType
        {
            get { return m_processType; }
            set { m_processType = value ?? string.Empty; }
        }

        public bool CanCreateGenericRoboticLocationOperation(TxLocationOperationCreationData data)
        {
            return data != null && IsValid();
        }

        public TxGenericRoboticLocationOperation CreatePickRoboticLocationOperation(TxPickAndPlaceRoboticLocationOperationCreationData data)
        {
            return Append(new TxGenericRoboticLocationOperation(data));
        }

        public TxGenericRoboticLocationOperation CreatePlaceRoboticLocationOperation(TxPickAndPlaceRoboticLocationOperationCreationData data)
        {
            return Append(new TxGenericRoboticLocationOperation(data));
        }
    }
}
