// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A named user attribute of a study object.</summary>
    public abstract class TxAttribute
    {
        private readonly string m_sName;
        private bool m_bShouldBeCopiedAsInstanceAttribute;

        protected TxAttribute(string name)
        {
            m_sName = name;
        }

        public string Name
        {
            get { return m_sName; }
        }

        /// <summary>Whether the attribute is copied to the instances made from the object.</summary>
        public bool ShouldBeCopiedAsInstanceAttribute
        {
            get { return m_bShouldBeCopiedAsInstanceAttribute; }
            set { m_bShouldBeCopiedAsInstanceAttribute = value; }
        }
    }
}
