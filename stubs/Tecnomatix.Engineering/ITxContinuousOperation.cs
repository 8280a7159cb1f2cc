// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxContinuousOperation : ITxRoboticOrderedCompoundOperation
    {
        ITxObject Tool { get; set; }

        bool CanCreateRoboticSeamOperation(TxRoboticSeamOperationCreationData data);

        TxRoboticSeamOperation CreateRoboticSeamOperation(TxRoboticSeamOperationCreationData data);
    }
}
