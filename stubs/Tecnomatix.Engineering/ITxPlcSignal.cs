// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxPlcSignal : ITxObject
    {
        TxPlcValue Value { get; set; }

        event TxPlcSignal_ValueChangedEventHandler ValueChanged;
    }
}
