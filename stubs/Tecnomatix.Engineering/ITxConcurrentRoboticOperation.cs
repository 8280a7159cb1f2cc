// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// A multi-robot operation: it references the operations of several robots (it does not order children).
    public interface ITxConcurrentRoboticOperation : ITxRoboticOperation
    {
        TxObjectList ReferencedOperations { get; }
    }
}
