/*
 * Six playback states numbered by order: Closed = 0 to Stopped = 5.
 */
namespace JaltaRix.XamarinCore.Controls.Custom
{
    public enum CustomMediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped
    }
}
