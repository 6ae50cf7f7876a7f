namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// Whether this side's camera and microphone capture has been started and stopped.
    /// </summary>
    public class TPVideoCallLocalMediaInfo
    {
        public bool LocalMediaCaptureStarted { get; set; }
        public bool LocalMediaCaptureStopped { get; set; }
    }
}
