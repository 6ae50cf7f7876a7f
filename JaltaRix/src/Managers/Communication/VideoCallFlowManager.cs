/*
 * Drives a call's periodic flow logic on a one-second Xamarin.Forms timer. Each tick stops if the
 * call is gone or Stop has been called; otherwise it runs the voicemail flow or the video-call
 * flow on the thread pool. Started, StartedWhen and Ended record the loop's life cycle for
 * callers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JaltaRix.Data;
using Xamarin.Forms;

namespace JaltaRix.Managers.Communication
{
    public class VideoCallFlowManager
    {
        #region MEMBER VARIABLES

        public DateTime? StartedWhen { get; set; }

        public bool Started { get; set; }

        public bool Ended { get; set; }

        private CancellationTokenSource _cancelToken;
        /// <summary>
        /// Tick interval, fixed at one second in the constructor.
        /// </summary>
        private readonly TimeSpan _cycle;

        private VideoCallInstance _videoCallInstance;

        #endregion

        public VideoCallFlowManager(VideoCallInstance videoCallInstance)
        {
            this._cancelToken = new CancellationTokenSource();
            this._cycle = TimeSpan.FromSeconds(1);
            this._videoCallInstance = videoCallInstance;
        }

        /// <summary>
        /// Device.StartTimer keeps calling CycleAction for as long as it returns true.
        /// </summary>
        public void Start()
        {
            Device.StartTimer(_cycle, CycleAction);

            StartedWhen = DateTime.Now;
            Started = true;
        }

        /// <summary>
        /// Swaps in a source that is already cancelled; the next tick sees it and ends the timer.
        /// No code resets the token, so a later Start stops at its first tick.
        /// </summary>
        public void Stop()
        {
            var cts = new CancellationTokenSource();

            cts.Cancel();

            Interlocked.Exchange(ref _cancelToken, cts);
        }

        /// <summary>
        /// Returning false stops the timer. Every stopping case (no call, cancelled, or an
        /// exception) also sets Ended.
        /// </summary>
        private bool CycleAction()
        {
            // we want to take into consideration if the call has ended or never started
            try
            {
                // CHECK CALL
                if (_videoCallInstance == null ||
                    !_videoCallInstance.HasCurrentCall())
                {
                    Ended = true;

                    return false;
                }

                if (_cancelToken.IsCancellationRequested)
                {
                    Ended = true;

                    return false;
                }

                if (_videoCallInstance.CurrentCall.Type ==
                    ALRITRA.Core.Models.Calling.CallType.Voicemail)
                {
                    DoVideoVoicemailCycle();
                }
                else
                {
                    DoVideoCallCycle();
                }

                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                Ended = true;
                return false;
            }
        }

        /// <summary>
        /// The flow work runs on the thread pool without being awaited, so the tick returns at
        /// once; work that takes longer than a second can overlap the next tick's work.
        /// </summary>
        private void DoVideoCallCycle()
        {
            try
            {
                // CHECK CALL
                if (_videoCallInstance.HasCurrentCall())
                {
                    Task.Run(() =>
                    {
                        _videoCallInstance.ManageVideoCallFlow();
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same dispatch as the video-call cycle, but for voicemail flow.
        /// </summary>
        private void DoVideoVoicemailCycle()
        {
            try
            {
                // CHECK CALL
                if (_videoCallInstance.HasCurrentCall())
                {
                    Task.Run(() =>
                    {
                        _videoCallInstance.ManageVideoVoicemailFlow();
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
