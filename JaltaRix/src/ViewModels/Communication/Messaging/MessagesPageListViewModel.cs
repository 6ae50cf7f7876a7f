using ALRITRA.Core.Models.Messaging;
using JaltaRix.Rebrand.Helpers;

namespace JaltaRix.ViewModels.Communication.Messaging
{
    /// <summary>
    /// One conversation row of the messages list, mapped from a MessagingThread (App.InitMapper).
    /// </summary>
    public class MessagesPageListViewModel : MessagingThread
    {
        /// <summary>
        /// The row templates' text: the thread's last reply.
        /// </summary>
        public string MessageBody => LastReplyPreview;

        /// <summary>
        /// The row templates' time: the last reply's, as the newer conversation list shows it.
        /// </summary>
        public string Time => DateTimeHelper.UtcDateTimeToConversationDateTime(LastReplyDate);

        /// <summary>
        /// The row templates show a flag and a pink border for a flagged thread; nothing here flags one.
        /// </summary>
        public bool IsFlagged { get; set; }
    }
}
