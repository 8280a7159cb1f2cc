// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    public interface ITxRoboticOperation : ITxOperation
    {
        /// The robot that executes the operation (for a location, its operation's robot).
        ITxRobot Robot { get; }

        event TxRoboticOperation_CommandCreatedEventHandler CommandCreated;

        event TxRoboticOperation_CommandMovedEventHandler CommandMoved;

        event TxRoboticOperation_CommandExtractedEventHandler CommandExtracted;

        event TxRoboticOperation_ParameterSetEventHandler ParameterSet;

        event TxRoboticOperation_ParameterRemovedEventHandler ParameterRemoved;

        TxObjectList Commands { get; }

        ArrayList Parameters { get; }

        ArrayList Arguments { get; set; }

        TxRoboticOperationReturnType ReturnType { get; set; }

        bool IsMountedWorkpieceOperation { get; set; }

        TxRoboticCommand CreateCommand(TxRoboticCommandCreationData data);

        TxRoboticCompositeCommand CreateCompositeCommand(TxRoboticCompositeCommandCreationData data);

        TxRoboticCommand GetCommandAt(int index);

        void MoveCommandAfter(TxRoboticCommand command, TxRoboticCommand after);

        TxRoboticParam GetParameter(string name);

        void SetParameter(TxRoboticParam param);

        void RemoveParameter(string name);
    }
}
