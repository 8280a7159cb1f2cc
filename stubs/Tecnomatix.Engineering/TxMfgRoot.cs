// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The root of the study's manufacturing features (weld points, seams).</summary>
    public class TxMfgRoot : TxObjectBase, ITxObjectCollection, ITxMfgFeatureCreation
    {
        public TxMfgRoot()
            : base("MFG")
        {
        }

        public TxSeamMfgFeature CreateSeamMfgFeature(ITxSeamMfgFeatureCreationData data)
        {
            return CreateSeamMfgFeature(null, data, null);
        }

        /// <summary>Creates a seam along the curve; its geometry would be stored as a JT file in the folder.</summary>
        public TxSeamMfgFeature CreateSeamMfgFeature(ITx1Dimensional geometry, ITxSeamMfgFeatureCreationData data, string jtFolder)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            TxSeamMfgFeature seam = new TxSeamMfgFeature(new TxSeamMfgFeatureCreationData(data), geometry);
            AddObject(seam);
            return seam;
        }

        /// <summary>Creates the weld point of a new weld location.</summary>
        internal TxWeldPoint CreateWeldPoint(ITxWeldPointCreationData data)
        {
            TxWeldPointCreationData weldData = data as TxWeldPointCreationData;
            if (weldData == null)
            {
                throw new ArgumentException("Unknown weld point creation data.");
            }
            TxWeldPoint weldPoint = new TxWeldPoint(weldData);
            AddObject(weldPoint);
            return weldPoint;
        }
    }
}
