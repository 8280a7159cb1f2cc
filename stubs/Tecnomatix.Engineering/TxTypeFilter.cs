// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Passes the objects that are of (or implement) one of the given types.</summary>
    public class TxTypeFilter : ITxTypeFilter
    {
        private readonly Type[] m_types;

        public TxTypeFilter(Type type)
        {
            m_types = new Type[] { type };
        }

        public TxTypeFilter(Type[] types)
        {
            m_types = types ?? new Type[0];
        }

        public bool DoesPassFilter(ITxObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            foreach (Type type in m_types)
            {
                if (type != null && type.IsInstanceOfType(obj))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
