/*
 * One row of the chat list: ChatPageViewModel maps a MessagingThreadItem onto it with AutoMapper,
 * then sets Position, DisplayDateTime, DisplayInitials and Highlight according to ItemType. All
 * members are plain auto-properties, so later edits raise no change notification.
 */
using System;
using ALRITRA.Core.Models.Messaging;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    public class ChatPageCollectionViewModel : BaseViewModel
    {
        public string Message { get; set; }
        public string DisplayDateTime { get; set; }
        public string DisplayInitials { get; set; }
        public bool ShowUserAvatar { get; set; }
        public ListViewPosition Position { get; set; }
        public ThreadItemType ItemType { get; set; }
        public int ItemID { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime EntryDateUtc { get; set; }
        public DateTime? AltEntryDateUtc { get; set; }
        public int CaseID { get; set; }
        public int ThreadID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// Set by ChatPageViewModel only for Message rows, and only when a highlight ID is passed
        /// in.
        /// </summary>
        public bool Highlight { get; set; }
    }
}
