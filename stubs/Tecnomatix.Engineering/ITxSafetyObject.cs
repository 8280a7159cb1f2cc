// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A safety object (interference region) of a robot; its shape is kept in its attributes.</summary>
    public interface ITxSafetyObject : ITxObject
    {
    }
}
