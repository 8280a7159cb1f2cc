// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A scope in which manufacturing features are created.</summary>
    public interface ITxMfgFeatureCreation
    {
        TxSeamMfgFeature CreateSeamMfgFeature(ITxSeamMfgFeatureCreationData data);
    }
}
