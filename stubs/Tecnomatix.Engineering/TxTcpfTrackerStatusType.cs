// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public enum TxTcpfTrackerStatusType
    {
        Disabled,
        EnabledWithOffset,
        EnabledWithOffsetAndMessage,
        TX_TCPF_PAUSE,
        TX_TCPF_RESUME,
        TX_TCPF_START,
        TX_TCPF_STOP,
        TcpfTrackerStatus_CIRCLE,
        TcpfTrackerStatus_NONE,
        TcpfTrackerStatus_TRACER
    }
}
