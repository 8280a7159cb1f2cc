// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>An operation in which weld locations (with their weld points) are created.</summary>
    public interface ITxWeldLocationOperationCreation
    {
        bool CanCreateWeldLocationOperation(TxWeldLocationOperationCreationData data);

        TxWeldLocationOperation CreateWeldLocationOperation(TxWeldLocationOperationCreationData data);
    }
}
