// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// A link from one operation to the one that follows it, with a time offset (seconds).
    public class TxOperationLink : TxObjectBase
    {
        private static readonly List<TxOperationLink> s_links = new List<TxOperationLink>();

        private readonly ITxOperation m_fromOperation;
        private readonly ITxOperation m_toOperation;
        private double m_timeOffset;

        internal TxOperationLink(TxOperationLinkCreationData data)
            : base(data.Name)
        {
            m_fromOperation = data.FromOperation;
            m_toOperation = data.ToOperation;
            m_timeOffset = data.TimeOffset;
            s_links.Add(this);
        }

        public ITxOperation FromOperation
        {
            get { return m_fromOperation; }
        }

        public ITxOperation ToOperation
        {
            get { return m_toOperation; }
        }

        public double TimeOffset
        {
            get { return m_timeOffset; }
            set { m_timeOffset = value; }
        }

        protected override void OnDeleted()
        {
            s_links.Remove(this);
            base.OnDeleted();
        }

        internal static bool CanLink(TxOperationLinkCreationData data)
        {
            if (data == null || data.FromOperation == null || data.ToOperation == null || data.FromOperation == data.ToOperation)
            {
                return false;
            }
            foreach (TxOperationLink link in s_links)
            {
                if (link.m_fromOperation == data.FromOperation && link.m_toOperation == data.ToOperation)
                {
                    return false;
                }
            }
            return true;
        }

        internal static TxObjectList LinksTo(ITxOperation op)
        {
            TxObjectList list = new TxObjectList();
            foreach (TxOperationLink link in s_links)
            {
                if (link.m_toOperation == op)
                {
                    list.Add(link);
                }
            }
            return list;
        }

        internal static TxObjectList LinksFrom(ITxOperation op)
        {
            TxObjectList list = new TxObjectList();
            foreach (TxOperationLink link in s_links)
            {
                if (link.m_fromOperation == op)
                {
                    list.Add(link);
                }
            }
            return list;
        }

        /// The links between operations that are both under the given compound.
        internal static TxObjectList LinksUnder(ITxObjectCollection compound)
        {
            TxObjectList list = new TxObjectList();
            foreach (TxOperationLink link in s_links)
            {
                if (link.m_fromOperation.Collection == compound || link.m_toOperation.Collection == compound)
                {
                    list.Add(link);
                }
            }
            return list;
        }

        internal static void DeleteLinksOf(ITxOperation op)
        {
            foreach (TxOperationLink link in s_links.ToArray())
            {
                if (link.m_fromOperation == op || link.m_toOperation == op)
                {
                    link.Delete();
                }
            }
        }
    }
}
