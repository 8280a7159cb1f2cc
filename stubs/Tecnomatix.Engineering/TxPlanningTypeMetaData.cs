// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// <summary>What is known of a planning type: its name, the types derived from it, the types it may hold.</summary>
    public class TxPlanningTypeMetaData
    {
        private readonly string m_sTypeName;
        private readonly ArrayList m_derivedTypes = new ArrayList();
        private readonly ArrayList m_allowedChildrenTypes = new ArrayList();

        public TxPlanningTypeMetaData(string typeName)
        {
            m_sTypeName = typeName;
        }

        public string TypeName
        {
            get { return m_sTypeName; }
        }

        /// <summary>The types derived from this one (a copy: the caller may change it).</summary>
        public ArrayList DerivedTypes
        {
            get { return new ArrayList(m_derivedTypes); }
        }

        /// <summary>The types an object of this type may hold (a copy).</summary>
        public ArrayList AllowedChildrenTypes
        {
            get { return new ArrayList(m_allowedChildrenTypes); }
        }

        public void AddDerivedType(TxPlanningTypeMetaData type)
        {
            m_derivedTypes.Add(type);
        }

        public void AddAllowedChildType(TxPlanningTypeMetaData type)
        {
            m_allowedChildrenTypes.Add(type);
        }
    }
}
