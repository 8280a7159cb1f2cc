// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>What the upload of a customized OLP command read: the command to create, the customized data it refers to,
    /// the dynamic parameters and additional key/value information.</summary>
    public class TxOlpUploadCustomizedOlpCommandData
    {
        private TxRoboticCompositeCommandCreationData m_commandCreationData = new TxRoboticCompositeCommandCreationData();
        private List<TxOlpCustomizedData> m_customizedData = new List<TxOlpCustomizedData>();
        private List<TxOlpDynamicParameter> m_dynamicParameters = new List<TxOlpDynamicParameter>();
        private readonly Dictionary<string, string> m_additionalInformation = new Dictionary<string, string>();

        public TxRoboticCompositeCommandCreationData CommandCreationData
        {
            get { return m_commandCreationData; }
            set { m_commandCreationData = value; }
        }

        public List<TxOlpCustomizedData> CustomizedData
        {
            get { return m_customizedData; }
            set { m_customizedData = value ?? new List<TxOlpCustomizedData>(); }
        }

        public List<TxOlpDynamicParameter> DynamicParameters
        {
            get { return m_dynamicParameters; }
            set { m_dynamicParameters = value ?? new List<TxOlpDynamicParameter>(); }
        }

        public Dictionary<string, string> AdditionalInformation
        {
            get { return m_additionalInformation; }
        }
    }
}
