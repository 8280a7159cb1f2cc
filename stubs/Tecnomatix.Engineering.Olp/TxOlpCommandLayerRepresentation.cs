// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    public enum TxOlpCommandLayerRepresentation
    {
        CMDLAYER_IGNORE,
        CMDLAYER_SIMULATION,
        CMDLAYER_SIMULATION_STD,
        Custom,
        DOWNLOAD,
        Download,
        Editor,
        Native,
        SIM,
        Simulation,
        TEXT,
        Xml
    }
}
