namespace ALRITRA.Core.Models.Calling
{
    /// <summary>
    /// No filter, phone, video or voicemail under the names the screens use; each name of a kind has the same value.
    /// </summary>
    public enum FilterCallsBy
    {
        None = 0,
        PhoneCall = 1,
        VideoCall = 2,
        Voicemail = 3,
        NoFilter = None,
        All = None,
        AllCalls = None,
        Phone = PhoneCall,
        PhoneCalls = PhoneCall,
        Video = VideoCall,
        VideoCalls = VideoCall,
        Voicemails = Voicemail
    }
}
