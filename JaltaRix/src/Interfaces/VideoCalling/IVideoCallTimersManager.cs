/*
 * Declares four call timers, each created and started with its callbacks and stopped by its own
 * method. Only the waiting-room stop returns nothing; the other stops and StopCallTimers each
 * return a bool.
 */
using System;

namespace JaltaRix.Interfaces.VideoCalling;

public interface IVideoCallTimersManager
{
    void CreateAndStartCallProcessTimer(Func<bool> callProcessCycle);
    bool CallProcessTimer_Stop();

    void CreateAndStartStopwatchTimer(Action<string> stopwatchTimerAction);
    bool StopwatchTimer_Stop();

    void CreateAndStartCallLengthTimer(Action endCallAction, Action showWarningAction);
    bool CallLengthTimer_Stop();

    void CreateAndStartWaitingRoomTimer(Action waitingRoomTimerAction, Action waitingRoomTimerEndAction);
    void WaitingRoomTimer_Stop();

    bool StopCallTimers();
}
