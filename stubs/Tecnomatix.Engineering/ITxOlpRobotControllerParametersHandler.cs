// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering.Olp;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller's handler of complex (controller specific) parameters shown in the path editor.</summary>
    public interface ITxOlpRobotControllerParametersHandler
    {
        void Init(TxRobot robot);

        bool HasComplexRepresentation(string columnHeader, ITxOperation operation, TxOlpCommandLayerRepresentation layerRepresentation);

        string GetComplexRepresentation(string columnHeader, ITxOperation operation, TxOlpCommandLayerRepresentation layerRepresentation);

        void OnComplexValueChanged(string columnHeader, string newValue, ITxOperation operation);
    }
}
