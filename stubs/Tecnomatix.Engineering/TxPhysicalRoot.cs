// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The root of the study's resources and parts; it holds the main folders (one per TxMainFolderType).</summary>
    public class TxPhysicalRoot : TxObjectBase, ITxObjectCollection
    {
        public TxPhysicalRoot()
            : base("PhysicalRoot")
        {
            foreach (TxMainFolderType type in Enum.GetValues(typeof(TxMainFolderType)))
            {
                AddObject(new TxMainFolder(type));
            }
        }

        /// <summary>Creates a frame in the Frames main folder.</summary>
        public TxFrame CreateFrame(TxFrameCreationData data)
        {
            TxFrame frame = new TxFrame(data.Name);
            GetMainFolder(TxMainFolderType.Frames).AddObject(frame);
            return frame;
        }

        internal TxMainFolder GetMainFolder(TxMainFolderType type)
        {
            foreach (ITxObject child in Children)
            {
                TxMainFolder folder = child as TxMainFolder;
                if (folder != null && folder.FolderType == type)
                {
                    return folder;
                }
            }
            return null;
        }

        public TxFolder CreateFolder(TxFolderCreationData data)
        {
            TxFolder folder = new TxFolder(data.Name);
            AddObject(folder);
            return folder;
        }
    }
}
