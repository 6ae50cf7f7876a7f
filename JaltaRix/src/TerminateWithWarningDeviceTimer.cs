using System;

namespace JaltaRix
{
    /// <summary>
    /// A device timer that ends at terminateAt like TerminateAtDeviceTimer, and runs warningAction
    /// once when the device clock first reaches warnAt.
    /// </summary>
    public class TerminateWithWarningDeviceTimer : TerminateAtDeviceTimer
    {
        private readonly DateTime _warnAt;
        private readonly Action _warningAction;
        private bool _warned;

        public TerminateWithWarningDeviceTimer(TimeSpan interval, Action tickAction, DateTime terminateAt, Action endAction, DateTime warnAt, Action warningAction)
            : base(interval, terminateAt, tickAction, endAction)
        {
            _warnAt = warnAt;
            _warningAction = warningAction;
        }

        protected override void OnTicked()
        {
            if (!_warned && DateTime.Now >= _warnAt)
            {
                _warned = true;
                _warningAction?.Invoke();
            }
        }
    }
}
