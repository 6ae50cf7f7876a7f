namespace ALRITRA.Core.Models.Messaging
{
    /// <summary>
    /// No member is 0, so default(ThreadItemType) matches none of the named values.
    /// The app's pages name the same kinds in several spellings (Message, MESSAGE, Message_Reply
    /// are all a reply); those names share the value of the kind they stand for, so a switch must
    /// use only one spelling of each kind.
    /// </summary>
    public enum ThreadItemType
    {
        Reply = 1,
        ThreadViewEvent = 2,
        AttachmentViewEvent = 3,
        Attachment = 4,

        /// <summary>
        /// Calls and voicemails listed in a thread, after the message kinds.
        /// </summary>
        PhoneCall = 5,
        VideoCall = 6,
        VideoVoicemail = 7,
        Call = 8,
        SentCall = 9,
        ReceivedCall = 10,

        /// <summary>
        /// Entries the thread view adds around the messages.
        /// </summary>
        System = 11,
        ThreadRegular = 12,
        ThreadDetails = 13,

        Message = Reply,
        MESSAGE = Reply,
        Message_Reply = Reply,
        ThreadView = ThreadViewEvent,
        VIEWED_MESSAGE = ThreadViewEvent,
        Seen = ThreadViewEvent,
        AttachmentView = AttachmentViewEvent,
        DOWNLOADED_ATTACHMENT = AttachmentViewEvent,
        /// <summary>
        /// The chat page shows these as download notices ("You downloaded on ...").
        /// </summary>
        Map = AttachmentViewEvent,
        ATTACHMENT = Attachment,
        MyAttachment = Attachment,
        FileItem = Attachment,
        TPAttachment = Attachment,
        PHONE_CALL = PhoneCall,
        VIDEO_CALL = VideoCall,
        VOICEMAIL = VideoVoicemail,
        Voicemail = VideoVoicemail
    }
}
