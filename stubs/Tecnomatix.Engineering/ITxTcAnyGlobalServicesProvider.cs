// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The Teamcenter platform's global services.</summary>
    public interface ITxTcAnyGlobalServicesProvider
    {
        bool IsPlanningTypeMetaDataInitialized();

        bool IsPrivateObjectType(string planningType);

        TxPlanningTypeMetaData GetTypeMetaData(string planningType);
    }
}
