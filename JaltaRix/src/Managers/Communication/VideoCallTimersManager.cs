/*
 * Starts, stops and reports on four timers used during a video call: a per-second call-process
 * check, an elapsed-time display, a call-length limit with a warning, and a waiting-room repeat.
 * Three of the create methods build their timer inside BackgroundTaskHelper.TryRun, while the
 * waiting-room timer is built directly. Each stop method reports exceptions to Raygun, and the
 * bool-returning ones treat a timer that was never created as a success. StopCallTimers stops all
 * four and combines the three bool results. The call-length timer reads the balance from
 * Data.CallingData and writes its end time into _videoCall.CallSettings.
 */
using System;
using System.Diagnostics;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.Services;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;

namespace JaltaRix.Managers.Communication
{
    public class VideoCallTimersManager : IVideoCallTimersManager, IDisposable
    {
        private IVideoCall _videoCall;

        private Stopwatch _callDurationStopwatch;
        private readonly TimeSpan WAITINGROOMCYCLE_TIMESPAN = TimeSpan.FromSeconds(5);
        private readonly int WAITINGROOMCYCLE_ATTEMPTS = 12;

        private BaseDeviceTimer _stopwatchTimerProcess;
        private MaxExecutionDeviceTimer _waitingRoomTimerProcess;
        private TerminateWithWarningDeviceTimer _callLengthTimerProcess;
        private CallProcessTimer _callProcessTimer;

        public VideoCallTimersManager(IVideoCall videoCall)
        {
            _videoCall = videoCall;
        }

        public void CreateAndStartCallProcessTimer(Func<bool> callProcessCycle)
        {
            BackgroundTaskHelper.TryRun(() =>
            {
                // Each call replaces the stored reference, so CallProcessTimer_Stop only reaches
                // the most recently created timer.
                _callProcessTimer = new CallProcessTimer(callProcessCycle);
                _callProcessTimer.Start();
            });
        }

        /// <summary>
        /// Returns false only when Stop threw; a timer that was never created counts as stopped.
        /// </summary>
        public bool CallProcessTimer_Stop()
        {
            try
            {
                if (_callProcessTimer == null)
                    return true;
                _callProcessTimer.Stop();
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public void CreateAndStartStopwatchTimer(Action<string> stopwatchTimerAction)
        {
            BackgroundTaskHelper.TryRun(() =>
            {
                _callDurationStopwatch = new Stopwatch();

                _stopwatchTimerProcess = new BaseDeviceTimer(TimeSpan.FromSeconds(1),
                            () =>
                            {
                                // The elapsed time is formatted as hours, minutes and seconds; for
                                // example, 1 h 2 min 5 s is passed to the caller as "01:02:05".
                                stopwatchTimerAction.Invoke($"{_callDurationStopwatch.Elapsed:hh\\:mm\\:ss}");
                            },
                            () =>
                            {
                                // The second delegate given to BaseDeviceTimer routes back into
                                // StopwatchTimer_Stop, so the stopwatch and its timer are stopped
                                // together.
                                StopwatchTimer_Stop();
                            });


                _callDurationStopwatch.Start();
                _stopwatchTimerProcess.Start();
            });
        }

        public bool StopwatchTimer_Stop()
        {
            try
            {
                // Only the timer field is checked, because both fields are assigned in the same
                // closure with the stopwatch assigned first.
                if (_stopwatchTimerProcess == null)
                    return true;

                _callDurationStopwatch.Stop();
                _stopwatchTimerProcess.Stop();
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public void CreateAndStartCallLengthTimer(Action endCallAction, Action showWarningAction)
        {
            BackgroundTaskHelper.TryRun(() =>
            {
                // When there is no balance, the call is ended at once and no call-length timer is
                // created.
                if (!Data.CallingData.Balance.HasValue)
                {
                    endCallAction?.Invoke();
                    return;
                }
                else
                {

                    //Note that if the remaining minutes are 120 or less, they are used for the ending time, otherwise, its a server setting and that ending time has been set in _videoCall.CallSettings.EndCallWhen
                    if (Data.CallingData.Balance.Value <= 120)
                    {
                        // Example: with a balance of 30 minutes, the call ends at now + 30 min,
                        // and the warning is set 5 minutes earlier, at now + 25 min.
                        _videoCall.CallSettings.MinutesEndWhen = DateTime.Now.AddMinutes(Data.CallingData.Balance.Value);
                        DateTime minutesWarnWhen = _videoCall.CallSettings.MinutesEndWhen.Value.AddMinutes(-5);
                        // The end and warning times are checked every 5 seconds, so each action
                        // can fire up to about 5 seconds after its set time.
                        _callLengthTimerProcess = new TerminateWithWarningDeviceTimer(TimeSpan.FromSeconds(5), null, _videoCall.CallSettings.MinutesEndWhen.Value, endCallAction, minutesWarnWhen, showWarningAction);
                        _callLengthTimerProcess.Start();
                    }
                    else
                    {
                        // Here the end time comes from CallSettings.EndCallWhen, and the warning
                        // is still set 5 minutes before it.
                        var endWarnWhen = _videoCall.CallSettings.EndCallWhen.Value.AddMinutes(-5);
                        _callLengthTimerProcess = new TerminateWithWarningDeviceTimer(TimeSpan.FromSeconds(5), null, _videoCall.CallSettings.EndCallWhen.Value, endCallAction, endWarnWhen, showWarningAction);
                        _callLengthTimerProcess.Start();
                    }

                }
            });
        }

        public bool CallLengthTimer_Stop()
        {
            try
            {
                if (_callLengthTimerProcess == null)
                    return true;
                _callLengthTimerProcess.Stop();
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public void CreateAndStartWaitingRoomTimer(Action waitingRoomTimerAction, Action waitingRoomTimerEndAction)
        {
            try
            {
                // Only the first call creates the timer. Stopping it leaves the field set, so a
                // later call after WaitingRoomTimer_Stop does not start a new timer.
                if (_waitingRoomTimerProcess == null)
                {
                    _waitingRoomTimerProcess = new MaxExecutionDeviceTimer(WAITINGROOMCYCLE_TIMESPAN, WAITINGROOMCYCLE_ATTEMPTS, waitingRoomTimerAction, waitingRoomTimerEndAction);
                    _waitingRoomTimerProcess.Start();
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Failures are reported but not returned, so StopCallTimers cannot tell whether the
        /// waiting-room timer stopped.
        /// </summary>
        public void WaitingRoomTimer_Stop()
        {
            try
            {
                if (_waitingRoomTimerProcess == null)
                    return;
                _waitingRoomTimerProcess.Stop();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        public bool StopCallTimers()
        {
            try
            {
                WaitingRoomTimer_Stop();
                // Each result is stored before the results are combined, so a failure in one stop
                // does not skip the stops that follow it.
                bool callProcessStopSuccess = CallProcessTimer_Stop();
                bool callLengthStopSuccess = CallLengthTimer_Stop();
                bool stopwatchStopSuccess = StopwatchTimer_Stop();
                return callProcessStopSuccess && callLengthStopSuccess && stopwatchStopSuccess;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }

        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
