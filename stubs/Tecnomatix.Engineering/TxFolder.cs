// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A folder of the object tree.</summary>
    public class TxFolder : TxObjectBase, ITxObjectCollection
    {
        public TxFolder(string name)
            : base(name)
        {
        }

        public TxFolder CreateFolder(TxFolderCreationData data)
        {
            TxFolder folder = new TxFolder(data.Name);
            AddObject(folder);
            return folder;
        }

        /// <summary>Whether the object is directly in this folder.</summary>
        public bool Contains(ITxObject obj)
        {
            return Children.Contains(obj);
        }
    }
}
