// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>The common state of planning objects: planning type and file attachments.</summary>
    public abstract class TxPlanningObjectBase : TxObjectBase, ITxPlanningObject
    {
        private string m_sPlanningType;
        private readonly List<TxTcFileAttachmentData> m_attachments = new List<TxTcFileAttachmentData>();

        protected TxPlanningObjectBase(string name, string planningType)
            : base(name)
        {
            m_sPlanningType = planningType;
        }

        public string PlanningType
        {
            get { return m_sPlanningType; }
            set { m_sPlanningType = value; }
        }

        public IList<TxTcFileAttachmentData> FileAttachments
        {
            get { return m_attachments.AsReadOnly(); }
        }

        public void AddFileAttachment(TxTcFileAttachmentData attachment)
        {
            m_attachments.Add(attachment);
        }
    }
}
