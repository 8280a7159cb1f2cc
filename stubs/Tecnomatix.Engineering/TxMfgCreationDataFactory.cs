// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Makes the data manufacturing features are created from (plain, exposed in a part, in an operation's scope).</summary>
    public static class TxMfgCreationDataFactory
    {
        public static ITxSeamMfgFeatureCreationData CreateSeamMfgFeatureCreationData(string name)
        {
            return new TxSeamMfgFeatureCreationData(name);
        }

        public static ITxSeamMfgFeatureCreationData CreateSeamMfgFeatureCreationData(string name, TxLibraryData libraryData)
        {
            TxSeamMfgFeatureCreationData data = new TxSeamMfgFeatureCreationData(name);
            data.LibraryData = libraryData;
            return data;
        }

        public static ITxWeldPointCreationData CreateWeldPointCreationData(string name, TxVector location)
        {
            return new TxWeldPointCreationData(name, location);
        }

        public static ITxTcExposedMfgFeatureData CreateTcExposedMfgData(ITxObject partContainer)
        {
            if (partContainer == null)
            {
                throw new ArgumentNullException("partContainer");
            }
            return new TxTcExposedMfgFeatureData(partContainer);
        }

        public static ITxSeamMfgFeatureCreationData CreateTcExposedSeamMfgFeatureCreationData(ITxSeamMfgFeatureCreationData data, ITxContinuousOperation scopeOperation, ITxTcExposedMfgFeatureData exposedData)
        {
            TxSeamMfgFeatureCreationData copy = new TxSeamMfgFeatureCreationData(data);
            copy.ScopeOperation = scopeOperation;
            copy.ExposedData = exposedData;
            return copy;
        }

        public static ITxSeamMfgFeatureCreationData CreateTcExposedSeamMfgFeatureCreationData(string name, ITxContinuousOperation scopeOperation, ITxTcExposedMfgFeatureData exposedData)
        {
            return CreateTcExposedSeamMfgFeatureCreationData(new TxSeamMfgFeatureCreationData(name), scopeOperation, exposedData);
        }

        public static ITxSeamMfgFeatureCreationData CreateTcSeamMfgFeatureCreationData(ITxSeamMfgFeatureCreationData data, ITxContinuousOperation scopeOperation)
        {
            TxSeamMfgFeatureCreationData copy = new TxSeamMfgFeatureCreationData(data);
            copy.ScopeOperation = scopeOperation;
            return copy;
        }

        public static ITxSeamMfgFeatureCreationData CreateTcSeamMfgFeatureCreationData(string name, ITxContinuousOperation scopeOperation)
        {
            return CreateTcSeamMfgFeatureCreationData(new TxSeamMfgFeatureCreationData(name), scopeOperation);
        }

        public static ITxWeldPointCreationData CreateTcExposedWeldPointCreationData(ITxWeldPointCreationData data, ITxTcExposedMfgFeatureData exposedData)
        {
            TxWeldPointCreationData weldData = data as TxWeldPointCreationData;
            if (weldData == null)
            {
                throw new ArgumentException("Unknown weld point creation data.");
            }
            TxWeldPointCreationData copy = new TxWeldPointCreationData(weldData);
            copy.ExposedData = exposedData;
            return copy;
        }
    }
}
