namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// A call action one participant tells the other over the call's data channel, sent as JSON.
    /// UserID is the sender, so a client can skip its own broadcasts; Data is free text that goes
    /// with the action (a time, or the new on/off state).
    /// </summary>
    public class VideoCallActionMessage
    {
        public int UserID { get; set; }
        public VideoCallAction Action { get; set; }
        public string Data { get; set; }
    }
}
