// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>What the upload of a customized motion command read: besides the command data, the kind of location,
    /// its motion type and process type, and the parameters to set on the operation.</summary>
    public class TxOlpUploadCustomizedMotionCommandData : TxOlpUploadCustomizedOlpCommandData
    {
        private TxOlpLocationType m_locationType = TxOlpLocationType.Via;
        private TxRRSMotionType m_motionType;
        private string m_sProcessType = string.Empty;
        private TxRoboticCompositeCommandCreationData m_commandCreationDataOperationLevel;

        public TxOlpLocationType LocationType
        {
            get { return m_locationType; }
            set { m_locationType = value; }
        }

        public TxRRSMotionType MotionType
        {
            get { return m_motionType; }
            set { m_motionType = value; }
        }

        public string ProcessType
        {
            get { return m_sProcessType; }
            set { m_sProcessType = value ?? string.Empty; }
        }

        /// <summary>The parameters to set on the parent operation (null when none).</summary>
        public TxRoboticCompositeCommandCreationData CommandCreationDataOperationLevel
        {
            get { return m_commandCreationDataOperationLevel; }
            set { m_commandCreationDataOperationLevel = value; }
        }
    }
}
