// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The common state of the stand-in's study objects: name, id, parent collection, attributes and
    /// children. Objects that are collections expose the children through ITxObjectCollection.
    /// </summary>
    public abstract class TxObjectBase : ITxObject
    {
        private static int s_nNextId = 1;

        private string m_sName;
        private readonly string m_sId;
        private bool m_bValid = true;
        private ITxObjectCollection m_collection;
        private readonly List<ITxObject> m_children = new List<ITxObject>();
        private readonly List<TxAttribute> m_attributes = new List<TxAttribute>();

        protected TxObjectBase()
            : this(string.Empty)
        {
        }

        protected TxObjectBase(string name)
        {
            m_sName = name ?? string.Empty;
            m_sId = "TxObject_" + (s_nNextId++);
        }

        public event TxObject_DeletedEventHandler Deleted;

        public virtual string Name
        {
            get { return m_sName; }
            set { m_sName = value ?? string.Empty; }
        }

        public string Id
        {
            get { return m_sId; }
        }

        public ITxObjectCollection Collection
        {
            get { return m_collection; }
        }

        public List<TxAttribute> Attributes
        {
            get { return new List<TxAttribute>(m_attributes); }
        }

        public virtual bool IsValid()
        {
            return m_bValid;
        }

        public string GetRawName()
        {
            return m_sName;
        }

        public void SetDisplayNameByComputing(string name)
        {
            Name = name;
        }

        public virtual void Delete()
        {
            if (!m_bValid)
            {
                return;
            }
            foreach (ITxObject child in new List<ITxObject>(m_children))
            {
                child.Delete();
            }
            TxObjectBase parent = m_collection as TxObjectBase;
            if (parent != null)
            {
                parent.m_children.Remove(this);
            }
            m_collection = null;
            m_bValid = false;
            OnDeleted();
            if (Deleted != null)
            {
                Deleted(this, new TxObject_DeletedEventArgs());
            }
        }

        /// <summary>Called once the object is deleted, before the Deleted event fires.</summary>
        protected virtual void OnDeleted()
        {
        }

        public TxAttribute GetAttribute(string name)
        {
            return m_attributes.Find(a => a.Name == name);
        }

        public void SetAttribute(TxAttribute attribute)
        {
            if (attribute == null)
            {
                return;
            }
            m_attributes.RemoveAll(a => a.Name == attribute.Name);
            m_attributes.Add(attribute);
        }

        public void RemoveAttribute(string name)
        {
            m_attributes.RemoveAll(a => a.Name == name);
        }

        // ---- children (used by the types that are collections) ----

        public virtual bool CanBeAdded(ITxObject obj)
        {
            if (obj == null || obj == (object)this || !(obj is TxObjectBase))
            {
                return false;
            }
            for (ITxObjectCollection up = m_collection; up != null; up = up.Collection)
            {
                if (up == (object)obj)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void AddObject(ITxObject obj)
        {
            InsertObject(m_children.Count, obj);
        }

        /// <summary>Moves the object into this collection at the given index.</summary>
        protected internal void InsertObject(int index, ITxObject obj)
        {
            TxObjectBase child = obj as TxObjectBase;
            if (child == null)
            {
                throw new ArgumentException("The object cannot be added to this collection.");
            }
            TxObjectBase oldParent = child.m_collection as TxObjectBase;
            if (oldParent != null)
            {
                int oldIndex = oldParent.m_children.IndexOf(child);
                oldParent.m_children.Remove(child);
                if (oldParent == this && oldIndex < index)
                {
                    index--;
                }
            }
            child.m_collection = this as ITxObjectCollection;
            m_children.Insert(Math.Max(0, Math.Min(index, m_children.Count)), child);
        }

        /// <summary>The number of direct children (read through ITxOrderedObjectCollection).</summary>
        public int Count
        {
            get { return m_children.Count; }
        }

        /// <summary>The direct child at the index (read through ITxOrderedObjectCollection).</summary>
        public ITxObject GetChildAt(int index)
        {
            return m_children[index];
        }

        /// <summary>The direct children, in order.</summary>
        protected internal List<ITxObject> Children
        {
            get { return m_children; }
        }

        public TxObjectList GetDirectDescendants(ITxTypeFilter filter)
        {
            TxObjectList list = new TxObjectList();
            foreach (ITxObject child in m_children)
            {
                if (filter == null || filter.DoesPassFilter(child))
                {
                    list.Add(child);
                }
            }
            return list;
        }

        public TxObjectList GetAllDescendants(ITxTypeFilter filter)
        {
            TxObjectList list = new TxObjectList();
            foreach (ITxObject child in m_children)
            {
                if (filter == null || filter.DoesPassFilter(child))
                {
                    list.Add(child);
                }
                TxObjectBase baseChild = child as TxObjectBase;
                if (baseChild != null)
                {
                    list.AddRange(baseChild.GetAllDescendants(filter));
                }
            }
            return list;
        }

        public override string ToString()
        {
            return m_sName;
        }
    }
}
