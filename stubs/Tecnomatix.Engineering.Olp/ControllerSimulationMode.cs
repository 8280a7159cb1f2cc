// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>How robot controllers simulate: normally, or step by step in the OLP debugger.</summary>
    public enum ControllerSimulationMode
    {
        Standard_mode,
        OLP_Debugger_mode
    }
}
