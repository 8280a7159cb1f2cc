// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    /// <summary>Look-ups over the open study.</summary>
    public static class TxEngineeringDataInternal
    {
        /// <summary>The PLC signals of a resource: the signals it holds.</summary>
        public static TxObjectList GetResourceSignals(ITxObject resource)
        {
            TxObjectBase owner = resource as TxObjectBase;
            return owner == null ? new TxObjectList() : owner.GetDirectDescendants(new TxTypeFilter(typeof(ITxPlcSignal)));
        }

        /// <summary>Whether the frame is a system frame of one of the study's robots.</summary>
        public static bool IsSystemFrame(TxFrame frame)
        {
            if (frame == null)
            {
                return false;
            }
            foreach (ITxObject obj in TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(typeof(TxRobot))))
            {
                if (((TxRobot)obj).GetAllSystemFrames().Contains(frame))
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetIdStringFromObject(ITxObject obj)
        {
            return obj == null ? string.Empty : obj.Id;
        }

        /// <summary>The study object with that id, or null.</summary>
        public static ITxObject GetObjectFromIdString(string id)
        {
            TxDocument doc = TxApplication.ActiveDocument;
            foreach (TxObjectBase root in new TxObjectBase[] { doc.PhysicalRoot, doc.OperationRoot, doc.RoboticProgramRoot, doc.MfgRoot })
            {
                if (root.Id == id)
                {
                    return root;
                }
                foreach (ITxObject obj in root.GetAllDescendants(new TxNoTypeFilter()))
                {
                    if (obj.Id == id)
                    {
                        return obj;
                    }
                }
            }
            return null;
        }
    }
}
