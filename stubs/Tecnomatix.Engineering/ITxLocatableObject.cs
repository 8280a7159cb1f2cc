// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxLocatableObject : ITxObject
    {
        TxTransformation AbsoluteLocation { get; set; }

        ITxLocatableObject AttachmentParent { get; }

        event TxLocatableObject_AbsoluteLocationChangedEventHandler AbsoluteLocationChanged;

        void AttachTo(ITxObject parent);

        void Detach();

        bool CanAttachTo(ITxObject parent);

        TxObjectList GetDirectAttachmentDescendants(ITxTypeFilter filter);

        void GetMinimalDistance(ITxLocatableObject other, out double distance, out TxVector pointOnThis, out TxVector pointOnOther);
    }
}
