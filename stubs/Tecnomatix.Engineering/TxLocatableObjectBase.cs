// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The common state of the stand-in's placed objects: an absolute location (4x4 transformation, mm and
    /// radians), an attachment parent whose moves carry the attached objects along, and a display state.
    /// </summary>
    public abstract class TxLocatableObjectBase : TxObjectBase, ITxLocatableObject, ITxDisplayableObject
    {
        private TxTransformation m_absoluteLocation = new TxTransformation();
        private ITxLocatableObject m_attachmentParent;
        private readonly List<ITxLocatableObject> m_attached = new List<ITxLocatableObject>();
        private TxColor m_color;
        private TxDisplayableObjectVisibility m_visibility = TxDisplayableObjectVisibility.Visible;

        protected TxLocatableObjectBase()
        {
        }

        protected TxLocatableObjectBase(string name)
            : base(name)
        {
        }

        public event TxLocatableObject_AbsoluteLocationChangedEventHandler AbsoluteLocationChanged;

        public virtual TxTransformation AbsoluteLocation
        {
            get { return new TxTransformation(m_absoluteLocation); }
            set
            {
                TxTransformation newLocation = new TxTransformation(value ?? new TxTransformation());
                TxTransformation delta = newLocation * m_absoluteLocation.Inverse;
                m_absoluteLocation = newLocation;
                foreach (ITxLocatableObject child in new List<ITxLocatableObject>(m_attached))
                {
                    child.AbsoluteLocation = delta * child.AbsoluteLocation;
                }
                if (AbsoluteLocationChanged != null)
                {
                    AbsoluteLocationChanged(this, new TxLocatableObject_AbsoluteLocationChangedEventArgs());
                }
            }
        }

        public ITxLocatableObject AttachmentParent
        {
            get { return m_attachmentParent; }
        }

        public virtual bool CanAttachTo(ITxObject parent)
        {
            for (ITxLocatableObject up = parent as ITxLocatableObject; up != null; up = up.AttachmentParent)
            {
                if (up == (object)this)
                {
                    return false;
                }
            }
            return parent is TxLocatableObjectBase;
        }

        public void AttachTo(ITxObject parent)
        {
            if (!CanAttachTo(parent))
            {
                throw new InvalidOperationException("The object cannot be attached to " + (parent == null ? "nothing" : parent.Name) + ".");
            }
            Detach();
            m_attachmentParent = (ITxLocatableObject)parent;
            ((TxLocatableObjectBase)parent).m_attached.Add(this);
        }

        public void Detach()
        {
            TxLocatableObjectBase parent = m_attachmentParent as TxLocatableObjectBase;
            if (parent != null)
            {
                parent.m_attached.Remove(this);
            }
            m_attachmentParent = null;
        }

        public TxObjectList GetDirectAttachmentDescendants(ITxTypeFilter filter)
        {
            TxObjectList list = new TxObjectList();
            foreach (ITxLocatableObject child in m_attached)
            {
                if (filter == null || filter.DoesPassFilter(child))
                {
                    list.Add(child);
                }
            }
            return list;
        }

        /// <summary>The stand-in has no geometry: the distance is the one between the two origins.</summary>
        public void GetMinimalDistance(ITxLocatableObject other, out double distance, out TxVector pointOnThis, out TxVector pointOnOther)
        {
            pointOnThis = AbsoluteLocation.Translation;
            pointOnOther = other.AbsoluteLocation.Translation;
            TxVector diff = pointOnOther - pointOnThis;
            distance = Math.Sqrt(TxVector.DotProduct(diff, diff));
        }

        public TxColor Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public TxDisplayableObjectVisibility Visibility
        {
            get { return m_visibility; }
        }

        public void Display()
        {
            m_visibility = TxDisplayableObjectVisibility.Visible;
        }

        public void Blank()
        {
            m_visibility = TxDisplayableObjectVisibility.Blanked;
        }

        protected override void OnDeleted()
        {
            foreach (ITxLocatableObject child in new List<ITxLocatableObject>(m_attached))
            {
                child.Detach();
            }
            Detach();
            base.OnDeleted();
        }
    }
}
