using System;

namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// What the user has switched during a call (camera, audio, video, the expander) and when the
    /// call must end. A call starts with audio and video on, the front camera, and reconnects
    /// allowed; its cut-off is two hours after the call is created.
    /// </summary>
    public class MidCallSettings
    {
        public bool AudioEnabled { get; set; } = true;
        public bool AudioMuted { get; set; }
        public bool VideoEnabled { get; set; } = true;
        public bool VideoDisabled { get; set; }
        public bool UsingFrontCamera { get; set; } = true;
        public bool CameraFlipped { get; set; }
        public bool ExpanderEnabled { get; set; }
        public bool AllowReconnectAttempts { get; set; } = true;

        /// <summary>
        /// The end set by the remaining calling minutes, when they are 120 or fewer.
        /// </summary>
        public DateTime? MinutesEndWhen { get; set; }

        public DateTime? EndCallWhen { get; set; }

        public MidCallSettings()
        {
            EndCallWhen = DateTime.Now.AddHours(2);
        }
    }
}
