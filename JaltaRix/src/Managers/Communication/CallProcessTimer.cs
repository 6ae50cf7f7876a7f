/*
 * Runs a caller-supplied check once per second through Xamarin.Forms' Device.StartTimer, which
 * keeps repeating while the check returns true. The loop ends when the check returns false, when
 * it throws (the exception is reported to Raygun), or when Stop is called. Stop does not halt the
 * platform timer itself; it swaps in a cancelled token that the next tick reads, which then sets
 * Ended.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace JaltaRix.Managers.Communication
{
    public class CallProcessTimer : IDisposable
    {
        private CancellationTokenSource _cancelToken;
        private readonly Func<bool> _cycleAction;
        private readonly TimeSpan _cyclePeriod;

        public DateTime? StartedWhen { get; set; }
        public bool Started { get; set; }
        public bool Ended { get; set; }
        public CallProcessTimer(Func<bool> cycleAction)
        {
            _cycleAction = cycleAction;
            _cancelToken = new CancellationTokenSource();
            _cyclePeriod = TimeSpan.FromSeconds(1);
        }
        public void Start()
        {
            Device.StartTimer(_cyclePeriod, CycleAction);
            StartedWhen = DateTime.Now;
            Started = true;
        }
        public void Stop()
        {
            // The replacement source is cancelled before the swap, so whichever tick reads the
            // field next sees a cancelled token.
            CancellationTokenSource newToken = new CancellationTokenSource();
            newToken.Cancel();

            Interlocked.Exchange(ref _cancelToken, newToken);
        }

        private bool CycleAction()
        {
            try
            {
                // This is checked before the callback runs, so a tick that starts after Stop never
                // invokes the caller's check.
                if (_cancelToken.IsCancellationRequested)
                {
                    Ended = true;
                    return false;
                }
                else
                {
                    return _cycleAction.Invoke();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                Ended = true;
                return false;
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
