// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The planning (eMServer / Teamcenter) side of a study object.</summary>
    public interface ITxPlanningObject : ITxObject
    {
        string PlanningType { get; }

        void AddFileAttachment(TxTcFileAttachmentData attachment);
    }
}
