// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A main folder of the object tree (frames, resources, ...).</summary>
    public class TxMainFolder : TxObjectBase, ITxObjectCollection
    {
        private readonly TxMainFolderType m_folderType;

        public TxMainFolder(TxMainFolderType folderType)
            : base(folderType.ToString())
        {
            m_folderType = folderType;
        }

        public TxMainFolderType FolderType
        {
            get { return m_folderType; }
        }

        public TxFolder CreateFolder(TxFolderCreationData data)
        {
            TxFolder folder = new TxFolder(data.Name);
            AddObject(folder);
            return folder;
        }
    }
}
