// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A component (a prototype instance such as a device, robot, gun or tool).
    /// </summary>
    public interface ITxComponent : ITxObject
    {
        bool IsOpenForModeling { get; }

        bool IsEquipment { get; }
    }
}
