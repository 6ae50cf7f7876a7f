namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// Where this side of the call is in its life: started, ended, and whether it became a voicemail.
    /// </summary>
    public class TPVideoCallLocalStateInfo
    {
        public bool Started { get; set; }
        public bool Ended { get; set; }
        public bool CreatedVoicemail { get; set; }
    }
}
