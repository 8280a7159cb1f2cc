// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A conveyor whose position (mm or degrees along its direction) can be read and set.
    /// </summary>
    public interface ITxPlcGenericConveyor : ITxPlcConveyor
    {
        double CurrentPosition { get; set; }
    }
}
