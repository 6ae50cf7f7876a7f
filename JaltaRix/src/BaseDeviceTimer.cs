using System;
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// Runs tickAction every interval on the device timer from Start until Stop. A subclass can end
    /// the timer by itself (ShouldEnd); then endAction runs once and no further tick follows.
    /// Stop never runs endAction.
    /// </summary>
    public class BaseDeviceTimer
    {
        private readonly TimeSpan _interval;
        private readonly Action _tickAction;
        private readonly Action _endAction;
        private bool _running;

        public BaseDeviceTimer(TimeSpan interval, Action tickAction, Action endAction)
        {
            _interval = interval;
            _tickAction = tickAction;
            _endAction = endAction;
        }

        public bool IsRunning => _running;

        public void Start()
        {
            _running = true;
            Device.StartTimer(_interval, () =>
            {
                if (!_running)
                    return false;

                if (ShouldEnd())
                {
                    _running = false;
                    _endAction?.Invoke();
                    return false;
                }

                _tickAction?.Invoke();
                OnTicked();
                return _running;
            });
        }

        public void Stop()
        {
            _running = false;
        }

        protected virtual bool ShouldEnd()
        {
            return false;
        }

        protected virtual void OnTicked()
        {
        }
    }
}
