namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// Whether this side's audio and video tracks are published to the room.
    /// </summary>
    public class TPVideoCallLocalConnectionInfo
    {
        public bool PublishedAudioTrack { get; set; }
        public bool PublishedVideoTrack { get; set; }
    }
}
