// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// An operation scope in which new operations are created (appended at its end).
    public interface ITxOperationCreation : ITxObjectCollection
    {
        bool CanCreateCompoundOperation(TxCompoundOperationCreationData data);

        TxCompoundOperation CreateCompoundOperation(TxCompoundOperationCreationData data);

        bool CanCreateContinuousRoboticOperation(TxContinuousRoboticOperationCreationData data);

        TxContinuousRoboticOperation CreateContinuousRoboticOperation(TxContinuousRoboticOperationCreationData data);

        bool CanCreateWeldOperation(TxWeldOperationCreationData data);

        TxWeldOperation CreateWeldOperation(TxWeldOperationCreationData data);

        bool CanCreateGenericRoboticOperation(TxGenericRoboticOperationCreationData data);

        TxGenericRoboticOperation CreateGenericRoboticOperation(TxGenericRoboticOperationCreationData data);

        bool CanCreateSynchronizedRoboticOperation(TxSynchronizedRoboticOperationCreationData data);

        TxSynchronizedRoboticOperation CreateSynchronizedRoboticOperation(TxSynchronizedRoboticOperationCreationData data);

        bool CanCreateCooperativeRoboticOperation(TxCooperativeRoboticOperationCreationData data);

        TxCooperativeRoboticOperation CreateCooperativeRoboticOperation(TxCooperativeRoboticOperationCreationData data);
    }
}
