// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>An uploaded definition of a customized data: the data, the command elements and dynamic parameters it adds
    /// to the commands that refer to it.</summary>
    public class TxOlpUploadCustomizedDataDef
    {
        private TxOlpCustomizedData m_customizedData;
        private TxRoboticCompositeCommandCreationData m_commandCreationData = new TxRoboticCompositeCommandCreationData();
        private List<TxOlpDynamicParameter> m_dynamicParameters = new List<TxOlpDynamicParameter>();

        public TxOlpCustomizedData CustomizedData
        {
            get { return m_customizedData; }
            set { m_customizedData = value; }
        }

        public TxRoboticCompositeCommandCreationData CommandCreationData
        {
            get { return m_commandCreationData; }
            set { m_commandCreationData = value; }
        }

        public List<TxOlpDynamicParameter> DynamicParameters
        {
            get { return m_dynamicParameters; }
            set { m_dynamicParameters = value ?? new List<TxOlpDynamicParameter>(); }
        }
    }
}
