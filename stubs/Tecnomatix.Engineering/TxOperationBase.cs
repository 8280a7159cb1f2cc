// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The common state of the stand-in's operations: description, duration, links and child order.
    public abstract class TxOperationBase : TxObjectBase, ITxOperation
    {
        private string m_description = string.Empty;
        private double m_duration;

        protected TxOperationBase(TxObjectCreationData data)
            : base(data == null ? string.Empty : data.Name)
        {
            TxOperationCreationData opData = data as TxOperationCreationData;
            if (opData != null)
            {
                m_description = opData.Description;
                m_duration = opData.Duration;
            }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value ?? string.Empty; }
        }

        public virtual double Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public bool CanBeDeleted
        {
            get { return IsValid(); }
        }

        public TxObjectList IncomingLinks
        {
            get { return TxOperationLink.LinksTo(this); }
        }

        public TxObjectList OutgoingLinks
        {
            get { return TxOperationLink.LinksFrom(this); }
        }

        public void MoveChildOperationToEnd(ITxOperation child)
        {
            InsertObject(Children.Count, child);
        }

        public int Count
        {
            get { return Children.Count; }
        }

        public ITxObject GetChildAt(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] : null;
        }

        /// Moves the child right after the other one (to the front when after is null).
        public void MoveChildAfter(ITxObject child, ITxObject after)
        {
            InsertObject(after == null ? 0 : Children.IndexOf(after) + 1, child);
        }

        /// Adds a newly created object at the end of this operation.
        protected T Append<T>(T child) where T : ITxObject
        {
            AddObject(child);
            return child;
        }

        protected override void OnDeleted()
        {
            TxOperationLink.DeleteLinksOf(this);
            base.OnDeleted();
        }
    }
}
