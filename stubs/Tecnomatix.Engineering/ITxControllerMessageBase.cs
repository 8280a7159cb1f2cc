// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A message a robot controller shows to the user while simulating.</summary>
    public interface ITxControllerMessageBase
    {
        int Id { get; }

        int MessageNum { get; }

        string MessageText { get; }

        bool IsClosed { get; }

        event TxControllerMessageBase_ClosedEventHandler Closed;

        event TxControllerMessageBase_ClosedByUserEventHandler ClosedByUser;

        event TxControllerMessageBase_TimerExpiredEventHandler TimerExpired;

        event TxControllerMessageBase_SignalObservedEventHandler SignalObserved;

        void Close(EnumControllerMessageCloseType closeType);

        void Update(TxControllerMessageBaseUpdateData data);

        void StartTimer(double seconds, string timerName, string groupName);

        void AbortAllTimersOfGroup(string groupName);

        void ObserveSignal(TxPlcSignalBase signal, bool onActive, string groupName);

        void AbortAllSignalObservationsOfGroup(string groupName);
    }
}
