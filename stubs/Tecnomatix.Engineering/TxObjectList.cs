// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    public class TxObjectList : List<ITxObject>
    {
        public TxObjectList()
        {
        }

        public TxObjectList(IEnumerable<ITxObject> objects)
            : base(objects)
        {
        }

        /// <summary>Adds every object of the other list at the end of this one.</summary>
        public void Append(TxObjectList other)
        {
            if (other != null)
            {
                AddRange(other);
            }
        }
    }
}

namespace Tecnomatix.Engineering
{
    /// <summary>An object list whose items are read as T.</summary>
    public class TxObjectList<T> : TxObjectList
    {
        public TxObjectList()
        {
        }

        public new T this[int index]
        {
            get { return (T)(object)base[index]; }
            set { base[index] = (ITxObject)(object)value; }
        }

        public void Add(T item)
        {
            base.Add((ITxObject)(object)item);
        }
    }
}
