using System;

namespace JaltaRix
{
    /// <summary>
    /// A device timer that ticks at most maxExecutions times, then runs endAction.
    /// </summary>
    public class MaxExecutionDeviceTimer : BaseDeviceTimer
    {
        private readonly int _maxExecutions;
        private int _executions;

        public MaxExecutionDeviceTimer(TimeSpan interval, int maxExecutions, Action tickAction, Action endAction)
            : base(interval, tickAction, endAction)
        {
            _maxExecutions = maxExecutions;
        }

        protected override bool ShouldEnd()
        {
            return _executions >= _maxExecutions;
        }

        protected override void OnTicked()
        {
            _executions++;
        }
    }
}
