// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxObject
    {
        string Name { get; set; }

        string Id { get; }

        ITxObjectCollection Collection { get; }

        System.Collections.Generic.List<TxAttribute> Attributes { get; }

        event TxObject_DeletedEventHandler Deleted;

        void Delete();

        bool IsValid();

        string GetRawName();

        void SetDisplayNameByComputing(string name);

        TxAttribute GetAttribute(string name);

        void SetAttribute(TxAttribute attribute);

        void RemoveAttribute(string name);
    }
}
