// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// An operation that a robotic program can reference.
    public interface ITxRoboticProgramElement : ITxObject
    {
    }
}
