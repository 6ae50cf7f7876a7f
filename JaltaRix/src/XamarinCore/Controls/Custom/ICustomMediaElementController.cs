/*
 * Every playback property is settable, beside four parameterless callbacks for media ended,
 * failed, opened and seek completed.
 */
using System;

namespace JaltaRix.XamarinCore.Controls.Custom
{
    public interface ICustomMediaElementController
    {
        double BufferingProgress { get; set; }
        CustomMediaElementState CurrentState { get; set; }
        /// <summary>
        /// Nullable, unlike Position, so an unknown duration is null.
        /// </summary>
        TimeSpan? Duration { get; set; }
        TimeSpan Position { get; set; }
        int VideoHeight { get; set; }
        int VideoWidth { get; set; }
        double Volume { get; set; }

        void OnMediaEnded();
        void OnMediaFailed();
        void OnMediaOpened();
        void OnSeekCompleted();
    }
}
