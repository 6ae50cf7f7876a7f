using System;

namespace JaltaRix
{
    /// <summary>
    /// A device timer that ticks until the device clock reaches terminateAt, then runs endAction.
    /// </summary>
    public class TerminateAtDeviceTimer : BaseDeviceTimer
    {
        private readonly DateTime _terminateAt;

        public TerminateAtDeviceTimer(TimeSpan interval, DateTime terminateAt, Action tickAction, Action endAction)
            : base(interval, tickAction, endAction)
        {
            _terminateAt = terminateAt;
        }

        protected override bool ShouldEnd()
        {
            return DateTime.Now >= _terminateAt;
        }
    }
}
