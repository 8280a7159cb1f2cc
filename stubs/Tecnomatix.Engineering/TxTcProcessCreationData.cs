// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxTcProcessCreationData : TxOperationCreationData
    {
        public TxTcProcessCreationData()
        {
        }

        public TxTcProcessCreationData(string name)
            : base(name)
        {
        }

        public TxTcProcessCreationData(string name, double duration, string description)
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
    }
}
