namespace ALRITRA.Core.Models.Calling
{
    /// <summary>
    /// Phone, video and voicemail under the names the screens use; each name of a kind has the same value.
    /// </summary>
    public enum CallType
    {
        Phone = 0,
        Video = 1,
        Voicemail = 2,
        Text = 3,
        AudioInbound = 5,
        VideoInbound = 6,
        VideoOutbound = 7,
        Audio = Phone,
        PhoneCall = Phone,
        TPCall = Phone,
        Voice = Phone,
        PHONE_CALL = Phone,
        Standard = Phone,
        VideoCall = Video,
        VIDEO_CALL = Video,
        Direct = Video,
        Call = Video,
        DraneVelVideoCall = Video,
        VideoVoicemail = Voicemail,
        DraneVelVideoCallVoicemail = Voicemail
    }
}
